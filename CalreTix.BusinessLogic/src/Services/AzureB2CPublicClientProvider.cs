/*
 * Builds MSAL public client applications for Azure AD B2C from the client ID and the
 * sign-up/sign-in policy in the loaded configuration. A country code stored through SetCountryCode
 * is kept as shared state and suffixes the default authority. Only clients built by later
 * GetClient calls see that code.
 */
using CalreTix.BusinessLogic.Models.Configuration;
using CalreTix.BusinessLogic.Services.Interfaces;
using CalreTix.BusinessLogic.Services.Interfaces.Azure;
using Microsoft.Identity.Client;
using Microsoft.IdentityModel.Abstractions;
namespace CalreTix.BusinessLogic.Services
{
    public class AzureB2CPublicClientProvider : IAzureB2CPublicClientProvider
    {
        private readonly IAzureB2CParentWindowService _azureB2CParentWindowService;
        private readonly IConfigurationService _configurationService;
        /// <summary>
        /// Null or empty means the unsuffixed sign-up/sign-in policy is used.
        /// </summary>
        private string _countryCode = null;
        public AzureB2CPublicClientProvider(IAzureB2CParentWindowService azureB2CParentWindowService
                                            , IConfigurationService configurationService)
        {
            _configurationService = configurationService;
            _azureB2CParentWindowService = azureB2CParentWindowService;
        }
        public IPublicClientApplication GetClient()
        {
            // The redirect URI is msal, then the client ID, then ://auth, the custom scheme form
            // MSAL uses for mobile apps; the keychain group * is passed as given.
            var authority = GetSignUpSignInPolicy();
            var builder = PublicClientApplicationBuilder
                .Create(NullCheck().ClientId)
                .WithB2CAuthority(authority)
                .WithLogging(new IdentityLogger(EventLogLevel.Verbose))
                .WithIosKeychainSecurityGroup("*")
                .WithRedirectUri("msal" + NullCheck().ClientId + "://auth");

            // The parent window is attached only when one exists at build time; the GetCurrent
            // method itself is passed, so MSAL reads the window again when it needs it.
            if (_azureB2CParentWindowService.GetCurrent() != null)
            {
                builder = builder.WithParentActivityOrWindow(_azureB2CParentWindowService.GetCurrent);
            }

            return builder.Build();
        }
        private AzureB2CConfiguration NullCheck()
        {
            AzureB2CConfiguration azureB2CConfigurationDetails = new();

            if (_configurationService != null && _configurationService.Configuration != null && _configurationService.Configuration.AzureB2C != null)
            {
                azureB2CConfigurationDetails = _configurationService.Configuration.AzureB2C;
            }
            return azureB2CConfigurationDetails;
        }

        /// <summary>
        /// Only stores the code; it has an effect only when GetClient is next called.
        /// </summary>
        public async Task SetCountryCode(string countryCode)
        {
            this._countryCode = countryCode;
            await Task.CompletedTask;
        }

        /// <summary>
        /// e.g. with country code DE, policy P becomes P_DE; without a code, P is returned
        /// unchanged.
        /// </summary>
        private string GetSignUpSignInPolicy()
        {
            if (!string.IsNullOrEmpty(this._countryCode))
            {
                return NullCheck().AuthoritySignUpSignIn + "_" + _countryCode;
            }
            return NullCheck().AuthoritySignUpSignIn;
        }
    }
}
