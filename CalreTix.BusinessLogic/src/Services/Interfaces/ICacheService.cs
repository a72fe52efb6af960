using CalreTix.BusinessLogic.Models.Configuration;

namespace CalreTix.BusinessLogic.Services.Interfaces
{
    /// <summary>
    /// ICacheDetail
    /// </summary>
    public interface ICacheService
    {
        /// <summary>
        /// Gets the cache detail.
        /// </summary>
        /// <param name="methodName">The method name of the api call.</param>
        /// <param name="clearPage">The clear page.</param>
        /// <returns></returns>
        Task<string> GetCacheDetail(string methodName, string clearPage);

        /// <summary>
        /// Sets the cache detail.
        /// </summary>
        /// <param name="methodName">The method name of the api call.</param>
        /// <param name="data">The data.</param>
        /// <returns></returns>
        Task<int> SetCacheDetail(string methodName, string data);

        /// <summary>
        ///Clear the cache data.
        /// </summary>
        /// <param name="cacheInvalidate">SearchCache, ProfileCache</param>
        Task ClearCacheDetails(string cacheInvalidate);

        /// <summary>
        ///Clear the AppUpdated cache data.
        /// </summary>
        Task ClearAppUpdateCacheDetails();
        /// <summary>
        /// Save to force logout db
        /// </summary>
        /// <returns></returns>
        Task SaveToForceLogoutDb();
        /// <summary>
        /// Gets the background process cache details.
        /// </summary>
        /// <param name="clearPage">The clear page.</param>
        /// <param name="country">The country.</param>
        /// <returns></returns>
        Task<CacheDetails> GetBackgroundProcessCacheDetails(string clearPage, string country);
    }
}
