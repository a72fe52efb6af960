using CalreTix.BusinessLogic.Models.Profile;

namespace CalreTix.BusinessLogic.Services.Interfaces
{
    /// <summary>
    /// Profile operations for the signed-in worker. UserProfile is a settable cached copy;
    /// GetUserProfileAsync returns a profile as well. Lookups for countries, provinces and cities
    /// return null-capable results, so callers must handle null as well as an empty list.
    /// SubmitNationalIdAsync and UpdateProfileAsync return a nullable bool, so a third outcome
    /// besides true and false must be handled.
    /// </summary>
    public interface IUserProfileService
    {
        /// <summary>
        /// Gets or sets the user profile.
        /// </summary>
        /// <value>The user profile.</value>
        ProfileModel UserProfile { get; set; }
        /// <summary>
        /// Gets the user avatar asynchronous.
        /// </summary>
        Task<byte[]> GetUserAvatarAsync();
        /// <summary>
        /// Gets the user profile asynchronous.
        /// </summary>
        /// <param name="clearPage">Url from where the data is retrieved</param>
        /// <param name="isNameUpdate">is name update required</param>
        /// <param name="isUpdate">is update required</param>
        Task<ProfileModel> GetUserProfileAsync(string clearPage, bool isNameUpdate = false, bool isUpdate = false);
        /// <summary>
        /// Submits the national identifier asynchronous.
        /// </summary>
        /// <param name="nationalId">The national identifier.</param>
        Task<bool?> SubmitNationalIdAsync(string nationalId);
        /// <summary>
        /// Updates the profile asynchronous.
        /// </summary>
        /// <param name="profileUpdateRequestModel">The profile update request model.</param>
        Task<bool?> UpdateProfileAsync(ProfileUpdateRequestModel profileUpdateRequestModel);
        /// <summary>
        /// Gets the countries asynchronous.
        /// </summary>
        Task<IEnumerable<CountryModel>?> GetCountriesAsync();
        /// <summary>
        /// Get provinces by country identifier asynchronous.
        /// </summary>
        Task<IEnumerable<ProvinceModel>?> GetProvincesAsync(string countryId);
        /// <summary>
        /// Gets the cities asynchronous.
        /// </summary>
        /// <param name="provinceId">The province identifier.</param>
        Task<IEnumerable<CityModel>?> GetCitiesAsync(string provinceId);
        /// <summary>
        /// Deletes the currently logged in user's account
        /// </summary>
        Task<DeleteProfileResponseModel> DeleteUserAccount();
        /// <summary>
        /// Gets consents.
        /// </summary>
        Task<List<CandidateConsent>?> GetCandidateConsentsAsync();
        /// <summary>
        /// Get Logged in candidate details
        /// </summary>
        Task<ResponseCandiateDetails> CandiateDetails();
        /// <summary>
        /// Logouts the application.
        /// </summary>
        Task<bool> Logout();

        /// <summary>
        /// Used to register candidate
        /// </summary>
        Task<RegisterCandidateResponse?> RegisterCandidateAsync(IDictionary<string, string> userInfo);
    }
}
