/*
 * Builds the block models that the quick-apply form binds to, and holds show/hide flags for three
 * master-data pickers. InitializeBlockModels creates each date picker, dropdown, selection view,
 * file view and upload control, giving each localized placeholder text and one of this view
 * model's commands, so picks made in a control run code here. Values such as CountryCode,
 * IsResumeMandatory and ResumeDocumentName are read while the controls are built, so they must be
 * set before the call. The zipcode control, built only for some countries, reports a chosen zip
 * through ZipCodeSelectionChanged, which copies zip, state and city into this view model.
 */
using CalreTix.BusinessLogic;
using CalreTix.BusinessLogic.Models.SearchJob;
using CalreTix.Core.BlockModels;
using CalreTix.Core.Enums;
using CalreTix.Core.ViewModels.Base;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using System.Windows.Input;
using CalreTix.BusinessLogic.Helpers;

namespace CalreTix.Core.ViewModels.SearchJobManagement;

public partial class QuickApplyViewModel : BaseViewModel<Tuple<JobDetailsModel, List<QuestionAnswer>, string>, bool>
{
    #region Public Properties//=========================================================================

    /// <summary>
    /// //SelectedProtectedCategory
    /// </summary>
    public MasterData? SelectedProtectedCategory { get; set; }

    /// <summary>
    /// //SelectedWorkingStatus
    /// </summary>
    public MasterData? SelectedWorkingStatus { get; set; }

    /// <summary>
    /// //SelectedIncomeSupport
    /// </summary>
    public MasterData? SelectedIncomeSupport { get; set; }
    /// <summary>
    /// SetProperty raises change notification only when the new value differs from the stored one;
    /// its bool result is discarded on purpose here.
    /// </summary>
    public bool IsShowMasterdataIncome
    {
        get => _isShowMasterdataIncome;
        set
        {
            _ = SetProperty(ref _isShowMasterdataIncome, value);
        }
    }

    /// <summary>
    /// Same pattern as IsShowMasterdataIncome: the setter notifies only on an actual change.
    /// </summary>
    public bool IsShowMasterDataProtectedCategory
    {
        get => _isShowMasterDataProtectedCategory;
        set
        {
            _ = SetProperty(ref _isShowMasterDataProtectedCategory, value);
        }
    }

    /// <summary>
    /// Same pattern again, backed by _isShowMasterDataWorkingStatus.
    /// </summary>
    public bool IsShowMasterDataWorkingStatus
    {
        get => _isShowMasterDataWorkingStatus;
        set
        {
            _ = SetProperty(ref _isShowMasterDataWorkingStatus, value);
        }
    }

    /// <summary>
    /// Each call replaces every block model with a fresh instance, so any selection or text held by
    /// earlier instances is lost. The cover-letter upload control built at the end nests its own
    /// selected-file view, which is separate from SelectedFileVBModel.
    /// </summary>
    public void InitializeBlockModels()
    {

        // Text takes ResumeDocumentName as it is at this moment; the value is copied in once here,
        // not bound.
        SelectedFileVBModel = new SelectedFileViewControlBlockModel(_colors, LocalizationService, Logger)
        {
            PreviewDocumentCommand = PreviewCommand,
            RemoveAttachCommand = RemoveAttachCommand,
            Placeholder = LocalizationService.GetLocalizedString("Resume"),
            Text = ResumeDocumentName

        };

        // The education To picker starts disabled, while the From picker built next starts
        // enabled. MaxDate of today blocks future dates, and the appended asterisk marks the field
        // as required.
        EducationToDateBlockVm = new MivarexDatePickerBlockModel(LocalizationService, Logger)
        {
            MaxDate = DateTime.Today,
            DefaultDate = DateTime.Today,
            PlaceholderText = LocalizationService.GetLocalizedString("To") + Constants.Asterisk,
            IsEnabled = false,
            DateChangedCommand = EducationToDateSelectedCommand
        };

        EducationFromDateBlockVm = new MivarexDatePickerBlockModel(LocalizationService, Logger)
        {
            MaxDate = DateTime.Today,
            DefaultDate = DateTime.Today,
            PlaceholderText = LocalizationService.GetLocalizedString("From") + Constants.Asterisk,
            DateChangedCommand = EducationFromDateSelectedCommand
        };


        // Job duration pickers follow the education pattern, with To disabled at first, but their
        // placeholders get no asterisk.
        JobDurationFromDateBlockVM = new MivarexDatePickerBlockModel(LocalizationService, Logger)
        {
            MaxDate = DateTime.Today,
            DefaultDate = DateTime.Today,
            PlaceholderText = LocalizationService.GetLocalizedString("From"),
            DateChangedCommand = JobDurationFromDateSelected
        };

        JobDurationToDateBlockVM = new MivarexDatePickerBlockModel(LocalizationService, Logger)
        {
            MaxDate = DateTime.Today,
            DefaultDate = DateTime.Today,
            IsEnabled = false,
            PlaceholderText = LocalizationService.GetLocalizedString("To"),
            DateChangedCommand = JobDurationToDateSelected
        };

        // Every dropdown below is built with the same arguments, including null as the second one,
        // and each differs only in placeholder and selection command.
        SpainEducationListBlockVm = new(_colors, null, LocalizationService, Logger, NavigationService)
        {
            IsDropDownEnabled = true,
            PlaceholderText = LocalizationService.GetLocalizedString("EducationMandatory"),
            ItemSelectedCommand = SpainEducationItemSelectedCommand
        };

        NifIdTypePickerBlockVm = new(_colors, null, LocalizationService, Logger, NavigationService)
        {
            IsDropDownEnabled = true,
            PlaceholderText = LocalizationService.GetLocalizedString("IdType_mandatory"),
            ItemSelectedCommand = NifIdTypePickeSelectedCommand
        };

        EducationDegreePickerBlockVm = new(_colors, null, LocalizationService, Logger, NavigationService)
        {
            IsDropDownEnabled = true,
            PlaceholderText = LocalizationService.GetLocalizedString("EducationMandatory"),
            ItemSelectedCommand = EducationPickerSelectedCommand
        };

        CVPickerBlockVm = new(_colors, null, LocalizationService, Logger, NavigationService)
        {
            IsDropDownEnabled = true,
            ItemSelectedCommand = CVPickerSelectedCommand
        };

        // Both branches start from the same localized "SelectResume" text. When a resume is
        // optional, every "*" is stripped, e.g. "Select resume *" becomes "Select resume " with
        // the trailing space kept. ?. leaves the placeholder null if the lookup returns null.
        if (IsResumeMandatory)
        {
            CVPickerBlockVm.PlaceholderText = LocalizationService.GetLocalizedString("SelectResume");
        }
        else
        {
            CVPickerBlockVm.PlaceholderText = LocalizationService.GetLocalizedString("SelectResume")?.Replace("*", "");
        }

        WorkingStatusPickerBlockVm = new(_colors, null, LocalizationService, Logger, NavigationService)
        {
            IsDropDownEnabled = true,
            PlaceholderText = LocalizationService.GetLocalizedString("WorkSituation"),
            ItemSelectedCommand = WorkingStatusPickerSelectedCommand
        };

        // The income picker is the only dropdown here that starts hidden.
        IncomePickerBlockVm = new(_colors, null, LocalizationService, Logger, NavigationService)
        {
            IsDropDownEnabled = true,
            IsVisible = false,
            PlaceholderText = LocalizationService.GetLocalizedString("IncomeSupport"),
            ItemSelectedCommand = IncomePickerSelectedCommand
        };

        ProtectedCategoryPickerBlockVm = new(_colors, null, LocalizationService, Logger, NavigationService)
        {
            IsDropDownEnabled = true,
            PlaceholderText = LocalizationService.GetLocalizedString("ProtectedCategory"),
            ItemSelectedCommand = ProtectedCategoryPickerSelectedCommand
        };

        // The skills selection view is mandatory and is given null instead of CountryCode, unlike
        // the skill-level and industry views further down.
        MivarexSelectionViewBlockVm = new MivarexSelectionViewBlockModel(_colors, LocalizationService, NavigationService, Logger, null)
        {
            IsDescriptionVisible = false,
            IsMandatory = true,
            PlaceholderText = LocalizationService.GetLocalizedString("loginpopup_skills"),
        };

        // Only US, CA and PL codes get a zipcode block; for any other country
        // MivarexZipcodeControlBlockVM stays unassigned here, so code reading it must allow for
        // null, as ZipCodeSelectionChanged does with ?. .
        if(CountryCode == "US" || CountryCode == "CA" || CountryCode == "PL")
        {
            // NotifyZipCodeSelected points at ZipCodeSelectionChanged, and with
            // AutoPopulateStateAndCity on, the control fills the State and Locality values that
            // command reads.
            MivarexZipcodeControlBlockVM = new(_colors, LocalizationService, Logger)
            {
                Country = CountryCode,
                AutoPopulateStateAndCity = true,
                NotifyZipCodeSelected=ZipCodeSelectionChanged
            };
        }

        // Skill level is optional, and its close button is wired to the same
        // DeletedIndustryCommand as the industry view.
        SelectSkillLevelBlockVm = new MivarexSelectionViewBlockModel(_colors, LocalizationService, NavigationService, Logger, CountryCode)
        {
            IsDescriptionVisible = false,
            IsMandatory = false,
            PlaceholderText = LocalizationService.GetLocalizedString("Selectskill"),
            SelectedButtonCommand = SelectedSkillDropDownCommand,
            CloseButtonUpdateCommand = DeletedIndustryCommand

        };

        // " *" is appended literally instead of using Constants.Asterisk, and selecting a job type
        // runs DeletedWorkTypeCommand.
        SelectJobTypeLevelBlockVm = new(_colors, null, LocalizationService, Logger, NavigationService)
        {
            IsDropDownEnabled = true,
            PlaceholderText = LocalizationService.GetLocalizedString("DropJobType") + " *",
            ItemSelectedCommand = DeletedWorkTypeCommand
        };
        // Industry selection is optional and, like skill level, is built with CountryCode.
        SelectIndustryLevelBlockVm = new MivarexSelectionViewBlockModel(_colors, LocalizationService, NavigationService, Logger, CountryCode)
        {
            IsDescriptionVisible = false,
            IsMandatory = false,
            PlaceholderText = LocalizationService.GetLocalizedString("DropIndustry"),
            SelectedButtonCommand = SelectedIndustryCommand,
            CloseButtonUpdateCommand = DeletedIndustryCommand,

        };

        // No ItemSelectedCommand is set, so a pick here triggers nothing in this view model.
        ProfessionalPositionLevelBlockVm = new(_colors, null, LocalizationService, Logger, NavigationService)
        {
            IsDropDownEnabled = true,
            PlaceholderText = LocalizationService.GetLocalizedString("ProfessionalPositionLevel"),
        };

        // Initialize MivarexUploadControlBlockModelVM
        MivarexUploadControlBlockModelVM = new MivarexUploadControlBlockModel(_essentialsService, _colors, _alertService, _secureStorageService, NavigationService, null, LocalizationService, Logger)
        {
            UploadType = UploadType.CoverLetter,
            UpLoadSizeInMb = AppConfigService?.AppConfigModel?.SitecoreFileUploadSizeLimit,
            IsDocumentInfoMessageVisible = false,
            AttachDocumentCommand = GetSelectedFileCommand,
            UploadFileType = "doc, doc(x), pdf",
            MivarexSelectedFileBlockVm = new SelectedFileViewControlBlockModel(_colors, LocalizationService, Logger)
            {
                RemoveAttachCommand = RemoveCoverLetterCommand
            }
        };
    }
    /// <summary>
    /// The command is created on first read and cached through ??=, and its action has no
    /// statements, so running it changes nothing.
    /// </summary>
    public ICommand ZipCodeUpdateChanged => _zipCodeUpdateChanged ??= new Command(
    () =>
    {
    });

    /// <summary>
    /// Cached like ZipCodeUpdateChanged. When no zipcode control was built for the country, ?.
    /// makes ZipCode, State and City all null instead of throwing.
    /// </summary>
    public ICommand ZipCodeSelectionChanged => _zipCodeSelectionChanged ??= new Command(
    () =>
    {
        ZipCode = MivarexZipcodeControlBlockVM?.ZipCode;
        State = MivarexZipcodeControlBlockVM?.State;
        // City is filled from the control's Locality value.
        City = MivarexZipcodeControlBlockVM?.Locality;
    });

    #endregion
}
