namespace CalreTix.Core;

/// <summary>
/// Keys of the app's resources used by the unlock screens.
/// </summary>
public static class AppResourceKeys
{
    public const string AuthenticationRequired = nameof(AuthenticationRequired);
    public const string CalreTixLocked = nameof(CalreTixLocked);
    public const string UnlockMyCalreTix = nameof(UnlockMyCalreTix);
    public const string UnlockMyCalreTixLongText = nameof(UnlockMyCalreTixLongText);
    public const string UnlockNow = nameof(UnlockNow);
    public const string UsePassword = nameof(UsePassword);
}
