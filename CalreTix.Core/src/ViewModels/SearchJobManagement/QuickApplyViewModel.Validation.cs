/*
 * Checks quick-apply input and turns a failed job application into a message for the user. Two
 * styles of check share the same block view models, CountryCode and AppConfigModel. The async
 * methods (QuickApplyValidation, AcademicValiation, ResumeValidation) stop at the first failing
 * rule, show one alert through ShowAlertMessage and return false. The void methods
 * (QuickApplyFieldValidation, ZipCodeValidation, AcademicFieldValidation,
 * IdentificationTypeFieldValidation) run every rule and set an inline Error on each field that
 * fails. PickAndShowAsync stores a picked file as the cover letter and updates the upload control
 * to show it, and RemoveResumeDetails resets the resume selection.
 */
using CalreTix.BusinessLogic;
using static CalreTix.BusinessLogic.Constants;
using CalreTix.BusinessLogic.Exceptions;
using CalreTix.BusinessLogic.Helpers;
using CalreTix.BusinessLogic.Models.Document;
using CalreTix.BusinessLogic.Models.Profile;
using CalreTix.BusinessLogic.Models.SearchJob;
using CalreTix.BusinessLogic.Models.Timesheets.TimesheetDay;
using CalreTix.Core.BlockModels;
using CalreTix.Core.Enums;
using CalreTix.Core.Helpers;
using CalreTix.Core.Models.Parameters;
using CalreTix.Core.ViewModels.Base;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Devices;
using Microsoft.Maui.Storage;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace CalreTix.Core.ViewModels.SearchJobManagement
{
    public partial class QuickApplyViewModel : BaseViewModel<Tuple<JobDetailsModel, List<QuestionAnswer>, string>, bool>
    {
        /// <summary>
        /// Picks a message from the text of response.Message. "AlreadyApplied" opens a one-button
        /// dialog popup; every other value goes through ShowAlert with the AlertMessage title.
        /// Several of the messages are format strings that receive FirstNameBlockVM.Text.
        /// </summary>
        public async Task HandleJobApplyFailure(JobApplyResponse response)
        {
            DialogViewParameterModel parameter;
            var error = string.Empty;
            switch (response.Message)
            {
                case "AlreadyApplied":
                    error = LocalizationService.GetLocalizedString("AlreadyAppliedMessage");
                    // parameter is assigned only in this branch, and the popup's Prepare callback
                    // captures it. The PopupClear passed with it returns ReturnButton.Yes.
                    parameter = new DialogViewParameterModel(null, TypeButton.OneButton, LocalizationService.GetLocalizedString("AlreadyAppliedHeader"), error, "");
                    await NavigationService.ShowPopupAsync<DialogViewModel>(viewModel =>
                    {
                        viewModel.Prepare(parameter);
                    }, new PopupClear { ReturnData = ReturnButton.Yes });
                    break;
                case "NoJobFound":
                    await ShowAlert(LocalizationService.GetLocalizedString("AlertMessage"), string.Format(LocalizationService.GetLocalizedString("NoJobFound"), FirstNameBlockVM.Text));
                    break;
                // The literal string "1" is matched here, and it shows the KillerQuestionIncorrect
                // text formatted with the first name.
                case "1":
                    await ShowAlert(LocalizationService.GetLocalizedString("AlertMessage"), string.Format(LocalizationService.GetLocalizedString("KillerQuestionIncorrect"), FirstNameBlockVM.Text));
                    break;
                case "KOError":
                    await ShowAlert(LocalizationService.GetLocalizedString("AlertMessage"), string.Format(LocalizationService.GetLocalizedString("KOError"), FirstNameBlockVM.Text));
                    break;
                case "AlreadyAppliedKOError":
                    await ShowAlert(LocalizationService.GetLocalizedString("AlertMessage"), string.Format(LocalizationService.GetLocalizedString("AlreadyAppliedKOError"), FirstNameBlockVM.Text));
                    break;
                case "DataError":
                    await ShowAlert(LocalizationService.GetLocalizedString("AlertMessage"), LocalizationService.GetLocalizedString("DataError"));
                    break;
                // NIEAlreadyUsed shows the same DataError text as the DataError case.
                case "NIEAlreadyUsed":
                    await ShowAlert(LocalizationService.GetLocalizedString("AlertMessage"), LocalizationService.GetLocalizedString("DataError"));
                    break;
                // Any unmatched message is inserted into the UnhandledError format string; for
                // example, a Message of "Timeout" gives UnhandledError with "Timeout" substituted.
                // When Message is null or empty, the AlertErrorDescription text is used as the
                // format instead.
                default:
                    error = LocalizationService.GetLocalizedString("UnhandledError");
                    if (string.IsNullOrEmpty(response.Message))
                        error = LocalizationService.GetLocalizedString("AlertErrorDescription");
                    await ShowAlert(LocalizationService.GetLocalizedString("AlertMessage"), string.Format(error, response.Message));
                    break;
            }
        }

        /// <summary>
        /// Takes an attachment chosen by the picker and, when it has content and is not over the
        /// size limit, makes it the cover letter. It then switches the upload control from its
        /// picker state to the selected-file view. A null attachment returns without any alert, but
        /// the finally block still logs the exit.
        /// </summary>
        private async Task PickAndShowAsync(AttachmentModel attachmentData)
        {
            Logger.Log(Enter, nameof(PickAndShowAsync));
            try
            {
                if (attachmentData == null)
                {
                    return;
                }

                // A null or zero-length File falls to the else branch, which shows an
                // InvalidFileType warning.
                if (attachmentData.File != null && attachmentData.File.Length != 0)
                {
                    // The extension check runs only on iOS; on other platforms any file with
                    // content goes on to the size check.
                    if (DeviceInfo.Platform == DevicePlatform.iOS && !ValidateDocTypes(attachmentData))
                    {
                        await ShowAlert(LocalizationService.GetLocalizedString("Warning"), LocalizationService.GetLocalizedString("InvalidFileType"));
                        return;
                    }

                    // When IsFileSizeExceed is true, no cover-letter state changes and this method
                    // shows no alert.
                    if (!attachmentData.IsFileSizeExceed)
                    {
                        CoverLetterModel = attachmentData;
                        var fileNameWithoutUnderScore = attachmentData.FileName;
                        // The name shown in the control is cut from its tail to FileLength20; the
                        // full name stays on CoverLetterModel.FileName.
                        CoverLetterName = FileNameTrailTruncate.GetTailTruncatedDocumentName(fileNameWithoutUnderScore, FileLength20);
                        CoverLetterFileType = attachmentData.ContentType;
                        MivarexUploadControlBlockModelVM.MivarexSelectedFileBlockVm.Placeholder = LocalizationService.GetLocalizedString("CoverLetter");
                        MivarexUploadControlBlockModelVM.MivarexSelectedFileBlockVm.FileName = CoverLetterName;
                        MivarexUploadControlBlockModelVM.MivarexSelectedFileBlockVm.IsPreviewAvailable = true;
                        MivarexUploadControlBlockModelVM.UploadType = UploadType.SelectedFileView;
                        // The file name is coloured with the SelectedCell resource from the
                        // application's resource dictionary.
                        Application.Current.Resources.TryGetValue("SelectedCell", out var result);

                        MivarexUploadControlBlockModelVM.MivarexSelectedFileBlockVm.FileNameTextColor = (Color)result;
                    }
                }
                else
                {
                    // The invalid-file alert is shown after a 100 ms pause.
                    await Task.Delay(100);
                    await ShowAlert(LocalizationService.GetLocalizedString("Warning"), LocalizationService.GetLocalizedString("InvalidFileType"));
                }
            }
            catch (CustomHttpRequestException ex)
            {
                // CustomHttpRequestException is caught before the general Exception handler, as C#
                // requires for the more specific type. When HandleTokenRequiredException reports
                // true, the method returns without showing an error view.
                if (await HandleTokenRequiredException(ex))
                {
                    /* No need to display login failed message, Already it navigates to login page.*/
                    return;
                }

                Logger.LogException(ex);
                ShowErrorView(ex);
            }
            catch (Exception ex)
            {
                // Only this general handler clears IsBusy, and it logs the exception without
                // showing an error view.
                IsBusy = false;
                if (await HandleTokenRequiredException(ex))
                {
                    /* No need to display login failed message, Already it navigates to login page.*/
                    return;
                }

                Logger.Log(ex);
            }
            finally
            {
                Logger.Log("Exit", nameof(PickAndShowAsync));
            }
        }

        /// <summary>
        /// Returns true when the attachment's FileExtension matches one of the listed formats. The
        /// list is rebuilt on each call from the FileFormats singleton.
        /// </summary>
        public bool ValidateDocTypes(AttachmentModel result)
        {
            Logger.Log(Enter, nameof(ValidateDocTypes));
            var fileExtensions = new List<String>()
            {
                FileFormats.Instance.PdfExtension,
                FileFormats.Instance.JpegExtension,
                FileFormats.Instance.JpgExtension,
                FileFormats.Instance.PngExtension,
                FileFormats.Instance.TiffExtension,
                FileFormats.Instance.BmpExtension,
                FileFormats.Instance.DocExtension,
                FileFormats.Instance.DocxExtension,
                FileFormats.Instance.TextExtension,
                FileFormats.Instance.XlsExtension,
                FileFormats.Instance.XlsxExtension,
            };
            // If any listed extension contains the text "doc(x)", the Doc and Docx extensions are
            // added again with their dots replaced by spaces. The Trim in the match below then
            // removes those spaces.
            if (fileExtensions.Exists(x => x.Contains("doc(x)")))
            {
                fileExtensions.Add(FileFormats.Instance.DocExtension.Replace('.', ' '));
                fileExtensions.Add(FileFormats.Instance.DocxExtension.Replace('.', ' '));
            }

            // Substring(1) drops the first character of the file's extension, so the list is
            // matched against the bare extension text; an empty FileExtension is not valid.
            // Contains is a substring test, so an extension that is part of a longer listed entry
            // also passes.
            if (string.IsNullOrEmpty(result.FileExtension) || !fileExtensions.Exists(x => x.Trim().Contains(result.FileExtension.Substring(1))))
            {
                Logger.Log("Exit", nameof(ValidateDocTypes));
                return false;
            }

            Logger.Log("Exit", nameof(ValidateDocTypes));
            return true;
        }

        /// <summary>
        /// Clears every piece of resume state: the document name, the selection, CvSource,
        /// ResumeModel, the file type and the preview flags. It also runs the picker's clear
        /// commands so its text box and icon reset too. IsRefresh is set to true as part of the
        /// reset.
        /// </summary>
        public void RemoveResumeDetails()
        {
            ResumeDocumentName = null;
            SelectedItem = null;
            IsRefresh = true;
            CvSource = new List<DocumentList>();
            CVPickerBlockVm.TextboxControlBlockVm.ClearTextIconTappedCommand.Execute(null);
            ResumeModel = new AttachmentModel();
            ResumeFileType = null;
            IsPreviewAvailable = false;
            if (SelectedFileVBModel != null)
            {
                SelectedFileVBModel.IsPreviewAvailable = false;
            }
            
            if (CVPickerBlockVm != null)
            {
                CVPickerBlockVm.ClearIconClickCommand.Execute(null);
            }
            
            // Dropdown visibility is recomputed after all the resume fields have been cleared.
            IsDropDownAvailable = DropdownVisible();
        }

        /// <summary>
        /// Consents are checked first and always. When IsProfileDataVisible is false, the method
        /// returns true right after the consent check, so none of the profile, ID or zip rules run.
        /// Each rule below returns on its first failure, so only one alert is ever shown per call.
        /// </summary>
        public async Task<bool> QuickApplyValidation()
        {
            //Validate Mandatory Consents
            if (!ValidationOfConsents())
            {
                await ShowAlertMessage(LocalizationService.GetLocalizedString("SelectMndatoryConsent"));
                return false;
            }

            if (!IsProfileDataVisible)
            {
                return true;
            }

            // The detailed checks run only when EmptyTextValidation is false for at least one of
            // first name, last name, phone and email. When it is true for all four, control skips
            // to the single MandatoryInformation alert at the end. The order of the checks inside
            // decides which message the user sees first.
            if (!Validation.EmptyTextValidation(FirstNameBlockVM.Text) || !Validation.EmptyTextValidation(LastNameBlockVM.Text) || !Validation.EmptyTextValidation(PhoneBlockVM.Text) || !Validation.EmptyTextValidation(EmailBlockVM.Text))
            {
                if (Validation.EmptyTextValidation(FirstNameBlockVM.Text))
                {
                    await ShowAlertMessage(LocalizationService.GetLocalizedString("FirstNameRequired"));
                    return false;
                }

                // The name pattern is applied only to enabled fields; a disabled field only has to
                // pass the empty check above. The regex comes from AppConfigModel and is null when
                // that model is null.
                if (FirstNameBlockVM.IsEnabled)
                {
                    if (!Validation.IsValidName(FirstNameBlockVM.Text, AppConfigModel?.FirstNameValidRegex))
                {
                    await ShowAlertMessage(LocalizationService.GetLocalizedString("InvalidFirstName"));
                    return false;
                }
                }

                if (Validation.EmptyTextValidation(LastNameBlockVM.Text))
                {
                    await ShowAlertMessage(LocalizationService.GetLocalizedString("LastNameRequired"));
                    return false;
                }

                if (LastNameBlockVM.IsEnabled)
                {
                    if (!Validation.IsValidName(LastNameBlockVM.Text, AppConfigModel?.LastNameValidRegex))
                {
                    await ShowAlertMessage(LocalizationService.GetLocalizedString("InvalidLastName"));
                    return false;
                }
                }

                // The second surname is optional: it is checked against its pattern only when the
                // field is visible, enabled and not empty.
                if (SecondSurnameBlockVM.IsVisible && SecondSurnameBlockVM.IsEnabled && !Validation.EmptyTextValidation(SecondSurnameBlockVM.Text))
                {
                    if (!Validation.IsValidName(SecondSurnameBlockVM.Text, AppConfigModel?.SecondSurnameValidRegex))
                    {
                        await ShowAlertMessage(LocalizationService.GetLocalizedString("InvalidSecondSurname"));
                        return false;
                    }
                }

                if (Validation.EmptyTextValidation(EmailBlockVM.Text))
                {
                    await ShowAlertMessage(LocalizationService.GetLocalizedString("Email"));
                    return false;
                }
                
                if (EmailBlockVM.IsEnabled)
                {
                    if (!Validation.IsEmailVaild(EmailBlockVM.Text, AppConfigModel?.EmailValidRegex))
                {
                    await ShowAlertMessage(LocalizationService.GetLocalizedString("EmailValid"));
                    return false;
                }
                }

                if (ReEmailBlockVM.IsVisible && Validation.EmptyTextValidation(ReEmailBlockVM.Text))
                {
                    await ShowAlertMessage(LocalizationService.GetLocalizedString("ReEmailRequiredField"));
                    return false;
                }

                if (ReEmailBlockVM.IsVisible && !Validation.EmptyTextValidation(ReEmailBlockVM.Text))
                {
                    if (EmailBlockVM.Text != ReEmailBlockVM.Text)
                    {
                        await ShowAlertMessage(LocalizationService.GetLocalizedString("EmailsNotMatch"));
                        return false;
                    }
                }

                if (Validation.EmptyTextValidation(PhoneBlockVM.Text))
                {
                    // An empty phone number is reported with the PhoneNumberValid text.
                    await ShowAlertMessage(LocalizationService.GetLocalizedString("PhoneNumberValid"));
                    return false;
                }

                // The phone format check is skipped when the configured PhoneNumberValidRegex is
                // null or empty.
                if (!string.IsNullOrEmpty(AppConfigModel?.PhoneNumberValidRegex))
                {
                    if (!Validation.IsValidMobileNumber(PhoneBlockVM.Text, AppConfigModel?.PhoneNumberValidRegex))
                {
                    await ShowAlertMessage(LocalizationService.GetLocalizedString("PhoneValidationErrorMessage"));
                    return false;
                }
                }

                // ID type, national ID, postal code, education and the employment-opportunities
                // consent are required only when AppConfigModel is loaded and the
                // jobs/nationalIdValidation feature is not blocked.
                if (AppConfigModel != null && !this.AppConfigService.IsFeatureBlocked(AppConfigModel, "jobs", "nationalIdValidation"))
                {
                    if (Validation.EmptyTextValidation(SelectedIdType))
                    {
                        await ShowAlertMessage(string.Format(LocalizationService.GetLocalizedString("PrivacyPolicyAlert"), LocalizationService.GetLocalizedString("IdType")));
                        return false;
                    }

                    if (!Validation.DniValidation(NieNifIdBlockVM.Text))
                    {
                        await ShowAlertMessage(LocalizationService.GetLocalizedString("NieNifValidation"));
                        return false;
                    }

                    if (!Validation.IsZipCodeVaild(PostalCodeBlockVM.Text, CountryCode))
                    {
                        await ShowAlertMessage(LocalizationService.GetLocalizedString("ZipCodeValid"));
                        return false;
                    }

                    if (Validation.EmptyTextValidation(SelectedDegree?.Name))
                    {
                        await ShowAlertMessage(string.Format(LocalizationService.GetLocalizedString("PrivacyPolicyAlert"), LocalizationService.GetLocalizedString("Education")));
                        return false;
                    }

                    // For CountryCode "ES", the checkbox is required only when Profile is null.
                    // For any other country it is always required. So "ES" with a loaded Profile
                    // and an unchecked box passes, while "FR" with an unchecked box gets the
                    // privacy-policy alert.
                    if ((CountryCode == "ES" && Profile == null && !IsEmploymentOpportunitiesChecked) || (CountryCode != "ES" && !IsEmploymentOpportunitiesChecked))
                    {
                        await ShowAlertMessage(string.Format(LocalizationService.GetLocalizedString("PrivacyPolicyAlert"), LocalizationService.GetLocalizedString("Privacy_policy")));
                        return false;
                    }
                }
                
                // The auto-suggest zip control is checked only when it is visible and exists. For
                // "CA", the empty-field label is PostalCodeAndPlace rather than ZipCode.
                if (IsAutoSuggestZipcodeVisible && MivarexZipcodeControlBlockVM != null)
                {
                    if (string.IsNullOrEmpty(MivarexZipcodeControlBlockVM?.ZipCode))
                    {
                        string cityOrStateName = (CountryCode == "CA") ? LocalizationService.GetLocalizedString("PostalCodeAndPlace") : LocalizationService.GetLocalizedString("ZipCode");
                        await ShowAlertMessage(LocalizationService.GetLocalizedString("PleaseEnter") + " " + cityOrStateName);
                        return false;
                    }
                    else if (CountryCode == "PL")
                    {
                        // Poland uses PLZipCodeValidation in place of the country-based
                        // IsZipCodeVaild used for all other countries.
                        if (!Validation.PLZipCodeValidation(MivarexZipcodeControlBlockVM?.ZipCode))
                        {
                            await ShowAlertMessage(LocalizationService.GetLocalizedString("ZipCodeValid"));
                            return false;
                        }
                    }
                    else if (!Validation.IsZipCodeVaild(MivarexZipcodeControlBlockVM?.ZipCode, CountryCode))
                    {
                        await ShowAlertMessage(LocalizationService.GetLocalizedString("ZipCodeValid"));
                        return false;
                    }
                }

                // Reaching this point means every rule that applied has passed.
                return true;
            }

            // Reached only when the gate above found all four contact fields empty.
            await ShowAlertMessage(LocalizationService.GetLocalizedString("MandatoryInformation"));
            return false;
        }

        /// <summary>
        /// Inline counterpart of QuickApplyFieldValidation's blocking checks. It runs every rule,
        /// never returns early, and marks each failing field's Error so that all problems show at
        /// once. The name rules use the view model's FirstNameValidRegex, LastNameValidRegex and
        /// SecondSurnameValidRegex properties rather than reading AppConfigModel directly.
        /// </summary>
        public void QuickApplyFieldValidation()
        {
            if (Validation.EmptyTextValidation(FirstNameBlockVM.Text))
            {
                // Empty fields go through DoNullValidationWithBorderChange with a "PleaseEnter" +
                // placeholder message. Fields that are filled but badly formatted get the generic
                // ValidationErrorMessage instead.
                FirstNameBlockVM.DoNullValidationWithBorderChange(LocalizationService.GetLocalizedString("PleaseEnter") + " " + FirstNameBlockVM.Placeholder);
            }
            else if (FirstNameBlockVM.IsEnabled && !Validation.IsValidName(FirstNameBlockVM.Text, FirstNameValidRegex))
            {
                FirstNameBlockVM.Error = LocalizationService.GetLocalizedString("ValidationErrorMessage");
            }

            if (Validation.EmptyTextValidation(LastNameBlockVM.Text))
            {
                LastNameBlockVM.DoNullValidationWithBorderChange(LocalizationService.GetLocalizedString("PleaseEnter") + " " + LastNameBlockVM.Placeholder);
            }
            else if (LastNameBlockVM.IsEnabled && !Validation.IsValidName(LastNameBlockVM.Text, LastNameValidRegex))
            {
                LastNameBlockVM.Error = LocalizationService.GetLocalizedString("ValidationErrorMessage");
            }

            if (SecondSurnameBlockVM.IsVisible && !Validation.EmptyTextValidation(SecondSurnameBlockVM.Text) && SecondSurnameBlockVM.IsEnabled && !Validation.IsValidName(SecondSurnameBlockVM.Text, SecondSurnameValidRegex))
            {
                SecondSurnameBlockVM.Error = LocalizationService.GetLocalizedString("ValidationErrorMessage");
            }

            if (Validation.EmptyTextValidation(EmailBlockVM.Text))
            {
                EmailBlockVM.DoNullValidationWithBorderChange(LocalizationService.GetLocalizedString("PleaseEnter") + " " + EmailBlockVM.Placeholder);
            }
            else if (EmailBlockVM.IsEnabled)
            {
                if (!Validation.IsEmailVaild(EmailBlockVM.Text, AppConfigModel?.EmailValidRegex))
                {
                    EmailBlockVM.Error = LocalizationService.GetLocalizedString("ValidationErrorMessage");
                }
            }

            // When the confirmation email is visible, an empty value is flagged first; the
            // mismatch check runs only when it has text.
            if (ReEmailBlockVM.IsVisible)
            {
                if (Validation.EmptyTextValidation(ReEmailBlockVM.Text))
                {
                    ReEmailBlockVM.DoNullValidationWithBorderChange(LocalizationService.GetLocalizedString("PleaseEnterReEmail"));
                }
                else if (EmailBlockVM.Text != ReEmailBlockVM.Text)
                {
                    ReEmailBlockVM.Error = LocalizationService.GetLocalizedString("ReEmailValidationMsg");
                }
            }
            
            if (Validation.EmptyTextValidation(PhoneBlockVM.Text))
            {
                PhoneBlockVM.DoNullValidationWithBorderChange(LocalizationService.GetLocalizedString("PleaseEnter") + " " + PhoneBlockVM.Placeholder);
            }
            else if (!string.IsNullOrEmpty(AppConfigModel?.PhoneNumberValidRegex))
            {
                if (!Validation.IsValidMobileNumber(PhoneBlockVM.Text, AppConfigModel?.PhoneNumberValidRegex))
                {
                    PhoneBlockVM.Error = LocalizationService.GetLocalizedString("PhoneValidationErrorMessage");
                }
            }

            // The zip rule runs only under the same visibility and non-null conditions that
            // ZipCodeValidation depends on.
            if (IsAutoSuggestZipcodeVisible && MivarexZipcodeControlBlockVM != null)
            {
                ZipCodeValidation();
            }

            // For Poland, the job type level picker must also have a value.
            if (CountryCode == "PL")
            {
                SelectJobTypeLevelBlockVm.DoNullValidation();
            }
        }

        /// <summary>
        /// Dereferences MivarexZipcodeControlBlockVM when setting the error, so callers must ensure
        /// it is not null; QuickApplyFieldValidation checks this first. Poland is not given its own
        /// check here.
        /// </summary>
        public void ZipCodeValidation() 
        {
            // For "CA" the field is labelled PostalCodeAndPlace, otherwise ZipCode, and the label
            // is placed in both the empty and the invalid message.
            string cityOrStateName = (CountryCode == "CA") ? LocalizationService.GetLocalizedString("PostalCodeAndPlace") : LocalizationService.GetLocalizedString("ZipCode");

            if (string.IsNullOrEmpty(MivarexZipcodeControlBlockVM?.ZipCode))
            {
                MivarexZipcodeControlBlockVM.Error = LocalizationService.GetLocalizedString("PleaseEnter") + " " + cityOrStateName;
            }
            else if (!Validation.IsZipCodeVaild(MivarexZipcodeControlBlockVM?.ZipCode, CountryCode))
            {
                MivarexZipcodeControlBlockVM.Error = string.Format(LocalizationService.GetLocalizedString("GenericValidationErrorMessage"), cityOrStateName);
            }
        }

        /// <summary>
        /// Marks each academic field that fails inline: institute, diploma, degree and both
        /// education dates. In this method a date counts as unset when it equals default or
        /// DateTime.MinValue.
        /// </summary>
        public void AcademicFieldValidation()
        {
            if (Validation.EmptyTextValidation(InstituteBlockVM.Text))
            {
                InstituteBlockVM.DoNullValidationWithBorderChange(LocalizationService.GetLocalizedString("PleaseEnter") + " " + InstituteBlockVM.Placeholder);
            }

            if (Validation.EmptyTextValidation(UgDiplomaBlockVM.Text))
            {
                UgDiplomaBlockVM.DoNullValidationWithBorderChange(LocalizationService.GetLocalizedString("PleaseEnter") + " " + UgDiplomaBlockVM.Placeholder);
            }

            if (Validation.EmptyTextValidation(SelectedDegree?.Name))
            {
                EducationDegreePickerBlockVm.Error = LocalizationService.GetLocalizedString("EducationValidationText") + Constants.Asterisk;
            }

            // The order of the dates is compared only when both are set; otherwise each unset date
            // gets its own "required" error.
            if ((EducationStartDate != default && EducationStartDate != DateTime.MinValue)
                && (EducationEndDate != default && EducationEndDate != DateTime.MinValue))
            {
                // An end date earlier than the start date, for example an end one year before the
                // start, puts an error on both date fields. Equal dates pass.
                if (EducationEndDate < EducationStartDate)
                {
                    EducationToDateBlockVm.Error = LocalizationService.GetLocalizedString("ToDateCannotBeLessThanFromDate");
                    EducationFromDateBlockVm.Error = LocalizationService.GetLocalizedString("FromDateCannotBeHigherThanToDate");
                }
            }
            else
            {
                if (EducationStartDate == default || EducationStartDate == DateTime.MinValue)
                {
                    EducationFromDateBlockVm.Error = LocalizationService.GetLocalizedString("FromValidationText") + Constants.Asterisk;
                }

                if (EducationEndDate == default || EducationEndDate == DateTime.MinValue)
                {
                    EducationToDateBlockVm.Error = LocalizationService.GetLocalizedString("ToValidationText") + Constants.Asterisk;
                }
            }
        }
        /// <summary>
        /// Blocking academic check, skipped entirely for "US" and "CA". The rules run in a fixed
        /// order (institute, diploma, degree, from date, to date, then date order), and the first
        /// failure produces the only alert.
        /// </summary>
        public async Task<bool> AcademicValiation()
        {
            if (CountryCode == "US" || CountryCode == "CA")
            {
                return true;
            }

            if (Validation.EmptyTextValidation(InstituteBlockVM.Text))
            {
                await ShowAlertMessage(string.Format(LocalizationService.GetLocalizedString("PrivacyPolicyAlert"), LocalizationService.GetLocalizedString("Institue_University")));
                return false;
            }
            if (Validation.EmptyTextValidation(UgDiplomaBlockVM.Text))
            {
                await ShowAlertMessage(string.Format(LocalizationService.GetLocalizedString("PrivacyPolicyAlert"), LocalizationService.GetLocalizedString("UG_PG_Diploma")));
                return false;
            }
            if (Validation.EmptyTextValidation(SelectedDegree?.Name))
            {
                await ShowAlertMessage(string.Format(LocalizationService.GetLocalizedString("PrivacyPolicyAlert"), LocalizationService.GetLocalizedString("Education")));
                return false;
            }
            if (EducationStartDate == default || EducationStartDate == DateTime.MinValue)
            {
                // The missing-date message is built from the AdvancedEducation, Duration and
                // From/To strings joined with spaces, then inserted into the PrivacyPolicyAlert
                // format.
                await ShowAlertMessage(string.Format(LocalizationService.GetLocalizedString("PrivacyPolicyAlert"), LocalizationService.GetLocalizedString("AdvancedEducation") + " " + LocalizationService.GetLocalizedString("Duration") + " " + LocalizationService.GetLocalizedString("From")));
                return false;
            }
            if (EducationEndDate == default || EducationEndDate == DateTime.MinValue)
            {
                await ShowAlertMessage(string.Format(LocalizationService.GetLocalizedString("PrivacyPolicyAlert"), LocalizationService.GetLocalizedString("AdvancedEducation") + " " + LocalizationService.GetLocalizedString("Duration") + " " + LocalizationService.GetLocalizedString("To")));
                return false;
            }
            // The comparison is strict, so a course that starts and ends on the same date is
            // accepted.
            if (EducationEndDate < EducationStartDate)
            {
                await ShowAlertMessage(LocalizationService.GetLocalizedString("ToDateCannotBeLessThanFromDateInJobDuration"));
                return false;
            }

            return true;
        }

        /// <summary>
        /// Inline checks for the ID type, national ID number, postal code and education list. Each
        /// failing field gets its own error, and all four are checked on every call.
        /// </summary>
        public void IdentificationTypeFieldValidation()
        {
            if (Validation.EmptyTextValidation(SelectedIdType))
            {
                NifIdTypePickerBlockVm.Error = LocalizationService.GetLocalizedString("PleaseEnter") + " " + LocalizationService.GetLocalizedString("IdType");
            }

            if (Validation.EmptyTextValidation(NieNifIdBlockVM.Text))
            {
                NieNifIdBlockVM.DoNullValidationWithBorderChange(LocalizationService.GetLocalizedString("PleaseEnter") + " " + NieNifIdBlockVM.Placeholder);
            }
            else if (!Validation.DniValidation(NieNifIdBlockVM.Text))
            {
                NieNifIdBlockVM.Error = LocalizationService.GetLocalizedString("ValidationErrorMessage");
            }

            if (Validation.EmptyTextValidation(PostalCodeBlockVM.Text))
            {
                PostalCodeBlockVM.DoNullValidationWithBorderChange(LocalizationService.GetLocalizedString("PleaseEnter") + " " + PostalCodeBlockVM.Placeholder);
            }
            else if (!Validation.IsZipCodeVaild(PostalCodeBlockVM.Text, CountryCode))
            {
                PostalCodeBlockVM.Error = LocalizationService.GetLocalizedString("ValidationErrorMessage");
            }

            // The education error is set when SelectedDegree is null or its ToString result is
            // empty.
            if (SelectedDegree == null || Validation.EmptyTextValidation(SelectedDegree.ToString()))
            {
                SpainEducationListBlockVm.Error = LocalizationService.GetLocalizedString("EducationValidationText");
            }
        }

        /// <summary>
        /// Validates whether the user has provided the required resume.
        /// </summary>
        /// <returns>
        /// True if the user adds Resume; otherwise, false.
        /// </returns>
        /// <remarks>
        /// This method is designed for country-specific validation.
        /// Resume is the only field that is considered mandatory.
        /// </remarks>
        private async Task<bool> ResumeValidation()
        {
            if (!IsResumeMandatory)
            {
                return true;
            }

            // Only ResumeDocumentName is checked; an empty name fails even if other resume fields
            // hold data.
            if (string.IsNullOrEmpty(ResumeDocumentName))
            {
                await ShowAlertMessage(string.Format(LocalizationService.GetLocalizedString("PrivacyPolicyAlert"), LocalizationService.GetLocalizedString("Resume")));
                return false;
            }

            return true;
        }

        /// <summary>
        /// Every validation alert in these methods uses the AlertMessage title, so only the body
        /// text differs between them.
        /// </summary>
        private async Task ShowAlertMessage(string message)
        {
            await ShowAlert(LocalizationService.GetLocalizedString("AlertMessage"), message);
        }
    }
}
