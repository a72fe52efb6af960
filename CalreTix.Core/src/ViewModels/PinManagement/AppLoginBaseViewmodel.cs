/*
 * Base view model for the PIN and biometric unlock screens, holding the steps that follow a
 * verified unlock. DoPinLogin is the entry point: it refreshes the force-logout settings in the
 * background and re-registers the user when the saved consents version differs. It then clears the
 * PIN lock state and moves to the dashboard, first checking the navigation stack so an existing
 * dashboard is returned to rather than duplicated. ViewAppeared checks the token and the app
 * update status, and GetAppUpdateAsync also reloads the app config and resets the smart nudge flag
 * when their versions change. Subclasses react to the outcome through HandleValidPin and
 * HandleInvalidPin.
 */
using CalreTix.BusinessLogic;
using AsyncAwaitBestPractices;
using CommunityToolkit.Mvvm.Messaging;
using CalreTix.BusinessLogic.Exceptions;
using CalreTix.BusinessLogic.Helpers;
using CalreTix.BusinessLogic.Models.AzureB2C;
using CalreTix.BusinessLogic.Models.Configuration;
using CalreTix.BusinessLogic.Models.SmartNudges;
using CalreTix.BusinessLogic.Services;
using CalreTix.BusinessLogic.Services.Interfaces;
using CalreTix.Core.Models.Messages;
using CalreTix.Core.Models.Parameters;
using CalreTix.Core.Services;
using CalreTix.Core.Services.Interfaces;
using CalreTix.Core.ViewModels.Base;
using Microsoft.Maui.Devices;

namespace CalreTix.Core.ViewModels.PinManagement
{
    public class AppLoginBaseViewmodel : BaseViewModel
    {
        private readonly IAppUpdateService _appUpdateService;
        private readonly IAppLinkService _appLinkService;
        /// <summary>
        /// Set only when PopulateSmartNudgesDataAndNavigate finds the smart nudges page already on
        /// top of the stack, so callers can tell that no new navigation was made.
        /// </summary>
        public bool IsSmartNudgeViewInTheStack { get; private set; } = false;
        private readonly IColors _colors;

        public AppLoginBaseViewmodel(IColors colors,
            IAppUpdateService appUpdateService, IServiceProvider serviceProvider, IAppLinkService appLinkService) : base(colors, serviceProvider)
        {
            _colors = colors;
            _appUpdateService = appUpdateService;
            _appLinkService = appLinkService;
            // Set here and again by subclasses, so every login screen built on this class has it
            // on.
            IsAovidDeeplinking = true;
        }

        /// <summary>
        /// Loads the stored login time into RestApiClient, then saves the force-logout interval and
        /// type for the selected country. Each half has its own try block, so a storage failure in
        /// the first half does not stop the config update in the second.
        /// </summary>
        public async Task UpdateForceLogoutConfig()
        {
            try
            {
                var existingLoginDateTime = await SecureStorageService.GetAsync("LoginDateTime");
                // With no stored login time, a time one year in the past is saved and used, in the
                // same format that WebNavigationToDashboard parses.
                if (string.IsNullOrEmpty(existingLoginDateTime))
                {
                    await SecureStorageService.SetAsync("LoginDateTime", DateTime.Now.AddYears(-1).ToString("yyyy-MM-ddTHH:mm:ss"));
                    RestApiClient.LoginedDateTime = DateTime.Now.AddYears(-1).ToString("yyyy-MM-ddTHH:mm:ss");
                }
                else
                {
                    RestApiClient.LoginedDateTime = existingLoginDateTime;
                }
            }
            catch (Exception ex)
            {
                Logger.LogException(ex);
            }

            try
            {
                var appcountry = await AppConfigService.GetAppCountriesAsync(AppVersion, "Retain");

                // Fills in the selected country from the local database when it is not set yet, so
                // the match below has a code to compare against.
                if (string.IsNullOrEmpty(GetSelectedCountrycode))
                {
                    var countryData = await SqLiteService.GetSelectedAppCountry();

                    if (countryData != null)
                    {
                        SelectedAppCountryData = countryData;
                        GetSelectedCountrycode = countryData.CountryCode;
                    }
                }

                if (appcountry != null && appcountry.Count > 0 && appcountry.Exists(a => a.CountryCode == GetSelectedCountrycode))
                {
                    var country = appcountry.Where(countryData => countryData.CountryCode == GetSelectedCountrycode).FirstOrDefault();
                    // Config is saved only when both interval and type are present; otherwise any
                    // config already stored stays unchanged.
                    if (country != null && !string.IsNullOrEmpty(country.ForceLogoutInterval) && !string.IsNullOrEmpty(country.ForceLogoutType))
                    {
                        await SqLiteService.SaveForceLogoutConfigData(new ForceLogoutConfigModel()
                        {
                            ForceLogoutInterval = country.ForceLogoutInterval,
                            ForceLogoutType = country.ForceLogoutType,
                        });
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.LogException(ex);
            }
        }

        public async Task LaunchDashboard()
        {
            await NavigationService.Navigate<DashboardViewModel>();
        }

        /// <summary>
        /// Returns to an existing dashboard instead of pushing a new one, unless the payslip detail
        /// page has timed out in the background.
        /// </summary>
        public async Task CheckDashboardInStackAndNavigate()
        {
            var IsPayslipInTheStack = false;
            var IsDashboardInTheStack = false;

            var navigationStack = NavigationService.GetNavigationStack();

            if (navigationStack != null)
            {
                // Only the pages at indexes 1 through Length-2 are examined: the guard (i - 1) > 0
                // skips the root at index 0, and the top page at Length-1 is never read. For a
                // stack of 4 pages, indexes 2 and 1 are checked.
                for (int i = navigationStack.Length - 1; i > 0; i--)
                {
                    if ((i - 1) > 0)
                    {
                        if (navigationStack[i - 1].BindingContext is AssociateInfo.AssociateInfoDetailPageViewModel)
                        {
                            IsPayslipInTheStack = true;
                        }
                        else if (navigationStack[i - 1].BindingContext is DashboardViewModel)
                        {
                            IsDashboardInTheStack = true;
                        }
                    }
                }
            }

            // When the payslip page is in the stack and its timeout has passed,
            // WebNavigationToDashboard has already cleared to the dashboard, so nothing more is
            // done here.
            if (IsPayslipInTheStack && await WebNavigationToDashboard(IsPayslipInTheStack))
            {

            }
            else
            {
                if (IsDashboardInTheStack)
                {
                    // The dashboard is beneath this page, so closing this page reveals it.
                    _ = Microsoft.Maui.Controls.Application.Current?.Dispatcher.DispatchAsync(() => NavigationService.Close(this, new CancellationToken()));
                }
                else
                {
                    _ = Microsoft.Maui.Controls.Application.Current?.Dispatcher.DispatchAsync(() => NavigationService.Navigate<DashboardViewModel>());
                }
            }
        }

        /// <summary>
        /// Returns true only after it has queued a cleared navigation to the dashboard. Example:
        /// with a timeout of 30 and a sleep time 45 minutes ago, diffMinutes is 45 &gt; 30, so the
        /// stack is cleared. A missing sleep time, a bad date or a non-numeric timeout throws
        /// inside the try block, is logged, and gives false.
        /// </summary>
        public async Task<bool> WebNavigationToDashboard(bool isWebViewInTheStack)
        {
            try
            {
                var _config = MauiServiceProvider.GetService<IConfigurationService>();
                var dateString = await SecureStorageService.GetAsync("OnSleepDateTime");
                var parseddate = DateTime.ParseExact(dateString, "yyyy-MM-ddTHH:mm:ss", null);
                var diffMinutes = (DateTime.Now - parseddate).TotalMinutes;
                var WebViewBackNavigationTimeout = int.Parse(_config.Configuration.WebViewBackNavigationTimeout);
                if (diffMinutes > WebViewBackNavigationTimeout)
                {
                    _ = Microsoft.Maui.Controls.Application.Current?.Dispatcher.DispatchAsync(async () => await NavigationService.NavigateClear<DashboardViewModel>());
                    return true;
                }
                else
                {
                    _config = null;
                }
            }
            catch (Exception ex)
            {
                Logger.LogException(ex);
            }

            return false;
        }

        /// <summary>
        /// True only when an ID token exists and the ForceLoginOut key was already stored before
        /// this call. Example: with a token but no key, the result is false and the key is set to
        /// "AlreadyDone", so the next call returns true.
        /// </summary>
        public async Task<bool> IsTokenPresent()
        {
            var IsTokenPresent = false;
            try
            {
                var token = await AuthenticationService.GetIdTokenAsync();
                IsTokenPresent = !string.IsNullOrEmpty(token);
            }
            catch
            {
                IsTokenPresent = false;
            }

            //To ignore for new dotnet update check
            if (IsTokenPresent)
            {
                var key = "ForceLoginOut";
                var ForceLoginOut = await SecureStorageService.GetAsync("ForceLoginOut");
                IsTokenPresent = !string.IsNullOrEmpty(ForceLoginOut);
                await SecureStorageService.SetAsync(key, "AlreadyDone");
            }

            return IsTokenPresent;
        }

        /// <summary>
        /// Shows the update popup, with the keyboard hidden first, whenever the server status is
        /// anything other than "ok" in any letter case. A null result from GetAppUpdateAsync means
        /// a failed check, and no popup is shown.
        /// </summary>
        private async Task CheckAppUpdateStatus()
        {
            IsBusy = true;
            var appUpdate = await GetAppUpdateAsync();
            IsBusy = false;

            if (appUpdate != null)
            {
                if (appUpdate.UpdateStatus.ToLower() != "ok")
                {
                    KeyboardService.HideKeyboard();

                    await NavigationService.ShowPopupAsync<AppUpdateViewModel>(viewModel =>
                                    {
                                        viewModel.Prepare(appUpdate);
                                    }, new PopupClear { ReturnData = false }, new CancellationToken());
                }
            }
        }

        /// <summary>
        /// Returns null when the status call fails; an authentication failure is passed to
        /// HandleTokenRequiredException first.
        /// </summary>
        public async Task<AppUpdateModel> GetAppUpdateAsync()
        {
            var platform = EssentialLocalService.GetDevicePlatform();
            var osVersion = EssentialLocalService.GetDeviceOsVersion();
            var currentAppVersion = EssentialLocalService.GetAppVersion();

            AppUpdateModel appUpdate;
            try
            {
                appUpdate = await _appUpdateService.GetAppUpdateStatusAsync(currentAppVersion, platform, osVersion, "Retain");

                //Checking appConfigVersion to reload AppConfig
                var storedAppConfigVersion = await SecureStorageService.GetAsync("appConfigVersion");
                // A missing or different stored appConfigVersion drops the cached app config and
                // reloads it in "Reload" mode for the country saved in the database.
                if (storedAppConfigVersion == null || storedAppConfigVersion != appUpdate?.AppConfigVersion)
                {
                    AppConfigService.AppConfigModel = null;
                    string countrycode = (await SqLiteService.GetCountryDataFromDb())?.CountryCode;
                    AppConfigService.AppConfigModel = await AppConfigService.GetAppConfigAsync(AppVersion, MobilePlatform, OsVersion, countrycode, "Reload");
                }

                //SmartNudgeVersion
                var storedSmartNudgeVersion = await SecureStorageService.GetAsync("SmartNudgeVersion");
                // A new smart nudge version turns nudges back on and stores that version, so the
                // same version does not trigger this again.
                if (storedSmartNudgeVersion == null || storedSmartNudgeVersion != appUpdate?.SmartNudgeVersion)
                {
                    await SecureStorageService.SetAsync("SmartNudgeShow", System.Boolean.TrueString);
                    await SecureStorageService.SetAsync("SmartNudgeVersion", appUpdate?.SmartNudgeVersion);
                }
            }
            catch (ServiceAuthenticationException ex)
            {
                await HandleTokenRequiredException(ex);
                appUpdate = null;
            }
            catch (Exception exp)
            {
                appUpdate = null;
            }
            return appUpdate;
        }
        private async Task<bool> CheckNewUser()
        {
            AzureB2CUserContext user = await AuthenticationService.GetUserContextAsync();
            return (user != null && user.IsNewUser);
        }
        /// <summary>
        /// On a verified PIN the registration and navigation steps run, then HandleValidPin;
        /// otherwise only HandleInvalidPin runs. HandleValidPin runs even when re-registration
        /// fails, but the navigation is skipped.
        /// </summary>
        public async Task DoPinLogin(bool IsPinVerified)
        {
            if (IsPinVerified)
            {
                IsBusy = true;
                //Force logout config
                _ = Task.Run(async () =>
                {
                    await UpdateForceLogoutConfig();
                });

                var registrationResult = new RegistrationReturnParameterModel();

                //Check consents version
                var dbdetails = await SqLiteService.GetSavedConsentsVersion(await GetAzureB2CObjectId());
                var country = await SqLiteService.GetCountryDataFromDb();
                // The consents check is skipped for US and when no consents version is saved for
                // this user; both cases count as success.
                if (country?.CountryCode != "US" && dbdetails != null)
                {
                    // A consents version that differs from the app config triggers
                    // RegisterCandidate with the user's current details and new-user flag. Its
                    // IsSuccess decides whether navigation goes ahead.
                    if (dbdetails.ConsentsVersion != AppConfigService?.AppConfigModel?.ConsentsVersion)
                    {
                        var candidateDetails = await UserProfileService.CandiateDetails();
                        var isNewUser = await CheckNewUser();
                        registrationResult = await RegisterCandidate(isNewUser, candidateDetails, false);
                    }
                    else
                    {
                        registrationResult.IsSuccess = true;
                    }
                }
                else
                {
                    registrationResult.IsSuccess = true;
                }

                if (registrationResult.IsSuccess)
                {
                    // A verified unlock resets the failed-attempt counter and lockout time, so
                    // later PIN errors start from zero.
                    PinCodeService.ClearPinLockCounter();
                    PinCodeService.ClearPinLockTimestamp();

                    if (await PinCodeService.ShouldUserEnterPinAsync())
                    {
                        PinCodeService.ClearSentToBackgroundOrLockedFlag();
                        SecureStorageService.Remove(Constants.PinCode.BiometricResetRequestConfirmation);

                        // With no app link in progress, the stack is checked so an existing
                        // dashboard is reused; an app link always launches a fresh dashboard.
                        if (!AppLinkService.IsAppLinkInvoked)
                        {
                            Logger.Log("From DoPinLogin CheckDashboardInStackAndNavigate invoked");
                            await CheckDashboardInStackAndNavigate();
                        }
                        else
                        {
                            await LaunchDashboard();
                        }
                    }
                    else
                    {
                        await LaunchDashboard();
                    }

                    if (_appLinkService.AppLinkFromDeepLink)
                    {
                        IsBusy = true;
                        // Waits 750 ms so the dashboard can appear before the deep link search
                        // message is sent.
                        await Task.Delay(500 + 250);

                        Logger.Log("From DoPinLogin DeepLink is set");
                        // Clears the deep-link flag and marks the link as invoked before sending,
                        // so the same link is not handled twice.
                        _appLinkService.SetAppLinkFromDeepLink(false);
                        _appLinkService.SetIsAppLinkInvoked(true);

                        WeakReferenceMessenger.Default.Send(new SearchMessageReceived(""));
                    }
                }
                HandleValidPin();
            }
            else
            {
                HandleInvalidPin();
            }
        }

        public virtual void HandleInvalidPin()
        {

        }

        public virtual void HandleValidPin()
        {

        }

        public override void ViewAppeared()
        {
            base.ViewAppeared();
            // Runs in the background; any exception is only logged.
            ViewAppearedTask().SafeFireAndForget(ex => { Logger.LogException(ex); });
        }

        private async Task ViewAppearedTask()
        {
            // Without a token, or on the first check covered by IsTokenPresent, token-required
            // handling runs and the update check is skipped.
            if (!await IsTokenPresent())
            {
                await HandleTokenRequiredException(new ServiceAuthenticationException(string.Empty));
                return;
            }

            // The update status is checked only until the update service marks it as done.
            if (!_appUpdateService.IsAppUpdateStatusChecked)
            {
                await CheckAppUpdateStatus();
            }
        }

        /// <summary>
        /// Navigates to the smart nudges page only when the populated data asks for it. Every path
        /// clears IsBusy, and errors are logged.
        /// </summary>
        public async Task PopulateSmartNudgesDataAndNavigate()
        {
            try
            {
                IsBusy = true;

                string countrycode = (await SqLiteService.GetCountryDataFromDb())?.CountryCode;

                // The smart nudges page is already on top, so it is not pushed again.
                if (CheckSmartNudgeViewInNavigationStack())
                {
                    IsBusy = false;
                    IsSmartNudgeViewInTheStack = true;
                    return;
                }

                var smartNudgeEssential = await PopulateSmartNudgesData(countrycode);

                if (smartNudgeEssential != null)
                {
                    if (smartNudgeEssential.IsNavigatedToDashboard)
                    {
                        IsBusy = false;
                        return;
                    }
                    else if (smartNudgeEssential.IsNavigatedToSmartNudges)
                    {
                        IsBusy = false;
                        Application.Current.Dispatcher.Dispatch(() => NavigationService.Navigate<SmartNudges.SmartNudgesViewModel, SmartNudgeEssential>(smartNudgeEssential));
                        return;
                    }
                    else
                    {
                        IsBusy = false;
                    }
                }
            }
            catch (Exception ex)
            {
                IsBusy = false;
                Logger.LogException(ex);
            }
        }

        /// <summary>
        /// True only when the top page's binding context is the dashboard; a null stack gives
        /// false.
        /// </summary>
        public bool CheckDashboardViewNavigationStack()
        {
            var result = false;

            var pages = NavigationService.GetNavigationStack();
            if (pages != null)
            {
                if (pages[pages.Length - 1].BindingContext is DashboardViewModel)
                {
                    result = true;
                }
                else
                {
                    result = false;
                }
            }

            return result;
        }

        /// <summary>
        /// Needs more than two pages in the stack before it will check whether the top page is the
        /// smart nudges page.
        /// </summary>
        public bool CheckSmartNudgeViewInNavigationStack()
        {
            var result = false;

            var pages = NavigationService.GetNavigationStack();
            if (pages != null && pages.Length > 2)
            {
                if (pages[pages.Length - 1].BindingContext is SmartNudges.SmartNudgesViewModel)
                {
                    result = true;
                }
                else
                {
                    result = false;
                }
            }

            return result;
        }
    }
}
