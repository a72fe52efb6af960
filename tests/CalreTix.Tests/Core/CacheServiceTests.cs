using CalreTix.BusinessLogic.Models.Configuration;
using CalreTix.BusinessLogic.Services;
using CalreTix.Core.Models;
using CalreTix.Core.Services;
using CalreTix.Core.Services.Interfaces;

namespace CalreTix.Tests.Core;

/// <summary>
/// CacheService over an in-memory database, with the cache settings of the configuration for Spain.
/// </summary>
public class CacheServiceTests
{
    [Theory]
    [InlineData("AppConfig", 23 * 60, "Retain", true)]
    [InlineData("AppConfig", 25 * 60, "Retain", false)]
    [InlineData("UserProfile", 50, "Retain", true)]
    [InlineData("UserProfile", 70, "Retain", false)]
    [InlineData("backgroundProcessing", 29, "Retain", true)]
    [InlineData("backgroundProcessing", 31, "Retain", false)]
    [InlineData("AppConfig", 0, "ForceUpgrade", false)]
    [InlineData("UserProfile", 0, "Login", false)]
    public async Task A_stored_answer_is_served_until_its_period_ends_or_the_screen_clears_it(string method, int minutesAgo, string clearPage, bool served)
    {
        const string stamp = "yyyy-MM-ddTHH:mm:ss";
        var rows = new List<SqlData>();
        var database = Answering<IDataBaseService>.With(new()
        {
            ["GetAppCountryDataAsync"] = _ => Task.FromResult(new List<AppCountries> { new() { CountryCode = "ES" } }),
            ["GetCacheconfigDataAsync"] = _ => Task.FromResult(new List<CacheConfigSqlData>()),
            ["CheckTableExist"] = _ => true,
            ["GetDataAsync"] = _ => Task.FromResult(rows.ToList()),
            ["SaveDataAsync"] = args => { rows.Add((SqlData)args![0]!); return Task.FromResult(1); },
            ["UpdateDataAsync"] = _ => Task.FromResult(1)
        });
        var essentials = Answering<IEssentialsService>.With(new() { ["GetDeviceLanguage"] = _ => Task.FromResult("es") });
        var cache = new CacheService(database, new MemorySecureStorage(), new ConfigurationService(), essentials, null);

        await cache.SetCacheDetail(method, "{\"stored\":true}");
        rows[0].LastRefreshDate = DateTime.ParseExact(rows[0].LastRefreshDate, stamp, null).AddMinutes(-minutesAgo).ToString(stamp);

        Assert.Equal(served ? "{\"stored\":true}" : null, await cache.GetCacheDetail(method, clearPage));
    }
}
