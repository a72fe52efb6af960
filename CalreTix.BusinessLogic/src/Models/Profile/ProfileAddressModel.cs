/*
 * Defines two address shapes. ProfileAddressModel reads an address with full country, province and
 * city records. ProfileAddressUpdateModel writes one under fixed camelCase keys and names each
 * place only by id and name through AddressRequestModel. Turning a read address into an update
 * therefore means copying Id and Name out of each nested record.
 */
using Newtonsoft.Json;

namespace CalreTix.BusinessLogic.Models.Profile
{
    public class ProfileAddressModel
    {
        /// <summary>
        /// These properties have no JsonProperty attributes, so under Newtonsoft's defaults the
        /// keys bind to the property names case-insensitively.
        /// </summary>
        public string Address1 { get; set; }

        public string Address2 { get; set; }

        public string ZipCode { get; set; }

        public CountryModel Country { get; set; }

        public ProvinceModel Province { get; set; }

        public CityModel City { get; set; }
    }

    public class ProfileAddressUpdateModel
    {
        [JsonProperty("address1")]
        public string Address1 { get; set; }

        [JsonProperty("address2")]
        public string Address2 { get; set; }

        [JsonProperty("zipCode")]
        public string ZipCode { get; set; }

        [JsonProperty("country")]
        public AddressRequestModel Country { get; set; }

        [JsonProperty("province")]
        public AddressRequestModel Province { get; set; }

        [JsonProperty("city")]
        public AddressRequestModel City { get; set; }
    }

    public class AddressRequestModel
    {
        [JsonProperty("id")]
        public string Id { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }
    }
}
