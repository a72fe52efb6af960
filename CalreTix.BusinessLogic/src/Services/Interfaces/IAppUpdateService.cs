using CalreTix.BusinessLogic.Models.Configuration;

namespace CalreTix.BusinessLogic.Services.Interfaces
{
    /// <summary>
    /// IAppUpdateService
    /// </summary>
    public interface IAppUpdateService
    {
        /// <summary>
        /// Gets or sets a value indicating whether this instance is application update status checked.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is application update status checked; otherwise, <c>false</c>.
        /// </value>
        public bool IsAppUpdateStatusChecked { get; set; }

        /// <summary>
        /// Gets the application update status asynchronous.
        /// </summary>
        /// <param name="appVersion">The application version.</param>
        /// <param name="mobilePlatform">The mobile platform.</param>
        /// <param name="osVersion">The os version.</param>
        /// <param name="clearPage">The clear page.</param>
        /// <returns></returns>
        Task<AppUpdateModel?> GetAppUpdateStatusAsync(string appVersion, string mobilePlatform, string osVersion, string clearPage = "Retain");
    }
}
