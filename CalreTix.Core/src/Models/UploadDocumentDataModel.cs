/*
 * SQLite row for a document to upload: the file bytes in File, its name, type and extension parts,
 * its size as a double, and flags for an exceeded size limit and a valid file type. SQLite assigns
 * DocumentId on insert.
 */
using SQLite;

namespace CalreTix.Core.Models
{
    public class UploadDocumentDataModel
    {
        [PrimaryKey, AutoIncrement]
        public int DocumentId { get; set; }
        public string Description { get; set; }
        public bool IsIt { get; set; }
        public byte[] File { get; set; }
        public string FileName { get; set; }
        public string ContentType { get; set; }
        public string FileExtension { get; set; }
        public string FileNameWithoutExtension { get; set; }
        public bool IsFileSizeExceed { get; set; }
        public bool IsValidFileType { get; set; }
        public double FileSize { get; set; }
    }
}
