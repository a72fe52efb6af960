namespace CalreTix.BusinessLogic.Services.Interfaces
{
    /// <summary>
    /// Network Connectivity
    /// </summary>
    public interface INetworkConnectivity
    {
        #region Public_Methods
        /// <summary>
        /// has internet connection
        /// </summary>
        /// <returns></returns>
        bool HasInternetConnection();

        #endregion Public_Methods
    }
}
