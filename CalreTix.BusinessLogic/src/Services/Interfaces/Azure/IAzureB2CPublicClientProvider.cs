using Microsoft.Identity.Client;

namespace CalreTix.BusinessLogic.Services.Interfaces.Azure
{
    /// <summary>
    /// Holds the MSAL public client application chosen by country.
    /// </summary>
    public interface IAzureB2CPublicClientProvider
    {
        /// <summary>
        /// Call SetCountryCode before this so the client matches the country.
        /// </summary>
        IPublicClientApplication GetClient();

        /// <summary>
        /// Set the country code and clear the existing public client application
        /// </summary>
        public Task SetCountryCode(string countryCode);
    }
}
