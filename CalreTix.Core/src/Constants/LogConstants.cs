/*
 * Unlike the nameof keys elsewhere, these values are written out, so a value can differ from its
 * member's name. For example, DOCUMENTS_MODULE gives "Documents".
 */
namespace CalreTix.Core;

/// <summary>
/// Texts of the documents screens' log entries.
/// </summary>
public static class LogConstants
{
    public const string DELETEDOCUMENTDETAILS = "DeleteDocumentDetails";
    public const string DOCUMENTS_MODULE = "Documents";
    /// <summary>
    /// The constructor's step is named by the class name alone, without the word Constructor.
    /// </summary>
    public const string DOCUMENTTYPEVIEWMODEL_CONSTRUCTOR = "DocumentTypeViewModel";
    public const string DOWNLOADDOCUMENTDETAILS = "DownloadDocumentDetails";
    public const string ENTRY = "Entry";
    public const string EXIT = "Exit";
    public const string PREPARE = "Prepare";
    public const string PREPARESDATASOURCE = "PrepareDataSource";
    public const string RELOAD_ASYNC = "ReloadAsync";
    public const string SEARCHDOCUMENTNAME = "SearchDocumentName";
    public const string TYPE_WARNING = "Warning";
}
