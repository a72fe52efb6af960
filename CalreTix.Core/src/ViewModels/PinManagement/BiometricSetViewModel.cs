/*
 * Offers biometric unlock during setup and turns it on for the signed-in user once a device
 * authentication succeeds. Prepare asks the biometric service which type is enrolled, picks the
 * matching text and image, and builds the primary button bound to ConfirmButtonCommand. Confirming
 * checks the device status first and only then shows the authentication prompt. A successful
 * prompt stores the enabled flag against the user's object id. Both confirming and skipping end by
 * navigating to SetupDoneViewModel.
 */
using CalreTix.Core.BlockModels;
using CalreTix.Core.Services.Interfaces;
using CalreTix.Core.ViewModels.Base;
using CalreTix.Core.ViewModels.Notifications;
using Manpower.Biometric;
using CalreTix.Core.Helpers;
using CalreTix.Core.Enums;
using CommunityToolkit.Mvvm.ComponentModel;

namespace CalreTix.Core.ViewModels.PinManagement;

public partial class BiometricSetViewModel : BaseViewModel
{
    /// <summary>
    /// One service handles all three biometric steps: reading the enrolled type in Prepare, then
    /// reading the status and authenticating in the confirm command.
    /// </summary>
    readonly IFaceAndBiometric _fingerprint;
    readonly IColors _colors;
    /// <summary>
    /// The toolkit generates the public EnableBiometricBtnBlockModel property from this field, and
    /// it stays null until Prepare builds it.
    /// </summary>
    [ObservableProperty] MivarexButtonControlBlockModel enableBiometricBtnBlockModel;

    public BiometricSetViewModel(IColors colors, IFaceAndBiometric fingerprint,IServiceProvider serviceProvider) : base(colors, serviceProvider)
    {
        _colors = colors;
        _fingerprint = fingerprint;
    }

    public override async void Prepare()
    {
        base.Prepare();
        ModuleName = "Settings";
        // Prepare is async void, so its caller resumes here while the text, image and button are
        // still unset; they arrive through change notifications.
        var biometricValue = await _fingerprint.GetEnrolledBiometricTypesAsync();
        // Only FACE selects the Face ID text. Every other result, including no enrolment, falls
        // back to the screen lock text with the fingerprint image.
        if (biometricValue == FaceBiometricType.FACE)
        {
            ScreenLockText = LocalizationService.GetLocalizedString("SecureWithFaceID");
            ScreenLockImage = "faceid";

        }
        else
        {
            ScreenLockText = LocalizationService.GetLocalizedString("SecureWithScreenLock");
            ScreenLockImage = "fingerprint";

        }
        
        // Reading ConfirmButtonCommand here creates it lazily, so the button and the property
        // share the same cached command.
        EnableBiometricBtnBlockModel = new(_colors, null, LocalizationService, Logger)
        {
            ButtonName = LocalizationService.GetLocalizedString("EnableNow"),
            PrimaryButtonTapCommand = ConfirmButtonCommand,
            IsPrimaryButtonVisible = true,
            ButtonType = ButtonType.PrimaryOrangeButton
        };
             
    }


    #region Commands

    Command _maybeLaterCommand;
    /// <summary>
    /// The ??= creates the command on first read and returns that same instance on every later
    /// read.
    /// </summary>
    public Command MaybeLaterCommand => _maybeLaterCommand ??= new Command(async () =>
    {
        Analytics.LogAnalytics("settings_biometrics_skip");
        await NavigationService.Navigate<SetupDoneViewModel>();
    });

    string _screenLockText;
    public string ScreenLockText
    {
        get => _screenLockText;
        set
        {
            SetProperty(ref _screenLockText, value);
            RaisePropertyChanged("ScreenLockText");
        }

    }

    string _screenLockImage;
    public string ScreenLockImage
    {
        get => _screenLockImage;
        set
        {
            SetProperty(ref _screenLockImage, value);
            RaisePropertyChanged("ScreenLockImage");
        }

    }

    Command _confirmButtonCommand;
    public Command ConfirmButtonCommand => _confirmButtonCommand ??= new Command(async () =>
    {
        // The prompt is shown only when the status is SUCCESS; any other status skips straight to
        // the alert.
        var status = await _fingerprint.GetAuthenticationStatusAsync();
        if (status == FaceBiometricStatus.SUCCESS)
        {
            var request = new FaceAuthenticationRequest
            {
                Title = LocalizationService.GetLocalizedString("UnlockMyCalreTix"),
                Subtitle = LocalizationService.GetLocalizedString("UnlockMyCalreTix"),
                NegativeText = LocalizationService.GetLocalizedString("UsePassword"),
                Description = LocalizationService.GetLocalizedString("UnlockMyCalreTixLongText"),
                AllowPasswordAuth = true
            };

            var result = await _fingerprint.AuthenticateAsync(request);

            // A failed or cancelled prompt saves nothing, does not navigate, and leaves the user
            // on this screen.
            if (result.Status == FaceBiometricResponseStatus.SUCCESS)
            {
                IsBusy = true;

                var objectId = await GetAzureB2CObjectId();
                // The enabled flag is stored for the object id read just before, so it belongs to
                // the current account.
                await PinCodeService.SetBiometricEnabled(true, objectId);
                Analytics.LogAnalytics("settings_biometrics_on");
                await NavigationService.Navigate<SetupDoneViewModel>();
            }
        }
        else
        {
            Analytics.LogAnalytics("settings_biometrics_off");
            await ShowAlert(LocalizationService.GetLocalizedString("BiometricInDeviceNotEnable"), LocalizationService.GetLocalizedString("EnableBiometricInDevice"),null);

        }

        // This runs after either branch finishes without throwing, so IsBusy is cleared once
        // navigation or the alert returns.
        IsBusy = false;
    });

    #endregion
}
