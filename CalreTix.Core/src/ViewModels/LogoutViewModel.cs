/*
 * Decides whether a logout URL should be handed to the view, based on stored single-sign-on user
 * records in SQLite. Prepare stores the flag it receives and then raises ExecuteLogoutUrl through
 * OnInvokeLogoutUrlAsync, which calls GetSsoStatus to check whether any record is recent.
 * SetLogoutCompletedAsync writes a completion flag to secure storage and deletes the stored
 * records, so a later status check finds none.
 */
using CalreTix.BusinessLogic.Services.Interfaces;
using CalreTix.Core.Models;
using CalreTix.Core.Services.Interfaces;
using CalreTix.Core.ViewModels.Base;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Storage;

namespace CalreTix.Core.ViewModels
{
    public class LogoutViewModel : BaseViewModel<bool>
    {
        private readonly ISecureStorage _secureStorageService;
        private readonly IUserProfileService _userProfileService;
        private readonly IAuthenticationService _authenticationService;
        private readonly ISqLiteService _sqLiteService;
        private readonly IColors _colors;
        #region CONSTRUCTOR
        public LogoutViewModel(IColors colors, ISecureStorage secureStorageService, IUserProfileService userProfileService, IServiceProvider serviceProvider, IAuthenticationService authenticationService, ICacheService cacheService, IAppConfigService appConfigService, ISqLiteService sqLiteService)
            : base(colors, serviceProvider)
        {
            IsAovidDeeplinking = true;
            _colors = colors;
            _secureStorageService = secureStorageService;
            _userProfileService = userProfileService;
            _authenticationService = authenticationService;
            _sqLiteService = sqLiteService;
        }

        #endregion
        #region PROPERTIES
        public bool IsLogout { get; set; } = false;
        /// <summary>
        /// IsLogout becomes true if any record's Time is less than 30 minutes before now; with a
        /// null or empty list it is left as it was, so an earlier true value carries over.
        /// </summary>
        public async Task<bool> GetSsoStatus()
        {
            var siteCoreUserList = await _sqLiteService.GetSiteCoreUserDetails();
            if (siteCoreUserList != null && siteCoreUserList.Count > 0)
            {
                IsLogout = siteCoreUserList.Exists(a => CheckDate(a));
            }
            return IsLogout;
        }

        /// <summary>
        /// Uses local time; with Time at 10:00, a check at 10:29 gives 29 minutes and returns true,
        /// while 10:30 gives 30 and returns false.
        /// </summary>
        private bool CheckDate(SiteCoreUserSqlData a)
        {
            return ((DateTime.Now - a.Time).TotalMinutes < 30) ? true : false;
        }
        public delegate void LogoutUrlEvent(string logoutUrl);
        public event LogoutUrlEvent ExecuteLogoutUrl;

        /// <summary>
        /// Nothing runs without subscribers; with a recent record the URL comes from app config
        /// (null if the config or its model is missing), otherwise it is an empty string.
        /// </summary>
        protected virtual async Task OnInvokeLogoutUrlAsync()
        {
            if (ExecuteLogoutUrl != null)
            {
                var logoutUrl = await GetSsoStatus() ? AppConfigService?.AppConfigModel?.LogoutUrl : string.Empty;
                ExecuteLogoutUrl?.Invoke(logoutUrl);
            }
        }
        public bool IsFromAppConfig { get; set; } = false;
        /// <summary>
        /// Being async void, callers cannot await this, so the event fires only after the SQLite
        /// read finishes.
        /// </summary>
        public override async void Prepare(bool isFromAppConfig)
        {
            base.Prepare();
            IsFromAppConfig = isFromAppConfig;
            await OnInvokeLogoutUrlAsync();
        }
        public async Task SetLogoutCompletedAsync()
        {
            await SecureStorageService.SetAsync("IsLogoutCompleted", true.ToString());
            await _sqLiteService.ClearSiteCoreUserDetails();
        }

        #endregion
    }
}
