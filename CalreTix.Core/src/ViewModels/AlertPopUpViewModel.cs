/*
 * Backs a two-button alert popup. Prepare copies an AlertParameterModel's texts into bindable
 * properties for the view. The OK and Cancel commands record which button was pressed and then set
 * IsClosePopup to request closing. Each command sets both clicked flags, so after either one runs
 * exactly one flag is true.
 */
using CalreTix.Core.Services.Interfaces;
using CalreTix.Core.ViewModels.Base;
using Microsoft.Maui.Controls;
using System.Windows.Input;

namespace CalreTix.Core.ViewModels
{
    public class AlertPopUpViewModel : BaseViewModel<AlertParameterModel, bool>
    {
        private string _title;
        private string _message;
        private string _okText;
        private string _cancelText;
        /// <summary>
        /// Written only by the two commands below, which always leave these two flags holding
        /// opposite values.
        /// </summary>
        private bool _okButtonClicked;
        private bool _cancelButtonClicked;


        #region PUBLIC PROPERTIES
        public string Title
        {
            get
            {
                return _title;
            }
            set
            {
                this.SetProperty(ref _title, value);
                this.RaisePropertyChanged(nameof(Title));
            }
        }

        public string Message
        {
            get
            {
                return _message;
            }
            set
            {
                this.SetProperty(ref _message, value);
                this.RaisePropertyChanged(nameof(Message));
            }
        }

        public string OkText
        {
            get
            {
                return _okText;
            }
            set
            {
                this.SetProperty(ref _okText, value);
                this.RaisePropertyChanged(nameof(OkText));
            }
        }

        public string CancelText
        {
            get
            {
                return _cancelText;
            }
            set
            {
                this.SetProperty(ref _cancelText, value);
                this.RaisePropertyChanged(nameof(CancelText));
            }
        }

        public bool OkButtonClicked
        {
            get
            {
                return _okButtonClicked;
            }
            set
            {
                this.SetProperty(ref _okButtonClicked, value);
                this.RaisePropertyChanged(nameof(OkButtonClicked));
            }
        }

        public bool CancelButtonClicked
        {
            get
            {
                return _cancelButtonClicked;
            }
            set
            {
                this.SetProperty(ref _cancelButtonClicked, value);
                this.RaisePropertyChanged(nameof(CancelButtonClicked));
            }
        }
        #endregion

        public AlertPopUpViewModel(IColors colors,IServiceProvider serviceProvider)
            : base(colors, serviceProvider)
        {
        }


        #region COMMANDS
        public ICommand OkCommand
        {
            get
            {
                // The getter builds a new Command on every read. Setting both flags means a true
                // left over from an earlier press cannot stay alongside the new choice.
                return new Command(() =>
                {
                    OkButtonClicked = true;
                    CancelButtonClicked = false;
                    // Set last, so the flags already hold the user's choice when the close is
                    // requested.
                    IsClosePopup = true;
                });
            }
        }

        /// <summary>
        /// Mirror of OkCommand, and it likewise creates a fresh Command each time it is read.
        /// </summary>
        public ICommand CancelCommand =>
            new Command(() =>
            {
                CancelButtonClicked = true;
                OkButtonClicked = false;
                IsClosePopup = true;
            });
        #endregion
        public override void Prepare(AlertParameterModel parameter)
        {
            // A null parameter leaves all four texts unchanged, which is null on a new instance.
            if (parameter != null)
            {
                Title = parameter.Title;
                Message = parameter.Message;
                OkText = parameter.OkText;
                CancelText= parameter.CancelText;
            }
        }
    }
}
