/*
 * Wraps profile-related REST calls: it loads the profile through a cache, fetches location lists,
 * submits a national id, updates or deletes the profile, reads consents and details, registers a
 * candidate and logs out. The profile, the last registration result and the country list are held
 * on the instance, so UserProfile and RegisterCandidateResponse show whatever the latest call
 * stored. Other methods return the REST client's result unchanged.
 */
using static CalreTix.BusinessLogic.Constants;
using CalreTix.BusinessLogic.Helpers;
using CalreTix.BusinessLogic.Models.Profile;
using CalreTix.BusinessLogic.Services.Interfaces;
using Newtonsoft.Json;

namespace CalreTix.BusinessLogic.Services;

public class UserProfileService : BaseApiService, IUserProfileService
{
    #region Private Field
    private ICacheService _cacheService;
    private ProfileModel _userProfile;
    private RegisterCandidateResponse? _registerCandidateResponse;
    /// <summary>
    /// Filled on the first GetCountriesAsync call and reused after that for the life of this
    /// instance.
    /// </summary>
    private IEnumerable<CountryModel> _countryModels;
    #endregion

    #region Public Properties
    public UserProfileService(
        IRestApiClient restApiClient,
        IConfigurationService configurationService,
        ICacheService cacheService) : base(restApiClient, configurationService)
    {
        this._cacheService = cacheService;
    }

    public ProfileModel UserProfile
    {
        get { return _userProfile; }
        set { _userProfile = value; }
    }

    public RegisterCandidateResponse? RegisterCandidateResponse
    {
        get { return _registerCandidateResponse; }
        set { _registerCandidateResponse = value; }
    }
    #endregion

    #region Full API implementions

    /// <summary>
    /// Returns an empty array without any request, so the result is never null.
    /// </summary>
    public async Task<byte[]?> GetUserAvatarAsync()
    {
        return await Task.FromResult(new byte[] { });
    }

    /// <summary>
    /// The cache lookup comes first; when it yields text, the profile is deserialized from it and
    /// isNameUpdate and isUpdate are not used. Otherwise a PUT carrying both flags fetches the
    /// profile, which is then cached only if it is not null.
    /// </summary>
    public async Task<ProfileModel> GetUserProfileAsync(string? clearPage, bool isNameUpdate = false, bool isUpdate=false)
    {
        var cachedData=await _cacheService.GetCacheDetail("UserProfile", clearPage);
        if (!string.IsNullOrEmpty(cachedData))
        {
            UserProfile = JsonConvert.DeserializeObject<ProfileModel>(cachedData);
        }
        else
        {
            var request = new PutProfileRequestModel
            {
                IsUpdate = isUpdate,
                IsNameUpdate = isNameUpdate
            };

            var response = await RestApiClient.PutAsync<PutProfileRequestModel, ProfileModel>(ApiConstants.GetPutProfilePath, request);
            UserProfile = response;

            // Serialized before the null check, but written to the cache only when a profile came
            // back, so a null response is not cached.
            var profileString = JsonConvert.SerializeObject(UserProfile);

            if (UserProfile != null)
            {
                await _cacheService.SetCacheDetail("UserProfile", profileString);
            }
        }
        return UserProfile;
    }

    public async Task<bool?> SubmitNationalIdAsync(string nationalId)
    {
        var request = new NationalIdModel()
        {
            Dni = nationalId
        };
        var response = await RestApiClient.PostAsync<NationalIdModel>(ApiConstants.NationalIdPostPath, request);

        return response;
    }

    public async Task<bool?> UpdateProfileAsync(ProfileUpdateRequestModel profileUpdateRequestModel)
    {
        var response = await RestApiClient.PutAsync<ProfileUpdateRequestModel>(ApiConstants.GetProfilePath, profileUpdateRequestModel);
        return response;
    }

    public async Task<IEnumerable<CountryModel>> GetCountriesAsync()
    {
        // Only a null field triggers a fetch, so a null response is fetched again on the next call
        // while an empty list is kept.
        if (_countryModels == null)
        {
            var response = await RestApiClient.GetAsync<List<CountryModel>>(ApiConstants.GetCountriesPath);
            _countryModels = response;
        }
        return _countryModels;
    }

    public async Task<IEnumerable<ProvinceModel>> GetProvincesAsync(string countryId)
    {
        // Provinces and cities are fetched on every call; the parent id is appended as a query
        // string parameter.
        var response = await RestApiClient.GetAsync<List<ProvinceModel>>(ApiConstants.GetProvincesPath + $"?countryId={countryId}");

        return response;
    }

    public async Task<IEnumerable<CityModel>> GetCitiesAsync(string provinceId)
    {
        var response = await RestApiClient.GetAsync<List<CityModel>>(ApiConstants.GetCitiesPath + $"?provinceId={provinceId}");

        return response;
    }
    public async Task<DeleteProfileResponseModel> DeleteUserAccount()
    {
        var result = await RestApiClient.DeleteAsync<DeleteProfileResponseModel>(ApiConstants.DeleteProfilePath);
        return result;
    }

    public async Task<List<CandidateConsent?>> GetCandidateConsentsAsync()
    {
        string path = ApiConstants.GetCandidateConsentPath ?? "";
        var result = await RestApiClient.GetAsync<List<CandidateConsent?>>(path);
        return result;
    }

    public async Task<bool> Logout()
    {
        string path = ApiConstants.LogoutCanidate ?? "";
        // Posts an empty string body; the bool returned is the client's result.
        var result = await RestApiClient.PostAsync<string>(path, string.Empty);
        return result;
    }

    public async Task<RegisterCandidateResponse> RegisterCandidateAsync(IDictionary<string,string> userInfo )
    {
        var path = ApiConstants.RegisterCandidatePath ?? "";        
        var result = await RestApiClient.PostAsync<IDictionary<string, string>,RegisterCandidateResponse>(path, userInfo);
        // Kept on the instance so RegisterCandidateResponse reflects the most recent registration.
        RegisterCandidateResponse=result;
        return result;
    }

    public async Task<ResponseCandiateDetails> CandiateDetails()
    {
        var path = ApiConstants.CandidateDetails ?? "";
        var result = await RestApiClient.GetAsync<ResponseCandiateDetails>(path);       
        return result;
    }
    #endregion
}
