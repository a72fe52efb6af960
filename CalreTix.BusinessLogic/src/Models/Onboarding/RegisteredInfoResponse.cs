/*
 * Envelope for registered-info replies: status code, error text, success flag and a list of
 * RegisteredInfo entries, each a Set, Id and Values string.
 */
namespace CalreTix.BusinessLogic.Models.Onboarding
{
    #region using directives

    using System.Collections.Generic;
    using Newtonsoft.Json;
    #endregion

    public class RegisteredInfoResponse
    {

        [JsonProperty("error")]
        public string Error { get; set; }

        [JsonProperty("statusCode")]
        public int StatusCode { get; set; }

        [JsonProperty("value")]
        public List<RegisteredInfo> Value { get; set; }

        [JsonProperty("isSuccessful")]
        public bool IsSuccessful { get; set; }
    }

    public class RegisteredInfo
    {
        /// <summary>
        /// With NullValueHandling.Ignore a null is left out on output, and a JSON null on input is
        /// skipped, leaving the property unchanged.
        /// </summary>
        [JsonProperty("Set", NullValueHandling = NullValueHandling.Ignore)]
        public string Set { get; set; }

        [JsonProperty("Id", NullValueHandling = NullValueHandling.Ignore)]
        public string Id { get; set; }

        [JsonProperty("Values", NullValueHandling = NullValueHandling.Ignore)]
        public string Values { get; set; }
    }
}
