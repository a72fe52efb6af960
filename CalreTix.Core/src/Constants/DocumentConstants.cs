namespace CalreTix.Core;

public static class DocumentConstants
{
    /// <summary>
    /// The service of a Polish contract of type E.
    /// </summary>
    public const string DCNBApplicantTypeE = "E";

    /// <summary>
    /// What the API's answer to a document delete holds when the document was deleted.
    /// </summary>
    public const string DELETE_SUCCESS_STRING = "deleted successfully";
    public static readonly int FileLength15 = BusinessLogic.Constants.FileLength15;
}
