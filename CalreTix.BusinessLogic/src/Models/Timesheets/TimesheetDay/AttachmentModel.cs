/*
 * Holds one attachment in memory, as bytes and as a stream, together with its name parts, content
 * type, size, display fields and two validation flags; nothing here checks or fills those flags or
 * keeps the name parts consistent with each other.
 */
using System.IO;

namespace CalreTix.BusinessLogic.Models.Timesheets.TimesheetDay
{
    public class AttachmentModel
    {
        public string Description { get; set; }

        public bool IsIt { get; set; }

        public byte[] File { get; set; }

        public string FileName { get; set; }

        public string ContentType { get; set; }

        public string FileExtension { get; set; }

        public string FileNameWithoutExtension { get; set; }

        public Stream FileStream { get; set; }

        public bool IsFileSizeExceed { get; set; }

        public bool IsValidFileType { get; set; }

        public double FileSize { get; set; }

        public string HtmlUrl { get; set; }

        public string Header { get; set; }
    }
}
