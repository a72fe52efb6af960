/*
 * Describes one document category and type returned by the server: upload size and file type
 * limits, display and removal flags, and the documents already filed under it. DocumentLists has
 * no key name in its attribute, so it is read and written under its own property name, and it is
 * left out of serialized output when null. DeletedDocumentLists is never written to or read from
 * JSON and exists only in memory.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace CalreTix.BusinessLogic.Models.Document
{
    public class DocumentCategoryDetails
    {
        #region Response properties
        [JsonProperty("documentCategory")]
        public String DocumentCategory { get; set; }

        [JsonProperty("documentSourceSystem")]
        public String DocumentSourceSystem { get; set; }

        [JsonProperty("categoryDescription")]
        public String CategoryDescription { get; set; }

        [JsonProperty("documentType")]
        public String DocumentType { get; set; }

        [JsonProperty("typeDescription")]
        public String TypeDescription { get; set; }

        [JsonProperty("upLoadSizeInMb")]
        public int UpLoadSizeInMb { get; set; }

        [JsonProperty("uploadFileType")]
        public String UploadFileType { get; set; }

        [JsonProperty("isReadOnly")]
        public bool IsReadOnly { get; set; }

        [JsonProperty("isMultipleUpload")]
        public bool IsMultipleUpload { get; set; }

        [JsonProperty("isRemovable")]
        public bool IsRemovable { get; set; }

        [JsonProperty("message")]
        public String Message { get; set; }

        [JsonProperty("countryCode")]
        public String CountryCode { get; set; }

        [JsonProperty("locale")]
        public String Locale { get; set; }

        [JsonProperty("usertType")]
        public String UsertType { get; set; }

        [JsonProperty("categoryId")]
        public String CategoryId { get; set; }

        [JsonProperty("documentTypeId")]
        public String DocumentTypeId { get; set; }

        [JsonProperty("documentTypeCode")]
        public String DocumentTypeCode { get; set; }

        /// <summary>
        /// The JSON key clientName carries a boolean, which is mapped to IsClientNameDisplayed.
        /// </summary>
        [JsonProperty("clientName")]
        public bool IsClientNameDisplayed { get; set; }

        /// <summary>
        /// The JSON key eSign is likewise read as a boolean flag.
        /// </summary>
        [JsonProperty("eSign")]
        public bool IsESignatureDisplayed { get; set; }

        [JsonProperty("takePhotoBlocked")]
        public bool TakePhotoBlocked { get; set; }

        [JsonProperty(DefaultValueHandling = DefaultValueHandling.Ignore)]
        public List<DocumentList> DocumentLists { get; set; }

        [JsonIgnore()]
        public List<DocumentList> DeletedDocumentLists { get; set; }

        /// <summary>
        /// Any control or log that calls ToString shows DocumentType, or null if it is unset.
        /// </summary>
        public override string ToString()
        {
            return DocumentType;
        }
        #endregion
    }
}
