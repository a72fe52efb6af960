/*
 * Builds an upload request body from the source application and country, a candidate entity and a
 * list of documents with content, type, name and description. Every property of the request and of
 * the entity is preset, so a request serialized without further setup still carries SourceCountry,
 * a CandidateDetail with its preset ID and name, and an empty documents array.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace CalreTix.BusinessLogic.Models.Document
{
    public class UploadDocumentRequest
    {
        [JsonProperty("documentSourceApplication")]
        public String DocumentSourceApplication { get; set; }

        [JsonProperty("sourceCountry")]
        public string SourceCountry { get; set; } = "SPAIN";

        [JsonProperty("entity")]
        public CandidateDetail Entity { get; set; } = new CandidateDetail();

        [JsonProperty("documents")]
        public List<Document> Documents { get; set; } = new List<Document>();
    }

    public class Document
    {
        [JsonProperty("documentId")]
        public string DocumentId { get; set; }

        [JsonProperty("documentContent")]
        public string DocumentContent { get; set; }

        [JsonProperty("documentType")]
        public string DocumentType { get; set; }

        [JsonProperty("documentName")]
        public string DocumentName { get; set; }

        [JsonProperty("documentDescription")]
        public string DocumentDescription { get; set; }
    }

    public class CandidateDetail
    {
        /// <summary>
        /// These presets apply only until something assigns the property; deserialization replaces
        /// them whenever the key is present.
        /// </summary>
        [JsonProperty("candidateId")]
        public int CandidateId { get; set; } = 3398;

        [JsonProperty("name")]
        public string Name { get; set; } = "Candidate";
    }
}
