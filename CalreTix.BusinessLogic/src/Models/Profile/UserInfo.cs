/*
 * User info with a country code and BhId; NullValueHandling.Ignore leaves either one out of the
 * JSON when it is null.
 */
namespace CalreTix.BusinessLogic.Models.Profile
{
    #region using directives
    using Newtonsoft.Json;

    #endregion

    public class UserInfo
    {
        [JsonProperty("countryCode", NullValueHandling = NullValueHandling.Ignore)]
        public string CountryCode { get; set; }

        [JsonProperty("bhId", NullValueHandling = NullValueHandling.Ignore)]
        public string BhId { get; set; }
    }
}
