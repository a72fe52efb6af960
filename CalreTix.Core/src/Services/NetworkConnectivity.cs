using CalreTix.BusinessLogic.Services.Interfaces;
using Microsoft.Maui.Networking;

namespace CalreTix.Core.Services
{
    public class NetworkConnectivity : INetworkConnectivity
    {
        /***
         * Returns true if there is an internet connection
         */
        public bool HasInternetConnection()
        {
            // Only full internet access counts. Local or constrained access returns false.
            return Connectivity.NetworkAccess == NetworkAccess.Internet;
        }
    }
}
