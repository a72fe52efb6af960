using CalreTix.Core.Models;
using System.Threading.Tasks;

namespace CalreTix.Core.Services.Interfaces
{
    /// <summary>
    /// Holds deep-link and notification navigation state between app launch and page navigation.
    /// The Set methods record flags that the getters and the Move methods read later.
    /// </summary>
    public interface IAppLinkService
    {
        /// <summary>
        /// This function is used to set if the appLink is invoked or not , True if invoked.
        /// </summary>
        /// <param name="isAppLinkInvoked">set a bool value</param>
        void SetIsAppLinkInvoked(bool isAppLinkInvoked);

        // To verify whether app opened from DeepLink Url;
        void SetAppLinkFromDeepLink(bool appLinkFromDeepLink);

        /// <summary>
        /// To set the state if this is called from MyJob page or later for payslips based navigation logic;
        /// </summary>
        /// <param name="isAppLinkInvoked"></param>
        void SetIsAppLinkInvokedForMyJobs(bool isAppLinkInvoked);


        /// <summary>
        /// To set the state if this is called from  Payslip page or later for salayslips based navigation logic;
        /// This need explicit setter an logic separation as in SetIsAppLinkInvokedForMyJobs
        /// </summary>
        /// <param name="isAppLinkInvoked"></param>
        void SetPL_SalarySlipLinkInvoked(bool isAppLinkInvoked, string CountryCode);


        /// <summary>
        /// Gets a value indicating whether this instance is appLink invoked\\False if it's not
        /// </summary>
        bool IsAppLinkInvoked { get; }

        /// <summary>
        /// True when the app was opened from a deep-link URL, as recorded by
        /// SetAppLinkFromDeepLink.
        /// </summary>
        bool AppLinkFromDeepLink { get; }

        /// <summary>
        /// Gets a value for the bool value which indicates  if this instance is MyJob Page invoked\\False if it's not
        /// </summary>
        bool IsAppLinkInvokedForMyJobs { get; }
/// <summary>
/// /////// To SET NOTIFICATION, LINK URl THROUGH OTHER MEANS.
/// </summary>
/// <param name="url"></param>
        void SetDeepLinkUrl(string url);


        /// <summary>
        /// Set through SetPL_SalarySlipLinkInvoked, together with the country code passed in that
        /// call.
        /// </summary>
        bool IsPL_AppLinkInvokedForSalarySlip { get; }
/// <summary>
/// ///// To make call for applink edit
/// </summary>
/// <param name="appVersion"></param>
/// <param name="mobilePlatform"></param>
/// <param name="osVersion"></param>
/// <returns></returns>
        Task<string> PushNotification_PageNavigation();
        /// <summary>
        /// Takes the app version, platform and OS version, and returns a string result for the
        /// link.
        /// </summary>
        Task<string> ProcessAppLink(string appVersion, string mobilePlatform, string osVersion);

        //Function to MoveToMyJobsPAge page
        Task MoveToMyJobsPAge();

        // Function to set navigationinfo from caller
        void SetMoveToMyJobs(MivarexAction mivarexAction);

        // Function to set move navigationinfor for Pay slip control module.
        Task MoveToPL_SalarySlip();

        /// <summary>
        /// Function to Check if Job Url country and Logged in user_country are same
        /// </summary>
        /// <param name="countrycode">country code to check with</param>
        /// <param name="appVersion">version of the app</param>
        /// <returns>bool true or false</returns>
        Task<bool> CheckjoburlandLoggeduserCountryAreSame(string countrycode, string appVersion);

        /// <summary>
        /// Records a notification's country and job id. actionid is optional and defaults to null.
        /// </summary>
        void SetNotification(string country, string jobId, string actionid = null);
    }
}
