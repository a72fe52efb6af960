using CalreTix.BusinessLogic.Models.Notifications;

namespace CalreTix.BusinessLogic.Services.Interfaces
{
    /// <summary>
    /// IAzurePushService
    /// </summary>
    public interface IAzurePushService
    {
        /// <summary>
        /// Gets the notification details async.
        /// </summary>
        /// <returns></returns>
        Task<NotificationMessageList> Notificaitons(string emailAddress, string registrationId);
    }
}
