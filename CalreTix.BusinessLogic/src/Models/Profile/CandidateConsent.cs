/*
 * Carries one consent entry bound from the JSON keys purpose, purposeId, legalBasis and status,
 * with every value, status included, kept as a plain string.
 */
using Newtonsoft.Json;

namespace CalreTix.BusinessLogic.Models.Profile
{
    public class CandidateConsent
    {
        [JsonProperty("purpose")]
        public string Purpose { get; set; }

        [JsonProperty("purposeId")]
        public string PurposeId { get; set; }

        [JsonProperty("legalBasis")]
        public string LegalBasis { get; set; }

        [JsonProperty("status")]
        public string Status { get; set; }
    }
}
