using System.Security.Cryptography;
using System.Text;
using CalreTix.BusinessLogic.Models.Configuration;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace CalreTix.Stubs.Api;

/// <summary>
/// config/v5: what the app reads before and after sign-in to set itself up: countries, the
/// country's configuration, the update check, cache settings, resources, smart nudges and FAQ.
/// </summary>
public static class Config
{
    public static void Map(WebApplication app, Store store)
    {
        app.MapGet("config/v5/AppCountries", (HttpContext c) => store.Open(c, w => Api.Json(store.AppCountries)));

        app.MapGet("config/v5/config", (HttpContext c) => store.Open(c, w =>
        {
            var code = Store.CountryOf(c, w);
            var country = store.Country(code);
            if (country == null)
            {
                return Api.NotFound("APPCONFIG_URL_NOT_FOUND", "No app configuration for country " + code + ".");
            }
            var config = (JObject)store.AppConfig.DeepClone();
            Merge(config, country.AppConfig);
            var faqUrl = (string)config["faqUrl"];
            if (faqUrl != null && !Uri.IsWellFormedUriString(faqUrl, UriKind.Absolute))
            {
                config["faqUrl"] = $"{c.Request.Scheme}://{c.Request.Host}/{faqUrl.TrimStart('/')}";
            }
            return Results.Text(config.ToString(Formatting.None), "application/json");
        }));

        app.MapGet("config/v5/config/app-version-check", (HttpContext c) => store.Open(c, w =>
        {
            var rule = store.AppVersion;
            var status = "ok";
            if (Version.TryParse(Api.Query(c, "appVersion"), out var version))
            {
                if (Version.TryParse(rule.MinimumVersion, out var minimum) && version < minimum)
                {
                    status = "blocked";
                }
                else if (Version.TryParse(rule.LatestVersion, out var latest) && version < latest)
                {
                    status = "update";
                }
            }
            return Api.Json(new AppUpdateModel
            {
                UpdateStatus = status,
                ForceLogin = rule.ForceLogin,
                AppConfigVersion = rule.AppConfigVersion,
                SmartNudgeVersion = rule.SmartNudgeVersion,
                CacheSettingsVersion = rule.CacheSettingsVersion,
            });
        }));

        app.MapGet("config/v5/Cachesettings", (HttpContext c) => store.Open(c, w =>
        {
            var code = Api.Query(c, "countryCode");
            if (!string.IsNullOrEmpty(code) && store.Country(code) == null)
            {
                return Api.NotFound("COUNTRY_NOT_FOUND", "Unknown country " + code + ".");
            }
            return Api.Json(new CacheConfiguaration
            {
                CacheSettings = store.AppCountries.Select(k => new CacheSetting { country = k.CountryCode, details = store.CacheDetails }).ToList(),
            });
        }));

        app.MapGet("config/v5/rexsource", (HttpContext c) => store.Open(c, w =>
        {
            var language = (Api.Query(c, "ln") ?? "en").ToLowerInvariant();
            if (!store.Resources.TryGetValue(language, out var entries))
            {
                language = "en";
                entries = store.Resources[language];
            }
            var file = JsonConvert.SerializeObject(new { Resource = entries });
            var hash = Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes(language + file)))[..16];
            return Api.Json(new RexLanguage { HashKey = hash, RexFile = file });
        }));

        app.MapGet("config/v5/SmartNudges", (HttpContext c) => store.Open(c, w =>
        {
            var setName = Api.Query(c, "setName") ?? "SmartNudges";
            if (!store.SmartNudges.TryGetValue(setName, out var nudges))
            {
                return Api.NotFound("SMARTNUDGES_NOT_FOUND", "No smart nudges named " + setName + ".");
            }
            var answer = Api.Copy(nudges);
            answer.FirstName = w?.Identity.GivenName;
            return Api.Json(answer);
        }));

        app.MapGet("config/v5/faq", (HttpContext c) => store.Open(c, w =>
            store.Country(Store.CountryOf(c, w))?.Faq is { } faq ? Api.Json(faq) : Api.NotFound("FAQ_NOT_FOUND", "No FAQ for this country.")));
    }

    /// <summary>
    /// The country's changes over the common configuration: appModules merge by id (a module's
    /// lists are replaced), everything else is replaced.
    /// </summary>
    private static void Merge(JObject config, JObject changes)
    {
        foreach (var property in changes.Properties())
        {
            if (property.Name == "appModules" && config["appModules"] is JArray modules)
            {
                foreach (var module in property.Value.Children<JObject>())
                {
                    var existing = modules.Children<JObject>().FirstOrDefault(m => (string)m["id"] == (string)module["id"]);
                    if (existing == null)
                    {
                        modules.Add(module.DeepClone());
                    }
                    else
                    {
                        existing.Merge(module, new JsonMergeSettings { MergeArrayHandling = MergeArrayHandling.Replace });
                    }
                }
            }
            else
            {
                config[property.Name] = property.Value.DeepClone();
            }
        }
    }
}
