/*
 * Contract for app configuration: fetching the config model for an app version, platform and OS,
 * checking module and feature blocks against a given model, and loading resource language, menu
 * items, countries, smart nudges and cache settings. Several fetches take a clearPage string, and
 * GetAppConfigAsync defaults it to Retain.
 */
using CalreTix.BusinessLogic.Models.Configuration;
using CalreTix.BusinessLogic.Models.SmartNudges;

namespace CalreTix.BusinessLogic.Services.Interfaces
{
    /// <summary>
    /// IAppConfigService
    /// </summary>
    public interface IAppConfigService
    {
        AppConfigModel AppConfigModel { get; set; }

        Task<AppConfigModel?> GetAppConfigAsync(string appVersion, string mobilePlatform, string osVersion, string? countryCode = null, string clearPage = "Retain");

        /// <summary>
        /// Both block checks take the model as an argument instead of reading the AppConfigModel
        /// property.
        /// </summary>
        bool IsModuleBlocked(AppConfigModel configModel, string moduleId);

        bool IsFeatureBlocked(AppConfigModel configModel, string moduleId, string featureId);

        Task<RexLanguage> GetResxLanguage(string? hashkey, string lang, string? appVersion, string? countryCode);

        Task<List<AppModuleMenuItem>> GetMenuItems(string appVersion, string mobilePlatform, AppConfigModel configModel, string moduleId, string usertype, string osVersion = null, bool tso = false, bool shouldShowHoliday = false);
        Task<List<AppCountries>> GetAppCountriesAsync(string appVersion, string clearPage);

        Task<SmartNudgesRootModel?> GetSmartNudgeList(string appVersion, string userType, string clearPage);
        Task<SmartNudgesRootModel?> GetUnAuthSmartNudgeList(string appVersion, string clearPage);

        Task<CacheConfiguaration> GetCacheConfigurations(string countryCode);

        bool? IsMocked { get; set; }
    }
}
