/*
 * Loads the referral list and posts a new referral through the REST client inherited from
 * BaseApiService, passing both results back unchanged, including a null list.
 */
using CalreTix.BusinessLogic.Models.Referrals;
using CalreTix.BusinessLogic.Services.Interfaces;
using static CalreTix.BusinessLogic.Constants;

namespace CalreTix.BusinessLogic.Services;

public class ReferelService(IRestApiClient restApiClient, IConfigurationService configurationService)
    : BaseApiService(restApiClient,configurationService), IReferelService
{
    public async Task <List<ReferralModel>?> GetReferrals() => await RestApiClient.GetAsync<List<ReferralModel>>(ApiConstants.GetReferralsPath);

    /// <summary>
    /// Returns the boolean from the client's PostAsync directly, with no response body read.
    /// </summary>
    public async Task<bool> Postrefferals(ReferralRequestModel referralRequestModel)
    {
        var result=await RestApiClient.PostAsync(ApiConstants.PostReferralPath, referralRequestModel);
        return result;
    }
}
