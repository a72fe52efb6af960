/*
 * Drives the home screen after sign-in by loading the user context, profile, holidays, menu tiles,
 * local SQLite data, notification counts and background-job status, then deriving the view flags
 * the page binds to. Initialize runs these steps in order. GetUserContext fills _countryIso and
 * emailaddress, and the later steps read both. LoadProfileData feeds LoadAppModuleList and
 * DisplaySpecificView, which turn the profile's user type and onboarding status into visibility
 * and colour properties. Notification counts are recomputed from SQLite whenever the messenger
 * delivers a string, after the backend sync, and when certain pages return through
 * ApplyQueryAttributes. Commands map menu tiles to navigation targets.
 */
using AsyncAwaitBestPractices;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Messaging;
using CalreTix.BusinessLogic;
using static CalreTix.BusinessLogic.Constants;
using CalreTix.BusinessLogic.Exceptions;
using CalreTix.BusinessLogic.Models.AzureB2C;
using CalreTix.BusinessLogic.Models.Configuration;
using CalreTix.BusinessLogic.Models.Holidays;
using CalreTix.BusinessLogic.Models.Notifications;
using CalreTix.BusinessLogic.Models.Profile;
using CalreTix.BusinessLogic.Services.Interfaces;
using CalreTix.Core.Enums;
using CalreTix.Core.Models;
using CalreTix.Core.Models.Bindable;
using CalreTix.Core.Models.Parameters;
using CalreTix.Core.Resources;
using CalreTix.Core.Services;
using CalreTix.Core.Services.Interfaces;
using CalreTix.Core.ViewModels.AssociateInfo;
using CalreTix.Core.ViewModels.Base;
using CalreTix.Core.ViewModels.Expenses;
using CalreTix.Core.ViewModels.Holidays;
using CalreTix.Core.ViewModels.Notifications;
using CalreTix.Core.ViewModels.PayRoll;
using CalreTix.Core.ViewModels.Payslips;
using CalreTix.Core.ViewModels.Profile;
using CalreTix.Core.ViewModels.Salaryslips;
using CalreTix.Core.ViewModels.SearchJobManagement;
using CalreTix.Core.ViewModels.Timesheets;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using Microsoft.Maui.Storage;
using AppPreferences = Microsoft.Maui.Storage.Preferences;

namespace CalreTix.Core.ViewModels;

public partial class DashboardViewModel : BaseViewModel
{
    /// <summary>
    /// Injected services are stored once in the constructor and never reassigned; _config,
    /// _pinCodeService, _appLinkService, _signalRConnection and _dms are kept but not read in this
    /// class.
    /// </summary>
    private readonly IColors _colors;
    private readonly IUserProfileService _userProfileService;
    private readonly IAuthenticationService _authenticationService;
    private readonly IPinCodeService _pinCodeService;
    private readonly IAppConfigService _appConfigService;
    private readonly ISqLiteService _sqLiteService;
    private readonly ISecureStorage _secureStorageService;
    private readonly IAnalyticsService _analyticsService;
    private readonly IAppLinkService _appLinkService;
    private readonly IDataBaseService _dataBaseService;
    private readonly IConfigurationService _config;
    private readonly IAzurePushService _azurePushService;
    private readonly IPayslipService _payslipService;
    private readonly ISignalRConnection _signalRConnection;
    private readonly IDocumentService _dms;

    public Action<string> SignupWebviewUrl;

    /// <summary>
    /// Country code of the selected app country, set by GetUserContext; the code reads it for the
    /// ES, NL and IT special cases, the SQLite seeding, search and document navigation, and the
    /// branch URL language.
    /// </summary>
    private string _countryIso;
    private ProfileModel _profile;
    private HolidayModel _holidayModel;
    private string _nationalId;
    private string _firstName;

    private bool _nationalIdAvailable;
    private bool _nationalIdNotAvailableNotSubmitted;
    private bool _nationalIdNotAvailableAndSubmitted;
    private bool _showCandidateView;
    private bool _showUnregisteredView;
    private bool _showInactiveView;
    private bool _showAssociateView;
    private bool _isWebviewVisible;
    private bool _isServiceFailed;
    private bool _showDocumentView;
    private bool _singleLineDesc;
    private bool _showExpenseView;
    private bool _isonboardingVisible;
    private bool _isPayrollVisible;
    private bool _onboardingEnabled;
    private Color _documentManagementButtonColor;
    private int _notificationCount;
    private bool _isDashboardLogoutButtonTapped;
    private bool _showBackgroundProcessButton;
    private bool _showBackgroundProcessFailedButton;
    private Command _navigateToSalaryslipsCommand;
    private Command _navigateToHolidaysCommand;
    private Command _navigateToNotificationCommand;
    private Command _navigateToPendingActionsCommand;
    /// <summary>
    /// Starts as an empty list rather than null, so bindings see no tiles until LoadAppModuleList
    /// replaces it.
    /// </summary>
    private List<AppModuleMenuItem> _appModuleList = new();
    /// <summary>
    /// Lower-cased e-mail of the signed-in user; every unread-notification count filters stored
    /// rows by this value, so rows saved under another address are never counted.
    /// </summary>
    private string emailaddress = string.Empty;
    /// <summary>
    /// Set by GetHolidayDetails and passed to GetMenuItems, so it must be settled before
    /// LoadAppModuleList runs; it keeps its previous value when the holidays module is blocked.
    /// </summary>
    private bool IsHolidayTabVisible;

    /// <summary>
    /// The toolkit source generator turns this field into the IsNotification property; the
    /// constructor sets it to true unless the Notification module is blocked in the app config.
    /// </summary>
    [ObservableProperty]
    private bool _isNotification;
    private Command _navigateToContractsCommand;
    private Command _dashboardLogoutCommand;
    private Command _navigateToPayslipsCommand;
    private Command _navigateToOnboardingCommand;
    private Command _navigateToPayrollCommand;
    private Command _navigateToSearchCommand;
    private Command _navigateToSavedJobsCommand;
    private Command _navigateToExpensesCommand;
    private Command _closeWebviewCommand;
    private Command _navigateToDocumentCommand;
    private Command _navigateToAssociateInfoCommand;
    private Command _navigateToReferralsCommand;
    private Command _navigateToBranchCommand;
    private Command<AppModuleMenuItem> _selectedFeatureCommand;

    /// <summary>
    /// All dependencies come from the DI container; colors and serviceProvider are also handed to
    /// BaseViewModel.
    /// </summary>
    public DashboardViewModel(
        IColors colors,
        IUserProfileService userProfileService,
        IAuthenticationService authenticationService,
        IPinCodeService pinCodeService,
        IAppConfigService appConfigService,
        ISqLiteService sqLiteService,
        ISecureStorage secureStorageService,
        IAnalyticsService analyticsService,
        IAppLinkService appLinkService,
        IDataBaseService dataBaseService,
        IConfigurationService configuration,
        IAzurePushService azurePushService,
        IServiceProvider serviceProvider,
        IPayslipService payslipService,
        ISignalRConnection signalRConnection,
        IDocumentService documentService)
        : base(colors, serviceProvider)
    {
        _colors = colors;
        _authenticationService = authenticationService;
        _userProfileService = userProfileService;
        _pinCodeService = pinCodeService;
        _appConfigService = appConfigService;
        _sqLiteService = sqLiteService;
        _secureStorageService = secureStorageService;
        _analyticsService = analyticsService;
        _appLinkService = appLinkService;
        _dataBaseService = dataBaseService;
        _config = configuration;
        _azurePushService = azurePushService;
        _payslipService = payslipService;
        _signalRConnection = signalRConnection;
        _dms = documentService;

        // Reads AppConfigModel at construction time, so a config change made later does not update
        // IsNotification until a new instance is created.
        IsNotification = !_appConfigService.IsModuleBlocked(_appConfigService.AppConfigModel, "Notification");

        // Clearing any earlier registration first keeps Register from throwing if this recipient
        // is already registered for string messages.
        WeakReferenceMessenger.Default.Unregister<string>(this);
        // Every string sent on the default messenger reaches NotifyNotificationReceived whatever
        // its content, including the "New-NotificationSaved-Android" message this class sends
        // itself after saving a notification.
        WeakReferenceMessenger.Default.Register<string>(this, NotifyNotificationReceived);
    }

    /// <summary>
    /// Messenger handlers are synchronous, so the count refresh is started without awaiting, and
    /// any exception it throws is only logged.
    /// </summary>
    private void NotifyNotificationReceived(object recipient, string message)
    {
        NotificationTask().SafeFireAndForget(ex => Logger.LogException(ex));
    }

    /// <summary>
    /// Recounts unread notifications for the current user from SQLite; when the table is null or
    /// empty the existing NotificationCount is left as it is rather than reset to zero.
    /// </summary>
    private async Task NotificationTask()
    {
        try
        {
            List<NotificationSqlData> notificationFromDb = await _sqLiteService.GetNotificationDataFromDb();
            if (notificationFromDb?.Count > 0)
            {
                // For example, five stored rows, of which two are unread and belong to
                // emailaddress and one is unread for another address, give a count of 2.
                NotificationCount = notificationFromDb.Where(x => x.IsNotificationRead == false && x.EmailId == emailaddress).ToList().Count;
            }
        }
        catch (Exception ex)
        {
            Logger.Log(ex);
        }
    }

    /// <summary>
    /// Setting Profile also notifies every property derived from it, so bindings for the view flags
    /// and contact details re-read their values.
    /// </summary>
    public ProfileModel Profile
    {
        get => _profile;
        private set
        {
            SetProperty(ref _profile, value);
            RaisePropertyChanged(nameof(ShowUnregisteredView));
            RaisePropertyChanged(nameof(ShowAssociateView));
            RaisePropertyChanged(nameof(ShowCandidateView));
            RaisePropertyChanged(nameof(ShowInactiveView));
            RaisePropertyChanged(nameof(NationalIdAvailable));
            RaisePropertyChanged(nameof(IsContactDetailsNotVisible));
        }
    }

    public HolidayModel HolidayModel
    {
        get => _holidayModel;
        private set => SetProperty(ref _holidayModel, value);
    }

    public string NationalId
    {
        get => _nationalId;
        set => SetProperty(ref _nationalId, value);
    }

    public string FirstName
    {
        get => _firstName;
        private set => SetProperty(ref _firstName, value);
    }

    public string Wish => WishCalculate();

    /// <summary>
    /// Reading this getter re-derives both this flag and NationalIdNotAvailableNotSubmitted from
    /// whether Profile is null, so the returned value always matches the current Profile.
    /// </summary>
    public bool NationalIdAvailable
    {
        get
        {
            NationalIdAvailable = Profile != null;
            NationalIdNotAvailableNotSubmitted = Profile == null;
            return _nationalIdAvailable;
        }
        private set
        {
            SetProperty(ref _nationalIdAvailable, value);
        }
    }

    /// <summary>
    /// Set to true when the profile service reports PROFILE_ID_NOT_LINKED, and cleared by
    /// DisplaySpecificView once a profile exists.
    /// </summary>
    public bool NationalIdNotAvailableNotSubmitted
    {
        get => _nationalIdNotAvailableNotSubmitted;
        private set
        {
            SetProperty(ref _nationalIdNotAvailableNotSubmitted, value);
            // The extra notification follows SetProperty, so bindings are told of a change even
            // when the new value equals the old one; the view-flag setters below use the same
            // pattern.
            RaisePropertyChanged(nameof(NationalIdNotAvailableNotSubmitted));
        }
    }

    public bool NationalIdNotAvailableAndSubmitted
    {
        get => _nationalIdNotAvailableAndSubmitted;
        private set
        {
            SetProperty(ref _nationalIdNotAvailableAndSubmitted, value);
            RaisePropertyChanged(nameof(NationalIdNotAvailableAndSubmitted));
        }
    }

    public bool ShowCandidateView
    {
        get => _showCandidateView;
        private set
        {
            SetProperty(ref _showCandidateView, value);
            RaisePropertyChanged(nameof(ShowCandidateView));
        }
    }

    public bool ShowUnregisteredView
    {
        get => _showUnregisteredView;
        private set
        {
            SetProperty(ref _showUnregisteredView, value);
            RaisePropertyChanged(nameof(ShowUnregisteredView));
        }
    }

    public bool ShowInactiveView
    {
        get => _showInactiveView;
        private set
        {
            SetProperty(ref _showInactiveView, value);
            RaisePropertyChanged(nameof(ShowInactiveView));
        }
    }

    public bool ShowAssociateView
    {
        get => _showAssociateView;
        private set
        {
            SetProperty(ref _showAssociateView, value);
            RaisePropertyChanged(nameof(ShowAssociateView));
        }
    }

    /// <summary>
    /// Timesheet and payslip tiles are enabled for active and inactive associates, but not for
    /// candidates or unregistered users.
    /// </summary>
    public bool EnableTimesheetPayslipButtons => ShowAssociateView || ShowInactiveView;

    /// <summary>
    /// Job search buttons are enabled only for active associates.
    /// </summary>
    public bool EnableSearchJobButtons => ShowAssociateView;

    public bool IsWebviewVisible
    {
        get => _isWebviewVisible;
        set => SetProperty(ref _isWebviewVisible, value);
    }

    public bool IsServiceFailed
    {
        get => _isServiceFailed;
        set => SetProperty(ref _isServiceFailed, value);
    }

    public bool ShowDocumentView
    {
        get => _showDocumentView;
        set => SetProperty(ref _showDocumentView, value);
    }

    public bool SingleLineDesc
    {
        get => _singleLineDesc;
        set => SetProperty(ref _singleLineDesc, value);
    }

    public bool ShowExpenseView
    {
        get => _showExpenseView;
        set => SetProperty(ref _showExpenseView, value);
    }

    public bool IsOnboardingVisible
    {
        get => _isonboardingVisible;

        private set
        {
            SetProperty(ref _isonboardingVisible, value);
            RaisePropertyChanged(nameof(IsOnboardingVisible));
        }
    }

    public bool IsOnPayrollVisible
    {
        get => _isPayrollVisible;

        private set
        {
            SetProperty(ref _isPayrollVisible, value);
            RaisePropertyChanged(nameof(IsOnPayrollVisible));
        }
    }

    public bool OnboardingEnabled
    {
        get => _onboardingEnabled;

        private set
        {
            SetProperty(ref _onboardingEnabled, value);
            RaisePropertyChanged(nameof(OnboardingEnabled));
        }
    }

    public List<AppModuleMenuItem> AppModuleList
    {
        get => _appModuleList;
        set => SetProperty(ref _appModuleList, value);
    }

    /// <summary>
    /// Joins the four localized paragraph strings with single spaces into one description; each is
    /// looked up again on every read, so a language change shows up after a property-change
    /// notification.
    /// </summary>
    public string YourManpowerDescription => $"{LocalizationService.GetLocalizedString("DashboardLongText1")} {LocalizationService.GetLocalizedString("DashboardLongText2")} {LocalizationService.GetLocalizedString("DashboardLongText3")} {LocalizationService.GetLocalizedString("DashboardLongText4")}";

    public string YourManpower => LocalizationService.GetLocalizedString("YourManpower");

    public string DashboardLongText1 => LocalizationService.GetLocalizedString("DashboardLongText1");

    public string DashboardLongText2 => LocalizationService.GetLocalizedString("DashboardLongText2");

    public string DashboardLongText3 => LocalizationService.GetLocalizedString("DashboardLongText3");

    public string DashboardLongText4 => LocalizationService.GetLocalizedString("DashboardLongText4");

    /// <summary>
    /// The button colour properties follow EnableTimesheetPayslipButtons, and DisplaySpecificView
    /// raises change notifications for them after the user-type flags are set.
    /// </summary>
    public Color ButtonColor => EnableTimesheetPayslipButtons == false ? _colors.WhiteDisabled : _colors.White;

    public Color ButtonWhiteColor => _colors.White;

    public Color TimesheetButtonColor => EnableTimesheetPayslipButtons == false ? _colors.PrimaryBlueDisabled : _colors.PrimaryBlue;

    public Color PayslipButtonColor => EnableTimesheetPayslipButtons == false ? _colors.PrimaryOrangeDisabled : _colors.PrimaryOrange;

    public Color SearchjobsButtonColor => _colors.PrimaryGreen;

    public Color DocumentManagementButtonColor
    {
        get => _documentManagementButtonColor;
        set => SetProperty(ref _documentManagementButtonColor, value);
    }

    public int NotificationCount
    {
        get => _notificationCount;
        set => SetProperty(ref _notificationCount, value);
    }

    public bool IsDashboardLogoutButtonTapped
    {
        get => _isDashboardLogoutButtonTapped;
        set => SetProperty(ref _isDashboardLogoutButtonTapped, value);
    }

    public bool ShowBackgroundProcessButton
    {
        get => _showBackgroundProcessButton;
        set => SetProperty(ref _showBackgroundProcessButton, value);
    }

    public bool ShowBackgroundProcessFailedButton
    {
        get => _showBackgroundProcessFailedButton;
        set => SetProperty(ref _showBackgroundProcessFailedButton, value);
    }

    /// <summary>
    /// Marks Home as the active module and footer tab each time the page appears; data loading
    /// happens in Initialize and ReloadAsync, not here.
    /// </summary>
    public override void ViewAppearing()
    {
        base.ViewAppearing();
        ModuleName = "Home";
        SelectedFooterTab = MivarexFooter.Home;
        Logger.Log("Dashboard:ViewAppearing:- ModuleName" + ModuleName, "ViewAppearing", null);
    }

    /// <summary>
    /// A reload repeats the full Initialize sequence, including the user context, profile and
    /// SQLite seeding.
    /// </summary>
    protected override async Task ReloadAsync() => await Initialize();

    /// <summary>
    /// The order matters. GetUserContext sets _countryIso and emailaddress, which the profile load,
    /// the SQLite seeding, the notification fetch and the web URLs all read. A step that throws
    /// skips the rest; the failure is logged and IsBusy is cleared.
    /// </summary>
    public override async Task Initialize()
    {
        try
        {
            IsBusy = true;
            // The footer is hidden while the dashboard loads; this method does not turn it back
            // on.
            IsFooterVisible = false;

            // The base initialization runs before any dashboard data is requested.
            await base.Initialize();

            // Load data
            await GetUserContext();

            // The string is passed through to GetUserProfileAsync as its cache argument; the
            // payroll and onboarding return paths pass "Reload" instead.
            await LoadProfileData("Retain");

            // Seeding depends on _countryIso from GetUserContext; if the country is still empty,
            // seeding is skipped and only the backend notification sync is started.
            await LoadSqlData();

            // Sets the pending and failed background-job buttons from the stored job list.
            await LoadBackgroundDetails();

            // Resolves LanguageCode once and builds BranchUrl from the config template.
            await InitializeWebUrls();

            // Reset password flag
            await _secureStorageService.SetAsync("NewPasswordUpdated", "false");

            // Update dashboard data labels
            await RaisePropertyChanged(nameof(YourManpower));
            await RaisePropertyChanged(nameof(DashboardLongText1));
            await RaisePropertyChanged(nameof(DashboardLongText2));
            await RaisePropertyChanged(nameof(DashboardLongText3));
            await RaisePropertyChanged(nameof(DashboardLongText4));

            // Runs after LoadBackgroundDetails and reads the same background-process table; when
            // stored jobs exist and none is pending, the SignalR connection is dropped.
            await ConnectAndDisconnectSignalR();
            IsBusy = false;
        }
        catch (Exception ex)
        {
            Logger.LogException(ex);
            IsBusy = false;
        }
    }

    /// <summary>
    /// Chooses which background-job button to show from the stored process rows, with Pending
    /// taking precedence over Failed. Example: a list holding one Failed read row and one Failed
    /// unread row, with no Pending row, shows the failed button only. When the list is null or
    /// empty, or the SQLite service is missing, both flags keep their previous values.
    /// </summary>
    public async Task LoadBackgroundDetails()
    {
        try
        {
            // When the FetchUnprocessedEvent feature is blocked, both buttons are hidden whatever
            // is stored.
            if (!_appConfigService.IsFeatureBlocked(_appConfigService.AppConfigModel, "backgroundProcessing", "FetchUnprocessedEvent"))
            {
                if (_sqLiteService != null)
                {
                    List<BackgroundProcessDetails> backgroundProcessData = await _sqLiteService.GetBackgroundProcessDetailsList();

                    if (backgroundProcessData != null && backgroundProcessData.Count > 0)
                    {
                        // One pending job is enough to show the in-progress button and hide the
                        // failed one.
                        bool isPendingStatusExists = backgroundProcessData.Exists(x => x.Status == "Pending");
                        if (isPendingStatusExists)
                        {
                            ShowBackgroundProcessFailedButton = false;
                            ShowBackgroundProcessButton = true;
                            return;
                        }
                        else
                        {
                            // Only reached when nothing is pending, so the failed button depends
                            // only on whether some failed row is still unread.
                            bool isFailedStatusExists = backgroundProcessData.Exists(x => x.Status == "Failed");
                            if (isFailedStatusExists)
                            {
                                bool isPending = backgroundProcessData.Exists(x => x.Status == "Pending");
                                if (!isPending)
                                {
                                    // A failed row whose IsRead is false means the user has not
                                    // yet opened that failure, so the failed button stays visible
                                    // until every failed row is marked read.
                                    bool isUnreadStatusExists = backgroundProcessData.Where(x => x.Status == "Failed").ToList().Exists(x => x.IsRead == false);
                                    if (isUnreadStatusExists)
                                    {
                                        ShowBackgroundProcessFailedButton = true;
                                        ShowBackgroundProcessButton = false;
                                        return;
                                    }
                                    else
                                    {
                                        // Every failure has already been read, so neither button
                                        // is shown.
                                        ShowBackgroundProcessFailedButton = false;
                                        ShowBackgroundProcessButton = false;
                                        return;
                                    }
                                }
                            }
                            else
                            {
                                // Rows exist but none is Pending or Failed, so both buttons are
                                // hidden.
                                ShowBackgroundProcessButton = false;
                                ShowBackgroundProcessFailedButton = false;
                                return;
                            }
                        }
                    }
                }
            }
            else
            {
                // The feature is blocked in the app config, so both buttons are forced off.
                ShowBackgroundProcessButton = false;
                ShowBackgroundProcessFailedButton = false;
            }
        }
        catch (Exception ex)
        {
            Logger.LogException(ex);
        }
    }

    /// <summary>
    /// Seeds or refreshes the local SQLite data for the current country and device language, then
    /// starts the backend notification sync in the background.
    /// </summary>
    private async Task LoadSqlData()
    {
        try
        {
            // Skipped when no country is known, or when the SQLite service reports that another
            // view model has already saved the data.
            if (!string.IsNullOrEmpty(_countryIso) && !_sqLiteService.DataSavedFromDoneViewmodel)
            {
                string lanMode = await EssentialLocalService.GetDeviceLanguage();
                // The first run on a device inserts the full data set; later runs only refresh the
                // static data, passing false as the second argument.
                bool getSavedValue = await _sqLiteService.CheckDataAlredayInserted();
                if (getSavedValue == false)
                {
                    // Save data to SqLite Db
                    _sqLiteService.SaveDataToSqlLiteDbFromDashboardView(_countryIso, AppVersion, lanMode);
                }
                else
                {
                    // Update the release banner data
                    _sqLiteService.SaveStaticDataToDb(_countryIso, false, lanMode);
                }
            }

            // The sync is not awaited, so Initialize goes on while notifications download; its
            // exceptions are only logged.
            NotificationCountUpdateByBackend().SafeFireAndForget(ex => Logger.LogException(ex));
        }
        catch (Exception ex)
        {
            Logger.Log(ex);
        }
    }

    /// <summary>
    /// Pulls the user's notifications from the push backend, stores the ones not yet in SQLite,
    /// then recounts the unread ones for emailaddress.
    /// </summary>
    private async Task NotificationCountUpdateByBackend()
    {
        try
        {
            // The push registration id comes from app preferences, and an empty string is sent
            // when none has been stored.
            var deviceId = AppPreferences.Get("RegistrationId", string.Empty);

            NotificationMessageList notifications = await _azurePushService.Notificaitons(emailaddress, deviceId);

            await DataBaseUpdateFromServer(notifications, emailaddress);
            List<NotificationSqlData> notificationFromDb = await _sqLiteService.GetNotificationDataFromDb();
            // The count is only updated when the table has rows; an empty table leaves
            // NotificationCount unchanged.
            if (notificationFromDb?.Count > 0)
            {
                NotificationCount = notificationFromDb.Where(x => x.IsNotificationRead == false && x.EmailId == emailaddress).ToList().Count;
            }
        }
        catch (Exception ex)
        {
            Logger.LogException(ex);
        }
    }

    /// <summary>
    /// Closes the SignalR connection when stored background jobs exist and none is pending; an
    /// empty or null list leaves the connection as it is. Exceptions are discarded without logging.
    /// </summary>
    private async Task ConnectAndDisconnectSignalR()
    {
        try
        {
            List<BackgroundProcessDetails> BackgroundProcessNotificationData = await _sqLiteService.GetBackgroundProcessDetailsList();
            if (BackgroundProcessNotificationData?.Count > 0)
            {
                bool isPendingStatusExists = BackgroundProcessNotificationData.Exists(x => x.Status == "Pending");
                if (isPendingStatusExists == false)
                {
                    await DisconnectSignalR();
                }
            }
        }
        catch
        { }
    }

    /// <summary>
    /// Copies server notifications into SQLite as unread rows stamped with emailId, skipping any
    /// whose NotificationId already matches a stored UniqueId.
    /// </summary>
    private async Task DataBaseUpdateFromServer(NotificationMessageList notificationMessageList, string emailId)
    {
        // A null response, a null message list or an empty message list stores nothing.
        if (notificationMessageList != null && notificationMessageList.NotificationMessages != null && notificationMessageList.NotificationMessages.Count > 0)
        {
            // Existing rows are read once before the loop, so duplicate checks compare against the
            // table as it was before this batch.
            List<NotificationSqlData> currentNotificationList = await _sqLiteService.GetNotificationDataFromDb();

            foreach (GetNotificationMessage row in notificationMessageList.NotificationMessages)
            {
                // CreatedDate must have exactly three or two fractional-second digits; rows in any
                // other format are skipped. AssumeUniversal without AdjustToUniversal makes the
                // parsed value local time, and it is re-formatted with three fraction digits, so a
                // fraction of .12 is stored as .120.
                if (DateTime.TryParseExact(row.CreatedDate, new string[] { "yyyy-MM-ddTHH:mm:ss.fff", "yyyy-MM-ddTHH:mm:ss.ff" }, System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.AssumeUniversal, out DateTime parsedDate))
                {
                    NotificationSqlData data = new()
                    {
                        IsNotificationRead = bool.Parse("false"),
                        NotificationDateTime = parsedDate.ToString("yyyy-MM-ddTHH:mm:ss.fff", System.Globalization.CultureInfo.InvariantCulture),
                        Title = row.Title,
                        Body = row.Body,
                        Refid = row.RefId,
                        CountryCode = row.CountryCode,
                        ActionId = row.FeatureId,
                        ActionType = row.Feature,
                        UniqueId = row.NotificationId,
                        EmailId = emailId
                    };

                    // Duplicates are matched on the server NotificationId stored as UniqueId, not
                    // on title or date.
                    NotificationSqlData currentData = currentNotificationList?.Find(x => x.UniqueId.Equals(row.NotificationId));

                    // verify duplication data
                    if (currentData == null)
                    {
                        await _sqLiteService.SaveNotificationDataToSqlLiteDb(data);
                        // Because this instance is registered for string messages, each saved row
                        // also triggers NotifyNotificationReceived and a recount.
                        WeakReferenceMessenger.Default.Send("New-NotificationSaved-Android");
                    }
                }
            }
        }
    }

    /// <summary>
    /// Fills _countryIso and emailaddress, which later steps of Initialize rely on. A null user
    /// context returns early and leaves both fields at their earlier values.
    /// </summary>
    private async Task GetUserContext()
    {
        try
        {
            // Get the user country
            AzureB2CUserContext userContext = await _authenticationService.GetUserContextAsync();

            if (userContext is null)
            {
                return;
            }

            // The selected country is loaded from SQLite only when the base view model does not
            // already hold one.
            if (SelectedAppCountryData is null)
            {
                SelectedAppCountryData = await _sqLiteService.GetCountryDataFromDb();
            }

            _countryIso = SelectedAppCountryData?.CountryCode;
            // Lower-casing keeps the address consistent with the rows DataBaseUpdateFromServer
            // stores and the filters that count them; a null e-mail becomes an empty string.
            emailaddress = userContext.Email?.ToLower() ?? string.Empty;

            // The analytics region is only set when a country code is known.
            if (!string.IsNullOrEmpty(_countryIso))
            {
                // Set user country for analytics
                _analyticsService.UserRegion = _countryIso;
            }
        }
        catch (Exception ex)
        {
            // The error is shown as an alert and not rethrown, so Initialize continues with
            // whatever country and e-mail were set before.
            await ShowAlert(LocalizationService.GetLocalizedString("AlertError"), LocalizationService.GetLocalizedString("AlertErrorDescription"), ex);
        }
    }

    public string OnboardingImage { get; set; }

    public string OnboardingHeadarMessage { get; set; }

    public string OnboardingMessage { get; set; }

    public string BranchUrl { get; set; }

    public string LanguageCode { get; set; }

    /// <summary>
    /// The loaded profile goes through the Profile setter, which also notifies every property
    /// derived from it.
    /// </summary>
    private async Task GetProfile(String cacheInvalid) => this.Profile = await _userProfileService.GetUserProfileAsync(cacheInvalid);

    /// <summary>
    /// Decides whether the holidays tab is offered: visible when the holiday data has IsUop set,
    /// and also when the service answers 404. Other errors leave it hidden and are only logged.
    /// </summary>
    private async Task GetHolidayDetails()
    {
        try
        {
            // The tab is hidden first, so a failed call other than 404 ends with it hidden.
            IsHolidayTabVisible = false;
            this.HolidayModel = await _payslipService.GetHolidaysAsync();

            if (this.HolidayModel != null && this.HolidayModel.IsUop)
            {
                IsHolidayTabVisible = true;
            }
        }
        catch (Exception ex)
        {
            // A NotFound response still shows the tab, while every other error keeps it hidden.
            if (ex is CustomHttpRequestException httpEx)
            {
                if (httpEx.HttpCode == System.Net.HttpStatusCode.NotFound)
                {
                    IsHolidayTabVisible = true;
                }
            }

            Logger.Log(ex);
        }
    }

    /// <summary>
    /// Loads the profile and holiday data, builds the menu, and derives the onboarding or payroll
    /// banner. IsOnboardingVisible is then set only for candidates whose onboarding is still
    /// enabled after the NL payroll override. The closing try block always runs unless token
    /// handling returns, so the view flags and a fallback menu are applied even after an error.
    /// </summary>
    private async Task LoadProfileData(string cacheInvalid)
    {
        try
        {
            // Cleared up front so only a USER_NOT_FOUND response can show the unregistered view.
            ShowUnregisteredView = false;

            // When the holidays module is open, the profile and holiday requests run in parallel,
            // and WhenAll makes both finish before IsHolidayTabVisible is read by
            // LoadAppModuleList.
            if (!HolidaysModuleBlocked)
            {
                await Task.WhenAll(GetProfile(cacheInvalid), GetHolidayDetails());
            }
            else
            {
                // With holidays blocked only the profile is fetched, and IsHolidayTabVisible keeps
                // its earlier value.
                this.Profile = await _userProfileService.GetUserProfileAsync(cacheInvalid);
            }

            // Retrieve fist name
            FirstName = this.Profile?.FirstName;

            // Load app module feature list
            await LoadAppModuleList(this.Profile.UserType);

            // A profile without onboarding status turns off both the onboarding and payroll
            // banners.
            if (this.Profile.OnboardingStatus != null)
            {
                OnboardingImage = "onboarding_i_icon";
                OnboardingMessage = LocalizationService.GetLocalizedString("OnboardingDescription");
                OnboardingHeadarMessage = LocalizationService.GetLocalizedString("OnboardingPending");

                OnboardingEnabled = this.Profile.OnboardingStatus.OnboardingEnabled;

                // Payroll is hidden first and only turned on by the NL override that follows.
                IsOnPayrollVisible = false;

                // Show Payroll tax button for given  conditions
                if (OnboardingEnabled && _countryIso == "NL" && this.Profile.OnboardingStatus.StatusId == "R20")
                {
                    // For an NL user with onboarding enabled and status R20, the payroll-tax
                    // banner replaces onboarding. Example: an NL candidate with status R20 ends
                    // with OnboardingEnabled false, IsOnPayrollVisible true and
                    // IsOnboardingVisible false, so DisplaySpecificView also hides the candidate
                    // view.
                    OnboardingEnabled = false;
                    IsOnPayrollVisible = true;

                    if (IsOnPayrollVisible)
                    {
                        OnboardingImage = "info_message";
                        OnboardingHeadarMessage = LocalizationService.GetLocalizedString("PayrollTaxPending");
                        OnboardingMessage = LocalizationService.GetLocalizedString("PayrollDescription");
                    }
                    else
                    {
                        OnboardingImage = "information_icon";
                        OnboardingMessage = LocalizationService.GetLocalizedString("OnboardingDescription");
                        OnboardingHeadarMessage = LocalizationService.GetLocalizedString("OnboardingPending");
                    }
                }

                // ES status 3 swaps in the rejection texts but leaves OnboardingEnabled as it was.
                if (_countryIso == "ES" && this.Profile.OnboardingStatus.StatusId == "3")
                {
                    OnboardingImage = "onboarding_i_icon";
                    OnboardingMessage = LocalizationService.GetLocalizedString("OnboardingRejectedMsg");
                    OnboardingHeadarMessage = LocalizationService.GetLocalizedString("OnboardingHeaderRejectedMsg");
                }

                // Only IT shows the banner description on a single line.
                SingleLineDesc = _countryIso == "IT";

                // These three are plain auto-properties with no notification of their own, so
                // bindings are told about the change explicitly.
                await RaisePropertyChanged(nameof(OnboardingImage));
                await RaisePropertyChanged(nameof(OnboardingMessage));
                await RaisePropertyChanged(nameof(OnboardingHeadarMessage));
            }
            else
            {
                OnboardingEnabled = false;
                IsOnPayrollVisible = false;
            }

            // reset OnboardingVisible
            IsOnboardingVisible = OnboardingEnabled && this.Profile.UserType == "CANDIDATE";
        }
        catch (CustomHttpRequestException httpEx)
        {
            // Reset check for service failed
            IsServiceFailed = false;
            // When the token handler deals with the error, the method returns at once, which also
            // skips DisplaySpecificView and LoadModule at the end.
            if (await HandleTokenRequiredException(httpEx))
            {
                return;
            }

            // An unlinked profile clears Profile, shows an alert and logs the user out, passing
            // false to the logout command.
            if (httpEx.Type == "PROFILE_ID_NOT_LINKED")
            {
                NationalIdNotAvailableNotSubmitted = true;
                NationalIdAvailable = false;
                this.Profile = null;
                await ShowAlert(
                    LocalizationService.GetLocalizedString("AlertError"),
                    LocalizationService.GetLocalizedString("ProfileNotLinkedErrorMessage"),
                    httpEx);
                LogoutCommand.Execute(false);
            }
            else if (httpEx.Type == "USER_NOT_FOUND")
            {
                // An unknown user gets the unregistered view, and the view flags are recomputed
                // straight away.
                ShowUnregisteredView = true;
                DisplaySpecificView();
            }
            else if (httpEx.Type == "SomethingWentWrong")
            {
                // Set check for service failed
                IsServiceFailed = true;
                await ShowAlert(
                    LocalizationService.GetLocalizedString("AlertError"),
                    LocalizationService.GetLocalizedString("AlertErrorDescription"),
                    httpEx);
            }
        }
        catch (ServiceAuthenticationException httpEx)
        {
            // Authentication failures clear the busy flag and defer to the token handler; if it
            // does not handle them, the method falls through to the final view update.
            IsBusy = false;
            if (await HandleTokenRequiredException(httpEx))
            {
                return;
            }
        }
        catch (Exception ex)
        {
            // Set check for service failed
            IsServiceFailed = true;
            // Any other failure marks the service as failed, alerts the user and is logged.
            await ShowAlert(
                LocalizationService.GetLocalizedString("AlertError"),
                LocalizationService.GetLocalizedString("AlertErrorDescription"),
                ex);

            Logger.LogException(ex);
        }

        // This runs after any catch block that did not return, so the view flags are recomputed
        // and a menu is loaded even when the profile request failed.
        try
        {
            DisplaySpecificView();
            await LoadModule();
        }
        catch (Exception ex)
        {
            Logger.LogException(ex);
        }
    }

    /// <summary>
    /// Falls back to loading the menu with an empty user type when no tiles are loaded yet, for
    /// example after the profile request failed before LoadAppModuleList ran.
    /// </summary>
    private async Task LoadModule()
    {
        if (AppModuleList == null || AppModuleList.Count <= 0)
        {
            await LoadAppModuleList(string.Empty);
        }
    }

    /// <summary>
    /// Asks the config service for the dashboard tiles that fit the app version, platform, OS, user
    /// type and holiday tab flag, then localizes each tile header in place.
    /// </summary>
    private async Task LoadAppModuleList(string userType)
    {
        var res = await _appConfigService.GetMenuItems(
                                                    AppVersion,
                                                    MobilePlatform,
                                                    _appConfigService.AppConfigModel,
                                                    "dashboard",
                                                    userType,
                                                    OsVersion,
                                                    (_countryIso != "ES" || (Profile != null && Profile.Tso)),
                                                    IsHolidayTabVisible);

        // The result replaces the whole list and may be null, which the loop below guards against.
        AppModuleList = res;

        if (AppModuleList != null)
        {
            foreach (var appModuleMenuItem in AppModuleList)
            {
                // CellHeader arrives as a localization key and is overwritten with the translated
                // text.
                appModuleMenuItem.CellHeader = LocalizationService.GetLocalizedString(appModuleMenuItem.CellHeader);

                // Menu type 20 opens the branch page in the external browser, as
                // ExecuteSelectedFeature shows, and its tile is drawn without an arrow.
                if (appModuleMenuItem.MenuType == 20)
                {
                    appModuleMenuItem.IsArrowVisible = false;
                }
            }
        }
    }

    /// <summary>
    /// Turns the profile's user type into one exclusive view flag and derives the document and
    /// expense visibility and the document button colour from it. With no profile, the three view
    /// flags stay false and the other outputs keep their earlier values.
    /// </summary>
    private void DisplaySpecificView()
    {
        // The flags are cleared first so that a change of user type never leaves two views on at
        // once.
        ShowAssociateView = false;
        ShowInactiveView = false;
        ShowCandidateView = false;

        NationalIdNotAvailableAndSubmitted = false;

        if (Profile != null)
        {
            NationalIdAvailable = true;
            NationalIdNotAvailableNotSubmitted = false;

            Analytics.LoginUser_type = Profile.UserType;

            // User types outside these three cases leave every view flag false.
            switch (Profile.UserType)
            {
                case "ASSOCIATE":
                    ShowAssociateView = true;
                    break;
                case "INACTIVE_ASSOCIATE":
                    ShowInactiveView = true;
                    break;
                case "CANDIDATE":
                    // A candidate sees the candidate view only when no onboarding or payroll
                    // banner is taking its place.
                    ShowCandidateView = IsOnboardingVisible == false && IsOnPayrollVisible == false;
                    break;
            }

            RaisePropertyChanged(nameof(EnableTimesheetPayslipButtons));
            RaisePropertyChanged(nameof(ButtonColor));
            RaisePropertyChanged(nameof(PayslipButtonColor));
            RaisePropertyChanged(nameof(TimesheetButtonColor));
            RaisePropertyChanged(nameof(IsContactDetailsNotVisible));

            // The documents tile needs the module unblocked and one of the three user views
            // active.
            ShowDocumentView = !DocumentManagementModuleBlocked && (ShowAssociateView || ShowInactiveView || ShowCandidateView);
            // Expenses are offered only to associates, active or inactive, and only when the
            // module is unblocked.
            ShowExpenseView = !ExpenseModuleBlocked && (ShowAssociateView || ShowInactiveView);

            // The document button uses the dark colour when available and the disabled blue
            // otherwise.
            DocumentManagementButtonColor = ShowDocumentView ? _colors.SecondaryDarkBlue : _colors.PrimaryBlueDisabled;
        }
    }

    /// <summary>
    /// Builds BranchUrl by putting LanguageCode into the config template's format placeholder.
    /// LanguageCode is looked up from the country list only while it is empty, so later calls reuse
    /// it.
    /// </summary>
    private async Task InitializeWebUrls()
    {
        try
        {
            // When the current country is missing from the returned list, LanguageCode stays empty
            // and the template is formatted with an empty value.
            if (string.IsNullOrEmpty(LanguageCode))
            {
                List<AppCountries> res = await _appConfigService.GetAppCountriesAsync(AppVersion, "Retain");
                if (res != null && res.Count > 0 && res.Exists(a => a.CountryCode == _countryIso))
                {
                    // The Exists check above guarantees that this lookup finds a country.
                    AppCountries appCountries = res.Where(countryData => countryData.CountryCode == _countryIso).FirstOrDefault();
                    LanguageCode = await LocalizationService.GetLanguageCodeSelectedCountry(appCountries);
                }
            }

            // string.Format throws on a null template; the exception is logged and BranchUrl keeps
            // its previous value.
            BranchUrl = string.Format(AppConfigService?.AppConfigModel?.BranchUrl, LanguageCode);
        }
        catch (Exception ex)
        {
            Logger.Log(ex);
        }
    }

    /// <summary>
    /// Commands are created on first access and then reused. Like most navigation commands here,
    /// this one does nothing until the profile service holds a loaded profile.
    /// </summary>
    public Command NavigateToSalaryslipsCommand => _navigateToSalaryslipsCommand ??= new Command(async () =>
    {
        if (_userProfileService.UserProfile != null)
        {
            // Navigate to salary slips
            OnboardingStepsParamenterModel parameterModel = new(null, 0, string.Empty, 0, _countryIso);
            // The salary slips page is given only the country code; the other onboarding-step
            // fields are left empty.
            await NavigationService.Navigate<SalarySlipViewModel, OnboardingStepsParamenterModel>(parameterModel);
        }
    });

    public Command NavigateToHolidaysCommand => _navigateToHolidaysCommand ??= new Command(async () =>
    {
        if (_userProfileService.UserProfile != null)
        {
            // Navigate to holidays
            await NavigationService.Navigate<HolidaysViewModel>();
        }
    });

    public Command NavigateToNotificationCommand => _navigateToNotificationCommand ??= new Command(async () =>
    {
        // Navigate to notification list page
        await NavigationService.Navigate<NotificationPageViewModel, bool>(true);
    });

    /// <summary>
    /// The flag tells the pending-actions page whether it was opened from the failed-jobs button.
    /// </summary>
    public Command NavigateToPendingActionsCommand => _navigateToPendingActionsCommand ??= new Command(async () =>
    {
        // Navigate to pending actions page
        await NavigationService.Navigate<BackgroundProcess.PendindActionsViewModel, bool>(ShowBackgroundProcessFailedButton);
    });

    /// <summary>
    /// These module and feature checks read the app config on every access, so they follow config
    /// changes without caching.
    /// </summary>
    private bool HolidaysModuleBlocked => AppConfigService.IsModuleBlocked(AppConfigModel, "holidays");

    private bool ExpenseModuleBlocked => AppConfigService.IsModuleBlocked(AppConfigModel, "expenses");

    private bool DocumentManagementModuleBlocked => AppConfigService.IsModuleBlocked(AppConfigModel, "documents");

    private bool ContractListFeatureBlocked => AppConfigService.IsFeatureBlocked(AppConfigModel, "timesheets", "contractList");

    private bool ContactDetailsFeatureIsBlocked => AppConfigService.IsFeatureBlocked(AppConfigModel, "dashboard", "contactDetails");

    /// <summary>
    /// Contact details are hidden for users without timesheet access and whenever the feature is
    /// blocked.
    /// </summary>
    public bool IsContactDetailsNotVisible => EnableTimesheetPayslipButtons == false || ContactDetailsFeatureIsBlocked;

    /// <summary>
    /// Opens the contract list, or goes straight to timesheets with no contract selected when the
    /// contract list feature is blocked.
    /// </summary>
    public Command NavigateToContractsCommand => _navigateToContractsCommand ??= new Command(async () =>
    {
        if (_userProfileService.UserProfile == null)
        {
            return;
        }

        if (ContractListFeatureBlocked)
        {
            await NavigationService.Navigate<TimesheetsViewModel, ContractItemBindableModel>(null);
        }
        else
        {
            await NavigationService.Navigate<ContractsViewModel>();
        }
    });

    /// <summary>
    /// Confirms logout through a yes or no popup. IsDashboardLogoutButtonTapped ignores further
    /// taps while the popup is open and for one second afterwards.
    /// </summary>
    public Command DashboardLogoutCommand => _dashboardLogoutCommand ??= new Command(async () =>
    {
        try
        {
            // A tap that arrives while the flag is still set is dropped.
            if (IsDashboardLogoutButtonTapped == false)
            {
                IsDashboardLogoutButtonTapped = true;
                string message = await GetLogoutWarningMessage();
                DialogViewParameterModel dialogViewParameterModel = new(null, TypeButton.YesOrNo, LocalizationService.GetLocalizedString("ConfirmLogout"), message, "");

                var popupResponse = await NavigationService.ShowPopupAsync<DialogViewModel>(
                    viewModel =>
                    {
                        viewModel.Prepare(dialogViewParameterModel);
                    },
                    new PopupClear() { ReturnData = ReturnButton.Cancel } // this return value is used if user clicks back
                );

                // The popup's result is cast to the button clicked; pressing back gives the Cancel
                // value set in the PopupClear argument.
                ReturnButton clickedButton = (ReturnButton)popupResponse;

                // The flag stays set for a second after the popup closes, so one more tap cannot
                // open a second dialog.
                await Task.Delay(1000);
                IsDashboardLogoutButtonTapped = false;
                if (clickedButton == ReturnButton.Yes)
                {
                    // Only an explicit Yes logs out, with false passed to the shared logout
                    // command.
                    LogoutCommand.Execute(false);
                }
            }
        }
        catch (Exception ex)
        {
            IsDashboardLogoutButtonTapped = false;
            Logger.LogException(ex);
        }
    });

    public Command NavigateToPayslipsCommand => _navigateToPayslipsCommand ??= new Command(async () =>
    {
        // Navigate to payslip list
        if (_userProfileService.UserProfile != null)
        {
            await NavigationService.Navigate<PayslipsViewModel>();
        }
    });

    public Command NavigateToOnboardingCommand => _navigateToOnboardingCommand ??= new Command(async () =>
    {
        // Navigate to onboarding module
        await NavigationService.Navigate<Onboarding.OnboardingFormViewModel, OnboardingSubmissionReturnParameterModel>();
    });

    /// <summary>
    /// Opens the payroll tax form and reloads the profile when it reports success, so the payroll
    /// banner can be replaced.
    /// </summary>
    public Command NavigateToPayrollCommand => _navigateToPayrollCommand ??= new Command(async () =>
    {
        // Navigate to payroll tax
        bool ReturnResponse = await NavigationService.Navigate<PayrollTaxAddViewModel, bool, bool>(true);
        // A true result means the form was submitted, so the profile is fetched again with
        // "Reload".
        if (ReturnResponse)
        {
            IsBusy = true;
            await LoadProfileData("Reload");
            IsBusy = false;
        }
    });

    /// <summary>
    /// Job search needs a known country and does nothing until GetUserContext has set one.
    /// </summary>
    public Command NavigateToSearchCommand => _navigateToSearchCommand ??= new Command(async () =>
    {
        // Navigate to search job
        if (!string.IsNullOrEmpty(_countryIso))
        {
            await NavigationService.Navigate<SearchJobSetViewModel, string>(_countryIso);
        }
    });

    public Command NavigateToSavedJobsCommand => _navigateToSavedJobsCommand ??= new Command(async () =>
    {
        SavedJobsParameterModel savedJobsParameterModel = new SavedJobsParameterModel(JobCommandType.FavouriteJobs);
        // Navigate to Saved Jobs
        await NavigationService.Navigate<SavedJobViewModel, SavedJobsParameterModel>(savedJobsParameterModel);
    });

    public Command NavigateToExpensesCommand => _navigateToExpensesCommand ??= new Command(async () =>
    {
        // Navigate to expenses
        if (_userProfileService.UserProfile != null)
        {
            await NavigationService.Navigate<ExpensesHomeViewModel>();
        }
    });

    public Command CloseWebviewCommand => _closeWebviewCommand ??= new Command(() =>
    {
        IsWebviewVisible = false;
    });

    /// <summary>
    /// Opens the document categories for the current country, with no profile check, unlike most
    /// other commands.
    /// </summary>
    public Command NavigateToDocumentCommand => _navigateToDocumentCommand ??= new Command(() =>
    {
        NavigationService.Navigate<DocumentManagement.DocumentCategoryViewModel, string>(_countryIso);
    });

    /// <summary>
    /// Opens the given URL in the in-app associate information page.
    /// </summary>
    public async Task OpenBrowser(string htmlUrl)
    {
        // Constructing the Uri throws for a null or malformed string before any navigation
        // happens; the associate info command catches that and shows the error view.
        _ = new Uri(htmlUrl);
        AssociateInfoMenuItem associateInfo = new AssociateInfoMenuItem()
        {
            Header = LocalizationService.GetLocalizedString("AssociateInformation"),
            NavigationUrl = htmlUrl,
            LinkType = LinkTypes.InApp,
            WebViewType = WebViewTypes.Event
        };

        await NavigationService.Navigate<AssociateInfoDetailPageViewModel, AssociateInfoMenuItem>(associateInfo);
    }

    /// <summary>
    /// Opens the configured associate URL when a profile is loaded; a missing URL does nothing, and
    /// any failure shows the error view and is logged.
    /// </summary>
    public Command NavigateToAssociateInfoCommand => _navigateToAssociateInfoCommand ??= new Command(async () =>
    {
        if (_userProfileService.UserProfile != null)
        {
            try
            {
                if (AppConfigModel.AssociateUrl == null)
                {
                    return;
                }

                await OpenBrowser(AppConfigModel.AssociateUrl);
            }
            catch (Exception ex)
            {
               ShowErrorView(ex);
               Logger.Log(ex.ToString(), "NavigateToAssociateInfoCommand");
            }
        }
    });

    public Command NavigateToReferralsCommand => _navigateToReferralsCommand ??= new Command(async () =>
    {
        if (_userProfileService.UserProfile != null)
        {
            await NavigationService.Navigate<Referrals.ReferralHomeViewViewModel>();
        }
    });

    /// <summary>
    /// The branch page opens in the system browser, and only when InitializeWebUrls has produced a
    /// non-empty URL.
    /// </summary>
    public Command NavigateToBranchCommand => _navigateToBranchCommand ??= new Command(async () =>
    {
        if (!string.IsNullOrEmpty(BranchUrl))
        {
            await Browser.OpenAsync(BranchUrl);
        }
    });

    /// <summary>
    /// Bound to the dashboard tile list; the tapped tile is passed to the dispatcher.
    /// </summary>
    public Command<AppModuleMenuItem> SelectedFeatureCommand => _selectedFeatureCommand ??= new Command<AppModuleMenuItem>((selectedFeature) =>
    {
        ExecuteSelectedFeature(selectedFeature);
    });

    /// <summary>
    /// Maps a tile's numeric MenuType to an analytics label and a navigation command; codes not
    /// listed below are ignored.
    /// </summary>
    private void ExecuteSelectedFeature(AppModuleMenuItem selectedFeature)
    {
        // The codes must match the menu types returned by GetMenuItems, including 20, whose arrow
        // LoadAppModuleList hides.
        switch (selectedFeature.MenuType)
        {
            case 1:
                LogAnalytics("Search Jobs");
                NavigateToSearchCommand.Execute(null);
                break;

            case 15:
                LogAnalytics("My Jobs");
                NavigateToSavedJobsCommand.Execute(null);
                break;

            case 3:
                LogAnalytics("Timesheets");
                NavigateToContractsCommand.Execute(null);
                break;

            case 4:
                LogAnalytics("Paylips");
                NavigateToPayslipsCommand.Execute(null);
                break;

            case 13:
                LogAnalytics("Salaryslips");
                NavigateToSalaryslipsCommand.Execute(null);
                break;

            case 23:
                LogAnalytics("Holidays");
                NavigateToHolidaysCommand.Execute(null);
                break;

            case 2:
                LogAnalytics("Expenses");
                NavigateToExpensesCommand.Execute(null);
                break;

            case 11:
                LogAnalytics("Documents");
                NavigateToDocumentCommand.Execute(null);
                break;

            case 19:
                LogAnalytics("Associate Links");
                NavigateToAssociateInfoCommand.Execute(null);
                break;

            case 16:
                LogAnalytics("Refer A Friend");
                NavigateToReferralsCommand.Execute(null);
                break;

            case 20:
                LogAnalytics("Branch Location");
                NavigateToBranchCommand.Execute(null);
                break;
        }
    }

    /// <summary>
    /// Sends one homescreen_button_click event whose button_text label holds the tile name passed
    /// in.
    /// </summary>
    private void LogAnalytics(string text)
    {
        Dictionary<string, object> analyticsLables = new Dictionary<string, object>
                {
                    { "button_text", text }
                };
        Analytics.LogAnalytics("homescreen_button_click", analyticsLables);
    }

    /// <summary>
    /// Picks a greeting by local time of day, with each band covering its start up to, but not
    /// including, the next. Example: 05:59 gives Goodnight, 06:00 Goodmorning, 12:00 Goodafternoon,
    /// and anything from 18:00 to midnight Goodevening. The result always ends with a comma.
    /// </summary>
    private static string WishCalculate()
    {
        // Being static, the method resolves the localization service from the container on every
        // call instead of using the instance one.
        ILocalizationService localizationService = MauiServiceProvider.GetService<ILocalizationService>();
        TimeSpan time = DateTime.Now.TimeOfDay;

        if (time >= new TimeSpan(0, 00, 00, 0) && time < new TimeSpan(06, 00, 00, 0))
        {
            return localizationService.GetLocalizedString("Goodnight") + ",";
        }
        else if (time >= new TimeSpan(6, 00, 00, 0) && time < new TimeSpan(12, 00, 00, 0))
        {
            return localizationService.GetLocalizedString("Goodmorning") + ",";
        }
        else if (time >= new TimeSpan(12, 00, 00, 0) && time < new TimeSpan(18, 00, 00, 0))
        {
            return localizationService.GetLocalizedString("Goodafternoon") + ",";
        }

        return localizationService.GetLocalizedString("Goodevening") + ",";
    }

    /// <summary>
    /// Navigation hands over query values synchronously, so the work runs without awaiting and its
    /// exceptions are only logged.
    /// </summary>
    public override void ApplyQueryAttributes(IDictionary<string, object> query)
    {
        ApplyQueryAttributeTask(query).SafeFireAndForget(ex => Logger.LogException(ex));
    }

    /// <summary>
    /// Handles values passed back when another page returns to the dashboard. Recognised keys set
    /// IsAvoidReload so the return does not trigger a full reload; anything unrecognised goes to
    /// the base class. The background-job buttons are refreshed on every path except an exception.
    /// </summary>
    private async Task ApplyQueryAttributeTask(IDictionary<string, object> query)
    {
        try
        {
            // The profile service may hold a newer profile than this view model; a different first
            // name is taken as a sign to adopt it.
            ProfileModel profileModel = _userProfileService.UserProfile;

            if (profileModel != null && profileModel.FirstName != FirstName)
            {
                this.Profile = profileModel;

                // Load fist name
                FirstName = this.Profile?.FirstName;
            }

            // Busy is set before branching and cleared after the if block, so every path ends not
            // busy unless an exception occurs.
            IsBusy = true;

            // A null or empty query skips every branch, including the base handler.
            if (query != null && query.Count > 0)
            {
                if (query.ContainsKey("OnboardingSubmissionReturnParameterModel"))
                {
                    // Avoid reload to stop double loading and reduce app loading
                    IsAvoidReload = true;

                    OnboardingSubmissionReturnParameterModel parameterModel = (OnboardingSubmissionReturnParameterModel)query["OnboardingSubmissionReturnParameterModel"];

                    // A successful onboarding submission reloads the profile, which resets the
                    // banners; a failure only shows its error message, if there is one.
                    if (parameterModel.IsSuccess)
                    {
                        IsBusy = true;
                        await LoadProfileData("Reload");
                        IsBusy = false;
                    }
                    else if (!string.IsNullOrEmpty(parameterModel.ErrorMessage))
                    {
                        // The one-second delay comes before the error alert appears on the
                        // returned page.
                        await Task.Delay(1000);
                        // Show error message to user
                        await ShowAlert(LocalizationService.GetLocalizedString("AlertError"), parameterModel.ErrorMessage);
                    }
                }
                else if (query.ContainsKey("NotificationParamModel"))
                {
                    // Avoid reload to stop double loading and reduce app loading
                    IsAvoidReload = true;

                    NotificationParamModel readNotificationData = (NotificationParamModel)query["NotificationParamModel"];

                    IsBusy = true;
                    if (readNotificationData.ReadNotifications != null)
                    {
                        List<NotificationSqlData> readNotificationSqlList;

                        // Only rows still marked unread are considered.
                        readNotificationSqlList = readNotificationData.ReadNotifications.Where(x => x.IsNotificationRead == false).ToList();

                        foreach (NotificationSqlData row in readNotificationSqlList)
                        {
                            // Link-type notifications are left unread here even after being shown.
                            if (!row.IsLink)
                            {
                                row.IsNotificationRead = bool.Parse("true");
                                await _dataBaseService.UpdateNotificationData(row);
                            }
                        }

                        // The count is recomputed from SQLite after the updates, and set to zero
                        // when the table is empty.
                        List<NotificationSqlData> notificationFromDb = await _sqLiteService.GetNotificationDataFromDb();
                        if (notificationFromDb?.Count > 0)
                        {
                            NotificationCount = notificationFromDb.Where(x => x.IsNotificationRead == false && x.EmailId == emailaddress).ToList().Count;
                        }
                        else
                        {
                            NotificationCount = 0;
                        }
                    }

                    IsBusy = false;
                }
                else if (query.ContainsKey("ReturnValue") && query.ContainsKey("ReturnFrom"))
                {
                    // Avoid reload to stop double loading and reduce app loading
                    IsAvoidReload = true;

                    // Returns from other pages skip the recount, though IsAvoidReload is still
                    // set.
                    if (query["ReturnFrom"] is string result)
                    {
                        // Only the job detail, salary slip and profile pages trigger a
                        // notification recount on return.
                        if (result == nameof(SearchJobDetailViewModel) || result == nameof(SalarySlipViewModel) || result == nameof(ProfileViewModel))
                        {
                            List<NotificationSqlData> notificationFromDb = await _sqLiteService.GetNotificationDataFromDb();
                            if (notificationFromDb?.Count > 0)
                            {
                                NotificationCount = notificationFromDb.Where(x => x.IsNotificationRead == false && x.EmailId == emailaddress).ToList().Count;
                            }
                            else
                            {
                                NotificationCount = 0;
                            }
                        }
                    }

                    IsBusy = false;
                }
                else if (query.ContainsKey("ReturnValue") && query.ContainsKey("ReturnButton"))
                {
                    // Only Cancel and Yes suppress the reload; any other button value lets it
                    // happen.
                    ReturnButton returnData = (ReturnButton)query["ReturnButton"];
                    if (returnData == ReturnButton.Cancel || returnData == ReturnButton.Yes)
                    {
                        // Avoid reload to stop double loading and reduce app loading
                        IsAvoidReload = true;
                    }
                }
                else
                {
                    // Unrecognised query keys fall back to the base view model's handling.
                    base.ApplyQueryAttributes(query);
                }
            }
            IsBusy = false;

            // Read after the branches above have set IsAvoidReload, which the returning page
            // checks before this await ends.
            await LoadBackgroundDetails();
        }
        catch (Exception ex)
        {
            Logger.Log(ex.Message, "ApplyQueryAttributeTask");
        }
    }
}
