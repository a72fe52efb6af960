/*
 * Backs an error popup: Prepare fills its title, description and two button labels from
 * localization keys, and two commands close it. Prepare sets IsAvoidReload before filling the
 * texts, and both commands clear it again while setting IsClosePopup; only the reload command then
 * runs the inherited ReloadCommand.
 */
using System;
using System.Windows.Input;
using CommunityToolkit.Mvvm.ComponentModel;
using CalreTix.Core.Services.Interfaces;
using CalreTix.Core.ViewModels.Base;

namespace CalreTix.Core.ViewModels
{
    public class GenericErrorPopupViewModel : BaseViewModel<bool,bool>
    {
        private readonly ILocalizationService _localizationService;
        private readonly IColors _colors;

        private string _errorTex;
        private string _errorDescription;
        private string _primaryButtonText;
        private string _secondaryButtonText;

        public GenericErrorPopupViewModel(IColors colors, ILocalizationService localizationService, IServiceProvider serviceProvider) : base(colors, serviceProvider)
        {
            _localizationService = localizationService;
            // Set at construction, so it already holds before Prepare runs.
            IsAovidDeeplinking = true;
        }

        /// <summary>
        /// The bool parameter is not read, so any value gives the same four strings.
        /// </summary>
        public override void Prepare(bool parameter)
        {
            IsAvoidReload = true;
            ErrorText = _localizationService.GetLocalizedString("AlertError");
            ErrorDescription = _localizationService.GetLocalizedString("ErrorDescription");
            PrimaryButtonText = _localizationService.GetLocalizedString("Reload");
            SecondaryButtonText = _localizationService.GetLocalizedString("Cancel");
        }

        public string ErrorText
        {
            get { return _errorTex; }
            set { SetProperty(ref _errorTex, value); }
        }

        public string ErrorDescription
        {
            get { return _errorDescription; }
            set { SetProperty(ref _errorDescription, value); }
        }

        public string PrimaryButtonText
        {
            get { return _primaryButtonText; }
            set { SetProperty(ref _primaryButtonText, value); }
        }

        public string SecondaryButtonText
        {
            get { return _secondaryButtonText; }
            set { SetProperty(ref _secondaryButtonText, value); }
        }
        ICommand _closebtnCommand;

        /// <summary>
        /// Built on first access and cached in _closebtnCommand, so every binding shares one
        /// instance.
        /// </summary>
        public ICommand CloseBtnCommand => _closebtnCommand ?? (_closebtnCommand = new Command(async () =>
        {
            IsAvoidReload = false;
            IsClosePopup = true;

        }));

        ICommand _reloadbtnCommand;

        /// <summary>
        /// Closes the popup like CloseBtnCommand, then runs the inherited ReloadCommand with a null
        /// parameter.
        /// </summary>
        public ICommand ReloadBtnCommand => _reloadbtnCommand ?? (_reloadbtnCommand = new Command(async () =>
        {
            IsClosePopup = true;
            IsAvoidReload = false;
            ReloadCommand.Execute(null);

        }));
    }
}
