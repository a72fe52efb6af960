namespace CalreTix.Core;

public static class CommonConstants
{
    public const char CHECKFORDOT = '.';
    public const string DOCUMENT_PDF_FILE_TYPE = ".pdf";

    /// <summary>
    /// The start of the name of a file-type icon, which ends with the file's extension.
    /// </summary>
    public const string SINGLEFILE_EXTENSIONPATH = "icon_";
}
