/*
 * Wraps one MSAL public client application and runs the B2C token calls for the authentication
 * layer. The client is built from the provider at construction and rebuilt by StartLogin and
 * SetPublicClientApplication, so a country code set on the provider affects only calls made after
 * a rebuild. Interactive calls override the authority per request, choose an embedded or system
 * browser by the social-login flag and pass the UI language. Silent calls reuse the first cached
 * account.
 */
using CalreTix.BusinessLogic.Models.Configuration;
using CalreTix.BusinessLogic.Services.Interfaces;
using CalreTix.BusinessLogic.Services.Interfaces.Azure;
using Microsoft.Identity.Client;

namespace CalreTix.BusinessLogic.Services
{
    public class AzureB2CPublicClientService : IAzureB2CPublicClientService
    {
        #region privateMembers
        /// <summary>
        /// Replaced on each rebuild; every method reads whichever instance is current.
        /// </summary>
        private IPublicClientApplication _publicClientApplication;
        private readonly IAzureB2CPublicClientProvider _azureB2CPublicClientProvider;
        private readonly IConfigurationService _configurationService;
        private readonly ILogger _logger;
        #endregion
        
        #region constructor
        public AzureB2CPublicClientService(IAzureB2CPublicClientProvider azureB2CPublicClientProvider, IConfigurationService configurationService, ILogger logger)
        {
            _configurationService = configurationService;
            _azureB2CPublicClientProvider = azureB2CPublicClientProvider;
            _publicClientApplication = _azureB2CPublicClientProvider.GetClient();
            _logger = logger;
        }
        #endregion

        #region Private Methods
        private AzureB2CConfiguration NullCheck()
        {
            AzureB2CConfiguration azureB2CConfigurationDetails = new();

            if (_configurationService.Configuration != null && _configurationService.Configuration.AzureB2C != null)
            {
                azureB2CConfigurationDetails = _configurationService.Configuration.AzureB2C;
            }
            return azureB2CConfigurationDetails;
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Open Login screen and acquire token
        /// </summary>
        /// <param name="authority"></param>
        /// <returns>Task</returns>
        public Task AcquireTokenAsync(string authority, string twoLetterISOLanguageName, bool isSocialLogin = false)

        {
            // NoPrompt does not force credential entry, unlike the login call; the
            // null-conditional after AcquireTokenInteractive makes a null builder end in a
            // completed task instead of an exception.
            var builder = _publicClientApplication
                .AcquireTokenInteractive(NullCheck().Scopes)?
                .WithPrompt(Prompt.NoPrompt)
                .WithB2CAuthority(authority)
                .WithUseEmbeddedWebView(!isSocialLogin) // required for google social,  it cannot use embededwebview as google detected webview as embeded browser and block
                .WithExtraQueryParameters(new Dictionary<string, string>() { { "ui_locales", twoLetterISOLanguageName } });

            return builder?.ExecuteAsync()
                ?? System.Threading.Tasks.Task.CompletedTask;
        }
        public Task AcquireTokenWhileLoginAsync(string authority, string twoLetterISOLanguageName, bool isSocialLogin = false, string domain = "")
        {
            // The value logged as webviewEnable is isSocialLogin, which is the inverse of the
            // embedded web view setting.
            _logger.Log(" Authority " + authority + " lanugage : " + twoLetterISOLanguageName + "  webviewEnable " + isSocialLogin + " domain " + domain, "AcquireTokenWhileLoginAsync");
            Dictionary<string, string> dictionary = new() { { "ui_locales", twoLetterISOLanguageName } };

            // ui_locales is always sent, and domain_hint is added only for a non-empty domain.
            if (!string.IsNullOrEmpty(domain))
            {
                dictionary.Add("domain_hint", domain);
            }
            // ForceLogin makes B2C ask for credentials even when a browser session already exists.
            var builder = _publicClientApplication
                .AcquireTokenInteractive(NullCheck().Scopes)?
                .WithPrompt(Prompt.ForceLogin)
                .WithB2CAuthority(authority)
                .WithUseEmbeddedWebView(!isSocialLogin) // required for google social,  it cannot use embededwebview as google detected webview as embeded browser and block
                .WithExtraQueryParameters(dictionary);

            return builder?.ExecuteAsync()
                ?? System.Threading.Tasks.Task.CompletedTask;
        }

        /// <summary>
        /// Acquire token silently
        /// </summary>
        /// <returns>AuthenticationResult object, or null when it cannot be acquired</returns>
        public async Task<AuthenticationResult?> AcquireTokenSilentAsync()
        {
            _logger.Log("Reached AcquireTokenSilentAsync" , "AcquireTokenSilentAsync");
            // Listing accounts happens outside the try, so errors there reach the caller instead
            // of becoming null.
            var accounts = await _publicClientApplication.GetAccountsAsync();

            try
            {
                // Any exception from the silent call, including one caused by having no cached
                // account, is caught and returned as null, so callers cannot tell a missing
                // session from other errors.
                var builder = _publicClientApplication
                .AcquireTokenSilent(NullCheck().Scopes, accounts.FirstOrDefault());

                return await builder.ExecuteAsync();
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Clears the cache asynchronously.
        /// </summary>
        /// <returns>Task</returns>
        public async Task ClearCacheAsync()
        {
            // ToArray copies the accounts first, so the loop runs over a fixed list while each
            // account is removed.
            foreach (var account in (await _publicClientApplication.GetAccountsAsync()).ToArray())
            {
                await _publicClientApplication.RemoveAsync(account);
            }
        }

        /// <summary>
        /// Rebuilds the client so it uses the provider's current country code; the previous
        /// instance is dropped.
        /// </summary>
        public void StartLogin()
        {
            _publicClientApplication = _azureB2CPublicClientProvider.GetClient();
        }
        /// <summary>
        /// The country code must reach the provider before GetClient, because the provider reads it
        /// while building.
        /// </summary>
        public async Task SetPublicClientApplication(string countryCode)
        {
            await _azureB2CPublicClientProvider.SetCountryCode(countryCode);
            _publicClientApplication = _azureB2CPublicClientProvider.GetClient();
        }
        #endregion
    }
}
