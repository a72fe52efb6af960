namespace CalreTix.Core;

/// <summary>
/// Parameter names of the documents screens' analytics events.
/// </summary>
public static class AppTileNames
{
    public const string DocumentType = nameof(DocumentType);
    public const string ESignInitiated = nameof(ESignInitiated);
}
