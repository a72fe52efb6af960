/*
 * Fetches feedback topics and submits feedback through the REST client inherited from
 * BaseApiService, using request paths from the API constants. Each method awaits the client and
 * returns its deserialized response unchanged.
 */
using CalreTix.BusinessLogic.Models.Feedback;
using CalreTix.BusinessLogic.Services.Interfaces;

namespace CalreTix.BusinessLogic.Services;
public class FeedbackService : BaseApiService, IFeedbackService
{
    public FeedbackService(IRestApiClient restApiClient, IConfigurationService configurationService) : base(restApiClient, configurationService)
    {
    }
    public async Task<FeedbackTopicsResponse> GetFeedbackTopics()
    {
        return await RestApiClient.GetAsync<FeedbackTopicsResponse>(Constants.ApiConstants.GetFeedbackTopicsPath);
    }

    public async Task<FeedbackResponse> SubmitFeedback(FeedbackRequest feedbackRequest)
    {
        // No checks on feedbackRequest happen here, so a null request goes straight to the client.
        return await RestApiClient.PostAsync<FeedbackRequest, FeedbackResponse>(Constants.ApiConstants.SubmitFeedbackPath, feedbackRequest);
    }

}
