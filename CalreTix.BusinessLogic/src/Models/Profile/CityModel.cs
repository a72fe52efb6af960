/*
 * Binds a city's id, name and provinceId from JSON, where provinceId links the city to its
 * province.
 */
using Newtonsoft.Json;

namespace CalreTix.BusinessLogic.Models.Profile
{
    public class CityModel
    {
        [JsonProperty("id")] public string Id { get; set; }

        [JsonProperty("name")] public string Name { get; set; }

        [JsonProperty("provinceId")] public string ProvinceId { get; set; }
    }
}
