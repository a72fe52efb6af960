/*
 * Base view model for the app's screens. The constructor resolves shared services from the service
 * provider, wires the common commands and builds the footer block model; derived screens then use
 * the busy, error, footer and dialog helpers. Logout starts a background thread that may end the
 * server session, signs out, wipes secure storage while keeping a fixed set of keys, reloads
 * language and app config, and finally navigates on the main thread. Registration gathers
 * country-dependent additional-info popups, builds each popup's field block models from step
 * definitions, merges the entered data and calls the register service. Smart-nudge loading,
 * cache-config refresh, SignalR connection tracking through a secure-storage flag, and URL helpers
 * complete the class.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.Net;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using CommunityToolkit.Mvvm.ComponentModel;
using CalreTix.BusinessLogic;
using static CalreTix.BusinessLogic.Constants;
using CalreTix.BusinessLogic.Exceptions;
using CalreTix.BusinessLogic.Helpers;
using CalreTix.BusinessLogic.Models;
using CalreTix.BusinessLogic.Models.Configuration;
using CalreTix.BusinessLogic.Models.Onboarding;
using CalreTix.BusinessLogic.Models.Profile;
using CalreTix.BusinessLogic.Models.SmartNudges;
using CalreTix.BusinessLogic.Services;
using CalreTix.BusinessLogic.Services.Interfaces;
using CalreTix.Core.BlockModels;
using CalreTix.Core.Enums;
using CalreTix.Core.Helpers;
using CalreTix.Core.Models;
using CalreTix.Core.Models.Bindable;
using CalreTix.Core.Models.Parameters;
using CalreTix.Core.Resources;
using CalreTix.Core.Services;
using CalreTix.Core.Services.Interfaces;
using CalreTix.Core.ViewModels.Expenses;
using CalreTix.Core.ViewModels.Onboarding;
using CalreTix.Core.ViewModels.Onboarding.Handler.Factory;
using CalreTix.Core.ViewModels.PinManagement;
using CalreTix.Core.ViewModels.Profile;
using CalreTix.Core.ViewModels.Timesheets;
using Microsoft.Extensions.DependencyInjection;
using Newtonsoft.Json;

namespace CalreTix.Core.ViewModels.Base;

public abstract partial class BaseViewModel : ObservableObject, IViewModel, IQueryAttributable
{
    /// <summary>
    /// The keys NavigationService adds to the query of a screen that another screen returns to.
    /// </summary>
    protected const string ReturnValue = nameof(ReturnValue);
    protected const string ReturnFrom = nameof(ReturnFrom);

    #region "Development ID:218808- Hybrid MAUI Backup Submission Task"

    /// <summary>
    /// Guard for ProcessLogout. Nothing in this class sets it back to false, so each instance
    /// starts the logout sequence at most once.
    /// </summary>
    public bool startProcess;
    /// <summary>
    /// Colour palette handed to every block model this class creates, both the footer and the
    /// registration popup fields.
    /// </summary>
    private readonly IColors _colors;
    /// <summary>
    /// Used for all event logging here, and it also holds the values behind the ModuleName and
    /// UserRegion properties.
    /// </summary>
    protected IAnalyticsService Analytics;
    private IAlertService _alertService;
    private ICacheService _cacheService;
    private IAppRatingService AppRatingService;

    /// <summary>
    /// The toolkit generates a public MivarexFooterBlockVm property with change notification from
    /// this field; InitializeBlockModel assigns it in the constructor and again in Initialize.
    /// </summary>
    [ObservableProperty]
    private MivarexFooterBlockModel? _mivarexFooterBlockVm;
    #endregion

    protected BaseViewModel(IColors colors, IServiceProvider serviceProvider)
    {
        // The commands are created before any service property is assigned. This works because
        // each lambda reads NavigationService, Analytics and the rest only when it executes, not
        // when it is created. GetService returns null for any service that is not registered.
        ResolveDependencies();
        EssentialLocalService = serviceProvider.GetService<IEssentialsService>();
        _alertService = serviceProvider.GetService<IAlertService>();
        AppConfigService = serviceProvider.GetService<IAppConfigService>();
        Logger = serviceProvider.GetService<ILogger>();
        NavigationService = serviceProvider.GetService<INavigationService>();
        Analytics = serviceProvider.GetService<IAnalyticsService>();
        LocalizationService = serviceProvider.GetService<ILocalizationService>();
        NotificationService = serviceProvider.GetService<INotificationService>();
        FaqService = serviceProvider.GetService<IFaqService>();
        KeyboardService = serviceProvider.GetService<IKeyboardService>();
        DatabaseService = serviceProvider.GetService<IDataBaseService>();
        PinCodeService = serviceProvider.GetService<IPinCodeService>();
        UserProfileService = serviceProvider.GetService<IUserProfileService>();
        AuthenticationService = serviceProvider.GetService<IAuthenticationService>();
        SqLiteService = serviceProvider.GetService<ISqLiteService>();
        AppLinkService = serviceProvider.GetService<IAppLinkService>();
        SecureStorageService = serviceProvider.GetService<ISecureStorage>();
        onboardingService = serviceProvider.GetService<IOnboardingService>();
        _cacheService = serviceProvider.GetService<ICacheService>();
        ConfigurationService = serviceProvider.GetService<IConfigurationService>();
        AppRatingService = serviceProvider.GetService<IAppRatingService>();
        SignalRConnectionService = serviceProvider.GetService<ISignalRConnection>();
        LoadHandlerService = serviceProvider.GetService<ILoadHandlerService>();
        _colors = colors;
        // Must run after LocalizationService and Logger are assigned, because the footer model
        // receives both in its constructor.
        InitializeBlockModel();
    }

    private void InitializeBlockModel()
    {
        // IsFooterVisible and SelectedFooterTab are copied into the footer at creation. Later
        // IsFooterVisible changes are pushed to the footer by its setter, but SelectedFooterTab
        // changes are not, which is why Initialize rebuilds the footer. The image values are
        // resource names.
        MivarexFooterBlockVm = new MivarexFooterBlockModel(_colors, LocalizationService, Logger)
        {
            IsFooterVisible = IsFooterVisible,
            HomeImage = "home_selected",
            SelmeTecImage = "selmetecicon",
            CustomSelectedFooter = SelectedFooterTab,
            SelmeTecCommand = new Command(async () =>
            {
                // The button_text value lets the shared homescreen_button_click event tell the two
                // footer buttons apart.
                var analyticsData = new Dictionary<string, object>
                {
                    { "button_text", "SelmeTec" }
                };
                Analytics.LogAnalytics("homescreen_button_click", analyticsData);
                await NavigationService.Navigate<SelmeTecViewModel>();
            }),
            HomeCommand = new Command(async () =>
            {
                var analyticsData = new Dictionary<string, object>
                {
                    { "button_text", "Home" }
                };
                Analytics.LogAnalytics("homescreen_button_click", analyticsData);
                // Home does not navigate forward; it closes the current screen through
                // NavigationService.
                await NavigationService.Close(this);
            })
        };
    }

    /// <summary>
    /// Only the first call on an instance proceeds. LogoutFromAdb2C returns as soon as its worker
    /// thread has started, so awaiting this call covers only the login-method lookup. Any exception
    /// from that part ends in the empty catch.
    /// </summary>
    public async Task ProcessLogout(bool isFromAppConfig, bool isNewUser = false)
    {
        try
        {
            if (!startProcess)
            {
                // The flag is set before the await, so a second call that arrives while the first
                // is awaiting sees true and does nothing.
                startProcess = true;
                await LogoutFromAdb2C(isFromAppConfig, isNewUser);
            }
        }
        catch
        {
            // catch the exception
        }
    }

    #region common properties

    /// <summary>
    /// Each read returns a new Command. Executing it only navigates to LogoutViewModel and passes
    /// the bool parameter as isFromAppConfig; the command itself clears no data.
    /// </summary>
    public ICommand LogoutCommand
    {
        get
        {
            return new Command<bool>(async (isFromAppConfig) =>
           {
               await NavigationService.Navigate<LogoutViewModel, bool>(isFromAppConfig);
           });
        }
    }

    #endregion

    /// <summary>
    /// Resetting IsForceLogout lets ShowSessionExpired show its dialog again in a later session.
    /// </summary>
    private async Task LogoutFromAdb2C(bool isFromAppConfig, bool isNewUser = false)
    {
        AuthenticationService.IsForceLogout = false;

        // The login method name is read before the thread signs the user out, so the logout
        // analytics event in ClearAllStoredData still has a value.
        var loginMethodName = await GetLoginMethodName();

        // The async lambda becomes a fire-and-forget delegate. The thread returns at its first
        // await, and the remaining steps continue on whatever context each await resumes on. This
        // method returns right after Start, so callers cannot await the completion of the logout.
        var thread = new Thread(new ThreadStart(async () =>
        {
            try
            {
                // New users have no server-side profile session to end, so they skip straight to
                // the sign-out.
                if (!isNewUser)
                {
                    if (SelectedAppCountryData == null)
                    {
                        var appCountryData = await SqLiteService.GetSelectedAppCountry();
                        SelectedAppCountryData = appCountryData;
                    }

                    // Only the US and CA country codes call UserProfileService.Logout. For any
                    // other country, and when no country is stored, this step is skipped.
                    if (SelectedAppCountryData?.CountryCode == "US" ||
                        SelectedAppCountryData?.CountryCode == "CA")
                    {
                        await UserProfileService.Logout();
                    }
                }
            }
            catch (Exception ex)
            {
                // A failed server-side logout is only logged. The sign-out and the storage wipe
                // below still run.
                Logger.LogException(ex, "Ignore");
            }

            // Signs out, then starts the storage wipe, then sets the analytics user id back to the
            // device id. ClearAllStoredData is async void and is not awaited, so SetUserId runs as
            // soon as the wipe reaches its first await.
            await AuthenticationService.LogoutAsync();
            ClearAllStoredData(isFromAppConfig, loginMethodName);
            Analytics.SetUserId(RestApiClient.DeviceId);
        }));
        thread.Start();
    }

    /// <summary>
    /// Returns the plain confirmation text unless at least one background process has the exact
    /// status "Pending". For example, a list with one Pending entry and two Completed entries
    /// yields ForceLogoutWithBackgroundProcessing; a null or empty list, or one with no Pending
    /// entries, keeps DoYouReallyWantToLogout.
    /// </summary>
    public async Task<string> GetLogoutWarningMessage()
    {
        var message = LocalizationService.GetLocalizedString("DoYouReallyWantToLogout");
        var backgroundProcessList = await SqLiteService.GetBackgroundProcessDetailsList();
        if (backgroundProcessList != null && backgroundProcessList.Count > 0)
        {
            var pendingList = backgroundProcessList.Where(x => x.Status == "Pending").ToList();
            if (pendingList != null && pendingList.Count > 0)
                message = LocalizationService.GetLocalizedString("ForceLogoutWithBackgroundProcessing");
        }

        return message;
    }

    public bool GetSocialLoginStatus()
    {
        try
        {
            return false;
        }
        catch (Exception ex)
        {
            Logger.Log(ex);
            return false;
        }
    }


    /// <summary>
    /// Maps the identity provider of the current user context to an analytics label. "local" in any
    /// letter case becomes "Email", and any other provider is returned lower-cased. A null context
    /// or an empty provider gives an empty string.
    /// </summary>
    public async Task<string> GetLoginMethodName()
    {
        var loginMethod = string.Empty;
        var azureUsercontext = await AuthenticationService.GetUserContextAsync();
        if (azureUsercontext is not null && !string.IsNullOrEmpty(azureUsercontext.Idp))
        {
            loginMethod = azureUsercontext.Idp.ToLower().Equals("local")
                ? "Email"
                : azureUsercontext.Idp.ToLower();
        }
        return loginMethod;
    }

    /// <summary>
    /// Runs as async void, so its own failures before the try block go nowhere. The storage keys
    /// read here are the ones that survive logout: each is read before the RemoveAll below wipes
    /// the store, and it is written back only if it held a non-empty value. To keep another key
    /// across logout, read it with these and restore it after RemoveAll.
    /// </summary>
    private async void ClearAllStoredData(bool isFromAppConfig, string loginMethodName)
    {
        RestApiClient.LoginedDateTime = string.Empty;
        await NotificationService.Unregister();
        await SecureStorageService.SetAsync("NotificationStatus", "false");
        await SecureStorageService.SetAsync("DelayedRegistration", "false");
        var _isSSOUsed = await SecureStorageService.GetAsync("SSOLogout");
        var _isSSOUseddate = await SecureStorageService.GetAsync("SSOLogoutTime");
        var previousUser = await SecureStorageService.GetAsync("PreviousSSOUser");
        var islogoutCompleted = await SecureStorageService.GetAsync("IsLogoutCompleted");
        var _appConfigCurrentVersion = await SecureStorageService.GetAsync("appConfigVersion");
        var countrydata = await SecureStorageService.GetAsync("SelectedCountry");
        var coolOfPeriod = await SecureStorageService.GetAsync("CoolOfPeriod");
        var ratingShown = await SecureStorageService.GetAsync("RatingShown");
        var currentDevicelan = await SecureStorageService.GetAsync("CurrentDeviceLanguage");
        PinCodeService.ClearAllPinData();
        PinCodeService.ClearAllPinData();
        await SqLiteService.ClearBullhornIdData();
        // Clearing the in-memory profile and app config makes the next user load fresh copies. The
        // null AppConfigModel is what makes the config reload further down actually run.
        UserProfileService.UserProfile = null;
        avoidSessionExpiredAlert = false;
        AppConfigService.AppConfigModel = null;
        await _cacheService.ClearCacheDetails("Login");
        // The object id is read from the user context here, while it is still available, so
        // biometrics can be switched off for that specific user.
        var azureObjId = await GetAzureB2CObjectId();
        await PinCodeService.SetBiometricEnabled(false, azureObjId);
        try
        {
            // The analytics logout event, the language reset and the resource refresh further down
            // run only for a normal logout, not for one started from app config.
            if (!isFromAppConfig)
            {
                var analyticsData = new Dictionary<string, object>
                {
                    { "method", loginMethodName }
                };
                Analytics.LogAnalytics("b2c_user_logout", analyticsData);
                // Uses the stored device language when there is one; otherwise it uses the
                // two-letter name of the invariant culture.
                var deviceLanguageCode = !string.IsNullOrEmpty(currentDevicelan) ? currentDevicelan : CultureInfo.InvariantCulture.TwoLetterISOLanguageName;
                InitializeLanguage(deviceLanguageCode);
            }
            // The static MAUI SecureStorage is cleared here rather than the injected
            // SecureStorageService. Everything read at the top of this method is now held only in
            // the local variables.
            SecureStorage.RemoveAll();

            // Disconnects after the wipe, so the IsSignalRConnected flag is gone; ConnectSignalR
            // reads a missing flag as not connected.
            await SignalRConnectionService.DisconnectAsync();

            // Restores each preserved key. Empty or missing values are left absent instead of
            // being written as empty strings.
            if (!string.IsNullOrEmpty(_isSSOUsed))
                await SecureStorageService.SetAsync("SSOLogout", _isSSOUsed);

            if (!string.IsNullOrEmpty(_isSSOUseddate))
                await SecureStorageService.SetAsync("SSOLogoutTime", _isSSOUseddate);

            if (!string.IsNullOrEmpty(previousUser))
                await SecureStorageService.SetAsync("PreviousSSOUser", previousUser);

            if (!string.IsNullOrEmpty(islogoutCompleted))
                await SecureStorageService.SetAsync("IsLogoutCompleted", islogoutCompleted);

            if (!string.IsNullOrEmpty(_appConfigCurrentVersion))
                await SecureStorageService.SetAsync("appConfigVersion", _appConfigCurrentVersion);

            if (!string.IsNullOrEmpty(countrydata))
                await SecureStorageService.SetAsync("SelectedCountry", countrydata);

            if (!string.IsNullOrEmpty(coolOfPeriod))
                await SecureStorageService.SetAsync("CoolOfPeriod", coolOfPeriod);

            if (!string.IsNullOrEmpty(ratingShown))
                await SecureStorageService.SetAsync("RatingShown", ratingShown);

            if (!string.IsNullOrEmpty(currentDevicelan))
                await SecureStorageService.SetAsync("CurrentDeviceLanguage", currentDevicelan);

            // The current device language replaces the culture set above for both modes, and it
            // also becomes the Accept-Language value that RestApiClient sends with API requests.
            var deviceLanguage = await EssentialLocalService.GetDeviceLanguage();
            RestApiClient.AcceptLanguage = deviceLanguage;
            InitializeLanguage(deviceLanguage);
            // The country code falls back to the country saved in SQLite; if none is saved, the
            // config reload and the resource refresh below are both skipped.
            if (string.IsNullOrEmpty(GetSelectedCountrycode))
            {
                var appCountryData = await SqLiteService.GetSelectedAppCountry();
                GetSelectedCountrycode = appCountryData?.CountryCode;
            }

            // Loads the app config again with the "Reload" mode, because it was set to null
            // earlier in this method.
            if (AppConfigService.AppConfigModel is null && !string.IsNullOrEmpty(GetSelectedCountrycode))
            {
                AppConfigService.AppConfigModel = await AppConfigService.GetAppConfigAsync(AppVersion, MobilePlatform, OsVersion, GetSelectedCountrycode, "Reload");
            }

            // Refreshes the resource strings for the country, again only for a normal logout.
            if (!isFromAppConfig && !string.IsNullOrEmpty(GetSelectedCountrycode))
            {
                await new ResourceHelper().ResxFileDetails(SecureStorageService, Logger, ConfigurationService, EssentialLocalService, SqLiteService, DatabaseService, GetSelectedCountrycode);
            }
        }
        catch (Exception ex)
        {
            Logger.LogException(ex);
        }
        finally
        {
            // Navigation is posted to the main thread because this code runs after awaits that
            // began on the worker thread. It sits in finally, so it runs even when a step in the
            // try fails. A normal logout clears the stack and opens the login screen; an
            // app-config logout opens country selection.
            MainThread.BeginInvokeOnMainThread(async () =>
            {
                if (!isFromAppConfig)
                {
                    await NavigationService.NavigateClear<LoginViewModel>();
                }
                else
                {
                    await NavigationService.Navigate<CountrySelectionViewModel>();
                }
            });
        }
    }

    /// <summary>
    /// Sets the culture for the current thread and the default culture for threads created later.
    /// Passing false ignores the user's regional overrides. An unknown language code throws
    /// CultureNotFoundException, and a null code throws ArgumentNullException.
    /// </summary>
    public void InitializeLanguage(string languageCode)
    {
        var culture = new CultureInfo(languageCode, false);
        Thread.CurrentThread.CurrentCulture = culture;
        Thread.CurrentThread.CurrentUICulture = culture;
        CultureInfo.DefaultThreadCurrentCulture = culture;
        CultureInfo.DefaultThreadCurrentUICulture = culture;
    }

    /// <summary>
    /// Loaded lazily from SQLite by the logout thread and by GetAdditionalInfoPopups.
    /// RegisterCandidate's 300/409/406/417 branch and the ZipCode field read CountryCode without a
    /// null check, so they rely on GetAdditionalInfoPopups having loaded this value first.
    /// </summary>
    protected AppCountries SelectedAppCountryData { get; set; }

    #region "common private prop"
    private string _webViewSource;
    private bool _isBusy;
    private bool _isFooterVisible;
    private bool _isShareVisible;
    private bool _isSaved;
    private bool _isHelpVisible;
    private bool _isDeleteIconVisible;
    private bool _isButtonTapped;
    private string _docTitle;
    private bool _showGenericErrorView;
    private bool _isClosePopup = false;
    private bool _showWelcombackMessage = false;
    private bool _isValidNifEntered;
    private string _getSelectedCountrycode;
    private ProfileModel _profile;
    /// <summary>
    /// Set together with _isConsentVersionUpdated by ShouldAskAdditionalInfo when the stored
    /// consent version differs. UpdateBlockProperties reads both while LoadLoginMetadata builds
    /// fields, and LoadLoginMetadata resets both once the fields are built, so they affect only
    /// that one popup.
    /// </summary>
    private bool _isTCPPVersionUpdated;
    private bool _isConsentVersionUpdated;
    private MivarexFooter _selectedFooterTab;
    private bool avoidSessionExpiredAlert;

    /// <summary>
    /// Starts as an empty collection because LoadLoginMetadata calls Steps.Clear without a null
    /// check.
    /// </summary>
    private ObservableCollection<OnboardingStepBindableModel> _steps = new ObservableCollection<OnboardingStepBindableModel>();
    #endregion

    #region "common events"
    /// <summary>
    /// Raised by the IsBusy setter, through ShowHideProgressIndicator, with the new busy value. It
    /// fires on every assignment, even one that does not change the value.
    /// </summary>
    public event EventHandler<bool> ProgressUpdated;
    /// <summary>
    /// Does nothing by default. ReloadCommand calls it without awaiting, so an override's
    /// exceptions are not observed by the command.
    /// </summary>
    protected virtual Task ReloadAsync()
    {
        return Task.CompletedTask;
    }
    #endregion

    private void ResolveDependencies()
    {
        // Close is ignored while IsBusy is true. Otherwise it logs an exitpage event with the
        // runtime class name, marks IsAvoidReload, and closes the screen without awaiting.
        CloseCommand = new Command(() =>
        {
            if (!IsBusy)
            {
                var analyticsData = new Dictionary<string, object>
                {
                    { "back_exitpage", CurrentClassName }
                };
                Analytics.LogAnalytics("exitpage", analyticsData);
                IsAvoidReload = true;
                NavigationService.Close(this);
            }
        });

        // Clears IsAvoidReload before calling ReloadAsync, the opposite of what Close and the
        // error popup do.
        ReloadCommand = new Command(() =>
        {
            IsAvoidReload = false;
            ReloadAsync();
        });

        // The parameter is cast to bool, so executing this command with a non-bool value throws.
        // Only true opens the generic error popup. The popup's result is assigned to
        // ShowGenericErrorView, whose setter executes this command again: a true result shows the
        // popup again after another second, and false ends the cycle.
        ErrorViewCommand = new Command(async isError =>
        {
            if ((bool)isError)
            {
                try
                {
                    IsAvoidReload = true;

                    // Adding Delay here inorder to resolve the network failure screen issue.
                    // When the task get Cancelled or Network Failure Load (for the first) and while processing again if there is vailidation against that
                    // ShowGenericErrorView asset to true.
                    await Task.Delay(1000);
                    // The PopupClear object supplies false as the return data, and the result is
                    // cast to bool.
                    var returnResponse = await NavigationService.ShowPopupAsync<GenericErrorPopupViewModel>((viewModel) =>
                    viewModel.Prepare(true), new PopupClear { ReturnData = false });
                    ShowGenericErrorView = (bool)returnResponse;
                }
                catch (Exception ex)
                {
                    Logger.Log(ex);
                }
            }
        });

        GotoSelmeTecCommand = new Command(async () =>
           {
               await NavigationService.Navigate<SelmeTecViewModel>();
           });

        GotoDashboardCommand = new Command(async () =>
        {
            await NavigationService.Close(this);
        });
    }

    /// <summary>
    /// All service properties are filled once in the constructor; each one is null if the provider
    /// has no registration for it.
    /// </summary>
    protected IEssentialsService EssentialLocalService { get; private set; }

    protected IConfigurationService ConfigurationService { get; private set; }

    protected IAppConfigService AppConfigService { get; private set; }

    protected INavigationService NavigationService { get; private set; }

    protected INotificationService NotificationService { get; private set; }

    protected IFaqService FaqService { get; private set; }

    protected IKeyboardService KeyboardService { get; private set; }

    protected IDataBaseService DatabaseService { get; private set; }

    protected IPinCodeService PinCodeService { get; private set; }

    protected IUserProfileService UserProfileService { get; private set; }

    protected IAuthenticationService AuthenticationService { get; private set; }

    protected ISqLiteService SqLiteService { get; private set; }

    protected IAppLinkService AppLinkService { get; private set; }

    protected ISecureStorage SecureStorageService { get; private set; }

    protected IOnboardingService onboardingService { get; private set; }

    protected ISignalRConnection SignalRConnectionService { get; private set; }

    protected ILoadHandlerService LoadHandlerService { get; private set; }

    public ILogger Logger { get; private set; }
    /// <summary>
    /// Has a public setter, but the footer and field block models receive the instance at creation,
    /// so replacing it later does not reach blocks that already exist.
    /// </summary>
    public ILocalizationService LocalizationService { get; set; }
    public Command CloseCommand { get; protected set; }

    public Command ReloadCommand { get; private set; }

    public Command ErrorViewCommand { get; private set; }

    public Command GotoSelmeTecCommand { get; protected set; }

    public Command GotoDashboardCommand { get; protected set; }

    public string LoadingMessage => LocalizationService.GetLocalizedString("LoadingMessage");

    /// <summary>
    /// Set to true by Close, by the error popup, and by ApplyQueryAttributes when the returned
    /// value parses to true; set to false by ReloadCommand.
    /// </summary>
    public bool IsAvoidReload { get; set; } = false;

    /// <summary>
    /// When an exception is passed, it is logged before the alert is awaited.
    /// </summary>
    protected async Task ShowAlert(string title, string message, Exception ex = null)
    {
        if (ex != null)
            Logger.LogException(ex);

        await _alertService.ShowAlert(title, message);
    }

    /// <summary>
    /// Hides the keyboard first so the dialog is not covered by it. The arguments go in the order
    /// message, title, not title first.
    /// </summary>
    protected async Task<bool> ShowConfirmationDialog(string message, string title, string okText, string cancelbuttonText)
    {
        KeyboardService.HideKeyboard();
        return await _alertService
            .ShowConfirmationDialog(message, title, okText, cancelbuttonText);
    }

    protected async Task<bool> ShowInformationDialog(string message, string title, string okText)
    {
        KeyboardService.HideKeyboard();
        return await _alertService.ShowInformationDialog(message, title, okText);
    }

    /// <summary>
    /// RaisePropertyChanged runs on every assignment, even when SetProperty found the value
    /// unchanged.
    /// </summary>
    public MivarexFooter SelectedFooterTab
    {
        get => _selectedFooterTab;
        protected set
        {
            SetProperty(ref _selectedFooterTab, value);
            RaisePropertyChanged();
        }
    }

    /// <summary>
    /// The setter executes ErrorViewCommand before it stores the value and raises no
    /// PropertyChanged. The command is async, so the popup flow continues after the setter has
    /// returned.
    /// </summary>
    public bool ShowGenericErrorView
    {
        get => _showGenericErrorView;
        set
        {
            ErrorViewCommand.Execute(value);
            _showGenericErrorView = value;
        }
    }

    public string WebViewSource
    {
        get => _webViewSource;
        set => SetProperty(ref _webViewSource, value);
    }

    /// <summary>
    /// Each assignment logs the value and raises ProgressUpdated before SetProperty, so listeners
    /// are told even when the value does not change.
    /// </summary>
    public bool IsBusy
    {
        get => _isBusy;
        set
        {
            Logger.Log(string.Format("IsBusy {0}", value), "IsBusy");
            ShowHideProgressIndicator(value);
            SetProperty(ref _isBusy, value);
        }
    }

    /// <summary>
    /// Keeps the footer block's visibility in step with this flag. Before the footer exists, the
    /// value is picked up when the footer is built.
    /// </summary>
    public bool IsFooterVisible
    {
        get => _isFooterVisible;
        set
        {
            SetProperty(ref _isFooterVisible, value);
            RaisePropertyChanged();
            if (MivarexFooterBlockVm != null)
            {
                MivarexFooterBlockVm.IsFooterVisible = IsFooterVisible;
            }
        }
    }

    /// <summary>
    /// The runtime type name of the derived class, for example "LoginViewModel". Analytics uses it
    /// for exitpage and view_screen.
    /// </summary>
    public string CurrentClassName
    {
        get
        {
            var type = GetType();
            return type.UnderlyingSystemType.Name;
        }
    }

    protected string ModuleName
    {
        get => Analytics.ModuleName;
        set => Analytics.ModuleName = value;
    }

    protected string UserRegion
    {
        get => Analytics.UserRegion;
        set => Analytics.UserRegion = value;
    }

    public bool IsShareVisible
    {
        get => _isShareVisible;
        set => SetProperty(ref _isShareVisible, value);
    }

    public bool IsSaved
    {
        get => _isSaved;
        set => SetProperty(ref _isSaved, value);
    }

    public bool IsHelpVisible
    {
        get => _isHelpVisible;
        set => SetProperty(ref _isHelpVisible, value);
    }

    public bool IsDeleteIconVisible
    {
        get => _isDeleteIconVisible;
        set => SetProperty(ref _isDeleteIconVisible, value);
    }

    public bool IsButtonTapped
    {
        get => _isButtonTapped;
        set => SetProperty(ref _isButtonTapped, value);
    }

    /// <summary>
    /// Always logs the exception. Only the first call while the error view is hidden starts the
    /// error popup flow and clears IsBusy; later calls only log.
    /// </summary>
    protected void ShowErrorView(Exception ex)
    {
        Logger.LogException(ex);

        if (!ShowGenericErrorView)
        {
            ShowGenericErrorView = true;
            IsBusy = false;
        }
    }

    /// <summary>
    /// Only "PROFILE_NOT_UPDATED" has a message. Any other error type still shows the Error alert,
    /// with an empty message.
    /// </summary>
    protected async Task HandleAllErrorCodes(string errorType)
    {
        var errorMessage = errorType switch
        {
            "PROFILE_NOT_UPDATED" => AppResources.ProfileNotUpdated,
            _ => string.Empty,
        };

        await ShowAlert(AppResources.Error, errorMessage);
    }

    public string Header
    {
        get => _docTitle;
        set => SetProperty(ref _docTitle, value);
    }

    protected void ShowHideProgressIndicator(bool status)
    {
        ProgressUpdated?.Invoke(this, status);
    }

    protected AppConfigModel AppConfigModel => AppConfigService.AppConfigModel;

    protected string AppVersion => EssentialLocalService.GetAppVersion();

    protected string MobilePlatform => EssentialLocalService.GetDevicePlatform();

    protected string OsVersion => EssentialLocalService.GetDeviceOsVersion();

    public object ReturData
    { get; set; }

    protected virtual bool RaiseAllPropertiesChanged()
    {
        return true;
    }

    public bool IsClosePopup
    {
        get => _isClosePopup;
        set
        {
            SetProperty(ref _isClosePopup, value);
            KeyboardService.HideKeyboard();
        }
    }

    public bool ShowWelcombackMessage
    {
        get => _showWelcombackMessage;
        private set => SetProperty(ref _showWelcombackMessage, value);
    }

    /// <summary>
    /// CallerMemberName fills in the name of the calling property when no name is passed. The
    /// completed task lets callers ignore the result without awaiting it.
    /// </summary>
    public Task RaisePropertyChanged([CallerMemberName] string propertyName = null)
    {
        OnPropertyChanged(new PropertyChangedEventArgs(propertyName));
        return Task.CompletedTask;
    }

    /// <summary>
    /// Logs the exception, then sorts it by exact type match. An authentication exception or the
    /// TOKEN_IS_REQUIRED type leads to the session-expired dialog and logout. The offline message
    /// type shows a no-connection alert only. RESPONSE_MANIPULATE shows an access-restricted alert
    /// and then logs out. It returns true when one of these handled the exception, and callers
    /// return early on true.
    /// </summary>
    protected async Task<bool> HandleTokenRequiredException(Exception ex)
    {
        Logger.LogException(ex);

        if (ex is ServiceAuthenticationException || (ex is CustomHttpRequestException httpEx && httpEx.Type == "TOKEN_IS_REQUIRED"))
        {
            Analytics.LogAnalytics("forceLogout", null);
            await ShowSessionExpired();
            return true;
        }
        else if (ex is CustomHttpRequestException httpEx1 && httpEx1.Type == "The Internet connection appears to be offline.")
        {
            Analytics.LogAnalytics("errorOccured", null);
            await ShowInternetNotAvailable(ex);
            return true;
        }
        else if (ex is CustomHttpRequestException httpEx2 && httpEx2.Type == "RESPONSE_MANIPULATE")
        {
            Analytics.LogAnalytics("restricted", null);
            await ShowAccessRestricted(ex);
            return true;
        }
        return false;
    }

    /// <summary>
    /// The IsForceLogout flag makes sure only the first of several failing requests shows the
    /// dialog and triggers logout. LogoutFromAdb2C resets the flag.
    /// </summary>
    protected async Task ShowSessionExpired()
    {
        IsBusy = false;
        if (!AuthenticationService.IsForceLogout)
        {
            AuthenticationService.IsForceLogout = true;
            await ShowInformationDialog(
                   LocalizationService.GetLocalizedString("SessionExpiredMessage"),
                   LocalizationService.GetLocalizedString("SessionExpired"),
                   LocalizationService.GetLocalizedString("SessionExpireConfirm"));
            // false marks a normal logout, so the flow ends on the login screen rather than
            // country selection.
            LogoutCommand.Execute(false);
        }
    }

    private async Task ShowAccessRestricted(Exception ex)
    {
        IsBusy = false;
        await ShowAlert(
            LocalizationService.GetLocalizedString("AccessRestricted"),
            LocalizationService.GetLocalizedString("AccessRestrictedMessage"),
            ex);
        LogoutCommand.Execute(false);
    }

    private async Task ShowInternetNotAvailable(Exception ex)
    {
        IsBusy = false;
        await ShowAlert(
            LocalizationService.GetLocalizedString("NoConnection"),
            LocalizationService.GetLocalizedString("NoConnectionMsg"),
            ex);
    }

    public virtual void Prepare()
    {
    }

    public virtual void AppRestarted()
    {
    }

    /// <summary>
    /// Resets the tap guard each time the view appears, so buttons work again after returning to
    /// this screen.
    /// </summary>
    public virtual void ViewAppearing()
    {
        IsButtonTapped = false;
    }

    /// <summary>
    /// Every occurrence of "Model" is removed from the class name. For example, "ProfileViewModel"
    /// is logged as "ProfileView".
    /// </summary>
    public virtual void ViewAppeared()
    {
        var analyticsData = new Dictionary<string, object>
        {
            { "screen_name", CurrentClassName.Contains("Model") ? CurrentClassName.Replace("Model", "") : CurrentClassName  }
        };
        Analytics.LogAnalytics("view_screen", analyticsData);
    }

    public virtual void BackGroundToForground()
    {
    }

    /// <summary>
    /// Rebuilds the footer so that IsFooterVisible and SelectedFooterTab values set since
    /// construction are applied to it.
    /// </summary>
    public virtual Task Initialize()
    {
        InitializeBlockModel();
        return Task.FromResult(true);
    }

    public virtual void ViewDisappearing()
    {
    }
    public virtual void ViewDisappeared()
    {
    }

    public virtual void OnReturn(object sender, ReturnEventArgs e)
    {
    }

    /// <summary>
    /// Only the ReturnValue key is read; the literal equals the ReturnValue constant. The bool true
    /// or the string "True" (in any letter case) sets IsAvoidReload. "false", a missing key, or a
    /// value that does not parse as a bool leaves it unchanged.
    /// </summary>
    public virtual void ApplyQueryAttributes(IDictionary<string, object> query)
    {
        if (query == null)
        {
            return;
        }
        object returnVal = null;
        query.TryGetValue("ReturnValue", out returnVal);
        var status = bool.TryParse(returnVal is not null ? returnVal.ToString() : "", out var data);
        if (data)
            IsAvoidReload = true;
    }

    public bool IsAovidDeeplinking { get; set; } = false;

    /// <summary>
    /// Returns at once when deep linking is suppressed for this screen. Otherwise it handles a
    /// pending app link only once, because the invoked flag is cleared before the navigation is
    /// attempted.
    /// </summary>
    public async Task Checkdeeplink()
    {
        Logger.Log("Enter", "Checkdeeplink");
        try
        {
            Logger.Log(GetType().Name, "Checkdeeplink");
            if (IsAovidDeeplinking)
            {
                return;
            }
            Logger.Log($"{GetType().Name} - App link invoked - {AppLinkService.IsAppLinkInvoked}", "Checkdeeplink");
            if (AppLinkService.IsAppLinkInvoked)
            {
                IsBusy = true;
                AppLinkService.SetIsAppLinkInvoked(false);
                var result = await AppLinkService.PushNotification_PageNavigation();
                // "ExpireDate" opens the profile screen; a true result from it then opens the user
                // profile editor. Any other non-empty result is shown as the alert text, and an
                // empty result shows nothing.
                if (result == "ExpireDate")
                {
                    IsBusy = false;
                    var redirectToProfile = await NavigationService.Navigate<ProfileViewModel, bool, bool>(true);
                    if (redirectToProfile)
                        await NavigationService.Navigate<UserProfileViewModel>();
                }
                else if (!string.IsNullOrEmpty(result))
                {
                    IsBusy = false;
                    await ShowAlert(LocalizationService.GetLocalizedString("AlertMessage"), result);
                }
                // Runs after every handled link, including after the profile path.
                await AppLinkService.MoveToMyJobsPAge();
                IsBusy = false;
            }
        }
        catch (Exception ex)
        {
            Logger.Log(ex);
            IsBusy = false;
        }
        Logger.Log($"{GetType().Name} - Exit", "Checkdeeplink");
    }

    /// <summary>
    /// The explicit RaisePropertyChanged notifies even when the same collection instance is
    /// assigned again.
    /// </summary>
    public ObservableCollection<OnboardingStepBindableModel> Steps
    {
        get => _steps;
        set
        {
            SetProperty(ref _steps, value);
            RaisePropertyChanged(nameof(Steps));
        }
    }

    public bool IsValidNifEntered
    {
        get => _isValidNifEntered;
        set => SetProperty(ref _isValidNifEntered, value);
    }

    public string GetSelectedCountrycode
    {
        get => _getSelectedCountrycode;
        set => SetProperty(ref _getSelectedCountrycode, value);
    }

    public ProfileModel Profile
    {
        get => _profile;
        private set => SetProperty(ref _profile, value);
    }

    /// <summary>
    /// Returns the user context's NIF only when it passes DniValidation; otherwise, including with
    /// no context, it returns an empty string.
    /// </summary>
    public async Task<string> GetUserNif()
    {
        var userContext = await AuthenticationService.GetUserContextAsync();
        return Validation.DniValidation(userContext?.Nif) ? userContext?.Nif : string.Empty;
    }

    public async Task<string> GetAzureB2CObjectId()
    {
        var userContext = await AuthenticationService.GetUserContextAsync();
        return userContext?.AzureB2CObjectId;
    }


    #region "Development ID:218808- Hybrid MAUI Backup Submission Task"
    /// <summary>
    /// Result rules: a cancelled popup, a handled token error, a 500 response or a 424 response all
    /// return IsSuccess false with ShouldDelete false. An unusable response, any other error, or a
    /// 300/409/406/417 response falls through to the end, where ShouldDelete equals isNewUser.
    /// Success either comes from an existing candidate that needed no popups or requires a
    /// non-empty id in the register response.
    /// </summary>
    public async Task<RegistrationReturnParameterModel> RegisterCandidate(bool isNewUser, ResponseCandiateDetails responseCandiateDetails, bool isDuplicateValidationRequired)
    {
        var registrationReturn = new RegistrationReturnParameterModel();

        try
        {
            var azureB2CObjectId = await GetAzureB2CObjectId();
            IDictionary<string, string> loginAdditionalData = new Dictionary<string, string>();

            var showPopupOnLoginList = await GetAdditionalInfoPopups(isNewUser, azureB2CObjectId, responseCandiateDetails);

            if (showPopupOnLoginList != null && showPopupOnLoginList.Any())
            {
                foreach (var popupName in showPopupOnLoginList)
                {
                    var returnModel = await LoadLoginMetadata(popupName, responseCandiateDetails);
                    if (returnModel != null && returnModel.ReturnButton == ReturnButton.Save)
                    {
                        if (popupName == "loginpopup")
                        {
                            await SqLiteService.SaveConsentsVersionAsync(azureB2CObjectId, AppConfigModel.ConsentsVersion);
                        }
                        // The first saved popup's dictionary becomes the accumulator itself, and
                        // later popups add their entries to it. A key that repeats across popups
                        // makes Add throw, and the general catch turns that into the error alert.
                        if (loginAdditionalData.Count == 0)
                            loginAdditionalData = returnModel.DataReturn;
                        else
                        {
                            foreach (var item in returnModel.DataReturn)
                            {
                                loginAdditionalData.Add(item);
                            }
                        }
                    }
                    else
                    {
                        Logger.Log("User Clicked Cancel on Additional Info Popup", "RegisterCandidate");
                        registrationReturn.IsSuccess = false;
                        registrationReturn.ShouldDelete = false;
                        return registrationReturn;
                    }
                }
            }

            // An existing candidate with a positive id that filled in no popups is a success
            // without calling the register service.
            if (responseCandiateDetails != null && responseCandiateDetails.Id > 0 && loginAdditionalData.Count <= 0)
            {
                registrationReturn.IsSuccess = true;
                registrationReturn.ShouldDelete = false;
                return registrationReturn;
            }
            IsBusy = true;
            loginAdditionalData.Add("duplicateValidation", isDuplicateValidationRequired.ToString());
            var response = await UserProfileService.RegisterCandidateAsync(loginAdditionalData);

            // Clears the stored candidate id before saving the new one, so the table holds only
            // the latest id.
            if (response is not null && !string.IsNullOrEmpty(response.BullhornId))
            {
                await SqLiteService.ClearBullhornIdData();
                await SqLiteService.SaveBullhornIdAsync(response.BullhornId);
                registrationReturn.IsSuccess = true;
                registrationReturn.ShouldDelete = false;
                return registrationReturn;
            }
            else
            {
                await ShowAlert(LocalizationService.GetLocalizedString("AlertError"), LocalizationService.GetLocalizedString("AlertErrorDescription"));
                Logger.Log("RegisterCandidate Response null or BHId null", "RegisterCandidate");
            }
        }
        catch (CustomHttpRequestException httpException)
        {
            if (await HandleTokenRequiredException(httpException))
            {
                registrationReturn.IsSuccess = false;
                registrationReturn.ShouldDelete = false;
                return registrationReturn;
            }
            else if (httpException.HttpCode == HttpStatusCode.InternalServerError)
            {
                await ShowAlert(LocalizationService.GetLocalizedString("AlertError"), LocalizationService.GetLocalizedString(nameof(AppResources.TypeSomething)));
                Logger.LogException(httpException);
                registrationReturn.IsSuccess = false;
                registrationReturn.ShouldDelete = false;
                return registrationReturn;
            }
            else if (httpException.HttpCode == HttpStatusCode.Ambiguous || httpException.HttpCode == HttpStatusCode.Conflict || httpException.HttpCode == HttpStatusCode.NotAcceptable || httpException.HttpCode == HttpStatusCode.ExpectationFailed)
            {
                // For example, a 409 response for country code "es" looks up
                // "RegistrationErrorMessage_409_ES".
                var popupDescription = "RegistrationErrorMessage_" + (int)httpException.HttpCode + "_" + SelectedAppCountryData.CountryCode.ToUpper();
                await ShowAlert(LocalizationService.GetLocalizedString("AlertError"), LocalizationService.GetLocalizedString(popupDescription));
                Logger.LogException(httpException);
            }
            else if (httpException.HttpCode == HttpStatusCode.FailedDependency)
            {
                // A 424 response shows the localized string whose key is the response's TypeCode,
                // with no title.
                await ShowAlert(string.Empty, LocalizationService.GetLocalizedString(httpException.TypeCode));
                Logger.LogException(httpException);
                registrationReturn.IsSuccess = false;
                registrationReturn.ShouldDelete = false;
                return registrationReturn;
            }
        }
        catch (Exception ex)
        {
            if (await HandleTokenRequiredException(ex))
            {
                registrationReturn.IsSuccess = false;
                registrationReturn.ShouldDelete = false;
                return registrationReturn;
            }
            await ShowAlert(LocalizationService.GetLocalizedString("AlertError"), LocalizationService.GetLocalizedString("AlertErrorDescription"));
            Logger.LogException(ex);
        }

        // Reached after any failure that was not returned above; ShouldDelete equals isNewUser.
        registrationReturn.IsSuccess = false;
        registrationReturn.ShouldDelete = isNewUser;
        return registrationReturn;
    }

    /// <summary>
    /// Chooses the branch by GetSelectedCountrycode, but reads the conditions from
    /// SelectedAppCountryData. For US and CA, "loginpopup" is asked when there are no candidate
    /// details or the details request it. For other countries, each condition key maps to a popup
    /// name, and each popup name is added at most once.
    /// </summary>
    private async Task<List<string>> GetAdditionalInfoPopups(bool isNewUser, string azureB2CObjectId, ResponseCandiateDetails responseCandiateDetails)
    {
        var additionalInfo = new List<string>();

        if (SelectedAppCountryData == null)
        {
            SelectedAppCountryData = await SqLiteService.GetSelectedAppCountry();
        }

        if (GetSelectedCountrycode == "US" || GetSelectedCountrycode == "CA")
        {
            if (responseCandiateDetails == null || responseCandiateDetails.IsInfoPopupRequired)
            {
                additionalInfo.Add("loginpopup");
            }
        }
        else
        {
            var data = SelectedAppCountryData.AdditionalPopupConditions;

            // Once a popup name is in the list, the Contains check short-circuits, so
            // ShouldAskAdditionalInfo, and its side effects such as saving the consent version, is
            // skipped for later conditions that map to the same popup.
            foreach (var condition in data)
            {
                if (!additionalInfo.Contains(condition.Value) && await ShouldAskAdditionalInfo(isNewUser, azureB2CObjectId, condition.Key, responseCandiateDetails))
                    additionalInfo.Add(condition.Value);
            }
        }

        return additionalInfo;
    }

    /// <summary>
    /// Any condition this switch does not know returns false. Every case that ends with break also
    /// returns false.
    /// </summary>
    public async Task<bool> ShouldAskAdditionalInfo(bool isNewUser, string azureB2CObjectId, string condition, ResponseCandiateDetails candiateDetails)
    {
        switch (condition)
        {
            // A new user without candidate details is asked only if no valid NIF was entered. An
            // existing user without details is checked against the user context's NIF; with
            // details, CustomText24 is checked. An empty NIF means ask.
            case "invalidNif":
                if (isNewUser && candiateDetails == null && IsValidNifEntered) return false;
                if (isNewUser && candiateDetails == null && !IsValidNifEntered)
                    return true;
                var CandidateNIF = string.Empty;
                if (!isNewUser && candiateDetails == null)
                    CandidateNIF = await GetUserNif();
                else
                    CandidateNIF = candiateDetails?.CustomText24;


                if (!string.IsNullOrEmpty(CandidateNIF))
                {
                    break;
                }
                else
                {
                    return true;
                }
            // With candidate details, ask only when the id is not positive. Without details, ask
            // only for existing users in the IT country.
            case "bullhornIdNotFound":
                if (candiateDetails != null)
                {
                    if (candiateDetails.Id > 0) return false;
                    return true;
                }
                else if (GetSelectedCountrycode == "IT" && !isNewUser)//if Bullhornid not found for existing users.
                {
                    return true;
                }
                break;

            // Skipped entirely when the login popup feature is blocked. A new user gets the
            // current version saved and is not asked. An existing user is asked when no version is
            // saved or the saved one differs.
            case "consentsVersionUpdate":
                if (AppConfigService.IsFeatureBlocked(AppConfigModel, "login", "loginpopup"))
                    break;
                if (isNewUser)
                {
                    await SqLiteService.SaveConsentsVersionAsync(azureB2CObjectId, AppConfigModel.ConsentsVersion);
                    break;
                }
                else
                {
                    var knownConsentVersion = await SqLiteService.GetSavedConsentsVersion(azureB2CObjectId);
                    if (knownConsentVersion is null)
                    {
                        return true;
                    }
                    else if (knownConsentVersion.ConsentsVersion != AppConfigModel.ConsentsVersion)
                    {
                        // The stored value holds the TCPP version, then the separator, then the
                        // consent version. For example, a stored "1<sep>2" against a config with
                        // TCPP "1" and consent "3" sets only the consent flag. A stored value with
                        // fewer than two parts leaves both entries null, so each flag is true
                        // unless its config number is null too.
                        var lastKnownVersionsList = new string[2];
                        if (!string.IsNullOrEmpty(knownConsentVersion.ConsentsVersion) && !string.IsNullOrWhiteSpace(knownConsentVersion.ConsentsVersion))
                        {
                            var lastKnownVersions = knownConsentVersion.ConsentsVersion.Split(Constants.MivarexSeparator, StringSplitOptions.None);
                            if (lastKnownVersions.Length >= 2)
                                lastKnownVersionsList = lastKnownVersions;
                        }
                        _isConsentVersionUpdated = lastKnownVersionsList[1] != AppConfigModel.ConsentVersionNumber;
                        _isTCPPVersionUpdated = lastKnownVersionsList[0] != AppConfigModel.TCPPVersionNumber;
                        return true;
                    }
                    break;
                }
        }

        return false;

    }

    /// <summary>
    /// Returns the popup's result, or null after an error; RegisterCandidate treats null as a
    /// cancel. A missing response or an empty step list ends in the catch, which shows the generic
    /// alert unless the exception was a token or connection case.
    /// </summary>
    public async Task<DialogReturnParameterModel> LoadLoginMetadata(string popupName, ResponseCandiateDetails? responseCandiateDetails)
    {
        try
        {
            IsBusy = true;
            var response = await onboardingService.GetAdditionalInfoFieldsData(popupName, AppVersion, SelectedAppCountryData?.CountryCode, "Retain");

            // Steps is rebuilt from every group of the response, flattened in enumeration order,
            // and only the first step is passed to the popup.
            Steps.Clear();
            var data = response?.StepObjects.Values.ToList();
            foreach (var group in data)
            {
                foreach (var stepItem in group)
                {

                    Steps.Add(new OnboardingStepBindableModel
                    {
                        Item = stepItem,
                        WindowType = stepItem.WindowType,
                        Header = LocalizationService.GetLocalizedString(stepItem.Header),
                        Fields = GetBindableFieldModels(stepItem, responseCandiateDetails)
                    });
                }
            }
            // Both consent flags are reset only after all fields are built, because
            // UpdateBlockProperties reads them while building.
            _isConsentVersionUpdated = false;
            _isTCPPVersionUpdated = false;
            IsBusy = false;
            var parameter = new DefaultPopupParameterModel(Steps[0], null, true, true, true, Steps[0].Header, false, string.Empty, 0, 0, 0, string.Empty, false);

            // Signals the static OpenDefaultPopup stream just before the popup is shown.
            DefaultPopupViewModel.OpenDefaultPopup.OnNext(true);
            return (DialogReturnParameterModel)await NavigationService.ShowPopupAsync<DefaultPopupViewModel>((viewModel) =>
                    viewModel.Prepare(parameter), new PopupClear { ReturnData = null });
        }
        catch (Exception ex)
        {
            if (await HandleTokenRequiredException(ex))
            {
                return null;
            }
            else
            {
                await ShowAlert(LocalizationService.GetLocalizedString("AlertError"), LocalizationService.GetLocalizedString("AlertErrorDescription"), ex);
                IsBusy = false;
            }

            return null;
        }
    }

    /// <summary>
    /// Each field type string is parsed by exact enum name, so an unknown or differently cased type
    /// throws ArgumentException. Every block that is created goes through UpdateBlockProperties,
    /// and the result is sorted by DisplayOrder; OrderBy is stable, so equal orders keep their
    /// definition order.
    /// </summary>
    protected List<BaseBlockModel> GetBindableFieldModels(StepModel stepItem, ResponseCandiateDetails? responseCandiateDetails)
    {
        var fieldViewModeFactory = new FieldFactory(_colors, EssentialLocalService, _alertService, SecureStorageService, NavigationService, LocalizationService, Logger);

        var field = new List<BaseBlockModel>();

        foreach (var item in stepItem.FieldDef)
        {
            BaseBlockModel fieldModel = null;

            switch ((ControlTypes)Enum.Parse(typeof(ControlTypes), item.Type))
            {
                case ControlTypes.SelectionView:
                    fieldModel = new MivarexSelectionViewBlockModel(_colors, LocalizationService, NavigationService, Logger);
                    // Prefills the selection from comma-separated skills without trimming, for
                    // example "Sales,Admin" gives ["Sales", "Admin"].
                    if (responseCandiateDetails != null && !string.IsNullOrEmpty(responseCandiateDetails.Skils))
                    {
                        ((MivarexSelectionViewBlockModel)fieldModel).SelectedValues = responseCandiateDetails.Skils.Split(',').ToList();
                    }
                    break;
                case ControlTypes.ZipCode:
                    fieldModel = new MivarexZipcodeControlBlockModel(_colors, LocalizationService, Logger)
                    {
                        Country = SelectedAppCountryData.CountryCode
                    };
                    // A candidate who already has a zip code gets no zip field at all.
                    if (responseCandiateDetails != null && !string.IsNullOrEmpty(responseCandiateDetails.Zipcode))
                    {
                        fieldModel = null;
                    }
                    break;
                case ControlTypes.EditText:
                    fieldModel = new MivarexTextboxBlockModel(_colors, LocalizationService, Logger);
                    break;
                case ControlTypes.DynamicLabel:
                    fieldModel = new MivarexTextboxBlockModel(_colors, LocalizationService, Logger);
                    break;
                case ControlTypes.Information:
                    fieldModel = new MivarexTextboxBlockModel(_colors, LocalizationService, Logger);
                    break;
                case ControlTypes.Divider:
                    fieldModel = new DynamicLabelBlockModel(_colors, LocalizationService, Logger);
                    break;
                case ControlTypes.Calendar:
                    fieldModel = new MivarexDatePickerBlockModel(LocalizationService, Logger);
                    break;
                case ControlTypes.Image:
                    fieldModel = new DynamicLabelBlockModel(_colors, LocalizationService, Logger);
                    break;
                case ControlTypes.ContactPicker:
                    fieldModel = new ContactPickerBlockModel(_colors, EssentialLocalService, NavigationService, LocalizationService, Logger);
                    break;
                case ControlTypes.CarretDownIcon:
                    fieldModel = new DividerBlockModel(LocalizationService, Logger);
                    break;
                case ControlTypes.SearchConsent:
                    fieldModel = new SearchConsentBlockModel(LocalizationService, Logger);
                    break;
                default:
                    fieldModel = new BaseBlockModel(LocalizationService, Logger)
                    {
                        Item = item,
                        WindowType = stepItem.WindowType,
                        IsVisible = item.ResId != Constants.BtnAddMore && item.IsVisible,
                        IsEditable = item.IsEditable
                    };
                    break;
            }

            if (fieldModel != null)
                UpdateBlockProperties(fieldModel, item, stepItem);

            if (fieldModel != null)
                field.Add(fieldModel);
        }

        // DisplayOrder is read after UpdateBlockProperties has applied the field definition.
        return field.OrderBy(a => a.DisplayOrder).ToList();
    }

    /// <summary>
    /// The visibility rule hides the add-more button whatever the definition says. Consent
    /// visibility is applied before UpdateProperies, so the block sees the final IsVisible value.
    /// </summary>
    private void UpdateBlockProperties(BaseBlockModel block, FieldModel item, StepModel stepItem)
    {
        block.Item = item;
        block.WindowType = stepItem.WindowType;
        block.IsVisible = item.ResId != Constants.BtnAddMore && item.IsVisible;
        block.IsEditable = item.IsEditable; ;

        if (_isTCPPVersionUpdated || _isConsentVersionUpdated)
        {
            HandleConsentsVisibility(block);
        }
        block.UpdateProperies();
    }

    /// <summary>
    /// Blocks without either tag keep their visibility. A tagged block stays visible only if a
    /// version it is tagged for changed. For example, a block tagged only for consent, with only
    /// TCPP changed, is hidden. Because this runs only when at least one flag is true, tagged
    /// blocks keep their own visibility when neither flag is set.
    /// </summary>
    private void HandleConsentsVisibility(BaseBlockModel block)
    {
        var isConsentVisibilityChanged = block.ResInterfaceList.Exists(x => x.Type == "ShowWhenConsentVersionUpdated");
        var isTCPPVisibilityChanged = block.ResInterfaceList.Exists(x => x.Type == "ShowWhenTCPPVersionUpdated");

        if (isConsentVisibilityChanged && isTCPPVisibilityChanged)
        {
            block.IsVisible = block.IsVisible && (_isConsentVersionUpdated || _isTCPPVersionUpdated);
        }
        else if (isConsentVisibilityChanged)
        {
            block.IsVisible = block.IsVisible && _isConsentVersionUpdated;
        }
        else if (isTCPPVisibilityChanged)
        {
            block.IsVisible = block.IsVisible && _isTCPPVersionUpdated;
        }
    }
    #endregion
    /// <summary>
    /// Returns true when a page between the root and the top of the navigation stack has an
    /// AppUpdateViewModel binding context. Any exception, such as a stack entry that is not a Page,
    /// is logged and gives false.
    /// </summary>
    public bool IsAppUpdateViewAvailableInStack()
    {
        try
        {
            var pages = NavigationService.GetNavigationStack();
            if (pages != null)
            {
                for (int index = pages.Length - 1; index > 0; index--)
                {
                    if ((index - 1) > 0 && pages[index - 1] is not null && ((Page)pages[index - 1]).BindingContext is AppUpdateViewModel)
                    {
                        return true;
                    }
                }
            }
            return false;
        }
        catch (Exception ex)
        {
            Logger.Log(ex);
            return false;
        }
    }
    /// <summary>
    /// Stores the device language only when no language has been selected yet. It is async void, so
    /// callers cannot wait for the write.
    /// </summary>
    public async void UpdateLanguageSettings()
    {
        var storedLanaguage = await SecureStorageService.GetAsync("SelectedLanguage");
        if (string.IsNullOrEmpty(storedLanaguage))
        {
            var deviceLanguage = await EssentialLocalService.GetDeviceLanguage();
            await SecureStorageService.SetAsync("SelectedLanguage", deviceLanguage);
        }
    }
    /// <summary>
    /// When the PIN record belongs to the same user, it turns on the welcome-back message, stores
    /// SmartNudgeShow as "False" and sets the analytics user id. The profile is then loaded with
    /// "Retain" whenever a context exists. On failure, Profile keeps its previous value and an
    /// alert is shown.
    /// </summary>
    private async Task GetUserContext()
    {
        Logger.Log("Enter", "GetUserContext");

        try
        {
            var userContext = await AuthenticationService.GetUserContextAsync();

            if (userContext != null)
            {
                var pinDetails = await SqLiteService.GetUserPinDetails(userContext.AzureB2CObjectId);
                if (pinDetails != null && pinDetails.IsSameUser)
                {
                    ShowWelcombackMessage = true;
                    await SecureStorageService.SetAsync("SmartNudgeShow", false.ToString());
                    Analytics.SetUserId(userContext.AzureB2CObjectId);
                }
                Profile = await UserProfileService.GetUserProfileAsync("Retain");
            }
        }
        catch (Exception ex)
        {
            await ShowAlert(LocalizationService.GetLocalizedString("AlertError"), LocalizationService.GetLocalizedString("AlertErrorDescription"), ex);
        }
        Logger.Log("Exit", "GetUserContext");
    }


    /// <summary>
    /// With the feature blocked, both navigation flags stay false. Nudge data is attached only when
    /// the list is non-empty. Any exception sends the caller to job search.
    /// </summary>
    public async Task<SmartNudgeEssential> PopulateSmartNudgesUnAuthData(string countryCode)
    {
        var smartNudgesData = new SmartNudgesRootModel();
        var essentialModel = new SmartNudgeEssential();
        var isNavigateToJobSerach = false;
        var isSmartNudgeShown = false;
        essentialModel.IsUnAuthFlow = true;
        try
        {
            if (!AppConfigService.IsFeatureBlocked(AppConfigService.AppConfigModel, "login", "smartNudges"))
            {
                var isshow = await SecureStorageService.GetAsync("SmartNudgeShow");

                // A stored "True" forces a reload and shows the nudges. A missing flag uses the
                // retained data and still shows them. Any other value, such as "False", uses the
                // retained data and goes to job search.
                var isReload = isshow == bool.TrueString ? "Reload" : "Retain";

                smartNudgesData = await AppConfigService.GetUnAuthSmartNudgeList(AppVersion, isReload);

                if (smartNudgesData != null && smartNudgesData.SmartNudges != null && smartNudgesData.SmartNudges.Count > 0)
                {
                    essentialModel.SmartNudgeData = smartNudgesData;
                }

                if (isshow == bool.TrueString || isshow == null)
                {
                    IsBusy = false;
                    isNavigateToJobSerach = false;
                    isSmartNudgeShown = true;
                }
                else
                {
                    IsBusy = false;
                    isNavigateToJobSerach = true;
                    isSmartNudgeShown = false;
                }
            }
            essentialModel.IsNavigateToJobSerach = isNavigateToJobSerach;
            essentialModel.IsNavigatedToSmartNudges = isSmartNudgeShown;
            return essentialModel;
        }
        catch (Exception ex)
        {
            IsBusy = false;
            essentialModel.IsNavigateToJobSerach = true;
            Logger.LogException(ex);
            return essentialModel;
        }
    }
    /// <summary>
    /// Returns null when HandleTokenRequiredException handled the failure, so callers must check
    /// for null before using the result. IsEmptySmartNudgeList is true only on the error paths.
    /// </summary>
    public async Task<SmartNudgeEssential> PopulateSmartNudgesData(string countryCode)
    {
        var isNavigatedToSmartNudges = false;
        var isEmptyList = false;
        var smartNudgesData = new SmartNudgesRootModel();
        try
        {
            IsBusy = true;
            var userType = string.Empty;
            var firstName = string.Empty;
            // GetUserContext runs first because it can store SmartNudgeShow as "False" for a
            // returning user, which the read below then sees: that user is not sent to the nudges.
            // It also sets ShowWelcombackMessage, which becomes IsNavigatedToDashboard.
            await GetUserContext();
            if (Profile != null)
            {
                if (!AppConfigService.IsFeatureBlocked(AppConfigService.AppConfigModel, "login", "smartNudges"))
                {
                    userType = Profile.UserType;
                    firstName = Profile.FirstName;
                    var isshow = await SecureStorageService.GetAsync("SmartNudgeShow");
                    var isReload = isshow == bool.TrueString ? "Reload" : "Retain";
                    smartNudgesData = await AppConfigService.GetSmartNudgeList(AppVersion, userType, isReload);
                    if (smartNudgesData != null && smartNudgesData.SmartNudges != null && smartNudgesData.SmartNudges.Count > 0)
                    {
                        isEmptyList = false;
                    }
                    if (isshow == bool.TrueString || isshow == null)
                    {
                        IsBusy = false;
                        isNavigatedToSmartNudges = true;
                    }
                    else
                    {
                        IsBusy = false;
                        isNavigatedToSmartNudges = false;
                    }
                }
                else
                {
                    IsBusy = false;
                }
            }

            // FirstName is set only on this path; the error results leave it unset.
            return new SmartNudgeEssential
            {
                IsNavigatedFromSelmeTec = false,
                IsNavigatedToDashboard = ShowWelcombackMessage,
                IsNavigatedToSmartNudges = isNavigatedToSmartNudges,
                SmartNudgeData = smartNudgesData,
                IsEmptySmartNudgeList = isEmptyList,
                FirstName = firstName
            };
        }
        catch (CustomHttpRequestException ex)
        {
            IsBusy = false;
            isEmptyList = true;
            var smartNudgeEssential = new SmartNudgeEssential
            {
                IsNavigatedFromSelmeTec = false,
                IsNavigatedToDashboard = ShowWelcombackMessage,
                IsNavigatedToSmartNudges = isNavigatedToSmartNudges,
                SmartNudgeData = smartNudgesData,
                IsEmptySmartNudgeList = isEmptyList
            };
            if (await HandleTokenRequiredException(ex))
            {
                return null;
            }
            Logger.LogException(ex);
            return smartNudgeEssential;

        }
        catch (Exception ex)
        {
            IsBusy = false;
            isEmptyList = true;
            var smartNudgeEssential = new SmartNudgeEssential
            {
                IsNavigatedFromSelmeTec = false,
                IsNavigatedToDashboard = ShowWelcombackMessage,
                IsNavigatedToSmartNudges = isNavigatedToSmartNudges,
                SmartNudgeData = smartNudgesData,
                IsEmptySmartNudgeList = isEmptyList
            };
            if (await HandleTokenRequiredException(ex))
            {
                return null;
            }
            Logger.LogException(ex);
            return smartNudgeEssential;

        }
    }
    /// <summary>
    /// Fetches new cache settings only when none are stored or the stored version differs from
    /// latestVersion, for example stored "3" against latest "4". The old rows are cleared only
    /// after a non-empty JSON string exists, so a failed fetch keeps the previous config.
    /// </summary>
    public async Task InitLatestCacheConfig(string countryCode, string latestVersion)
    {
        try
        {
            var cachedData = await SqLiteService.GetCacheConfig();
            if (cachedData == null || cachedData.ConfigVersion != latestVersion)
            {
                var cacheConfig = await AppConfigService.GetCacheConfigurations(countryCode);
                if (cacheConfig != null)
                {
                    var jsonData = JsonConvert.SerializeObject(cacheConfig);
                    if (!string.IsNullOrEmpty(jsonData))
                    {
                        await SqLiteService.ClearAllCacheConfigDetails();
                        await SqLiteService.SaveCacheConfigAsync(new CacheConfigSqlData
                        {
                            Data = jsonData,
                            ConfigVersion = string.IsNullOrEmpty(latestVersion) ? string.Empty : latestVersion
                        });
                    }
                }
            }
        }
        catch (Exception ex)
        {
            Logger.LogException(ex);
        }
    }

    /// <summary>
    /// A missing flag reads as not connected. The flag is set to true before the connect attempt,
    /// so the re-read after 100 ms shows whether the attempt failed.
    /// </summary>
    public async Task<bool> ConnectSignalR()
    {
        // ConnectSignalR never tries to connect when the backgroundProcessing module is blocked,
        // and then returns the stored flag unchanged.
        bool isConnected = bool.Parse(await SecureStorageService.GetAsync("IsSignalRConnected") ?? bool.FalseString);
        bool isFeatureDisabled = AppConfigService.IsModuleBlocked(AppConfigService.AppConfigModel, "backgroundProcessing");
        try
        {
            if (!isConnected && !isFeatureDisabled)
            {
                await HandleSignalRService();
                await Task.Delay(100);
                isConnected = bool.Parse(await SecureStorageService.GetAsync("IsSignalRConnected"));
            }
            return isConnected;
        }
        catch (Exception ex)
        {
            Logger.Log(ex);
            return false;
        }
    }

    /// <summary>
    /// The flag is cleared before the disconnect call. A missing flag makes bool.Parse throw, which
    /// the catch logs, so no disconnect is attempted.
    /// </summary>
    protected async Task DisconnectSignalR()
    {
        try
        {
            if (bool.Parse(await SecureStorageService.GetAsync("IsSignalRConnected")))
            {
                await SecureStorageService.SetAsync("IsSignalRConnected", false.ToString());
                await SignalRConnectionService.DisconnectAsync();
                Analytics.LogAnalytics("signalr_disconnected", null);
            }
        }
        catch (Exception ex)
        {
            Logger.Log(ex);
        }
    }

    /// <summary>
    /// The flag is set to true before connecting and reset to false if the connect throws, so
    /// storage reflects the last attempt.
    /// </summary>
    private async Task HandleSignalRService()
    {
        try
        {
            await SecureStorageService.SetAsync("IsSignalRConnected", true.ToString());
            await SignalRConnectionService.ConnectAsync();
            Analytics.LogAnalytics("signalr_connected", null);
        }
        catch (Exception ex)
        {
            await SecureStorageService.SetAsync("IsSignalRConnected", false.ToString());
            Logger.Log(ex);
            await Task.Delay(500);
            // After a failure, a toast appears only on the expense-add, create-timesheet and
            // timesheet-details screens, after a 500 ms pause; other screens only log the failure.
            if (this is ExpenseAddViewModel)
            {
                var _dialogViewParameterModel = new DialogViewParameterModel(null, TypeButton.FullFilledButton, null, LocalizationService.GetLocalizedString("ExpenseFailureMessage"), "");
                await NavigationService.ShowPopupAsync<ToastPopupViewModel>((viewModel) =>
                       viewModel.Prepare(_dialogViewParameterModel), new PopupClear { ReturnData = ReturnButton.Confirm });
                return;
            }
            else if (this is CreateTimesheetViewModel || this is TimesheetDetailsViewModel)
            {
                var _dialogViewParameterModel = new DialogViewParameterModel(null, TypeButton.FullFilledButton, null, LocalizationService.GetLocalizedString("TimesheetCopyFailureMessage"), "");
                await NavigationService.ShowPopupAsync<ToastPopupViewModel>((viewModel) =>
                       viewModel.Prepare(_dialogViewParameterModel), new PopupClear { ReturnData = ReturnButton.Confirm });
                return;
            }

        }
    }
    /// <summary>
    /// Returns the text unchanged.
    /// </summary>
    public string GetHtmlString(string text)
    {
        return text;
    }
    #region  Smart Nudges Related Methods

    #region Get Extension From Image URL
    /// <summary>
    /// Only the path part of the URL is used, so the query string is ignored. For a URL whose path
    /// ends in /img/photo.png, the result is ".png". A relative or malformed URL makes the Uri
    /// constructor throw UriFormatException.
    /// </summary>
    public static string GetImageExtensionFromUrl(string url)
    {
        Uri uri = new Uri(url);
        return Path.GetExtension(Path.GetFileName(uri.LocalPath));
    }
    #endregion

    #region Get Image Name From URL

    /// <summary>
    /// Only the path part of the URL is used. For a path ending in /img/photo.png, the result is
    /// "photo".
    /// </summary>
    public static string GetImageNameFromUrl(string url)
    {
        Uri uri = new Uri(url);
        return Path.GetFileNameWithoutExtension(uri.LocalPath);
    }
    #endregion

    #region Append Image Name To URL

    /// <summary>
    /// The Uri only validates the input. The cut is made on the raw string after its last '/', so
    /// for a path ending in /img/photo.png and the new name "banner.jpg", the result ends in
    /// /img/banner.jpg, and a query without a slash is dropped.
    /// </summary>
    public static string AppendImageNameToUrl(string url, string newImageName)
    {
        Uri uri = new Uri(url);
        string baseUrl = url.Substring(0, url.LastIndexOf('/') + 1);
        return baseUrl + newImageName;
    }
    #endregion
    #endregion
}
