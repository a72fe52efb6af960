/*
 * Runs the Azure AD B2C user flows for the app. Each flow becomes an authority string that is
 * handed to the injected public client service, which makes the interactive or silent MSAL call.
 * Sign-in and sign-up go through the login path, where credentials are always requested. Name,
 * password and phone changes go through the plain interactive path. Every interactive flow clears
 * the token cache first, and the token and user-context getters read the cached session silently,
 * falling back to empty strings.
 */
using CalreTix.BusinessLogic.Helpers.Interfaces;
using CalreTix.BusinessLogic.Models.AzureB2C;
using CalreTix.BusinessLogic.Models.Configuration;
using CalreTix.BusinessLogic.Services.Interfaces;
using CalreTix.BusinessLogic.Services.Interfaces.Azure;
using Microsoft.Identity.Client;

namespace CalreTix.BusinessLogic.Services
{
    public class AuthenticationService : IAuthenticationService
    {
        #region Private Members
        private readonly IAzureB2CPublicClientService _azureB2CPublicClientService;
        private readonly IConfigurationService _configurationService;
        private readonly IJwtTokenParser _jwtTokenParser;
        private readonly ILogger _logger;
        #endregion
        public bool IsForceLogout { get; set; }
        #region Constructor
        public AuthenticationService(IAzureB2CPublicClientService azureB2CPublicClientService
            , IConfigurationService configurationService
            , IJwtTokenParser jwtTokenParser
            , ILogger logger)
        {
            _jwtTokenParser = jwtTokenParser;
            _configurationService = configurationService;
            _azureB2CPublicClientService = azureB2CPublicClientService;
            _logger = logger;
        }
        #endregion
        #region Public Methods
        /// <summary>
        /// Returns the configured B2C settings, or a fresh empty settings object when the
        /// configuration or its AzureB2C section is null, so callers can read properties without
        /// their own null checks; unset string properties then join into authorities as empty text.
        /// </summary>
        private AzureB2CConfiguration NullCheck()
        {
            AzureB2CConfiguration azureB2CConfigurationDetails = new();
            if (_configurationService.Configuration != null && _configurationService.Configuration.AzureB2C != null)
            {
                azureB2CConfigurationDetails = _configurationService.Configuration.AzureB2C;
            }
            return azureB2CConfigurationDetails;
        }

        /// <summary>
        /// Result codes: 0 on success, 1 when the password-reset branch fails, 3 when MSAL reports
        /// authentication_canceled, 4 when the service reports a cancelled login or access denied,
        /// and 2 for any other exception.
        /// </summary>
        public async Task<int> SignInAsync(string countrycode, string twoLetterISOLanguageName, bool isSocialLogin = false, string domain = "")
        {
            try
            {
                _logger.Log("Strat", "SignInAsync");
                // Rebuilds the client application so its default authority reflects the provider's
                // current country code before the flow starts.
                _azureB2CPublicClientService.StartLogin();

                // The policy name gets the country and, for social logins, a suffix; e.g. policy
                // P, country DE and isSocialLogin true give P_DE_Social.
                await AcquireTokenWhileLoginAsync(NullCheck().AuthoritySignUpSignIn + "_" + countrycode + (isSocialLogin ? "_Social" : ""), twoLetterISOLanguageName, isSocialLogin, domain);
                _logger.Log("End", "SignInAsync");
                return 0;
            }
            catch (Exception ex)
            {
                _logger.LogException(ex);
                // When the message carries AADB2C90118, the password-reset flow runs for the same
                // country; if it succeeds the cache is cleared and sign-in starts over by
                // recursion, otherwise 1 is returned.
                if (ex.Message.Contains("AADB2C90118"))
                {
                    if (await ForgotPasswordAsync(countrycode, twoLetterISOLanguageName))
                    {
                        await _azureB2CPublicClientService.ClearCacheAsync();
                        return await SignInAsync(countrycode, twoLetterISOLanguageName, isSocialLogin);
                    }
                    return 1;
                }
                else if (ex is MsalException mex && mex.ErrorCode == "authentication_canceled")
                {
                    return 3;
                }
                else if (ex is MsalServiceException && (ex.Message.Contains("user_cancelled_login") || ex.Message.Contains("access_denied")))
                {
                    return 4;
                }
            }
            // Reached only when the caught exception matched none of the branches above.
            return 2;
        }
        /// <summary>
        /// Uses the sign-up policy through the login path without any country suffix; any failure,
        /// including cancellation, is reported as false.
        /// </summary>
        public async Task<bool> SignUpAsync(string twoLetterISOLanguageName, bool isSocialLogin = false)
        {
            try
            {
                await AcquireTokenWhileLoginAsync(NullCheck().AuthoritySignUp, twoLetterISOLanguageName, isSocialLogin);
                return true;
            }
            catch
            {
                return false;
            }
        }
        public async Task<bool> UpdateNameAsync(string countrycode, string twoLetterISOLanguageName, bool isSocialLogin = false)
        {
            try
            {
                // Poland, the Netherlands and Italy use the bare update-name policy, Canada uses
                // the US suffix, and every other code is appended; e.g. DE gives the policy name
                // plus _DE.
                if (countrycode == "PL" || countrycode == "NL" || countrycode == "IT")
                {
                    countrycode = string.Empty;
                }
                else if (countrycode == "CA")
                {
                    countrycode = "_" + "US".ToUpper();
                }
                else
                {
                    countrycode = "_" + countrycode;
                }
                // If the configuration chain is null, the authority is just the suffix, e.g. _DE.
                await AcquireTokenAsync(_configurationService?.Configuration?.AzureB2C?.AuthorityUpdateName + countrycode, twoLetterISOLanguageName, isSocialLogin);
                return true;
            }
            catch
            {
                return false;
            }
        }
        public async Task<bool> ForgotPasswordAsync(string country, string twoLetterISOLanguageName)
        {
            try
            {
                // The underscore is added unconditionally, so an empty country still leaves a
                // trailing underscore; a false result is what SignInAsync reads as a failed reset.
                country = "_" + country;
                await AcquireTokenAsync(_configurationService?.Configuration?.AzureB2C?.AuthorityPasswordReset + country, twoLetterISOLanguageName);
                return true;
            }
            catch
            {
                return false;
            }
        }
        /// <summary>
        /// Unlike the other flows, exceptions are not caught here and reach the caller.
        /// </summary>
        public async Task ChangePasswordAsync(string twoLetterISOLanguageName)
        {
            await AcquireTokenAsync(_configurationService?.Configuration?.AzureB2C?.AuthorityPasswordChange ?? string.Empty, twoLetterISOLanguageName);
        }
        public async Task<bool> UpdatePhoneNumberAsync(string twoLetterISOLanguageName, bool isSocialLogin = false)
        {
            try
            {
                await AcquireTokenAsync(_configurationService?.Configuration?.AzureB2C?.AuthorityPhoneNumberChange ?? string.Empty, twoLetterISOLanguageName, isSocialLogin);
                return true;
            }
            catch
            {
                return false;
            }
        }
        /// <summary>
        /// Only the locally cached accounts are removed; no server-side sign-out happens here.
        /// </summary>
        public async Task LogoutAsync()
        {
            await _azureB2CPublicClientService.ClearCacheAsync();
        }
        /// <summary>
        /// An empty string means no session could be refreshed silently, because the client service
        /// turns any silent failure into null.
        /// </summary>
        public async Task<string> GetAccessTokenAsync()
        {
            _logger.Log("Reached GetAccessTokenAsync", "GetAccessTokenAsync");
            AuthenticationResult? authResult = await _azureB2CPublicClientService.AcquireTokenSilentAsync();
            return authResult?.AccessToken ?? string.Empty;
        }
        public async Task<string> GetIdTokenAsync()
        {
            _logger.Log("Reached GetAccessTokenAsync", "GetIdTokenAsync");
            AuthenticationResult? authResult = await _azureB2CPublicClientService.AcquireTokenSilentAsync();
            return authResult?.IdToken ?? string.Empty;
        }
        /// <summary>
        /// Parses claims from the ID token of the silent result; with no session the parser
        /// receives an empty string.
        /// </summary>
        public async Task<AzureB2CUserContext> GetUserContextAsync()
        {
            AuthenticationResult? authResult = await _azureB2CPublicClientService.AcquireTokenSilentAsync();
            return _jwtTokenParser.ParseUserContext(authResult?.IdToken ?? string.Empty);
        }
        #endregion
        #region private Member
        /// <summary>
        /// Clearing the cache first makes the interactive flow start without any account left from
        /// a previous session.
        /// </summary>
        private async Task AcquireTokenAsync(string authority, string twoLetterISOLanguageName, bool isSocialLogin = false)
        {
            await _azureB2CPublicClientService.ClearCacheAsync();
            await _azureB2CPublicClientService.AcquireTokenAsync(authority, twoLetterISOLanguageName, isSocialLogin);
        }
        /// <summary>
        /// Same as AcquireTokenAsync but through the login call, which forces a credential prompt
        /// and can carry a domain hint.
        /// </summary>
        private async Task AcquireTokenWhileLoginAsync(string authority, string twoLetterISOLanguageName, bool isSocialLogin, string domain = "")
        {
            await _azureB2CPublicClientService.ClearCacheAsync();
            await _azureB2CPublicClientService.AcquireTokenWhileLoginAsync(authority, twoLetterISOLanguageName, isSocialLogin, domain);
        }
        #endregion
    }
}
