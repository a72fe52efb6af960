/*
 * Profile payloads: flags for a profile update, the medical-examination and foreigners'-permit
 * validity records that OfficeData embeds, and an address update request wrapping
 * ProfileAddressUpdateModel.
 */
namespace CalreTix.BusinessLogic.Models.Profile
{
    #region using directives

    using System.Text.Json;
    using Newtonsoft.Json;

    #endregion

    public class PutProfileRequestModel
    {
        /// <summary>
        /// Nullable flags; with Newtonsoft's default settings an unset flag is written as null, not
        /// omitted or false.
        /// </summary>
        [JsonProperty("isUpdate")]
        public bool? IsUpdate { get; set; }

        [JsonProperty("isNameUpdate")]
        public bool? IsNameUpdate { get; set; }
    }

    public class PLValidityOfMedicalExaminations
    {
        [JsonProperty("type")]
        public string Type { get; set; }

        /// <summary>
        /// A general expiry date plus separate psychotest and sanitary expiry dates, all kept as
        /// unparsed strings.
        /// </summary>
        [JsonProperty("expiryDate")]
        public string ExpiryDate { get; set; }

        [JsonProperty("psychotestExpiryDate")]
        public string PsychotestExpiryDate { get; set; }

        [JsonProperty("sanitaryExpiryDate")]
        public string SanitaryExpiryDate { get; set; }
    }

    public class PLValidityOfPermitsForForeigners
    {
        /// <summary>
        /// Residence and work permits each have a document type and a from/to date range, all as
        /// strings.
        /// </summary>
        [JsonProperty("residenceDocType")]
        public string ResidenceDocType { get; set; }

        [JsonProperty("residenceFromDate")]
        public string ResidenceFromDate { get; set; }

        [JsonProperty("residenceToDate")]
        public string ResidenceToDate { get; set; }

        [JsonProperty("workDocType")]
        public string WorkDocType { get; set; }

        [JsonProperty("workFromDate")]
        public string WorkFromDate { get; set; }

        [JsonProperty("workToDate")]
        public string WorkToDate { get; set; }
    }

    public class ProfileUpdateRequestModel
    {
        [JsonProperty("address")]
        public ProfileAddressUpdateModel Address { get; set; }
    }
}
