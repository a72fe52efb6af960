/*
 * Resolves UI strings by key, looking in the database first and falling back to the compiled
 * AppResources resources. It also records the device language as the default language.
 */
using System.Resources;
using CalreTix.Core.Resources;
using CalreTix.Core.Services.Interfaces;

namespace CalreTix.Core.Services;

public class LocalizationService : ILocalizationService
{
    private readonly IDataBaseService _dataBaseService;
    private readonly IEssentialsService _essentialsService;
    public string DefaultLanguage { get; set; }
    public LocalizationService(IDataBaseService dataBaseService, IEssentialsService essentialsService)
    {
        _dataBaseService = dataBaseService;
        _essentialsService = essentialsService;
    }

    public string GetLocalizedString(string key)
    {
        string value = string.Empty;
        // Any exception from the database read is swallowed, so a failing lookup behaves like a
        // missing one. A null or empty value then falls through to AppResources, whose
        // ResourceManager returns null when the key is absent there as well.
        try
        {
            // get from Db
            value = _dataBaseService.GetResxDataByKey(key);
        }
        catch (Exception)
        {
        }

        if (string.IsNullOrEmpty(value))
        {
            value = new ResourceManager(typeof(AppResources)).GetString(key);
        }

        return value;
    }

    public async Task<string> GetLanguageCodeSelectedCountry(BusinessLogic.Models.Configuration.AppCountries appCountries = null)
    {
        // The device language is stored in DefaultLanguage and also returned.
        var defaultLanguage = await _essentialsService.GetDeviceLanguage();
        return DefaultLanguage = defaultLanguage;
    }
}
