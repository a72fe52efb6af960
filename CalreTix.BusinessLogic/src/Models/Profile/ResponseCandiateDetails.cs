/*
 * Candidate lookup shapes: ResponseCandiateDetails carries an id, a custom text, a popup flag, a
 * zip code and skills. CustomObject1s wraps a total and a list of those, while PrimarySkills and
 * BusinessSectors pair a total with untyped data lists.
 */
namespace CalreTix.BusinessLogic.Models.Profile
{
    #region using directives

    using System.Collections.Generic;
    using System.Text.Json;
    using Newtonsoft.Json;

    #endregion
    public class ResponseCandiateDetails
    {
        public int Id { get; set; }
        public string CustomText24 { get; set; }

        /// <summary>
        /// The C# name IsInfoPopupRequired reads the JSON key additionalPopup.
        /// </summary>
        [JsonProperty("additionalPopup")]
        public bool IsInfoPopupRequired { get; set; }

        [JsonProperty("zipcode")]
        public string Zipcode { get; set; }
        /// <summary>
        /// Skills arrive as one string, not as a list.
        /// </summary>
        [JsonProperty("skills")]
        public string Skils { get; set; }
    }
    public class PrimarySkills
    {
        public int Total { get; set; }

        public List<object> Data { get; set; }
    }
    public class CandiateAddress
    {
        /// <summary>
        /// Most address parts are typed object, so any JSON value, null included, deserializes;
        /// CountryID is the only int.
        /// </summary>
        public object Address1 { get; set; }

        public object Address2 { get; set; }

        public object City { get; set; }

        public string CountryCode { get; set; }

        public int CountryID { get; set; }

        public string CountryName { get; set; }

        public object State { get; set; }

        public object Timezone { get; set; }

        public object Zip { get; set; }
    }
    public class BusinessSectors
    {
        public int Total { get; set; }

        public List<object> Data { get; set; }
    }

    public class CustomObject1s
    {
        public int Total { get; set; }

        public List<ResponseCandiateDetails> Data { get; set; }
    }
}
