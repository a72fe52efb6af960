/*
 * Backs a tooltip popup whose message text and three switches come from a
 * ToolTipViewParameterModel in Prepare. The close-icon command and the background-tap command each
 * close the popup only when their own switch is on. When IsAutoClose is set, a 2-second dispatcher
 * timer closes the popup whatever those switches say. The timer field is shared by Prepare, the
 * background-tap command and the tick path, which stops and drops it.
 */
using System;
using System.Windows.Input;
using CommunityToolkit.Mvvm.ComponentModel;
using CalreTix.Core.Models.Parameters;
using CalreTix.Core.Services.Interfaces;
using CalreTix.Core.ViewModels.Base;

namespace CalreTix.Core.ViewModels
{
    public class ToolTipPageViewModel : BaseViewModel<ToolTipViewParameterModel>
    {
        private readonly IColors _colors;
        public bool IsAutoClose { get; set; }
        /// <summary>
        /// Created only when IsAutoClose is set. It is null before the first auto-close Prepare and
        /// again after the tick path runs.
        /// </summary>
        public IDispatcherTimer timer;

        private string _messageDetails;
        public string MessageDetails
        {
            get => _messageDetails;
            set
            {
                SetProperty(ref _messageDetails, value);
                RaisePropertyChanged(nameof(MessageDetails));
            }
        }

        private bool _isCloseIconVisible;
        public bool IsCloseIconVisible
        {
            get => _isCloseIconVisible;
            set
            {
                SetProperty(ref _isCloseIconVisible, value);
                RaisePropertyChanged(nameof(IsCloseIconVisible));
            }
        }

        private bool _isBackgroudtapCloseEnabled;
        public bool IsBackgroudtapCloseEnabled
        {
            get => _isBackgroudtapCloseEnabled;
            set => SetProperty(ref _isBackgroudtapCloseEnabled, value);
        }

        /// <summary>
        /// Keeps the colour set and sets IsAovidDeeplinking for the base class.
        /// </summary>
        public ToolTipPageViewModel(IColors colors, ILocalizationService localizationService, IServiceProvider serviceProvider) : base(colors, serviceProvider)
        {
            _colors = colors;
            IsAovidDeeplinking = true;
        }

        ICommand _closebtnCommand;
        public ICommand CloseBtnCommand
        {
            get
            {
                return _closebtnCommand ??
                    (_closebtnCommand = new Command(() =>
                    {
                        // When the close icon is hidden, the command does nothing. Such a tooltip
                        // then closes only by background tap or by the timer.
                        if (IsCloseIconVisible == true)
                        {
                            IsClosePopup = true;
                        }

                    }));
            }
        }

        ICommand _backgroudTapCommand;
        public ICommand BackgroudTapCommand
        {
            get
            {
                return _backgroudTapCommand ??
                    (_backgroudTapCommand = new Command(() =>
                    {
                        if (IsBackgroudtapCloseEnabled == true)
                        {
                            // The running timer is stopped before closing so that a later tick
                            // cannot fire for a popup that is already closed.
                            if (IsAutoClose)
                            {
                                if (timer.IsRunning)
                                {
                                    timer.Stop();
                                }
                            }
                            IsClosePopup = true;
                        }
                    }));
            }
        }

        public override void Prepare(ToolTipViewParameterModel parameter)
        {
            // The three switches are copied before the timer is started, because the tap commands
            // read them at any time after Prepare.
            MessageDetails = parameter?.MessageText;
            IsCloseIconVisible = parameter.IsCloseVisible;
            IsBackgroudtapCloseEnabled = parameter.IsBackgroudtapCloseEnabled;
            IsAutoClose = parameter.IsAutoClose;

            // Without auto-close no timer is started, and the tooltip stays until one of the two
            // commands closes it.
            if (IsAutoClose)
            {
                if (timer == null)
                {
                    timer = Application.Current.Dispatcher.CreateTimer();
                }
                // A 2-second interval, shorter than the toast's 2.5 seconds; the first tick closes
                // the tooltip.
                timer.Interval = TimeSpan.FromSeconds(2);
                // Removing the handler first keeps it attached only once.
                timer.Tick -= OnTimerTick;
                timer.Tick += OnTimerTick;
                timer.Start();
            }
        }

        private void OnTimerTick(object sender, EventArgs e)
        {
            CloseModalPopup();
        }

        /// <summary>
        /// Stops the auto-close timer and closes the popup, whatever the background-tap setting.
        /// </summary>
        private void CloseModalPopup()
        {
            timer?.Stop();
            IsClosePopup = true;
            // Dropping the timer makes the next Prepare create a new one, after the old one is
            // stopped here.
            timer = null;
        }

        public override void ViewDisappeared()
        {
            base.ViewDisappeared();
        }
    }
}
