/*
 * Holds one pending app link at a time and turns it into a page navigation. The pending link is
 * either a deep link URL or a country code, job id and action type taken from a notification, and
 * the Set... methods store it. PushNotification_PageNavigation and MoveToMyJobsPAge read that
 * stored state and route to the saved jobs, salary slip, notifications or job detail pages, then
 * clear what they used. Job links resolve to one job through the search job service before the
 * detail page opens. If the link arrives while the PIN login page is showing, the URL is kept for
 * a later call instead of being cleared.
 */
using CommunityToolkit.Maui.Core.Extensions;
using static CalreTix.BusinessLogic.Constants;
using CalreTix.BusinessLogic.Helpers;
using CalreTix.BusinessLogic.Services.Interfaces;
using CalreTix.Core.Models;
using CalreTix.Core.Models.Bindable;
using CalreTix.Core.Models.Parameters;
using CalreTix.Core.Services.Interfaces;
using CalreTix.Core.ViewModels.Notifications;
using CalreTix.Core.ViewModels.PinManagement;
using CalreTix.Core.ViewModels.Salaryslips;
using CalreTix.Core.ViewModels.SearchJobManagement;

namespace CalreTix.Core.Services;

public class AppLinkService : IAppLinkService
{
    private readonly INavigationService _navigationService;
    private readonly IAppConfigService _appConfigService;
    private readonly ISearchJobService _searchJobService;
    private readonly ILocalizationService _localizationService;
    private readonly ISqLiteService _sqLiteService;
    private readonly ILogger _logger;
    private readonly IEssentialsService _essentialsService;
    private readonly IUserProfileService _userprofileservice;
    private readonly int _maxPageLimit = 1000;
    /// <summary>
    /// Only the URL path of ProcessAppLink sets this to true, and only when the current page is the
    /// PIN login page. The finally blocks of both public navigation methods read it to decide
    /// whether to keep the pending URL, country code and job id.
    /// </summary>
    private bool _isAppLinkDeferred;

    public AppLinkService(
        INavigationService navigationService,
        IAppConfigService appConfigService, 
        ISearchJobService searchJobService,
        ILogger logger, ILocalizationService localizationService
        , ISqLiteService sqLiteService, IEssentialsService essentialsService)
    {
        _navigationService = navigationService;
        _appConfigService = appConfigService;
        _searchJobService = searchJobService;
        _logger = logger;
        _localizationService = localizationService;
        _sqLiteService = sqLiteService;
        _essentialsService = essentialsService;
    }

    /// <summary>
    /// SetIsAppLinkInvoked sets this to true, including when a link is put off at PIN login. Each
    /// finally block clears it unless that block skips its reset.
    /// </summary>
    public bool IsAppLinkInvoked { get; private set; }

    public bool AppLinkFromDeepLink { get; private set; }

    public bool IsAppLinkInvokedForMyJobs { get; private set; }

    public bool IsPL_AppLinkInvokedForSalarySlip { get; private set; }

    public string DeepLinkUrl { get; private set; }

    public string CountryCode { get; private set; }

    public string JobId { get; private set; }
    public string Actiontype { get; private set; }
    public MivarexAction MivarexActions { get;private set; }
    public MivarexAction PL_MivarexActions { get; private set; }

    public void SetDeepLinkUrl(string url)
    {
        this.DeepLinkUrl = url;
    }

    public void SetIsAppLinkInvokedForMyJobs(bool isAppLinkInvoked)
    {
        this.IsAppLinkInvokedForMyJobs = isAppLinkInvoked;
    }

    public void SetIsAppLinkInvoked(bool isAppLinkInvoked)
    {
        this.IsAppLinkInvoked = isAppLinkInvoked;
        _logger.Log("is app link set to - " + isAppLinkInvoked.ToString());
    }

    public void SetAppLinkFromDeepLink(bool appLinkFromDeepLink)
    {
        this.AppLinkFromDeepLink = appLinkFromDeepLink;
        _logger.Log("AppLink From DeepLink set to - " + appLinkFromDeepLink.ToString());
    }

	/// <summary>
	/// CountryCode is shared with notification links, so this call and SetNotification overwrite
	/// each other's value. MoveToPL_SalarySlip reads whichever value was set last.
	/// </summary>
	public void SetPL_SalarySlipLinkInvoked(bool isAppLinkInvoked, string countryCode)
	{
		this.IsPL_AppLinkInvokedForSalarySlip = isAppLinkInvoked;
        this.CountryCode = countryCode;
	}

	/// <summary>
	/// A null actiontype matches none of the named branches in PushNotification_PageNavigation, so
	/// the call falls through to the deep link, job id or notification page branch.
	/// </summary>
	public void SetNotification(string country, string jobId,string actiontype=null)
    {
        this.CountryCode = country;
        this.JobId = jobId;
        this.Actiontype = actiontype;
    }
    public void SetMoveToMyJobs(MivarexAction mivaRexAction)
    {
        MivarexActions = mivaRexAction;
    }
    /// <summary>
    /// This uses the stored CountryCode, navigates without dispatching to the main thread and
    /// clears no state.
    /// </summary>
    public async Task MoveToPL_SalarySlip()
    {
        var obj = new OnboardingStepsParamenterModel(null, 0, string.Empty, 0, CountryCode);
        await _navigationService.Navigate<SalarySlipViewModel, OnboardingStepsParamenterModel>(obj);
    }
    /// <summary>
    /// The return value is a user-facing message: a localized error text, the marker "ExpireDate",
    /// or empty when navigation ran or nothing applied. The finally block clears the pending link
    /// state, except a link put off at PIN login, so a second call does nothing until new data is
    /// set. PL_MivarexActions and IsPL_AppLinkInvokedForSalarySlip are not reset here.
    /// </summary>
    public async Task<string> PushNotification_PageNavigation()
    {
        // Resetting this first means a deferral left over from an earlier call cannot stop this
        // call's cleanup.
        _isAppLinkDeferred = false;
        try
        {
            if (Actiontype == "ReEngageJobs")
            {
                var savedJobParameterModel = new SavedJobsParameterModel(JobCommandType.ReEngageJobs);
                // When there is no current Application, nothing navigates, but the finally block
                // still clears the pending state.
                if (Application.Current != null)
                    await Application.Current.Dispatcher.DispatchAsync(() => _navigationService.Navigate<SavedJobViewModel, SavedJobsParameterModel>(savedJobParameterModel));
            }
            else if (Actiontype == "SavedJobRmindr")
            {
                var savedJobParameterModel = new SavedJobsParameterModel(JobCommandType.Unknown);
                if (Application.Current != null)
                    await Application.Current.Dispatcher.DispatchAsync(() => _navigationService.Navigate<SavedJobViewModel, SavedJobsParameterModel>(savedJobParameterModel));
            }
            else if (Actiontype == "SalarySlip")
            {
                // Unlike MoveToPL_SalarySlip, this branch runs through the finally block, so
                // CountryCode is cleared right after the page is opened.
                var obj = new OnboardingStepsParamenterModel(null, 0, string.Empty, 0, CountryCode);
                await _navigationService.Navigate<SalarySlipViewModel, OnboardingStepsParamenterModel>(obj);
            }
            else if (Actiontype == "Jobs")
            {
                // The "Jobs" branch calls ProcessAppLink directly, so it skips the country check
                // that the default branch runs through DeepLinkJobNavigation.
                var appVersion = _essentialsService.GetAppVersion();
                var mobilePlatform = _essentialsService.GetDeviceManufacturer();
                var osVersion = _essentialsService.GetDeviceOsVersion();
                return await ProcessAppLink(appVersion, mobilePlatform, osVersion);
            }
            else if (Actiontype == "ExpireDate")
            {
                return "ExpireDate";
            }
            else
            {

                // If there is neither a URL nor a job id, the notification list page opens with
                // true. If either one is set, the link is treated as a job link.
                if (string.IsNullOrEmpty(DeepLinkUrl) && string.IsNullOrEmpty(JobId))
                {
                    if (Application.Current != null)
                        await Application.Current.Dispatcher.DispatchAsync(async () =>
                        {
                            await _navigationService.Navigate<NotificationPageViewModel, bool>(true);
                        });
                }
                else
                {
                    return await DeepLinkJobNavigation();
                }
            }
            return string.Empty;
        }
        catch (Exception ex)
        {
            _logger.Log(ex);
        }
        finally
        {
            // The finally block runs after the return value of each branch has been computed. For
            // example, an error string from DeepLinkJobNavigation is returned and the state is
            // still cleared. It is skipped only when ProcessAppLink put the link off at PIN login.
            if (!_isAppLinkDeferred)
            {
                IsAppLinkInvoked = false;
                CountryCode = string.Empty;
                JobId = string.Empty;
                DeepLinkUrl = string.Empty;
                Actiontype = null;
            }
            IsAppLinkInvokedForMyJobs = false;
            MivarexActions = null;
        }
        // This line is reached only when the try block threw, so a failure shows the caller the
        // same empty result as success.
        return string.Empty;
    }
    private async Task<string> DeepLinkJobNavigation() {

        var responseLink = string.Empty;
        var appversion = _essentialsService.GetAppVersion();
        var mobilePlatform = _essentialsService.GetDeviceManufacturer();
        var osVersion = _essentialsService.GetDeviceOsVersion();
        // If the check fails, no navigation happens and the caller receives the localized country
        // mismatch message.
        var _isAppLinkValid = await CheckjoburlandLoggeduserCountryAreSame(CountryCode, appversion);
		if (_isAppLinkValid)
		{
			responseLink = await ProcessAppLink(appversion, mobilePlatform, osVersion);
		}
		else
		{
			responseLink = _localizationService.GetLocalizedString("CountryDNLinkErrormessage");
		}

        return responseLink;
	}
	/// <summary>
	/// Consumes the action stored by SetMoveToMyJobs. Only "ReEngageJobs" and "SavedJobRmindr"
	/// navigate. Pending state is cleared in every case but a link put off at PIN login.
	/// </summary>
	public async Task MoveToMyJobsPAge()
    {
        try
        {
            // A null action navigates nothing, and the finally block still clears the pending
            // state.
            if (this.MivarexActions!=null)
            {
                if (MivarexActions.type == "ReEngageJobs")
                {
                    var savedJobParameterModel = new SavedJobsParameterModel(JobCommandType.ReEngageJobs);
                    if (Application.Current != null)
                        await Application.Current.Dispatcher.DispatchAsync(() => _navigationService.Navigate<SavedJobViewModel, SavedJobsParameterModel>(savedJobParameterModel));
                }
                else if (MivarexActions.type == "SavedJobRmindr")
                {
                    var savedJobParameterModel = new SavedJobsParameterModel(JobCommandType.Unknown);
                    if (Application.Current != null)
                        await Application.Current.Dispatcher.DispatchAsync(() => _navigationService.Navigate<SavedJobViewModel, SavedJobsParameterModel>(savedJobParameterModel));
                }
            }

        }
        catch (Exception ex)
        {
            _logger.Log(ex);
        }
        finally
        {
            // This method never resets _isAppLinkDeferred, so it keeps the value from the last
            // PushNotification_PageNavigation call. Actiontype is also left as it is.
            if (!_isAppLinkDeferred)
            {
                IsAppLinkInvoked = false;
                CountryCode = string.Empty;
                JobId = string.Empty;
                DeepLinkUrl = string.Empty;
            }
            IsAppLinkInvokedForMyJobs = false;
            MivarexActions = null;
        }
    }

    /// <summary>
    /// A stored URL takes precedence over a country code and job id. For example, if DeepLinkUrl
    /// and JobId are both set, only the URL is used. With neither set, this returns empty and
    /// nothing navigates.
    /// </summary>
    public async Task<string> ProcessAppLink(string appVersion, string mobilePlatform, string osVersion)
    {
        if (!string.IsNullOrEmpty(DeepLinkUrl))
        {
            return await ProcessAppLink(DeepLinkUrl);
        }
        else if (!string.IsNullOrEmpty(CountryCode) && !string.IsNullOrEmpty(JobId))
        {
            return await ProcessNotificationAppLink(appVersion, mobilePlatform, osVersion, CountryCode, JobId);
        }
        return string.Empty;
    }

    private async Task<string> ProcessAppLink(string deeplinkUrl)
    {
        bool isAppLinkProcessed = true;
        try
        {
            // Custom-scheme links return empty without navigating. isAppLinkProcessed is still
            // true at this point, so the finally block clears the state.
            if (DeepLinkUrl.Contains("alnonix://"))
            {
                return string.Empty;
            }
            // If no selected country is stored, the method skips the whole block, returns empty
            // and clears the state.
            var selectedCountry = await _sqLiteService.GetSelectedAppCountry();
            if(selectedCountry != null)
            {
                var country = selectedCountry.CountryCode;
                string getjobid = string.Empty;
                bool isjobidFound = false;
                Uri uri = new Uri(deeplinkUrl);
                foreach (var lastSegment in uri.Segments)
                {
                    getjobid = lastSegment.Replace("\\", string.Empty);
                    getjobid = getjobid.Replace("/", string.Empty);
                    int jobidvalue = -1;
                    if(int.TryParse(getjobid, out jobidvalue))
                    {
                        isjobidFound = true;
                        break;
                    } 
                }
                // The URL keeps no job id, so this returns the error text, and the finally block
                // clears the link because isAppLinkProcessed is still true.
                if (!isjobidFound)
                {
                    return _localizationService.GetLocalizedString("DeepLinkErrormessage");
                }

                _logger.Log("Found job id =" + getjobid);
                if (!string.IsNullOrEmpty(getjobid))
                {
                    var response = await _searchJobService.GetSearchByJobIdsAsync(new List<string>() { getjobid });
                    if (response != null && response.JobsItems != null && response.JobsItems.Count > 0)
                    {
                        _logger.Log("Found job id =" + getjobid + " jobs count=" + response.JobsItems.Count);
                        SearchJobItemBindableModel item = null;
                        // The search may return other jobs as well, so only an exact JobId match
                        // is used. If there is no match, the same deep link error text is
                        // returned.
                        var item1 = response.JobsItems.Find(j => j.JobId == getjobid);
                        if (item1 != null)
                        {
                            item = new SearchJobItemBindableModel(_localizationService) { Item = item1 };
                            // When the PIN login page is showing, the link is kept rather than
                            // opened. IsAppLinkInvoked stays true and isAppLinkProcessed is set to
                            // false, so this finally block keeps the URL. _isAppLinkDeferred makes
                            // the caller's finally block keep it too, which lets a later call
                            // process the same URL.
                            if(_navigationService.CurrentPage().BindingContext.GetType() == typeof(PinLoginViewModel))
                            {
                                this.SetIsAppLinkInvoked(true);
                                isAppLinkProcessed = false;
                                _isAppLinkDeferred = true;
                                _logger.Log("AppLinkService:ProcessAppLink:PinLoginViewModel");
                                return string.Empty;
                            }

                            _logger.Log("AppLinkService:ProcessAppLink:SearchJobDetailViewModel");
                            item.NavigationPage = NavigationPages.DeepLink;
                            // The country passed to the detail page comes from the stored selected
                            // app country, not from the link. The bool in the tuple is false.
                            await _navigationService.Navigate<SearchJobDetailViewModel, Tuple<SearchJobItemBindableModel, string, bool>>(new Tuple<SearchJobItemBindableModel, string, bool>(item, country, false));
                            _logger.Log("AppLinkService:ProcessAppLink:SearchJobDetailViewModel:Success");
                        }
                        else
                        {
                            return  _localizationService.GetLocalizedString("DeepLinkErrormessage");
                        }
                    }
                    else
                    {
                        return _localizationService.GetLocalizedString("DeepLinkErrormessage");
                    }
                }
            }
        }
        catch (Exception)
        {
            return _localizationService.GetLocalizedString("DeepLinkErrormessage");
        }
        finally
        {
            // This block runs on every return path above, including the error returns and the
            // custom-scheme exit, and clears the link unless it was put off at PIN login.
            if(isAppLinkProcessed)
            {
                this.IsAppLinkInvoked = false;
                this.CountryCode = string.Empty;
                this.JobId = string.Empty;
                this.DeepLinkUrl = string.Empty;
                _logger.Log("- - - Finally app link is processed - - -");
            }
        }
        return string.Empty;
    }

    /// <summary>
    /// Unlike the URL path, this method never puts the link off at PIN login, and its finally block
    /// always clears the link state. The detail page receives NavigationPages.Notifications and the
    /// country passed in by the caller.
    /// </summary>
    private async Task<string> ProcessNotificationAppLink(string appVersion, string mobilePlatform, string osVersion, string country, string jobId)
    {
        try
        {
            _logger.Log("Found job id =" + jobId);
            // An empty job id skips the lookup, so the method returns empty with the state
            // cleared.
            if (!string.IsNullOrEmpty(jobId))
            {
                var response = await _searchJobService.GetSearchByJobIdsAsync(new List<string>() { jobId });
                if (response != null && response.JobsItems != null && response.JobsItems.Count > 0)
                {
                    SearchJobItemBindableModel item = null;
                    var item1 = response.JobsItems.Find(j => j.JobId == jobId);
                    if (item1 != null)
                    {
                        item = new SearchJobItemBindableModel(_localizationService) { Item = item1 };

                        item.NavigationPage = NavigationPages.Notifications;
                        await _navigationService.Navigate<SearchJobDetailViewModel, Tuple<SearchJobItemBindableModel, string,bool>>(new Tuple<SearchJobItemBindableModel, string,bool>(item, country,false));
                    }
                    else
                    {
                        // The job came back from the search but without a matching id. The user
                        // sees the notification error text, and nothing opens.
                        return _localizationService.GetLocalizedString("NotificaitonLinkErrormessage");
                    }
                }
                else
                {
                    return _localizationService.GetLocalizedString("NotificaitonLinkErrormessage");
                }
            }
        }
        catch (Exception)
        {
            // Any exception from the search or the navigation ends in the same notification error
            // text rather than reaching the caller.
            return _localizationService.GetLocalizedString("NotificaitonLinkErrormessage");
        }
        finally
        {
            this.IsAppLinkInvoked = false;
            this.CountryCode = string.Empty;
            this.JobId = string.Empty;
            this.DeepLinkUrl = string.Empty;
        }
        return string.Empty;
    }

    /// <summary>
    /// With a stored URL, the link is valid when it contains the stored country's SitecoreUrl or
    /// the custom scheme. Without a URL, the stored CountryCode must equal the stored country's
    /// code exactly. With neither set, or with no stored country data, the result is false.
    /// </summary>
    public async Task<bool> CheckjoburlandLoggeduserCountryAreSame(string countrycode, string appVersion)
    {
        bool _isAppLinkValid = false;
        var countryList = await _sqLiteService.GetCountryDataFromDb();
        if (countryList != null)
        {

            if (!string.IsNullOrEmpty(DeepLinkUrl))
            {
                // Contains is a substring match, so the site URL may appear anywhere in the link.
                // For example, both its host and a query string holding it would pass.
                if (DeepLinkUrl.Contains(countryList.SitecoreUrl))
                {
                    _isAppLinkValid = true;
                }
                else if (DeepLinkUrl.Contains("alnonix://"))
                {
                    _isAppLinkValid = true;
                }
                else
                {
                    _isAppLinkValid = false;
                }
            }
            else if (!string.IsNullOrEmpty(CountryCode))
            {
                if (countryList.CountryCode == CountryCode)
                    _isAppLinkValid = true;
                else
                    _isAppLinkValid = false;
            }
            else
            {
                _logger.Log("deeplink url is coming null");
            }

        }
        else
        {
            _logger.Log("countryList is coming null from the local db");
        }
        return _isAppLinkValid;
    }
}
