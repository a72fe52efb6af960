/*
 * Biometric unlock screen built on the shared login base. Initialize and TryBiometricCommand call
 * ValidateLoginAsync unless a forced logout is in progress. It stops when an app update is pending
 * or no ID token exists; otherwise it asks for face or fingerprint authentication. Success hands
 * off to DoPinLogin; failure or no usable biometric shows an unlock dialog and, if the user
 * confirms, runs the whole check again. Prepare picks the lock icon from the enrolled biometric
 * type and the current theme.
 */
using CalreTix.BusinessLogic.Services.Interfaces;
using CalreTix.Core.Services.Interfaces;
using Manpower.Biometric;

namespace CalreTix.Core.ViewModels.PinManagement
{
    public class BiometricLoginViewModel : AppLoginBaseViewmodel
    {
        private readonly Manpower.Biometric.IFaceAndBiometric _fingerprint;
        private readonly IColors _colors;
        private readonly IThemes _themes;
        private bool _isPinVerified = default;
        private string _screenLockImage;
        private Command _tryBiometricCommand;

        public BiometricLoginViewModel(IColors colors, IAppUpdateService appUpdateService, Manpower.Biometric.IFaceAndBiometric fingerprint, IServiceProvider serviceProvider,
            IAppLinkService appLinkService, IThemes themes) : base(colors, appUpdateService, serviceProvider, appLinkService)
        {
            _themes = themes;
            IsAovidDeeplinking = true;
            _fingerprint = fingerprint;
        }

        public bool IsPinVerified
        {
            get => _isPinVerified;
            set => SetProperty(ref _isPinVerified, value);
        }

        /// <summary>
        /// A private method of its own, separate from the base class's one: it shows no popup and
        /// only reports whether the status is anything other than "ok". A failed check gives false,
        /// so the biometric prompt still goes ahead.
        /// </summary>
        private async Task<bool> CheckAppUpdateStatus()
        {
            var appUpdate = await GetAppUpdateAsync();

            if (appUpdate != null)
            {
                if (appUpdate.UpdateStatus.ToLower() != "ok")
                {
                    return true;
                }
                return false;
            }
            return false;
        }

        public override async Task Initialize()
        {
            await base.Initialize();

            if (!AuthenticationService.IsForceLogout)
            {
                await ValidateLoginAsync();
            }
        }

        /// <summary>
        /// Repeats by calling itself each time the user confirms the dialog, so the loop goes on
        /// until authentication succeeds or the dialog is dismissed.
        /// </summary>
        public async Task ValidateLoginAsync()
        {
            if (!await CheckAppUpdateStatus())
            {
                var response = await AuthenticationService.GetIdTokenAsync();
                if (string.IsNullOrEmpty(response))
                {
                    // No token means there is no session to unlock, so no prompt is shown.
                    return;
                }


                if (await _fingerprint.GetAuthenticationStatusAsync() == FaceBiometricStatus.Available)
                {
                    var request = new FaceAuthenticationRequest()
                    {
                        Title = LocalizationService.GetLocalizedString(AppResourceKeys.UnlockMyCalreTix),
                        Subtitle = LocalizationService.GetLocalizedString(AppResourceKeys.UnlockMyCalreTix),
                        NegativeText = LocalizationService.GetLocalizedString(AppResourceKeys.UsePassword),
                        Description = LocalizationService.GetLocalizedString(AppResourceKeys.UnlockMyCalreTixLongText),
                        AllowPasswordAuth = true
                    };

                    var result = await _fingerprint.AuthenticateAsync(request);
                    if (result.Status == FaceBiometricResponseStatus.Success)
                    {
                        // Sets the bindable flag before passing the same value to DoPinLogin,
                        // which then runs the valid-PIN path.
                        IsPinVerified = true;
                        await DoPinLogin(IsPinVerified);
                    }
                    else
                    {
                        if (await ShowInformationDialog(LocalizationService.GetLocalizedString(AppResourceKeys.AuthenticationRequired), LocalizationService.GetLocalizedString(AppResourceKeys.CalreTixLocked), LocalizationService.GetLocalizedString(AppResourceKeys.UnlockNow)))
                        {
                            await ValidateLoginAsync();
                        }
                    }
                }
                else
                {
                    // The same dialog is shown when biometrics are not available, so the user can
                    // retry after enrolling or enabling them.
                    if (await ShowInformationDialog(LocalizationService.GetLocalizedString(AppResourceKeys.AuthenticationRequired), LocalizationService.GetLocalizedString(AppResourceKeys.CalreTixLocked), LocalizationService.GetLocalizedString(AppResourceKeys.UnlockNow)))
                    {
                        await ValidateLoginAsync();
                    }
                }
            }
        }

        /// <summary>
        /// Reloading runs the full Initialize again, including the forced-logout check.
        /// </summary>
        protected override async Task ReloadAsync()
        {
            await Initialize();
        }

        public string ScreenLockImage
        {
            get => _screenLockImage;
            set
            {
                SetProperty(ref _screenLockImage, value);
                RaisePropertyChanged(nameof(ScreenLockImage));
            }
        }

        /// <summary>
        /// Face recognition and iris scanner both use the face icon; every other type, including
        /// none, uses the fingerprint icon. In the dark theme the plain image name is used,
        /// otherwise the "white" variant.
        /// </summary>
        public override async void Prepare()
        {
            base.Prepare();

            var status = await _fingerprint.GetEnrolledBiometricTypesAsync();

            if (status == FaceBiometricType.FaceRecognition || status == FaceBiometricType.Irisscanner)
            {
                ScreenLockImage = _themes.GetAppTheme() == AppTheme.Dark ? "faceid" : "faceidwhite";
            }
            else
            {
                ScreenLockImage = _themes.GetAppTheme() == AppTheme.Dark ? "fingerprint" : "fingerprintwhite";
            }
        }
        public Command TryBiometricCommand
        {
            // Created once on first access and reused; like Initialize, it does nothing during a
            // forced logout.
            get => (_tryBiometricCommand ?? (_tryBiometricCommand = new Command(async () =>
             {
                 if (!AuthenticationService.IsForceLogout)
                 {
                     await ValidateLoginAsync();
                 }
             })));
        }
    }
}
