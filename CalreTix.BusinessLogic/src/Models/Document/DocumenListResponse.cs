/*
 * Describes a document list reply: a count, type and message plus the listed documents, on top of
 * what Document carries.
 */
using Newtonsoft.Json;

namespace CalreTix.BusinessLogic.Models.Document
{
    public class DocumenListResponse : Document
    {
        [JsonProperty("count")]
        public int Count { get; set; }

        [JsonProperty("type")]
        public string Type { get; set; }

        [JsonProperty("message")]
        public string Message { get; set; }

        /// <summary>
        /// Starts as an empty list, so a reply without this key leaves no null.
        /// </summary>
        [JsonProperty("documents")]
        public List<DocumentList> Documents { get; set; } = new List<DocumentList>();
    }
}
