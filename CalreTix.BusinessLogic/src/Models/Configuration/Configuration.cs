using System.Collections.Generic;

namespace CalreTix.BusinessLogic.Models.Configuration
{
    /// <summary>
    /// The app's settings, read from the embedded config.json by ConfigurationService. The *Data
    /// fields are encoded; ConfigurationService decodes them into the fields below each.
    /// </summary>
    public class Configuration
    {
        public bool? IsMocked { get; set; }
        public string BuildType { get; set; }
        public bool AnalyticsEnable { get; set; }
        public bool DisplayDeviceId { get; set; }
        public bool IsExpenseBackgroundProcessEnabled { get; set; }
        public string CookieName { get; set; }
        public string SignalRHubUrl { get; set; }

        /// <summary>
        /// Days between two downloads of the language resources (read with int.Parse).
        /// </summary>
        public string DynLngFetchInDays { get; set; }
        public string WebViewBackNavigationTimeout { get; set; }
        public string WebViewSSOMaxSessionTimeout { get; set; }
        public List<string> DocumentTypeCode { get; set; }
        public List<string> EsStaticData { get; set; }
        public List<string> NlStaticData { get; set; }
        public List<NotificationHubDetail> NotificationHub { get; set; }
        public List<CacheSetting> CacheSettings { get; set; }
        public List<FilterConfiguration> FilterConfigurations { get; set; }
        public List<RadiusLimit> RadiusLimit { get; set; }

        public string ApiBaseUrlData { get; set; }
        public List<ApiDetail> ApiBaseUrl { get; set; }
        public string DBKeyData { get; set; }
        public string DBKey { get; set; }
        public string SaltData { get; set; }
        public string Salt { get; set; }
        public string AndroidData { get; set; }
        public PlatformConfiguration Android { get; set; }
        public string IOSData { get; set; }
        public PlatformConfiguration Ios { get; set; }
        public string AzureB2CData { get; set; }
        public AzureB2CConfiguration AzureB2C { get; set; }
    }

    /// <summary>
    /// The API's address for one build type (Configuration.BuildType).
    /// </summary>
    public class ApiDetail
    {
        public string BuildType { get; set; }
        public string Url { get; set; }
    }

    public class PlatformConfiguration
    {
        public string GooglePlacesApiKey { get; set; }
    }

    public class AzureB2CConfiguration
    {
        public string ClientId { get; set; }
        public IEnumerable<string> Scopes { get; set; }
        public string AuthoritySignUpSignIn { get; set; }
        public string AuthoritySignUp { get; set; }
        public string AuthorityUpdateName { get; set; }
        public string AuthorityPasswordReset { get; set; }
        public string AuthorityPasswordChange { get; set; }
        public string AuthorityPhoneNumberChange { get; set; }
    }

    public class NotificationHubDetail
    {
        public string Country { get; set; }
    }

    /// <summary>
    /// The cache rules of one country; lower-case names as the JSON has them.
    /// </summary>
    public class CacheSetting
    {
        public string country { get; set; }
        public List<CacheDetails> details { get; set; }
    }

    public class CacheDetails
    {
        public string method { get; set; }

        /// <summary>
        /// The places (clearPage values) that invalidate this method's cache.
        /// </summary>
        public string clearLocation { get; set; }

        /// <summary>
        /// "D", "H" or "M".
        /// </summary>
        public string periodType { get; set; }
        public int period { get; set; }
    }

    public class CacheConfiguaration
    {
        public List<CacheSetting> CacheSettings { get; set; }
    }

    public class FilterConfiguration
    {
        public string Country { get; set; }

        /// <summary>
        /// Comma-separated filter names, in the order they are shown.
        /// </summary>
        public string FilterOrder { get; set; }
    }

    public class RadiusLimit
    {
        public string Country { get; set; }
        public int Radius { get; set; }
    }
}
