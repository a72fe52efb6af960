using System.Threading.Tasks;
using CalreTix.BusinessLogic.Models.Onboarding;
using Newtonsoft.Json.Linq;

namespace CalreTix.BusinessLogic.Services.Interfaces
{
    /// <summary>
    /// IOnboardingService
    /// </summary>
    public interface IOnboardingService
    {
        /// <summary>
        /// Gets the onboarding details.
        /// </summary>
        /// <param name="countryCode">The country code.</param>
        /// <returns></returns>
        OnboardingModel GetOnboardingDetails(string countryCode);

        /// <summary>
        /// Gets the onboarding details response.
        /// </summary>
        /// <param name="typeOfOnboarding">The type of onboarding.</param>
        /// <param name="appVersion">The application version.</param>
        /// <param name="countryCode">The country code.</param>
        /// <returns></returns>
        Task<string> GetOnboardingDetailsResponse(string typeOfOnboarding, string appVersion, string countryCode);

        /// <summary>
        /// Gets the static data.
        /// </summary>
        /// <param name="response">The response.</param>
        /// <returns></returns>
        StaticDataResponse GetStaticData(string response);

        /// <summary>
        /// Gets the static data response.
        /// </summary>
        /// <param name="staticDataRequest">The static data request.</param>
        /// <param name="cacheInValid">The cach in valid.</param>
        /// <returns></returns>
        Task<string> GetStaticDataResponse(StaticDataRequest staticDataRequest, string cacheInValid);

        /// <summary>
        /// Gets the registered information.
        /// </summary>
        /// <returns></returns>
        Task<GetRegisteredInfoDetails> GetRegisteredInfo();

        /// <summary>
        /// Posts the registered information.
        /// </summary>
        /// <param name="registeredInfo">The registered information.</param>
        /// <returns></returns>
        Task<RegisteredInfoResponse> PostRegisteredInfo(string registeredInfo);

        /// <summary>
        /// Gets the value.
        /// </summary>
        /// <param name="setName">Name of the set.</param>
        /// <param name="key">The key.</param>
        /// <returns></returns>
        Task<string> GetValue(string setName, string key);

        /// <summary>
        /// Gets the value.
        /// </summary>
        /// <param name="setName">Name of the set.</param>
        /// <param name="arrayKey">The array key.</param>
        /// <param name="index">The index.</param>
        /// <param name="key">The key.</param>
        /// <returns></returns>
        Task<string> GetValue(string setName, string arrayKey, int index, string key);

        /// <summary>
        /// Determines whether the specified set name is array.
        /// </summary>
        /// <param name="setName">Name of the set.</param>
        /// <param name="key">The key.</param>
        /// <returns></returns>
        Task<ObjectTypeArray> IsArray(string setName, string key);

        /// <summary>
        /// Starts the onboarding.
        /// </summary>
        /// <returns></returns>
        Task<StartOnboardingResponse> StartOnboarding();

        /// <summary>
        /// Ends the onboarding.
        /// </summary>
        /// <param name="endOnboardingRequest">The end onboarding request.</param>
        /// <returns></returns>
        Task EndOnboarding(EndOnboardingRequest endOnboardingRequest);

        /// <summary>
        /// Uploads the onboarding data.
        /// </summary>
        /// <param name="uploadOnboardingRequest">The upload onboarding request.</param>
        /// <returns></returns>
        Task<string> UploadOnboardingData(UploadOnboardingRequest uploadOnboardingRequest);

        /// <summary>
        /// Downloads the onboarding data.
        /// </summary>
        /// <param name="fileId">The file identifier.</param>
        /// <returns></returns>
        Task<DownloadOnboardingResponse> DownloadOnboardingData(string fileId);

        /// <summary>
        /// Returns untyped JSON, so callers must know the keys.
        /// </summary>
        Task<JObject> AddressHistory();

        /// <summary>
        /// The address is passed as raw JSON, like the JObject returned by AddressHistory.
        /// </summary>
        Task<string> SaveAddress(JObject saveAddress);

        /// <summary>
        /// The flag is passed straight to the implementation.
        /// </summary>
        Task<string> RegisterDocument(bool isPayTaxDetected);

        /// <summary>
        /// The payrollTaxId is shared with ApproveDocument, so generation and approval refer to the
        /// same document id.
        /// </summary>
        Task<string> GenerateDocument(string payrollTaxId);

        Task<string> ApproveDocument(string payrollTaxId);

        /// <summary>
        /// The bool parameter shares its name with the method.
        /// </summary>
        Task<string> RegisterSalaryData(bool registerSalaryData);

        /// <summary>
        /// Returns untyped JSON.
        /// </summary>
        Task<JObject> GetSalaryData();

        /// <summary>
        /// Deletes the emergency contact.
        /// </summary>
        /// <param name="id">The identifier.</param>
        /// <returns></returns>
        Task<string> DeleteEmergencyContact(string id);
        /// <summary>
        /// clearPage is passed in, as in the other cache-aware calls.
        /// </summary>
        Task<OnboardingModel> GetAdditionalInfoFieldsData(string typeOfOnboarding, string appVersion, string countryCode, string clearPage);
    }
}
