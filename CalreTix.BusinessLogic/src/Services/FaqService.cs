/*
 * Fetches FAQ content for a user type through the shared REST client, using the FAQ URL held by
 * the app configuration service.
 */
using CalreTix.BusinessLogic.Models.Faqs;
using CalreTix.BusinessLogic.Services.Interfaces;

namespace CalreTix.BusinessLogic.Services
{
    public class FaqService : BaseApiService, IFaqService
    {
        private readonly IAppConfigService _appConfig;
        public FaqService(IRestApiClient restApiClient, IConfigurationService configurationService, IAppConfigService appConfig) : base(restApiClient, configurationService)
        {
            _appConfig = appConfig;
        }

        #region GetFaqAsync

        public async Task<FaqModel> GetFaqAsync(string userType)
        {
            // If AppConfigModel or its FaqUrl is null, the URL is only ?userType= followed by the
            // value.
            return await RestApiClient.GetAsync<FaqModel>(_appConfig.AppConfigModel?.FaqUrl + "?userType=" + userType);
        }

        #endregion

    }
}
