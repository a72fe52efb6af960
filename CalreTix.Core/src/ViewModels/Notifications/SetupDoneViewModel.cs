/*
 * Shows the setup-complete screen after sign-in and routes the user onward. Initialize hides the
 * footer and reads the user context to pick the country; for a returning user with matching pin
 * details, it swaps in a welcome-back greeting. With a country known it seeds the local SQLite
 * store, then it loads the profile. The Get Started command hands off to
 * PopulateSmartNudgesDataAndNavigate, which opens the smart nudges screen when required and
 * otherwise the dashboard. _countryIso is shared state: GetUserContext writes it, and both
 * Initialize and the navigation method read it.
 */
using System.Windows.Input;
using CalreTix.BusinessLogic.Services.Interfaces;
using CalreTix.Core.Services.Interfaces;
using CalreTix.Core.ViewModels.Base;
using CalreTix.Core.ViewModels.SearchJobManagement;
using CalreTix.Core.ViewModels.SmartNudges;

namespace CalreTix.Core.ViewModels.Notifications;

public class SetupDoneViewModel : BaseViewModel
{
    private readonly IAuthenticationService _authenticationService;
    private readonly ISqLiteService _sqLiteService;
    public string _countryIso;
    private string _setupDoneHeader;
    private string _name;
    private bool _showWelcombackMessage;
    private string _setupDoneDescription;
    private string _setupDoneMessage;
    private string _getStarted;
    private BusinessLogic.Models.Profile.ProfileModel _profile;
    private readonly IColors _colors;

    public SetupDoneViewModel(IColors colors, IAuthenticationService authenticationService, ISqLiteService sqLiteService, IServiceProvider serviceProvider)
        : base(colors, serviceProvider)
    {
        _colors = colors;
        _authenticationService = authenticationService;
        _sqLiteService = sqLiteService;
        // These are the default texts; GetUserContext may later replace SetupDoneHeader and
        // GetStarted for a returning user.
        SetupDoneHeader = LocalizationService.GetLocalizedString("SetupDoneHeader");
        SetupDoneDescription = LocalizationService.GetLocalizedString("SetupDoneDescription");
        SetupDoneMessage = LocalizationService.GetLocalizedString("SetupDoneMessage");
        GetStarted = LocalizationService.GetLocalizedString("GetStarted");
        IsAovidDeeplinking = true;
    }

    public string SetupDoneHeader
    {
        get => _setupDoneHeader;
        private set => SetProperty(ref _setupDoneHeader, value);
    }
    public string Name
    {
        get => _name;
        private set => SetProperty(ref _name, value);
    }
    public bool ShowWelcombackMessage
    {
        get => _showWelcombackMessage;
        private set => SetProperty(ref _showWelcombackMessage, value);
    }
    public string SetupDoneDescription
    {
        get => _setupDoneDescription;
        private set => SetProperty(ref _setupDoneDescription, value);
    }
    public string SetupDoneMessage
    {
        get => _setupDoneMessage;
        private set => SetProperty(ref _setupDoneMessage, value);
    }
    public string GetStarted
    {
        get => _getStarted;
        private set => SetProperty(ref _getStarted, value);
    }
    public BusinessLogic.Models.Profile.ProfileModel Profile
    {
        get => _profile;
        private set => SetProperty(ref _profile, value);
    }


    private ICommand _getStartedCommand;
    /// <summary>
    /// Built once and cached; the navigation method it calls handles its own failures by falling
    /// back to the dashboard.
    /// </summary>
    public ICommand GetStartedCommand => _getStartedCommand ??= new Command(async () =>
    {
        try
        {
            PopulateSmartNudgesDataAndNavigate();
        }
        catch (Exception exception)
        {
            IsBusy = false;
            ShowErrorView(exception);
            Logger.LogException(exception);
        }

    });


    private async Task Navigate()
    {
        Analytics?.LogAnalytics("SearchJobCommand");
        IsBusy = true;
        await NavigationService.Navigate<SearchJobSetViewModel>();
        IsBusy = false;
    }

    protected override async Task ReloadAsync()
    {
        await Initialize();
    }

    public override async Task Initialize()
    {
        IsBusy = true;
        try
        {

            IsFooterVisible = false;
            await GetUserContext();
            // Without a country the local database is not seeded at all, though the profile is
            // still fetched.
            if (!string.IsNullOrEmpty(_countryIso))
            {
                var deviceLanguage = await EssentialLocalService.GetDeviceLanguage();
                // The first run stores the full data set together with AppVersion; once data
                // exists, only the static data is saved again for the country and device language.
                if (!await _sqLiteService.CheckDataAlredayInserted())
                {
                    _sqLiteService.SaveDataToSqlLiteDb(_countryIso, true, AppVersion, deviceLanguage);
                }
                else
                {
                    _sqLiteService.SaveStaticDataToDb(_countryIso, false, deviceLanguage);
                }
            }
             Profile = await UserProfileService.GetUserProfileAsync("Retain", false, false);

        }
        catch (Exception exception)
        {
            Logger.Log(exception);
        }
        IsBusy = false;
    }
    private async Task GetUserContext()
    {
        Logger.Log("Enter");
        try
        {
            // A null context leaves _countryIso unchanged and the default texts in place; failures
            // show an alert and do not propagate to Initialize.
            var context = await _authenticationService.GetUserContextAsync();
            if (context is not null)
            {
                var userPinDetails = await SqLiteService.GetUserPinDetails(context.AzureB2CObjectId);
                // Only a stored pin record flagged IsSameUser triggers the greeting; for GivenName
                // A and FamilyName B, Name becomes "A B!" and the header becomes the localized
                // InactiveHeader text followed by a comma.
                if (userPinDetails is { IsSameUser: true })
                {
                    var custName = $"{context.GivenName} {context.FamilyName}";
                    ShowWelcombackMessage = true;
                    Name = $"{custName}!";
                    SetupDoneHeader = $"{LocalizationService.GetLocalizedString("InactiveHeader")},";
                    GetStarted = LocalizationService.GetLocalizedString("Continue");
                }
            }
            if (context is not null)
            {
                _countryIso = context.Country;
            }
        }
        catch (Exception exception)
        {
            await ShowAlert(
                    LocalizationService.GetLocalizedString("AlertError"),
                    LocalizationService.GetLocalizedString("AlertErrorDescription"),
                    exception);
        }
        Logger.Log("Exit");
    }

    /// <summary>
    /// Dashboard navigation is the default: the flag starts true, and the finally block opens the
    /// dashboard unless the smart nudges branch cleared it. A null result, a result flagged for the
    /// dashboard, a result flagged for neither, or an exception all end on the dashboard; the early
    /// return for IsNavigatedToDashboard still runs the finally block.
    /// </summary>
    public async void PopulateSmartNudgesDataAndNavigate()
    {
        bool isNavigatedToDashboard = true;
        try
        {

            // Call the logic to PopulateSmartNudgesData and if  Dashboard page needs to be shown naviagte to Dashboard page and do not execute the below code
            IsBusy = true;
            // PopulateSmartNudgesData receives the country captured by GetUserContext during
            // Initialize, so it gets null if no user context was found.
            var smartNudgeEssential = await PopulateSmartNudgesData(_countryIso);
            if (smartNudgeEssential != null)
            {
                if (smartNudgeEssential.IsNavigatedToDashboard)
                {
                    isNavigatedToDashboard = smartNudgeEssential.IsNavigatedToDashboard;
                    return;
                }
                if (smartNudgeEssential.IsNavigatedToSmartNudges)
                {
                    IsBusy = false;
                    isNavigatedToDashboard = false;
                    // Navigation is dispatched to the UI thread, and the flag is cleared so
                    // finally does not also open the dashboard.
                    Application.Current.Dispatcher.Dispatch(() =>
                    {
                        NavigationService.Navigate<SmartNudgesViewModel, BusinessLogic.Models.SmartNudges.SmartNudgeEssential>(smartNudgeEssential);
                    });
                }
            }
        }
        catch (Exception exception)
        {
            IsBusy = false;
            isNavigatedToDashboard = true;
            Logger.LogException(exception);
        }
        finally
        {
            if (isNavigatedToDashboard)
            {
                IsBusy = false;
                await NavigationService.Navigate<DashboardViewModel>();
            }
        }

    }
}
