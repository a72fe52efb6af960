/*
 * Base for the API services: it holds the injected REST client and configuration service, so
 * subclasses reach their endpoints through RestApiClient.
 */
using CalreTix.BusinessLogic.Services.Interfaces;

namespace CalreTix.BusinessLogic.Services
{
    public abstract class BaseApiService
    {
        protected readonly IRestApiClient RestApiClient;
        protected readonly IConfigurationService ConfigurationService;

        protected BaseApiService(IRestApiClient restApiClient, IConfigurationService configurationService)
        {
            RestApiClient = restApiClient;
            ConfigurationService = configurationService;
        }
    }
}
