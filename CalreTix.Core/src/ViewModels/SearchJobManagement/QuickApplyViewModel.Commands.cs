/*
 * Backs the quick-apply form with commands and helpers that switch between the résumé and
 * no-résumé layouts, take file, date, picker and language choices, build the skill list from
 * chosen industries, and track consent ticks per country. Each handler writes to properties that
 * the rest of the partial class holds and reads. Most commands are expression-bodied properties
 * that build a new Command on every read; a few keep one instance in a backing field through ??=.
 * The From date commands rebuild their matching To picker, so a From choice comes before the To
 * choice.
 */
using System.Collections.ObjectModel;
using System.Windows.Input;
using CommunityToolkit.Maui.Core.Extensions;
using CalreTix.BusinessLogic.Models.Configuration;
using CalreTix.BusinessLogic.Models.Document;
using CalreTix.BusinessLogic.Models.Onboarding;
using CalreTix.BusinessLogic.Models.Profile;
using CalreTix.BusinessLogic.Models.SearchJob;
using CalreTix.Core.BlockModels;
using CalreTix.Core.Enums;
using CalreTix.Core.Helpers;
using CalreTix.Core.Models.Parameters;
using CalreTix.Core.Services.Interfaces;
using CalreTix.Core.ViewModels.Base;
using static CalreTix.BusinessLogic.Constants;
using Convert = System.Convert;
using AttachmentModel = CalreTix.BusinessLogic.Models.Timesheets.TimesheetDay.AttachmentModel;

namespace CalreTix.Core.ViewModels.SearchJobManagement;

public partial class QuickApplyViewModel : BaseViewModel<Tuple<JobDetailsModel, List<QuestionAnswer>, string>, bool>
{
    #region Command
    /// <summary>
    /// Shows the résumé layout and colours it as the selected option. IsEducationForNlVisible is
    /// cleared first and then recomputed once UgPgProgramVisiblity is true, so it ends up equal to
    /// CountryCode == "NL": "NL" gives true, "ES" gives false.
    /// </summary>
    public ICommand ResumeCommand => new Command(() =>
    {
        // It will load by default Yes screen
        ResumeContainerVisiblity = true;
        IsEducationForNlVisible = false;
        ResumeColor = _colors.ApprovedCell;
        ResumeTextColor = _colors.White;
        NoResumeColor = ResumeBackgroundColor;
        NoResumeTextColor = _colors.PrimaryBlackResume;

        // Initalize all the data to fetch for yes screen
        DetailsSeperatorVisiblity = true;
        GraduatedCheckBoxVisiblity = true;
        UgPgProgramVisiblity = true;
        IsEducationForNlVisible = UgPgProgramVisiblity && CountryCode == "NL";
        InstituteUniversityVisiblity = true;
        AdvanceEducationVisiblity = true;
        DurationVisiblity = true;
        FromDurationVisiblity = true;
        ToDateDurationVisiblity = true;
        CurrentMostOrganizationJobNameVisiblity = true;
        CurrentMostRecentJobNameVisiblity = true;
        CurrentMostRecentJobLabelVisiblity = true;
        NoResumeVisiblity = false;
        ResumeVisiblity = true;
        ResumeCvFieldsVisibility = true;

        // The preview is turned on only when a résumé name is already held, and that name is
        // tail-truncated to FileLength20.
        if (!string.IsNullOrEmpty(ResumeDocumentName))
        {
            SelectedFileVBModel.IsPreviewAvailable = true;
            SelectedFileVBModel.FileName = FileNameTrailTruncate.GetTailTruncatedDocumentName(ResumeDocumentName,FileLength20);
        }
    });

    /// <summary>
    /// Cached in a backing field, so every read returns the same instance. The parameter is cast
    /// straight to SwitchParameter, so a null or other type throws; a selected switch runs
    /// ResumeCommand, otherwise NoresumeCommand.
    /// </summary>
    public Command SwitchToggleChangeCommand => _switchToggleChangeCommand ??= new Command(switchParams =>
    {
        if (((SwitchParameter)switchParams).IsSelected)
        {
            ResumeCommand?.Execute(this);
            return;
        }
        NoresumeCommand?.Execute(this);
    });

    /// <summary>
    /// Runs RemoveAttachCommand before closing; the keyboard step is skipped when KeyboardService
    /// is null.
    /// </summary>
    public ICommand CloseCommand => new Command(() =>
    {
        RemoveAttachCommand.Execute(null);
        KeyboardService?.HideKeyboard();
        NavigationService.Close(this);
    });

    /// <summary>
    /// PickAndShowAsync starts without being awaited, so the command returns before picking ends;
    /// this command passes false and AttachResumeCommand passes true.
    /// </summary>
    public ICommand AttachCoverLetterCommand => new Command(() =>
    {
        PickAndShowAsync(false);
    });

    public ICommand AttachResumeCommand => new Command(() =>
    {
        PickAndShowAsync(true);
    });

    public Command<Degree> IdDegreeSelectedCommand => new Command<Degree>(degree =>
    {
        SelectedDegree = degree;
    });

    public Command<string> IdTypeSelectedCommand => new Command<string>(idType =>
    {
        SelectedIdType = idType;
    });

    /// <summary>
    /// Cached like SwitchToggleChangeCommand; the direct cast means the parameter must be a
    /// ConsentSelectionParameter.
    /// </summary>
    public Command ConsentSelectionChangeCommand => _consentSelectionChangeCommand ??= new Command(textValue =>
    {
        var consentSelection = (ConsentSelectionParameter)textValue;
        OnConsentSelectionChanged(consentSelection);
    });

    /// <summary>
    /// An entry whose name equals the localized "UploadResume" text builds no ResumeModel. Any
    /// other entry gets its base64 content decoded into bytes (null when content is empty), its
    /// extension taken from the name and its name cut to 30 characters. Content that isn't valid
    /// base64 makes Convert.FromBase64String throw. SelectedItem is set in both cases.
    /// </summary>
    public Command<DocumentList> SelectedResumeCommand => _selectedResumeCommand ??= new Command<DocumentList>(selected =>
    {
        if (selected.DocumentName != LocalizationService.GetLocalizedString("UploadResume"))
        {
            ResumeModel = new AttachmentModel
            {
                File = !string.IsNullOrEmpty(selected.DocumentContent) ? Convert.FromBase64String(selected.DocumentContent) : null,
                FileExtension = Path.GetExtension(selected.DocumentName),
                FileName = FileNameTrailTruncate.GetTailTruncatedDocumentName(selected.DocumentName, 30)
            };
        }
        SelectedItem = selected;
    });

    public Command ApplyCommand => new Command(() =>
    {
        // Started without awaiting, so the command returns while the apply runs.
        ApplyJobAsync();
    });

    /// <summary>
    /// Stores the job start date and replaces the To picker with a new block whose earliest date is
    /// the day after. A From date of 10 March gives a MinDate of 11 March. The new block's
    /// DateChangedCommand is JobDurationToDateSelected, so To picks reach CurrentJobEndDate.
    /// </summary>
    public Command JobDurationFromDateSelected => new Command(selectedDate =>
    {
        var date = (DateTime)selectedDate;
        CurrentJobStartDate = date;
        JobDurationToDateBlockVM = new MivarexDatePickerBlockModel(LocalizationService, Logger)
        {
            MinDate = date.AddDays(1),
            MaxDate = DateTime.MaxValue,
            DefaultDate = DateTime.Today,
            IsEnabled = true,
            PlaceholderText = LocalizationService.GetLocalizedString("To"),
            DateChangedCommand = JobDurationToDateSelected
        };
        JobDurationFromDateBlockVM.Error = string.Empty;
    });

    public Command JobDurationToDateSelected => new Command(selectedDate =>
    {
        // The cast needs a DateTime parameter; the To picker's error is cleared once a date is
        // taken.
        var date = (DateTime)selectedDate;
        CurrentJobEndDate = date;
        JobDurationToDateBlockVM.Error = string.Empty;
    });

    public Command EducationToDateSelectedCommand => new Command(selectedDate =>
    {
        var date = (DateTime)selectedDate;
        EducationEndDate = date;
        EducationToDateBlockVm.Error = string.Empty;
    });

    /// <summary>
    /// Mirrors the job From handler for education, but the To placeholder carries the Asterisk and
    /// the To picker feeds EducationToDateSelectedCommand.
    /// </summary>
    public Command EducationFromDateSelectedCommand => new Command(selectedDate =>
    {
        var date = (DateTime)selectedDate;
        EducationStartDate = date;
        EducationToDateBlockVm = new MivarexDatePickerBlockModel(LocalizationService, Logger)
        {
            MinDate = date.AddDays(1),
            MaxDate = DateTime.MaxValue,
            DefaultDate = DateTime.Today,
            IsEnabled = true,
            PlaceholderText = LocalizationService.GetLocalizedString("To") + Asterisk,
            DateChangedCommand = EducationToDateSelectedCommand
        };
        EducationFromDateBlockVm.Error = string.Empty;
    });

    public Command SpainEducationItemSelectedCommand => new Command(selectedItem =>
    {
        var pickerParams = (CustomPickerParams)selectedItem;
        // With a null parameter the lifted comparison is false, and a cleared picker has a
        // negative index, so both cases fall through and reset the selection to null.
        if (pickerParams?.SelectedIndex >= 0)
        {
            SelectedDegree = (Degree)pickerParams.SelectedItem;
            return;
        }
        SelectedDegree = null;
    });

    public Command NifIdTypePickeSelectedCommand => new Command(selectedItem =>
    {
        var pickerParams = (CustomPickerParams)selectedItem;
        if (pickerParams?.SelectedIndex >= 0)
        {
            SelectedIdType = (string)pickerParams.SelectedItem;
            return;
        }
        SelectedIdType = null;
    });

    /// <summary>
    /// Unlike SpainEducationItemSelectedCommand, clearing this picker also puts the localized
    /// validation text on the degree picker, and a valid choice removes it.
    /// </summary>
    public Command EducationPickerSelectedCommand => new Command(selectedItem =>
    {
        var pickerParams = (CustomPickerParams)selectedItem;
        if (pickerParams?.SelectedIndex >= 0)
        {
            SelectedDegree = (Degree)pickerParams.SelectedItem;
            EducationDegreePickerBlockVm.Error = string.Empty;
            return;
        }
        SelectedDegree = null;
        EducationDegreePickerBlockVm.Error = LocalizationService.GetLocalizedString("EducationValidationText") + Asterisk;
    });

    /// <summary>
    /// A negative index leaves the current résumé selection as it is; a valid one goes through
    /// SelectedResumeCommand, so the placeholder check and base64 decoding apply here too.
    /// </summary>
    public Command CVPickerSelectedCommand => new Command(selectedItem =>
    {
        var pickerParams = (CustomPickerParams)selectedItem;
        if (pickerParams?.SelectedIndex >= 0)
        {
            var document = (DocumentList)pickerParams.SelectedItem;
            SelectedResumeCommand.Execute(document);
        }
    });

    public Command IncomePickerSelectedCommand => new Command(selectedItem =>
    {
        var pickerParams = (CustomPickerParams)selectedItem;
        if (pickerParams?.SelectedIndex >= 0)
        {
            SelectedIncomeSupport = (MasterData)pickerParams.SelectedItem;
            return;
        }
        SelectedIncomeSupport = null;
    });

    /// <summary>
    /// The income picker is shown for any working status whose Id isn't "Yes". Clearing the status
    /// also clears the income field through its clear-text command before hiding it.
    /// </summary>
    public Command WorkingStatusPickerSelectedCommand => new Command(selectedItem =>
    {
        var pickerParams = (CustomPickerParams)selectedItem;
        if (pickerParams?.SelectedIndex >= 0)
        {
            SelectedWorkingStatus = (MasterData)pickerParams.SelectedItem;
            IncomePickerBlockVm.IsVisible = SelectedWorkingStatus.Id != "Yes";
            return;
        }
        SelectedWorkingStatus = null;
        IncomePickerBlockVm.TextboxControlBlockVm.ClearTextIconTappedCommand.Execute(null);
        IncomePickerBlockVm.IsVisible = false;
    });

    #endregion

    /// <summary>
    /// Languages count as the same when their SelectedLanguageid matches; callers reach this only
    /// once SelectedLanugageSource is non-null.
    /// </summary>
    private bool CheckLanaugeAlredaySelected(SelectedLanugage detail)
    {
        return SelectedLanugageSource.Any(s => s.SelectedLanguageid == detail.SelectedLanguageid);
    }

    /// <summary>
    /// async void, so callers can't await it; any exception is caught and logged here. On add, an
    /// entry without a level name is ignored, a null list is created holding the entry, and a
    /// duplicate id shows an alert. Otherwise the entry is appended, and the add controls are
    /// hidden at three entries. An empty but non-null list takes no entry on this path. On delete,
    /// reaching zero resets the list to null and shows the add controls. Dropping below three also
    /// shows them: removing one of three leaves two and brings the button back.
    /// </summary>
    private async void CreateSelectedAndUpdateLanuageList(SelectedLanugage detail, bool isdeleted)
    {
        try
        {
            if (!isdeleted)
            {
                if (string.IsNullOrEmpty(detail.SelectedLanguageLevelName))
                    return;

                if (SelectedLanugageSource == null)
                {
                    SelectedLanugageSource = new ObservableCollection<SelectedLanugage> { detail };
                    return;
                }

                if (CheckLanaugeAlredaySelected(detail))
                {
                    await ShowAlert("AlertMessage", detail.SelectedLanguageName + " Duplicate", null);
                    return;
                }

                if (SelectedLanugageSource.Count > 0)
                {
                    SelectedLanugageSource.Add(detail);
                    if (SelectedLanugageSource.Count == 3)
                    {
                        ShowHideAddLanuageButton = false;
                        RoundDashedButtonControlVM.IsVisible = false;
                    }
                }
            }
            else if (SelectedLanugageSource.Count > 0)
            {
                SelectedLanugageSource.Remove(detail);
                if (SelectedLanugageSource.Count == 0)
                {
                    SelectedLanugageSource = null;
                    ShowHideAddLanuageButton = true;
                    RoundDashedButtonControlVM.IsVisible = true;
                }
                else if (SelectedLanugageSource.Count < 3)
                {
                    RoundDashedButtonControlVM.IsVisible = true;
                    ShowHideAddLanuageButton = true;
                }
            }
        }
        catch (Exception ex)
        {
            Logger.Log(ex);
        }
    }

    public ICommand AddLanugageCommand => new Command(async () =>
    {
        try
        {
            // The popup result is null when nothing comes back, and then no language is added;
            // otherwise it is cast to SelectedLanugage.
            var result = await NavigationService.ShowPopupAsync<AddLanguageViewModel>(
                viewModel => viewModel.Prepare(),
                new PopupClear { ReturnData = ReturnButton.Cancel });
            if (result != null)
            {
                var selectedLanguage = (SelectedLanugage)result;
                CreateSelectedAndUpdateLanuageList(selectedLanguage, false);
            }
        }
        catch (Exception ex)
        {
            Logger.Log(ex);
        }
    });

    /// <summary>
    /// A null item, or one whose type casts to null, does nothing; any other item goes down the
    /// delete path.
    /// </summary>
    public Command LanguageLevelDeleteTappedCommand => new Command(selectedItem =>
    {
        var selectedLanguage = (SelectedLanugage)selectedItem;
        if (selectedLanguage != null)
        {
            CreateSelectedAndUpdateLanuageList(selectedLanguage, true);
        }
    });

    /// <summary>
    /// Records one industry id and turns its skills into items tagged with that IndustryId,
    /// removing duplicates by Id within this batch. An empty or null data source is replaced
    /// outright. A filled one has each item appended without checking against entries already
    /// there. GetSelectedIndustryID must already be non-null here, since this method doesn't create
    /// it.
    /// </summary>
    private void UpdateSkillAndIndustry(ItemModel selectedModels)
    {
        var industry = selectedModels.Data as StaticData;
        GetSelectedIndustryID.Add(industry.Id);

        var skills = new ObservableCollection<ItemModel>();
        foreach (var skill in industry.LoadSkill)
        {
            var skillData = new StaticData { Id = skill.Id, Name = skill.Name, IndustryId = industry.Id };
            skills.Add(new ItemModel { DisplayText = skill.Name, Data = skillData, Id = skill.Id });
        }

        var distinctSkills = skills.DistinctBy(item => item.Id).ToObservableCollection();
        if (SelectSkillLevelBlockVm.DataSource == null || SelectSkillLevelBlockVm.DataSource.Count == 0)
        {
            SelectSkillLevelBlockVm.DataSource = distinctSkills;
            return;
        }

        foreach (var item in distinctSkills)
        {
            SelectSkillLevelBlockVm.DataSource.Add(item);
        }
    }

    /// <summary>
    /// Same as UpdateSkillAndIndustry but for a whole collection of industries, and it creates the
    /// id list when it is null. DistinctBy keeps the first item per Id. Skill 5 under industries A
    /// and B therefore appears once, tagged with A.
    /// </summary>
    private void ADDSkillAndIndustry(object selectedItem)
    {
        var selectedIndustries = selectedItem as ObservableCollection<ItemModel>;
        if (GetSelectedIndustryID == null)
        {
            GetSelectedIndustryID = new List<string>();
        }

        var skills = new ObservableCollection<ItemModel>();
        foreach (var industryItem in selectedIndustries)
        {
            var industry = industryItem.Data as StaticData;
            GetSelectedIndustryID.Add(industry.Id);
            foreach (var skill in industry.LoadSkill)
            {
                var skillData = new StaticData { Id = skill.Id, Name = skill.Name, IndustryId = industry.Id };
                skills.Add(new ItemModel { DisplayText = skill.Name, Data = skillData, Id = skill.Id });
            }
        }

        var distinctSkills = skills.DistinctBy(item => item.Id).ToObservableCollection();
        if (SelectSkillLevelBlockVm.DataSource == null || SelectSkillLevelBlockVm.DataSource.Count == 0)
        {
            SelectSkillLevelBlockVm.DataSource = distinctSkills;
            return;
        }

        foreach (var item in distinctSkills)
        {
            SelectSkillLevelBlockVm.DataSource.Add(item);
        }
    }

    public Command SelectedIndustryCommand => new Command(OnIndustrySelectionUpdated);

    /// <summary>
    /// Only a cleared picker (negative index) resets the work type; a null parameter makes the
    /// comparison false, so nothing changes.
    /// </summary>
    public Command DeletedWorkTypeCommand => new Command(selectedItem =>
    {
        if (((CustomPickerParams)selectedItem)?.SelectedIndex < 0)
        {
            SelectJobTypeLevelBlockVm.SelectedData = null;
        }
    });

    private void DeleteSkill(List<ItemModel> filterdata)
    {
    }

    public Command DeletedIndustryCommand => new Command(OnIndustryItemDeleted);

    /// <summary>
    /// Rebuilds the skill id list from scratch from the full current selection, so deselected
    /// skills drop out.
    /// </summary>
    public Command SelectedSkillDropDownCommand => new Command(selectedItem =>
    {
        GetSelectedSkilID = new List<string>();
        foreach (var item in selectedItem as ObservableCollection<ItemModel>)
        {
            var skillData = item.Data as StaticData;
            GetSelectedSkilID.Add(skillData.Id);
        }
    });

    public Command ProtectedCategoryPickerSelectedCommand => new Command(selectedItem =>
    {
        var pickerParams = (CustomPickerParams)selectedItem;
        if (pickerParams?.SelectedIndex >= 0)
        {
            SelectedProtectedCategory = (MasterData)pickerParams.SelectedItem;
            return;
        }
        SelectedProtectedCategory = null;
    });

    /// <summary>
    /// A non-null attachment is passed to the PickAndShowAsync overload and awaited. A null one
    /// resets the upload control to an empty name, turns preview off and sets the upload type to
    /// cover letter.
    /// </summary>
    public Command<AttachmentModel> GetSelectedFileCommand => new Command<AttachmentModel>(async attachmentData =>
    {
        if (attachmentData != null)
        {
            await PickAndShowAsync(attachmentData);
        }
        else
        {
            MivarexUploadControlBlockModelVM.MivarexSelectedFileBlockVm.FileName = string.Empty;
            MivarexUploadControlBlockModelVM.MivarexSelectedFileBlockVm.IsPreviewAvailable = false;
            MivarexUploadControlBlockModelVM.UploadType = UploadType.CoverLetter;
        }
    });

    /// <summary>
    /// For US or CA with no Profile loaded, visible consents that have a checkbox start ticked. The
    /// change notification is raised for every country.
    /// </summary>
    private void SetConsentSelectedAsDefaultForUnAuthflow()
    {
        if ((CountryCode == "US" || CountryCode == "CA") && Profile == null)
        {
            foreach (var consent in Consents)
            {
                if (consent.IsVisible && consent.HasCheckBox)
                {
                    consent.IsChecked = true;
                }
            }
        }
        RaisePropertyChanged(nameof(Consents));
    }

    private void SecondSurnameForSpain()
    {
        // Only shows the field for ES; other countries leave its visibility unchanged.
        if (CountryCode == "ES")
        {
            SecondSurnameBlockVM.IsVisible = true;
        }
    }

    private bool DropdownVisible()
    {
        // The résumé dropdown needs a loaded Profile and CV source, a job that isn't
        // IsManpowerEngineeringJob, and IsResumeDropdownVisible.
        return Profile != null && CvSource != null && !IsManpowerEngineeringJob && IsResumeDropdownVisible;
    }

    /// <summary>
    /// CA and hidden consents always pass. Otherwise the check fails at the first required consent
    /// left unticked.
    /// </summary>
    private bool ValidationOfConsents()
    {
        if (CountryCode == "CA")
        {
            return true;
        }
        if (!ConsentsVisiblity)
        {
            return true;
        }

        var isValid = true;
        foreach (var consent in Consents)
        {
            if (consent.IsRequired && !consent.IsChecked)
            {
                isValid = false;
                break;
            }
        }
        return isValid;
    }

    /// <summary>
    /// Each configured type's localized name goes both into the returned collection and onto
    /// IdTypeDataList. IdTypeDataList is appended to, not cleared, so each call adds its names
    /// again. With no config or no types, an empty collection is returned.
    /// </summary>
    private ObservableCollection<string> GetIdTypes()
    {
        var idTypes = new ObservableCollection<string>();
        if (AppConfigModel != null && AppConfigModel.NationalIdTypes != null && AppConfigModel.NationalIdTypes.Any())
        {
            foreach (var nationalIdType in AppConfigModel.NationalIdTypes)
            {
                var idTypeName = LocalizationService.GetLocalizedString(nationalIdType.IdTypeResKey);
                idTypes.Add(idTypeName);
                IdTypeDataList.Add(new ItemModel { DisplayText = idTypeName, Data = idTypeName });
            }
            return idTypes;
        }
        return new ObservableCollection<string>();
    }

    /// <summary>
    /// First throws when no consent has this id; that is caught and logged, and the country flags
    /// below are still updated.
    /// </summary>
    private void OnConsentSelectionChanged(ConsentSelectionParameter consentSelectionDetails)
    {
        var consentId = consentSelectionDetails.ConsentId;
        var isSelected = consentSelectionDetails.IsSelected;
        try
        {
            Consents.First(consent => consent.ConsentId == consentId).IsChecked = isSelected;
        }
        catch (Exception ex)
        {
            Logger.LogException(ex);
        }

        // NL and PL write the same IsRecruiting1YearChecked and IsPromotionalEmailsChecked
        // properties, and ids not listed for a country change nothing.
        if (CountryCode == "NL")
        {
            switch (consentId)
            {
                case "Recruiting1Year":
                    IsRecruiting1YearChecked = isSelected;
                    break;
                case "PromotionalEmails":
                    IsPromotionalEmailsChecked = isSelected;
                    break;
            }
        }
        else if (CountryCode == "ES")
        {
            switch (consentId)
            {
                case "EmploymentOpportunities":
                    IsEmploymentOpportunitiesChecked = isSelected;
                    break;
                case "TrainingAndEvaluationCourses":
                    IsTrainingEvaluationCourcesChecked = isSelected;
                    break;
                case "CommercialInformation":
                    IsCommercialInformationChecked = isSelected;
                    break;
                case "SensitivePersonalData":
                    IsSensitivePersonalDataChecked = isSelected;
                    break;
            }
        }
        else if (CountryCode == "IT")
        {
            switch (consentId)
            {
                case "RecruitingConsent":
                    IsRecruitingConsentChecked = isSelected;
                    break;
                case "MarketingCommunication":
                    IsMarketingCommunicationChecked = isSelected;
                    break;
                case "SensitiveData":
                    IsSensitiveDataChecked = isSelected;
                    break;
            }
        }
        else if (CountryCode == "PL")
        {
            switch (consentId)
            {
                case "Recruiting":
                    IsRecruitingChecked = isSelected;
                    break;
                case "PromotionalEmails":
                    IsPromotionalEmailsChecked = isSelected;
                    break;
                case "Recruiting1Year":
                    IsRecruiting1YearChecked = isSelected;
                    break;
                case "VacanciesEmail":
                    IsVacaniesEmailChecked = isSelected;
                    break;
            }
        }
        else if (CountryCode == "CA" || CountryCode == "US")
        {
            // For CA and US every consent id drives the single IsNAConsentChecked flag.
            IsNAConsentChecked = isSelected;
        }
    }
}
