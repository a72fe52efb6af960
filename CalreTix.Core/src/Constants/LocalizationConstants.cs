/*
 * Every member but the first is a key whose value is its own name through nameof. The first is a
 * format text with one placeholder.
 */
namespace CalreTix.Core;

/// <summary>
/// Keys of the app's resources used by the documents screens, and the navigation keys they read.
/// </summary>
public static class LocalizationConstants
{
    /// <summary>
    /// The {0} takes the document id, so for id 42 the text reads "Canceled the delete of document
    /// 42".
    /// </summary>
    public const string CanceledTheDeletedOperationForDocumentId = "Canceled the delete of document {0}";
    /// <summary>
    /// StringConstants has CollapseAll and ExpandAll with the same values, so either class can name
    /// these two keys.
    /// </summary>
    public const string CollapseAll = nameof(CollapseAll);
    public const string ContractPeriod = nameof(ContractPeriod);
    public const string ContractTo = nameof(ContractTo);
    public const string Currentrate = nameof(Currentrate);
    public const string DMSCertificates = nameof(DMSCertificates);
    public const string Delete = nameof(Delete);
    public const string DeleteSuccessMessage = nameof(DeleteSuccessMessage);
    /// <summary>
    /// The value keeps the spelling DocDeleteMessge, so the resource key has to be spelled the same
    /// way.
    /// </summary>
    public const string DocDeleteMessge = nameof(DocDeleteMessge);
    public const string DocTypeNotFoundDesc = nameof(DocTypeNotFoundDesc);
    public const string DocTypeNotFoundHeader = nameof(DocTypeNotFoundHeader);
    public const string DocumentTitle = nameof(DocumentTitle);
    public const string DocumentTypeParameterModel = nameof(DocumentTypeParameterModel);
    public const string ESignDescription = nameof(ESignDescription);
    public const string ESignInfo = nameof(ESignInfo);
    public const string ESignLinkMissing = nameof(ESignLinkMissing);
    public const string Employername = nameof(Employername);
    public const string Error = nameof(Error);
    public const string ExpandAll = nameof(ExpandAll);
    public const string FileNotSupported = nameof(FileNotSupported);
    public const string PleaseContactManpowerConsultant = nameof(PleaseContactManpowerConsultant);
    public const string Position = nameof(Position);
    public const string ReturnValue = nameof(ReturnValue);
    /// <summary>
    /// TextResources.Success holds the same text, so both name one key.
    /// </summary>
    public const string Success = nameof(Success);
    public const string To = nameof(To);
    public const string Typeofcontract = nameof(Typeofcontract);
    public const string hdnDMSOffice = nameof(hdnDMSOffice);
    public const string hdnDMSProfile = nameof(hdnDMSProfile);
}
