using Microsoft.Identity.Client;

namespace CalreTix.BusinessLogic.Services.Interfaces.Azure
{
    /// <summary>
    /// Sign-in and token access through MSAL. AcquireTokenSilentAsync returns an
    /// AuthenticationResult, while the interactive methods return only a Task. The authority and
    /// twoLetterISOLanguageName arguments are passed in by each caller, and isSocialLogin defaults
    /// to false. SetPublicClientApplication also clears the existing token, so a country change
    /// signs the user out.
    /// </summary>
    public interface IAzureB2CPublicClientService
    {
        /// <summary>
        /// Authenticate the user with AzureAdB2C
        /// </summary>
        Task AcquireTokenAsync(string authority, string twoLetterISOLanguageName, bool isSocialLogin = false);

        /// <summary>
        /// Acquire a token the user
        /// </summary>
        Task<AuthenticationResult> AcquireTokenSilentAsync();

        /// <summary>
        /// Acquire a token while login for the user
        /// </summary>
        Task AcquireTokenWhileLoginAsync(string authority, string twoLetterISOLanguageName, bool isSocialLogin = false, string domain = "");

        /// <summary>
        /// Clears the Azure B2C cache
        /// </summary>
        Task ClearCacheAsync();
        /// <summary>
        /// Starts login.
        /// </summary>
        public void StartLogin();

        /// <summary>
        /// Set and Clear Existing Token
        /// </summary>
        public Task SetPublicClientApplication(string countryCode);
    }
}
