/*
 * Upload result from the server. DocumentId is nullable, so a missing or null ID stays null, while
 * StatusCode is an int mapped from the capitalised key StatusCode and reads 0 when absent.
 */
using Newtonsoft.Json;

namespace CalreTix.BusinessLogic.Models.Document
{
    public class UploadDocumentResponse
    {
        [JsonProperty("documentId")]
        public int? DocumentId { get; set; }

        [JsonProperty("status")]
        public string Status { get; set; }

        [JsonProperty("StatusCode")]
        public int StatusCode { get; set; }

        [JsonProperty("errorMessage")]
        public string ErrorMessage { get; set; }

        [JsonProperty("type")]
        public string Type { get; set; }

        [JsonProperty("message")]
        public string Message { get; set; }
    }
}
