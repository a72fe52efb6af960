using CalreTix.BusinessLogic;
using CalreTix.BusinessLogic.Models.Configuration;
using CalreTix.BusinessLogic.Services;
using CalreTix.BusinessLogic.Services.Interfaces;
using Newtonsoft.Json;

namespace CalreTix.Tests.BusinessLogic;

/// <summary>
/// What the app config lets a worker see: blocked modules and features, and the dashboard menu.
/// </summary>
public class AppConfigServiceTests
{
    private static readonly AppConfigModel Config = new()
    {
        AppModules = new List<AppModules>
        {
            new() { Id = "Notification", Blocked = true },
            new()
            {
                Id = "login",
                Features = new List<Features> { new() { Id = "smartNudges", Blocked = true }, new() { Id = "BiometricAuthentication" } }
            },
            new()
            {
                Id = "Dashboard",
                MenuItems = new List<AppModuleMenuItem>
                {
                    new() { CellHeader = "Jobs", MenuType = 1, UserType = "Candidate,Associate", DispayOrder = 3 },
                    new() { CellHeader = "Trips", MenuType = Constants.Common.TripMenuType, UserType = "Associate", DispayOrder = 2 },
                    new() { CellHeader = "Holidays", MenuType = Constants.Common.HolidayMenuType, UserType = "Associate", DispayOrder = 1 },
                    new() { CellHeader = "Apply", MenuType = 5, UserType = "Candidate", DispayOrder = 4 },
                    new() { CellHeader = "Guest", MenuType = 6, UserType = Constants.Common.Unknown, DispayOrder = 0 }
                }
            }
        }
    };

    [Theory]
    [InlineData("Notification", null, true)]
    [InlineData("login", null, false)]
    [InlineData("payslips", null, true)]
    [InlineData("login", "smartNudges", true)]
    [InlineData("login", "BiometricAuthentication", false)]
    [InlineData("login", "loginpopup", true)]
    public void A_module_or_feature_is_blocked_when_the_config_blocks_it_or_does_not_list_it(string module, string feature, bool blocked)
    {
        var service = Service();

        Assert.Equal(blocked, feature == null ? service.IsModuleBlocked(Config, module) : service.IsFeatureBlocked(Config, module, feature));
        Assert.False(feature == null ? service.IsModuleBlocked(null, module) : service.IsFeatureBlocked(null, module, feature));
    }

    [Theory]
    [InlineData("associate", false, false, "Jobs")]
    [InlineData("Associate", true, false, "Trips,Jobs")]
    [InlineData("Associate", true, true, "Holidays,Trips,Jobs")]
    [InlineData("Associate", false, true, "Jobs")]
    [InlineData("Candidate", true, true, "Jobs,Apply")]
    [InlineData("", false, false, "Guest")]
    public async Task The_dashboard_menu_holds_the_entries_of_the_user_type_in_display_order(string userType, bool tso, bool showHoliday, string entries)
    {
        var menu = await Service().GetMenuItems("6.0.0", "Android", null, "dashboard", userType, null, tso, showHoliday);

        Assert.Equal(entries, string.Join(",", menu.Select(m => m.CellHeader)));
    }

    private static AppConfigService Service() => new(null, new ConfigurationService(), new Logger(), new CachedConfig());

    /// <summary>
    /// The cache, holding the app config as the service stores it.
    /// </summary>
    private class CachedConfig : ICacheService
    {
        public Task<string> GetCacheDetail(string methodName, string clearPage) =>
            Task.FromResult(methodName == CacheMethods.AppConfig ? JsonConvert.SerializeObject(Config) : null);

        public Task<int> SetCacheDetail(string methodName, string data) => throw new NotSupportedException();
        public Task ClearCacheDetails(string cacheInvalidate) => throw new NotSupportedException();
        public Task ClearAppUpdateCacheDetails() => throw new NotSupportedException();
        public Task SaveToForceLogoutDb() => throw new NotSupportedException();
        public Task<CacheDetails> GetBackgroundProcessCacheDetails(string clearPage, string country) => throw new NotSupportedException();
    }
}
