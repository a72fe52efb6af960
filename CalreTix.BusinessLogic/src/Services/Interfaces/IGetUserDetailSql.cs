using CalreTix.BusinessLogic.Models.Configuration;

namespace CalreTix.BusinessLogic.Services.Interfaces
{
    /// <summary>
    /// GetSqlData
    /// </summary>
    public interface IGetUserDetailSql
    {
        /// <summary>
        /// Gets the country code asynchronous.
        /// </summary>
        /// <returns></returns>
        Task<string> GetCountryCodeAsync();

        /// <summary>
        /// Gets the Bullhorn Id.
        /// </summary>
        /// <returns></returns>
        Task<string> GetBullhornId();

        /// <summary>
        /// Gets the ForceLogout Data.
        /// </summary>
        /// <returns></returns>
        Task<ForceLogoutConfigModel> GetForceLogoutConfigData();
    }
}
