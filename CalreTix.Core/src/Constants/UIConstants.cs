/*
 * Holds one key, whose value equals its name through nameof.
 */
namespace CalreTix.Core;

public static class UIConstants
{
    public const string DocumentDownload = nameof(DocumentDownload);
}
