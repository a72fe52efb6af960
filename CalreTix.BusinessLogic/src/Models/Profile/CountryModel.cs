/*
 * Binds a country's id, name and isoCode from JSON, with every value held as a string.
 */
using Newtonsoft.Json;

namespace CalreTix.BusinessLogic.Models.Profile
{
    public class CountryModel
    {
        [JsonProperty("id")] public string Id { get; set; }

        [JsonProperty("name")] public string Name { get; set; }

        [JsonProperty("isoCode")] public string IsoCode { get; set; }
    }
}
