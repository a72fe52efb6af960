/*
 * Request and response for downloading an onboarding file: the request sends a file id, and the
 * response returns the document path, extension, size and bytes.
 */
namespace CalreTix.BusinessLogic.Models.Onboarding
{
    #region using directives

    using Newtonsoft.Json;

    #endregion

    public class DownloadOnboardingRequest
    {
        [JsonProperty("fileid")]
        public string FileId { get; set; }
    }

    public class DownloadOnboardingResponse
    {
        [JsonProperty("pathdoc")]
        public string PathDoc { get; set; }

        [JsonProperty("fileextension")]
        public string FileExtension { get; set; }

        [JsonProperty("filesize")]
        public int FileSize { get; set; }

        /// <summary>
        /// Newtonsoft.Json reads and writes a byte array as a base64 string by default.
        /// </summary>
        [JsonProperty("content")]
        public byte[] Content { get; set; }
    }

}
