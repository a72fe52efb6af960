/*
 * Fetches notification messages for a user through the shared REST client. It posts the email
 * address, with the registration ID sent as InstallationId, to the notification-messages endpoint
 * and returns the deserialized message list.
 */
using CalreTix.BusinessLogic.Models.Notifications;
using CalreTix.BusinessLogic.Services.Interfaces;
using CalreTix.BusinessLogic.Services.Interfaces.Azure;

namespace CalreTix.BusinessLogic.Services
{
    public class AzurePushService : BaseApiService, IAzurePushService
    {
        public AzurePushService(IRestApiClient restApiClient,IConfigurationService configurationService) : base(restApiClient,configurationService)
        {
        }

        public async Task<NotificationMessageList> Notificaitons(string emailAddress, string registrationId)
        {
            var model = new NotificaitonRequest() { EmailAddress = emailAddress, InstallationId = registrationId };
            return await RestApiClient.PostAsync<NotificaitonRequest, NotificationMessageList>(Constants.ApiConstants.GetNotificationMessages, model);
        }
    }
}
