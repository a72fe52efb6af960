namespace CalreTix.Core;

/// <summary>
/// Keys of values kept in secure storage.
/// </summary>
public static class SecureStorageConstants
{
    /// <summary>
    /// Set when the stored CV is no longer the latest, so the next read fetches it again.
    /// </summary>
    public const string CVInvalidate = "LatestCvInvalidate";
    public const string NewPasswordUpdated = BusinessLogic.Constants.PinCode.NewPasswordUpdated;
}
