using CalreTix.BusinessLogic.Exceptions;
using System.Collections.Generic;

namespace CalreTix.Core.Services.Interfaces
{
    /// <summary>
    /// Analytics facade. ModuleName, UserRegion, UserStatus and LoginUser_type hold shared context
    /// that the implementation can attach to logged events.
    /// </summary>
    public interface IAnalyticsService
    {
        string ModuleName { set; get; }

        string UserRegion { set; get; }

        string UserStatus { set; get; }
        string LoginUser_type {set; get;}

        /// <summary>
        /// Logs the analytics.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="value">The value.</param>
        void LogAnalytics(string name, Dictionary<string, object> value = null);

        /// <summary>
        /// Logs the user properties.
        /// </summary>
        /// <param name="userType">Type of the user.</param>
        void LogUserProperties(string userType);

        /// <summary>
        /// Logs an HTTP failure under the given event name.
        /// </summary>
        void LogException(string name, CustomHttpRequestException ex);

        /// <summary>
        /// Sets the user identifier.
        /// </summary>
        /// <param name="userId">The user identifier.</param>
        void SetUserId(string userId);

        /// <summary>
        /// Initializes this instance.
        /// </summary>
        void Init();

        /// <summary>
        /// Starts this instance.
        /// </summary>
        void Start();

        /// <summary>
        /// Stops this instance.
        /// </summary>
        void Stop();
    }
}
