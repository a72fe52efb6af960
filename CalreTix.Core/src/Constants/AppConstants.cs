namespace CalreTix.Core;

public static class AppConstants
{
    public static readonly string MivarexSeparator = BusinessLogic.Constants.MivarexSeparator;

    /// <summary>
    /// The file types a CV may have, as the CV error message lists them.
    /// </summary>
    public const string SupportedFilesMessageStr = "pdf, doc, docx";
}
