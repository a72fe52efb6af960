/*
 * Backs a quick job-application form. Its base type takes a tuple of job details, a list of
 * question answers and a string, and returns a bool. The constructor stores the injected services
 * and builds the textbox block models for the personal, contact, ID, postal-code, job and
 * education fields. Each block gets a localized placeholder and, where relevant, a validation
 * regex taken from AppConfigModel when the view model is built. The colour properties fall back
 * lazily to IColors values. ApplyQueryAttributes separates return navigation from a first visit: a
 * return from the saved-jobs page sends the user onward to a page chosen by NavigatingPage, while
 * a first visit is handed to the base class.
 */
using CalreTix.BusinessLogic;
using static CalreTix.BusinessLogic.Constants;
using CalreTix.BusinessLogic.Exceptions;
using CalreTix.BusinessLogic.Models.Document;
using CalreTix.BusinessLogic.Models.SearchJob;
using CalreTix.BusinessLogic.Models.Timesheets.TimesheetDay;
using CalreTix.BusinessLogic.Services.Interfaces;
using CalreTix.Core.BlockModels;
using CalreTix.Core.Enums;
using CalreTix.Core.Models.Bindable;
using CalreTix.Core.ViewModels.Base;
using Newtonsoft.Json;
using System.Collections.Generic;
using CalreTix.Core.Services.Interfaces;
using CommunityToolkit.Mvvm.ComponentModel;
using AsyncAwaitBestPractices;
using CalreTix.BusinessLogic.Models.Profile;
using Manpower.Biometric;
using System.Collections.ObjectModel;
using Microsoft.Maui.Storage;
using CalreTix.Core.Services;
using static CalreTix.BusinessLogic.Constants;
using CommunityToolkit.Mvvm.Input;
using CalreTix.BusinessLogic.Helpers;
using Newtonsoft.Json.Linq;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Shapes;
using Microsoft.Maui.Graphics;
using System.Windows.Input;

namespace CalreTix.Core.ViewModels.SearchJobManagement;

public partial class QuickApplyViewModel : BaseViewModel<Tuple<JobDetailsModel, List<QuestionAnswer>, string>, bool>
{
    #region Private Properties
    /// <summary>
    /// Injected services, assigned once in the constructor and never replaced afterwards.
    /// </summary>
    private readonly IEssentialsService _essentialsService;
    private readonly IUserProfileService _userProfileService;
    private readonly ISearchJobService _searchJobService;
    private readonly ISecureStorage _secureStorageService;
    private readonly IDocumentService _documentService;
    private readonly IAlertService _alertService;
    private readonly IAppRatingService _appRatingService;
    private readonly IBackgroundThreadService _threadService;
    private readonly IFileService _fileService;
    /// <summary>
    /// Each [ObservableProperty] field makes the CommunityToolkit source generator emit a public
    /// property with a capitalised name, such as FirstNameBlockVM; the constructor assigns through
    /// those generated properties.
    /// </summary>
    [ObservableProperty]
    private MivarexTextboxBlockModel firstNameBlockVM;
    [ObservableProperty]
    private MivarexTextboxBlockModel lastNameBlockVM;
    [ObservableProperty]
    private MivarexTextboxBlockModel secondSurnameBlockVM;
    [ObservableProperty]
    private MivarexTextboxBlockModel emailBlockVM;
    [ObservableProperty]
    private MivarexTextboxBlockModel reEmailBlockVM;
    [ObservableProperty]
    private MivarexTextboxBlockModel phoneBlockVM;
    [ObservableProperty]
    private MivarexTextboxBlockModel nieNifIdBlockVM;
    [ObservableProperty]
    private MivarexTextboxBlockModel postalCodeBlockVM;
    [ObservableProperty]
    private MivarexTextboxBlockModel currentJobBlockVM;
    [ObservableProperty]
    private MivarexTextboxBlockModel currentJobOrganizationBlockVM;
    [ObservableProperty]
    private MivarexTextboxBlockModel instituteBlockVM;
    [ObservableProperty]
    private MivarexTextboxBlockModel ugDiplomaBlockVM;
    /// <summary>
    /// Colour palette used both by the block models and by the lazy defaults of the resume colour
    /// properties below.
    /// </summary>
    private readonly IColors _colors;
    public JobApplyPolandMetadata _jobApplyPolandMetadata;
    private bool _showHideAddLanuageButton;
    private ObservableCollection<SelectedLanugage> _selectedLanugageSource;

    /// <summary>
    /// The profile-visibility and field-editing flags start as true, so every field is visible and
    /// editable until other code sets a flag to false.
    /// </summary>
    private bool _isProfileDataVisible = true;
    private bool _isfirstNameEditingEnabled = true;
    private bool _isLastNameEditingEnabled = true;
    private bool _isSecondSurnameEditingEnabled = true;
    private bool _isEmailEditingEnabled = true;
    private bool _isMobileEditingEnabled = true;
    private bool _isIdentificationDropdownEnabled = true;
    private bool _isIdentificationEditingEnabled = true;
    private bool _isPostalCodeEditingEnabled = true;
    /// <summary>
    /// Picker item lists are created here, so they are never null, even before any data is loaded.
    /// </summary>
    private ObservableCollection<ItemModel> _idTypeDataList = new ObservableCollection<ItemModel>();
    private ObservableCollection<ItemModel> _cvSourceList = new ObservableCollection<ItemModel>();
    private List<DocumentList> _cvSource;
    private List<string> GetSelectedIndustryID { get; set; }
    private List<string> GetSelectedSkilID { get; set; }

    /// <summary>
    /// These regex properties read AppConfigModel each time they are used and return null when no
    /// config model is present. The block models, by contrast, keep the value they were given in
    /// the constructor.
    /// </summary>
    public string PhoneNumberValidRegex => AppConfigModel?.PhoneNumberValidRegex;
    public string FirstNameValidRegex => AppConfigModel?.FirstNameValidRegex;
    public string LastNameValidRegex => AppConfigModel?.LastNameValidRegex;
    public string EmailValidRegex => AppConfigModel?.EmailValidRegex;
    public string SecondSurnameValidRegex => AppConfigModel?.SecondSurnameValidRegex;

    /// <summary>
    /// The setter calls SetProperty and then RaisePropertyChanged for the same property name.
    /// </summary>
    public bool ShowHideAddLanuageButton
    {
        get => _showHideAddLanuageButton;
        set
        {
            SetProperty(ref _showHideAddLanuageButton, value);
            RaisePropertyChanged(nameof(ShowHideAddLanuageButton));
        }
    }
    public List<Languages> GetSelectedLanuages { get; set; }
    /// <summary>
    /// Uses the same setter pattern as ShowHideAddLanuageButton: SetProperty followed by an
    /// explicit RaisePropertyChanged.
    /// </summary>
    public ObservableCollection<SelectedLanugage> SelectedLanugageSource
    {
        get => _selectedLanugageSource;
        set
        {
            SetProperty(ref _selectedLanugageSource, value);
            RaisePropertyChanged(nameof(SelectedLanugageSource));
        }
    }

    /// <summary>
    /// Unlike the two properties above, CvSource and CvSourceList rely on SetProperty alone for
    /// change notification.
    /// </summary>
    public List<DocumentList> CvSource
    {
        get { return _cvSource; }
        set
        {
            SetProperty(ref _cvSource, value);
        }
    }
    public ObservableCollection<ItemModel> CvSourceList
    {
        get { return _cvSourceList; }
        set
        {
            SetProperty(ref _cvSourceList, value);
        }
    }


    /// <summary>
    /// async void, so callers cannot await it or see its exceptions. The try/catch keeps a failure
    /// in the popup from escaping and logs it under ModuleName with the context "Quick Apply(Select
    /// Resume)" instead.
    /// </summary>
    private async void SelectResume()
    {
        try
        {
            // Shows a pick-list popup over CvSourceList. Its message is the localized
            // "CVsAssociateError" text with the supported-files message inserted into its format
            // placeholder.
            await AppUtilitiesFunction.PickListPopupShow(_threadService, LocalizationService, CvSourceList, string.Format(LocalizationService.GetLocalizedString("CVsAssociateError"), AppConstants.SupportedFilesMessageStr));
        }
        catch (Exception ex)
        {
            await AppUtilitiesFunction.InAppErrorLogging(Logger, _appRatingService, ModuleName, "Quick Apply(Select Resume)", ex);
        }
    }
    /// <summary>
    /// Lazily defaulted colour: the first read while the field is null stores _colors.Grey25P. The
    /// value is written straight to the field, so no change notification is raised on that first
    /// read.
    /// </summary>
    private Color _resumeBackgroundColor;
    public Color ResumeBackgroundColor
    {
        get
        {
            // Setting the property to null does not stick. The next read finds null and restores
            // the Grey25P default.
            if (_resumeBackgroundColor == null)
            {
                _resumeBackgroundColor = _colors.Grey25P;
            }
            return _resumeBackgroundColor;
        }
        set
        {
            SetProperty(ref _resumeBackgroundColor, value);
        }
    }
    // Field to store the color value.
    private Color _resumeColor;

    // Property to get/set the color value.
    public Color ResumeColor
    {
        // Same lazy pattern as ResumeBackgroundColor, with PrimaryGreen as the default.
        get
        {
            if (_resumeColor == null)
            {

                _resumeColor = _colors.PrimaryGreen;
            }
            return _resumeColor;
        }
        set
        {
            SetProperty(ref _resumeColor, value);
        }
    }

    private Color _resumeTextColor;
    public Color ResumeTextColor
    {
        // Defaults to White on the first read while the field is null.
        get
        {
            if (_resumeTextColor == null)
            {
                _resumeTextColor = _colors.White;
            }
            return _resumeTextColor;
        }
        set
        {
            SetProperty(ref _resumeTextColor, value);
        }
    }


    // Field to store the color value.
    private Color _noResumeColor;

    // Property to get/set the color value.
    public Color NoResumeColor
    {
        // Defaults to Grey25P, the same colour as the ResumeBackgroundColor default.
        get
        {
            if (_noResumeColor == null)
            {
                _noResumeColor = _colors.Grey25P;
            }
            return _noResumeColor;
        }
        set
        {
            SetProperty(ref _noResumeColor, value);
        }
    }


    // Field to store the color value.
    private Color _noResumeTextColor;

    // Property to get/set the color value.
    public Color NoResumeTextColor
    {
        // Defaults to PrimaryBlackResume on the first read while the field is null.
        get
        {
            if (_noResumeTextColor == null)
            {
                _noResumeTextColor = _colors.PrimaryBlackResume;
            }
            return _noResumeTextColor;
        }
        set
        {
            SetProperty(ref _noResumeTextColor, value);
        }
    }
    /// <summary>
    /// Refresh, preview and drop-down flags. Preview and drop-down both start false.
    /// </summary>
    private bool _isRefresh;
    private bool _isPreviewAvailable = false;
    private bool _isDropDownAvailable=false;

    public bool IsRefresh
    {
        get => _isRefresh;
        set
        {
            SetProperty(ref _isRefresh, value);
        }
    }
    public bool IsPreviewAvailable
    {
        get => _isPreviewAvailable;
        set
        {
            SetProperty(ref _isPreviewAvailable, value);
        }
    }
    public bool IsDropDownAvailable
    {
        get => _isDropDownAvailable;
        set
        {
            SetProperty(ref _isDropDownAvailable, value);
        }
    }

    /// <summary>
    /// Generates the bindable IsNoResumeDescriptionUnAuthVisible property, which starts false.
    /// </summary>
    [ObservableProperty]
    private bool isNoResumeDescriptionUnAuthVisible;
    /// <summary>
    /// Defaults to true through its backing field, so profile data shows until it is turned off.
    /// </summary>
    public bool IsProfileDataVisible
    {
        get => _isProfileDataVisible;
        set
        {
            SetProperty(ref _isProfileDataVisible, value);
        }
    }
    private ObservableCollection<ItemModel> _educationDegreeDataList = new ObservableCollection<ItemModel>();
    /// <summary>
    /// The get-only collections are created once, so bindings always see the same instance. Code
    /// must change their contents rather than swap them out.
    /// </summary>
    public ObservableCollection<Degree> EducationDegrees { get; } = new ObservableCollection<Degree>();

    private bool _noResumeUsVisiblity = true;


    public ObservableCollection<MasterData> ProtectedCategoryList { get; } = new ObservableCollection<MasterData>();
    public ObservableCollection<MasterData> IncomeSupportList { get; } = new ObservableCollection<MasterData>();
    public ObservableCollection<MasterData> WorkingStatusList { get; } = new ObservableCollection<MasterData>();
    public ObservableCollection<MasterData> SkillList { get; } = new ObservableCollection<MasterData>();

    // Define a property for text
    private string _jobTitile;
    /// <summary>
    /// Backed by _jobTitile; change notification comes only from SetProperty.
    /// </summary>
    public string JobTitle
    {
        get
        {
            return _jobTitile;
        }
        set
        {
            SetProperty(ref _jobTitile, value);
        }
    }

    private string _newJobLabelText;
    public string NewJobLabelText
    {
        get
        {
            return _newJobLabelText;
        }
        set
        {
            SetProperty(ref _newJobLabelText, value);
        }
    }

    private bool _isAutoSuggestZipcodeVisible;
    public bool IsAutoSuggestZipcodeVisible
    {
        get => _isAutoSuggestZipcodeVisible;
        set
        {

            SetProperty(ref _isAutoSuggestZipcodeVisible, value);
        }
    }


    /// <summary>
    /// Both job-kind flags start false until something sets them.
    /// </summary>
    private bool _isManpowerJob = false;
    public bool IsManpowerJob
    {
        get => _isManpowerJob;
        set
        {
            SetProperty(ref _isManpowerJob, value);
        }
    }
    private bool _isManpowerEngineeringJob = false;
    public bool IsManpowerEngineeringJob
    {
        get => _isManpowerEngineeringJob;
        set
        {
            SetProperty(ref _isManpowerEngineeringJob, value);
        }
    }
    /// <summary>
    /// Plain bindable flag with no side effects in its setter.
    /// </summary>
    private bool _isNumberPostalCode;
    public bool IsNumberPostalCode
    {
        get => _isNumberPostalCode;
        set
        {
            SetProperty(ref _isNumberPostalCode, value);
        }
    }

    /// <summary>
    /// Bindable placeholder text for the phone field; it has no default here, so it reads null
    /// until set.
    /// </summary>
    private string _phonePlaceHolder;
    public string PhonePlaceHolder
    {
        get => _phonePlaceHolder;
        set
        {
            SetProperty(ref _phonePlaceHolder, value);
        }
    }

    private string _bullhornId;
    public string BullhornId
    {
        get => _bullhornId;
        set
        {
            SetProperty(ref _bullhornId, value);
        }
    }

    /// <summary>
    /// Read by ApplyQueryAttributes to pick the page to return to. When left at an unmatched value,
    /// that method falls back to the job search set page.
    /// </summary>
    public NavigationPages NavigatingPage { get; set; }

    /// <summary>
    /// Resolved through LocalizationService on every read rather than cached.
    /// </summary>
    public string Header => LocalizationService.GetLocalizedString("Application");
    #endregion

    #region Commands / Bind able Properties

    /// <summary>
    /// Private string constant holding the text "Enter".
    /// </summary>
    private const string Enter = "Enter";
    /// <summary>
    /// Backing fields for commands; none are assigned in the code here.
    /// </summary>
    private ICommand _previewDocumentCommand;
    private ICommand _removeAttachCommand;
    private Command _switchToggleChangeCommand;
    private Command _consentSelectionChangeCommand;
    private Command<DocumentList> _selectedResumeCommand;

    #endregion

    #region Visiblity Properties

    /// <summary>
    /// Backing flags for the visibility of the education, job-history, resume and Poland-specific
    /// sections. All start false by default.
    /// </summary>
    private bool _graduatedCheckBoxVisiblity;
    private bool _ugPgProgramVisiblity;
    private bool _instituteUniversityVisiblity;
    private bool _advanceEducationVisiblity;
    private bool _fromDurationVisiblity;
    private bool _toDateDurationVisiblity;
    private bool _durationVisiblity;
    private bool _currentMostOrganizationJobNameVisiblity;
    private bool _currentMostRecentJobNameVisiblity;
    private bool _currentMostRecentJobLabelVisiblity;


    private bool _resumeVisiblity;
    private bool _noResumeVisiblity;
    private bool _coverLetterVisiblity;
    private bool _resumeSwitchVisiblity;

    private bool _resumeContainerVisiblity;
    private bool _polandJobContainerVisiblity;

    #endregion

    #region Fields

    /// <summary>
    /// Working state for one application: the job being applied to, its screening answers, the
    /// profile, country code and the attachment models for the resume and cover letter.
    /// </summary>
    private ObservableCollection<ScreenQuestionBindableModel> _knockoutQuestions;
    private ProfileModel _profile;
    private string _jobApplyType;
    private bool _isJobApplyTypeVisible;
    private JobDetailsModel _jobDetailsModel;
    private List<QuestionAnswer> _questionAnswers;
    private string _countryCode;
    private bool _isSpainEducationVisible;
    private bool _isEducationForNlVisible;
    private bool _educationFromMandatory;
    private bool _educationToMandatory;
    private bool _isSecondSurNameVisible;
    private string _placeholderLastname;
    private AttachmentModel _coverLetterModel;
    private AttachmentModel _resumeModel;


    #endregion


    #region Properties

    /// <summary>
    /// Backing state for the form's values. The DateTime fields start at DateTime.MinValue, and the
    /// consent flags start false until they are set.
    /// </summary>
    private string _coverLetterName;
    private string _resumeDocumentName;
    private string _coverLetterFileType;
    private bool _detailsSeperatorVisiblity;


    private ObservableCollection<string> _idTypes;
    private string _selectedIdType;
    private Degree _selectedDegree;
    private string _nieNif;
    private string _zipCode;
    private string _state;
    private string _city;
    private string _currentJobName;
    private string _currentJobOrganisation;
    private DateTime _currentJobStartDate;
    private DateTime _currentJobEndDate;
    private string _university;
    private string _educationType;
    private DateTime _educationStartDate;
    private DateTime _educationEndDate;
    private string _educationEndDateText;
    private bool _isCoverLetterPresent;
    private bool _isGraduated;
    private bool _isRecruitingChecked;
    private bool _isRecruitingConsentChecked;
    private bool _isMarketingCommunicationChecked;
    private bool _isSensitiveDataChecked;

    private bool _isRecruiting1YearChecked;
    private bool _isPromotionalEmailsChecked;
    private bool _isEmploymentOpportunitiesChecked;
    private bool _isTrainingEvaluationCourcesChecked;
    private bool _isCommercialInformationChecked;
    private bool _isSensitivePersonalDataChecked;

    private bool _resumeCvFieldsVisibility;
    private bool _resumeFieldsVisibility;
    private string _resumeFileType;
    private string _pickerSource;
    private bool _isGraduateChkBoxClicked;
    private bool _isMyDataChkBoxClicked;
    private bool _isPolicyChkBoxClicked;
    private DateTime _fromDate;
    private DateTime _toDate;
    private bool _isSkillDropdownVisible;
    private string _jobName;
    private string _organization;
    private string _institute;
    private string _ugDiploma;
    private string _lblResume;
    private bool _isVacaniesEmailChecked;
    private bool _isNAConsentChecked;
    /// <summary>
    /// Currently selected resume entry.
    /// </summary>
    private DocumentList _selectedItem;

    private bool _isShowMasterdataIncome;
    private bool _isShowMasterDataProtectedCategory;
    private bool _isShowMasterDataWorkingStatus;
    private ICommand _zipCodeUpdateChanged;
    private ICommand _zipCodeSelectionChanged;

    /// <summary>
    /// Generated SelectedFileVBModel property for the selected-file view block.
    /// </summary>
    [ObservableProperty]
    private SelectedFileViewControlBlockModel selectedFileVBModel;

    /// <summary>
    /// Date-picker blocks for the education and job-duration ranges; the generator produces a
    /// bindable property for each.
    /// </summary>
    [ObservableProperty]
    private MivarexDatePickerBlockModel educationToDateBlockVm;
    [ObservableProperty]
    private MivarexDatePickerBlockModel educationFromDateBlockVm;
    [ObservableProperty]
    private MivarexDatePickerBlockModel jobDurationFromDateBlockVM;
    [ObservableProperty]
    private MivarexDatePickerBlockModel jobDurationToDateBlockVM;

    /// <summary>
    /// Education Institute Custom Picker 
    /// </summary>
    [ObservableProperty]
    private AutoSuggestionBlockModel spainEducationListBlockVm;
    [ObservableProperty]
    private AutoSuggestionBlockModel nifIdTypePickerBlockVm;
    [ObservableProperty]
    private AutoSuggestionBlockModel educationDegreePickerBlockVm;

    /// <summary>
    /// file select for upload component
    /// </summary>
    [ObservableProperty]
    private AutoSuggestionBlockModel cVPickerBlockVm;
    [ObservableProperty]
    private AutoSuggestionBlockModel incomePickerBlockVm;
    [ObservableProperty]
    private AutoSuggestionBlockModel protectedCategoryPickerBlockVm;
    [ObservableProperty]
    private AutoSuggestionBlockModel workingStatusPickerBlockVm;
    /// <summary>
    /// Selection-view, zip-code, upload and button blocks. Only roundDashedButtonControlVM is
    /// assigned in the constructor here.
    /// </summary>
    [ObservableProperty]
    private MivarexSelectionViewBlockModel mivarexSelectionViewBlockVm;
    [ObservableProperty]
    private MivarexZipcodeControlBlockModel mivarexZipcodeControlBlockVM;
    [ObservableProperty]
    private MivarexUploadControlBlockModel mivarexUploadControlBlockModelVM;
    [ObservableProperty]
    private MivarexButtonControlBlockModel roundDashedButtonControlVM;
    [ObservableProperty]
    private MivarexSelectionViewBlockModel selectSkillLevelBlockVm;
    [ObservableProperty]
    private AutoSuggestionBlockModel selectJobTypeLevelBlockVm;
    [ObservableProperty]
    private MivarexSelectionViewBlockModel selectIndustryLevelBlockVm;
    [ObservableProperty]
    private AutoSuggestionBlockModel professionalPositionLevelBlockVm;
    #endregion

    #region Constructors

    /// <summary>
    /// Stores each service, sets ModuleName to "Jobs" for error logging, then builds the block
    /// models. The order matters for the email pair: EmailBlockVM is created before ReEmailBlockVM
    /// so that EmailPair refers to a real instance.
    /// </summary>
    public QuickApplyViewModel(IUserProfileService userProfileService, IColors colors,
        IEssentialsService essentialsService, ISearchJobService searchJobService,IFileService fileService,  ISecureStorage secureStorageService, IDocumentService documentService,
        IAlertService alertService,IBackgroundThreadService threadService, IServiceProvider serviceProvider, IAppRatingService appRatingService) : base(colors, serviceProvider)
    {
        _essentialsService = essentialsService;
        _colors = colors;
        _userProfileService = userProfileService;
        _searchJobService = searchJobService;
        _documentService = documentService;
        _fileService = fileService;
        _alertService = alertService;
        _secureStorageService = secureStorageService;
        _threadService = threadService;
        _appRatingService = appRatingService;
        ModuleName = "Jobs";
        // Dashed "AddLanguage" button whose click runs AddLanugageCommand. null is passed as the
        // second constructor argument.
        RoundDashedButtonControlVM = new MivarexButtonControlBlockModel(_colors, null, LocalizationService, Logger)
        {
            ButtonType = ButtonType.RoundDashedBorderButton,
            ButtonName = LocalizationService.GetLocalizedString("AddLanguage"),
            ButtonTextColor = colors.DarkGrey,
            ButtonClickCommand = AddLanugageCommand
        };

        // Placeholders ending in " *" mark mandatory fields: first name, email and phone. The
        // regex is copied from AppConfigModel once here and is null if the config model is absent.
        FirstNameBlockVM = new MivarexTextboxBlockModel(_colors, LocalizationService, Logger)
        {
            Placeholder = LocalizationService.GetLocalizedString("FirstName") + " *",
            IsSecureText = false,
            IsName = true,
            FirstNameValidRegex = AppConfigModel?.FirstNameValidRegex,
            ValidationMessage = LocalizationService.GetLocalizedString("ValidationErrorMessage")
        };
        // Last name uses the "LastNameTxt" placeholder without the " *" suffix, together with its
        // own regex.
        LastNameBlockVM = new MivarexTextboxBlockModel(_colors, LocalizationService, Logger)
        {
            Placeholder = LocalizationService.GetLocalizedString("LastNameTxt"),
            IsSecureText = false,
            IsName = true,
            LastNameValidRegex = AppConfigModel?.LastNameValidRegex,
            ValidationMessage = LocalizationService.GetLocalizedString("ValidationErrorMessage")

        };
        // Created hidden (IsVisible = false), so the second surname field does not appear until
        // other code shows it.
        SecondSurnameBlockVM = new MivarexTextboxBlockModel(_colors, LocalizationService, Logger)
        {
            Placeholder = LocalizationService.GetLocalizedString("SecondSurNameTxt"),
            IsSecureText = false,
            IsName = true,
            SecondSurnameValidRegex = AppConfigModel?.SecondSurnameValidRegex,
            IsVisible = false,
            ValidationMessage = LocalizationService.GetLocalizedString("ValidationErrorMessage")
        };
        // The validation message formats the generic error text with the localized "EmailAddress"
        // label. For example, a format with one placeholder gets the email field name inserted
        // into it.
        EmailBlockVM = new MivarexTextboxBlockModel(_colors, LocalizationService, Logger)
        {
            Placeholder = LocalizationService.GetLocalizedString("EmailAddress") + " *",
            IsSecureText = false,
            IsJobApplyEmail = true,
            EmailValidRegex = AppConfigModel?.EmailValidRegex,
            ValidationMessage = string.Format(LocalizationService.GetLocalizedString("GenericValidationErrorMessage"), LocalizationService.GetLocalizedString("EmailAddress"))
        };
        // Visibility is the inverse of IsFeatureBlocked(AppConfigModel, "jobs", "reEnterEmail"):
        // the field is hidden when that feature is blocked. EmailPair links it to EmailBlockVM,
        // the field it is compared against.
        ReEmailBlockVM = new MivarexTextboxBlockModel(_colors, LocalizationService, Logger)
        {
            Placeholder = LocalizationService.GetLocalizedString("ReEmail"),
            IsSecureText = false,
            IsReEnter = true,
            IsVisible = AppConfigService.IsFeatureBlocked(AppConfigModel, "jobs", "reEnterEmail") ? false : true,
            EmailPair = EmailBlockVM,
            ValidationMessage = LocalizationService.GetLocalizedString("ReEmailValidationMsg"),
        };
        // The suggestion text joins two localized lines with a newline: a number-with-country hint
        // followed by an example.
        PhoneBlockVM = new MivarexTextboxBlockModel(_colors, LocalizationService, Logger)
        {
            Placeholder = LocalizationService.GetLocalizedString("TextPhone") + " *",
            IsSecureText = false,
            IsMobileNumber = true,
            PhoneNumberValidRegex = AppConfigModel?.PhoneNumberValidRegex,
            SuggestionText = LocalizationService.GetLocalizedString("numberWithCountry") + "\n" + LocalizationService.GetLocalizedString("numberExample"),
            ValidationMessage = LocalizationService.GetLocalizedString("PhoneValidationErrorMessage")
        };
        // The ID field has a placeholder and a validation message but sets no type flag and no
        // regex.
        NieNifIdBlockVM = new MivarexTextboxBlockModel(_colors, LocalizationService, Logger)
        {
            Placeholder = LocalizationService.GetLocalizedString("Id_mandatory"),
            IsSecureText = false,
            ValidationMessage = LocalizationService.GetLocalizedString("ValidationErrorMessage")
        };
        // IsPostalCode marks this block as a postal-code entry.
        PostalCodeBlockVM = new MivarexTextboxBlockModel(_colors, LocalizationService, Logger)
        {
            Placeholder = LocalizationService.GetLocalizedString("ZipCodeMandatory"),
            IsSecureText = false,
            IsPostalCode = true,
            ValidationMessage = LocalizationService.GetLocalizedString("ValidationErrorMessage")
        };
        // The job and education text fields are set with IsString and have no ValidationMessage.
        // This differs from the personal fields above.
        CurrentJobBlockVM = new MivarexTextboxBlockModel(_colors, LocalizationService, Logger)
        {
            Placeholder = LocalizationService.GetLocalizedString("Name"),
            IsSecureText = false,
            IsString = true
        };
        CurrentJobOrganizationBlockVM = new MivarexTextboxBlockModel(_colors, LocalizationService, Logger)
        {
            Placeholder = LocalizationService.GetLocalizedString("Organisation"),
            IsSecureText = false,
            IsString = true
        };
        InstituteBlockVM = new MivarexTextboxBlockModel(_colors, LocalizationService, Logger)
        {
            Placeholder = LocalizationService.GetLocalizedString("Institue_University_Mandatory"),
            IsSecureText = false,
            IsString = true
        };
        UgDiplomaBlockVM = new MivarexTextboxBlockModel(_colors, LocalizationService, Logger)
        {
            Placeholder = LocalizationService.GetLocalizedString("UG_PG_Diploma_Mandatory"),
            IsSecureText = false,
            IsString = true
        };
    }

    #endregion  

    #region Overrides

    /// <summary>
    /// async void override. A null or empty query does nothing at all, not even the base call. Only
    /// a query with neither "ReturnValue" nor "ReturnFrom" reaches base.ApplyQueryAttributes.
    /// </summary>
    public override async void ApplyQueryAttributes(IDictionary<string, object> query)
    {
        if (query != null && query.Count > 0)
        {
            // Both keys present means a return from another page. IsAvoidReload is set so that the
            // data already loaded is not reloaded.
            if (query.ContainsKey("ReturnValue") && query.ContainsKey("ReturnFrom"))
            {
                IsAvoidReload = true;
                var returnFrom = query["ReturnFrom"];
                // Only a ReturnFrom value equal to "SavedJobViewModel" triggers onward navigation.
                // Any other value, including null, leaves the user here with IsAvoidReload set.
                if (returnFrom != null && returnFrom.ToString() == nameof(SavedJobViewModel))
                {
                    // Waits a fixed one second before navigating. Because the method is async
                    // void, the caller has already returned by then.
                    await Task.Delay(1000);
                    switch (NavigatingPage)
                    {
                        // DetailsViewRecPage and DetailsViewSavePage both lead to the saved-jobs
                        // page with a cleared stack and a reload.
                        case NavigationPages.DetailsViewRecPage:
                            await NavigationService.NavigateClearWithReload<SavedJobViewModel>();
                            break;
                        case NavigationPages.DetailsViewSavePage:
                            await NavigationService.NavigateClearWithReload<SavedJobViewModel>();
                            break;
                        // Dashboard and Notification go back to their own pages using the same
                        // clear-and-reload navigation.
                        case NavigationPages.Dashboard:
                            await NavigationService.NavigateClearWithReload<DashboardViewModel>();
                            break;
                        case NavigationPages.Notification:
                            await NavigationService.NavigateClearWithReload<Notifications.NotificationPageViewModel>();
                            break;
                        default:
                            // Any other NavigatingPage value clears the stack to the job search
                            // set page, using NavigateClear instead of the reload variant.
                            await NavigationService.NavigateClear<SearchJobSetViewModel>();
                            break;
                    }
                }
            }
            else if (query.ContainsKey("ReturnValue"))
            {
                IsAvoidReload = true;
            }
            else
            {
                // A first visit with an ordinary query is handed to the base view model to handle.
                base.ApplyQueryAttributes(query);
            }
        }
    }
    #endregion
}
