/*
 * Turns one DialogViewParameterModel into a complete popup layout and reports back which control
 * ended the popup. Prepare copies the header and message texts and resets part of the visibility
 * state. A switch on the dialog type then fills in the image, sizes, colours, button labels and
 * extra labels that the view binds to. Most display properties raise change notifications, either
 * through SetProperty or through the toolkit's generated properties; a few are plain
 * auto-properties. The commands close the popup through IsClosePopup, and most first set a Clicked
 * flag for the caller to read; NavigateToSettingsCommand depends on the dialog type that Prepare
 * stored.
 */
using static CalreTix.BusinessLogic.Constants;
using CommunityToolkit.Mvvm.ComponentModel;
using CalreTix.Core.ViewModels.Base;
using CalreTix.Core.Models.Parameters;
using CalreTix.Core.Services.Interfaces;
using System.Windows.Input;
using CalreTix.Core.Enums;

namespace CalreTix.Core.ViewModels
{
    /// <summary>
    /// View model behind every pop-up dialog. Prepare picks the image, texts, colours and buttons
    /// from the dialog type, and the commands set a Clicked flag and close the popup so the caller
    /// can read which button ended the dialog.
    /// </summary>
    public partial class DialogViewModel : BaseViewModel<DialogViewParameterModel, ReturnButton>
    {

        /// <summary>
        /// Computed on every read from LocalizationService, with no backing field and no change
        /// notification, so a bound view only sees a new value when it reads the property again. It
        /// uses the same key that the FeedbackSubmitted case puts on the primary button.
        /// </summary>
        public string SubmitMoreFeedbackButtonName
        {
            get { return LocalizationService.GetLocalizedString("SubmitMoreFeedback"); }
        }

        /// <summary>
        /// Same pattern as SubmitMoreFeedbackButtonName: a fresh localized lookup on each read,
        /// with nothing cached.
        /// </summary>
        public string LoginSignupLinkText
        {
            get { return LocalizationService.GetLocalizedString("LoginSignupLinkText"); }
        }

        /// <summary>
        /// Looked up on each read like the texts above; Prepare never changes which key is used.
        /// </summary>
        public string LoginSignupLinkDescription
        {
            get { return LocalizationService.GetLocalizedString("LoginSignupLinkDescription"); }
        }

        /// <summary>
        /// The key keeps the same lower-case "a" as the property name, so a search for either
        /// spelling finds both.
        /// </summary>
        public string ViewappliedJobsText
        {
            get { return LocalizationService.GetLocalizedString("ViewappliedJobs"); }
        }

        /// <summary>
        /// Looked up on each read; no change notification is raised when the app language changes.
        /// </summary>
        public string AppSettingsLinkText
        {
            get { return LocalizationService.GetLocalizedString("AppsettingsLink"); }
        }

        /// <summary>
        /// The toolkit's source generator turns each [ObservableProperty] field into a public
        /// property with a capitalised name, so showSubmitButton becomes ShowSubmitButton, and that
        /// property raises change notifications. Prepare and the commands assign the generated
        /// properties, not the fields, which is what makes bound views update.
        /// </summary>
        [ObservableProperty]
        public bool showSubmitButton;
        [ObservableProperty]
        public bool showSecondaryButton;
        /// <summary>
        /// Set only by SubmitMoreCommand and never cleared in this class, so on a reused instance
        /// it is still true from an earlier dialog unless the caller resets it.
        /// </summary>
        [ObservableProperty]
        public bool isSubmitClicked;
        /// <summary>
        /// Set only by CloseBtnCommand; like the other Clicked flags, Prepare does not reset it.
        /// </summary>
        [ObservableProperty]
        public bool isCloseButtonClicked;
        /// <summary>
        /// Plain auto-properties: assigning them raises no change notification, so a bound view
        /// picks up their values only when it reads them. Prepare resets the first three on every
        /// call.
        /// </summary>
        public bool ShowSubmitFeedBackButton { get; set; }
        public bool ShowSubmitPayrollButton { get; set; }
        public bool ShowDeleteConfirm { get; set; }
        public bool ShowDeleteSuccess { get; set; }

        /// <summary>
        /// Set by NavigateToLoginViewCommand before it closes the popup, so the caller can tell a
        /// login-link tap apart from a button press.
        /// </summary>
        [ObservableProperty]
        public bool isLoginViewCommandClicked;
        /// <summary>
        /// Counterpart of IsLoginViewCommandClicked, set only by NavigateToSavedJobsCommand.
        /// </summary>
        [ObservableProperty]
        public bool isSavedJobsCommandClicked;
        /// <summary>
        /// Dialog type of the last Prepare call; NavigateToSettingsCommand reads it to decide
        /// whether to act.
        /// </summary>
        public TypeButton _typeButton;
        /// <summary>
        /// Starts true, but Prepare recomputes it from HeaderText on every call before any case
        /// overrides it.
        /// </summary>
        private bool _isHeaderVisible = true;
        public bool IsHeaderVisible
        {
            get => _isHeaderVisible;
            private set => SetProperty(ref _isHeaderVisible, value);
        }

        /// <summary>
        /// The setter is private, so only Prepare changes it, and only the OnboardingExpirySuccess
        /// case writes it.
        /// </summary>
        private bool _isOnboardingSuccess;
        public bool IsOnboardingSuccess
        {
            get => _isOnboardingSuccess;
            private set => SetProperty(ref _isOnboardingSuccess, value);
        }

        /// <summary>
        /// Holds parameter.HeaderText as passed. The ExpenseSaved and DeleteAllNotificationConfirm
        /// cases compare it with localized strings to choose their layout, and ConfirmationPopUp
        /// checks it for emptiness.
        /// </summary>
        private string _headerDetails;
        public string HeaderDetails
        {
            get => _headerDetails;
            private set => SetProperty(ref _headerDetails, value);
        }

        /// <summary>
        /// Starts as parameter.LabelMessage. In the DeleteConfirm case with a detailed message and
        /// a placeholder, it is cut down to the text before the first "{0}".
        /// </summary>
        private string _messageDetails;
        public string MessageDetails
        {
            get => _messageDetails;
            private set => SetProperty(ref _messageDetails, value);
        }

        /// <summary>
        /// Only the DeleteConfirm split writes this, and Prepare never clears it, so other dialogs
        /// leave whatever an earlier split stored.
        /// </summary>
        private string _messageDetailsSecondHalf;
        public string MessageDetailsSecondHalf
        {
            get => _messageDetailsSecondHalf;
            private set => SetProperty(ref _messageDetailsSecondHalf, value);
        }

        /// <summary>
        /// Written only by OnboardingExpirySuccess, as one sentence with the fixed portal address
        /// placed between two localized warnings.
        /// </summary>
        private string _onbSuccessMessageDetails;
        public string OnbSuccessMessageDetails
        {
            get => _onbSuccessMessageDetails;
            private set => SetProperty(ref _onbSuccessMessageDetails, value);
        }

        /// <summary>
        /// Holds parameter.DetailedMessage. DeleteConfirm treats a non-empty value as the signal to
        /// switch to the document delete layout.
        /// </summary>
        private string _messageDetailsFull;
        public string MessageDetailsFull
        {
            get => _messageDetailsFull;
            private set => SetProperty(ref _messageDetailsFull, value);
        }

        /// <summary>
        /// Image name string. Prepare sets jobsuccess first, and every case except DeleteSuccess
        /// then sets its own name.
        /// </summary>
        private string _imageSource;
        public string ImageSource
        {
            get => _imageSource;
            private set => SetProperty(ref _imageSource, value);
        }

        /// <summary>
        /// Height and width are set as pairs: 164 by 169 for jobsuccess, 148 by 153 for
        /// feedback_success, 90 by 90 for expense_save, 72 by 72 for question, and 64 by 64 for the
        /// remaining icons.
        /// </summary>
        private int _imageHeight;
        public int ImageHeight
        {
            get => _imageHeight;
            private set => SetProperty(ref _imageHeight, value);
        }

        /// <summary>
        /// Always assigned in the same case as ImageHeight, so the pair never mixes sizes from two
        /// dialog types.
        /// </summary>
        private int _imageWidth;
        public int ImageWidth
        {
            get => _imageWidth;
            private set => SetProperty(ref _imageWidth, value);
        }

        /// <summary>
        /// Thickness takes left, top, right and bottom. The cases use (0,-16,0,0) to raise the
        /// header, (0,0,0,0) for no offset, and (0,0,0,16) for a gap below the header.
        /// </summary>
        private Thickness _headerTextMargin;
        public Thickness HeaderTextMargin
        {
            get => _headerTextMargin;
            private set => SetProperty(ref _headerTextMargin, value);
        }

        /// <summary>
        /// Font size of the message text: 16 or 18, depending on the dialog type.
        /// </summary>
        private int _messageDetailsSize;
        public int MessageDetailsSize
        {
            get => _messageDetailsSize;
            private set => SetProperty(ref _messageDetailsSize, value);
        }

        private Color _messageDetailsTextColor;
        /// <summary>
        /// Backing field name differs from the property name; both hold the message text colour.
        /// </summary>
        public Color MessageDetailsSizeTextColor
        {
            get => _messageDetailsTextColor;
            private set => SetProperty(ref _messageDetailsTextColor, value);
        }

        /// <summary>
        /// Most cases take this from _colors. The storage, contact, camera and exit-app cases read
        /// it from the application resources instead.
        /// </summary>
        private Color _headerTextColor;
        public Color HeaderTextColor
        {
            get => _headerTextColor;
            private set => SetProperty(ref _headerTextColor, value);
        }

        /// <summary>
        /// Used together with OnbSuccessMessageTextColor only by OnboardingExpirySuccess, which
        /// sets the size to 14.
        /// </summary>
        private int _onbSuccessMessageSize;
        public int OnbSuccessMessageSize
        {
            get => _onbSuccessMessageSize;
            private set => SetProperty(ref _onbSuccessMessageSize, value);
        }

        /// <summary>
        /// Prepare sets 24 before the switch. NotificationPermission is the only case that sets a
        /// different size, 22.
        /// </summary>
        private int _headerTextSize;
        public int HeaderTextSize
        {
            get => _headerTextSize;
            private set => SetProperty(ref _headerTextSize, value);
        }

        private Color _onbSuccessMessageTextColor;
        public Color OnbSuccessMessageTextColor
        {
            get => _onbSuccessMessageTextColor;
            private set => SetProperty(ref _onbSuccessMessageTextColor, value);
        }

        /// <summary>
        /// Every case that sets ShowSubmitButton to true also sets this label, and no other case
        /// touches it.
        /// </summary>
        private string _primaryButtonName;
        public string PrimaryButtonName
        {
            get => _primaryButtonName;
            private set => SetProperty(ref _primaryButtonName, value);
        }

        /// <summary>
        /// Label of the second button. Every case except DeleteSuccess and GuestUserSubmissionError
        /// sets it, to Close, Cancel or GoBack.
        /// </summary>
        private string _secondaryButtonName;
        public string SecondaryButtonName
        {
            get => _secondaryButtonName;
            private set => SetProperty(ref _secondaryButtonName, value);
        }

        /// <summary>
        /// Cases that give the border Colors.Transparent show no visible border. All other cases
        /// give the border the same colour as this text.
        /// </summary>
        private Color _secondaryButtonTextColor;
        public Color SecondaryButtonTextColor
        {
            get => _secondaryButtonTextColor;
            private set => SetProperty(ref _secondaryButtonTextColor, value);
        }

        private Color _secondaryButtonBorderColor;
        public Color SecondaryButtonBorderColor
        {
            get => _secondaryButtonBorderColor;
            private set => SetProperty(ref _secondaryButtonBorderColor, value);
        }

        /// <summary>
        /// Set alongside PrimaryButtonName: PrimaryOrange for neutral actions, LightError for
        /// delete and logout. InformationConfirmation also sets it while its primary button is
        /// hidden.
        /// </summary>
        private Color _primaryButtonBackColor;
        public Color PrimaryButtonBackColor
        {
            get => _primaryButtonBackColor;
            private set => SetProperty(ref _primaryButtonBackColor, value);
        }

        /// <summary>
        /// Starts true, so a fresh instance shows the plain message label. Only DeleteConfirm with
        /// a detailed message and the four permission cases write it, and they always write false.
        /// </summary>
        private bool _isMessageVisible=true;
        public bool IsMessageVisible
        {
            get => _isMessageVisible;
            private set => SetProperty(ref _isMessageVisible, value);
        }

        /// <summary>
        /// Driven only by parameter.LinkType in Prepare, never by the dialog type.
        /// </summary>
        private bool _isLoginLinkVisible;
        public bool IsLoginLinkVisible
        {
            get => _isLoginLinkVisible;
            private set => SetProperty(ref _isLoginLinkVisible, value);
        }
        /// <summary>
        /// This and PermissionText2 hold the localized first and second permission texts. Only the
        /// four permission cases write them, and those cases also turn on IsPermissionLabelVisible.
        /// </summary>
        private string _permissionText;
        public string PermissionText
        {
            get => _permissionText;
            private set => SetProperty(ref _permissionText, value);
        }


        private string _permissionText2;
        public string PermissionText2
        {
            get => _permissionText2;
            private set => SetProperty(ref _permissionText2, value);
        }


        /// <summary>
        /// Set to true by the four permission cases. Nothing in this class sets it back to false.
        /// </summary>
        private bool _isPermissionLabelVisible;
        public bool IsPermissionLabelVisible
        {
            get => _isPermissionLabelVisible;
            private set => SetProperty(ref _isPermissionLabelVisible, value);
        }
        /// <summary>
        /// True only when LinkType is ViewAppliedJob. Prepare hides it first on every call.
        /// </summary>
        private bool _isViewJobsLinkVisible;
        public bool IsViewJobsLinkVisible
        {
            get => _isViewJobsLinkVisible;
            private set => SetProperty(ref _isViewJobsLinkVisible, value);
        }

        public string OnboardingLinkMessage { get; set; }
        public string AddressChangeMessage { get; set; }
        /// <summary>
        /// Plain auto-properties with no change notification. Prepare resets both flags on every
        /// call; OnboardingExpirySuccess raises the first and AddressChangeSuccess the second.
        /// </summary>
        public bool IsOnboardingLinkMessageVisible { get; set; }
        public bool IsAddressChangeDone { get; set; }
        /// <summary>
        /// True only while DeleteConfirm shows a detailed message; Prepare clears it on every call.
        /// </summary>
        private bool _isDocumentDeleteMessageVisible;
        public bool IsDocumentDeleteMessageVisible
        {
            get => _isDocumentDeleteMessageVisible;
            private set => SetProperty(ref _isDocumentDeleteMessageVisible, value);
        }

        private readonly LoginViewModel _loginViewModel;
        /// <summary>
        /// Each command is created on the first read of its property and cached in this field
        /// through ??, so every binding gets the same instance.
        /// </summary>
        private ICommand? _uploadMoreCommand;
        /// <summary>
        /// Closes the popup without setting any Clicked flag, so the caller sees no recorded button
        /// for this close.
        /// </summary>
        public ICommand UploadMoreCommand => _uploadMoreCommand ?? (_uploadMoreCommand = new Command(() =>
        {
            IsClosePopup = true; // Terminate all popups In that scenario when user click upload more button and we are in unauthorized file screen.
        }));

        private ICommand? _closebtnCommand;
        /// <summary>
        /// Records the close button so the caller can tell it apart from a dismissal that sets no
        /// flag.
        /// </summary>
        public ICommand CloseBtnCommand => _closebtnCommand ?? (_closebtnCommand = new Command(() =>
        {
            IsCloseButtonClicked = true;
            IsClosePopup = true;

        }));

        /// <summary>
        /// Kept here as well as passed to the base class, because Prepare reads its colour values
        /// directly in almost every case.
        /// </summary>
        private readonly IColors _colors;
        /// <summary>
        /// Used only for GetAppTheme, to choose between the light and dark image variants.
        /// </summary>
        private readonly IThemes _themes;

        /// <summary>
        /// All dependencies come in through the constructor, and colors and serviceProvider are
        /// also passed on to the base view model.
        /// </summary>
        public DialogViewModel(IColors colors, IThemes themes
            , LoginViewModel loginViewModel, IServiceProvider serviceProvider) : base(colors, serviceProvider)
        {
            _colors = colors;
            _themes = themes;
            _loginViewModel = loginViewModel;

            // Set in the constructor so deep-link prompts never show over a dialog.
            IsAovidDeeplinking = true; // Do not show popup to add deeplinking
        }
        #region command
        private ICommand? _submitMoreCommand;
        /// <summary>
        /// Records the primary button before closing, so the flag is set by the time the caller
        /// reacts to the close.
        /// </summary>
        public ICommand SubmitMoreCommand => _submitMoreCommand ?? (_submitMoreCommand = new Command(() =>
        {

            IsSubmitClicked = true;
            IsClosePopup = true;
        }));

        /// <summary>
        /// Typed as Command rather than ICommand, unlike the UploadMore, CloseBtn and SubmitMore
        /// commands.
        /// </summary>
        private Command? _navigateToLoginViewCommand;
        /// <summary>
        /// The lambda is async but contains no await, so both assignments run synchronously.
        /// </summary>
        public Command NavigateToLoginViewCommand => _navigateToLoginViewCommand ?? (_navigateToLoginViewCommand = new Command(async () =>
        {
            IsLoginViewCommandClicked = true;
            IsClosePopup = true;
        }));

        private Command? _navigateToSavedJobsCommand;
        /// <summary>
        /// Records that the saved-jobs link ended the dialog, then closes it. The async lambda has
        /// no await, so it runs synchronously, the same as NavigateToLoginViewCommand.
        /// </summary>
        public Command NavigateToSavedJobsCommand => _navigateToSavedJobsCommand ?? (_navigateToSavedJobsCommand = new Command(async () =>
        {
            IsSavedJobsCommandClicked = true;
            IsClosePopup = true;
        }));

        private ICommand? _navigateToSettingsCommand;
        /// <summary>
        /// Only the four permission dialog types open system settings. For any other type the
        /// command does nothing and the popup stays open.
        /// </summary>
        public ICommand NavigateToSettingsCommand => _navigateToSettingsCommand ?? (_navigateToSettingsCommand = new Command(() =>
        {            
            // Checks the value stored by the most recent Prepare call. NotificationPermission is
            // not in this list, so its dialog cannot open settings through this command.
            if(_typeButton == TypeButton.StoragePermission ||
                _typeButton == TypeButton.ContactPermission ||
                _typeButton == TypeButton.CameraPermission ||
                _typeButton == TypeButton.LocationPermission)
            {
                // The popup is flagged to close before the settings screen opens.
                IsClosePopup = true;
                // Opens the platform settings page for this app through .NET MAUI's AppInfo.
                AppInfo.Current.ShowSettingsUI();
            }
        }));
        #endregion
        /// <summary>
        /// Called once per dialog with the parameter model; the ParameterTypeButton decides the
        /// layout and is also kept in _typeButton so NavigateToSettingsCommand can check it later.
        /// </summary>
        public override void Prepare(DialogViewParameterModel parameter)
        {
            //Ensuring all labels are reset before setting values according to whether success is displayed
            _typeButton = parameter.ParameterTypeButton;
            // Only some properties are reset here. IsMessageVisible, IsPermissionLabelVisible,
            // IsOnboardingSuccess, ShowDeleteSuccess, HeaderTextMargin, PrimaryButtonName,
            // PrimaryButtonBackColor and the image size are set only by the cases that need them,
            // so when the same instance is reused they keep whatever the previous dialog type
            // left.
            ShowDeleteConfirm = false;
            // Cleared first so that cases which never mention it, such as InformationShow and
            // DeleteSuccess, show no primary button.
            ShowSubmitButton = false;
            // The secondary button is shown by default; only GuestUserSubmissionError hides it.
            ShowSecondaryButton = true;
            // Reset on every call. Only OnboardingExpirySuccess raises the first, and only
            // AddressChangeSuccess raises the second.
            IsOnboardingLinkMessageVisible = false;
            IsAddressChangeDone = false;
            // The three texts are copied as given, and null or empty values pass here.
            // DeleteConfirm later calls Contains on MessageDetails, so LabelMessage must not be
            // null whenever DetailedMessage is non-empty.
            HeaderDetails = parameter.HeaderText;
            MessageDetails = parameter.LabelMessage;
            MessageDetailsFull = parameter.DetailedMessage;
            ShowSubmitFeedBackButton = false;
            ShowSubmitPayrollButton = false;
            // Default header size; cases that need another size, such as NotificationPermission
            // with 22, override it after this.
            HeaderTextSize = 24;
            //Set Header with Content and Message with Content
            IsHeaderVisible = !string.IsNullOrEmpty(HeaderDetails) ? true : false;
            IsDocumentDeleteMessageVisible = false;

            // Both links start hidden, and at most one is turned on, chosen by LinkType; any other
            // link type leaves both hidden.
            IsLoginLinkVisible = false;
            // Both links are reset here, because Prepare does not clear them anywhere else.
            IsViewJobsLinkVisible = false;
            if (parameter.LinkType == NavigationLink.LoginPage)
            {
                IsLoginLinkVisible = true;
            }
            else if(parameter.LinkType == NavigationLink.ViewAppliedJob)
            {
                IsViewJobsLinkVisible = true;

            }

            //Set Image default
            ImageSource = "jobsuccess";

            //Perform Modifications as required
            switch (parameter.ParameterTypeButton)
            {
                // Success layout with both buttons: UploadMore in orange, plus GoBack as
                // borderless navy text, under the large jobsuccess image.
                case TypeButton.UploadMore:
                    {
                        ShowSubmitButton = true;
                        ImageSource = "jobsuccess";
                        ImageHeight = 164;
                        ImageWidth = 169;
                        HeaderTextColor = _colors.ApprovedCell;
                        // A negative top margin pulls the header 16 units up towards the large
                        // success image.
                        HeaderTextMargin = new Thickness(0, -16, 0, 0);//To remove unnecessary awkward extra space
                        PrimaryButtonName = LocalizationService.GetLocalizedString("UploadMore");
                        SecondaryButtonName = LocalizationService.GetLocalizedString("GoBack");
                        PrimaryButtonBackColor = _colors.PrimaryOrange;
                        MessageDetailsSize = 16;
                        MessageDetailsSizeTextColor = _colors.DarkGrey75P;
                        SecondaryButtonTextColor = _colors.NavyBlueGradientStart;
                        SecondaryButtonBorderColor = Colors.Transparent;
                    }
                    break;
                case TypeButton.DeleteConfirm:
                    {
                        // Delete, warning, information and expense images come in a light and a
                        // dark variant picked from the current app theme when Prepare runs; the
                        // dialog does not switch if the theme changes while it is open.
                        ImageSource = _themes.GetAppTheme() == AppTheme.Dark ? "delete_round_icon_dark" : "delete_round_icon";
                        ShowSubmitButton = true;
                        // With a detailed message the short message label is swapped for the
                        // document delete layout. Without one, MessageDetails is shown whole and
                        // not split.
                        if (!string.IsNullOrEmpty(MessageDetailsFull))
                        {
                            IsDocumentDeleteMessageVisible = true;
                            IsMessageVisible = false;
                            // Splits the message around its first "{0}" placeholder so the view
                            // can place other content between the two halves. For "Delete {0}
                            // now?" the placeholder is at index 7, so MessageDetails becomes
                            // "Delete " and MessageDetailsSecondHalf becomes " now?"; the 3 skips
                            // the placeholder's three characters.
                            if (MessageDetails.Contains("{0}"))
                            {
                                // Only the first placeholder is used for the split. For "{0} and
                                // {0}", index is 0, so the second half becomes " and {0}" with its
                                // placeholder kept as literal text.
                                int index = MessageDetails.IndexOf("{0}");
                                // The second half has to be taken before MessageDetails is cut,
                                // because both substrings are read from the full message.
                                MessageDetailsSecondHalf = MessageDetails.Substring(index + 3);
                                // When the message starts with the placeholder, index is 0 and
                                // this leaves MessageDetails empty.
                                MessageDetails = MessageDetails.Substring(0, index);
                            }
                        }
                        // Red header and red Delete button, with a borderless Cancel as the
                        // secondary button.
                        HeaderTextColor = _colors.LightError;
                        PrimaryButtonName = LocalizationService.GetLocalizedString("Delete");
                        SecondaryButtonName = LocalizationService.GetLocalizedString("Cancel");
                        ImageHeight = 64;
                        ImageWidth = 64;
                        MessageDetailsSize = 18;
                        MessageDetailsSizeTextColor = _colors.DarkGrey75P;
                        SecondaryButtonTextColor = _colors.NavyBlueGradientStart;
                        SecondaryButtonBorderColor = Colors.Transparent;
                        PrimaryButtonBackColor = _colors.LightError;
                    }
                    break;
                // Same values as DeleteConfirm without the message split, except that the primary
                // label depends on the header text.
                case TypeButton.DeleteAllNotificationConfirm:
                    {
                        ImageSource = _themes.GetAppTheme() == AppTheme.Dark ? "delete_round_icon_dark" : "delete_round_icon";
                        ShowSubmitButton = true;
                        // The header text is matched against the localized string in the current
                        // language, so the wider button label is used only when the caller passed
                        // exactly that localized header.
                        if (HeaderDetails == LocalizationService.GetLocalizedString("NotificationsDeleteAll"))
                            PrimaryButtonName = LocalizationService.GetLocalizedString("NotificationDeleteAll");
                        else
                            PrimaryButtonName = LocalizationService.GetLocalizedString("Delete");

                        SecondaryButtonName = LocalizationService.GetLocalizedString("Cancel");
                        ImageHeight = 64;
                        ImageWidth = 64;
                        HeaderTextColor = _colors.LightError;
                        MessageDetailsSize = 18;
                        MessageDetailsSizeTextColor = _colors.DarkGrey75P;
                        SecondaryButtonTextColor = _colors.NavyBlueGradientStart;
                        SecondaryButtonBorderColor = Colors.Transparent;
                        PrimaryButtonBackColor = _colors.LightError;
                    }
                    break;
                // Same as DeleteAllNotificationConfirm with a fixed Delete label, but
                // HeaderTextColor is not set, so the header keeps the colour from the previous
                // dialog.
                case TypeButton.DeleteNotificationConfirm:
                    {
                        ImageSource = _themes.GetAppTheme() == AppTheme.Dark ? "delete_round_icon_dark" : "delete_round_icon";
                        ShowSubmitButton = true;
                        PrimaryButtonName = LocalizationService.GetLocalizedString("Delete");
                        SecondaryButtonName = LocalizationService.GetLocalizedString("Cancel");
                        ImageHeight = 64;
                        ImageWidth = 64;
                        MessageDetailsSize = 18;
                        MessageDetailsSizeTextColor = _colors.DarkGrey75P;
                        SecondaryButtonTextColor = _colors.NavyBlueGradientStart;
                        SecondaryButtonBorderColor = Colors.Transparent;
                        PrimaryButtonBackColor = _colors.LightError;
                    }
                    break;
                case TypeButton.DeleteSuccess:
                    {
                        // Only raises the flag; every other property keeps the defaults above or
                        // the values from earlier dialogs.
                        ShowDeleteSuccess = true;
                    }
                    break;
                // Close-only success layout: the primary button is hidden, and the secondary Close
                // button gets a navy border.
                case TypeButton.OnboardingSuccess:
                    {
                        ShowSubmitButton = false;
                        ImageSource = "jobsuccess";
                        ImageHeight = 164;
                        ImageWidth = 169;
                        HeaderTextSize = 24;
                        HeaderTextColor = _colors.ApprovedCell;
                        HeaderTextMargin = new Thickness(0, -16, 0, 0);//To remove unnecessary awkward extra space
                        SecondaryButtonName = LocalizationService.GetLocalizedString("Close");
                        MessageDetailsSize = 16;
                        MessageDetailsSizeTextColor = _colors.DarkGrey;
                        SecondaryButtonTextColor = _colors.NavyBlueGradientStart;
                        SecondaryButtonBorderColor = _colors.NavyBlueGradientStart;
                    }
                    break;
                // Like OnboardingSuccess, but with a navy header, no margin or header-size change,
                // and the extra onboarding message below the main text.
                case TypeButton.OnboardingExpirySuccess:
                    {
                        ShowSubmitButton = false;
                        // Sets IsOnboardingSuccess; no case ever clears it, so it stays true on
                        // this instance after this dialog is shown once.
                        IsOnboardingSuccess = true;
                        IsOnboardingLinkMessageVisible = true;
                        ImageSource = "jobsuccess";
                        ImageHeight = 164;
                        ImageWidth = 169;
                        SecondaryButtonName = LocalizationService.GetLocalizedString("Close");
                        MessageDetailsSize = 16;
                        HeaderTextColor = _colors.NavyBlueGradientStart;
                        MessageDetailsSizeTextColor = _colors.DarkGrey;
                        SecondaryButtonTextColor = _colors.NavyBlueGradientStart;
                        SecondaryButtonBorderColor = _colors.NavyBlueGradientStart;
                        OnbSuccessMessageSize = 14;
                        OnbSuccessMessageTextColor = _colors.DarkGrey;
                        // Fixed address placed inside the message; unlike the surrounding text, it
                        // is not localized.
                        string portalURL = "https://www.careers-portal.example";
                        // Builds one sentence: the first warning text, a space and the portal
                        // address, a space, then the second warning text.
                        OnbSuccessMessageDetails = string.Format("{0}{1}{2}{3}", LocalizationService.GetLocalizedString("OnboardingSubmissionDocumentsWarning1"), " " + portalURL, " ", LocalizationService.GetLocalizedString("OnboardingSubmissionDocumentsWarning2"));
                    }
                    break;
                // The only case that sets ShowSubmitFeedBackButton, which Prepare resets on every
                // call. Its primary label uses the same key as SubmitMoreFeedbackButtonName.
                case TypeButton.FeedbackSubmitted:
                    {
                        ShowSubmitButton = true;
                        ShowSubmitFeedBackButton = true;
                        ImageSource = "feedback_success";
                        PrimaryButtonName = LocalizationService.GetLocalizedString("SubmitMoreFeedback");
                        SecondaryButtonName = LocalizationService.GetLocalizedString("GoBack");
                        ImageHeight = 148;
                        ImageWidth = 153;
                        HeaderTextMargin = new Thickness(0, -16, 0, 0);//To remove unnecessary awkward extra space
                        MessageDetailsSize = 18;
                        HeaderTextSize = 24;
                        HeaderTextColor = _colors.ApprovedCell;
                        MessageDetailsSizeTextColor = _colors.DarkGrey75P;
                        SecondaryButtonTextColor = _colors.NavyBlueGradientStart;
                        SecondaryButtonBorderColor = Colors.Transparent;
                        PrimaryButtonBackColor = _colors.PrimaryOrange;
                    }
                    break;
                // Same values as OnboardingSuccess except for the header margin.
                case TypeButton.ActionTakenSuccess:
                    {
                        ShowSubmitButton = false;
                        ImageSource = "jobsuccess";
                        ImageHeight = 164;
                        ImageWidth = 169;
                        HeaderTextSize = 24;
                        HeaderTextColor = _colors.ApprovedCell;
                        // Zero margin here, unlike the -16 used by the other success layouts.
                        HeaderTextMargin = new Thickness(0, 0, 0, 0);//To remove unnecessary awkward extra space
                        SecondaryButtonName = LocalizationService.GetLocalizedString("Close");
                        MessageDetailsSize = 16;
                        MessageDetailsSizeTextColor = _colors.DarkGrey;
                        SecondaryButtonTextColor = _colors.NavyBlueGradientStart;
                        SecondaryButtonBorderColor = _colors.NavyBlueGradientStart;
                    }
                    break;
                // Close-only success layout that also raises IsAddressChangeDone for the view.
                case TypeButton.AddressChangeSuccess:
                    {
                        IsAddressChangeDone = true;
                        ShowSubmitButton = false;
                        ImageSource = "jobsuccess";
                        ImageHeight = 164;
                        ImageWidth = 169;
                        SecondaryButtonName = LocalizationService.GetLocalizedString("Close");
                        HeaderTextColor = _colors.NavyBlueGradientStart;
                        SecondaryButtonTextColor = _colors.NavyBlueGradientStart;
                        SecondaryButtonBorderColor = _colors.NavyBlueGradientStart;
                        HeaderTextSize = 24;
                        HeaderTextMargin = new Thickness(0, -16, 0, 0);//To remove unnecessary awkward extra space
                        MessageDetailsSize = 16;
                        MessageDetailsSizeTextColor = _colors.DarkGrey;
                    }
                    break;
                // Warning layout with Exit and Cancel. It differs from Disclaimer only in the
                // message size: 16 here, 18 there.
                case TypeButton.CancelPopUp:
                    {
                        ImageSource = _themes.GetAppTheme() == AppTheme.Dark ? "warning_dark" : "warning";
                        ShowSubmitButton = true;
                        ImageHeight = 64;
                        HeaderTextColor = _colors.LightError;
                        ImageWidth = 64;
                        PrimaryButtonName = LocalizationService.GetLocalizedString("Exit");
                        SecondaryButtonName = LocalizationService.GetLocalizedString("Cancel");
                        PrimaryButtonBackColor = _colors.PrimaryOrange;
                        MessageDetailsSize = 16;
                        MessageDetailsSizeTextColor = _colors.DarkGrey75P;
                        SecondaryButtonTextColor = _colors.NavyBlueGradientStart;
                        SecondaryButtonBorderColor = Colors.Transparent;
                    }
                    break;
                // Same as CancelPopUp apart from the message size of 18.
                case TypeButton.Disclaimer:
                    {
                        ImageSource = _themes.GetAppTheme() == AppTheme.Dark ? "warning_dark" : "warning";
                        ShowSubmitButton = true;
                        ImageHeight = 64;
                        HeaderTextColor = _colors.LightError;
                        ImageWidth = 64;
                        PrimaryButtonName = LocalizationService.GetLocalizedString("Exit");
                        SecondaryButtonName = LocalizationService.GetLocalizedString("Cancel");
                        PrimaryButtonBackColor = _colors.PrimaryOrange;
                        MessageDetailsSize = 18;
                        MessageDetailsSizeTextColor = _colors.DarkGrey75P;
                        SecondaryButtonTextColor = _colors.NavyBlueGradientStart;
                        SecondaryButtonBorderColor = Colors.Transparent;
                    }
                    break;
                // Close-only warning with an orange bordered Close button. HeaderTextColor is not
                // set, so it carries over from the previous dialog.
                case TypeButton.ErrorPopUpQuestion:
                    {
                        ImageSource = _themes.GetAppTheme() == AppTheme.Dark ? "warning_dark" : "warning";
                        ShowSubmitButton = false;
                        ImageHeight = 64;
                        ImageWidth = 64;
                        SecondaryButtonName = LocalizationService.GetLocalizedString("Close");
                        MessageDetailsSize = 18;
                        MessageDetailsSizeTextColor = _colors.DarkGrey75P;
                        SecondaryButtonTextColor = _colors.PrimaryOrange;
                        SecondaryButtonBorderColor = _colors.PrimaryOrange;
                    }
                    break;

                case TypeButton.ExpenseSaved:
                    {
                        ShowSubmitButton = false;
                        // The header text picks the layout: the exact localized "ExpenseSaved"
                        // header gets the smaller expense image, and any other header gets the
                        // large success image with the raised header.
                        if (HeaderDetails == LocalizationService.GetLocalizedString("ExpenseSaved"))
                        {
                            ImageSource = _themes.GetAppTheme() == AppTheme.Dark ? "expense_save_dark" : "expense_save";
                            ImageWidth = 90;
                            ImageHeight = 90;
                            HeaderTextColor = _colors.NavyBlueGradientStart;

                        }
                        else
                        {
                            ImageSource = "jobsuccess";
                            HeaderTextColor = _colors.ApprovedCell;
                            ImageHeight = 164;
                            ImageWidth = 169;
                            // Only the success branch sets a margin; the expense branch keeps
                            // whatever margin was set before.
                            HeaderTextMargin = new Thickness(0, -16, 0, 0);//To remove unnecessary awkward extra space
                        }
                        // The settings from here to the break apply to both branches of the header
                        // test.
                        HeaderTextSize = 24;
                        SecondaryButtonName = LocalizationService.GetLocalizedString("Close");
                        MessageDetailsSize = 16;
                        MessageDetailsSizeTextColor = _colors.DarkGrey;
                        SecondaryButtonTextColor = _colors.NavyBlueGradientStart;
                        SecondaryButtonBorderColor = _colors.NavyBlueGradientStart;
                    }
                    break;

                // Close-only dialog whose image depends on the header: no header gives the
                // information icon, and a header gives the warning icon with a red header.
                case TypeButton.ConfirmationPopUp:
                    {
                        ShowSubmitButton = false;
                        //Checking if Header content is empty to hide the header
                        if (String.IsNullOrEmpty(HeaderDetails))
                        {
                            IsHeaderVisible = false;
                            ImageSource = _themes.GetAppTheme() == AppTheme.Dark ? "information_icon_dark" : "information_icon";

                        }
                        else
                        {
                            //Showing Header content
                            IsHeaderVisible = true;
                            ImageSource = _themes.GetAppTheme() == AppTheme.Dark ? "warning_dark" : "warning";
                            HeaderTextSize = 24;
                            HeaderTextMargin = new Thickness(0, 0, 0, 0);//To remove unnecessary awkward extra space
                            HeaderTextColor = _colors.LightError;
                        }
                        ImageHeight = 64;
                        ImageWidth = 64;
                        MessageDetailsSize = 16;
                        SecondaryButtonName = LocalizationService.GetLocalizedString("Close");
                        MessageDetailsSizeTextColor = _colors.DarkGrey75P;
                        SecondaryButtonTextColor = _colors.NavyBlueGradientStart;
                        SecondaryButtonBorderColor = _colors.NavyBlueGradientStart;
                    }
                    break;
                // Question layout with Submit and Cancel; its settings are identical to the
                // ExitPopUp and TwoButton block below.
                case TypeButton.OtpScreen4:
                    {
                        // Both theme branches pick the same image.
                        ImageSource = _themes.GetAppTheme() == AppTheme.Dark ? "question" : "question";
                        ShowSubmitButton = true;
                        ImageHeight = 72;
                        ImageWidth = 72;
                        PrimaryButtonName = LocalizationService.GetLocalizedString("Submit");
                        SecondaryButtonName = LocalizationService.GetLocalizedString("Cancel");
                        PrimaryButtonBackColor = _colors.PrimaryOrange;
                        MessageDetailsSize = 18;
                        MessageDetailsSizeTextColor = _colors.DarkGrey75P;
                        SecondaryButtonTextColor = _colors.NavyBlueGradientStart;
                        SecondaryButtonBorderColor = Colors.Transparent;
                    }
                    break;

                // Stacked labels: both types run the same block, which C# allows because the first
                // label has no statements of its own.
                case TypeButton.ExitPopUp:
                case TypeButton.TwoButton:
                    {
                        ImageSource = _themes.GetAppTheme() == AppTheme.Dark ? "question" : "question";
                        ShowSubmitButton = true;
                        ImageHeight = 72;
                        ImageWidth = 72;
                        PrimaryButtonName = LocalizationService.GetLocalizedString("Submit");
                        SecondaryButtonName = LocalizationService.GetLocalizedString("Cancel");
                        PrimaryButtonBackColor = _colors.PrimaryOrange;
                        MessageDetailsSize = 18;
                        MessageDetailsSizeTextColor = _colors.DarkGrey75P;
                        SecondaryButtonTextColor = _colors.NavyBlueGradientStart;
                        SecondaryButtonBorderColor = Colors.Transparent;
                    }
                    break;

                // Close-only information dialog. PrimaryButtonBackColor is set here even though
                // ShowSubmitButton is false.
                case TypeButton.InformationConfirmation:
                    {
                        ImageSource = _themes.GetAppTheme() == AppTheme.Dark ? "information_icon_dark" : "information_icon";
                        ShowSubmitButton = false;
                        ImageHeight = 64;
                        ImageWidth = 64;
                        SecondaryButtonName = LocalizationService.GetLocalizedString("Close");
                        PrimaryButtonBackColor = _colors.PrimaryOrange;
                        HeaderTextSize = 24;
                        MessageDetailsSize = 16;
                        HeaderTextColor = _colors.PrimaryBlack;
                        MessageDetailsSizeTextColor = _colors.DarkGrey75P;
                        SecondaryButtonTextColor = _colors.NavyBlueGradientStart;
                        SecondaryButtonBorderColor = _colors.NavyBlueGradientStart;
                    }
                    break;
                // Does not touch ShowSubmitButton, so the false from the reset at the top of
                // Prepare applies.
                case TypeButton.InformationShow:
                    {
                        ImageSource = _themes.GetAppTheme() == AppTheme.Dark ? "information_icon_dark" : "information_icon";
                        ImageHeight = 64;
                        ImageWidth = 64;
                        HeaderTextSize = 24;
                        MessageDetailsSize = 18;
                        HeaderTextColor = _colors.PrimaryBlack;
                        SecondaryButtonName = LocalizationService.GetLocalizedString("Close");
                        MessageDetailsSizeTextColor = _colors.DarkGrey;
                        SecondaryButtonTextColor = _colors.NavyBlueGradientStart;
                        SecondaryButtonBorderColor = _colors.NavyBlueGradientStart;
                    }
                    break;
                // Warning layout with an orange primary button whose label comes from the
                // lblCompress key.
                case TypeButton.CancelConfirmation:
                    {
                        ImageSource = _themes.GetAppTheme() == AppTheme.Dark ? "warning_dark" : "warning";
                        ShowSubmitButton = true;
                        ImageHeight = 64;
                        ImageWidth = 64;
                        HeaderTextColor = _colors.LightError;
                        PrimaryButtonName = LocalizationService.GetLocalizedString("lblCompress");
                        SecondaryButtonName = LocalizationService.GetLocalizedString("Cancel");
                        PrimaryButtonBackColor = _colors.PrimaryOrange;
                        MessageDetailsSize = 18;
                        MessageDetailsSizeTextColor = _colors.DarkGrey75P;
                        SecondaryButtonTextColor = _colors.NavyBlueGradientStart;
                        SecondaryButtonBorderColor = Colors.Transparent;
                    }
                    break;
                // Red Logout primary button with Cancel. This is the only case that uses the
                // Logout key.
                case TypeButton.ErrorPopUpWarning:
                    {
                        ImageSource = _themes.GetAppTheme() == AppTheme.Dark ? "warning_dark" : "warning";
                        ShowSubmitButton = true;
                        ImageHeight = 64;
                        ImageWidth = 64;
                        HeaderTextSize = 24;
                        PrimaryButtonName = LocalizationService.GetLocalizedString("Logout");
                        SecondaryButtonName = LocalizationService.GetLocalizedString("Cancel");
                        PrimaryButtonBackColor = _colors.LightError;
                        MessageDetailsSize = 18;
                        HeaderTextColor = _colors.LightError;
                        MessageDetailsSizeTextColor = _colors.DarkGrey75P;
                        SecondaryButtonTextColor = _colors.NavyBlueGradientStart;
                        SecondaryButtonBorderColor = Colors.Transparent;
                    }
                    break;

                // Shows the header even when HeaderText is null or empty, overriding the test at
                // the top of Prepare.
                case TypeButton.LocalNotification:
                    {
                        ShowSubmitButton = false;
                        IsHeaderVisible = true;
                        ImageHeight = 64;
                        ImageWidth = 64;
                        ImageSource = _themes.GetAppTheme() == AppTheme.Dark ? "information_icon_dark" : "information_icon";
                        MessageDetailsSize = 16;
                        HeaderTextColor = _colors.PrimaryBlack;
                        SecondaryButtonName = LocalizationService.GetLocalizedString("Close");
                       
                        MessageDetailsSizeTextColor = _colors.DarkGrey;
                        SecondaryButtonTextColor = _colors.NavyBlueGradientStart;
                        SecondaryButtonBorderColor = _colors.NavyBlueGradientStart;
                    }
                    break;
                // Close-only success layout with the same values as OnboardingSuccess.
                case TypeButton.ApprovedJobSuccess:
                    {
                        ShowSubmitButton = false;
                        ImageSource = "jobsuccess";
                        ImageHeight = 164;
                        ImageWidth = 169;
                        SecondaryButtonName = LocalizationService.GetLocalizedString("Close");
                        MessageDetailsSize = 16;
                        HeaderTextColor = _colors.ApprovedCell;
                        //Margin between header and messsage details has to be consistent with UploadMore and FeedbackSubmitted dialog label components as referenced from vendor figma.
                        HeaderTextSize = 24;
                        HeaderTextMargin = new Thickness(0, -16, 0, 0);//To remove unnecessary awkward extra space

                        MessageDetailsSizeTextColor = _colors.DarkGrey;
                        SecondaryButtonTextColor = _colors.NavyBlueGradientStart;
                        SecondaryButtonBorderColor = _colors.NavyBlueGradientStart;
                    }
                    break;
                // Delete-style layout for the account, with a 16-unit gap below the header instead
                // of a raised header.
                case TypeButton.DeleteAccountConfirm:
                    {
                        ImageSource = _themes.GetAppTheme() == AppTheme.Dark ? "delete_round_icon_dark" : "delete_round_icon";
                        ShowSubmitButton = true;
                        IsHeaderVisible = true;
                        PrimaryButtonName = LocalizationService.GetLocalizedString("DeleteAccount");
                        SecondaryButtonName = LocalizationService.GetLocalizedString("Cancel");
                        ImageHeight = 64;
                        ImageWidth = 64;
                        MessageDetailsSize = 18;
                        HeaderTextMargin = new Thickness(0, 0, 0, 16);//Has to be consistent with other permission popups as referenced from vendor figma.
                        HeaderTextColor = _colors.LightError;
                        MessageDetailsSizeTextColor = _colors.DarkGrey75P;
                        SecondaryButtonTextColor = _colors.NavyBlueGradientStart;
                        SecondaryButtonBorderColor = Colors.Transparent;
                        PrimaryButtonBackColor = _colors.LightError;
                    }
                    break;
                    case TypeButton.LocationPermission:
                    {
                        // Permission dialogs hide the normal message and show the two permission
                        // text labels instead. Their Settings button relies on
                        // NavigateToSettingsCommand checking this dialog type.
                        ShowSubmitButton = false;
                        IsMessageVisible = false;
                        PermissionText = LocalizationService.GetLocalizedString("LocationpermissionText");
                        PermissionText2 = LocalizationService.GetLocalizedString("LocationpermissionText2");
                        IsPermissionLabelVisible = true;
                        IsHeaderVisible = true;
                        // Takes Black100 from _colors, while the storage, contact and camera cases
                        // read a resource of the same name.
                        HeaderTextColor = _colors.Black100;
                        HeaderTextSize = 24;
                        ImageHeight = 64;
                        ImageWidth = 64;
                        ImageSource = _themes.GetAppTheme() == AppTheme.Dark ? "information_icon_dark" : "information_icon";
                        MessageDetailsSize = 16;
                        SecondaryButtonName = LocalizationService.GetLocalizedString("Close");
                        MessageDetailsSizeTextColor = _colors.DarkGrey;
                        SecondaryButtonTextColor = _colors.NavyBlueGradientStart;
                        SecondaryButtonBorderColor = _colors.NavyBlueGradientStart;
                    }
                    break;
                // Close-only reminder with the taskfill image. HeaderTextColor keeps whatever the
                // previous dialog set.
                case TypeButton.TaskReminder:
                    {
                        ShowSubmitButton = false;
                        IsHeaderVisible = true;
                        ImageHeight = 64;
                        ImageWidth = 64;
                        ImageSource = "taskfill";
                        MessageDetailsSize = 16;
                        SecondaryButtonName = LocalizationService.GetLocalizedString("Close");
                        MessageDetailsSizeTextColor = _colors.DarkGrey;
                        SecondaryButtonTextColor = _colors.NavyBlueGradientStart;
                        SecondaryButtonBorderColor = _colors.NavyBlueGradientStart;
                    }
                    break;
                // Despite its name, this uses the delete layout with Delete and Cancel and a
                // header size of 22, and NavigateToSettingsCommand does not act for it.
                case TypeButton.NotificationPermission:
                    {
                        ImageSource = _themes.GetAppTheme() == AppTheme.Dark ? "delete_round_icon_dark" : "delete_round_icon";
                        ShowSubmitButton = true;
                        IsHeaderVisible = true;
                        PrimaryButtonName = LocalizationService.GetLocalizedString("Delete");
                        SecondaryButtonName = LocalizationService.GetLocalizedString("Cancel");
                        ImageHeight = 64;
                        ImageWidth = 64;
                        MessageDetailsSize = 16;
                        HeaderTextSize = 22;
                        HeaderTextColor = _colors.LightError;
                        MessageDetailsSizeTextColor = _colors.DarkGrey75P;
                        SecondaryButtonTextColor = _colors.NavyBlueGradientStart;
                        SecondaryButtonBorderColor = Colors.Transparent;
                        PrimaryButtonBackColor = _colors.LightError;
                    }
                    break;
                // Same as LocationPermission except for the text keys and the header colour, which
                // comes from the resource lookup below.
                case TypeButton.StoragePermission:
                    {
                        ShowSubmitButton = false;
                        IsMessageVisible = false;
                        PermissionText = LocalizationService.GetLocalizedString("StoragepermissionText");
                        PermissionText2 = LocalizationService.GetLocalizedString("StoragepermissionText2");
                        IsPermissionLabelVisible = true;
                        IsHeaderVisible = true;
                        // Colour read from the app resource dictionary instead of _colors. The
                        // cast throws if the key is missing, because the out value is then null
                        // and the unboxing cast to Color fails.
                        Application.Current.Resources.TryGetValue("Black100", out var storageHeaderColor);
                        HeaderTextColor = (Color)storageHeaderColor;
                        HeaderTextSize = 24;
                        ImageHeight = 64;
                        ImageWidth = 64;
                        ImageSource = _themes.GetAppTheme() == AppTheme.Dark ? "information_icon_dark" : "information_icon";
                        MessageDetailsSize = 16;
                        SecondaryButtonName = LocalizationService.GetLocalizedString("Close");
                        MessageDetailsSizeTextColor = _colors.DarkGrey;
                        SecondaryButtonTextColor = _colors.NavyBlueGradientStart;
                        SecondaryButtonBorderColor = _colors.NavyBlueGradientStart;
                    }
                    break;

                // Contact variant of the storage permission layout; only the two text keys differ.
                case TypeButton.ContactPermission:
                    {
                        ShowSubmitButton = false;
                        IsMessageVisible = false;
                        PermissionText = LocalizationService.GetLocalizedString("ContactspermissionText");
                        PermissionText2 = LocalizationService.GetLocalizedString("ContactspermissionText2");
                        IsPermissionLabelVisible = true;
                        IsHeaderVisible = true;
                        Application.Current.Resources.TryGetValue("Black100", out var contactHeaderColor);
                        HeaderTextColor = (Color)contactHeaderColor;
                        HeaderTextSize = 24;
                        ImageHeight = 64;
                        ImageWidth = 64;
                        ImageSource = _themes.GetAppTheme() == AppTheme.Dark ? "information_icon_dark" : "information_icon";
                        MessageDetailsSize = 16;
                        SecondaryButtonName = LocalizationService.GetLocalizedString("Close");
                        MessageDetailsSizeTextColor = _colors.DarkGrey;
                        SecondaryButtonTextColor = _colors.NavyBlueGradientStart;
                        SecondaryButtonBorderColor = _colors.NavyBlueGradientStart;
                    }
                    break;

                // Camera variant of the storage permission layout; only the two text keys differ.
                case TypeButton.CameraPermission:
                    {
                        ShowSubmitButton = false;
                        IsMessageVisible = false;
                        PermissionText = LocalizationService.GetLocalizedString("CamerapermissionText");
                        PermissionText2 = LocalizationService.GetLocalizedString("CamerapermissionText2");
                        IsPermissionLabelVisible = true;
                        IsHeaderVisible = true;
                        Application.Current.Resources.TryGetValue("Black100", out var cameraHeaderColor);
                        HeaderTextColor = (Color)cameraHeaderColor;
                        HeaderTextSize = 24;
                        ImageHeight = 64;
                        ImageWidth = 64;
                        ImageSource = _themes.GetAppTheme() == AppTheme.Dark ? "information_icon_dark" : "information_icon";
                        MessageDetailsSize = 16;
                        SecondaryButtonName = LocalizationService.GetLocalizedString("Close");
                        MessageDetailsSizeTextColor = _colors.DarkGrey;
                        SecondaryButtonTextColor = _colors.NavyBlueGradientStart;
                        SecondaryButtonBorderColor = _colors.NavyBlueGradientStart;
                    }
                    break;
                // Close-only warning whose header colour comes from the LightError resource rather
                // than from _colors.
                case TypeButton.ExitAppConfirm:
                    {
                        ImageSource = _themes.GetAppTheme() == AppTheme.Dark ? "warning_dark" : "warning";
                        ShowSubmitButton = false;
                        ImageHeight = 64;
                        ImageWidth = 64;
                        HeaderTextSize = 24;
                        SecondaryButtonName = LocalizationService.GetLocalizedString("Close");
                        MessageDetailsSize = 18;
                        // Same resource lookup and cast as the permission dialogs, here for the
                        // error colour.
                        Application.Current.Resources.TryGetValue("LightError", out var exitHeaderColor);
                        HeaderTextColor = (Color)exitHeaderColor;
                        MessageDetailsSizeTextColor = _colors.DarkGrey75P;
                        SecondaryButtonTextColor = _colors.NavyBlueGradientStart;
                        SecondaryButtonBorderColor = _colors.NavyBlueGradientStart;
                    }
                    break;
                // Expense image with an orange SignIn button and Close; the header and secondary
                // text use PrimaryBlue instead of navy.
                case TypeButton.SaveExpense:
                    {
                        ShowSubmitButton = true;
                        ImageSource = _themes.GetAppTheme() == AppTheme.Dark ? "expense_save_dark" : "expense_save";
                        ImageWidth = 90;
                        ImageHeight = 90;
                        HeaderTextSize = 24;
                        PrimaryButtonName = LocalizationService.GetLocalizedString("SignIn");
                        SecondaryButtonName = LocalizationService.GetLocalizedString("Close");
                        PrimaryButtonBackColor = _colors.PrimaryOrange;
                        MessageDetailsSize = 16;
                        HeaderTextColor = _colors.PrimaryBlue;
                        MessageDetailsSizeTextColor = _colors.PrimaryBlack;
                        SecondaryButtonTextColor = _colors.PrimaryBlue;
                        SecondaryButtonBorderColor = Colors.Transparent;
                    }
                    break;
                // Warning dialog with a single orange SignIn button and a black header.
                case TypeButton.GuestUserSubmissionError:
                    {
                        ImageSource = _themes.GetAppTheme() == AppTheme.Dark ? "warning_dark" : "warning";
                        ShowSubmitButton = true;
                        // The only dialog type that hides the secondary button, leaving just the
                        // sign-in button.
                        ShowSecondaryButton = false;
                        ImageHeight = 64;
                        ImageWidth = 64;
                        HeaderTextSize = 24;
                        PrimaryButtonName = LocalizationService.GetLocalizedString("SignIn");
                        PrimaryButtonBackColor = _colors.PrimaryOrange;
                        MessageDetailsSize = 16;
                        HeaderTextColor = _colors.PrimaryBlack;
                        MessageDetailsSizeTextColor = _colors.DarkGrey75P;
                    }
                    break;
                // Same values as ActionTakenSuccess, including the zero header margin.
                case TypeButton.AccountUpdateSuccess:
                    {
                        ShowSubmitButton = false;
                        ImageSource = "jobsuccess";
                        ImageHeight = 164;
                        ImageWidth = 169;
                        HeaderTextSize = 24;
                        HeaderTextColor = _colors.ApprovedCell;
                        HeaderTextMargin = new Thickness(0, 0, 0, 0);//To remove unnecessary awkward extra space
                        SecondaryButtonName = LocalizationService.GetLocalizedString("Close");
                        MessageDetailsSize = 16;
                        MessageDetailsSizeTextColor = _colors.DarkGrey;
                        SecondaryButtonTextColor = _colors.NavyBlueGradientStart;
                        SecondaryButtonBorderColor = _colors.NavyBlueGradientStart;
                    }
                    break;
                // Close-only information dialog that always shows the header, coloured
                // BlackGreyWhite.
                case TypeButton.DeviceOffAlert:
                    {
                        ImageSource = _themes.GetAppTheme() == AppTheme.Dark ? "information_icon_dark" : "information_icon";
                        ShowSubmitButton = false;
                        IsHeaderVisible = true;
                        ImageHeight = 64;
                        ImageWidth = 64;
                        MessageDetailsSize = 16;
                        HeaderTextColor = _colors.BlackGreyWhite;
                        SecondaryButtonName = LocalizationService.GetLocalizedString("Close");
                        MessageDetailsSizeTextColor = _colors.DarkGrey;
                        SecondaryButtonTextColor = _colors.NavyBlueGradientStart;
                        SecondaryButtonBorderColor = _colors.NavyBlueGradientStart;
                    }
                    break;

                // This case has no braces, unlike the others, but it works the same way: all
                // settings run and then break.
                case TypeButton.DisableBiometric:
                    // Information layout with an orange DisableText primary button and Cancel as
                    // borderless text.
                    ShowSubmitButton = true;
                    IsHeaderVisible = true;
                    ImageHeight = 64;
                    ImageWidth = 64;
                    ImageSource = _themes.GetAppTheme() == AppTheme.Dark ? "information_icon_dark" : "information_icon";
                    MessageDetailsSize = 16;
                    HeaderTextColor = _colors.PrimaryBlack;
                    PrimaryButtonName = LocalizationService.GetLocalizedString("DisableText");
                    PrimaryButtonBackColor =_colors.PrimaryOrange;
                    SecondaryButtonName = LocalizationService.GetLocalizedString("Cancel");
                    MessageDetailsSizeTextColor = _colors.DarkGrey;
                    SecondaryButtonTextColor = _colors.NavyBlueGradientStart;
                    SecondaryButtonBorderColor = Colors.Transparent;
                    break;
            }
        }
    }
}
