/*
 * Fills the quick-apply form from the signed-in user's profile and from server-side reference
 * lists, and lets the user attach a resume or cover letter from device storage. LoadProfileData
 * copies profile values into the form blocks and locks each field that already has a value. It
 * then reloads the CV list, preselects the first stored CV and syncs consent checkboxes. The three
 * Italy-only lists and the education degrees are each turned into ItemModel picker sources, and a
 * matching profile value is selected by running the picker's tap command. Failures from the
 * network calls first go to HandleTokenRequiredException, which can end the method early.
 */
using System.Collections.ObjectModel;
using static CalreTix.BusinessLogic.Constants;
using CalreTix.BusinessLogic.Exceptions;
using CalreTix.BusinessLogic.Helpers;
using CalreTix.BusinessLogic.Models.Configuration;
using CalreTix.BusinessLogic.Models.Document;
using CalreTix.BusinessLogic.Models.Profile;
using CalreTix.BusinessLogic.Models.SearchJob;
using Consent = CalreTix.BusinessLogic.Models.Configuration.Consent;
using CalreTix.BusinessLogic.Models.Timesheets;
using CalreTix.BusinessLogic.Services.Interfaces;
using CalreTix.Core.BlockModels;
using CalreTix.Core.Helpers;
using CalreTix.Core.Models.Parameters;
using CalreTix.Core.Services;
using CalreTix.Core.Services.Interfaces;
using CalreTix.Core.ViewModels.Base;
using Microsoft.Maui.Storage;
using AttachmentModel = CalreTix.BusinessLogic.Models.Timesheets.TimesheetDay.AttachmentModel;

namespace CalreTix.Core.ViewModels.SearchJobManagement
{
    public partial class QuickApplyViewModel : BaseViewModel<Tuple<JobDetailsModel, List<QuestionAnswer>, string>, bool>
    {
        /// <summary>
        /// Pick and Show as an asynchronous operation.
        /// </summary>
        private async Task PickAndShowAsync(bool isResume)
        {
            Logger.Log(Enter, nameof(PickAndShowAsync));
            try
            {
                if (_essentialsService.IsPermissionPopupAllowed())
                {
                    // Each permission is requested at most once. The status is then read again,
                    // because only the rechecked value decides whether picking goes ahead.
                    PermissionStatus storageReadStatus = await Permissions.CheckStatusAsync<Permissions.StorageRead>();
                    if (storageReadStatus != PermissionStatus.Granted)
                    {
                        await Permissions.RequestAsync<Permissions.StorageRead>();
                        storageReadStatus = await Permissions.CheckStatusAsync<Permissions.StorageRead>();
                    }

                    PermissionStatus storageWriteStatus = await Permissions.CheckStatusAsync<Permissions.StorageWrite>();
                    if (storageWriteStatus != PermissionStatus.Granted)
                    {
                        await Permissions.RequestAsync<Permissions.StorageWrite>();
                        storageWriteStatus = await Permissions.CheckStatusAsync<Permissions.StorageWrite>();
                    }

                    // If either permission is still missing, the user sees a localized OK/Cancel
                    // dialog and nothing is picked. The dialog's result is not used.
                    if (storageReadStatus != PermissionStatus.Granted || storageWriteStatus != PermissionStatus.Granted)
                    {
                        var message = LocalizationService.GetLocalizedString("StoragePermissionNeed");
                        var dialogViewParameterModel = new DialogViewParameterModel(null, TypeButton.OkCancel, message, string.Empty);
                        await NavigationService.ShowPopupAsync<DialogViewModel>(viewModel =>
                        {
                            viewModel.Prepare(dialogViewParameterModel);
                        }, new PopupClear { ReturnData = ReturnButton.Ok });

                        return;
                    }
                }

                await Task.Delay(500);

                // Both secure-storage flags are "true" only while the picker is open and are set
                // back to "false" once it returns. The upload size limit from app config goes to
                // the picker, which reports in the result whether the file is too large.
                await _secureStorageService.SetAsync("file_picker", "true");
                await _secureStorageService.SetAsync("file_uploaded", "true");
                var result = await _essentialsService.PickFileResultAsync(PickerSource, true, false, AppConfigService?.AppConfigModel?.SitecoreFileUploadSizeLimit);
                await Task.Delay(500);
                await _secureStorageService.SetAsync("file_picker", "false");
                await _secureStorageService.SetAsync("file_uploaded", "false");

                // A null result means nothing was picked. RemoveAttachCommand runs so that no
                // previous attachment is left selected.
                if (result == null)
                {
                    RemoveAttachCommand.Execute(null);
                    return;
                }

                if (!result.IsFileSizeExceed)
                {
                    // The resume and the cover letter each keep the full result as their model, a
                    // tail-truncated name for display and the content type. Only the resume path
                    // turns preview on.
                    if (isResume)
                    {
                        ResumeModel = result;
                        string? resumeDocumentName = result.FileName;
                        ResumeDocumentName = FileNameTrailTruncate.GetTailTruncatedDocumentName(resumeDocumentName, FileLength20);
                        ResumeFileType = result.ContentType;
                        IsPreviewAvailable = true;
                        if (SelectedFileVBModel is not null)
                        {
                            SelectedFileVBModel.IsPreviewAvailable = true;
                        }
                    }
                    else
                    {
                        CoverLetterModel = result;
                        string? coverDocumentName = result.FileName;
                        CoverLetterName = FileNameTrailTruncate.GetTailTruncatedDocumentName(coverDocumentName, FileLength20);
                        CoverLetterFileType = result.ContentType;
                    }

                    // SelectedFileVBModel gets the full, untruncated file name for both resumes
                    // and cover letters.
                    if (SelectedFileVBModel is not null)
                    {
                        SelectedFileVBModel.FileName = result.FileName;
                    }
                }
                else
                {
                    await Task.Delay(100);
                    // The file size is rounded to two decimals for the message, so 5.678 is shown
                    // as 5.68 next to the configured limit. An oversized file is not stored in
                    // either model.
                    await ShowAlert(LocalizationService.GetLocalizedString("Error"), string.Format(LocalizationService.GetLocalizedString("FileSizeExceedMessage"), Math.Round(result.FileSize, 2), AppConfigService?.AppConfigModel?.SitecoreFileUploadSizeLimit));
                }
            }
            catch (Exception ex)
            {
                Logger.LogException(ex);
            }
            finally
            {
                Logger.Log("Exit", nameof(PickAndShowAsync));
            }
        }

        /// <summary>
        /// Checks the phone block text against the configured regex. When no regex is configured
        /// (null or empty), every number counts as valid, including an empty one.
        /// </summary>
        public bool IsMobileNumberValid()
        {
            if (string.IsNullOrEmpty(AppConfigModel?.PhoneNumberValidRegex))
            {
                return true;
            }
            if (!Validation.IsValidMobileNumber(PhoneBlockVM.Text, AppConfigModel?.PhoneNumberValidRegex))
            {
                return false;
            }
            return true;
        }

        #region LoadData
        /// <summary>
        /// Copies the cached user profile into the form and then loads CV and consent data that
        /// depend on it. With no profile, only the CV dropdown is hidden. The consent collection is
        /// raised at the end unless a token-required exception has already returned.
        /// </summary>
        private async Task LoadProfileData()
        {
            Logger.Log(Enter, nameof(LoadProfileData));
            try
            {
                Profile = _userProfileService.UserProfile;

                if (Profile != null)
                {
                    // The value returned by IsFeatureBlocked is stored as is, not negated as the
                    // Italy flags are.
                    IsProfileDataVisible = IsFeatureBlocked("IsProfileDataVisible");

                    FirstNameBlockVM.Text = Profile.FirstName;
                    LastNameBlockVM.Text = Profile.LastName;
                    SecondSurnameBlockVM.Text = Profile.LastNameAffix;
                    EmailBlockVM.Text = Profile.Email;
                    PhoneBlockVM.Text = Profile.Phone;
                    NieNifIdBlockVM.Text = Profile.NationalIdentityCard;
                    SelectedIdType = GetIdType(Profile.NationalIdentityCardTypeId);
                    // A missing address leaves postal code, state and city as empty strings, so
                    // those fields stay editable below.
                    PostalCodeBlockVM.Text = Profile.Address != null ? Profile.Address.ZipCode : string.Empty;
                    State = Profile.Address?.Province?.Name ?? string.Empty;
                    City = Profile.Address?.City?.Name ?? string.Empty;
                    // Each field is editable only when the profile left it empty, so the user can
                    // fill gaps but not overwrite stored data. The phone field also stays editable
                    // when the stored number fails the regex.
                    FirstNameBlockVM.IsEnabled = string.IsNullOrEmpty(FirstNameBlockVM.Text);
                    LastNameBlockVM.IsEnabled = string.IsNullOrEmpty(LastNameBlockVM.Text);
                    SecondSurnameBlockVM.IsEnabled = string.IsNullOrEmpty(SecondSurnameBlockVM.Text);
                    EmailBlockVM.IsEnabled = string.IsNullOrEmpty(EmailBlockVM.Text);
                    ReEmailBlockVM.IsVisible = false;
                    PhoneBlockVM.IsEnabled = string.IsNullOrEmpty(PhoneBlockVM.Text) || !IsMobileNumberValid();
                    IsIdentificationDropdownEnabled = string.IsNullOrEmpty(SelectedIdType);
                    NieNifIdBlockVM.IsEnabled = string.IsNullOrEmpty(NieNifIdBlockVM.Text);
                    PostalCodeBlockVM.IsEnabled = string.IsNullOrEmpty(PostalCodeBlockVM.Text);
                    // IsDisabled and IsEnabled on the ID type picker are always set to opposite
                    // values. The picker shows the ID type resolved from the profile even when
                    // that is empty.
                    NifIdTypePickerBlockVm.IsDisabled = !IsIdentificationDropdownEnabled;
                    NifIdTypePickerBlockVm.IsEnabled = IsIdentificationDropdownEnabled;
                    NifIdTypePickerBlockVm.SelectedData = new ItemModel { DisplayText = SelectedIdType };
                    ResumeFieldsVisibility = false;
                    // For jobs flagged as engineering jobs the CV dropdown is hidden and
                    // ReloadCvList is skipped, so CvSource keeps whatever it held before.
                    IsDropDownAvailable = !IsManpowerEngineeringJob;
                    IsPreviewAvailable = false;
                    if (SelectedFileVBModel is not null)
                    {
                        SelectedFileVBModel.IsPreviewAvailable = false;
                    }

                    await RaisePropertyChanged(nameof(Profile));

                    if (!IsManpowerEngineeringJob)
                    {
                        await ReloadCvList();
                    }

                    // ReloadCvList always appends an "UploadResume" entry at the end. A count
                    // above one therefore means at least one stored document exists, and index 0
                    // is the first stored CV.
                    if (CvSource != null && CvSource.Count > 1)
                    {
                        var resumeCV = CvSource[0];
                        if (resumeCV is not null && resumeCV.DocumentName != LocalizationService.GetLocalizedString("UploadResume"))
                        {
                            // The stored CV becomes the default resume. Null or empty Base64
                            // content gives a null File, and the display name is tail-truncated to
                            // 30 characters here, not FileLength20.
                            ResumeModel = new AttachmentModel
                            {
                                File = resumeCV.DocumentContent is not null && !string.IsNullOrEmpty(resumeCV.DocumentContent) ? Convert.FromBase64String(resumeCV.DocumentContent) : null,
                                FileExtension = Path.GetExtension(resumeCV.DocumentName),
                                FileName = FileNameTrailTruncate.GetTailTruncatedDocumentName(resumeCV.DocumentName, 30)
                            };
                            SelectedItem = resumeCV;
                        }
                    }

                    try
                    {
                        // Profile is never null inside this branch, so consents are fetched only
                        // when CountryCode is not "ES".
                        if ((CountryCode == "ES" && Profile == null) || CountryCode != "ES")
                        {
                            bool isCandidateConsentFeatureBlocked = AppConfigService.IsFeatureBlocked(AppConfigModel, "jobs", "candidateConsent");
                            if (!isCandidateConsentFeatureBlocked)
                            {
                                List<CandidateConsent>? candidateConsents = await _userProfileService.GetCandidateConsentsAsync();
                                if (candidateConsents is not null && candidateConsents.Any())
                                {
                                    foreach (var candidateConsent in candidateConsents)
                                    {
                                        Consent? consent = Consents.FirstOrDefault(c => c.PurposeId == candidateConsent.PurposeId);
                                        if (consent is not null)
                                        {
                                            if (!string.IsNullOrEmpty(candidateConsent.LegalBasis))
                                            {
                                                // A consent is unchecked when its legal basis
                                                // contains "NO" in any letter case. For example,
                                                // "none" becomes "NONE" and is unchecked, while
                                                // "yes" stays checked. An empty legal basis leaves
                                                // the checkbox as it was, and purposes with no
                                                // matching Consent are ignored.
                                                consent.IsChecked = !candidateConsent.LegalBasis.ToUpper().Contains("NO");
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                    catch (CustomHttpRequestException ex)
                    {
                        // A consent failure that HandleTokenRequiredException handles returns from
                        // LoadProfileData entirely. That skips the no-resume visibility update and
                        // the Consents change notification below.
                        if (await HandleTokenRequiredException(ex))
                        {
                            return;
                        }

                        Logger.LogException(ex);
                        ShowErrorView(ex);
                    }
                    catch (Exception ex)
                    {
                        IsBusy = false;
                        if (await HandleTokenRequiredException(ex))
                        {
                            return;
                        }
                        Logger.Log(ex);
                    }
                }
                else
                {
                    IsDropDownAvailable = false;
                }

                // The no-resume description is shown only when NoResumeUsVisiblity is set and a
                // profile exists. Otherwise it is explicitly hidden.
                if (NoResumeUsVisiblity && Profile != null)
                {
                    IsNoResumeDescriptionUnAuthVisible = true;
                }
                else
                {
                    IsNoResumeDescriptionUnAuthVisible = false;
                }
                await RaisePropertyChanged(nameof(Consents));
            }
            catch (Exception ex)
            {
                // Any other failure in the profile load clears the busy flag and shows a generic
                // localized error alert instead of an error view.
                IsBusy = false;
                await ShowAlert(LocalizationService.GetLocalizedString("AlertError"), LocalizationService.GetLocalizedString("AlertErrorDescription"));
            }
            finally
            {
                Logger.Log("Exit", nameof(LoadProfileData));
            }
        }
        /// <summary>
        /// Loads the three optional master-data pickers, but only for CountryCode "IT" and only
        /// after app config is present. Each list is fetched one after another, and only when its
        /// feature is not blocked. Each Show flag is stored as the inverse of IsFeatureBlocked.
        /// </summary>
        public async Task LoadItalyData()
        {
            // Check if the AppConfigMode is null
            if (AppConfigModel is null)
                return;
            if (CountryCode != "IT")
                return;

            IsShowMasterdataIncome = !IsFeatureBlocked("ShowMasterdataIncome");

            if (IsShowMasterdataIncome)
            {
                await GetIncomeSupportDataAsync();
            }

            IsShowMasterDataProtectedCategory = !IsFeatureBlocked("ShowMasterDataProtectedCategory");

            if (IsShowMasterDataProtectedCategory)
            {
                await GetProtectedCategoryDataAsync();
            }

            IsShowMasterDataWorkingStatus = !IsFeatureBlocked("ShowMasterDataWorkingStatus");

            if (IsShowMasterDataWorkingStatus)
            {
                await GetWorkingStatusDataAsync();
            }
        }
        /// <summary>
        /// Looks up feature blocking for the given name under the "jobs" section of the current app
        /// config.
        /// </summary>
        private bool IsFeatureBlocked(string feature)
        {
            return AppConfigService.IsFeatureBlocked(AppConfigModel, "jobs", feature);
        }
        /// <summary>
        /// Fills the income support picker and then preselects the entry whose Id equals
        /// Profile.IncomeSupport. Items are appended to IncomeSupportList, while the picker gets a
        /// new collection on each call. Unlike the two sibling loaders, this one has no separate
        /// handling for CustomHttpRequestException, so such errors are only logged after the token
        /// check.
        /// </summary>
        public async Task GetIncomeSupportDataAsync()
        {
            try
            {
                List<MasterData> masterDataList = await _searchJobService.GetMasterDataIncomeSupportListAsync(CountryCode, "Retain");
                ObservableCollection<ItemModel> incomeDataList = new ObservableCollection<ItemModel>();
                if (masterDataList is not null)
                {
                    foreach (MasterData mdl in masterDataList)
                    {
                        IncomeSupportList.Add(mdl);
                        incomeDataList.Add(new ItemModel { DisplayText = mdl.Name, Data = mdl });
                    }
                    IncomePickerBlockVm.DataSource = incomeDataList;

                    if (Profile is not null && !string.IsNullOrEmpty(Profile.IncomeSupport))
                    {
                        // Each ItemModel.Data holds the MasterData it was built from, so the cast
                        // cannot fail for items created above. No match leaves the picker
                        // unselected.
                        var selectedItem = incomeDataList.FirstOrDefault(x => ((MasterData)x.Data).Id == Profile.IncomeSupport);

                        if (selectedItem is not null)
                        {
                            IncomePickerBlockVm.SuggetionTappedCommand.Execute(selectedItem);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                IsBusy = false;
                if (await HandleTokenRequiredException(ex))
                {
                    return;
                }
                Logger.LogException(ex);
            }
        }
        /// <summary>
        /// Same flow as the income loader, for protected categories, matched against
        /// Profile.ProtectedCategory. HTTP errors here also show the error view.
        /// </summary>
        public async Task GetProtectedCategoryDataAsync()
        {
            try
            {
                List<MasterData> masterDataList = await _searchJobService.GetMasterDataProtectedCategoryListAsync(CountryCode, "Retain");
                ObservableCollection<ItemModel> protectedCategoryDataList = new ObservableCollection<ItemModel>();
                if (masterDataList is not null)
                {
                    foreach (MasterData mdl in masterDataList)
                    {
                        ProtectedCategoryList.Add(mdl);
                        protectedCategoryDataList.Add(new ItemModel { DisplayText = mdl.Name, Data = mdl });
                    }
                    ProtectedCategoryPickerBlockVm.DataSource = protectedCategoryDataList;

                    if (Profile is not null && !string.IsNullOrEmpty(Profile.ProtectedCategory))
                    {
                        var selectedItem = protectedCategoryDataList.FirstOrDefault(x => ((MasterData)x.Data).Id == Profile.ProtectedCategory);

                        if (selectedItem is not null)
                        {
                            ProtectedCategoryPickerBlockVm.SuggetionTappedCommand.Execute(selectedItem);
                        }
                    }
                }
            }
            catch (CustomHttpRequestException ex)
            {
                if (await HandleTokenRequiredException(ex))
                {
                    return;
                }

                Logger.LogException(ex);
                ShowErrorView(ex);
            }
            catch (Exception ex)
            {
                IsBusy = false;
                if (await HandleTokenRequiredException(ex))
                {
                    return;
                }
                Logger.Log(ex);
            }
        }
        /// <summary>
        /// Same flow for working status, matched against Profile.WorkingStatus. The selection runs
        /// through the picker's tap command, so any side effects that command has also happen here.
        /// </summary>
        public async Task GetWorkingStatusDataAsync()
        {
            try
            {
                List<MasterData> masterDataList = await _searchJobService.GetMasterDataWorkingStatusAsync(CountryCode, "Retain");
                ObservableCollection<ItemModel> workingStatusDataList = new ObservableCollection<ItemModel>();
                if (masterDataList is not null)
                {
                    foreach (MasterData mdl in masterDataList)
                    {
                        WorkingStatusList.Add(mdl);
                        workingStatusDataList.Add(new ItemModel { DisplayText = mdl.Name, Data = mdl });
                    }
                    WorkingStatusPickerBlockVm.DataSource = workingStatusDataList;

                    if (Profile is not null && !string.IsNullOrEmpty(Profile.WorkingStatus))
                    {
                        var selectedItem = workingStatusDataList.FirstOrDefault(x => ((MasterData)x.Data).Id == Profile.WorkingStatus);

                        if (selectedItem is not null)
                        {
                            WorkingStatusPickerBlockVm.SuggetionTappedCommand.Execute(selectedItem);
                        }
                    }
                }
            }
            catch (CustomHttpRequestException ex)
            {
                if (await HandleTokenRequiredException(ex))
                {
                    return;
                }

                Logger.LogException(ex);
                ShowErrorView(ex);
            }
            catch (Exception ex)
            {
                IsBusy = false;
                if (await HandleTokenRequiredException(ex))
                {
                    return;
                }

                Logger.Log(ex);
            }
        }
        /// <summary>
        /// Fills the education degree list shared by two pickers. The country check reads
        /// _countryCode, while the request sends CountryCode.
        /// </summary>
        private async Task GetEducationDataAsync()
        {
            try
            {
                // Skip API call for US, Poland, Italy & Canada
                if (_countryCode == "US" || _countryCode == "PL" || _countryCode == "IT" || _countryCode == "CA")
                {
                    return;
                }

                EducationDataModel educationDataModel = await _searchJobService.GetEducationDataAsync(CountryCode, "Retain");

                if (educationDataModel is not null)
                {
                    // A null Degrees collection throws here and is handled by the general catch
                    // like any other failure. Both pickers share the same EducationDegreeDataList
                    // instance.
                    foreach (Degree educationModel in educationDataModel.Degrees)
                    {
                        EducationDegrees.Add(educationModel);
                        EducationDegreeDataList.Add(new ItemModel { DisplayText = educationModel.Name, Data = educationModel });
                    }
                    SpainEducationListBlockVm.DataSource = EducationDegreeDataList;
                    EducationDegreePickerBlockVm.DataSource = EducationDegreeDataList;
                }
            }
            catch (CustomHttpRequestException ex)
            {
                if (await HandleTokenRequiredException(ex))
                {
                    return;
                }

                Logger.LogException(ex);
                ShowErrorView(ex);
            }
            catch (Exception ex)
            {
                IsBusy = false;
                if (await HandleTokenRequiredException(ex))
                {
                    return;
                }
                Logger.Log(ex);
            }
        }

        /// <summary>
        /// Checks whether id is one of the comma-separated values in Profile.Skillset, matching
        /// exactly with no trimming. For Skillset "12,34", id "34" matches, but with "12, 34" the
        /// entry is " 34" and does not.
        /// </summary>
        private bool CheckisSlected(string id)
        {
            return Profile != null && !string.IsNullOrEmpty(Profile.Skillset) && Profile.Skillset.Split(',').ToList().Contains(id);
        }
        /// <summary>
        /// Logs the apply event with the job id taken from a freshly built apply request. The same
        /// parameters are logged again as a second event when the last selected job was marked as
        /// expired.
        /// </summary>
        private void SendDataToAnalytics()
        {
            var Parameters = new Dictionary<string, object>();
            Parameters.Add("job_id", CreateJobApplyRequest().JobDetails.JobId);
            Analytics.LogAnalytics("appiled_job", Parameters);

            var globalStoreageService = MauiServiceProvider.GetService<IGlobalStoreageService>();
            if (globalStoreageService.LastSelectedJobIsExpiredDetail)
            {
                Analytics.LogAnalytics("jobapplybycontract", Parameters);
            }
        }

        #region CVHandling
        /// <summary>
        /// Rebuilds the CV list and its picker items, ending with a localized "UploadResume" entry.
        /// It fetches fresh data when the invalidation flag is absent or "True" and otherwise keeps
        /// the cached copy.
        /// </summary>
        private async Task ReloadCvList()
        {
            try
            {
                // Bypassing Cache probelm for cv
                string loadCacheStrategy;
                // A missing "LatestCvInvalidate" key counts as invalidated and leads to a reload.
                // A stored value must be parseable by bool.Parse, or the general catch hides the
                // dropdown.
                bool isLatestCVInvalidated = await _secureStorageService.GetAsync("LatestCvInvalidate") is null;
                if (!isLatestCVInvalidated)
                {
                    isLatestCVInvalidated = bool.Parse(await _secureStorageService.GetAsync("LatestCvInvalidate"));
                }

                loadCacheStrategy = isLatestCVInvalidated ? "Reload" : "Retain";

                DocumenListResponse cvlists = await _documentService.GetUplodedCv(loadCacheStrategy);
                // The flag is cleared after a successful fetch, so later loads use the cached list
                // until something sets it again.
                await _secureStorageService.SetAsync("LatestCvInvalidate", false.ToString());

                if (cvlists is not null && cvlists.Count > 0)
                {
                    CvSource = cvlists.Documents;
                    // The placeholder has DocumentId "0" and a null content, so it can be told
                    // apart from real documents. LoadProfileData relies on it being last.
                    CvSource.Add(new DocumentList { DocumentContent = null, DocumentId = "0", DocumentTypeId = "0", DocumentType = "Document Type", DocumentName = LocalizationService.GetLocalizedString("UploadResume") });
                }
                else
                {
                    CvSource = new List<DocumentList>();
                    CvSource.Add(new DocumentList { DocumentContent = null, DocumentId = "0", DocumentTypeId = "0", DocumentType = "Document Type", DocumentName = LocalizationService.GetLocalizedString("UploadResume") });
                }

                // The picker collection is cleared first, so repeated reloads replace entries
                // instead of piling them up.
                CvSourceList.Clear();
                foreach (DocumentList doc in CvSource)
                {
                    CvSourceList.Add(new ItemModel { DisplayText = doc.DocumentName, Data = doc });
                }
                if (CVPickerBlockVm is not null)
                {
                    CVPickerBlockVm.DataSource = CvSourceList;
                }

                await RaisePropertyChanged(nameof(CvSource));
            }
            catch (CustomHttpRequestException ex)
            {
                // When loading fails, the manual resume fields are shown in place of the dropdown
                // before token handling, even if that handling then returns.
                HideField();
                if (await HandleTokenRequiredException(ex))
                {
                    return;
                }

                Logger.LogException(ex);
                ShowErrorView(ex);
            }
            catch (Exception ex)
            {
                IsBusy = false;
                HideField();
                if (await HandleTokenRequiredException(ex))
                {
                    return;
                }

                Logger.LogException(ex);
            }
        }

        /// <summary>
        /// Switches the form to the manual resume fields and hides the CV dropdown, the opposite of
        /// the state LoadProfileData sets.
        /// </summary>
        private void HideField()
        {
            ResumeFieldsVisibility = true;
            IsDropDownAvailable = false;
        }
        #endregion
        #endregion
    }
}
