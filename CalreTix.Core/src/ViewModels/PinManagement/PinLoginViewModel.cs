/*
 * Drives the PIN login screen. Setting PinCode starts PinCodeEnteredAsync in the background. Once
 * the code has the required length and is numeric, it is verified and the result goes to the
 * inherited DoPinLogin. Failed attempts are counted in a counter saved through PinCodeService. At
 * the maximum count the user is either logged out, if a lock timestamp already exists, or sent to
 * the PIN lock screen. On appearing and on restart the screen checks the app update status, which
 * may open an update popup or store a forced-login flag in secure storage.
 */
using CalreTix.BusinessLogic.Exceptions;
using CalreTix.BusinessLogic.Models.AzureB2C;
using CalreTix.BusinessLogic.Models.Configuration;
using CalreTix.BusinessLogic.Services.Interfaces;
using CalreTix.Core.Models.Bindable;
using CalreTix.Core.Services.Interfaces;
using CalreTix.Core.ViewModels.Base;
using CalreTix.Core.ViewModels.PinManagement;
using Manpower.Biometric;
using Microsoft.Maui.Controls;
using AsyncAwaitBestPractices;

namespace CalreTix.Core.ViewModels.PinManagement;

public class PinLoginViewModel : AppLoginBaseViewmodel
{
    private readonly IFaceAndBiometric _fingerprint;
    private readonly ICacheService _cacheService;
    private readonly IAppUpdateService _appUpdateService;
    private readonly IJailBreakService _jailBreakService;
    private bool _showPinErrorMessage;
    /// <summary>
    /// Failed-attempt count. Initialize loads it from PinCodeService and HandleInvalidPinAsync
    /// writes it back after each failure.
    /// </summary>
    private int _pinLockCounter;
    private bool _isPinLocked;
    private bool _isPinVerified;

    public bool ShowPinErrorMessage
    {
        get => _showPinErrorMessage;
        set => SetProperty(ref _showPinErrorMessage, value);
    }

    public bool IsPinLocked
    {
        get => _isPinLocked;
        set => SetProperty(ref _isPinLocked, value);
    }

    public bool IsPinVerified
    {
        get => _isPinVerified;
        set => SetProperty(ref _isPinVerified, value);
    }
    
    private string _pinCode = string.Empty;
    private readonly IColors _colors;
    private bool _isBiometricInfo;

    public PinLoginViewModel(IColors colors, 
        IAppUpdateService appUpdateService, 
        IFaceAndBiometric fingerprint,
        IServiceProvider serviceProvider, 
        IAppLinkService appLinkService, 
        ICacheService cacheService,
        IJailBreakService jailBreakService) 
        : base(colors, appUpdateService, serviceProvider, appLinkService)
    {
        IsAovidDeeplinking = true;
        _fingerprint = fingerprint;
        _appUpdateService = appUpdateService;
        _cacheService = cacheService;
        _jailBreakService = jailBreakService;
    }
    
    /// <summary>
    /// Order matters: the base runs first, then the biometric check and flag resets, then the saved
    /// attempt count is loaded so earlier failures still count toward the maximum.
    /// </summary>
    public override async Task Initialize()
    {
        await base.Initialize();
        await CheckBiometricAvailableAsync();
        IsPinVerified = false;
        await SecureStorageService.SetAsync("file_picker", "false");
        await SecureStorageService.SetAsync("file_uploaded", "false");
        _pinLockCounter = await PinCodeService.GetPinLockCounterAsync();
        SignalRConnectionService.HandleUnProcessedSignalREvents();
    }

    public string PinCode
    {
        get => _pinCode;
        set
        {
            // The equality guard stops a repeated assignment of the same value from starting a
            // second verification.
            if (_pinCode == value)
                return;

            SetProperty(ref _pinCode, value);
            // The setter returns before verification finishes; exceptions from the background task
            // are only logged.
            PinCodeEnteredAsync().SafeFireAndForget(ex => { Logger.LogException(ex); });
        }
    }

    public bool IsBiometricInfo
    {
        get => _isBiometricInfo;
        set { SetProperty(ref _isBiometricInfo, value);
            RaisePropertyChanged(nameof(IsBiometricInfo));}
    }
    
    
    
    public async Task PinCodeEnteredAsync()
    {
        
        try
        {
            ShowPinErrorMessage = false;
            // Incomplete or non-numeric input returns quietly with the error message hidden. The
            // finally block still clears IsBusy and logs the exit.
            if (PinCode.Length < BusinessLogic.Constants.PinCode.Length || !PinCodeService.IsNumeric(PinCode))
                return;
                

            KeyboardService.HideKeyboard();
             
            // The verification result is stored on the property before DoPinLogin runs, so later
            // handlers can read it.
            IsPinVerified = await PinCodeService.VerifyAsync(PinCode);
             
            await DoPinLogin(IsPinVerified);
            
            
           

        }
        catch (Exception ex)
        {
            // Any failure in verification or login clears the busy state and shows a localised
            // generic error alert.
            IsBusy = false;
            Logger.LogException(ex);
            await ShowAlert(LocalizationService.GetLocalizedString("AlertError"),
                LocalizationService.GetLocalizedString("AlertErrorDescription"), null);
        }
        finally
        {
            IsBusy = false;
            Logger.Log("Exit", nameof(PinCodeEnteredAsync));
        }
    }
    
   
    

    public override void HandleValidPin()
    {
        base.HandleValidPin(); 
        
        KeyboardService.HideKeyboard();

        // Clearing PinCode goes through the setter, which starts PinCodeEnteredAsync again. That
        // run stops at the length check.
        PinCode = string.Empty;
        IsPinVerified = false;
    }

    public override void HandleInvalidPin()
    {
        base.HandleInvalidPin();
        HandleInvalidPinAsync().SafeFireAndForget(ex => { Logger.LogException(ex); });
    }

    /// <summary>
    /// Example: if MaximumTrialAttempts were 3, the third failure saves 3 and passes the equality
    /// check. With no lock timestamp (0 or less), the counter is reset and a timestamp is saved
    /// before the lock screen is shown. With a timestamp already present, logout runs instead.
    /// </summary>
    private async Task HandleInvalidPinAsync()
    {
        ShowPinErrorMessage = true;
        _pinLockCounter++;
        
        await PinCodeService.SavePinLockCounterAsync(_pinLockCounter);

        if (_pinLockCounter == BusinessLogic.Constants.PinCode.MaximumTrialAttempts)
        {
            long pinLockTimestamp = await PinCodeService.GetPinLockTimestampAsync();
            
            // If user locked one time
            if (pinLockTimestamp > 0)
            {
                LogoutCommand.Execute(false);
            }
            else
            {
                _pinLockCounter = 0;

                // The in-memory counter is zeroed above and the saved one is cleared here, so the
                // next round of attempts starts from zero.
                PinCodeService.ClearPinLockCounter();

                await PinCodeService.SavePinLockTimestampAsync();

                await NavigationService.Navigate<PinLockViewModel>();

                // Reset after navigating so the entry is empty when the user returns from the lock
                // screen.
                PinCode = string.Empty;
                IsPinVerified = false;
            }
        }
    }

    /// <summary>
    /// A new Command is built on every read of this property.
    /// </summary>
    public Command ForgotPinCommand => new Command(() => { ForgotPinButtonPressed(); });
    
    private void ForgotPinButtonPressed()
    {
        KeyboardService.HideKeyboard();
        NavigationService.Navigate<PinForgottenViewModel>();
    }
    
    /// <summary>
    /// Empty override, so nothing from the base runs when the view appears.
    /// </summary>
    public override void ViewAppearing()
    {
            
    }

        public override void ViewAppeared()
        {
            
            base.ViewAppeared();
            
            // The update check runs in the background after the base has handled the appearance;
            // failures are only logged.
            CheckAppUpdateStatus().SafeFireAndForget(ex => { Logger.LogException(ex); });
        }

        public override void AppRestarted()
        {
            CheckAppUpdateStatus().SafeFireAndForget(ex => { Logger.LogException(ex); });
        }
        
        /// <summary>
        /// Returns true only when an ID token can be read and is non-empty, and the "ForceLoginOut"
        /// secure value is non-empty and differs from the key itself. A value of "ForceLoginOut",
        /// as stored by CheckAppUpdateStatus, gives false. Any other value, such as "AlreadyDone",
        /// gives true and rewrites "AlreadyDone". A token read that throws counts as no token.
        /// </summary>
        private async Task<bool> IsTokenPresent()
        {
            var isTokenPresent = false;

            try
            {
                var token = await AuthenticationService.GetIdTokenAsync();
                isTokenPresent = !string.IsNullOrEmpty(token);
            }
            catch
            {
                isTokenPresent = false;
            }

            if (isTokenPresent)
            {
                string key = "ForceLoginOut";
                var forceLoginOut = await SecureStorageService.GetAsync(key);
                isTokenPresent = !string.IsNullOrEmpty(forceLoginOut) && forceLoginOut != key;
                if (isTokenPresent)
                {
                    await SecureStorageService.SetAsync(key, "AlreadyDone");
                }
            }

            return isTokenPresent;
        }

        /// <summary>
        /// A null model from GetAppUpdateAsync skips all handling. Any status other than "ok"
        /// (compared case-insensitively) acts only when no update view is already in the navigation
        /// stack.
        /// </summary>
        private async Task CheckAppUpdateStatus()
        {
            try
            {
                IsBusy = true;
               
                var appUpdate = await GetAppUpdateAsync();

                if (appUpdate != null && appUpdate.UpdateStatus.ToLower() != "ok")
                {
                    // If app update view is opened no need to open again
                    if (!IsAppUpdateViewAvailableInStack())
                    {
                        IsBusy = false;
                        KeyboardService.HideKeyboard();
                        // With ForceLogin set, the method stores the forced-login marker and
                        // returns without opening the popup; IsBusy was already cleared above.
                        if (appUpdate.ForceLogin)
                        {
                            string key = "ForceLoginOut";
                            await SecureStorageService.SetAsync(key, "ForceLoginOut");
                            return;
                        }
                        
                        // The popup's view model is prepared with the fetched update model before
                        // it is presented.
                        await NavigationService.ShowPopupAsync<AppUpdateViewModel>(onPresenting: viewModel =>
                        {
                            viewModel.Prepare(appUpdate);
                        },
                        new PopupClear { ReturnData = null });
                    }
                }
                
                IsBusy = false;
            }
            catch (Exception e)
            {
                IsBusy = false;
                Logger.Log(e);
            }
        }

       /// <summary>
       /// Device platform, OS version and app version are sent with the fixed mode "Retain". An
       /// authentication failure is passed to HandleTokenRequiredException. Any failure yields
       /// null, which the caller treats as no update.
       /// </summary>
       private async Task<AppUpdateModel?> GetAppUpdateAsync()
        {
            var deviceOS = EssentialLocalService.GetDevicePlatform();
            var deviceOSVersion = EssentialLocalService.GetDeviceOsVersion();
            var currentVersion = EssentialLocalService.GetAppVersion();

            AppUpdateModel? appUpdate = null;
            try
            {
                if(_appUpdateService !=null )
                    appUpdate = await _appUpdateService.GetAppUpdateStatusAsync(currentVersion, deviceOS,
                        deviceOSVersion, "Retain");
            }
            catch (ServiceAuthenticationException e)
            {
                await HandleTokenRequiredException(e);
                appUpdate = null;
            }
            catch (Exception e)
            {
                appUpdate = null;
            }

            return appUpdate;
        }

       
       protected override async Task ReloadAsync()
        {
            await Initialize();
        }

       /// <summary>
       /// IsBiometricInfo ends true only when all of these hold: the device is not rooted, the
       /// "login"/"BiometricAuthentication" feature is not blocked, biometrics are not already
       /// enabled in PinCodeService, an enrolled type other than None exists, and the required
       /// version check passes. Enrolled types are queried only when the earlier checks pass.
       /// </summary>
       public async Task CheckBiometricAvailableAsync()
       {
           var isDeviceRooted = _jailBreakService.IsDeviceRooted();

           var isRequiredVersionForBiometric = _fingerprint.RequiredBiometricVersion();
           
           var isBiometricAvailable = !isDeviceRooted && !AppConfigService.IsFeatureBlocked(AppConfigService.AppConfigModel, "login", "BiometricAuthentication") && !PinCodeService.IsBiometricEnabled();

           if (isBiometricAvailable)
           {
              var availableBiometric =  await _fingerprint.GetEnrolledBiometricTypesAsync();

              isBiometricAvailable = availableBiometric != FaceBiometricType.None;
           }

           IsBiometricInfo = isBiometricAvailable && isRequiredVersionForBiometric;
       }

       public Command<PinNodeBindableModel> PinClickCommand => new Command<PinNodeBindableModel>((PinNodeBindableModel model) =>
       {
           
       });
}
