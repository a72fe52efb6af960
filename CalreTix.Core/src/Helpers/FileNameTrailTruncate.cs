/*
 * Shortens a file name for display by cutting the end of the base name and putting "..." before
 * the extension. If the name has no extension, ".pdf" is used in its place.
 */
using System.IO;

namespace CalreTix.Core.Helpers
{
    public static class FileNameTrailTruncate
    {
        /// <summary>
        /// Truncating the file name from the end to a given max characters limit for display, keeping the extension as same
        /// </summary>
        public static string GetTailTruncatedDocumentName(this string fileName, int maxFileLength)
        {
            // Stays empty for a null or empty input, and that empty string is what the method then
            // returns.
            string fileNameWithExtn = string.Empty;
            string getFileNameWithoutExtn = Path.GetFileNameWithoutExtension(fileName);
            string getFileExtension = Path.GetExtension(fileName);

            if (!string.IsNullOrEmpty(fileName))
            {
                if(string.IsNullOrEmpty(getFileExtension))
                {
                    getFileExtension = FileFormats.Instance.PdfExtension;
                }
                // The base name may keep maxFileLength minus the extension length in characters,
                // and a limit smaller than the extension length makes Substring throw. Example:
                // "annual_summary.docx" with a limit of 10 keeps 10 - 5 = 5 characters and gives
                // "annua....docx". The output can therefore run past the limit by the three dots.
                if (getFileNameWithoutExtn.Length > maxFileLength - getFileExtension.Length)
                {
                    fileNameWithExtn = getFileNameWithoutExtn.Substring(0, maxFileLength - getFileExtension.Length) + "..." + getFileExtension;
                }
                else
                {
                    fileNameWithExtn = getFileNameWithoutExtn + getFileExtension;
                }
            }
            return fileNameWithExtn;
        }
    }
}
