/*
 * Reports whether an upload succeeded and whether a file error occurred.
 */
namespace CalreTix.Core.Models.Parameters
{
    public class UploadResultParameters
    {
        public bool Uploaded { get; set; }

        public bool FileError { get; set; }
    }
}
