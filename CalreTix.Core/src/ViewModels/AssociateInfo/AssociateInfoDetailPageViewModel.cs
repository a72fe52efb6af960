/*
 * Prepares an embedded web view for an associate info menu item. Prepare sets the header and
 * external URL lists, then gets an ID token and the user profile. It saves the current user id
 * through the SQLite service and forces a logout if another stored user was seen within the
 * configured session timeout. Otherwise it builds a WebviewNavigationParam and raises
 * DoProcessWebviewNavigation. ReloadWebview builds the same parameter again after an information
 * dialog, using the menu item and URL that Prepare stored, so Prepare must run first.
 * UpdateUserActivityTimeAsync re-saves the user id that CheckDate's comparison relies on.
 */
using CalreTix.BusinessLogic;
using CalreTix.BusinessLogic.Exceptions;
using CalreTix.BusinessLogic.Services.Interfaces;
using CalreTix.Core.Services.Interfaces;
using CalreTix.Core.ViewModels.Base;
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Threading.Tasks;
using Microsoft.Maui.Storage;
using Microsoft.Maui.Devices;
using CalreTix.Core.Models;
using System.ComponentModel.Design;

namespace CalreTix.Core.ViewModels.AssociateInfo
{
    /// <summary>
    /// Carries what the view needs to open a page: the page URL, the ID token, the cookie name and
    /// the host to set it on, and the link and web view types. Prepare and ReloadWebview each build
    /// a new instance.
    /// </summary>
    public class WebviewNavigationParam
    {
        public string CookieName { get; set; }
        public string Domain { get; set; }
        public LinkTypes LinkType { get; set; }
        public string NavigationUrl { get; set; }
        /// <summary>
        /// Filled from GetIdTokenAsync, so it holds the ID token.
        /// </summary>
        public string AccessToken { get; set; }

        public WebViewTypes WebViewType { get; set; }
    }

    public class AssociateInfoDetailPageViewModel : BaseViewModel<AssociateInfoMenuItem>
    {
        private readonly IConfigurationService _configurationService;
        private readonly IAuthenticationService _authenticationService;
        private readonly ISecureStorage _secureStorageService;
        private readonly IUserProfileService _userProfileService;
        private readonly ISqLiteService _sqLiteService;
        private readonly IColors _colors;

        public AssociateInfoDetailPageViewModel(IColors colors, IFaqService faqService,
           IUserProfileService userProfileService,
           IServiceProvider serviceProvider,
           IAuthenticationService authenticationService,
           IConfigurationService configurationService,
           ISecureStorage secureStorageService, ISqLiteService sqLiteService) : base(colors, serviceProvider)
        {
            _colors = colors;
            _configurationService = configurationService;
            _authenticationService = authenticationService;
            _secureStorageService = secureStorageService;
            _userProfileService = userProfileService;
            _sqLiteService = sqLiteService;
        }
        /// <summary>
        /// Raised with the WebviewNavigationParam as the sender and EventArgs.Empty, so handlers
        /// read the parameters by casting sender.
        /// </summary>
        public event EventHandler DoProcessWebviewNavigation;

        public string Email { get; set; }
        private BusinessLogic.Models.Profile.ProfileModel _profile;

        private string _webNavigationUrl;
        public string WebNavigationUrl
        {
            get { return _webNavigationUrl; }
            set { SetProperty(ref _webNavigationUrl, value); }
        }

        public bool IsLogout { get; set; }

        /// <summary>
        /// Id returned by GetBullhornId, compared against stored user ids to spot a different user.
        /// </summary>
        string userdetail { get; set; }

        public List<string> ExternalUrls { get; set; }
        public List<string> AbsExternalUrls { get; set; }
        private bool _isWebViewVisible = true;
        /// <summary>
        /// Set by Prepare and read by ReloadWebview; it is null until Prepare has run.
        /// </summary>
        public AssociateInfoMenuItem _associateInfoMenuItem { get; set; }
        public bool IsWebViewVisible
        {
            get
            {
                return _isWebViewVisible;
            }
            set
            {
                SetProperty(ref _isWebViewVisible, value);
            }
        }
        /// <summary>
        /// async void, so callers cannot await it; errors from any step are routed to ShowErrorView
        /// by the catch below.
        /// </summary>
        public override async void Prepare(AssociateInfoMenuItem associateInfoMenuItem)
        {
            base.Prepare();
            try
            {
                IsBusy = true;
                IsWebViewVisible = true;
                _associateInfoMenuItem = associateInfoMenuItem;
                // Default header, used unless the menu item brings a non-empty one.
                Header = LocalizationService.GetLocalizedString("AssociateInformation");

                if (!string.IsNullOrEmpty(associateInfoMenuItem.Header))
                {
                    Header = associateInfoMenuItem.Header;
                }

                // These become null if the app config or its model is not loaded.
                ExternalUrls = AppConfigService?.AppConfigModel?.ExternalUrlsList;
                AbsExternalUrls = AppConfigService?.AppConfigModel?.AbsoluteExternalUrlsList;
                WebNavigationUrl = associateInfoMenuItem.NavigationUrl;

                string accessToken = "";
                accessToken = await _authenticationService.GetIdTokenAsync();

                _profile = await _userProfileService.GetUserProfileAsync("Retain", false, false);
                Email = _profile?.Email;

                // The current id is saved before the list is read, and the Exists check skips
                // entries with that id, so only a different user triggers logout. With a timeout
                // of "30", another user stored 10 minutes ago forces logout, but one stored 45
                // minutes ago does not.
                userdetail = await _sqLiteService.GetBullhornId();
                await _sqLiteService.SaveSiteCoreUserDetailsAsync(userdetail);
                var siteCoreUsers = await _sqLiteService.GetSiteCoreUserDetails();
                if (siteCoreUsers.Exists(user => user.UserId != userdetail && CheckDate(user)))
                {
                    // Logs out through the base handler and returns before any navigation event is
                    // raised.
                    await HandleTokenRequiredException(new ServiceAuthenticationException("Force Logout"));
                    return;
                }

                // Throws for a relative or malformed URL, which the catch turns into the error
                // view.
                var uri = new Uri(WebNavigationUrl);

                WebviewNavigationParam webviewNavigationParam = new WebviewNavigationParam()
                {
                    NavigationUrl = associateInfoMenuItem.NavigationUrl,
                    AccessToken = accessToken,
                    LinkType = associateInfoMenuItem.LinkType,
                    Domain = uri.Host,
                    CookieName = _configurationService.Configuration?.CookieName,
                    WebViewType = associateInfoMenuItem.WebViewType
                };

                DoProcessWebviewNavigation?.Invoke(webviewNavigationParam, EventArgs.Empty);
                IsWebViewVisible = true;
                IsBusy = false;
            }
            catch (Exception ex)
            {
                ShowErrorView(ex);
            }
        }

        /// <summary>
        /// Lets the view start the same forced logout path that Prepare uses.
        /// </summary>
        public async Task ThrowServiceAuthenticationException()
        {
            await HandleTokenRequiredException(new ServiceAuthenticationException("Force Logout"));
        }

        public async Task UpdateUserActivityTimeAsync()
        {
            // Does nothing while the base class flag IsAvoidReload is set; otherwise it re-saves
            // the current id as Prepare does.
            if (!IsAvoidReload)
            {
                userdetail = await _sqLiteService.GetBullhornId();
                await _sqLiteService.SaveSiteCoreUserDetailsAsync(userdetail);
            }
        }

        /// <summary>
        /// True when the stored time is less than the configured number of minutes before local
        /// now; for example, with a timeout of "20", a time 19.5 minutes ago passes and one 20
        /// minutes ago does not. int.Parse throws if the setting is not an integer.
        /// </summary>
        private bool CheckDate(SiteCoreUserSqlData userData)
        {
            int maxSessionTimeout = int.Parse(_configurationService.Configuration.WebViewSSOMaxSessionTimeout);
            return (DateTime.Now - userData.Time).TotalMinutes < maxSessionTimeout;
        }
        public bool IsSessionDialogDisplayed { get; set; }
        /// <summary>
        /// IsSessionDialogDisplayed keeps overlapping calls out: a call made while the dialog is
        /// open only clears IsBusy.
        /// </summary>
        public async Task ReloadWebview()
        {
            if (!IsSessionDialogDisplayed)
            {
                IsBusy = true;
                IsWebViewVisible = false;
                IsSessionDialogDisplayed = true;
                try
                {
                    // The token is fetched only after the user dismisses this dialog, so the page
                    // gets a fresh one.
                    await ShowInformationDialog(LocalizationService.GetLocalizedString("WebviewReloadMessage"), LocalizationService.GetLocalizedString("WebviewReloadTitle"), LocalizationService.GetLocalizedString("Ok"));
                    string accessToken = "";
                    accessToken = await _authenticationService.GetIdTokenAsync();
                    // The host comes from WebNavigationUrl, while the URL itself comes from the
                    // stored menu item.
                    var uri = new Uri(WebNavigationUrl);
                    WebviewNavigationParam webviewNavigationParam = new WebviewNavigationParam()
                    {
                        NavigationUrl = _associateInfoMenuItem.NavigationUrl,
                        AccessToken = accessToken,
                        LinkType = _associateInfoMenuItem.LinkType,
                        Domain = uri.Host,
                        CookieName = _configurationService.Configuration?.CookieName,
                        WebViewType = _associateInfoMenuItem.WebViewType
                    };

                    DoProcessWebviewNavigation?.Invoke(webviewNavigationParam, EventArgs.Empty);
                }
                finally
                {
                    // Runs even if the dialog or token call throws, so a later reload can show the
                    // dialog again; the exception still reaches the caller.
                    IsSessionDialogDisplayed = false;
                    IsBusy = false;
                }
            }
            IsBusy = false;
        }
    }
}
