namespace CalreTix.Core;

/// <summary>
/// The results of IAuthenticationService.SignInAsync.
/// </summary>
public enum AuthenticationResult
{
    SignInSuccess = 0,
    Error = 2,

    /// <summary>
    /// The user closed the sign-in page.
    /// </summary>
    AuthenticationCompletedForcedReload = 3
}
