/*
 * Loads app configuration, country lists, smart nudge lists, language resources and cache settings
 * through the RestApiClient inherited from BaseApiService. The config, country and authenticated
 * nudge methods read a JSON string from ICacheService under a CacheMethods key, deserialize it on
 * a hit, and on a miss call the API and cache the serialized result when it is non-null.
 * IsModuleBlocked and IsFeatureBlocked inspect a model given by the caller, while GetMenuItems
 * filters the AppConfigModel property, which it loads once through GetAppConfigAsync. IsMocked
 * decides whether nudge lists come from the API or from embedded JSON.
 */
using CalreTix.BusinessLogic.Models.Configuration;
using CalreTix.BusinessLogic.Models.SmartNudges;
using CalreTix.BusinessLogic.Services.Interfaces;
using Newtonsoft.Json;

namespace CalreTix.BusinessLogic.Services
{
    public class AppConfigService : BaseApiService, IAppConfigService
    {
        private ILogger _logger;
        private ICacheService _cacheService;

        public AppConfigService(IRestApiClient restApiClient, IConfigurationService configurationService, ILogger logger, ICacheService cacheService)
            : base(restApiClient, configurationService)
        {
            _logger = logger;
            _cacheService = cacheService;
            // The flag is read from configuration once, here. It is null when ConfigurationService
            // or its Configuration is null, and the nudge methods then take the embedded JSON
            // path, just as they do when it is true.
            IsMocked = ConfigurationService?.Configuration?.IsMocked;
        }

        /// <summary>
        /// GetAppConfigAsync returns its result without setting this property. Only GetMenuItems
        /// fills it, and callers may also assign it.
        /// </summary>
        public AppConfigModel AppConfigModel { get; set; }

        bool? _isMocked = null;
        /// <summary>
        /// The nudge methods read this value at call time, so setting it after construction changes
        /// where the next uncached nudge list comes from.
        /// </summary>
        public bool? IsMocked
        {
            get
            {
                return _isMocked;
            }
            set
            {

                _isMocked = value;
            }
        }

        /// <summary>
        /// clearPage is passed unchanged to GetCacheDetail, which decides how it affects the
        /// lookup. The cache key is only CacheMethods.AppConfig, so on a hit the stored config is
        /// returned whatever appVersion, platform or country is passed.
        /// </summary>
        public async Task<AppConfigModel> GetAppConfigAsync(string appVersion, string mobilePlatform, string osVersion = null, string? countryCode = null, string clearPage = "Retain")
        {
            // check in-memory cache
            string appConfigData = await _cacheService.GetCacheDetail(CacheMethods.AppConfig, clearPage);

            AppConfigModel? appConfigModelData;
            // A null or empty cached string counts as a miss.
            if (!string.IsNullOrEmpty(appConfigData))
            {
                appConfigModelData = JsonConvert.DeserializeObject<AppConfigModel>(appConfigData);
            }
            else
            {
                // if data not found call the api
                string apiUrl = $"{Constants.ApiConstants.GetAppConfigPath}?appVersion={appVersion}&mobilePlatform={mobilePlatform}&osVersion={osVersion}";
                // The country parameter is added only when a code is given. For example,
                // appVersion 5.1, mobilePlatform android, a null osVersion and country IT give
                // "?appVersion=5.1&mobilePlatform=android&osVersion=&country=IT", because
                // interpolating null yields an empty value.
                if (!string.IsNullOrEmpty(countryCode))
                {
                    apiUrl = apiUrl + "&country=" + countryCode;
                }
                    appConfigModelData = await RestApiClient.GetAsync<AppConfigModel>(apiUrl);
                // A null response is returned as is and is not cached, so the next call goes to
                // the API again.
                if (appConfigModelData != null)
                {
                    //convert data from string
                    string appConfigPostData = JsonConvert.SerializeObject(appConfigModelData);

                    // store the data in cache
                    await _cacheService.SetCacheDetail(CacheMethods.AppConfig, appConfigPostData);
                }
            }
            return appConfigModelData;
        }

        /// <summary>
        /// Returns true only when a matching module has Blocked set. First throws when no module
        /// has the id, and the catch then logs the exception and returns true, so an unknown module
        /// counts as blocked. A null model or a null AppModules list yields false. Ids are compared
        /// exactly, with case.
        /// </summary>
        public bool IsModuleBlocked(AppConfigModel configModel, string moduleId)
        {
            try
            {
                var appModule = configModel?.AppModules?.First(appModule => appModule.Id == moduleId);
                return appModule is { Blocked: true };
            }
            catch (Exception exception)
            {
                _logger.LogException(exception);
                return true;
            }
        }

        /// <summary>
        /// Null ids on modules and features are compared as empty strings. A missing module or
        /// feature makes First throw, and the catch returns true. A found module with null
        /// Features, or a null model, returns false.
        /// </summary>
        public bool IsFeatureBlocked(AppConfigModel configModel, string moduleId, string featureId)
        {
            try
            {
                var appModule = configModel?.AppModules?.First(appModule => (appModule.Id ?? string.Empty) == moduleId);
                var appFeature = appModule?.Features?.First(appFeature => (appFeature.Id ?? string.Empty) == featureId);
                return appFeature is { Blocked: true };
            }
            catch (Exception exception)
            {
                _logger.LogException(exception);
                return true;
            }
        }

        /// <summary>
        /// The result is not cached, so each call makes a request. The arguments go into the query
        /// string as given.
        /// </summary>
        public async Task<RexLanguage> GetResxLanguage(string hashkey, string lang, string appVersion, string countryCode)
        {
            string apiUrl = $"{Constants.ApiConstants.GetRexLangPath}?hashkey={hashkey}&ln={lang}&appVersion={appVersion}&countryCode={countryCode}";
            return await RestApiClient.GetAsync<RexLanguage>(apiUrl);
        }

        /// <summary>
        /// Returns the target module's menu items that are allowed for the user type, sorted by
        /// DispayOrder. Trip and holiday items are handled separately from all other items.
        /// </summary>
        public async Task<List<AppModuleMenuItem>> GetMenuItems(string appVersion, string mobilePlatform, AppConfigModel configModel, string moduleId, string usertype, string? osVersion = null, bool tso = false, bool shouldShowHoliday = false)
        {
            try
            {
                // The config is fetched at most once per instance while the fetch succeeds. A null
                // API result leaves the property null, and the next call tries again. No country
                // code is passed, so the request has no country parameter.
                AppConfigModel ??= await GetAppConfigAsync(appVersion, mobilePlatform, osVersion);

                // A missing user type is replaced by Constants.Common.Unknown, so items whose
                // UserType list includes that value can still appear.
                if (string.IsNullOrEmpty(usertype))
                {
                    usertype = Constants.Common.Unknown;
                }

                // Without a configuration, the module list is empty and the method returns no
                // items. Module ids are matched case-insensitively through ToLower. A null
                // moduleId, or an AppConfigModel that is still null, throws here, and the outer
                // catch turns that into an empty list.
                var appModule = (ConfigurationService?.Configuration == null ? new List<AppModules>() : AppConfigModel.AppModules?.ToList() ?? new List<AppModules>()).Where(appModule => (appModule?.Id ?? string.Empty).ToLower() == moduleId.ToLower()).FirstOrDefault();

                var menuJson = new List<AppModuleMenuItem>();

                if (appModule != null)
                {
                    if ((appModule.MenuItems?.Count ?? 0) > 0)
                    {
                        // Trip
                        foreach (var menuItem in appModule!.MenuItems!)
                        {
                            // Trip and holiday items appear only when tso is true. A trip item
                            // also needs a user type match, and a holiday item needs
                            // shouldShowHoliday as well. For example, UserType
                            // "Candidate,Associate" with usertype "associate" is lowercased and
                            // split into candidate and associate, so it matches. Other items need
                            // only the user type match.
                            if (menuItem.MenuType is Constants.Common.TripMenuType or Constants.Common.HolidayMenuType)
                            {
                                if (tso)
                                {
                                    if (menuItem.MenuType == Constants.Common.TripMenuType && (menuItem.UserType??string.Empty).ToLower().Split(',').Contains(usertype.ToLower()))
                                    {
                                        menuJson.Add(menuItem);

                                    }
                                    else if (menuItem.MenuType == Constants.Common.HolidayMenuType && shouldShowHoliday && (menuItem.UserType ?? string.Empty).ToLower().Split(',').Contains(usertype.ToLower()))
                                    {
                                        menuJson.Add(menuItem);

                                    }
                                }

                            }
                            else if ((menuItem.UserType??string.Empty).ToLower().Split(',').Contains(usertype.ToLower()))
                            {
                                menuJson.Add(menuItem);
                            }
                        }
                    }
                }

                // Sorted by display order; any exception returns an empty menu rather than an
                // error. The items are copies: callers translate their titles in place, and the
                // configuration's own items must keep their keys for the next call.
                return JsonConvert.DeserializeObject<List<AppModuleMenuItem>>(JsonConvert.SerializeObject(menuJson.OrderBy(a => a.DispayOrder)));
            }
            catch (Exception)
            {
                return new List<AppModuleMenuItem>();
            }
        }

        /// <summary>
        /// This property keeps the last fetched list and is overwritten on every call, even with
        /// null.
        /// </summary>
        private List<AppCountries> AppCountries { get; set; }

        /// <summary>
        /// The cache key does not include appVersion, so a cached list is returned for any version.
        /// SaveToForceLogoutDb runs only after a non-null API result has been stored, never on a
        /// cache hit or a null response.
        /// </summary>
        public async Task<List<AppCountries>> GetAppCountriesAsync(string appVersion, string clearPage)
        {
            string apiUrl = Constants.ApiConstants.GetAppCountries + "?appVersion=" + appVersion;

            // check in-memory cache
            string cacheData = await _cacheService.GetCacheDetail(CacheMethods.AppCountries, clearPage);

            if (!string.IsNullOrEmpty(cacheData))
            {
                AppCountries = JsonConvert.DeserializeObject<List<AppCountries>>(cacheData);
            }
            else
            {
                AppCountries = await RestApiClient.GetAsync<List<AppCountries>>(apiUrl);
                if (AppCountries != null)
                {
                    string jsonCacheData = JsonConvert.SerializeObject(AppCountries);
                    await _cacheService.SetCacheDetail(CacheMethods.AppCountries, jsonCacheData);
                    await _cacheService.SaveToForceLogoutDb();
                }
            }

            return AppCountries;
        }
        /// <summary>
        /// Flow: a cache hit is returned. Otherwise, when IsMocked is false, the API is called and
        /// a non-null result is cached. When IsMocked is true or null, the embedded JSON is used
        /// and is not cached. userType is sent to the API but is not part of the cache key.
        /// </summary>
        public async Task<SmartNudgesRootModel> GetSmartNudgeList(string appVersion, string userType, string clearPage)
        {
            // initialize object
            SmartNudgesRootModel smartNudgesRoot = new SmartNudgesRootModel();


            // check in-memory cache
            string jsonSmartNudgesData = await _cacheService.GetCacheDetail(CacheMethods.SmartNudges, clearPage);

            if (!string.IsNullOrEmpty(jsonSmartNudgesData))
            {
                // if data found de serialize and assign back to object.
                smartNudgesRoot = JsonConvert.DeserializeObject<SmartNudgesRootModel>(jsonSmartNudgesData);
            }
            else
            {
                if (IsMocked.HasValue)
                {
                    if (!IsMocked.Value)
                    {
                        // if data not found call the api
                        string apiUrl = $"{Constants.ApiConstants.GetSmartNudges}?appVersion={appVersion}&userType={userType}&setName=SmartNudges";
                        smartNudgesRoot = await RestApiClient.GetAsync<SmartNudgesRootModel>(apiUrl);
                        if (smartNudgesRoot is not null)
                        {
                            //convert data from string
                            string cacheData = JsonConvert.SerializeObject(smartNudgesRoot);

                            // store the data in cache
                            await _cacheService.SetCacheDetail(CacheMethods.SmartNudges, cacheData);
                        }

                        // The API result is returned even when it is null, and a null result skips
                        // the cache.
                        return smartNudgesRoot;
                    }
                }
                // Mock data
                string jsonData = @"{""AppVersion"":""6.0.0"",""SmartNudges"":[{""Steps"":[{""DisplayOrder"":1,""ButtonsDisplay"":14,""Type"":2,""Image"":""https://assets.example/aadb2c-layouts/MobileAppImages/Nudges/Italy/Authenticated/auth-feature_list-it.png"",""Header"":""Ciao {0}, Guarda cosa c'è di nuovo!"",""Description"":""Fai un rapido tour per scoprire tutte le nuove funzionalità!""},{""DisplayOrder"":2,""ButtonsDisplay"":124,""Type"":1,""Image"":""https://assets.example/aadb2c-layouts/MobileAppImages/Nudges/Italy/Authenticated/biometric.png"",""Header"":""È ora disponibile l'autenticazione biometrica"",""Description"":""Accedi al tuo account utilizzando le credenziali biometriche del telefono. È possibile attivare il login biometrico nella schermata delle impostazioni.""},{""DisplayOrder"":3,""ButtonsDisplay"":124,""Type"":1,""Image"":""https://assets.example/aadb2c-layouts/MobileAppImages/Nudges/Italy/Authenticated/dark-mode.png"",""Header"":""Dark Mode"",""Description"":""Cambia la combinazione di colori dell'app con toni più scuri dalle impostazioni del dispositivo.""},{""DisplayOrder"":4,""ButtonsDisplay"":124,""Type"":1,""Image"":""https://assets.example/aadb2c-layouts/MobileAppImages/Nudges/Italy/Authenticated/ratings.png"",""Header"":""Feedback"",""Description"":""Condividi con noi il tuo feedback sull'esperienza su My Staffly.""},{""DisplayOrder"":5,""ButtonsDisplay"":124,""Type"":1,""Image"":""https://assets.example/aadb2c-layouts/MobileAppImages/Nudges/Italy/Authenticated/language-selection.png"",""Header"":""Selezione della lingua"",""Description"":""Tocca 'Lingue' sotto la sezione 'Impostazioni e preferenze'. Seleziona la lingua desiderata.""},{""DisplayOrder"":6,""ButtonsDisplay"":124,""Type"":1,""Image"":""https://assets.example/aadb2c-layouts/MobileAppImages/Nudges/Italy/Authenticated/update-profile-pic_it.png"",""Header"":""Aggiornare il profilo"",""Description"":""Un profilo completo aumenta le probabilità che un recruiter sia più interessato ad assumerti. Puoi aggiornare il tuo profilo dalla sezione 'Le mie informazioni' nella schermata 'My Staffly'.""},{""DisplayOrder"":7,""ButtonsDisplay"":124,""Type"":1,""Image"":""https://assets.example/aadb2c-layouts/MobileAppImages/Nudges/Italy/Authenticated/whats-new.png"",""Header"":""Visualizza di nuovo queste diapositive"",""Description"":""Ti piace quello che vedi? Vai nella sezione 'My Staffly' e scopri le novità in  qualsiasi momento cliccando sul pulsante 'Novità'.""}]}]}";
                // The embedded data is deserialized again on every miss, because this path never
                // writes to the cache.
                smartNudgesRoot = JsonConvert.DeserializeObject<SmartNudgesRootModel>(jsonData);
            }

            return smartNudgesRoot;
        }

        /// <summary>
        /// This method follows the same pattern as GetSmartNudgeList, except that it reads the
        /// SmartNudgesUnAuth entry but never writes it. An API result is returned without being
        /// cached.
        /// </summary>
        public async Task<SmartNudgesRootModel> GetUnAuthSmartNudgeList(string appVersion, string clearPage)
        {
            // initialize object
            SmartNudgesRootModel smartNudgesRoot = new SmartNudgesRootModel();


            // check in-memory cache
            string jsonNudgesData = await _cacheService.GetCacheDetail(CacheMethods.SmartNudgesUnAuth, clearPage);

            if (!string.IsNullOrEmpty(jsonNudgesData))
            {
                // if data found de serialize and assign back to object.
                smartNudgesRoot = JsonConvert.DeserializeObject<SmartNudgesRootModel>(jsonNudgesData);
            }
            else
            {
                if (IsMocked.HasValue)
                {
                    if (!IsMocked.Value)
                    {
                        // if data not found call the api
                        string apiUrl = Constants.ApiConstants.GetSmartNudges + "?setName=SmartNudgesUnAuth&appVersion=" + appVersion;
                        smartNudgesRoot = await RestApiClient.GetAsync<SmartNudgesRootModel>(apiUrl);
                        return smartNudgesRoot;
                    }
                }
                //Mock
                string jsonData = @"{""AppVersion"":""6.0.0"",""SmartNudges"":[{""Steps"":[{""DisplayOrder"":1,""ButtonsDisplay"":14,""Image"":""https://assets.example/aadb2c-layouts/MobileAppImages/Nudges/Italy/Welcome_nudge.png"",""Header"":""Hi {0}, See whats coming up New!"",""Description"":""Take a quick tour to discover all the new features!""},{""DisplayOrder"":2,""ButtonsDisplay"":124,""Image"":""https://assets.example/aadb2c-layouts/MobileAppImages/Nudges/Italy/biometric.png"",""Header"":""Biometric authentication is now available"",""Description"":""Log in to your account using your phone’s biometric credentials. You can enable biometric login in the settings screen.""},{""DisplayOrder"":3,""ButtonsDisplay"":124,""Image"":""https://assets.example/aadb2c-layouts/MobileAppImages/Nudges/Italy/Recommended.png"",""Header"":""Recommended Jobs"",""Description"":""Displays  jobs those are the best-matched jobs based on your profile and your activity on the My Staffly app.""},{""DisplayOrder"":4,""ButtonsDisplay"":124,""Image"":""https://assets.example/aadb2c-layouts/MobileAppImages/Nudges/Italy/Saved_job.png"",""Header"":""Saved Jobs"",""Description"":""You can save job at any time by clicking the Save icon on the job search or details screen. All the saved jobs can be accessed from My Jobs section from dashboard.""},{""DisplayOrder"":5,""ButtonsDisplay"":124,""Image"":""https://assets.example/aadb2c-layouts/MobileAppImages/Nudges/Italy/Applied_jobs.png"",""Header"":""Applied Jobs"",""Description"":""You can view all the applied jobs under My Jobs section from dashboard.""},{""DisplayOrder"":6,""ButtonsDisplay"":128,""Image"":""https://assets.example/aadb2c-layouts/MobileAppImages/Nudges/Italy/Job_alerts.png"",""Header"":""Job Alerts"",""Description"":""You can create Job Alerts on My Staffly app to stay updated with new job postings that match your preferences. You can choose whether you want to receive these alerts on a daily or weekly basis through email.""}]}]}";
                smartNudgesRoot = JsonConvert.DeserializeObject<SmartNudgesRootModel>(jsonData);
                
            }

            return smartNudgesRoot;
        }
        /// <summary>
        /// The result is not cached, so each call makes a request. countryCode is appended as
        /// given.
        /// </summary>
        public async Task<CacheConfiguaration> GetCacheConfigurations(string countryCode)
        {
            string apiUrl = Constants.ApiConstants.GetCachesettings + "?countryCode=" + countryCode;
            return await RestApiClient.GetAsync<CacheConfiguaration>(apiUrl);
        }
    }
}
