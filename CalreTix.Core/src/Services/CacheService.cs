/*
 * Caches web method responses in a local database, keyed by method name, and decides whether a
 * stored response is still fresh using per-country cache settings. The country comes from the
 * first stored app country. Settings come from a cached configuration record in the database when
 * one is usable, otherwise from the in-memory configuration. SetCacheDetail stamps each write in
 * the fixed "yyyy-MM-ddTHH:mm:ss" format that GetCacheDetail parses back. The clear methods delete
 * stored rows whose settings name a given clear location, and the read and clear methods swallow
 * errors instead of throwing.
 */
using CalreTix.BusinessLogic.Models.Configuration;
using CalreTix.BusinessLogic.Services.Interfaces;
using CalreTix.Core.Models;
using CalreTix.Core.Services.Interfaces;
using Microsoft.Maui.Storage;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace CalreTix.Core.Services
{
    public class CacheService : ICacheService
    {
        private IDataBaseService _dataBaseService;
        private ISecureStorage _secureStorageService;

        private IConfigurationService _configurationServices;
        private IEssentialsService _essentialsService;
        private IAnalyticsService _analyticsService;

        public CacheService(IDataBaseService dataBaseService, ISecureStorage secureStorageService, IConfigurationService configurationServices, IEssentialsService essentialsService, IAnalyticsService analyticsService)
        {
            this._dataBaseService = dataBaseService;
            this._secureStorageService = secureStorageService;

            this._configurationServices = configurationServices;
            this._essentialsService = essentialsService;

            this._analyticsService = analyticsService;
        }

        /// <summary>
        /// Returns the stored response, or null to tell the caller to fetch fresh data. Null comes
        /// back when clearCache is "Reload" or is in the method's clearLocation, when there is no
        /// row or no date, when the entry has expired, or when anything throws. For example, with
        /// periodType "H" and period 6, a row stamped 08:00 read at 14:30 is 6.5 hours old, so it
        /// is expired. At exactly 6 hours it is still served, because the test is strictly greater
        /// than.
        /// </summary>
        public async Task<string> GetCacheDetail(string methodName, string clearCache)
        {
            try
            {
                List<CacheDetails> cacheDetails = null;


                var appCountries = await _dataBaseService.GetAppCountryDataAsync();
                // An empty country list throws here, and the catch turns that into null.
                string selectedCode = appCountries[0].CountryCode;

                var cacheConfigSqlData = await _dataBaseService.GetCacheconfigDataAsync();
                if (cacheConfigSqlData != null && cacheConfigSqlData.Count > 0)
                {
                    CacheConfigSqlData cacheConfigData = cacheConfigSqlData[0];
                    var localcacheConfigData = JsonConvert.DeserializeObject<CacheConfiguaration>(cacheConfigData.Data);
                    if (localcacheConfigData != null)
                    {
                        if (localcacheConfigData != null)
                        {
                            if (localcacheConfigData.CacheSettings?.Count > 0)
                            {
                                // If the cached settings have no entry for the country, Find
                                // yields null and .details throws, so the method returns null
                                // rather than reaching the fallback below.
                                cacheDetails = localcacheConfigData.CacheSettings.Find(A => A.country == selectedCode).details;
                            }
                        }
                    }
                }

                if (cacheDetails == null)
                {
                    // Reached when the database has no config record, its JSON deserializes to
                    // null, it has no CacheSettings, or the matched entry has null details.
                    cacheDetails = _configurationServices.Configuration.CacheSettings.Find(A => A.country == selectedCode).details;
                }

                // The left side runs first, so a method that is missing from the settings throws
                // and returns null, even when clearCache is "Reload".
                if (cacheDetails.Find(a => a.method == methodName).clearLocation.Contains(clearCache) || clearCache == "Reload")
                {
                    return null;
                }

                var data = (await _dataBaseService.GetDataAsync()).Where(cachedData => cachedData.MethodName == methodName).FirstOrDefault();

                if (data != null)
                {
                    bool cacheExpire = false;
                    var expireTime = data.LastRefreshDate;
                    if (string.IsNullOrEmpty(expireTime))
                    {
                        return null;
                    }

                    // The format must match the one SetCacheDetail writes. A mismatch throws
                    // FormatException, which ends in null. A null provider means the current
                    // culture is used.
                    DateTime lastRefreshDate = DateTime.ParseExact(expireTime, "yyyy-MM-ddTHH:mm:ss", null);

                    string periodType = cacheDetails.Find(m => m.method == methodName).periodType;
                    // Any periodType other than "D", "H" or "M" leaves cacheExpire false, so the
                    // row is served no matter how old it is.
                    switch (periodType)
                    {
                        case "D":
                            int dayPeriod = cacheDetails.Find(m => m.method == methodName).period;
                            if ((DateTime.Now - lastRefreshDate).TotalDays > dayPeriod)
                            {
                                cacheExpire = true;
                            }
                            break;
                        case "H":
                            int hourPeriod = cacheDetails.Find(m => m.method == methodName).period;
                            if ((DateTime.Now - lastRefreshDate).TotalHours > hourPeriod)
                            {
                                cacheExpire = true;
                            }
                            break;
                        case "M":
                            int minutePeriod = cacheDetails.Find(m => m.method == methodName).period;
                            if ((DateTime.Now - lastRefreshDate).TotalMinutes > minutePeriod)
                            {
                                cacheExpire = true;
                            }
                            break;
                    }

                    if (cacheExpire)
                    {
                        return null;
                    }

                    return data.ResponseData;
                }
                else
                {
                    return null;
                }
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Copies the selected app country's force-logout interval and type into their own store,
        /// but only when both values are non-blank. The analytics event is logged only after the
        /// save has been awaited. ISqLiteService is resolved from the service provider at call
        /// time, not injected.
        /// </summary>
        public async Task SaveToForceLogoutDb()
        {
            var sqlService = MauiServiceProvider.GetService<ISqLiteService>();
            var country = await sqlService.GetSelectedAppCountry();
            if (country != null && !string.IsNullOrWhiteSpace(country.ForceLogoutInterval) && !string.IsNullOrWhiteSpace(country.ForceLogoutType))
            {
                await sqlService.SaveForceLogoutConfigData(new ForceLogoutConfigModel { ForceLogoutInterval = country.ForceLogoutInterval, ForceLogoutType = country.ForceLogoutType });
                _analyticsService?.LogAnalytics("force_logout_db_save", new Dictionary<string, object>
        {
            { "ForceLogoutInterval", country.ForceLogoutInterval },
            { "ForceLogoutType", country.ForceLogoutType }
        });
            }
        }


        /// <summary>
        /// Upserts the response for methodName and returns the count reported by the database
        /// update or insert. The table is created first so that the lookup below has something to
        /// query. This method does not catch exceptions, so database failures reach the caller.
        /// </summary>
        public async Task<int> SetCacheDetail(string methodName, string data)
        {
            if (!_dataBaseService.CheckTableExist())
            { // create table if not exist
                await _dataBaseService.CreateTable();
            }

            int response = 0;

            // When several rows share a method name, only the first one is refreshed.
            var cachedCurrentData = (await _dataBaseService.GetDataAsync()).Where(x => x.MethodName.Equals(methodName)).FirstOrDefault();

            if (cachedCurrentData != null)
            { // update data
                cachedCurrentData.ResponseData = data;
                // Resetting the timestamp restarts the expiry period that GetCacheDetail checks.
                cachedCurrentData.LastRefreshDate = DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss");
                response = await _dataBaseService.UpdateDataAsync(cachedCurrentData);
            }
            else
            { // create
                // The language code is recorded only on insert, so an updated row keeps the
                // language it was first saved with.
                var languageCode = await _essentialsService.GetDeviceLanguage();
                response = await _dataBaseService.SaveDataAsync(new SqlData { MethodName = methodName, ResponseData = data, LanguageCode = languageCode, LastRefreshDate = DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss") });
            }

            return response;
        }

        /// <summary>
        /// Deletes the stored responses of every method whose clearLocation contains
        /// cacheInvalidate, so the next GetCacheDetail for those methods returns null. Only the
        /// in-memory configuration is consulted, not the cached record from the database.
        /// </summary>
        public async Task ClearCacheDetails(string cacheInvalidate)
        {
            try
            {
                var appCountries = await _dataBaseService.GetAppCountryDataAsync();
                string selectedCode = appCountries[0].CountryCode;
                List<CacheDetails> cacheDetails = _configurationServices.Configuration.CacheSettings.Find(A => A.country == selectedCode).details;
                foreach (var item in cacheDetails)
                {
                    // This per-item catch lets one failing method be skipped without stopping the
                    // loop over the rest.
                    try
                    {
                        if (item.clearLocation.Contains(cacheInvalidate))
                        {
                            // All rows are re-read for each matching method, so earlier deletions
                            // in the loop are reflected.
                            var cachedData = await _dataBaseService.GetDataAsync();
                            if (cachedData != null)
                            {
                                var data = cachedData.Where(cachedData => cachedData.MethodName == item.method).FirstOrDefault();
                                if (data != null)
                                {
                                    data.LastRefreshDate = DateTime.Now.AddYears(-1).ToString("yyyy-MM-ddTHH:mm:ss");
                                    await _dataBaseService.DeleteDataAsync(data);
                                }
                            }
                        }
                    }
                    catch
                    {
                        // no action
                    }
                }
            }
            catch
            {
                // no action
            }
        }


        /// <summary>
        /// Deletes the stored "AppUpdate" response, but only when the selected country's in-memory
        /// settings list that method. If the country is missing, Find returns null and the
        /// dereference throws into the empty catch.
        /// </summary>
        public async Task ClearAppUpdateCacheDetails()
        {
            try
            {
                var appCountries = await _dataBaseService.GetAppCountryDataAsync();
                string selectedCode = appCountries[0].CountryCode;
                var cacheDetilsFind = _configurationServices.Configuration.CacheSettings.Find(A => A.country == selectedCode).details.Find(a => a.method == "AppUpdate");
                if (cacheDetilsFind != null)
                {
                    var cachedData = await _dataBaseService.GetDataAsync();
                    if (cachedData != null)
                    {
                        var data = cachedData.Where(cachedData => cachedData.MethodName == cacheDetilsFind.method).FirstOrDefault();
                        if (data != null)
                        {
                            data.LastRefreshDate = DateTime.Now.AddYears(-1).ToString("yyyy-MM-ddTHH:mm:ss");
                            await _dataBaseService.DeleteDataAsync(data);
                        }
                    }
                }
            }
            catch
            {
                // no action
            }
        }

        /// <summary>
        /// Returns the "backgroundProcessing" settings. They are read from the response cache while
        /// that entry is fresh, otherwise from the cached configuration record, which then seeds
        /// the response cache. Any failure yields null.
        /// </summary>
        public async Task<CacheDetails> GetBackgroundProcessCacheDetails(string clearPage, string country)
        {
            try
            {
                CacheDetails cacheDetails;
                // Passing clearPage lets a matching clear location force the configuration path
                // below.
                var methodDetails = await GetCacheDetail("backgroundProcessing", clearPage);
                if (!string.IsNullOrEmpty(methodDetails))
                {
                    cacheDetails = JsonConvert.DeserializeObject<CacheDetails>(methodDetails);
                }
                else
                {
                    var cacheConfigSqlData = await _dataBaseService.GetCacheconfigDataAsync();
                    CacheConfigSqlData cacheConfigData = null;
                    if (cacheConfigSqlData != null && cacheConfigSqlData.Count > 0)
                    {
                        cacheConfigData = cacheConfigSqlData[0];
                    }

                    // With no config record the argument is null, and Newtonsoft throws
                    // ArgumentNullException, which the catch turns into null.
                    var cachedCacheConfigData = JsonConvert.DeserializeObject<CacheConfiguaration>(cacheConfigData?.Data);
                    // The lookup here uses the fixed "NL" entry, not the selected app country.
                    var cachedCountryConfigData = cachedCacheConfigData?.CacheSettings?.FirstOrDefault(x => x.country == "NL");
                    cacheDetails = cachedCountryConfigData?.details?.Where(x => x.method == "backgroundProcessing")?.FirstOrDefault();

                    if (cacheDetails != null)
                    {
                        var value = JsonConvert.SerializeObject(cacheDetails);
                        // Storing the serialized settings under the same method name lets later
                        // calls take the cached path until the entry's period runs out.
                        await SetCacheDetail("backgroundProcessing", value);
                    }
                }

                return cacheDetails;
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
