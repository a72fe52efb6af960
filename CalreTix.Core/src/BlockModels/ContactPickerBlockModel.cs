/*
 * Wraps a first-name textbox block that has a contact-picker icon, and mirrors that textbox's text
 * and validation state. Typing in the textbox flows through MivarexTextBoxChangeCommand into the
 * inherited Text. Tapping the icon runs GetSelectedConatctCommand: ContactPickAsync asks for
 * contacts permission, the chosen contact's given name fills the textbox, and the contact, tagged
 * with PopupStepData, goes to SelectContactCommand. Errors arrive through the inherited Error
 * setter, whose ValidateFields call switches both this block's and the textbox's border colour and
 * label between the valid and error states.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CalreTix.Core.Models.Bindable;
using CalreTix.Core.Services;
using CalreTix.Core.Services.Interfaces;
using System.Threading.Tasks;
using System.Windows.Input;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Storage;
using CalreTix.BusinessLogic.Models.Onboarding;
using CalreTix.BusinessLogic.Services.Interfaces;
using CalreTix.Core.Models.Parameters;
using CalreTix.Core.Enums;
using CalreTix.Core.ViewModels;
using static CalreTix.BusinessLogic.Constants;
using System;
using Microsoft.Maui.Graphics;

namespace CalreTix.Core.BlockModels
{
    public partial class ContactPickerBlockModel : BaseBlockModel
    {
        private OnboardingStepBindableModel _popupStepData;
        private readonly IColors _colors;
        private readonly IEssentialsService _essentialsService;
        private readonly INavigationService _navigationService;
        private Color _borderColor;
        private Color _backgroundColor;
        private string _validationLabelText;
        private bool _validationLabelIsVisible;

        public OnboardingStepBindableModel PopupStepData
        {
            get => _popupStepData;
            set
            {
                SetProperty(ref _popupStepData, value);
            }
        }
        public ICommand SelectContactCommand { get; set; }

        /// <summary>
        /// The toolkit's source generator turns this field and validationMessage into the
        /// MivarexTextboxBlockModelFirstName and ValidationMessage properties with change
        /// notification, which is why the class is partial.
        /// </summary>
        [ObservableProperty]
        private MivarexTextboxBlockModel mivarexTextboxBlockModelFirstName;

        [ObservableProperty]
        private string validationMessage;

        public Color BorderColor { get => _borderColor; set { _borderColor = value; RaisePropertyChanged("BorderColor"); } }
        public Color BackgroundColor { get => _backgroundColor; set { _backgroundColor = value; RaisePropertyChanged("BackgroundColor"); } }
        public string ValidationLabelText { get => _validationLabelText; set { _validationLabelText = value; RaisePropertyChanged("ValidationLabelText"); } }
        public bool ValidationLabelIsVisible { get => _validationLabelIsVisible; set { _validationLabelIsVisible = value; RaisePropertyChanged("ValidationLabelIsVisible"); } }

        private MobilePhoneContactModel ContactDataModel { get; set; }
        /// <summary>
        /// Secure-storage key recording that the contacts permission has already been requested
        /// once.
        /// </summary>
        private readonly string contactAccess = "contactAccess";

        public ContactPickerBlockModel(IColors colors, IEssentialsService essentialsService, INavigationService navigationService, ILocalizationService localizationService, ILogger logger) : base(localizationService, logger)
        {
            _colors = colors;
            _essentialsService = essentialsService;
            _navigationService = navigationService;


            // The two command properties build a new Command on every read, so the textbox keeps
            // the instances created at this point.
            MivarexTextboxBlockModelFirstName = new MivarexTextboxBlockModel(_colors, LocalizationService, Logger)
            {
                Placeholder = LocalizationService.GetLocalizedString("txtECFirstName"),
                IsCloseIcon = false,
                IsSecureText = false,
                IsContactPickerIconVisible = true,
                GenericIconImageSource = "contact_icon_blue",
                IsGenericIconVisible = true,
                GenericIconCommand = GetSelectedConatctCommand,
                TextBoxChangeCommand = MivarexTextBoxChangeCommand,
            };
        }

        public Command MivarexTextBoxChangeCommand => new Command((text) =>
        {
            // The parameter is cast directly, so it must be a string or null. Empty text leaves
            // any current error showing; non-empty text clears it.
            string retypedText = (string)text;
            MivarexTextboxBlockModelFirstName.Text = retypedText;
            if (!string.IsNullOrEmpty(retypedText))
            {
                ValidationMessage = string.Empty;
                UpdateValidationLabelText(true);
            }
            // Setting the inherited Text last marks the block dirty when earlier text is replaced,
            // and runs UpdateProperies.
            Text = retypedText;
        });

        public Command GetSelectedConatctCommand => new Command(async () =>
        {
            ContactDataModel = await ContactPickAsync();
            // A null result, for example when permission is missing, leaves both the textbox and
            // SelectContactCommand untouched.
            if (ContactDataModel != null)
            {
                ContactDataModel.PopupData = PopupStepData;
                MivarexTextboxBlockModelFirstName.Text = ContactDataModel.GivenName;
                SelectContactCommand?.Execute(ContactDataModel);
            }
        });

        public async Task<MobilePhoneContactModel> ContactPickAsync()
        {
            var _secureStorageService = MauiServiceProvider.GetService<ISecureStorage>();
            PermissionStatus status;
            // Waits synchronously for the stored flag. A missing key converts to false, so the
            // first call requests permission and records the key. Later calls only check the
            // status and, if it is not granted, show a dialog that offers the settings page.
            if (!Convert.ToBoolean(_secureStorageService.GetAsync(contactAccess).Result))
            {
                status = await Permissions.RequestAsync<Permissions.ContactsRead>();

                await _secureStorageService.SetAsync(contactAccess, "true");
            }
            else
            {
                status = await Permissions.CheckStatusAsync<Permissions.ContactsRead>();
                if (status != PermissionStatus.Granted)
                {
                    var messageText = LocalizationService.GetLocalizedString(key: "ContactAccessNeeded");

                    DialogViewParameterModel parameter = new DialogViewParameterModel(null, TypeButton.SettingsOnly, messageText, null, "");

                    // The dialog's result is discarded and the status is not checked again, so
                    // this call still returns null below.
                    _ = (ReturnButton)await _navigationService.ShowPopupAsync<DialogViewModel>((viewModel) =>
                    {
                        viewModel.Prepare(parameter);
                    }, new PopupClear
                    {
                        ReturnData = ReturnButton.Cancel
                    });
                }
            }
            if (status != PermissionStatus.Granted)
            {
                Logger.Log($"Exit No Permission", nameof(ContactPickAsync));
                return null;
            }

            // Both flags are "true" while the contact picker is open and for a further 750 ms,
            // then they are reset; if GetSelectedMobileContact throws, they stay "true".
            await _secureStorageService.SetAsync("file_picker", "true");
            await _secureStorageService.SetAsync("file_uploaded", "true");

            var result = await _essentialsService.GetSelectedMobileContact();

            await Task.Delay(750);

            await _secureStorageService.SetAsync("file_picker", "false");
            await _secureStorageService.SetAsync("file_uploaded", "false");

            return result;
        }

        public override void UpdateProperies()
        {
            base.UpdateProperies();
        }

        public override void ValidateFields()
        {
            // Called from the Error setter, so every Error assignment re-renders this block's
            // validation state.
            base.ValidateFields();
            if (!string.IsNullOrEmpty(Error))
            {
                ValidationMessage = Error;
                UpdateValidationLabelText(false);
            }
            else
            {
                ValidationMessage = string.Empty;
                UpdateValidationLabelText(true);
            }
            
        }

        private void UpdateValidationLabelText(bool isValid)
        {
            // Colours come from the application resources. Any exception here, such as a missing
            // Application.Current or a resource that is not a Color, is logged rather than
            // rethrown.
            try
            {

                if (isValid)
                {
                    Application.Current.Resources.TryGetValue("Gray700", out var valid);
                    MivarexTextboxBlockModelFirstName.BorderColor = (Color)valid;
                    BorderColor = (Color)valid;
                    ValidationLabelText = "";
                    ValidationLabelIsVisible = false;
                }
                else
                {
                    Application.Current.Resources.TryGetValue("LightError", out var validationColor);
                    BorderColor = (Color)validationColor;
                    MivarexTextboxBlockModelFirstName.BorderColor = (Color)validationColor;
                    ValidationLabelText = ValidationMessage;
                    ValidationLabelIsVisible = true;
                }
            }
            catch (Exception ex)
            {
                Logger.LogException(ex);
            }
        }
    }
}
