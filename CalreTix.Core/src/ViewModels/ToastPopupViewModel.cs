/*
 * Shows a timed toast popup. Prepare copies the header, message and button type from a
 * DialogViewParameterModel and picks the icon, sizes and colours for that type. It then starts a
 * 2.5-second dispatcher timer. Either the timer's tick or CloseBtnCommand sets IsClosePopup to
 * true, which is the close signal. The timer field is shared by Prepare, the close command and the
 * tick path; only the tick path clears it, so the next Prepare creates a fresh timer.
 */
using System.Windows.Input;
using static CalreTix.BusinessLogic.Constants;
using CalreTix.Core.Models.Parameters;
using CalreTix.Core.Services.Interfaces;
using CalreTix.Core.ViewModels.Base;
namespace CalreTix.Core.ViewModels
{
    public class ToastPopupViewModel : BaseViewModel<DialogViewParameterModel, ReturnButton>
    {
        private TypeButton _typeButton;
        /// <summary>
        /// These flags are plain auto-properties, so setting them raises no change notification,
        /// unlike the SetProperty-backed properties below.
        /// </summary>
        public bool ShowSubmitButton { get; set; }
        public bool ShowSubmitFeedBackButton { get; set; }
        /// <summary>
        /// Looked up on every read, with no backing field, so each read returns the current
        /// localized text.
        /// </summary>
        public String SubmitMoreFeedbackButtonName { get { return LocalizationService.GetLocalizedString("SubmitMoreFeedback"); } }
        public bool ShowSubmitPayrollButton { get; set; }
        public bool ShowDeleteConfirm { get; set; }
        public bool ShowDeleteSuccess { get; set; }
        private String _headerDetails;
        public String HeaderDetails
        {
            get { return _headerDetails; }
            private set { SetProperty(ref _headerDetails, value); }
        }

        private String _messageDetails;
        public String MessageDetails
        {
            get { return _messageDetails; }
            private set { SetProperty(ref _messageDetails, value); }
        }
        private String _messageDetailsFull;
        public String MessageDetailsFull
        {
            get { return _messageDetailsFull; }
            private set { SetProperty(ref _messageDetailsFull, value); }
        }
        private String _imageSource;
        public String ImageSource
        {
            get { return _imageSource; }
            private set { SetProperty(ref _imageSource, value); }
        }
        private int _imageHeight;
        public int ImageHeight
        {
            get { return _imageHeight; }
            private set { SetProperty(ref _imageHeight, value); }
        }
        private int _imageWidth;
        public int ImageWidth
        {
            get { return _imageWidth; }
            private set { SetProperty(ref _imageWidth, value); }
        }
        private int _messageDetailsSize;
        public int MessageDetailsSize
        {
            get { return _messageDetailsSize; }
            private set { SetProperty(ref _messageDetailsSize, value); }
        }
        private Color _messageDetailsTextColor;
        /// <summary>
        /// Its backing field is named differently; Prepare sets it to White for each of the three
        /// button types it handles.
        /// </summary>
        public Color MessageDetailsSizeTextColor
        {
            get { return _messageDetailsTextColor; }
            private set { SetProperty(ref _messageDetailsTextColor, value); }
        }
        private String _primaryButtonName;
        public String PrimaryButtonName
        {
            get { return _primaryButtonName; }
            private set { SetProperty(ref _primaryButtonName, value); }
        }
        private String _secondaryButtonName;
        public String SecondaryButtonName
        {
            get { return _secondaryButtonName; }
            private set { SetProperty(ref _secondaryButtonName, value); }
        }
        private Color _secondaryButtonTextColor;
        public Color SecondaryButtonTextColor
        {
            get { return _secondaryButtonTextColor; }
            private set { SetProperty(ref _secondaryButtonTextColor, value); }
        }
        private Color _secondaryButtonBorderColor;
        public Color SecondaryButtonBorderColor
        {
            get { return _secondaryButtonBorderColor; }
            private set { SetProperty(ref _secondaryButtonBorderColor, value); }
        }
        private Color _primaryButtonBackColor;
        public Color PrimaryButtonBackColor
        {
            get { return _primaryButtonBackColor; }
            private set { SetProperty(ref _primaryButtonBackColor, value); }
        }

        private readonly IColors _colors;
        private Color _backgroundColor;
        public Color BackgroundColor
        {
            get
            {
                // Falls back to ApprovedCellToast when nothing has set a colour, for example when
                // Prepare gets a type outside its switch. The fallback is written straight to the
                // field, not through SetProperty, so no change event is raised for it.
                if (_backgroundColor == null)
                {
                    _backgroundColor = _colors.ApprovedCellToast;
                }
                return _backgroundColor;

            }
            private set { SetProperty(ref _backgroundColor, value); }
        }

        public string OnboardingLinkMessage { get; set; }
        public string? AddressChangeMessage { get; set; }
        public bool IsOnboardingLinkMessageVisible { get; set; }
        public bool IsAddressChangeDone { get; set; } = false;
        ICommand _closebtnCommand;
        public ICommand CloseBtnCommand
        {
            get
            {
                return _closebtnCommand ??
                    (_closebtnCommand = new Command(() =>
                    {
                        // Setting IsClosePopup is the close signal; the timer is stopped first so
                        // its tick cannot set the flag again.
                        timer?.Stop();
                        IsClosePopup = true;
                    }));
            }
        }

        /// <summary>
        /// Created lazily in Prepare from the current application's dispatcher, so its ticks run on
        /// the dispatcher thread.
        /// </summary>
        public IDispatcherTimer timer;

        #region Construtor methods
        /// <summary>
        /// Keeps the colour set for use in Prepare and in the BackgroundColor fallback.
        /// </summary>
        public ToastPopupViewModel(IColors? colors, IServiceProvider? serviceProvider) : base(colors,serviceProvider)
        {
            _colors = colors;
            IsAovidDeeplinking = true;
           
        }
        #endregion

        #region Abstract-Override Methods

        public override void Prepare(DialogViewParameterModel parameter)
        {
            IsAvoidReload = true;
            _typeButton = parameter.ParameterTypeButton;
            HeaderDetails = parameter.HeaderText;
            MessageDetails = parameter.LabelMessage;
            // The flag is reset so that a reused view model does not start out already closed from
            // its previous showing.
            IsClosePopup = false;
            // This default image stays only for types outside the switch. For those types,
            // ImageHeight, ImageWidth and MessageDetailsSize keep their previous values, which are
            // 0 on first use.
            ImageSource = "jobsuccess";
            // DeleteSuccess sets the same values as Sucess and also sets ShowDeleteSuccess.
            // WarningMessage uses SecondaryDarkRed with the warning_toaster icon. All three use a
            // 26x26 image and 14-point white text.
            switch (parameter.ParameterTypeButton)
            {
                case TypeButton.DeleteSuccess:
                    ShowDeleteSuccess = true;
                    ImageHeight = 26;
                    ImageWidth = 26;
                    BackgroundColor = _colors.ApprovedCellToast;
                    ImageSource = "white_tickmark";
                    MessageDetailsSizeTextColor = Colors.White;
                    MessageDetailsSize = 14;
                    break;
                case TypeButton.Sucess:
                    ImageHeight = 26;
                    ImageWidth = 26;
                    BackgroundColor = _colors.ApprovedCellToast;
                    ImageSource = "white_tickmark";
                    MessageDetailsSizeTextColor = Colors.White;
                    MessageDetailsSize = 14;
                    break;
                case TypeButton.WarningMessage:
                    BackgroundColor = _colors.SecondaryDarkRed;
                    MessageDetailsSize = 14;
                    MessageDetailsSizeTextColor = Colors.White;
                    ImageHeight = 26;
                    ImageWidth = 26;
                    ImageSource = "warning_toaster";
                    break;
                


            }

            if (timer == null)
            {
                // The timer is created once and then reused across Prepare calls until the tick
                // path drops it.
                timer = Application.Current?.Dispatcher.CreateTimer();
            }
            // With no tap on close, the toast therefore closes about 2.5 seconds after Prepare
            // runs.
            timer.Interval = TimeSpan.FromSeconds(2.5);
            // Removing the named handler first keeps a single handler on a reused timer.
            timer.Tick -= OnTimerTick;
            timer.Tick += OnTimerTick;
            timer.Start();

        }
        /// <summary>
        /// Runs on the first tick after Start, so the toast closes once and does not repeat.
        /// </summary>
        private void OnTimerTick(object? sender, EventArgs e)
        {
            CloseModalPopup();
        }

        private void CloseModalPopup()
        {
            // Only one handler is attached, so the field is still set here.
            timer.Stop();
            // Only this path drops the timer. CloseBtnCommand only stops it, so after a manual
            // close the next Prepare reuses the same timer and restarts it.
            timer = null;
            IsClosePopup = true;
        }
        #endregion

    }
}
