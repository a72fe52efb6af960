/*
 * Lets the user choose a country before login, then loads that country's configuration and
 * continues to login. Initialize builds the Continue button and, on the first load only,
 * GetLocationDetails tries to read the device's country code. It then always hands that code, or
 * an empty one, to GetcountryDetail, which loads, localizes, sorts and deduplicates the country
 * list and preselects a matching entry. A selection arrives through CountrySelectionCommand,
 * usually from the popup, and the SelectedCountryItem setter keeps the button in step. Continue
 * saves the choice, sets the language, loads config, resources and the sign-in client, and opens
 * login. Each appearance or restart checks for an app update and caches the result in appUpdate,
 * which InitAppConfig reuses.
 */
using System.Collections.ObjectModel;
using System.Windows.Input;
using CommunityToolkit.Maui.Core;
using CommunityToolkit.Mvvm.ComponentModel;
using static CalreTix.BusinessLogic.Constants;
using CalreTix.BusinessLogic.Exceptions;
using CalreTix.BusinessLogic.Models.Configuration;
using CalreTix.BusinessLogic.Services;
using CalreTix.BusinessLogic.Services.Interfaces;
using CalreTix.Core.BlockModels;
using CalreTix.Core.Helpers;
using CalreTix.Core.Services.Interfaces;
using CalreTix.Core.ViewModels.Base;
using CalreTix.Core.ViewModels.SearchJobManagement;
using CalreTix.BusinessLogic.Services.Interfaces.Azure;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Devices.Sensors;
using Microsoft.Maui.Storage;
using System.Threading.Tasks;
using CalreTix.Core.Enums;
using Microsoft.Maui.Controls.Platform;

namespace CalreTix.Core.ViewModels.PinManagement;

/// <summary>
/// Country Selection VM Class
/// </summary>
public partial class CountrySelectionViewModel : BaseViewModel
{
    private readonly IColors _colors;
    private readonly ISqLiteService _iSqliteService;
    private readonly ISecureStorage _secureStorge;
    private readonly IConfigurationService _configurationService;
    private readonly IEssentialsService _essentialsService;
    private readonly IDataBaseService _dataBaseService;
    private readonly IAppUpdateService _appUpdateService;
    private readonly ICacheService _cacheService;
    /// <summary>
    /// Set up for the chosen country just before login navigation, so sign-in uses that country's
    /// client.
    /// </summary>
    private readonly IAzureB2CPublicClientService _azureB2CPublicClientService;

    /// <summary>
    /// The toolkit generates MivarexButtonControlBlockModelVm from this field. The
    /// SelectedCountryItem setter dereferences it, so Initialize must build it before any selection
    /// is set.
    /// </summary>
    [ObservableProperty] private MivarexButtonControlBlockModel mivarexButtonControlBlockModelVm;

    /// <summary>
    /// Initializes a new instance of the <see cref="CountrySelectionViewModel"/> class.
    /// </summary>
    /// <param name="colors">The colors service.</param>
    /// <param name="iSqliteService">The SQLite service.</param>
    /// <param name="secureStorageService">The secure storage service.</param>
    /// <param name="configurationService">The configuration service.</param>
    /// <param name="dataBaseService">The database service.</param>
    /// <param name="essentialsService">The essentials service.</param>
    /// <param name="serviceProvider">The service provider.</param>
    /// <param name="appUpdateService">The app update service.</param> 
    /// <param name="cacheService">The cache service.</param> 

    public CountrySelectionViewModel(IColors colors, ISqLiteService iSqliteService,
        ISecureStorage secureStorageService, IConfigurationService configurationService, IDataBaseService dataBaseService,
        IEssentialsService essentialsService, IServiceProvider serviceProvider, IAppUpdateService appUpdateService,
        ICacheService cacheService,IAzureB2CPublicClientService azureB2CPublicClientService) : base(colors,serviceProvider)
    {
        _colors = colors;
        _iSqliteService = iSqliteService;
        _secureStorge = secureStorageService;
        _configurationService = configurationService;
        _essentialsService = essentialsService;
        _dataBaseService = dataBaseService;
        _appUpdateService = appUpdateService;
        _cacheService = cacheService;
        _azureB2CPublicClientService= azureB2CPublicClientService;
        IsAovidDeeplinking = true;
        ModuleName = "Country Selection";

    }

    #region properties
    /// <summary>
    /// The list of countries.
    /// </summary>
    private ObservableCollection<AppCountries> _countryList;

    public ObservableCollection<AppCountries> CountryList
    {
        get => _countryList;
        set
        {
            _countryList = value;
            RaisePropertyChanged("CountryList");
        }
    }

    /// <summary>
    /// Written by CheckAppUpdateStatus on every appearance or restart, and filled by InitAppConfig
    /// only while still null. Its CacheSettingsVersion and SmartNudgeVersion feed the country
    /// config steps.
    /// </summary>
    private AppUpdateModel appUpdate;


    /// <summary>
    /// The selected country item.
    /// </summary>
    private AppCountries _selectedCountryItem;

    public AppCountries SelectedCountryItem
    {
        get => _selectedCountryItem;
        set
        {
            // A selection whose CountryCode is non-empty enables Continue and shows the orange
            // button. A null item or empty code hides the button and sets it to disabled. For
            // example, an item with CountryCode "" leaves IsContinueButtonEnabled false.
            SetProperty(ref _selectedCountryItem, value);
            IsContinueButtonEnabled = !string.IsNullOrEmpty(_selectedCountryItem?.CountryCode);
            MivarexButtonControlBlockModelVm.IsPrimaryButtonVisible =
                !string.IsNullOrEmpty(_selectedCountryItem?.CountryCode);
            MivarexButtonControlBlockModelVm.ButtonType = !string.IsNullOrEmpty(_selectedCountryItem?.CountryCode)
                ? ButtonType.PrimaryOrangeButton
                : ButtonType.DisabledButton;
            RaisePropertyChanged("SelectedCountryItem");
            RaisePropertyChanged("IsContinueButtonEnabled");
        }
    }

    /// <summary>
    /// Indicates whether the continue button is enabled.
    /// </summary>
    private bool _isContinueButtonEnabled;

    public bool IsContinueButtonEnabled
    {
        get => _isContinueButtonEnabled;
        set => SetProperty(ref _isContinueButtonEnabled, value);
    }

    #endregion

    /// <summary>
    /// Reloads the data asynchronously.
    /// </summary>
    protected override async Task ReloadAsync()
    {
        Logger.Log("Enter", "ReloadAsync");

        // Reload reruns Initialize, which rebuilds the button from the current selection. The
        // location lookup is skipped because CountryList is already set.
        await Initialize();

        Logger.Log("Exit", "ReloadAsync");
    }

    /// <summary>
    /// Gets the country details based on the country code.
    /// </summary>
    private async Task GetcountryDetail(string countrycode)
    {
        try
        {
            // When a selection already exists, the method returns at once without touching IsBusy,
            // so the list is not refetched or reselected.
            if (SelectedCountryItem != null)
            {
                return;
            }
            IsBusy = true;
            Logger.Log("Enter", "GetcountryDetail");

            IsShareVisible = false;
            var countrylist = await AppConfigService.GetAppCountriesAsync(AppVersion, "Retain");
            if (countrylist != null && countrylist.Count > 0)
            {
                foreach (var country in countrylist)
                {
                    Logger.Log("Country: " + country.CountryName + ", ResourceId: " + country.ResourceId);
                    country.CountryName = LocalizationService.GetLocalizedString(country.ResourceId);
                    // The flag image name is the lowercased code plus the flag extension, so "FR"
                    // becomes "fr" followed by FlagExt.
                    country.ImageName = country.CountryCode.ToLower() + ExtensionConstants.FlagExt;
                }

                //Sort the list 
                countrylist.Sort((x, y) => string.Compare(x.CountryName, y.CountryName));

                // DistinctBy runs after sorting, so for a repeated code the entry kept is the one
                // whose localized name sorts first.
                CountryList = new ObservableCollection<AppCountries>(countrylist.DistinctBy(x => x.CountryCode));
                // An empty code, which is what a failed or denied location lookup produces, leaves
                // nothing preselected.
                if (!string.IsNullOrEmpty(countrycode))
                {
                    // The match ignores case, so a placemark code "de" selects an entry coded
                    // "DE".
                    var selectedCountry = CountryList.FirstOrDefault(c =>
                        !string.IsNullOrEmpty(c.CountryCode) &&
                        c.CountryCode.Equals(countrycode, StringComparison.OrdinalIgnoreCase));

                    if (selectedCountry != null)
                    {
                        SelectedCountryItem = selectedCountry;
                        if (SelectedCountryItem != null && !string.IsNullOrEmpty(SelectedCountryItem.CountryCode))
                        {
                            MivarexButtonControlBlockModelVm.IsPrimaryButtonVisible = true;
                            MivarexButtonControlBlockModelVm.ButtonType = ButtonType.PrimaryOrangeButton;
                        }
                        else
                        {
                            MivarexButtonControlBlockModelVm.IsPrimaryButtonVisible = false;
                            MivarexButtonControlBlockModelVm.ButtonType = ButtonType.DisabledButton;
                        }
                    }
                }
                
                await RaisePropertyChanged("CountryList");
            }
            else
            {
                // A null or empty list shows a generic error and leaves CountryList null, so the
                // next Initialize tries the location and list load again.
                await ShowAlert(LocalizationService.GetLocalizedString("AlertError"),
                    LocalizationService.GetLocalizedString("AlertErrorDescription"));
            }
            Logger.Log("Exit", "GetcountryDetail");

            IsBusy = false;

        }
        catch (CustomHttpRequestException exs)
        {
            // Token-required failures are handled by the base class; any other HTTP failure shows
            // the error view.
            if (await HandleTokenRequiredException(exs)) return;
            ShowErrorView(exs);
        }
        catch (Exception ex)
        {
            if (await HandleTokenRequiredException(ex)) return;

            Logger.Log("Error in Initialize(): " + ex.Message, "GetcountryDetail");
        }
    }
   /// <summary>
   /// Initializes the view model asynchronously.
   /// </summary>
    public override async Task Initialize()
    {
        try
        {
            IsBusy = true;
            await base.Initialize();



            // The button is rebuilt on every Initialize, with its state taken from the current
            // selection, before anything can set SelectedCountryItem.
            MivarexButtonControlBlockModelVm = new MivarexButtonControlBlockModel(_colors, null, LocalizationService, Logger)
            {
                ButtonName = LocalizationService.GetLocalizedString("Continue"),
                PrimaryButtonTapCommand = ContinueCommand,
                ButtonType = !string.IsNullOrEmpty(SelectedCountryItem?.CountryCode)
                    ? ButtonType.PrimaryOrangeButton
                    : ButtonType.DisabledButton,
                IsPrimaryButtonVisible = !string.IsNullOrEmpty(SelectedCountryItem?.CountryCode),
            };

            
            // The location lookup and list load happen only while no list has been loaded yet.
            if (CountryList == null)
            {
                await GetLocationDetails();

            }

            // Notification permission is requested after the country flow, following a half-second
            // pause; a failure is only logged and does not stop Initialize.
            if (NotificationService.IsNotificationEnabledOnDevice() == false)
            {
                try
                {
                    await Task.Delay(500);
                     NotificationService.RequestNotificationPermission();

                }
                catch (Exception ex)
                {
                    Logger.LogException(ex);
                }
            }
        }
        finally
        {
           
            // The same half-second pause runs even when Initialize throws, before the busy flag
            // clears.
            await Task.Delay(500);
            IsBusy = false;
        }
    }
    /// <summary>
    /// Handles app will came to foreground.
    /// </summary>
    ///    
    public override async void ViewAppeared()
    {
        base.ViewAppeared();
        // The update check runs on every appearance, so it also refreshes the cached appUpdate.
        await CheckAppUpdateStatus();
    }
    /// <summary>
    /// Handles app reopen from close.
    /// </summary>
    ///    
    public override async void AppRestarted()
    {
        await CheckAppUpdateStatus();
    }

    #region Commands

    /// <summary>
    /// Called when the view is about to appear
    /// </summary>
    public override void ViewAppearing()
    {
        base.ViewAppearing();
    }
    /// <summary>
    /// Gets the location details asynchronously.
    /// </summary>
    public async Task GetLocationDetails()
    {
        IsBusy = true;
        Logger.Log("Enter:Location", "GetLocationDetails");
        // Stays empty on denial, on no placemark, or on any exception. The finally block still
        // passes it to GetcountryDetail, so the list loads without a preselection.
        var locationname = string.Empty;

        try
        {
            var status = await Permissions.CheckStatusAsync<Permissions.LocationWhenInUse>();
            // Granted and Restricted skip the request. Restricted then still goes on to try for a
            // location.
            if (status != PermissionStatus.Granted && status != PermissionStatus.Restricted)
            {

                status = await Permissions.RequestAsync<Permissions.LocationWhenInUse>();
                // The return still runs the finally block, so the list loads unselected. Other
                // statuses go on to attempt the location.
                if (status is PermissionStatus.Denied or PermissionStatus.Disabled)
                {
                    return;
                }

            }
            // Medium accuracy with a one-second timeout keeps the lookup short; the token source
            // is never cancelled here.
            var request = new GeolocationRequest(GeolocationAccuracy.Medium, TimeSpan.FromSeconds(1));
            var cancellationTokenSource = new CancellationTokenSource();
            var location = await Geolocation.Default.GetLocationAsync(request, cancellationTokenSource.Token);
            if (location != null)
            {
                Placemark placemark = new();
                // Reverse geocoding turns the coordinates into placemarks, and the first
                // placemark's country code is used.
                var locations = await Geocoding.GetPlacemarksAsync(location.Latitude, location.Longitude);
                if (locations != null)
                {
                    // FirstOrDefault returns null for an empty result, which the next check
                    // covers.
                    placemark = locations.FirstOrDefault();
                }
                if (placemark != null && !string.IsNullOrEmpty(placemark.CountryCode))
                {
                    locationname = placemark.CountryCode;
                }

            }
           
            
        }
        catch (CustomHttpRequestException exs)
        {
            if (await HandleTokenRequiredException(exs)) return;
            
        }
        catch (Exception ex)
        {
            if (await HandleTokenRequiredException(ex)) return;

            Logger.Log(ex.Message, "GetLocationDetails");
        }
        finally
        {
            // This runs on every exit path, including the early return and a caught exception.
            await GetcountryDetail(locationname);
            IsBusy = false;
        }
    }

    /// <summary>
    /// Gets the country selection command.
    /// </summary>
    private Command _countrySelectionCommand;

    /// <summary>
    /// The popup's SelectItemCommand routes its selection here. A null item is ignored, and any
    /// other item is cast to AppCountries.
    /// </summary>
    public Command CountrySelectionCommand => _countrySelectionCommand ??= new Command(selectedItem =>
    {
        if (selectedItem != null)
        {
            SelectedCountryItem = (AppCountries)selectedItem;
        }
        

    });
    private bool isCountryPopVisible;
    /// <summary>
    /// Gets the country selection popup command.
    /// </summary>
    public ICommand CountrySelectionPopupCommand => new Command(async () =>
    {
        // The flag blocks a second popup from opening while one is shown; it is cleared once
        // the popup closes.
        if (!isCountryPopVisible)
        {
            // An empty or unloaded list opens no popup.
            if (CountryList?.Count > 0)
            {
                isCountryPopVisible = true;
                await NavigationService.ShowPopupAsync<CountrySelectionPopupViewModel>(
               (viewModel) =>
                   {
                       // Passing this view model lets the popup show the same CountryList and send
                       // its choice back through CountrySelectionCommand.
                       viewModel.Prepare(new Tuple<CountrySelectionViewModel, string>(this, SelectedCountryItem?.CountryCode));
                   }, new PopupClear()
               { 
                 ReturnData = false
               });

                isCountryPopVisible = false;
            }
        }
        

    });
    /// <summary>
    /// Gets the new search command.
    /// </summary>
    public ICommand NewSearchCommand => new Command(async () =>
    {
        IsBusy = true;
        if (SelectedCountryItem != null && !string.IsNullOrEmpty(SelectedCountryItem.CountryCode))
        {
            // The country's config is loaded before job search opens, so that screen starts with
            // the selected country's settings.
            await InitAppConfig(SelectedCountryItem.CountryCode);
            IsBusy = false;
            await NavigationService.Navigate<SearchJobSetViewModel, string>(SelectedCountryItem.CountryCode);

        }
    });
    #endregion

    #region Commands
    /// <summary>
    /// Indicates whether the share option is visible.
    /// </summary>
    private bool _isShareVisible;

    public bool IsShareVisible
    {
        get => _isShareVisible;
        set
        {
            SetProperty(ref _isShareVisible, value);
        }
    }

    /// <summary>
    /// Gets the continue command.
    /// </summary>
    private ICommand _continueCommand;

    public ICommand ContinueCommand => _continueCommand ??= new Command(async () =>
    {
        
        if (SelectedCountryItem != null && !string.IsNullOrEmpty(SelectedCountryItem.CountryCode))
        {
            // The choice is saved first, so it persists even if the later config or navigation
            // steps fail.
            await _iSqliteService.SaveCountrySelectionDataToSqlLiteDb(SelectedCountryItem);
            var deviceLanguage = await _essentialsService.GetDeviceLanguage();
            Analytics?.LogAnalytics("ContinueCommand");
            // The device language becomes the Accept-Language value for later REST calls and also
            // drives local string loading.
            RestApiClient.AcceptLanguage = deviceLanguage;
            InitializeLanguage(deviceLanguage);
            // InitCountryNavigateLogin is async void and not awaited, so the force-logout save
            // below runs while config loading and navigation are still in progress.
            InitCountryNavigateLogin(SelectedCountryItem.CountryCode);

            await _cacheService.SaveToForceLogoutDb();
        }

    });
    private async void InitCountryNavigateLogin(string country)
    {
        try
        {
            // Steps run in order: country config and cache settings, country resources, the
            // sign-in client, then login. Any exception shows a generic alert and keeps the user
            // here.
            await InitAppConfig(country);
            IsBusy = true;
            var pubclient = new ResourceHelper();
            await pubclient.ResxFileDetails(_secureStorge, Logger, _configurationService, _essentialsService, _iSqliteService, _dataBaseService, country);

            // The selected item's code is used here, which equals country unless the selection
            // changed while the earlier steps were awaited.
            await _azureB2CPublicClientService.SetPublicClientApplication(SelectedCountryItem.CountryCode);

            await NavigationService.Navigate<LoginViewModel,string>(country);
        }
        catch (Exception ex)
        {
            Logger.Log(ex.Message, "InitCountryNavigateLogin");
            await ShowAlert(LocalizationService.GetLocalizedString("AlertError"),
                LocalizationService.GetLocalizedString("AlertErrorDescription"));
        }
        finally
        {
            IsBusy = false;
        }
    }
    /// <summary>
    /// Gets the share command.
    /// </summary>
    public ICommand ShareCommand { get; protected set; }

    private async Task InitAppConfig(string countryCode)
    {
        try
        {
            var parameters = new Dictionary<string, object> { { "country_selected", countryCode } };
            Analytics.LogAnalytics("country_select", parameters);
            Analytics.UserRegion = countryCode;
            // Clearing the model first means a failed fetch leaves null rather than the previous
            // country's config, and the smart nudge block below is then skipped.
            AppConfigService.AppConfigModel = null;

            AppConfigService.AppConfigModel =
                await AppConfigService.GetAppConfigAsync(AppVersion, MobilePlatform, OsVersion, countryCode,
                    "Retain");

            // Reuses the result of the last update check; the service is called only if no check
            // has stored a model yet.
            if (appUpdate == null)
            {
                var devicePlatform = _essentialsService.GetDevicePlatform();
                var OSVersion = _essentialsService.GetDeviceOsVersion();
                var AppVersion = _essentialsService.GetAppVersion();
                appUpdate = await _appUpdateService.GetAppUpdateStatusAsync(AppVersion, devicePlatform,
                    OSVersion, "Retain");
            }

            // After a failed update check, appUpdate is a fresh model with only UpdateStatus set,
            // so its default cache version is what gets passed here.
            await InitLatestCacheConfig(countryCode, appUpdate.CacheSettingsVersion);

            // Set enable smart nudge based on service availability
            if (AppConfigService.AppConfigModel != null)
            {
                // Smart nudges count as enabled unless the login feature is blocked; bool.ToString
                // stores "True" or "False".
                var smartNudgeEnabled = !AppConfigService.IsFeatureBlocked(AppConfigService.AppConfigModel, "login", "smartNudges");
                await SecureStorage.SetAsync("SmartNudgeEnabled", smartNudgeEnabled.ToString());
                await SecureStorageService.SetAsync("SmartNudgeShow",
                    bool.TrueString);
                await SecureStorageService.SetAsync("SmartNudgeVersion",
                    appUpdate?.SmartNudgeVersion);
            }
            // Set log ability based on service availability
            RestApiClient.LogRestCall = !AppConfigService.IsModuleBlocked(AppConfigService.AppConfigModel, "APILogs");
        }
        catch (CustomHttpRequestException ex)
        {
            IsBusy = false;
            // A missing config URL is passed over silently; every other HTTP failure shows the
            // generic alert.
            if (ex.Type != "APPCONFIG_URL_NOT_FOUND")
            {
                await ShowAlert(LocalizationService.GetLocalizedString("AlertError"),
                    LocalizationService.GetLocalizedString("AlertErrorDescription"));
            }

        }
        catch (Exception)
        {
            IsBusy = false;
            await ShowAlert(LocalizationService.GetLocalizedString("AlertError"),
                LocalizationService.GetLocalizedString("AlertErrorDescription"));

        }
    }
    private async Task CheckAppUpdateStatus()
    {
        try
        {
            IsBusy = true;
            var devicePlatform = _essentialsService.GetDevicePlatform();
            var OSVersion = _essentialsService.GetDeviceOsVersion();
            var AppVersion = _essentialsService.GetAppVersion();
            // Creating the model before the call means a failed check leaves a non-null model
            // marked "ok", so the app is not blocked.
            appUpdate = new AppUpdateModel();
            try
            {
                appUpdate = await _appUpdateService.GetAppUpdateStatusAsync(AppVersion, devicePlatform,
                OSVersion, "Retain");
            }
            catch (Exception)
            {
                appUpdate.UpdateStatus = "ok";
            }
            
            IsBusy = false;
            // The comparison lowercases the status first, so "OK" also counts as up to date. A
            // null status throws here, and the outer catch logs it. The popup is not stacked
            // twice.
            if (appUpdate != null && appUpdate.UpdateStatus.ToLower() != "ok" &&
                !IsAppUpdateViewAvailableInStack())
            {
                await NavigationService.ShowPopupAsync<AppUpdateViewModel>(
                (viewModel) =>
                {
                    viewModel.Prepare(appUpdate);
                }, new PopupClear()
                {
                    ReturnData = null
                });
            }
        }
        catch (Exception ex)
        {
            Logger.Log(ex.Message, "CheckAppUpdateStatus");
        }
    }

    #endregion
}
