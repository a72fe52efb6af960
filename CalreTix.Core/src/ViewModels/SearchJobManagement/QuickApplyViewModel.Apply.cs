#pragma warning disable CA1416

using static CalreTix.BusinessLogic.Constants;
using CalreTix.BusinessLogic.Exceptions;
using CalreTix.BusinessLogic.Models.Configuration;
using CalreTix.BusinessLogic.Models.Document;
using CalreTix.BusinessLogic.Models.Profile;
using CalreTix.BusinessLogic.Models.SearchJob;
using Consent = CalreTix.BusinessLogic.Models.SearchJob.Consent;
using CalreTix.BusinessLogic.Models.Timesheets;
using CalreTix.Core.Enums;
using CalreTix.Core.Models.Parameters;
using CalreTix.Core.Resources;
using CalreTix.Core.ViewModels.Base;
using System.Net;

namespace CalreTix.Core.ViewModels.SearchJobManagement
{
    public partial class QuickApplyViewModel : BaseViewModel<Tuple<JobDetailsModel, List<QuestionAnswer>, string>, bool>
    {
        /// <summary>
        /// Runs the whole apply flow and returns before any request is made when ValidateFields
        /// reports a problem.
        /// </summary>
        private async Task ApplyJobAsync()
        {
            try
            {
                // Hides the on-screen keyboard before validation alerts can appear; it does
                // nothing when no keyboard service is set.
                KeyboardService?.HideKeyboard();

                // Validate fields before proceeding
                if (!await ValidateFields())
                {
                    return;
                }

                // Builds the request from the current form state before IsBusy is raised.
                var jobApplyRequestModel = CreateJobApplyRequest();
                // The résumé is copied to a local so that the same value is sent and later checked
                // when the LatestCvInvalidate flag is stored.
                var resumeModel = ResumeModel;
                var coverLetter = CoverLetterModel;

                // IsBusy stays raised for the network call and is cleared on each branch that
                // shows UI afterwards.
                IsBusy = true;
                // A null response skips both the success and the failure handling and ends at the
                // final IsBusy reset.
                var response = await _searchJobService.ApplyJobAsync(jobApplyRequestModel, CountryCode, resumeModel, coverLetter);

                if (response != null)
                {
                    // Only status 1000 counts as success; any other status goes to
                    // HandleJobApplyFailure with the whole response.
                    if (response.Status == 1000)
                    {
                        Logger.Log("SUCCESS", "ApplyJobAsync");
                        SendDataToAnalytics();
                        // Logs the analytics event named "purchase" with the entity id returned
                        // for the new application.
                        LogAnalatics("purchase", response.JobApplyResponseModel.EntityId);
                        // IsBusy is cleared so the success popup is not covered by the busy
                        // indicator.
                        IsBusy = false;
                        var title = LocalizationService.GetLocalizedString("JobApplicationSent");
                        // US and CA use their own resource key for the popup title; every other
                        // country uses the generic one.
                        if (CountryCode == "US" || CountryCode == "CA")
                        {
                            title = LocalizationService.GetLocalizedString("JobApplicationSentUS");
                        }

                        // The message is the localized Congratulations text, a space, the current
                        // first-name field text and an exclamation mark.
                        var message = LocalizationService.GetLocalizedString("Congratulations") + " " + FirstNameBlockVM.Text + "!";

                        // The link type depends on sign-in state: a guest (Profile null) gets the
                        // login link and a signed-in user gets the applied-jobs link. The
                        // ViewAppliedJob branch below reads this choice.
                        var dialogViewParameter = new DialogViewParameterModel(null, TypeButton.OKAndLater, message, title, "")
                        {
                            LinkType = Profile == null ? NavigationLink.LoginPage : NavigationLink.ViewAppliedJob
                        };

                        // The popup result is cast to ReturnButton. The PopupClear carries
                        // IntialResult as its return data, and the IntialResult branch below
                        // handles that value.
                        var dialogResult = (ReturnButton)await NavigationService.ShowPopupAsync<DialogViewModel>(viewModel =>
                        {
                            viewModel.Prepare(dialogViewParameter);
                        }, new PopupClear { ReturnData = ReturnButton.IntialResult });

                        // IsBusy is raised again while the post-apply profile work runs after the
                        // popup closes.
                        IsBusy = true;

                        if (Profile != null)
                        {
                            // Stores "True" or "False" under LatestCvInvalidate. It is "True" only
                            // when the job is not a Manpower Engineering job and the résumé that
                            // was sent has a file.
                            await _secureStorageService.SetAsync("LatestCvInvalidate", (!IsManpowerEngineeringJob && resumeModel?.File != null).ToString());
                            await _appRatingService.ShowAppRating(AppConfigModel, "JobApplySubmission", Profile.UserType);

                            // UpdateProfileForItaly runs synchronously. UpdateProfileForPL is
                            // async void, so it is not awaited, and its failures are logged inside
                            // it.
                            UpdateProfileForItaly();
                            UpdateProfileForPL();

                            // The skill re-sync runs only for signed-in users in the US or CA.
                            if (CountryCode == "US" || CountryCode == "CA")
                            {
                                // Skill re-sync only applies to the form without a résumé
                                // container, where skills were picked in MivarexSelectionViewBlockVm.
                                // Jobs with Specialisations 3, or with no value, are skipped.
                                if (!ResumeContainerVisiblity)
                                {
                                    // Specialisations is nullable, so a job with no value is
                                    // skipped before the comparison with 3.
                                    if (jobApplyRequestModel.ProfileData.Specialisations.HasValue)
                                    {
                                        if (jobApplyRequestModel.ProfileData.Specialisations.GetValueOrDefault() != 3)
                                        {
                                            // Compares the submitted skill selection with the
                                            // stored profile skillset and starts a background
                                            // profile refresh when they differ.
                                            await GetLatestFromProfileApiAsync();
                                        }
                                    }
                                }
                            }
                        }

                        // OK navigates back according to the page that opened quick apply.
                        if (dialogResult == ReturnButton.OKAction)
                        {
                            // Saved, History, Dashboard and Notification break out of the switch
                            // and reach the final IsBusy reset. The default case returns from
                            // inside the switch.
                            switch (NavigatingPage)
                            {
                                case NavigationPages.Saved:
                                    // Saved and History both open SavedJobViewModel; only the
                                    // JobCommandType passed differs.
                                    var parameterModel = new SavedJobsParameterModel(JobCommandType.Saved);
                                    await NavigationService.Navigate<SavedJobViewModel, SavedJobsParameterModel>(parameterModel);
                                    break;
                                case NavigationPages.History:
                                    var historyParameterModel = new SavedJobsParameterModel(JobCommandType.History);
                                    await NavigationService.Navigate<SavedJobViewModel, SavedJobsParameterModel>(historyParameterModel);
                                    break;
                                case NavigationPages.Dashboard:
                                    // Dashboard and Notification use NavigateClear, unlike the
                                    // saved-jobs targets, which are opened with Navigate.
                                    await NavigationService.NavigateClear<DashboardViewModel>();
                                    break;
                                case NavigationPages.Notification:
                                    await NavigationService.NavigateClear<Notifications.NotificationPageViewModel>();
                                    break;
                                default:
                                    // Any other origin, such as a plain search, clears navigation
                                    // back to the search screen.
                                    await NavigationService.NavigateClear<SearchJobSetViewModel>();
                                    return;
                            }
                        }

                        // The second button's target depends on the LinkType chosen before the
                        // popup: the applied-jobs list for signed-in users and the login page for
                        // guests.
                        if (dialogResult == ReturnButton.ViewAppliedJob)
                        {
                            if (dialogViewParameter.LinkType == NavigationLink.ViewAppliedJob)
                            {
                                var modal = new SavedJobsParameterModel(JobCommandType.Applied);
                                await NavigationService.Navigate<SavedJobViewModel, SavedJobsParameterModel>(modal);
                                return;
                            }
                            else
                            {
                                if (dialogViewParameter.LinkType == NavigationLink.LoginPage)
                                {
                                    await NavigationService.NavigateClear<LoginViewModel>();
                                    return;
                                }
                            }
                        }

                        // IntialResult is the value the popup was opened with. When it comes back,
                        // the user only leaves the popup, so the busy state is cleared and the
                        // page stays put.
                        if (dialogResult == ReturnButton.IntialResult)
                        {
                            IsBusy = false;
                            return;
                        }
                    }
                    else
                    {
                        // IsBusy is cleared before HandleJobApplyFailure so that its UI is not
                        // hidden behind the busy indicator.
                        IsBusy = false;
                        await HandleJobApplyFailure(response);
                    }
                }

                IsBusy = false;
            }
            catch (CustomHttpRequestException ex)
            {
                IsBusy = false;
                // When HandleTokenRequiredException reports that it handled the exception, no
                // alert, log or error view follows.
                if (await HandleTokenRequiredException(ex))
                {
                    return;
                }
                // A BadRequest typed "MaliciousFile" gets a dedicated message about the uploaded
                // file.
                if (ex.HttpCode == HttpStatusCode.BadRequest && ex.Type == "MaliciousFile")
                {
                    Logger.LogException(ex);
                    await ShowAlert(LocalizationService.GetLocalizedString("AlertMessage"), LocalizationService.GetLocalizedString("MaliciousFile"));
                }

                else if (ex.HttpCode == HttpStatusCode.BadRequest && !string.IsNullOrEmpty(ex.Type))
                {
                    Logger.LogException(ex);
                    // For any other BadRequest with a type, ex.Type itself is used as the resource
                    // key. A type of "X" shows the localized text for key "X".
                    await ShowAlert(LocalizationService.GetLocalizedString("AlertMessage"), LocalizationService.GetLocalizedString(ex.Type));
                }
                else
                {
                    Logger.LogException(ex);
                    // Every other HTTP failure, including a BadRequest with an empty type, goes to
                    // the generic error view.
                    ShowErrorView(ex);
                }
            }
            catch (Exception ex)
            {
                IsBusy = false;
                if (await HandleTokenRequiredException(ex))
                {
                    return;
                }
                // Exceptions that are not HTTP errors are only logged; the user sees no message
                // here.
                Logger.Log(ex);
            }
        }

        /// <summary>
        /// Reloads the user profile only for PL. Because it is async void, callers cannot await it,
        /// so the exception handler inside is the only place its failures are caught.
        /// </summary>
        public async void UpdateProfileForPL()
        {
            if (CountryCode == "PL")
            {
                try
                {
                    await _userProfileService.GetUserProfileAsync("Reload", false, false);
                }
                catch (Exception ex)
                {
                    Logger.Log(ex);
                }
            }
        }

        /// <summary>
        /// Requires a non-null Profile; ApplyJobAsync calls it only inside its Profile check. It
        /// acts only when at least one of the three master-data fields is shown. It starts a
        /// background profile refresh if any stored value differs from the matching selected id,
        /// and an empty selection compares as null.
        /// </summary>
        public void UpdateProfileForItaly()
        {
            if (IsShowMasterdataIncome || IsShowMasterDataProtectedCategory || IsShowMasterDataWorkingStatus)
            {
                if (Profile.WorkingStatus != SelectedWorkingStatus?.Id || Profile.ProtectedCategory != SelectedProtectedCategory?.Id || Profile.IncomeSupport != SelectedIncomeSupport?.Id)
                {
                    _threadService.GetProfileThreadStart();
                }
            }
        }

        /// <summary>
        /// Get Latest From Profile after apply the job .
        /// </summary>
        public async Task GetLatestFromProfileApiAsync()
        {
            try
            {

                Logger.Log(Enter, "GetLatestFromProfileApiAsync");

                // Takes the skills selected on the form, which are compared with the
                // comma-separated skillset stored on the profile.
                List<string> skillList = MivarexSelectionViewBlockVm.SelectedValues;

                // Split does not trim, so the stored entries are compared exactly as written
                // between the commas.
                var profileValues = _profile.Skillset.Split(",");
                bool isMismatched = false;
                // Except has set semantics, so duplicates and order are ignored. Profile "A,B"
                // against selection [B,C] leaves A on one side and C on the other, which counts as
                // a mismatch.
                var list1NotInList2 = profileValues.Except(skillList).ToList();
                var list2NotInList1 = skillList.Except(profileValues).ToList();
                var mismatchedValues = list1NotInList2.Concat(list2NotInList1).ToList();

                // The list comes from ToList and is never null here; only a non-zero count marks a
                // mismatch.
                if (mismatchedValues != null && mismatchedValues.Count > 0)
                {
                    isMismatched = true;
                }

                Logger.Log("Mismatched " + isMismatched, "GetLatestFromProfileApiAsync");

                if (isMismatched)
                {
                    // The background profile refresh starts only when the two skill sets differ;
                    // matching sets leave the profile alone.
                    _threadService.GetProfileThreadStart();
                }
            }
            catch (CustomHttpRequestException httpRequestException)
            {
                IsBusy = false;
                // Same handling as in ApplyJobAsync: a handled token exception ends the method
                // silently, and other HTTP errors are logged and shown in the error view.
                if (await HandleTokenRequiredException(httpRequestException))
                {
                    return;
                }
                Logger.LogException(httpRequestException);
                ShowErrorView(httpRequestException);
                return;
            }
            catch (Exception ex)
            {
                IsBusy = false;
                if (await HandleTokenRequiredException(ex))
                {
                    return ;
                }
                Logger.Log(ex);
                return ;
            }
            finally
            {
                // The Exit log runs on every path, including the early returns from both catch
                // blocks.
                Logger.Log("Exit", "GetLatestFromProfileApiAsync");
            }
        }

        /// <summary>
        /// Decides whether the selected skills differ from the profile's comma-separated skillset.
        /// If _profile is null, skillValues is null and the count check already reports a change.
        /// </summary>
        private bool IsSkillSetModified()
        {
            List<string> skillList = MivarexSelectionViewBlockVm.SelectedValues;
            List<string> skillValues = _profile?.Skillset.Split(",").ToList();
            bool skillsetFlag = false;

            // Different counts end the check at once. Three selected skills against a profile of
            // "A,B" gives 3 against 2, so it returns true.
            if (skillList.Count != skillValues?.Count)
            {
                return true;
            }

            // With equal counts, each selected skill must appear among the stored entries. Matches
            // are not one-to-one, so selection [A,A] against "A,B" counts as unchanged.
            foreach (string item in skillList)
            {
                bool foundFlag = false;
                foreach (string skillItem in skillValues)
                {
                    if (skillItem == item)
                    {
                        foundFlag = true;
                        break;
                    }
                }

                if (!foundFlag)
                {
                    skillsetFlag = true;
                    break;
                }
            }

            return skillsetFlag;
        }

        /// <summary>
        /// Assembles the apply payload: consent, personal info, education or experience or résumé
        /// reference, address, job details and screener answers. The Specialisations value copied
        /// here is what ApplyJobAsync checks later.
        /// </summary>
        private JobApplyModel CreateJobApplyRequest()
        {
            JobApplyModel jobApplyRequestModel = new JobApplyModel();
            var profileData = new ProfileData();

            // Consent answers go to the API as the strings YES and NO, not as booleans.
            string consentYesVal = "YES";
            string consentNoVal = "NO";

            // Consent is filled only when consents are defined, and its shape depends on the
            // country. NL and PL use ConsentObjectData with LegalBasis, ES and IT use
            // PurposeDetails with Status, and US and CA use one check string. Other countries send
            // no consent.
            if (Consents != null && Consents.Any())
            {
                if (CountryCode == "NL")
                {
                    // For NL, VacanciesEmail is sent as an empty answer without a LegalBasis.
                    var consentObjectData = new ConsentObjectData
                    {
                        Recruiting1Year = new ConsentAnswerType()
                        {
                            LegalBasis = IsRecruiting1YearChecked ? consentYesVal : consentNoVal,
                        },
                        PromotionalEmails = new ConsentAnswerType()
                        {
                            LegalBasis = IsPromotionalEmailsChecked ? consentYesVal : consentNoVal,
                        },
                        VacanciesEmail = new ConsentAnswerType(),
                    };

                    profileData.Consent = new Consent
                    {
                        ConsentObjectData = consentObjectData
                    };
                }
                else if (CountryCode == "ES")
                {
                    var purposeDetails = new PurposeDetails
                    {
                        EmploymentOpportunities = new PurposeDetailsAnswerType()
                        {
                            Status = IsEmploymentOpportunitiesChecked ? consentYesVal : consentNoVal,
                        },
                        TrainingAndEvaluationCourses = new PurposeDetailsAnswerType()
                        {
                            Status = IsTrainingEvaluationCourcesChecked ? consentYesVal : consentNoVal,
                        },
                        CommercialInformation = new PurposeDetailsAnswerType()
                        {
                            Status = IsCommercialInformationChecked ? consentYesVal : consentNoVal,
                        },
                        SensitivePersonalData = new PurposeDetailsAnswerType()
                        {
                            Status = IsSensitivePersonalDataChecked ? consentYesVal : consentNoVal,
                        }
                    };

                    profileData.Consent = new Consent
                    {
                        PurposeDetails = purposeDetails
                    };
                }
                else if (CountryCode == "IT")
                {
                    var purposeDetails = new PurposeDetails
                    {
                        RecruitingConsent = new PurposeDetailsAnswerType()
                        {
                            Status = IsRecruitingConsentChecked ? consentYesVal : consentNoVal,
                        },
                        MarketingCommunication = new PurposeDetailsAnswerType()
                        {
                            Status = IsMarketingCommunicationChecked ? consentYesVal : consentNoVal,
                        },
                        SensitiveData = new PurposeDetailsAnswerType()
                        {
                            Status = IsSensitiveDataChecked ? consentYesVal : consentNoVal,
                        }
                    };

                    profileData.Consent = new Consent
                    {
                        PurposeDetails = purposeDetails
                    };
                }
                else if (CountryCode == "PL")
                {
                    // PL sends all four consent objects, each built from its own checkbox.
                    var consentObjectData = new ConsentObjectData
                    {
                        Recruiting = new ConsentAnswerType()
                        {
                            LegalBasis = IsRecruitingChecked ? consentYesVal : consentNoVal,
                        },
                        PromotionalEmails = new ConsentAnswerType()
                        {
                            LegalBasis = IsPromotionalEmailsChecked ? consentYesVal : consentNoVal,
                        },
                        VacanciesEmail = new ConsentAnswerType()
                        {
                            LegalBasis = IsVacaniesEmailChecked ? consentYesVal : consentNoVal,
                        },
                        Recruiting1Year = new ConsentAnswerType()
                        {
                            LegalBasis = IsRecruiting1YearChecked ? consentYesVal : consentNoVal,
                        },
                    };

                    profileData.Consent = new Consent
                    {
                        ConsentObjectData = consentObjectData
                    };
                }
                else if (CountryCode == "US" || CountryCode == "CA")
                {
                    // The North American consent is sent as the ToString text of
                    // IsNAConsentChecked, not as YES or NO.
                    profileData.Consent = new Consent
                    {
                        NAConsentCheck = IsNAConsentChecked.ToString()
                    };
                }
            }

            // Only PL sends the extended personal info: job type, professional position level,
            // skills, languages and industries.
            if (CountryCode == "PL")
            {
                string studiesLevelVal = string.Empty;
                string jobTypeLevelVal = string.Empty;
                List<string> skillLevelVal = null;
                List<Languages> languages = null;

                // If reading any selection block throws, the error is logged and the personal info
                // is still built with the values set so far, such as empty ids and null lists.
                try
                {
                    jobTypeLevelVal = SelectJobTypeLevelBlockVm.SelectedData?.Id ?? string.Empty;
                    studiesLevelVal = ProfessionalPositionLevelBlockVm.SelectedData?.Id ?? string.Empty;

                    if (SelectIndustryLevelBlockVm.SelectedValues.Count > 0)
                    {
                        List<string> industryLevelVal = GetSelectedIndustryID;
                    }

                    if (SelectSkillLevelBlockVm.SelectedValues.Count > 0)
                    {
                        // Skills stay null unless the skill block has at least one selection.
                        skillLevelVal = GetSelectedSkilID;
                    }

                    // Each selected language becomes one entry holding a language id and a level
                    // id. With no source, the list stays null.
                    if (SelectedLanugageSource != null)
                    {
                        languages = new List<Languages>();
                        foreach (var selecteItemsLanugage in SelectedLanugageSource)
                        {
                            languages.Add(new Languages()
                            {
                                language = selecteItemsLanugage.SelectedLanguageid,
                                level = selecteItemsLanugage.SelectedLanguageLevelid,
                            });
                        }
                    }
                }
                catch (Exception ex)
                {
                    Logger.Log(ex);
                }

                // For PL, IndustryList is read from GetSelectedIndustryID here, outside the try
                // block.
                profileData.PersonalInfo = new PersonalInfo()
                {
                    FirstName = FirstNameBlockVM.Text,
                    LastName = LastNameBlockVM.Text,
                    MiddleName = SecondSurnameBlockVM.Text,
                    Email = EmailBlockVM.Text,
                    Phone = PhoneBlockVM.Text,
                    PostSelectedLanguages = languages,
                    JobType = jobTypeLevelVal,
                    Skills = skillLevelVal,
                    ProfessionalPositionlevel = studiesLevelVal,
                    IndustryList = GetSelectedIndustryID
                };
            }
            else
            {
                // Every other country sends only the basic contact fields here; later steps may
                // add address, identifier or Italian fields.
                profileData.PersonalInfo = new PersonalInfo()
                {
                    FirstName = FirstNameBlockVM.Text,
                    LastName = LastNameBlockVM.Text,
                    MiddleName = SecondSurnameBlockVM.Text,
                    Email = EmailBlockVM.Text,
                    Phone = PhoneBlockVM.Text
                };
            }

            // When the identification section is visible, the identifier, NIE/NIF, postal code and
            // education level are added.
            if (TypeOfIdentificationVisiblity)
            {
                // Identifiers
                profileData.PersonalInfo.Identifier = GetIdentifier(SelectedIdType);
                // GetIdentifier turns the displayed identification type back into its configured
                // identifier, or an empty string when nothing matches.
                profileData.PersonalInfo.Nie = NieNifIdBlockVM.Text;
                profileData.PersonalInfo.Address = new Address()
                {
                    Zip = PostalCodeBlockVM.Text
                };
                profileData.PersonalInfo.EducationLevel = SelectedDegree?.Id;
            }

            // Without the résumé container, the form itself supplies the background data: skills
            // for US and CA, and education plus experience elsewhere. With the container and a
            // document name, a résumé reference is sent instead.
            if (!ResumeContainerVisiblity)
            {
                if (CountryCode == "US" || CountryCode == "CA")
                {
                    // Signed-in US and CA users send skills only when IsSkillSetModified reports a
                    // change; guests always send their selection.
                    if (Profile != null)
                    {
                        if (IsSkillSetModified())
                        {
                            profileData.Experience = new Experience()
                            {
                                Skills = MivarexSelectionViewBlockVm.SelectedValues
                            };
                        }
                    }
                    else
                    {
                        profileData.Experience = new Experience()
                        {
                            Skills = MivarexSelectionViewBlockVm.SelectedValues
                        };
                    }
                }
                else
                {
                    // Education
                    profileData.Education = new Education()
                    {
                        StartDate = EducationStartDate,
                        EndDate = EducationEndDate,
                        University = InstituteBlockVM.Text ?? "",
                        DegreeList = UgDiplomaBlockVM.Text ?? "",
                        EducationLevel = SelectedDegree?.Id
                    };
                    // Experience
                    profileData.Experience = new Experience()
                    {
                        StartDate = CurrentJobStartDate,
                        EndDate = CurrentJobEndDate,
                        Title = CurrentJobBlockVM.Text ?? "",
                        CompanyName = CurrentJobOrganizationBlockVM.Text ?? ""
                    };
                }

            }
            else if (!string.IsNullOrEmpty(ResumeDocumentName))
            {
                // "upload" marks a newly attached file, which ApplyJobAsync passes separately as
                // the résumé model.
                UploadResume resume = new UploadResume()
                {
                    Cv = "upload"
                };
                // A stored document with an id other than "0" is sent by its id instead. For a job
                // with Specialisations 3, the "upload" marker is kept.
                if (SelectedItem != null && ((DocumentBase)SelectedItem).DocumentId != "0")
                {
                    if (JobDetailsModel == null || JobDetailsModel.Specialisations != 3)
                    {
                        resume.Cv = ((DocumentBase)SelectedItem).DocumentId;
                    }
                }
                profileData.UploadResume = resume;
            }

            // This runs after the identification block, so for US and PL it replaces the Address
            // that held only the postal code with zip, state and city.
            if (CountryCode == "US" || CountryCode == "PL")
            {
                profileData.PersonalInfo.Address = new Address()
                {
                    Zip = ZipCode,
                    State = State,
                    City = City
                };
            }
            // CA gets the same full address replacement as US and PL.
            if (CountryCode == "CA")
            {
                profileData.PersonalInfo.Address = new Address()
                {
                    Zip = ZipCode,
                    State = State,
                    City = City
                };
            }
            if (CountryCode == "PL")
            {
                profileData.PersonalInfo.CountryCode = CountryCode ?? string.Empty;
                // PL sends its country code and the fixed country name "Poland".
                profileData.PersonalInfo.Country = "Poland";
            }
            // IT also sends the re-entered email and the three master-data selections.
            // UpdateProfileForItaly later compares those selections with the profile.
            if (CountryCode == "IT")
            {
                profileData.PersonalInfo.ReEnterEmail = ReEmailBlockVM.Text;
                profileData.PersonalInfo.StillWorking = SelectedWorkingStatus?.Id;
                profileData.PersonalInfo.ProtectedCategory = SelectedProtectedCategory?.Id;
                profileData.PersonalInfo.IncomeSupport = SelectedIncomeSupport?.Id;
            }
            // A cover letter name sends the "upload" marker; the cover letter itself goes to
            // ApplyJobAsync as a separate argument.
            if (!string.IsNullOrEmpty(CoverLetterName))
            {
                profileData.PersonalInfo.CoverLetter = "upload";
            }

            // Job details
            var jobDetails = new JobDetails()
            {
                UtmSource = "AMA",
                JobId = JobDetailsModel.JobId,
                JobItemId = JobDetailsModel.JobItemId,
                Referer = "direct",
            };

            // Screener question
            var screenerQuestions = new ScreenerQuestions()
            {
                QuestionsAndAnswers = QuestionAnswers
            };

            // Specialisations is copied only when the job has a value, so the request field stays
            // unset otherwise.
            if (JobDetailsModel != null)
            {
                if (JobDetailsModel.Specialisations != null)
                {
                    profileData.Specialisations = JobDetailsModel.Specialisations;
                }
            }

            // The three parts are attached last, after every country-specific change to
            // profileData.
            jobApplyRequestModel.ProfileData = profileData;
            jobApplyRequestModel.ScreenerQuestions = screenerQuestions;
            jobApplyRequestModel.JobDetails = jobDetails;

            return jobApplyRequestModel;
        }

        /// <summary>
        /// Finds the configured national ID type whose localized name equals the displayed text and
        /// returns its Identifier as a string. The match uses the current localization, and the
        /// method returns an empty string when there is no configuration or no match.
        /// </summary>
        private string GetIdentifier(string idType)
        {
            if (AppConfigModel != null && AppConfigModel.NationalIdTypes != null && AppConfigModel.NationalIdTypes.Any())
            {
                var idItem = AppConfigModel.NationalIdTypes.FirstOrDefault(t => LocalizationService.GetLocalizedString(t.IdTypeResKey) == idType);

                if (idItem != null)
                {
                    return idItem.Identifier.ToString();
                }
            }

            return string.Empty;
        }

        /// <summary>
        /// The reverse of GetIdentifier: it returns the localized display name for an identifier,
        /// or an empty string when the type is missing or has no resource key.
        /// </summary>
        private string GetIdType(int identifier)
        {
            if (AppConfigModel != null && AppConfigModel.NationalIdTypes != null && AppConfigModel.NationalIdTypes.Any())
            {
                var type = AppConfigModel.NationalIdTypes.FirstOrDefault(t => t.Identifier == identifier);

                if (type != null && !string.IsNullOrEmpty(type.IdTypeResKey))
                {
                    return LocalizationService.GetLocalizedString(type.IdTypeResKey);
                }
            }

            return string.Empty;
        }

        /// <summary>
        /// Returns a dictionary with exactly one entry, whose key tells whether the job duration
        /// dates are valid and whose value holds the alert text. As a side effect it sets or clears
        /// the errors on the date fields. Callers read the entry with ElementAt(0).
        /// </summary>
        private Dictionary<bool, string> JobDurationDateValidation()
        {
            Dictionary<bool, string> result = new Dictionary<bool, string>();
            // both start date and end date are filled
            if (CurrentJobStartDate != default && CurrentJobEndDate != default)
            {
                // An end date earlier than the start date marks both fields and returns false with
                // the job-duration message.
                if (CurrentJobEndDate < CurrentJobStartDate)
                {
                    JobDurationFromDateBlockVM.Error = LocalizationService.GetLocalizedString("FromDateCannotBeHigherThanToDate");
                    JobDurationToDateBlockVM.Error = LocalizationService.GetLocalizedString("ToDateCannotBeLessThanFromDate");
                    result.Add(false, LocalizationService.GetLocalizedString("ToDateCannotBeLessThanFromDateInJobDuration"));
                }
                else
                {
                    // A valid pair clears any earlier error on both date fields.
                    JobDurationFromDateBlockVM.Error = string.Empty;
                    JobDurationToDateBlockVM.Error = string.Empty;
                    result.Add(true, "");
                }
            }
            else if (CurrentJobStartDate != default && CurrentJobEndDate == default)
            {
                JobDurationToDateBlockVM.Error = LocalizationService.GetLocalizedString("ToValidationText");
                result.Add(false, LocalizationService.GetLocalizedString("PleaseEnterToDateInJobDuration"));

            }
            else if (CurrentJobStartDate == default && CurrentJobEndDate != default)
            {
                JobDurationFromDateBlockVM.Error = LocalizationService.GetLocalizedString("FromValidationText");
                result.Add(false, LocalizationService.GetLocalizedString("PleaseEnterFromDateInJobDuration"));
            }
            else
            {
                // When neither date is set, the result is valid and the field errors are left
                // unchanged.
                result.Add(true, "");
            }
            return result;
        }

        /// <summary>
        /// Validates the form in stages and stops at the first stage that fails. In the failing
        /// stages, the per-field validators run only to mark errors on the fields, and their
        /// results are ignored.
        /// </summary>
        private async Task<bool> ValidateFields()
        {
            // If the main quick-apply validation fails, every relevant section is marked so that
            // all errors appear at once, and the method returns false.
            if (!await QuickApplyValidation())
            {
                QuickApplyFieldValidation();
                if (TypeOfIdentificationVisiblity)
                {
                    IdentificationTypeFieldValidation();
                }
                if (!ResumeContainerVisiblity)
                {
                    AcademicFieldValidation();
                    JobDurationDateValidation();
                }
                return false;
            }
            else if (!ResumeContainerVisiblity ? !await AcademicValiation() : false)
            {
                AcademicFieldValidation();
                JobDurationDateValidation();
                return false;
            }
            else
            {
                // With the form-based background, the dates must be valid, and an invalid pair
                // shows the stored message as an alert. With the résumé container,
                // ResumeValidation decides instead.
                if (!ResumeContainerVisiblity)
                {
                    var jobDuration = JobDurationDateValidation();
                    // The first and only dictionary entry holds the validity flag and its message.
                    if (!jobDuration.ElementAt(0).Key)
                    {
                        await ShowAlert(LocalizationService.GetLocalizedString("AlertMessage"), jobDuration.ElementAt(0).Value);
                        return false;
                    }
                }
                else
                {
                    if (!await ResumeValidation())
                    {
                        return false;
                    }
                }
                // US and CA Manpower jobs without the résumé container also need a skill
                // selection. The result of DoNullValidation is returned directly, with no alert
                // here.
                if((CountryCode == "US" || CountryCode == "CA") && IsManpowerJob && !ResumeContainerVisiblity)
                {
                    return MivarexSelectionViewBlockVm.DoNullValidation();
                }
                else if (CountryCode == "PL")
                {
                    // PL requires a job type; a missing one shows a "please enter" alert that
                    // names the field and returns false.
                    if (!SelectJobTypeLevelBlockVm.DoNullValidation())
                    {
                        await ShowAlertMessage(LocalizationService.GetLocalizedString("PleaseEnter") + " " + LocalizationService.GetLocalizedString("DropJobType"));
                        return false;
                    }
                    return true;
                }
                else
                {
                    return true;
                }
            }
        }
    }
}
#pragma warning restore CA1416
