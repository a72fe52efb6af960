/*
 * Returns the app update status through a read-through cache under CacheMethods.AppUpdate. A
 * cached JSON string is deserialized when present. Otherwise the API is called and a non-null
 * result is serialized and cached. The primary constructor passes the client and configuration to
 * BaseApiService and keeps the cache service in a field.
 */
using CalreTix.BusinessLogic.Models.Configuration;
using CalreTix.BusinessLogic.Services.Interfaces;
using Newtonsoft.Json;

namespace CalreTix.BusinessLogic.Services
{
    public class AppUpdateService(IRestApiClient restApiClient, IConfigurationService configurationService, ICacheService cacheService) : BaseApiService(restApiClient, configurationService), IAppUpdateService
    {
        ICacheService _cacheService = cacheService;
        public bool IsAppUpdateStatusChecked { get; set; }

        public async Task<AppUpdateModel> GetAppUpdateStatusAsync(string appVersion, string mobilePlatform, string osVersion = null, string clearPage = "Retain")
        {
            // check in-memory cache
            string cachedData = await _cacheService.GetCacheDetail(CacheMethods.AppUpdate, clearPage);

            // A null or empty string counts as a miss. The key ignores appVersion, platform and
            // osVersion, so a cached status is returned for any arguments.
            if (!string.IsNullOrEmpty(cachedData))
            {
                return JsonConvert.DeserializeObject<AppUpdateModel>(cachedData);
            }

            // if data not found call the api
            string apiUrl = $"{Constants.ApiConstants.GetAppVersionCheckPath}?appVersion={appVersion}&mobilePlatform={mobilePlatform}&osVersion={osVersion}";
            // A null response is not cached, so later calls call the API again.
            var appUpdateIagetAsync = await RestApiClient.GetAsync<AppUpdateModel>(apiUrl);



            var appUpdateModel = appUpdateIagetAsync;

            //convert data from string
            string appUpdateStatusPostData = JsonConvert.SerializeObject(appUpdateModel);

            // store the data in cache
            if (appUpdateModel != null)
            {
                await _cacheService.SetCacheDetail(CacheMethods.AppUpdate, appUpdateStatusPostData);
            }

            return appUpdateModel;
        }
    }
}
