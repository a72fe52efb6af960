/*
 * String constants for file handling: iOS uniform type identifiers, Android MIME types and
 * dot-prefixed file extensions, all reached through one shared Instance.
 */
namespace CalreTix.Core.Helpers
{
    /// <summary>
    /// Every property is get-only with an initializer, so each instance holds the same fixed
    /// values.
    /// </summary>
    public class FileFormats
    {
        /*iOS*/
        public string PdfIos { get; } = "com.adobe.pdf";
        /// <summary>
        /// Uniform type identifiers, the reverse-domain form iOS uses to name file types.
        /// </summary>
        public string JpgIos { get; } = "public.jpeg";
        public string PngIos { get; } = "public.png";
        public string TiffIos { get; } = "public.tiff";
        public string BmpIos { get; } = "com.microsoft.bmp";
        public string TextIos { get; } = "public.plain-text";
        public string DocxIos { get; } = "org.openxmlformats.wordprocessingml.document";
        public string DocIos { get; } = "com.microsoft.word.doc";
        public string XlsIos { get; } = "com.microsoft.excel.xls";
        public string XlsxIos { get; } = "org.openxmlformats.spreadsheetml.sheet";

        /*Android*/
        public string Pdf { get; } = "application/pdf";
        /// <summary>
        /// MIME types. The PDF type is named Pdf, without a platform suffix.
        /// </summary>
        public string JpgAndroid { get; } = "image/jpeg";
        public string PngAndroid { get; } = "image/png";
        public string TiffAndroid { get; } = "image/tiff";
        public string BmpAndroid { get; } = "image/x-ms-bmp";
        public string DocAndroid { get; } = "application/vnd.openxmlformats-officedocument.wordprocessingml.document";
        public string DocxAndroid { get; } = "application/msword";
        public string TextAndroid { get; } = "text/plain";
        /// <summary>
        /// Holds the variant spelling "image/jpg", next to the standard "image/jpeg" kept in
        /// JpgAndroid.
        /// </summary>
        public string JpgAndroidExtension { get; } = "image/jpg";
        public string XlsAndroid { get; } = "application/vnd.ms-excel";
        public string XlsxAndroid { get; } = "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet";

        /// <summary>
        /// Extensions are lowercase and include the leading dot, the same form that
        /// Path.GetExtension returns.
        /// </summary>
        public string HeicExtension { get; } = ".heic";
        public string HeifExtension { get; } = ".heif";
        public string JpegExtension { get; } = ".jpeg";
        public string JpgExtension { get; } = ".jpg";
        public string PngExtension { get; } = ".png";
        public string PdfExtension { get; } = ".pdf";
        public string DocExtension { get; } = ".doc";
        public string DocxExtension { get; } = ".docx";
        public string TextExtension { get; } = ".txt";
        public string TiffExtension { get; } = ".tiff";
        public string BmpExtension { get; } = ".bmp";
        public string XlsExtension { get; } = ".xls";
        public string XlsxExtension { get; } = ".xlsx";

        /// <summary>
        /// Shared instance, created once when the class is first used. FileNameTrailTruncate reads
        /// PdfExtension through it.
        /// </summary>
        public static readonly FileFormats Instance = new FileFormats();
    }
}
