using CalreTix.BusinessLogic.Models.AzureB2C;

namespace CalreTix.BusinessLogic.Services.Interfaces
{
    /// <summary>
    /// IAuthenticationService
    /// </summary>
    public interface IAuthenticationService
    {
        /// <summary>
        /// Signs the in asynchronous.
        /// </summary>
        /// <returns></returns>
        Task<int> SignInAsync(string countrycode, string twoLetterISOLanguageName, bool isSocialLogin = false, string domain = "");

        /// <summary>
        /// Signs up asynchronous.
        /// </summary>
        /// <returns></returns>
        Task<bool> SignUpAsync(string twoLetterISOLanguageName, bool isSocialLogin = false);

        /// <summary>
        /// Forgots the password asynchronous.
        /// </summary>
        /// <param name="country"></param>
        /// <param name="twoLetterISOLanguageName"></param>
        /// <returns></returns>
        Task<bool> ForgotPasswordAsync(string country, string twoLetterISOLanguageName);


        /// <summary>
        /// Changes the password asynchronous.
        /// </summary>
        /// <returns></returns>
        Task ChangePasswordAsync(string? twoLetterISOLanguageName);

        /// <summary>
        /// Logouts the asynchronous.
        /// </summary>
        /// <returns></returns>
        Task LogoutAsync();

        /// <summary>
        /// Gets the access token asynchronous.
        /// </summary>
        /// <returns></returns>
        Task<string> GetAccessTokenAsync();

        /// <summary>
        /// Gets the id token asynchronous.
        /// </summary>
        /// <returns></returns>
        Task<string> GetIdTokenAsync();

        /// <summary>
        /// Update the Candidate Name.
        /// </summary>
        /// <returns></returns>
        Task<bool> UpdateNameAsync(string countrycode, string twoLetterISOLanguageName, bool isSocialLogin = false);

        /// <summary>
        /// Gets the user context asynchronous.
        /// </summary>
        /// <returns></returns>
        Task<AzureB2CUserContext> GetUserContextAsync();

        /// <summary>
        /// This is a settable flag, so any caller can mark that a forced logout is pending.
        /// </summary>
        bool IsForceLogout { get; set; }

        /// <summary>
        /// Update the Candidate Phone Number.
        /// </summary>
        /// <returns></returns>
        Task<bool> UpdatePhoneNumberAsync(string twoLetterISOLanguageName, bool isSocialLogin = false);
    }
}
