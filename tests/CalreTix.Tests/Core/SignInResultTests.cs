/*
 * Runs the real AuthenticationService against a fake B2C client that fails only its first
 * interactive sign-in with a chosen MSAL error code. It checks that the integer SignInAsync
 * returns matches the Core AuthenticationResult value the sign-in screen looks for.
 */
using CalreTix.BusinessLogic.Helpers;
using CalreTix.BusinessLogic.Services;
using CalreTix.BusinessLogic.Services.Interfaces.Azure;
using CalreTix.Core;
using Microsoft.Identity.Client;
using MsalResult = Microsoft.Identity.Client.AuthenticationResult;
using SignInResult = CalreTix.Core.AuthenticationResult;

namespace CalreTix.Tests.Core;

/// <summary>
/// The sign-in screen compares the number SignInAsync returns with Core's AuthenticationResult.
/// </summary>
public class SignInResultTests
{
    /// <summary>
    /// No failure gives SignInSuccess, and "authentication_canceled" asks for a forced reload.
    /// "AADB2C90118" still ends in SignInSuccess, while "network_not_available" gives Error.
    /// </summary>
    [Theory]
    [InlineData(null, SignInResult.SignInSuccess)]
    [InlineData("authentication_canceled", SignInResult.AuthenticationCompletedForcedReload)]
    [InlineData("AADB2C90118", SignInResult.SignInSuccess)]
    [InlineData("network_not_available", SignInResult.Error)]
    public async Task The_sign_in_outcome_is_the_result_the_sign_in_screen_tests_for(string firstFailure, SignInResult expected)
    {
        var b2c = new SignInPage { FirstFailure = firstFailure };
        var authentication = new AuthenticationService(b2c, new ConfigurationService(), new JwtTokenParser(), new Logger());

        // SignInAsync returns an int, so the expected enum is cast before comparing.
        Assert.Equal((int)expected, await authentication.SignInAsync("ES", "es"));
    }

    /// <summary>
    /// The B2C sign-in page: the first sign-in fails with the given error code, later ones succeed.
    /// </summary>
    private class SignInPage : IAzureB2CPublicClientService
    {
        public string FirstFailure { get; set; }

        public Task AcquireTokenWhileLoginAsync(string authority, string twoLetterISOLanguageName, bool isSocialLogin = false, string domain = "")
        {
            // The failure is cleared before throwing so only the first AcquireTokenWhileLoginAsync
            // call fails.
            var failure = FirstFailure;
            FirstFailure = null;
            return failure == null ? Task.CompletedTask : throw new MsalException(failure, failure + ": sign-in did not complete");
        }

        public Task AcquireTokenAsync(string authority, string twoLetterISOLanguageName, bool isSocialLogin = false) => Task.CompletedTask;
        /// <summary>
        /// Silent token acquisition returns a null result and never throws.
        /// </summary>
        public Task<MsalResult> AcquireTokenSilentAsync() => Task.FromResult<MsalResult>(null);
        public Task ClearCacheAsync() => Task.CompletedTask;
        public void StartLogin() { }
        public Task SetPublicClientApplication(string countryCode) => Task.CompletedTask;
    }
}
