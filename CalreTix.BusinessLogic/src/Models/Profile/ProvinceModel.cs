/*
 * A province keyed by a string id and tied to its country by CountryId; AddressModel is a separate
 * pair of int key and name.
 */
namespace CalreTix.BusinessLogic.Models.Profile
{
    #region using directives 

    using Newtonsoft.Json;

    #endregion

    public class ProvinceModel
    {
        [JsonProperty("id")]
        public string Id { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("countryId")]
        public string CountryId { get; set; }
    }

    public class AddressModel
    {
        public int Key { get; set; }

        public string Name { get; set; }
    }
}
