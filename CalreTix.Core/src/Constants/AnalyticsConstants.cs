/*
 * Each value equals its own member name through nameof, so renaming a member also renames the
 * event it logs. The members are in alphabetical order and cover certificates, office and profile
 * documents.
 */
namespace CalreTix.Core;

/// <summary>
/// Names of the analytics events of the documents screens.
/// </summary>
public static class AnalyticsConstants
{
    public const string DocumentCertificatesDetailsView = nameof(DocumentCertificatesDetailsView);
    public const string DocumentOfficeDetailsView = nameof(DocumentOfficeDetailsView);
    public const string DocumentOfficeSign = nameof(DocumentOfficeSign);
    public const string DocumentOfficeSignInit = nameof(DocumentOfficeSignInit);
    public const string DocumentProfileDelete = nameof(DocumentProfileDelete);
    public const string DocumentProfileDetailsView = nameof(DocumentProfileDetailsView);
}
