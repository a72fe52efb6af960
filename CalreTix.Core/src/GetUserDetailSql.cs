/*
 * Reads user-related values through the injected database service and reduces each result to one
 * value. The first stored row supplies either the BhId or the country code, and the logout
 * configuration is passed through unchanged.
 */
using CalreTix.BusinessLogic.Models.Configuration;
using CalreTix.BusinessLogic.Services.Interfaces;
using CalreTix.Core.Services.Interfaces;

namespace CalreTix.Core;

public class GetUserDetailSql : IGetUserDetailSql
{
    private readonly IDataBaseService _dataBaseService;

    public GetUserDetailSql(IDataBaseService dataBaseService)
    {
        _dataBaseService = dataBaseService;
    }

    public async Task<string> GetBullhornId()
    {
        var data = await _dataBaseService.GetBullhornIdDataAsync();
        // Yields null when the list is null or empty, and also when its first entry is null.
        if (data != null && data.Count > 0)
        { 
            var firstData = data.FirstOrDefault();
            return firstData?.BhId;
        }
        return null;
    }

    public async Task<string> GetCountryCodeAsync()
    {
        var appCountryList = await _dataBaseService.GetAppCountryDataAsync();
        // Unlike GetBullhornId, each missing case here gives an empty string rather than null,
        // whether the list is null, empty or starts with a null entry.
        if (appCountryList != null && appCountryList.Count > 0)
        {
            var country = appCountryList[0];
            if (country != null)
            {
                return country.CountryCode;
            }
            return string.Empty;
        }
        return string.Empty;
    }

    public async Task<ForceLogoutConfigModel> GetForceLogoutConfigData()
    {
        return await _dataBaseService.GetForceLogoutConfigDataAsync();
    }
}
