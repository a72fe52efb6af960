/*
 * Sets up the job quick-apply page from a tuple of job details, question answers and a country
 * code. Prepare turns the country code, apply type and specialisation into visibility flags for
 * the resume, cover letter, zip code and Poland sections. For Poland it also loads metadata, fills
 * the pickers and prefills them from the profile. Initialize loads the profile, education, Italy
 * and skill data, and analytics events are built from the job details. Commands preview or remove
 * the attached resume, remove the cover letter and switch the form to no-resume mode.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Devices;
using CalreTix.BusinessLogic.Models.Document;
using CalreTix.BusinessLogic.Models.Onboarding;
using CalreTix.BusinessLogic.Models.SearchJob;
using CalreTix.BusinessLogic.Models.Timesheets.TimesheetDay;
using CalreTix.Core.BlockModels;
using CalreTix.Core.Enums;
using CalreTix.Core.Helpers;
using CalreTix.Core.ViewModels.Base;
using CalreTix.Core.ViewModels.DocumentManagement;

namespace CalreTix.Core.ViewModels.SearchJobManagement
{
public partial class QuickApplyViewModel : BaseViewModel<Tuple<JobDetailsModel, List<QuestionAnswer>, string>, bool>
{
    #region Methods

    /// <summary>
    /// Prepare the page
    /// </summary>
    /// <param name="tuple"></param>
    public override async void Prepare(Tuple<JobDetailsModel, List<QuestionAnswer>, string> tuple)
    {
        // The whole body is wrapped so that any exception, including one from the awaited metadata
        // call, is logged instead of escaping this async void method.
        try
        {
            ModuleName = "Jobs";
            // NavigatingPage is read straight from Item1, before the null-conditional reads that
            // follow.
            NavigatingPage = tuple.Item1.NavigatingPage;
            Logger.Log(Enter, nameof(Prepare));
            JobDetailsModel = tuple?.Item1;
            QuestionAnswers = tuple?.Item2;
            CountryCode = tuple?.Item3;
            // Only "ES" marks the postal code as numeric.
            IsNumberPostalCode = CountryCode == "ES";
            // Block models are created here, before NifIdTypePickerBlockVm, PhoneBlockVM and the
            // other block view models are used below.
            InitializeBlockModels();
            JobTitle = _jobDetailsModel.JobTitle;
            JobApplyType = JobDetailsModel?.ApplicationType;

            SecondSurnameForSpain();
            // Id types are loaded and bound to the picker only when identification type is
            // visible. Otherwise the picker keeps whatever source it already had.
            if (TypeOfIdentificationVisiblity)
            {
                IdTypes = GetIdTypes();
                NifIdTypePickerBlockVm.DataSource = IdTypeDataList;
            }

            // The apply type is shown only when it has a value. The US/CA branch below sets it
            // back to false.
            IsJobApplyTypeVisible = !String.IsNullOrEmpty(JobApplyType);

            NifIdTypePickerBlockVm.IsEnabled = IsIdentificationDropdownEnabled;

            LblResume = LocalizationService.GetLocalizedString("Resume");
            IsEducationForNlVisible = CountryCode == "NL";
            // A null Specialisations becomes 0, which sets neither flag. Only 2 sets IsManpowerJob
            // and only 3 sets IsManpowerEngineeringJob.
            IsManpowerJob = JobDetailsModel.Specialisations.GetValueOrDefault() == 2;
            IsManpowerEngineeringJob = JobDetailsModel.Specialisations.GetValueOrDefault() == 3;
            // Quick Apply jobs and every Polish job show the resume container directly, with no
            // resume/no-resume switch. Other apply types show the switch with resume selected.
            // That branch leaves NoResumeVisiblity as it was.
            if (JobApplyType == "Quick Apply" || CountryCode == "PL")
            {
                ResumeContainerVisiblity = true;
                ResumeSwitchVisiblity = false;
                ResumeVisiblity = false;
                NoResumeVisiblity = false;
                ResumeCvFieldsVisibility = true;
                ResumeFieldsVisibility = true;
            }
            else
            {
                ResumeContainerVisiblity = false;
                ResumeSwitchVisiblity = true;
                ResumeVisiblity = true;
                ResumeCvFieldsVisibility = true;
                ResumeFieldsVisibility = true;
            }

            // Poland hides the cover letter and shows the Poland container and the add-language
            // button. The pickers are filled and prefilled only if the metadata call returns
            // non-null.
            if (CountryCode == "PL")
            {
                CoverLetterVisiblity = false;
                IsCoverLetterPresent = false;
                ResumeFieldsVisibility = true;
                PhoneBlockVM.ShowSuggestionText = true;

                PolandJobContainerVisiblity = true;

                ShowHideAddLanuageButton = true;
                RoundDashedButtonControlVM.IsVisible = true;
                _jobApplyPolandMetadata = await _searchJobService.GetPolandMetadataAsync(CountryCode, "Retain");
                if (_jobApplyPolandMetadata != null)
                {
                    // The three data sources are set before LoadDatawithvalue because its Id
                    // lookups search them. LoadDatawithvalue is async void and isn't awaited, so
                    // Prepare goes on while the profile prefill is still running.
                    SetWorktypeDropdownDataSource();
                    SetIndustryDropdownSource();
                    SetProfessionLevellDropdownSource();
                    LoadDatawithvalue();
                }
            }
            else
            {
                CoverLetterVisiblity = true;
                IsCoverLetterPresent = true;
                ResumeFieldsVisibility = true;
            }

            // This block runs after the Poland block and can override its values. Engineering jobs
            // get the same direct-resume layout as Quick Apply. Other US/CA jobs get the US
            // no-resume option and no cover letter.
            if (CountryCode == "US" || CountryCode == "CA")
            {
                IsJobApplyTypeVisible = false;
                ResumeFieldsVisibility = true;
                IsCoverLetterPresent = false;

                if (IsManpowerEngineeringJob)
                {
                    ResumeContainerVisiblity = true;
                    ResumeSwitchVisiblity = false;
                    ResumeVisiblity = false;
                    NoResumeVisiblity = false;
                    ResumeCvFieldsVisibility = true;
                }
                else
                {
                    NoResumeUsVisiblity = true;
                    CoverLetterVisiblity = false;
                }
            }
            else
            {
                // For countries other than US and CA, the cover letter is shown unless the code is
                // PL. For PL both flags stay false, as the Poland block set them.
                NoResumeUsVisiblity = false;
                CoverLetterVisiblity = CountryCode != "PL";
                IsCoverLetterPresent = CountryCode != "PL";
                ResumeFieldsVisibility = true;
            }

            /* If 
             *   IsAutoSuggestZipcodeVisible prop is true
             *   ZipcodeBlockModel shows AUTO SUGGEST
             *   Else simple input field of entry type with no auto suggestions
             */
            if (CountryCode == "US" || CountryCode == "CA" || CountryCode == "PL")
            {
                // Only US, CA and PL get the auto-suggest zip control. Its placeholder gets a
                // required marker: for CA it is the localized "PostalCodeAndPlace" text followed
                // by " *", and for the other two the "ZipCode" text followed by " *".
                IsAutoSuggestZipcodeVisible = true;
                string countrySpecificZipCodeLabel = CountryCode == "CA"
                    ? LocalizationService.GetLocalizedString("PostalCodeAndPlace")
                    : LocalizationService.GetLocalizedString("ZipCode");

                MivarexZipcodeControlBlockVM.Location.TextBlockModel.Placeholder = $"{countrySpecificZipCodeLabel} *";
            }
            else
            {
                IsAutoSuggestZipcodeVisible = false;
            }
            // Italy's cover letter flag is cleared last, so the non-US/CA branch above, which set
            // it true, doesn't win.
            if (CountryCode == "IT")
            {
                IsCoverLetterPresent = false;
            }

            // ResumeCommand runs with this view model only after every visibility flag is final.
            ResumeCommand?.Execute(this);
            Logger.Log("Exit", nameof(Prepare));
        }
        catch (Exception ex)
        {
            Logger.LogException(ex);
        }
    }

    /// <summary>
    /// Prefills the Poland fields from Profile: zip place, job type, position level, industries,
    /// skills and up to three languages. It relies on the data sources set by the Set…Source
    /// methods and on _jobApplyPolandMetadata being loaded.
    /// </summary>
    private async void LoadDatawithvalue()
    {
        try
        {
            if (Profile != null)
            {
                // A missing address gives an empty zip, which skips the place lookup.
                string zipcode = Profile.Address != null ? Profile.Address.ZipCode : String.Empty;
                if (!string.IsNullOrEmpty(zipcode))
                {
                    // If the lookup succeeds and returns suggestions, the first suggestion is
                    // resolved and passed to LocationSelected. The text box is then set back to
                    // the raw profile zip.
                    bool place = await MivarexZipcodeControlBlockVM.Location.GetPlaceDirectly(zipcode);
                    if (place && MivarexZipcodeControlBlockVM.Location.LocationSuggestions.Count > 0)
                    {
                        var selectedPlace = MivarexZipcodeControlBlockVM.Location.LocationSuggestions[0];
                        var result = await MivarexZipcodeControlBlockVM.Location.GetLocationRoot(selectedPlace);
                        MivarexZipcodeControlBlockVM.LocationSelected.Execute(result);
                        MivarexZipcodeControlBlockVM.Location.SelectedText = zipcode;
                    }
                }
            }
            // Each single-choice lookup takes ToList()[0], the first data-source item whose Id
            // equals the profile value. If none matches, indexing throws and the catch below logs
            // it, and every later prefill step is skipped.
            if (Profile.JobType != null)
            {
                var jobTypelevel = SelectJobTypeLevelBlockVm.DataSource.Where(s => s.Id == Profile.JobType).ToList()[0];
                // A new ItemModel wrapping the matched item is assigned as the selection.
                SelectJobTypeLevelBlockVm.SelectedData = new ItemModel { DisplayText = jobTypelevel.DisplayText, Data = jobTypelevel, Id = jobTypelevel.Id };
            }
            if (Profile.ProfessionalPositionlevel != null)
            {
                var professionallevel = ProfessionalPositionLevelBlockVm.DataSource.Where(s => s.Id == Profile.ProfessionalPositionlevel).ToList()[0];
                ProfessionalPositionLevelBlockVm.SelectedData = new ItemModel { DisplayText = professionallevel.DisplayText, Data = professionallevel, Id = professionallevel.Id };
            }
            // The nested loop marks every data-source entry whose Id equals a trimmed profile id,
            // so an unknown id just matches nothing. SelectionUpdatedCommand runs once, after all
            // flags are set, so the picker sees the full selection.
            if (Profile.IndustryList != null)
            {
                foreach (var industryId in Profile.IndustryList)
                {
                    foreach (var industry in SelectIndustryLevelBlockVm.DataSource)
                    {
                        if (industryId.Trim() == industry.Id)
                        {
                            industry.IsSelected = true;
                        }
                    }
                }
                SelectIndustryLevelBlockVm.SelectionUpdatedCommand.Execute(SelectIndustryLevelBlockVm.DataSource);
            }
            // Skillset is a comma-separated string. For example, "12, 7" splits into "12" and "
            // 7", and after trimming "12" and "7" are each compared with the skill Ids.
            if (!string.IsNullOrEmpty(Profile.Skillset))
            {
                var skillsetlist = Profile.Skillset.Split(',');
                foreach (var skillId in skillsetlist)
                {
                    foreach (var skill in SelectSkillLevelBlockVm.DataSource)
                    {
                        if (skillId.Trim() == skill.Id)
                        {
                            skill.IsSelected = true;
                        }
                    }
                }
                SelectSkillLevelBlockVm.SelectionUpdatedCommand.Execute(SelectSkillLevelBlockVm.DataSource);
            }
            // Each of the three language slots is checked on its own. The language and its level
            // are looked up by Id in the Poland metadata, combined into a SelectedLanugage and
            // passed with false to CreateSelectedAndUpdateLanuageList. Slot 2 is handled even when
            // slot 1 is null.
            if (Profile.GetSelectedLanguage != null)
            {
                if (Profile.GetSelectedLanguage.Language1 != null)
                {

                    var languageList = _jobApplyPolandMetadata.GetlanguagePolandMasterData.Where(s => s.Id == Profile.GetSelectedLanguage.Language1).ToList()[0];
                    // The level is found through the matching Level*Language id. If no level
                    // matches, this throws just like an unmatched language.
                    var levelList = _jobApplyPolandMetadata.GetLanguageProficiencyLevelMasterData.Where(s => s.Id == Profile.GetSelectedLanguage.Level1Language).ToList()[0];
                    SelectedLanugage language = new SelectedLanugage
                    {
                        SelectedLanguageid = languageList.Id,
                        SelectedLanguageName = languageList.Name,
                        SelectedLanguageLevelid = levelList.Id,
                        SelectedLanguageLevelName = levelList.Name
                    };
                    CreateSelectedAndUpdateLanuageList(language, false);
                }
                if (Profile.GetSelectedLanguage.Language2 != null)
                {
                    var languageList = _jobApplyPolandMetadata.GetlanguagePolandMasterData.Where(s => s.Id == Profile.GetSelectedLanguage.Language2).ToList()[0];
                    var levelList = _jobApplyPolandMetadata.GetLanguageProficiencyLevelMasterData.Where(s => s.Id == Profile.GetSelectedLanguage.Level2Language).ToList()[0];
                    SelectedLanugage language = new SelectedLanugage
                    {
                        SelectedLanguageid = languageList.Id,
                        SelectedLanguageName = languageList.Name,
                        SelectedLanguageLevelid = levelList.Id,
                        SelectedLanguageLevelName = levelList.Name
                    };
                    CreateSelectedAndUpdateLanuageList(language, false);
                }
                if (Profile.GetSelectedLanguage.Language3 != null)
                {
                    var languageList = _jobApplyPolandMetadata.GetlanguagePolandMasterData.Where(s => s.Id == Profile.GetSelectedLanguage.Language3).ToList()[0];
                    var levelList = _jobApplyPolandMetadata.GetLanguageProficiencyLevelMasterData.Where(s => s.Id == Profile.GetSelectedLanguage.Level3Language).ToList()[0];
                    SelectedLanugage language = new SelectedLanugage
                    {
                        SelectedLanguageid = languageList.Id,
                        SelectedLanguageName = languageList.Name,
                        SelectedLanguageLevelid = levelList.Id,
                        SelectedLanguageLevelName = levelList.Name
                    };
                    CreateSelectedAndUpdateLanuageList(language, false);
                }

            }
        }
        catch (Exception ex)
        {
            Logger.Log(ex);
        }
    }

    /// <summary>
    /// Each industry item carries its skills in StaticData.LoadSkill, so a picked industry brings
    /// along its skill list. There is no local try here, so an exception reaches Prepare's catch.
    /// </summary>
    private void SetIndustryDropdownSource()
    {
        var _sourceList = new ObservableCollection<ItemModel>();
        foreach (var item in _jobApplyPolandMetadata.GetProfessionalAreaAndSkillsMasterData)
        {
            var data = new StaticData { Id = item.Id, Name = item.Name, LoadSkill = item.Skills };
            _sourceList.Add(new ItemModel { DisplayText = item.Name, Data = data, Id = item.Id });
        }
        SelectIndustryLevelBlockVm.DataSource = _sourceList;
    }
    /// <summary>
    /// Builds one picker item per position level. Its Id is what LoadDatawithvalue matches
    /// ProfessionalPositionlevel against.
    /// </summary>
    private void SetProfessionLevellDropdownSource()
    {
        try
        {
            var _sourceList = new ObservableCollection<ItemModel>();
            foreach (var item in _jobApplyPolandMetadata.GetProfessionalPositionLevelMasterData)
            {
                _sourceList.Add(new ItemModel { DisplayText = item.Name, Data = item, Id = item.Id });
            }
            ProfessionalPositionLevelBlockVm.DataSource = _sourceList;
        }
        catch (Exception ex)
        {
            Logger.Log(ex);
        }

    }
    /// <summary>
    /// Builds one picker item per job type. Its Id is what LoadDatawithvalue matches
    /// Profile.JobType against.
    /// </summary>
    private void SetWorktypeDropdownDataSource()
    {
        try
        {
            var _sourceList = new ObservableCollection<ItemModel>();
            foreach (var item in _jobApplyPolandMetadata.GetJobTypeData)
            {
                _sourceList.Add(new ItemModel { DisplayText = item.Name, Data = item, Id = item.Id });
            }
            
            SelectJobTypeLevelBlockVm.DataSource = _sourceList;
        }
        catch (Exception ex)
        {
            Logger.Log(ex);
        }
    }

    /// <summary>
    /// Builds the analytics parameters for an event from JobDetailsModel, using "na" for each empty
    /// value. For example, location "Warsaw", no education, a null salary and JobType "Full time"
    /// give "Location:Warsaw | Education:na | Salary:na | Hours:Full time".
    /// </summary>
    private void LogAnalatics(string eventName, string entityId = "")
    {
        try
        {
            var dicParams = new Dictionary<string, object>();

            string educationString = GoogleAnalyticsHelper.GetEducationString(JobDetailsModel.Education);
            string vacancyDetails = "Location:" + (!string.IsNullOrEmpty(JobDetailsModel.JobLocation) ? JobDetailsModel.JobLocation : "na") +
                                    " | Education:" + (!string.IsNullOrEmpty(educationString) ? educationString : "na") +
                                    " | Salary:" + (JobDetailsModel.SalaryRate != null && !string.IsNullOrEmpty(JobDetailsModel.SalaryRate.ToString()) ? (object)JobDetailsModel.SalaryRate : "na") +
                                    " | Hours:" + (!string.IsNullOrEmpty(JobDetailsModel.JobType) ? JobDetailsModel.JobType : "na");

            //params
            dicParams.Add("vacancy_details", vacancyDetails);
            // JobId is added without the "na" fallback used for the other fields.
            dicParams.Add("vacancy_id", JobDetailsModel.JobId);
            dicParams.Add("vacancy_title", !string.IsNullOrEmpty(JobDetailsModel.JobTitle) ? JobDetailsModel.JobTitle : "na");
            dicParams.Add("vacancy_industry", !string.IsNullOrEmpty(JobDetailsModel.Domain) ? JobDetailsModel.Domain : "na");
            dicParams.Add("vacancy_employer", !string.IsNullOrEmpty(JobDetailsModel.CompanyName) ? JobDetailsModel.CompanyName : "na");
            dicParams.Add("vacancy_employment_type", !string.IsNullOrEmpty(JobDetailsModel.EmploymentType) ? JobDetailsModel.EmploymentType : "na");
            // SalaryRate is cast to object so that both branches of the conditional share one type
            // with the "na" string.
            dicParams.Add("vacancy_pay_rate", JobDetailsModel.SalaryRate != null && !string.IsNullOrEmpty(JobDetailsModel.SalaryRate.ToString()) ? (object)JobDetailsModel.SalaryRate : "na");
            dicParams.Add("vacancy_location", !string.IsNullOrEmpty(JobDetailsModel.JobLocation) ? JobDetailsModel.JobLocation : "na");
            dicParams.Add("vacancy_education", !string.IsNullOrEmpty(educationString) ? educationString : "na");
            dicParams.Add("vacancy_salary", JobDetailsModel.SalaryRate != null && !string.IsNullOrEmpty(JobDetailsModel.SalaryRate.ToString()) ? (object)JobDetailsModel.SalaryRate : "na");
            dicParams.Add("vacancy_hours", !string.IsNullOrEmpty(JobDetailsModel.JobType) ? JobDetailsModel.JobType : "na");
            // apply_resume starts as "na". Only the purchase event overwrites it, through the
            // indexer because the key already exists and a second Add would throw.
            dicParams.Add("apply_resume", "na");
            // The same fixed value and currency are sent with every event.
            dicParams.Add("value", 1000d);
            dicParams.Add("currency", "EUR");
            // The items list always holds this one job.
            dicParams.Add("items", GetJobItemsList(new ObservableCollection<JobDetailsModel> { JobDetailsModel })); //product parameters

            if (eventName == "purchase")
            {
                dicParams.Add("item_list_name", "Search Results");
                dicParams.Add("transaction_id", entityId);
                dicParams.Add("affiliation", "My Jobs App");
                dicParams.Add("tax", 0d);
                dicParams.Add("shipping", 0d);
                // Purchase reports "With resume" when ResumeDocumentName is non-empty, and
                // "Without resume" otherwise.
                dicParams["apply_resume"] = !string.IsNullOrEmpty(ResumeDocumentName) ? "With resume" : "Without resume";
            }

            // user_status depends on whether Initialize loaded a BullhornId.
            dicParams.Add("user_status", !string.IsNullOrEmpty(BullhornId) ? "logged in" : "not logged in");

            //invoke base analytics
            Analytics.LogAnalytics(eventName, dicParams);
        }
        catch (Exception ex)
        {
            Logger.LogException(ex);
        }
    }

    /// <summary>
    /// Returns one dictionary per job, each with a fixed price of 0.001. Null or empty input gives
    /// an empty list, not null.
    /// </summary>
    private List<Dictionary<string, object>> GetJobItemsList(ObservableCollection<JobDetailsModel> jobsList)
    {
        var listOfJobs = new List<Dictionary<string, object>>();
        if (jobsList != null && jobsList.Any())
        {
            foreach (var job in jobsList)
            {
                var jobItem = new Dictionary<string, object>
                {
                  { "item_id", job.JobId },
                  { "item_name", !string.IsNullOrEmpty(job.JobTitle) ? job.JobTitle : "na" },
                  { "item_brand", !string.IsNullOrEmpty(job.CompanyName) ? job.CompanyName : "na" },
                  { "item_category", !string.IsNullOrEmpty(job.Domain) ? job.Domain : "na" },
                  { "item_variant", !string.IsNullOrEmpty(job.EmploymentType) ? job.EmploymentType : "na" },
                  { "price", 0.001 }
                };
                listOfJobs.Add(jobItem);
            }
        }
        return listOfJobs;
    }
    #endregion

    #region Public Methods
    /// <summary>
    /// Init blocks when applying job----complete
    /// </summary>
    /// <returns></returns>
    public override async Task Initialize()
    {
        // The Bullhorn id is read before base initialisation. The profile loads before
        // InitializeWelcomeText, which uses Profile.FirstName for the greeting.
        Logger.Log(Enter, nameof(Initialize));
        // IsBusy stays true across the whole awaited sequence and is cleared only after the last
        // step.
        IsBusy = true;
        BullhornId = await SqLiteService.GetBullhornId();
        await base.Initialize();
        await LoadProfileData();
        // Tells the view to re-read ConsentsVisiblity once the profile data is in place.
        await RaisePropertyChanged(nameof(ConsentsVisiblity));
        InitializeWelcomeText();
        await GetEducationDataAsync();
        await LoadItalyData();
        await GetSkillDataAsync();
        SetConsentSelectedAsDefaultForUnAuthflow();
        IsBusy = false;
        Logger.Log("Exit", nameof(Initialize));
    }



    /// <summary>
    /// Reload
    /// </summary>
    /// <returns></returns>
    protected override async Task ReloadAsync()
    {
        // Reload reruns the full Initialize sequence, so the profile, education, Italy and skill
        // data are all fetched again.
        Logger.Log(Enter, nameof(ReloadAsync));
        await Initialize();
        Logger.Log("Exit", nameof(ReloadAsync));
    }

    /// <summary>
    /// View appears
    /// </summary>
    public override async void ViewAppeared()
    {
        // Each time the view appears, the "file_picker" entry in secure storage is set to "false"
        // and a begin_checkout event is logged.
        base.ViewAppeared();
        await _secureStorageService.SetAsync("file_picker", "false");
        LogAnalatics("begin_checkout");
    }
    /// <summary>
    /// With a profile, the greeting is the LetsDothisText text, a comma, the first name and "!".
    /// Without a profile, engineering jobs use the OnNewJob text as it is, and all other jobs get
    /// "!" appended to the default text.
    /// </summary>
    public void InitializeWelcomeText()
    {
        NewJobLabelText = LocalizationService.GetLocalizedString("LetsDothisText"); // defaut for deu text Lets so this . !
        if (Profile != null)
        {
            NewJobLabelText = $"{NewJobLabelText}, {Profile.FirstName}!";
            return;
        }
        if (Profile == null && IsManpowerEngineeringJob)
        {
            NewJobLabelText = LocalizationService.GetLocalizedString("OnNewJob"); // default welcomeback target text 
        }
        else
        {
            NewJobLabelText = $"{NewJobLabelText}!";
        }
    }
    #endregion

    #region Commands

    public ICommand PreviewCommand
    {
        get
        {
            // The command is created once and cached in _previewDocumentCommand. A local resume
            // with file content is previewed in-app on iOS and saved and opened on Android. On any
            // other platform nothing happens for a local file. Without local content, the selected
            // stored document is downloaded instead.
            return _previewDocumentCommand ??= new Command(async () =>
            {
                if (ResumeModel != null && ResumeModel.File != null)
                {
                    // To Check the FileName has extension else Add Extension as PDF
                    if (string.IsNullOrEmpty(Path.GetExtension(ResumeModel.FileName)))
                    {
                        // For example, "MyCV" becomes "MyCV.pdf", while a name that already has an
                        // extension is left as it is.
                        ResumeModel.FileName += ".pdf";
                    }

                    if (_essentialsService.GetPlatform() == DevicePlatform.iOS)
                    {
                        await NavigationService.Navigate<DocumentPreviewViewModel, AttachmentModel>(ResumeModel);
                    }

                    if (_essentialsService.GetPlatform() == DevicePlatform.Android)
                    {
                        try
                        {
                            await _fileService.SaveAndOpenFileAsync(ResumeModel.File, ResumeModel.FileName);
                        }
                        catch
                        {
                            // Any failure to save or open the file on Android shows the
                            // FileNotSupported alert rather than throwing.
                            await ShowAlert(LocalizationService.GetLocalizedString("Error"), LocalizationService.GetLocalizedString("FileNotSupported"));
                        }
                    }
                }
                else if (SelectedItem != null)
                {
                    DownloadDocumentDetails(SelectedItem.DocumentId, SelectedItem.DocumentTypeId,
                        SelectedItem.DocumentName, "", "");
                }
            });
        }
    }

    /// <summary>
    /// Command to remove the Attached CV
    /// </summary>
    public ICommand RemoveAttachCommand
    {
        get
        {
            // Clears the selected resume and resets CvSource to an empty list. The CV list is
            // reloaded only for a signed-in user on a non-engineering job. Dropdown availability
            // is worked out last, so DropdownVisible sees the cleared state.
            return _removeAttachCommand ??= new Command(async () =>
            {
                ResumeDocumentName = null;
                SelectedItem = null;
                IsRefresh = true;
                CvSource = new List<DocumentList>();
                // IsBusy is held only around the optional CV list reload.
                IsBusy = true;
                if (Profile != null && !IsManpowerEngineeringJob)
                {
                    await ReloadCvList();
                }

                IsBusy = false;
                CVPickerBlockVm.TextboxControlBlockVm.ClearTextIconTappedCommand?.Execute(null);
                // ResumeModel is replaced with an empty AttachmentModel rather than null, so
                // PreviewCommand falls through to the SelectedItem check.
                ResumeModel = new AttachmentModel();
                ResumeFileType = null;
                IsPreviewAvailable = false;
                if (SelectedFileVBModel != null)
                {
                    SelectedFileVBModel.IsPreviewAvailable = false;
                }
                if (CVPickerBlockVm != null)
                {
                    CVPickerBlockVm.ClearIconClickCommand?.Execute(null);
                }

                IsDropDownAvailable = DropdownVisible();
            });
        }
    }

    /// <summary>
    /// Remove CoverLetter Command
    /// </summary>
    public ICommand RemoveCoverLetterCommand
    {
        get
        {
            // A new command is built on every get, unlike the cached preview and remove commands.
            // It clears the cover letter file name and preview, resets the upload type to cover
            // letter and drops CoverLetterModel.
            return new Command(() =>
            {
                MivarexUploadControlBlockModelVM.MivarexSelectedFileBlockVm.FileName = string.Empty;
                MivarexUploadControlBlockModelVM.MivarexSelectedFileBlockVm.IsPreviewAvailable = false;
                MivarexUploadControlBlockModelVM.UploadType = UploadType.CoverLetter;
                CoverLetterModel = null;
            });
        }
    }

    public ICommand NoresumeCommand
    {
        get
        {
            // Switches the form to no-resume mode by swapping the button colours so that no-resume
            // is highlighted. It hides every education and work-history field and shows the
            // no-resume section. The NL education block stays visible only for NL.
            return new Command(() =>
            {
                ResumeContainerVisiblity = false;
                IsEducationForNlVisible = CountryCode == "NL";
                NoResumeColor = _colors.NavyBlueGradientStart;
                NoResumeTextColor = _colors.White;
                ResumeColor = ResumeBackgroundColor;
                ResumeTextColor = _colors.PrimaryBlackResume;
                DetailsSeperatorVisiblity = false;
                GraduatedCheckBoxVisiblity = false;
                UgPgProgramVisiblity = false;
                InstituteUniversityVisiblity = false;
                AdvanceEducationVisiblity = false;
                DurationVisiblity = false;
                FromDurationVisiblity = false;
                ToDateDurationVisiblity = false;
                CurrentMostOrganizationJobNameVisiblity = false;
                CurrentMostRecentJobNameVisiblity = false;
                CurrentMostRecentJobLabelVisiblity = false;
                NoResumeVisiblity = true;
                ResumeVisiblity = false;
                ResumeCvFieldsVisibility = false;
            });
        }
    }


    #endregion
}
}
