/*
 * Reads a document-delete reply whose "value" key holds one string.
 */
using Newtonsoft.Json;

namespace CalreTix.BusinessLogic.Models.Document
{
    public class DeleteDocumentResponse
    {
        [JsonProperty("value")]
        public string DeleteDocuments { get; set; }
    }
}
