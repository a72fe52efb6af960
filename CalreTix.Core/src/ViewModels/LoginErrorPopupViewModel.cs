using CommunityToolkit.Mvvm.ComponentModel;
using CalreTix.Core.Services.Interfaces;
using CalreTix.Core.ViewModels.Base;
using System;
using System.Windows.Input;

namespace CalreTix.Core.ViewModels
{
    /// <summary>
    /// Login error popup view model class
    /// </summary>
    /// <seealso cref="CalreTix.Core.ViewModels.Base.BaseViewModel{System.Boolean, System.Boolean}" />
    public class LoginErrorPopupViewModel : BaseViewModel<bool, bool>
    {
        #region Variables
        private readonly ILocalizationService _localizationService;
        private readonly IColors _colors;
        private bool _isStart;
        private string _errorTex;
        private string _errorDescription;
        private string _primaryButtonText;
        #endregion

        #region Constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="LoginErrorPopupViewModel" /> class.
        /// </summary>
        /// <param name="colors">The colors.</param>
        /// <param name="localizationService">The localization service.</param>
        /// <param name="serviceProvider">The service provider.</param>
        public LoginErrorPopupViewModel(IColors colors,
            ILocalizationService localizationService,
            IServiceProvider serviceProvider) : base(colors, serviceProvider)
        {
            _localizationService = localizationService;
            IsAovidDeeplinking = true;
        }

        /// <summary>
        /// Prepares the specified parameter.
        /// </summary>
        /// <param name="isStart">The parameter.</param>
        public override void Prepare(bool isStart)
        {
            // True shows the login notice; false shows the login error. Both use the same close
            // text.
            _isStart = isStart;
            // Set on every Prepare, not only on the first one.
            IsAvoidReload = true;
            if (!_isStart)
            {
                ErrorText = _localizationService.GetLocalizedString("LoginErrorHeader");
                ErrorDescription = _localizationService.GetLocalizedString("LoginErrorDescription");
                PrimaryButtonText = _localizationService.GetLocalizedString("Close");
            }
            else
            {
                ErrorText = _localizationService.GetLocalizedString("LoginAlertHeader");
                ErrorDescription = _localizationService.GetLocalizedString("LoginAlertDescription");
                PrimaryButtonText = _localizationService.GetLocalizedString("Close");
            }
        }
        #endregion

        #region Properties
        /// <summary>
        /// Gets or sets the error text.
        /// </summary>
        /// <value>
        /// The error text.
        /// </value>
        public string ErrorText 
        {
            get => _errorTex;
            set { SetProperty(ref _errorTex , value); }
        }

        /// <summary>
        /// Gets or sets the error description.
        /// </summary>
        /// <value>
        /// The error description.
        /// </value>
        public string ErrorDescription 
        {
            get => _errorDescription;
            set => SetProperty(ref _errorDescription , value);
        } 

        /// <summary>
        /// Gets or sets the primary button text.
        /// </summary>
        /// <value>
        /// The primary button text.
        /// </value>
        public string PrimaryButtonText
        {
            get => _primaryButtonText;
            set => SetProperty(ref _primaryButtonText , value);
        }


        private ICommand _closeButtonCommand;
        /// <summary>
        /// Created once and cached, so bindings always get the same command instance.
        /// </summary>
        public ICommand CloseButtonCommand => _closeButtonCommand ??= new Command(() =>
        {
            IsClosePopup = true;
        });
        #endregion
    }
}
