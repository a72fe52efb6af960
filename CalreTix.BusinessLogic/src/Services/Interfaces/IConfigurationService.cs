using CalreTix.BusinessLogic.Models.Configuration;

namespace CalreTix.BusinessLogic.Services.Interfaces
{
    /// <summary>
    /// IConfigurationService
    /// </summary>
    public interface IConfigurationService
    {
        /// <summary>
        /// Gets the configuration.
        /// </summary>
        /// <value>
        /// The configuration.
        /// </value>
        Configuration Configuration { get; }

        /// <summary>
        /// Gets the notification hub detail.
        /// </summary>
        /// <param name="countryName"></param>
        /// <returns></returns>
        Task<NotificationHubDetail?> GetNotificationHubDetail(string countryName);
    }
}
