/*
 * Backs the PIN-locked screen, whose one action sends the user to the forgotten-PIN screen.
 * ViewAppearing is overridden with an empty body, so whatever the base does on appearing does not
 * run here. Initialize and ReloadAsync only defer to the base initialisation.
 */
using System.Windows.Input;
using CalreTix.BusinessLogic.Models;
using CalreTix.BusinessLogic.Services.Interfaces;
using CalreTix.Core.Services.Interfaces;
using CalreTix.Core.ViewModels.Base;
using Microsoft.Maui.Controls;

namespace CalreTix.Core.ViewModels.PinManagement
{
    public class PinLockViewModel: BaseViewModel
    {
        private readonly IPinCodeService _pinCodeService;
        private readonly IColors _colors;
        public PinLockViewModel(
            IColors colors,
            IPinCodeService pinCodeService, 
            IServiceProvider serviceProvider):base(colors, serviceProvider)
        {
            _colors = colors;
            _pinCodeService = pinCodeService;
            IsAovidDeeplinking = true;
        }

        /// <summary>
        /// Empty override that replaces the base behaviour when the view appears.
        /// </summary>
        public override void ViewAppearing()
        {
            
        }
        protected override async Task ReloadAsync()
        {
            await Initialize();
        }

        public override async Task Initialize()
        {
            await base.Initialize();
            
        }
        
        public ICommand ForgotPinCommand => new Command(() =>
        {
            ForgotPinButtonPressed();
        });

        private void ForgotPinButtonPressed()
        {
            // The navigation task is not awaited, so the command returns before the forgotten-PIN
            // screen is shown.
            NavigationService.Navigate<PinForgottenViewModel>();
        }
        
    }
}
