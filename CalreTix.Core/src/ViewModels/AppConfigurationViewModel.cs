/*
 * Runs the startup sequence when the configuration screen appears: it prepares the local SQLite
 * database, applies the device language, and then decides where the user goes next. MoveToNext
 * drives the flow. Without a saved country it runs the logout command. With one, it configures the
 * B2C client and language resources and refreshes the app configuration against versions from the
 * update service. It then re-registers or unregisters push notifications and routes to the
 * dashboard or to a biometric, PIN, PIN-lock, login or country-selection screen. Version markers
 * kept in secure storage decide whether config data is requested with "Reload" or "Retain".
 */
using CalreTix.BusinessLogic;
using CalreTix.BusinessLogic.Exceptions;
using CalreTix.BusinessLogic.Models.Configuration;
using CalreTix.BusinessLogic.Services;
using CalreTix.BusinessLogic.Services.Interfaces;
using CalreTix.BusinessLogic.Services.Interfaces.Azure;
using CalreTix.Core.Models;
using CalreTix.Core.Services;
using CalreTix.Core.Services.Interfaces;
using CalreTix.Core.ViewModels.Base;
using CalreTix.Core.ViewModels.PinManagement;
using Microsoft.Maui.Storage;
using System.Collections.Generic;
using System.Threading.Tasks;
using CalreTix.Core.Helpers;
using Manpower.Biometric;
using System;

namespace CalreTix.Core.ViewModels
{
	public class AppConfigurationViewModel : BaseViewModel
	{
		private readonly ISecureStorage _secureStorageService;
		private readonly ISqLiteService _sqLiteService;
		private readonly IDataBaseService _dataBaseService;

		private readonly IConfigurationService _configurationService;
		private readonly IEssentialsService _essentialsService;
		private readonly IPinCodeService _pinCodeService;
		private readonly IAuthenticationService _authenticationService;

		private readonly IUserProfileService _userProfileService;
        private readonly IAlertService _alertService;
        private readonly IAppLinkService _appLinkService;
        private readonly IAppUpdateService _appUpdateService;
		/// <summary>
		/// Used only to read which biometric types are enrolled when choosing between biometric and
		/// PIN login.
		/// </summary>
		private readonly IFaceAndBiometric _fingerprint;
        private readonly IColors _colors; 
		private readonly ICacheService _cacheService;
        public string AppConfigLoadingMessage => LocalizationService.GetLocalizedString("AppConfigurationLoadingMessage");
        public AppConfigurationViewModel(IColors colors,
			ISecureStorage secureStorageService,
			ISqLiteService sqLiteService,
			IDataBaseService dataBaseService,
			IConfigurationService configurationService,
			IEssentialsService essentialsService,
			IPinCodeService pinCodeService,
			IServiceProvider serviceProvider,
			IAuthenticationService authenticationService, IUserProfileService userProfileService, IAlertService alertService, IAppLinkService appLinkService, IAppUpdateService appUpdateService, IFaceAndBiometric fingerprint, ICacheService cacheService)
			  : base(colors, serviceProvider)
		{
			_colors = colors;
			_secureStorageService = secureStorageService;
			_sqLiteService = sqLiteService;
			_dataBaseService = dataBaseService;
			_configurationService = configurationService;
			_essentialsService = essentialsService;
			_pinCodeService = pinCodeService;
			_authenticationService = authenticationService;
            _userProfileService = userProfileService;
            _alertService = alertService;
            _appLinkService = appLinkService;
            _appUpdateService = appUpdateService;
			_fingerprint= fingerprint;
            _cacheService = cacheService;
            IsAovidDeeplinking = true;
		}

        /// <summary>
        /// The database is set up first because MoveToNext reads the saved country from the SQLite
        /// tables that CreateDatabase creates.
        /// </summary>
        public override async void ViewAppeared()
        {
            base.ViewAppeared();
              await  CreateDatabase();
               
                var deviceLanguage =await _essentialsService.GetDeviceLanguage();
                InitializeLanguage(deviceLanguage);

                 await MoveToNext();
        }

		/// <summary>
		/// When CheckDataBaseExist returns true, it creates the database and its country, metadata,
		/// consents-version, language-resource, bullhorn-id and cache-config tables in that order.
		/// MigrateOldDataIfAny runs whichever way that check goes. Nothing runs if the database
		/// service is null, and any exception is logged and swallowed, so startup continues to the
		/// language and navigation steps.
		/// </summary>
		private async Task CreateDatabase()
		{
			try
			{
                Logger.Log("Entred database", "CreateDatabase");
                if (_dataBaseService != null)
				{
                    Logger.Log("Entred CheckDataBaseExist", "CreateDatabase");
                    if (_dataBaseService.CheckDataBaseExist())
					{
                        Logger.Log("Entred Not db found", "CreateDatabase");
                        _dataBaseService.CreateDataBase();

                        Logger.Log("Entred Create country", "CreateDatabase");
                        await _dataBaseService.CreateAppCountryTable();

                        Logger.Log("Entred Metadata", "CreateDatabase");
                        await _dataBaseService.CreateTable();

                        Logger.Log("Entred consents version", "CreateDatabase");
                        await _dataBaseService.CreateConsentsVersionTable();

                        Logger.Log("Entred resource table", "CreateDatabase");
                        await _dataBaseService.CreateTableForLanguageResource();

                        Logger.Log("Entred Create bullhornID", "CreateDatabase");
                        await _dataBaseService.CreateBullhornIdTable();

						await _dataBaseService.CreateCacheconfigTable();
					}
					await _dataBaseService.MigrateOldDataIfAny();
				}
			}
			catch (System.Exception e)
			{
                Logger.Log("CreateDatabase:" + e, "CreateDatabase");
            }
		}


		/// <summary>
		/// The country check and the country row read both happen before branching. With no saved
		/// country, the logout command runs with true and the method returns before the
		/// notification and navigation steps. Any exception is logged and shown as an alert with an
		/// empty title and the exception message.
		/// </summary>
		private async Task MoveToNext()
		{
			try
			{
		  		bool isCountrySelected = await IsAppCountrySelected();
                var countrydetail = await _sqLiteService.GetCountryDataFromDb();
                if (isCountrySelected)
				{
					// B2C and resource setup runs before InitAppConfig. Its own failures are
					// logged rather than thrown, so config loading still runs.
					await SetPublicClientApplication();

					await InitAppConfig(countrydetail.CountryCode);
				}
				else
				{
					LogoutCommand.Execute(true);
					return;
				}

                await ReresisterNotificationHub(isCountrySelected);

                await CheckCountryDataFromDbAndNavigate(Logger, isCountrySelected, countrydetail);
            }
			catch (System.Exception e)
			{
                Logger.Log("Register:" + e, "MoveToNext");
                await _alertService.ShowAlert("", e.Message);
            }
		}

		/// <summary>
		/// Three cases apply. If device notifications are on but the hub is not enabled, it sets up
		/// the hub for the stored country code and updates the email tags. If device notifications
		/// are off, it unregisters. If both are on, nothing changes.
		/// </summary>
		private async Task ReresisterNotificationHub(bool isCountrySelected)
		{
			if (!isCountrySelected) return;

			var notificationStatus = NotificationService.IsNotificationEnabledOnDevice();
			var isNotificationHubEnabled = NotificationService.IsNotificationHubEnabled();

			if (notificationStatus && !isNotificationHubEnabled)
			{
				var countrydetail = await _sqLiteService.GetCountryDataFromDb();
				await NotificationService.SetupNotificationHub(countrydetail.CountryCode);
				await NotificationService.UpdateEmailTags();
			}
			else if (!notificationStatus)
			{
				await NotificationService.Unregister();
			}
		}

		/// <summary>
		/// The background/locked flag is cleared before the check. A PIN service exception counts
		/// as no saved PIN, which sends the user down the login path.
		/// </summary>
		private async Task<bool> CheckThePin()
		{
			_pinCodeService.ClearSentToBackgroundOrLockedFlag();
			bool IsPinSavedNotNull;
			try
			{
				return await _pinCodeService.IsPinSavedAsync();
			}
			catch (System.Exception)
			{
				return IsPinSavedNotNull = false;
			}

		}

		private async Task<bool> IsAppCountrySelected()
		{
			return await _sqLiteService.CheckCountryCodeIsSaved();
		}

		/// <summary>
		/// Does nothing beyond logging when no country is selected. Otherwise it points the Azure
		/// B2C client at that country and then loads its resource details.
		/// </summary>
		private async Task SetPublicClientApplication()
		{
			Logger.Log("SetPublicClientApplication", "SetPublicClientApplication");
			try
			{
				var country = await _sqLiteService.GetSelectedAppCountry();
				if (country is not null)
				{
					var countryCode = country.CountryCode;
                    await MauiServiceProvider.GetService<IAzureB2CPublicClientService>().SetPublicClientApplication(countryCode);
					await new ResourceHelper().ResxFileDetails(_secureStorageService, Logger, _configurationService, _essentialsService, _sqLiteService, _dataBaseService, country.CountryCode);
				}
			}
			catch (System.Exception e)
			{
				Logger.Log(e);
			}

			Logger.Log("SetPublicClientApplication completed", "SetPublicClientApplication");
		}

	

		/// <summary>
		/// Stores metadata with the current app version for every country except "US". A missing
		/// selected country throws on the CountryCode read, and that exception is only logged.
		/// </summary>
		private async Task LoadMetaData()
		{
			try
			{
				var country = await _sqLiteService.GetSelectedAppCountry();

                if (country.CountryCode != "US")
				{
					await _sqLiteService.SaveMetadataToDb(country.CountryCode, EssentialLocalService.GetAppVersion());
				}
            }
			catch (System.Exception e)
			{
				Logger.Log(e);
			}
		}

        /// <summary>
        /// With a saved PIN, a one-shot IgnorePinLogin preference goes straight to the dashboard.
        /// Otherwise it goes to biometric login when the device is not rooted, biometrics are
        /// enabled and an enrolled type exists; if not, to the PIN lock screen when locked, or else
        /// to PIN login. Without a PIN, it goes to login for the saved country or to country
        /// selection.
        /// </summary>
        private async Task CheckCountryDataFromDbAndNavigate(ILogger Logger, bool isCountrySelected, AppCountries countrydetail)
		{
			if (await CheckThePin())
			{
				Logger.Log("Reached pushedPinLoginViewModel", "CheckCountryDataFromDbAndNavigate");
				Analytics.UserStatus = "logged in";
				RestApiClient.AcceptLanguage = await _essentialsService.GetDeviceLanguage();
                Logger.Log("Completedsetupcountrycode", "CheckCountryDataFromDbAndNavigate");
				await LoadMetaData();
                if (EssentialLocalService.GetPreferences("IgnorePinLogin", false))
                {
                    // Reset before navigating, so the PIN bypass applies to this launch only.
                    EssentialLocalService.SetPreferences("IgnorePinLogin", false);
                    await NavigationService.Navigate<DashboardViewModel>();
                    return;
                }
                var _jailBrokenRootedDeviceChecker = MauiServiceProvider.GetService<IJailBreakService>();
                bool isDeviceRooted = _jailBrokenRootedDeviceChecker.IsDeviceRooted();
                var biometricEnabeled = PinCodeService.IsBiometricEnabled();
                var faceBiometricType = await _fingerprint.GetEnrolledBiometricTypesAsync();
                if (!isDeviceRooted & biometricEnabeled && faceBiometricType != FaceBiometricType.None)
                {
                    await NavigationService.Navigate<BiometricLoginViewModel>();
                }
                else
                {
					var pinLock = await PinCodeService.IsPinLockedAsync();
                    if(pinLock)
					{
						await Task.Delay(750);
                        await NavigationService.Navigate<PinLockViewModel>();
					}
					else
					{
                        await NavigationService.Navigate<PinLoginViewModel>();
                    }
                }
			}
			else
			{
				

				// A pending deep link is turned into an invoked app link, so it is no longer
				// marked as coming from a deep link once the user reaches login.
				if (_appLinkService.AppLinkFromDeepLink)
				{
					_appLinkService.SetAppLinkFromDeepLink(false);
					_appLinkService.SetIsAppLinkInvoked(true);
				}

				Logger.Log("Reached pushedLoginViewModel", "CheckCountryDataFromDbAndNavigate");
				Analytics.UserStatus = "not logged in";
				if (isCountrySelected)
				{
					await NavigationService.Navigate<LoginViewModel, string>(countrydetail.CountryCode);
				}
				else
				{
					await NavigationService.Navigate<CountrySelectionViewModel>();

				}
			}
		}

		/// <summary>
		/// Example: stored appConfigVersion "3" and a reported "4" cause a mismatch. The country
		/// list is refetched with "Reload", the matching country row is saved, and the config is
		/// fetched with "Reload". Equal versions fetch it with "Retain". The stored version becomes
		/// "4" only if a config model comes back.
		/// </summary>
		private async Task InitAppConfig(string countryCode)
		{
            try
            {	
				await _cacheService.SaveToForceLogoutDb();
                string _appConfigCurrentVersion = await SecureStorageService.GetAsync("appConfigVersion");
                bool configVersionMismatch = false;
                var platform = _essentialsService.GetDevicePlatform();
                var osVersion = _essentialsService.GetDeviceOsVersion();
                var version = _essentialsService.GetAppVersion();
                var appUpdate = await _appUpdateService.GetAppUpdateStatusAsync(version, platform, osVersion, "Retain");

                // A missing stored version, or a null update status whose version is then null,
                // also counts as a mismatch.
                if (_appConfigCurrentVersion == null || _appConfigCurrentVersion != appUpdate?.AppConfigVersion)
                {
                    configVersionMismatch = true;
                }

                if (configVersionMismatch)
                {
                    var countries = await AppConfigService.GetAppCountriesAsync(AppVersion, "Reload");
					if (countries != null)
					{
						// Only the first country whose code matches is saved; a fetch of null
						// skips this step.
						foreach (var country in countries)
						{
							if (country.CountryCode == countryCode)
							{
								await _sqLiteService.SaveCountrySelectionDataToSqlLiteDb(country);
                                break;
							}
						}
					}
                }

				var currentSmartNudgeVersion = await SecureStorageService.GetAsync("SmartNudgeVersion");

				// A new or changed smart-nudge version sets SmartNudgeShow to "True" and records
				// that version, so the nudge is flagged again once per version change.
				if(currentSmartNudgeVersion == null || currentSmartNudgeVersion != appUpdate?.SmartNudgeVersion){
                    await SecureStorageService.SetAsync("SmartNudgeShow", bool.TrueString);
					await SecureStorageService.SetAsync("SmartNudgeVersion",appUpdate?.SmartNudgeVersion);
				}

                var param = new Dictionary<string, object>();
                param.Add("country_selected", countryCode);
                Analytics.LogAnalytics("country_select", param);
                Analytics.UserRegion = countryCode;

				await InitLatestCacheConfig(countryCode, appUpdate?.CacheSettingsVersion);
                // Cleared first so that, if the fetch throws, no configuration from an earlier run
                // is left in the shared AppConfigService.AppConfigModel.
                AppConfigService.AppConfigModel = null;
                var updateStatus = configVersionMismatch ? "Reload" : "Retain";
                AppConfigService.AppConfigModel = await AppConfigService.GetAppConfigAsync(AppVersion, MobilePlatform, OsVersion, countryCode, updateStatus);
                if (AppConfigService.AppConfigModel != null)
                {
                    await SecureStorageService.SetAsync("appConfigVersion", string.IsNullOrEmpty(appUpdate?.AppConfigVersion) ? string.Empty : appUpdate?.AppConfigVersion);
                    // SmartNudgeEnabled stores "True" unless the "smartNudges" feature of "login"
                    // is blocked in the fetched config.
                    var smartNudgesStatus = !AppConfigService.IsFeatureBlocked(AppConfigService.AppConfigModel, "login", "smartNudges");
                    await SecureStorage.SetAsync("SmartNudgeEnabled", smartNudgesStatus.ToString());
                }
            }
            catch (CalreTix.BusinessLogic.Exceptions.ServiceAuthenticationException ex)
            {
                await HandleTokenRequiredException(ex);
            }
            catch (CustomHttpRequestException ex)
            {
                if (ex.Type != "APPCONFIG_URL_NOT_FOUND")
                    await ShowAlert(LocalizationService.GetLocalizedString("AlertError"),LocalizationService.GetLocalizedString("AlertErrorDescription"), ex);

            }
            catch (System.Exception ex)
            {
                await ShowAlert(LocalizationService.GetLocalizedString("AlertError"), LocalizationService.GetLocalizedString("AlertErrorDescription"), ex);
            }
        }
	}
}
