/*
 * Two JSON shapes that carry the same four keys for a downloaded document: content, file name,
 * message and a status code kept as a string. Neither type adds behaviour, so either can receive
 * the same payload.
 */
using Newtonsoft.Json;
using System;

namespace CalreTix.BusinessLogic.Models.Document
{
    public class DownLoadDocumentResponse
    {
        [JsonProperty("documentContent")]
        public string DocumentContent { get; set; }

        [JsonProperty("fileName")]
        public string FileName { get; set; }

        [JsonProperty("message")]
        public String Message { get; set; }

        [JsonProperty("statusCode")]
        public string StatusCode { get; set; }
    }

    public class DownLoadDocumentValue
    {
        [JsonProperty("documentContent")]
        public string DocumentContent { get; set; }

        [JsonProperty("fileName")]
        public string FileName { get; set; }

        [JsonProperty("message")]
        public String Message { get; set; }

        [JsonProperty("statusCode")]
        public string StatusCode { get; set; }

    }
}
