/*
 * Drives a refer-a-friend form made of three textbox block models (last name, email, phone) built
 * in the constructor and a contact picker block built in Prepare, whose first-name textbox holds
 * the first name. Picking a device contact through ContactCommand prefills the request and the
 * textboxes. SubmitCommand copies the textbox text into the shared ReferralRequest, runs
 * ValidateFields, posts the request through the referral service and then shows a success or
 * already-exists dialog. CloseCommand asks for confirmation before closing if any request field
 * holds text. Prepare must run before submitting or closing, because ValidateFields and both
 * commands read ContactPickerBlockVM, which is only created there.
 */
using AsyncAwaitBestPractices;
using CommunityToolkit.Mvvm.ComponentModel;
using static CalreTix.BusinessLogic.Constants;
using CalreTix.BusinessLogic.Exceptions;
using CalreTix.BusinessLogic.Helpers;
using CalreTix.BusinessLogic.Models.Onboarding;
using CalreTix.BusinessLogic.Models.Referrals;
using CalreTix.BusinessLogic.Services.Interfaces;
using CalreTix.Core.Models.Parameters;
using CalreTix.Core.Services.Interfaces;
using CalreTix.Core.ViewModels.Base;
using System.Text.RegularExpressions;
using System.Windows.Input;

namespace CalreTix.Core.ViewModels.Referrals
{
    public partial class ReferralFormViewViewModel : BaseViewModel
    {
        #region Properties
        public string Header => LocalizationService.GetLocalizedString("ReferAFriend");

        public string PhoneNumberValidRegex => AppConfigModel?.PhoneNumberValidRegex;

        /// <summary>
        /// Shared state of the form: ContactCommand and SubmitCommand write into it, and
        /// ValidateFields and CloseCommand read it. It is created once, so its values persist for
        /// as long as this view model lives.
        /// </summary>
        private ReferralRequestModel _referralRequest = new ReferralRequestModel();
        public ReferralRequestModel ReferralRequest
        {
            get => _referralRequest;
            set => SetProperty(ref _referralRequest, value);
        }

        [ObservableProperty]
        private BlockModels.MivarexTextboxBlockModel lastNameBlockVM;

        [ObservableProperty]
        private BlockModels.MivarexTextboxBlockModel emailBlockVM;

        [ObservableProperty]
        private BlockModels.MivarexTextboxBlockModel phoneBlockVM;

        private IReferelService _referelService;
        private IEssentialsService _essentialsService;

        [ObservableProperty]
        private BlockModels.ContactPickerBlockModel contactPickerBlockVM;

        private bool _isValidationFailed;
        public bool IsValidationFailed
        {
            get => _isValidationFailed;
            set => SetProperty(ref _isValidationFailed, value);
        }

        private string _phonePlaceHolder;
        public string PhonePlaceHolder
        {
            get => _phonePlaceHolder;
            set => SetProperty(ref _phonePlaceHolder, value);
        }

        readonly ISqLiteService _sqlLiteService;
        private readonly IColors _colors;
        #endregion

        #region Constructor
        /// <summary>
        /// Builds the three textbox blocks up front. The name and email patterns here are the same
        /// literals that IsValidName and IsValidEmail apply on submit. The phone block takes its
        /// pattern from configuration as it stands at construction time.
        /// </summary>
        public ReferralFormViewViewModel(IColors colors, IServiceProvider serviceProvider, IReferelService referelService,
           IEssentialsService essentialsService, ISqLiteService sqlLiteService) : base(colors, serviceProvider)
        {
            _colors = colors;

            _referelService = referelService;
            _essentialsService = essentialsService;
            _sqlLiteService = sqlLiteService;

            // A trailing asterisk in a placeholder marks a required field. The phone placeholder
            // has none because ValidateFields only checks the phone when it is non-empty.
            LastNameBlockVM = new BlockModels.MivarexTextboxBlockModel(_colors, LocalizationService, Logger)
            {
                Placeholder = LocalizationService.GetLocalizedString("LastName") + " *",
                IsSecureText = false,
                IsName = true,
                LastNameValidRegex = "^[\\p{L} \\.\\-]+$",
                ValidationMessage = string.Format(LocalizationService.GetLocalizedString("GenericValidationErrorMessage"), LocalizationService.GetLocalizedString("LastName"))
            };

            EmailBlockVM = new BlockModels.MivarexTextboxBlockModel(_colors, LocalizationService, Logger)
            {
                Placeholder = LocalizationService.GetLocalizedString("EmailAddress") + " *",
                IsSecureText = false,
                IsJobApplyEmail = true,
                EmailValidRegex = "^[a-zA-Z0-9_.+-]+@[a-zA-Z0-9-]+\\.[a-zA-Z0-9-.]+$",
                ValidationMessage = string.Format(LocalizationService.GetLocalizedString("GenericValidationErrorMessage"), LocalizationService.GetLocalizedString("EmailAddress"))
            };

            PhoneBlockVM = new BlockModels.MivarexTextboxBlockModel(_colors, LocalizationService, Logger)
            {
                Placeholder = LocalizationService.GetLocalizedString("TextPhone"),
                IsSecureText = false,
                IsMobileNumber = true,
                PhoneNumberValidRegex = AppConfigModel?.PhoneNumberValidRegex,
                SuggestionText = LocalizationService.GetLocalizedString("numberWithCountry") + "\n" + LocalizationService.GetLocalizedString("numberExample"),
                ValidationMessage = LocalizationService.GetLocalizedString("PhoneValidationErrorMessage")
            };
        }

        #endregion

        #region Methods
        /// <summary>
        /// Sets the module name after the base preparation and then builds the contact picker, so
        /// each Prepare replaces the picker and resets the validation flag.
        /// </summary>
        public override void Prepare()
        {
            base.Prepare();
            ModuleName = "Referrals";
            InitializeBlockModels();
        }

        public void InitializeBlockModels()
        {
            // The picker's select command is ContactCommand, so a chosen contact flows into
            // ReferralRequest and into the textboxes.
            ContactPickerBlockVM = new BlockModels.ContactPickerBlockModel(_colors, _essentialsService, NavigationService, LocalizationService, Logger)
            {
                SelectContactCommand = ContactCommand
            };

            // The first-name box gets the same letters, space, dot and hyphen pattern that
            // IsValidName uses.
            ContactPickerBlockVM.MivarexTextboxBlockModelFirstName.FirstNameValidRegex = "^[\\p{L} \\.\\-]+$";
            ContactPickerBlockVM.MivarexTextboxBlockModelFirstName.IsName = true;
            ContactPickerBlockVM.MivarexTextboxBlockModelFirstName.ValidationMessage = string.Format(LocalizationService.GetLocalizedString("GenericValidationErrorMessage"), LocalizationService.GetLocalizedString("FirstName"));
            var firstNameLabel = LocalizationService.GetLocalizedString("FirstName") + " *";
            ContactPickerBlockVM.MivarexTextboxBlockModelFirstName.Placeholder = firstNameLabel;

            PhonePlaceHolder = LocalizationService.GetLocalizedString("TextPhone");

            IsValidationFailed = false;
        }

        #endregion

        #region Commands

        /// <summary>
        /// Receives the picked contact as an object and casts it; a null selection does nothing.
        /// First and last names fall back to empty strings, and only the first phone number and the
        /// first email are taken. SubmitCommand later replaces Firstname with the text of the
        /// picker's first-name box.
        /// </summary>
        public Command ContactCommand => new Command((object selectedData) =>
        {
            if (selectedData != null)
            {
                var contact = (MobilePhoneContactModel)selectedData;
                ReferralRequest.Firstname = contact.GivenName ?? "";
                ReferralRequest.Lastname = contact.FamilyName ?? "";
                LastNameBlockVM.Text = ReferralRequest.Lastname;

                var hasPhone = (contact.PhonesNumberList != null &&
                                contact.PhonesNumberList.Any());

                // With a null or empty phone list, both the mobile value and the phone box are set
                // to an empty string.
                ReferralRequest.Mobile = hasPhone ? contact.PhonesNumberList[0] : string.Empty;
                PhoneBlockVM.Text = ReferralRequest.Mobile;

                // When the email list is null, the previous email stays in place; an empty list
                // clears it.
                if (contact.ContactEmailList != null)
                {
                    ReferralRequest.Email = contact.ContactEmailList.Count > 0 ? contact.ContactEmailList[0] : string.Empty;
                    EmailBlockVM.Text = ReferralRequest.Email;
                }
            }
        });
        private Command _cancelCommand;
        /// <summary>
        /// Delegates to CloseCommand, so cancelling goes through the same unsaved-text
        /// confirmation.
        /// </summary>
        public Command CancelCommand => _cancelCommand ??= new(async () =>
        {
            CloseCommand.Execute(null);
        });

        private Command _submitCommand;
        /// <summary>
        /// Runs the whole submit: it fetches the stored id, copies every textbox into
        /// ReferralRequest so that validation sees what is on screen, validates, and then posts. A
        /// failed validation ends the command with only the field errors set by ValidateFields. A
        /// false result from the post ends it with no dialog.
        /// </summary>
        public Command SubmitCommand => _submitCommand ??= new(async () =>
        {
            try
            {
                // The id is fetched before validation, so it is read from the SQLite service even
                // when the form turns out to be invalid.
                ReferralRequest.Bhid = await _sqlLiteService.GetBullhornId();
                ReferralRequest.Firstname = ContactPickerBlockVM?.MivarexTextboxBlockModelFirstName?.Text;
                ReferralRequest.Lastname = LastNameBlockVM?.Text;
                ReferralRequest.Email = EmailBlockVM?.Text;
                ReferralRequest.Mobile = PhoneBlockVM?.Text;
                if (ValidateFields())
                {
                    // IsBusy is set only around the post. It is cleared before the success popup
                    // opens, and cleared again in finally on every exit path.
                    IsBusy = true;
                    if (await _referelService.Postrefferals(ReferralRequest))
                    {
                        Dictionary<string, object> parameters = new Dictionary<string, object>();
                        parameters.Add("button_text", "Refer");
                        Analytics.LogAnalytics("referrals_add", parameters);
                        var successMsg = LocalizationService.GetLocalizedString("ReferSuccessMsg");
                        var dialogViewHeading = LocalizationService.GetLocalizedString("SuccessText");

                        var dialogParameter = new DialogViewParameterModel(null,
                                                                       TypeButton.Zero,
                                                                       dialogViewHeading,
                                                                       successMsg,
                                                                       "");
                        IsBusy = false;
                        // The popup result decides navigation. Only Ok leads on: after a
                        // one-second pause, the app navigates to a cleared stack with a reloaded
                        // ReferralHomeViewViewModel. The PopupClear carries Done as its return
                        // data, which is not Ok.
                        var returnButton = (ReturnButton)await NavigationService.ShowPopupAsync<DialogViewModel>(viewModel =>
                        {
                            viewModel.Prepare(dialogParameter);
                        }, new PopupClear() { ReturnData = ReturnButton.Done });

                        if (returnButton == ReturnButton.Ok)
                        {
                            await Task.Delay(1000);
                            await NavigationService.NavigateClearWithReload<ReferralHomeViewViewModel>();
                        }
                    }
                }
            }
            catch (CustomHttpRequestException ex)
            {
                // Only CustomHttpRequestException is caught; any other exception leaves the
                // command. Within this handler, only the USER_FOUND type shows a dialog, and that
                // dialog names the email that was submitted. Any other type ends silently after
                // clearing IsBusy.
                IsBusy = false;
                if (ex.Type == "USER_FOUND")
                {
                    var dialogParameter = new DialogViewParameterModel(null,
                                                                        TypeButton.EvenOk,
                                                                        LocalizationService.GetLocalizedString("EmailExist"),
                                                                       string.Format(LocalizationService.GetLocalizedString("AlreadyExistsMsg"), ReferralRequest?.Email!),
                                                                       "");

                    await NavigationService.ShowPopupAsync<DialogViewModel>(viewModel =>
                    {
                        viewModel.Prepare(dialogParameter);
                    }, new PopupClear() { ReturnData = ReturnButton.Ok });
                }
            }
            finally
            {
                IsBusy = false;
            }

        });

        /// <summary>
        /// Refreshes the first name from the picker's textbox, then checks first name, last name,
        /// email, mobile and comments on ReferralRequest. If any of them holds text, the user must
        /// pick Confirm before the view closes; any other popup result keeps the form open. If all
        /// are empty, the view closes at once.
        /// </summary>
        public ICommand CloseCommand => new Command(async () =>
                {
                    ReferralRequest.Firstname = ContactPickerBlockVM?.MivarexTextboxBlockModelFirstName?.Text;
                    if (!string.IsNullOrEmpty(ReferralRequest?.Firstname) ||
                        !string.IsNullOrEmpty(ReferralRequest?.Lastname) ||
                        !string.IsNullOrEmpty(ReferralRequest?.Email) ||
                        !string.IsNullOrEmpty(ReferralRequest?.Mobile) ||
                        !string.IsNullOrEmpty(ReferralRequest?.Comments))
                    {
                        var dialogParameter = new DialogViewParameterModel(null,
                                                                     TypeButton.ConfirmCancel,
                                                                     LocalizationService.GetLocalizedString("ConfirmExit"),
                                                                     LocalizationService.GetLocalizedString("NavigationBackExitConfirmation"),
                                                                     "");

                        var result = (ReturnButton)await NavigationService.ShowPopupAsync<DialogViewModel>(viewModel =>
                        {
                            viewModel.Prepare(dialogParameter);
                        }, new PopupClear() { ReturnData = ReturnButton.Ok });

                        if (result == ReturnButton.Confirm)
                        {
                            await Task.Delay(1000);
                            await NavigationService.Close(this);
                        }
                    }
                    else
                    {
                        await NavigationService.Close(this);
                    }
                });

        /// <summary>
        /// Checks every field rather than stopping at the first failure, so all errors are shown
        /// together, and returns false if any field fails. Only the picker's errors and the
        /// first-name message are reset here. The other blocks' Error values are written only when
        /// their field fails.
        /// </summary>
        public bool ValidateFields()
        {
            bool isValid = true;
            ContactPickerBlockVM.Error = string.Empty;
            ContactPickerBlockVM.MivarexTextboxBlockModelFirstName.Error = string.Empty;
            ContactPickerBlockVM.MivarexTextboxBlockModelFirstName.ValidationMessage = string.Format(LocalizationService.GetLocalizedString("GenericValidationErrorMessage"), LocalizationService.GetLocalizedString("FirstName"));

            // The first name is checked as entered, without trimming. The last name and the email
            // are trimmed before both the empty check and the pattern check.
            if (string.IsNullOrEmpty(ReferralRequest?.Firstname))
            {
                ContactPickerBlockVM.Error = LocalizationService.GetLocalizedString("PleaseEnter") + " " + LocalizationService.GetLocalizedString("FirstName");
                ContactPickerBlockVM.ValidateFields();
                isValid = false;
            }
            else if (!string.IsNullOrEmpty(ReferralRequest?.Firstname))
            {
                if (!IsValidName(ReferralRequest?.Firstname))
                {
                    ContactPickerBlockVM.Error = string.Format(LocalizationService.GetLocalizedString("GenericValidationErrorMessage"), LocalizationService.GetLocalizedString("FirstName"));
                    ContactPickerBlockVM.ValidateFields();
                    isValid = false;
                }
            }

            // A whitespace-only last name counts as empty: for example, "  " trims to "" and gets
            // the please-enter message rather than the pattern message.
            if (string.IsNullOrEmpty(ReferralRequest?.Lastname?.Trim()))
            {
                LastNameBlockVM.Error = LocalizationService.GetLocalizedString("PleaseEnter") + " " + LocalizationService.GetLocalizedString("LastName");
                LastNameBlockVM.ValidationMessage = string.Format(LocalizationService.GetLocalizedString("GenericValidationErrorMessage"), LocalizationService.GetLocalizedString("LastName"));
                isValid = false;
            }
            else if (!string.IsNullOrEmpty(ReferralRequest?.Lastname))
            {
                if (!IsValidName(ReferralRequest?.Lastname?.Trim()))
                {
                    LastNameBlockVM.Error = string.Format(LocalizationService.GetLocalizedString("GenericValidationErrorMessage"), LocalizationService.GetLocalizedString("LastName"));
                    LastNameBlockVM.ValidationMessage = string.Format(LocalizationService.GetLocalizedString("GenericValidationErrorMessage"), LocalizationService.GetLocalizedString("LastName"));
                    isValid = false;
                }
            }

            // Email follows the same split: if it is empty after trimming, it gets the
            // please-enter message; otherwise the trimmed text must match IsValidEmail's pattern.
            if (string.IsNullOrEmpty(ReferralRequest?.Email?.Trim()))
            {
                EmailBlockVM.Error = LocalizationService.GetLocalizedString("PleaseEnter") + " " + LocalizationService.GetLocalizedString("EmailAddress");
                EmailBlockVM.ValidationMessage = string.Format(LocalizationService.GetLocalizedString("GenericValidationErrorMessage"), LocalizationService.GetLocalizedString("EmailAddress"));
                isValid = false;
            }
            else if (!string.IsNullOrEmpty(ReferralRequest?.Email))
            {
                if (!IsValidEmail(ReferralRequest?.Email?.Trim()))
                {
                    EmailBlockVM.Error = string.Format(LocalizationService.GetLocalizedString("GenericValidationErrorMessage"), LocalizationService.GetLocalizedString("EmailAddress"));
                    EmailBlockVM.ValidationMessage = string.Format(LocalizationService.GetLocalizedString("GenericValidationErrorMessage"), LocalizationService.GetLocalizedString("EmailAddress"));
                    isValid = false;
                }
            }

            // The phone is optional. An empty mobile passes, and a non-empty one is checked only
            // when the configured pattern is non-null and non-empty. The check reads
            // PhoneBlockVM.Text, which SubmitCommand has just copied into ReferralRequest.Mobile,
            // so both hold the same value.
            if (!string.IsNullOrEmpty(ReferralRequest?.Mobile))
            {
                if (!string.IsNullOrEmpty(AppConfigModel?.PhoneNumberValidRegex))
                {
                    if (!Validation.IsValidMobileNumber(PhoneBlockVM.Text, AppConfigModel?.PhoneNumberValidRegex))
                    {
                        PhoneBlockVM.Error = LocalizationService.GetLocalizedString("PhoneValidationErrorMessage");
                        isValid = false;
                    }
                }
            }

            return isValid;
        }

        private bool IsValidEmail(string email)
        {
            string pattern = "^[a-zA-Z0-9_.+-]+@[a-zA-Z0-9-]+\\.[a-zA-Z0-9-.]+$";
            return Regex.IsMatch(email, pattern);
        }

        /// <summary>
        /// Accepts one or more Unicode letters, spaces, dots or hyphens and nothing else. So
        /// "Jean-Luc" matches, but "O'Neil" (apostrophe) and "Ann2" (digit) do not.
        /// </summary>
        private bool IsValidName(string name)
        {
            string pattern = "^[\\p{L} \\.\\-]+$";
            return Regex.IsMatch(name, pattern);
        }

        #endregion
    }
}
