/*
 * Backs the settings screen. The constructor decides, from a root check, the app-config block
 * lists and a biometric version check, whether the notification and biometric options are offered.
 * Prepare then loads the switch states, the country's language list and the account text. Commands
 * run the account flows (name, phone, password), open the terms, privacy and delete-account pages
 * from configured URL templates, toggle biometrics and apply a language change. Notification state
 * is reconciled with the OS permission in ViewAppeared and on return from background, using
 * secure-storage flags and hub registration. LanguageCode and _countryIso are filled lazily by
 * InitializeLanguage and reused by the URL commands.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Threading.Tasks;
using static CalreTix.BusinessLogic.Constants;
using CalreTix.BusinessLogic.Models.Configuration;
using CalreTix.BusinessLogic.Services.Interfaces;
using CalreTix.Core.BlockModels;
using CalreTix.Core.Models.Parameters;
using CalreTix.Core.Services.Interfaces;
using CalreTix.Core.ViewModels.Base;
using CalreTix.Core.ViewModels.PinManagement;
using Manpower.Biometric;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Devices;
using Microsoft.Maui.Storage;
using CommunityToolkit.Mvvm.ComponentModel;
using System.Threading;

namespace CalreTix.Core.ViewModels
{
    public partial class SettingsViewModel : BaseViewModel
    {
        #region - Constructor -

        private readonly IAuthenticationService _authenticationService;

        private readonly IPinCodeService _pinCodeService;

        private readonly IUserProfileService _userProfileService;

        private readonly IConfigurationService _configurationService;

        /// <summary>
        /// Key-value store for the notification and biometric flags read back elsewhere in this
        /// class; MAUI's GetAsync yields null for a key that was never written.
        /// </summary>
        private readonly ISecureStorage _secureStorageService;

        /// <summary>
        /// Preferences wrapper used for the "NewPasswordUpdated" and "IgnorePinLogin" flags,
        /// separate from the secure-storage entries.
        /// </summary>
        private readonly IEssentialsService _essentials;

        private readonly ISqLiteService _sqLiteService;

        private readonly IAppConfigService _appConfigService;

        /// <summary>
        /// Caches under "Login" and "Reload" are cleared through this service after a language
        /// change so data is fetched again in the new language.
        /// </summary>
        private ICacheService _cacheService;

        /// <summary>
        /// Set by ToggleNotification and consumed once by RegisterOrUnRegisterNotificationHub,
        /// which logs a single enable/disable analytics event and then clears it.
        /// </summary>
        private bool _logNotificationEnabled;

        public Action<string> UpdateWebviewUrl;

        private readonly IColors _colors;

        private readonly IJailBreakService _jailBreakService;

        private readonly IFaceAndBiometric _faceBiometric;

        public SettingsViewModel(
            IColors colors,
            IAuthenticationService authenticationService,
            IPinCodeService pinCodeService,
            IUserProfileService userProfileService,
            IConfigurationService configurationService,
            ISecureStorage secureStorageService,
            IServiceProvider serviceProvider,
            IEssentialsService essentials,
            IAppConfigService appconfigService,
            ISqLiteService sqLiteService,
            ICacheService cacheService,
            IJailBreakService jailBreakService,
            IFaceAndBiometric faceBiometric)
            : base(colors, serviceProvider)
        {
            _colors = colors;
            _configurationService = configurationService;
            _authenticationService = authenticationService;
            _pinCodeService = pinCodeService;
            _userProfileService = userProfileService;
            _secureStorageService = secureStorageService;
            _essentials = essentials;
            _sqLiteService = sqLiteService;
            _appConfigService = appconfigService;
            _cacheService = cacheService;
            _jailBreakService = jailBreakService;
            _faceBiometric = faceBiometric;
            // The root check runs once per view model; the result both hides biometrics and
            // triggers a one-time analytics event below.
            var isRooted = _jailBreakService.IsDeviceRooted();
            var isVersionRequired = _faceBiometric.RequiredBiometricVersion();
            // Every notification path in this class checks IsNotification first, so blocking the
            // "Notification" module in the current app config turns all of them into no-ops.
            IsNotification = !appconfigService.IsModuleBlocked(appconfigService.AppConfigModel, "Notification");
            // All three conditions must hold: device not rooted, "BiometricAuthentication" not
            // blocked under "login", and the biometric version check passing; for example, a
            // rooted device gets false whatever the config says.
            IsBiometric = !isRooted && !appconfigService.IsFeatureBlocked(appconfigService.AppConfigModel, "login", "BiometricAuthentication") && isVersionRequired;
            if (isRooted)
                Analytics.LogAnalytics("jail_broken");
        }

        /// <summary>
        /// Runs as async void, so the caller does not wait for it; IsBusy stays true across all the
        /// awaits below and is cleared only at the end.
        /// </summary>
        public override async void Prepare()
        {
            base.Prepare();
            ModuleName = "Settings";
            IsBusy = true;
            // The device language picks the picker's initial caption through the "Language_" +
            // code resource key.
            string osLanguage = await EssentialLocalService.GetDeviceLanguage();
            if (IsNotification)
            {
                NotificationEnabled = NotificationService.IsEmailRegistered();
            }
            BiometricEnabled = PinCodeService.IsBiometricEnabled();
            // LanguageCode doubles as the marker that the language list is loaded; if
            // InitializeLanguage finds no matching country it stays empty and the next call
            // retries.
            if (string.IsNullOrEmpty(LanguageCode))
            {
                await InitializeLanguage();
            }
            // The picker is bound to the same Languages collection that InitializeLanguage refills
            // in place, and a selection is routed to ApplyLanguageChanged.
            LanguageSelector = new CustomListPickerBlockModel(LocalizationService, NavigationService, Logger)
            {
                DataSource = Languages,
                SelctedItemText = LocalizationService.GetLocalizedString("Language_" + osLanguage),
                TitleText = LocalizationService.GetLocalizedString("SelectLanguage"),
                ItemSelectedCommand = ApplyLanguageChanged,
            };
            // Sets IsChangePasswordVisible from the signed-in user's identity provider.
            CheckIdpLocal();
            // Local accounts get the change-details message; accounts from any other identity
            // provider get the social-login variant.
            if (IsChangePasswordVisible)
            {
                AccountDescription = LocalizationService.GetLocalizedString("SettingsChangeMessage");
            }
            else
            {
                AccountDescription = LocalizationService.GetLocalizedString("SettingsSocialChangeMessage");
            }
            IsBusy = false;
        }

        #endregion Constructor

        #region - Property Changed -

        /// <summary>
        /// CommunityToolkit generates a PascalCase property with change notification for each
        /// lower-camel field marked ObservableProperty.
        /// </summary>
        [ObservableProperty, AllowNull]
        private bool isNotification;

        [ObservableProperty, AllowNull]
        private bool isBiometric;

        [ObservableProperty, AllowNull]
        private bool isChangePasswordVisible;

        [ObservableProperty, AllowNull]
        private string accountDescription;
        /// <summary>
        /// Holds the last URL built by the terms or privacy command.
        /// </summary>
        private string _htmlUrl;
        /// <summary>
        /// Each time the page appears, the current OS permission is read and stored as
        /// "NotificationStatus" via bool.ToString ("True" or "False"). The hub registration is then
        /// brought in line with it.
        /// </summary>
        public override async void ViewAppeared()
        {
            base.ViewAppeared();
            if (IsNotification)
            {
                var status = NotificationService.GetAndUpdateNotificationPermissionStatus();
                await _secureStorageService.SetAsync("NotificationStatus", status.ToString());
                // Not awaited, so ViewAppeared returns before the registration work finishes.
                RegisterOrUnRegisterNotificationHub(status);
            }
        }
        /// <summary>
        /// Without permission it only unregisters. With permission it records whether the hub is
        /// enabled, sets up the hub when it is off and not delayed, then refreshes the bound switch
        /// and logs any pending toggle event.
        /// </summary>
        private async void RegisterOrUnRegisterNotificationHub(bool permissionStatus)
        {
            if (!permissionStatus)
            {
                await NotificationService.Unregister();
                return;
            }
            var pushEnabled = NotificationService.IsNotificationHubEnabled();
            // An absent key converts to false here, so hub setup is allowed unless
            // "DelayedRegistration" was stored as a true value.
            var delayedRegistration = Convert.ToBoolean(_secureStorageService.GetAsync("DelayedRegistration").Result);

            await _secureStorageService.SetAsync("NotificationHubStatus", pushEnabled.ToString());
            // permissionStatus is always true at this point because false returned earlier.
            // Example: hub disabled and DelayedRegistration "false" means setup runs; hub already
            // enabled means nothing is registered.
            if (!pushEnabled && permissionStatus && !delayedRegistration)
            {
                var countrydata = await _sqLiteService.GetCountryDataFromDb();
                await NotificationService.SetupNotificationHub(countrydata.CountryCode);
                await NotificationService.UpdateEmailTags();
                await _secureStorageService.SetAsync("NotificationStatus", "true");
            }
            // Re-raises the change so the bound switch re-reads NotificationEnabled after
            // registration changed.
            await RaisePropertyChanged(nameof(NotificationEnabled));
            // Only a toggle that went through ToggleNotification arms this flag, so a plain page
            // appearance logs nothing.
            if (_logNotificationEnabled)
            {
                _logNotificationEnabled = false;
                Analytics.LogAnalytics(NotificationEnabled ? "notifications_enable" : "notifications_disable");
            }
        }

        /// <summary>
        /// These captions are looked up on every read, so they follow the current UI culture.
        /// </summary>
        public string HeaderTitle => LocalizationService.GetLocalizedString("Settings");

        public string ApplicationSettingsTitle => LocalizationService.GetLocalizedString("ApplicationSettings");

        public string ApplicationSettingsDescription => LocalizationService.GetLocalizedString("ApplicationSettingsDescription");

        public string NotificationSwitchLabel => LocalizationService.GetLocalizedString("NotificationLabel");

        [ObservableProperty, AllowNull]
        private CustomListPickerBlockModel languageSelector;

        [ObservableProperty, AllowNull]
        private ObservableCollection<ItemModel> languages = new();

        [ObservableProperty, AllowNull]
        private bool notificationEnabled;

        /// <summary>
        /// Private property that raises change notification through SetProperty.
        /// </summary>
        private string HtmlUrl
        {
            get { return _htmlUrl; }
            set { SetProperty(ref _htmlUrl, value); }
        }

        private Command _goToSettingsCommand;
        /// <summary>
        /// Re-entry guard for the notification switch. It is cleared right away when nothing needs
        /// to change, otherwise by ToggleNotification when the app comes back to the foreground.
        /// </summary>
        private bool excuting;
        public Command GoToSettingsCommand
        {
            get
            {
                // Created lazily once and cached; the command parameter is ignored.
                return _goToSettingsCommand ??= new Command(async (swith) =>
                {
                    if (!IsNotification)
                        return;
                    if (excuting)
                        return;
                    excuting = true;

                    var status=NotificationService.GetAndUpdateNotificationPermissionStatus();
                    {
                        // If the switch already matches the OS permission there is nothing to do.
                        // Otherwise the guard stays set and the user is sent to the system
                        // notification settings, and the foreground return path completes the
                        // change.
                        if (NotificationEnabled.ToString() == status.ToString())
                        {
                            excuting = false;
                            return;
                        }
                    }
                    // The flag is written to secure storage before the app hands control to the
                    // system settings page.
                    await _secureStorageService.SetAsync("NewPasswordUpdated", "true");
                    NotificationService.GoToNotificationSetting();
                });
            }
        }

        /// <summary>
        /// Reconciles hub registration with the device-level setting. Device on and hub off sets up
        /// the hub with the stored country code and updates email tags. Device off unregisters.
        /// Device on and hub on changes nothing. Afterwards the switch shows whether the email is
        /// registered, delayed registration is cleared and the analytics flag is armed.
        /// </summary>
        private async Task ToggleNotification()
        {
            var deviceNotify = NotificationService.IsNotificationEnabledOnDevice();
            var pushEnabled = NotificationService.IsNotificationHubEnabled();
            if (deviceNotify && !pushEnabled)
            {
                var countrydata = await _sqLiteService.GetCountryDataFromDb();
                await NotificationService.SetupNotificationHub(countrydata.CountryCode);
                await NotificationService.UpdateEmailTags();
            }
            else if (!deviceNotify)
            {
                await NotificationService.Unregister();
            }
            NotificationEnabled = NotificationService.IsEmailRegistered();
            await _secureStorageService.SetAsync("DelayedRegistration", "false");
            _logNotificationEnabled = true;
            // Releases the guard taken by GoToSettingsCommand so the switch can be used again.
            excuting = false;
        }

        private Command _changeNameCommand;
        /// <summary>
        /// Keeps the "NewPasswordUpdated" preference true while the external name update runs,
        /// passing the device language and country code. On success it reloads the profile.
        /// </summary>
        public Command ChangeNameCommand => _changeNameCommand ??= new Command(async () =>
        {
            try
            {
                IsBusy = true;
                _essentials.SetPreferences("NewPasswordUpdated", true);
                var selectedLanguage = await EssentialLocalService.GetDeviceLanguage();
                var CountryData = await _sqLiteService.GetCountryDataFromDb();
                // The last argument is true exactly when the account is not local, matching
                // IsChangePasswordVisible being false.
                var changeNameStatus = await _authenticationService.UpdateNameAsync(CountryData.CountryCode, selectedLanguage, !IsChangePasswordVisible);
                if (changeNameStatus)
                {
                    await UserProfileService.GetUserProfileAsync("Reload", true, true);
                }
            }
            catch (Exception ex)
            {
                Logger.LogException(ex);
            }
            finally
            {
                IsBusy = false;
                // Being in finally, the dialog and logout follow every attempt, whether the update
                // succeeded, returned false or threw.
                await ShowInformationDialog(LocalizationService.GetLocalizedString("SessionExpiredMessage"),
              LocalizationService.GetLocalizedString("SessionExpired"),
              LocalizationService.GetLocalizedString("SessionExpireConfirm"));

                // Logout is started before the preference is reset to false.
                LogoutCommand.Execute(false);
                _essentials.SetPreferences("NewPasswordUpdated", false);
            }
        });

        private Command _changePhoneCommand;
        /// <summary>
        /// Same shape as the name flow, but the access token is refreshed first and the profile
        /// reload passes false as its second argument instead of true.
        /// </summary>
        public Command ChangePhoneCommand => _changePhoneCommand ??= new Command(async () =>
        {
            IsBusy = true;
            try
            {
                var OSlanguage = await EssentialLocalService.GetDeviceLanguage();

                _essentials.SetPreferences("NewPasswordUpdated", true);
                await _authenticationService.GetAccessTokenAsync();
                var updatedPhone = await _authenticationService.UpdatePhoneNumberAsync(OSlanguage, !IsChangePasswordVisible);
                if (updatedPhone)
                {
                    await UserProfileService.GetUserProfileAsync("Reload", false, true);
                }
            }
            catch (Exception ex)
            {
                Logger.LogException(ex);
            }
            finally
            {
                IsBusy = false;
                await ShowInformationDialog(LocalizationService.GetLocalizedString("SessionExpiredMessage"),
                LocalizationService.GetLocalizedString("SessionExpired"),
                LocalizationService.GetLocalizedString("SessionExpireConfirm"));
                LogoutCommand.Execute(false);
                _essentials.SetPreferences("NewPasswordUpdated", false);
            }
        });

        private Command _changePasswordCommand;
        /// <summary>
        /// Unlike the name and phone flows, success does not log the user out. Logout happens only
        /// when the exception message contains the given error code, and other errors are just
        /// logged.
        /// </summary>
        public Command ChangePasswordCommand => _changePasswordCommand ??= new Command(async () =>
        {
            IsBusy = true;
            try
            {
                var OSlanguage = await EssentialLocalService.GetDeviceLanguage();

                // The flag goes to secure storage here, while the reset at the end writes the
                // preference store.
                await _secureStorageService.SetAsync("NewPasswordUpdated", "true");
                await _authenticationService.GetAccessTokenAsync();
                await _authenticationService.ChangePasswordAsync(OSlanguage);
            }
            catch (Exception ex)
            {
                Logger.LogException(ex);
                if (ex.Message.Contains("AADB2C90157"))
                {
                    LogoutCommand.Execute(false);
                }
            }
            // The catch does not rethrow, so these resets run after both the success and the error
            // path.
            IsBusy = false;
            _essentials.SetPreferences("NewPasswordUpdated", false);
        });

        private Command _termsAndConditionCommand;
        private string _countryIso;
        /// <summary>
        /// Runs only when a terms URL template is configured. The template's {0} is filled with the
        /// bare language code in US and CA and with "_" + code elsewhere; for example, "fr" gives
        /// "fr" in CA and "_fr" in any other country.
        /// </summary>
        public Command TermsAndConditionCommand => _termsAndConditionCommand ??= new Command(async () =>
        {
            if (AppConfigService?.AppConfigModel?.TermsAndConditionUrl != null)
            {
                if (string.IsNullOrEmpty(LanguageCode))
                {
                    await InitializeLanguage();
                }

                var countryData = await _sqLiteService.GetCountryDataFromDb();
                // Caching the country here lets InitializeLanguage skip its own database lookup.
                _countryIso = countryData.CountryCode;
                if (countryData.CountryCode == "US" || countryData.CountryCode == "CA")
                {
                    HtmlUrl = string.Format(AppConfigService.AppConfigModel?.TermsAndConditionUrl,
                                  LanguageCode);
                }
                else
                {
                    HtmlUrl = string.Format(AppConfigService.AppConfigModel?.TermsAndConditionUrl,
                                           "_" + LanguageCode);
                }
                // Opened through the system launcher without awaiting; failures are only logged.
                OpenUrlInOutSideWebView(HtmlUrl);
            }
        });

        [ObservableProperty, AllowNull]
        private bool biometricEnabled;

        /// <summary>
        /// Re-entry guard for the biometric switch, cleared on every exit path.
        /// </summary>
        public bool isTurnOnScreenLockButtonTapped { get; set; }

        private Command _turnOnScreenLockCommand;
        /// <summary>
        /// The switch binding has already updated BiometricEnabled to the requested state when this
        /// runs, while PinCodeService holds the stored one. When they are equal the command returns
        /// without any service calls.
        /// </summary>
        public Command TurnOnScreenLockCommand => _turnOnScreenLockCommand ??= new Command(async (swith) =>
        {
            try
            {
                if (!isTurnOnScreenLockButtonTapped)
                {
                    isTurnOnScreenLockButtonTapped = true;
                    if (PinCodeService.IsBiometricEnabled() == BiometricEnabled)
                    {
                        isTurnOnScreenLockButtonTapped = false;
                        return;
                    } //To prevent API calling when switching tabs

                    // Turning on goes through device authentication. Turning off asks for
                    // confirmation first, with Face ID wording on iOS and screen-lock wording on
                    // other platforms.
                    if (BiometricEnabled)
                    {
                        await EnableBiometric();
                    }
                    else
                    {
                        var title = DeviceInfo.Platform == DevicePlatform.iOS ? LocalizationService.GetLocalizedString("DisableFaceIdText") : LocalizationService.GetLocalizedString("DisableScreenlockText");
                        var description = DeviceInfo.Platform == DevicePlatform.iOS ? LocalizationService.GetLocalizedString("DisableFaceIdDescription") : LocalizationService.GetLocalizedString("DisablelockDescription");
                        var popupParam = new DialogViewParameterModel(null, TypeButton.CancelAndOk, title, description, "");
                        var result = await NavigationService.ShowPopupAsync<DialogViewModel>((viewModel) =>
                        {
                            viewModel.Prepare(popupParam);
                        }, new PopupClear { ReturnData = ReturnButton.CancelAndOk });
                        var response = (ReturnButton)result;

                        IsBusy = true;
                        await Task.Delay(1000);
                        // On OK biometrics are disabled for the user's object id, a reset
                        // confirmation flag is stored as "True" and the app goes to PIN login. On
                        // cancel the switch is flipped back on.
                        if (response == ReturnButton.Ok)
                        {
                            var azureObjectId = await GetAzureB2CObjectId();
                            await PinCodeService.SetBiometricEnabled(false, azureObjectId);
                            Analytics.LogAnalytics("settings_biometrics_off");
                            await _secureStorageService.SetAsync("BiometricResetRequestConfirmation", bool.TrueString);
                            await NavigationService.Navigate<PinLoginViewModel>();
                        }
                        else
                        {
                            BiometricEnabled = true;
                        }
                    }
                    // The guard is released only after a short pause; finally clears IsBusy and
                    // the guard again in case an exception skipped this.
                    IsBusy = true;
                    await Task.Delay(300);
                    isTurnOnScreenLockButtonTapped = false;
                }
            }
            catch (Exception ex)
            {
                Logger.LogException(ex);
            }
            finally
            {
                IsBusy = false;
                isTurnOnScreenLockButtonTapped = false;
            }
        });

        /// <summary>
        /// Prevents a second "not enabled on device" alert from stacking while one is on screen.
        /// </summary>
        private bool alertShown;

        /// <summary>
        /// First checks that a strong authenticator is available. If so it prompts with password
        /// fallback allowed and, on success, stores biometrics as enabled for the user's object id.
        /// A failed prompt or an unavailable authenticator sets the switch back to off.
        /// </summary>
        public async Task EnableBiometric()
        {
            var authenticationStatus = await _faceBiometric.GetAuthenticationStatusAsync(FaceAuthenticatorStrength.Strong);
            if (authenticationStatus == FaceBiometricStatus.Success)
            {
                FaceAuthenticationRequest faceAuthenticationRequest = new FaceAuthenticationRequest()
                {
                    Title = LocalizationService.GetLocalizedString("UnlockMyCalreTix"),
                    Subtitle = LocalizationService.GetLocalizedString("UnlockMyCalreTix"),
                    NegativeText = LocalizationService.GetLocalizedString("UsePassword"),
                    Description = LocalizationService.GetLocalizedString("UnlockMyCalreTixLongText"),
                    AllowPasswordAuth = true
                };
                FaceAuthenticationResponse authenticationResponse = await _faceBiometric.AuthenticateAsync(faceAuthenticationRequest, CancellationToken.None);
                if (authenticationResponse.Status == FaceBiometricResponseStatus.Success)
                {
                    var azureObjectId = await GetAzureB2CObjectId();
                    await PinCodeService.SetBiometricEnabled(true, azureObjectId);
                    Analytics.LogAnalytics("settings_biometrics_on");
                }
                else
                {
                    BiometricEnabled = false;
                }
            }
            else
            {
                // platform lavel Bio metric not exist
                BiometricEnabled = false;
                if (!alertShown)
                {
                    alertShown = true;
                    await ShowAlert(LocalizationService.GetLocalizedString("BiometricInDeviceNotEnable"),
                        LocalizationService.GetLocalizedString("EnableBiometricInDevice"));
                    alertShown = false;
                }
            }
        }

        /// <summary>
        /// Guard against starting a second language change while the first is still being set up.
        /// </summary>
        public bool IsLanguageAppyClicked { get; set; }
        /// <summary>
        /// A new Command is created on each read. The flow stores the chosen code, switches the
        /// thread cultures, resets app config and caches, and navigates to the configuration
        /// screen.
        /// </summary>
        public Command ApplyLanguageChanged
        {
            get
            {
                return new Command(async (selectedItem) =>
                {
                    if (!IsLanguageAppyClicked)
                    {
                        IsLanguageAppyClicked = true;
                        IsBusy = true;
                        var previousLanguage = await EssentialLocalService.GetDeviceLanguage();
                        ItemModel selectedData = selectedItem as ItemModel;
                        // The selected item is expected to be one of the ItemModel entries built
                        // by InitializeLanguage, whose Data holds the raw language code.
                        string languageCode = (string)selectedData.Data;
                        await SecureStorageService.SetAsync("SelectedLanguage", languageCode);
                        //Set Culture Language
                        var language = new System.Globalization.CultureInfo(languageCode);

                        System.Threading.Thread.CurrentThread.CurrentCulture = language;
                        System.Threading.Thread.CurrentThread.CurrentUICulture = language;
                        System.Globalization.CultureInfo.DefaultThreadCurrentCulture = language;
                        System.Globalization.CultureInfo.DefaultThreadCurrentUICulture = language;

                        // Re-raises LoadingMessage so the busy text is read again under the new
                        // culture.
                        RaisePropertyChanged(nameof(LoadingMessage));
                        // The guard is released here, before the remaining awaits, so a new
                        // selection can begin while this one is still finishing.
                        IsLanguageAppyClicked = false;

                        _essentials.SetPreferences("IgnorePinLogin", true);
                        await SecureStorageService.SetAsync("appConfigVersion", "-1");
                        // The analytics category records the change as "old>new", for example
                        // "en>fr".
                        var parameters = new Dictionary<string, object>
                        {
                            {"category",previousLanguage + ">"+ languageCode }
                        };
                        Analytics.LogAnalytics("settings_language_change", parameters);
                        // When notifications were stored as bool.TrueString, the hub is
                        // unregistered and registration is started again without awaiting.
                        if (IsNotification)
                        {
                            var notificationStatus = await _secureStorageService.GetAsync("NotificationStatus");
                            if (!string.IsNullOrEmpty(notificationStatus) && notificationStatus == bool.TrueString)
                            {
                                await NotificationService.Unregister();
                                RegisterOrUnRegisterNotificationHub(true);
                            }
                        }
                        // Clearing the app config, the Accept-Language header and the
                        // "Login"/"Reload" caches before navigating makes the configuration screen
                        // load everything afresh.
                        AppConfigService.AppConfigModel = null;
                        BusinessLogic.Services.RestApiClient.AcceptLanguage = await EssentialLocalService.GetDeviceLanguage();
                        await _cacheService.ClearCacheDetails("Login");
                        await _cacheService.ClearCacheDetails("Reload");
                        await NavigationService.Navigate<AppConfigurationViewModel>();
                        IsBusy = false;
                    }

                });
            }
        }

        /// <summary>
        /// Async void helper, so callers cannot await it; any exception from the launcher is caught
        /// and logged.
        /// </summary>
        private async void OpenUrlInOutSideWebView(string url)
        {
            try
            {
                await Launcher.OpenAsync(url);
            }
            catch (System.Exception ex)
            {
                Logger.LogException(ex);
            }
        }

        #endregion Methods
        /// <summary>
        /// Empty until InitializeLanguage finds the user's country; Prepare and the URL commands
        /// test for that to trigger loading.
        /// </summary>
        public string LanguageCode { get; set; }
        /// <summary>
        /// Resolves the country (reusing _countryIso when set), fetches the country configurations
        /// for this app version, and takes the language code and supported languages from the
        /// matching entry. With no match, LanguageCode and Languages stay as they were. A
        /// token-required exception handled by the base class ends the method quietly; any other
        /// exception is logged.
        /// </summary>
        public async Task InitializeLanguage()
        {
            try
            {
                if (string.IsNullOrEmpty(_countryIso))
                {
                    var countryData = await _sqLiteService.GetCountryDataFromDb();
                    _countryIso = countryData.CountryCode;
                }
                var countryConfigurations = await _appConfigService.GetAppCountriesAsync(AppVersion, "Retain");

                // The Exists check guarantees that the FirstOrDefault below finds an entry, so
                // appConfigModel is not null inside this block.
                if (countryConfigurations != null && countryConfigurations.Count > 0 && countryConfigurations.Exists(a => a.CountryCode == _countryIso))
                {
                    var appConfigModel = countryConfigurations.Where(countryData => countryData.CountryCode == _countryIso).FirstOrDefault();
                    LanguageCode = await LocalizationService.GetLanguageCodeSelectedCountry(appConfigModel);
                    // Clearing and refilling keeps the same collection instance the picker is
                    // bound to.
                    Languages.Clear();
                    foreach (var item in appConfigModel.SupportedLanguages)
                    {
                        // The display text comes from the "Language_" + code resource, and Data
                        // keeps the raw code that ApplyLanguageChanged reads back.
                        Languages.Add(new ItemModel { DisplayText = LocalizationService.GetLocalizedString("Language_" + item), Data = item });
                    }

                }
            }
            catch (Exception ex)
            {
                if (await HandleTokenRequiredException(ex))
                {
                    return;
                }
                Logger.LogException(ex);
            }
        }

        private Command _privacyPolicyCommand;

        /// <summary>
        /// Builds the URL the same way as the terms command, using the privacy template, but does
        /// not update _countryIso.
        /// </summary>
        public Command PrivacyPolicyCommand => _privacyPolicyCommand ??= new Command(async () =>
        {
            if (AppConfigService?.AppConfigModel?.PrivacyUrl != null)
            {
                if (string.IsNullOrEmpty(LanguageCode))
                {
                    await InitializeLanguage();
                }
                var countryData = await _sqLiteService.GetCountryDataFromDb();
                if (countryData.CountryCode == "US" || countryData.CountryCode == "CA")
                {
                    HtmlUrl = string.Format(AppConfigService?.AppConfigModel?.PrivacyUrl,
                                LanguageCode);
                }
                else
                {
                    HtmlUrl = string.Format(AppConfigService?.AppConfigModel?.PrivacyUrl,
                                   "_" + LanguageCode);
                }
                OpenUrlInOutSideWebView(HtmlUrl);
            }
        });

        /// <summary>
        /// Filled by Initialize, and empty when the configuration does not allow showing it.
        /// </summary>
        public string DeviceId
        {
            get;
            set;
        }

        /// <summary>
        /// Shows the external-link icon when a delete URL is configured and the red delete icon
        /// otherwise, matching the two branches of DeleteAccount.
        /// </summary>
        public string DeleteIcon => string.IsNullOrEmpty(AppConfigService?.AppConfigModel?.DeleteAccountUrl) ? "delete_red_icon" : "external_link_red";

        public Command DeleteAccountCommand => new(async () =>
        {
            await DeleteAccount();
        });

        /// <summary>
        /// With a configured URL the account page is only opened externally. Otherwise the user
        /// confirms in a popup and the delete request runs only on Confirm.
        /// </summary>
        private async Task DeleteAccount()
        {
            var taskReplace = false;
            if (!string.IsNullOrEmpty(AppConfigService?.AppConfigModel?.DeleteAccountUrl))
            {
                OpenUrlInOutSideWebView(AppConfigService.AppConfigModel?.DeleteAccountUrl);
            }
            else
            {
                var popupParam = new DialogViewParameterModel(null, TypeButton.CancelAndConfirm, LocalizationService.GetLocalizedString("ConfirmDelete"), string.Format(LocalizationService.GetLocalizedString("DeleteAccountConfirmation")), "");
                var result = await NavigationService.ShowPopupAsync<DialogViewModel>((viewModel) =>
                {
                    viewModel.Prepare(popupParam);
                }, new PopupClear { ReturnData = ReturnButton.Cancel });
                var response = (ReturnButton)result;
                if (response == ReturnButton.Confirm)
                {
                    taskReplace = true;
                }
                try
                {
                    if (taskReplace)
                    {
                        IsBusy = true;
                        var deleteResponse = await _userProfileService.DeleteUserAccount();
                        IsBusy = false;
                        // String.Contains is ordinal and case-sensitive, so only a status holding
                        // lowercase "success" counts as deleted.
                        if (deleteResponse.Status.Contains("success"))
                        {
                            await ShowInformationDialog(LocalizationService.GetLocalizedString("DeletedSuccessfully"),
                                LocalizationService.GetLocalizedString("SuccessText"),
                                LocalizationService.GetLocalizedString("Ok")).ContinueWith(async (t) =>
                                {
                                    if (t.Result)
                                    {
                                        LogoutCommand.Execute(false);
                                    }
                                }, TaskScheduler.FromCurrentSynchronizationContext());
                        }
                        else
                        {
                            await ShowAlert(LocalizationService.GetLocalizedString("ErrorText"),
                            LocalizationService.GetLocalizedString("DeleteFailed"));
                        }
                    }
                }
                catch (Exception ex)
                {
                    // A token-required exception handled by the base class returns without showing
                    // the failure alert.
                    if (await HandleTokenRequiredException(ex))
                    {
                        return;
                    }
                    IsBusy = false;
                    await ShowAlert(LocalizationService.GetLocalizedString("ErrorText"),
                        LocalizationService.GetLocalizedString("DeleteFailed"));
                }
            }
        }

        /// <summary>
        /// Coming back from the system settings opened by GoToSettingsCommand lands here, which
        /// completes the notification change and releases its guard.
        /// </summary>
        public override async void BackGroundToForground()
        {
            base.BackGroundToForground();
            await ToggleNotification();
        }
        /// <summary>
        /// A "ReturnValue" is parsed from its string form, with null treated as "", so true or
        /// "True" sets IsAvoidReload and anything else leaves it. Returning from PinLoginViewModel
        /// refreshes the notification switch.
        /// </summary>
        public override void ApplyQueryAttributes(IDictionary<string, object> query)
        {
            base.ApplyQueryAttributes(query);

            if (query == null)
                return;

            object returnValue;
            query.TryGetValue("ReturnValue", out returnValue);
            bool.TryParse((returnValue ?? "").ToString(), out bool isreturnvalue);
            if (isreturnvalue)
            {
                IsAvoidReload = true;
            }

            object? returnFrom;
            query.TryGetValue("ReturnFrom", out returnFrom);
            if (returnFrom != null && returnFrom.Equals(nameof(PinLoginViewModel)))
            {
                NotificationEnabled = NotificationService.IsEmailRegistered();
            }
        }

        /// <summary>
        /// Reloading simply repeats Initialize.
        /// </summary>
        protected async override Task ReloadAsync()
        {
            await Initialize();
        }
        /// <summary>
        /// The device id is read from secure storage only when the configuration allows showing it,
        /// and the change is raised before base initialization runs.
        /// </summary>
        public override async Task Initialize()
        {
            if (_configurationService.Configuration.DisplayDeviceId)
            {
                DeviceId = await _secureStorageService.GetAsync("device_id");
            }
            else
            {
                DeviceId = string.Empty;
            }
            await RaisePropertyChanged(nameof(DeviceId));
            await base.Initialize();
        }

        /// <summary>
        /// new Uri throws for a relative or malformed string; the page opens in the
        /// system-preferred browser with the title bar hidden.
        /// </summary>
        public async Task<bool> OpenBrowser(string htmlUrl)
        {
            var uri = new Uri(htmlUrl);
            var options = new BrowserLaunchOptions
            {
                LaunchMode = BrowserLaunchMode.SystemPreferred,
                TitleMode = BrowserTitleMode.Hide
            };

            return await Browser.Default.OpenAsync(uri, options);
        }

        /// <summary>
        /// Compares the identity provider to "local" after ToLower, so "Local" counts as local and
        /// any other value does not. A missing context or an empty Idp is treated as local.
        /// </summary>
        public async void CheckIdpLocal()
        {
            var context = await _authenticationService.GetUserContextAsync();
            if (context != null && !string.IsNullOrEmpty(context.Idp))
            {
                IsChangePasswordVisible = context.Idp.ToLower().Equals("local");
            }
            else
            {
                IsChangePasswordVisible = true;
            }
        }
    }
}
