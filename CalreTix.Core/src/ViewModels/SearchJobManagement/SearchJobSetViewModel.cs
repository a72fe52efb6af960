using System.Collections.ObjectModel;
using System.Windows.Input;
using CommunityToolkit.Mvvm.ComponentModel;
using Newtonsoft.Json;
using static CalreTix.BusinessLogic.Constants;
using CalreTix.BusinessLogic.Exceptions;
using CalreTix.BusinessLogic.Models.SearchJob;
using CalreTix.BusinessLogic.Services.Interfaces;
using CalreTix.Core.BlockModels;
using CalreTix.Core.Models;
using CalreTix.Core.Models.Bindable;
using CalreTix.Core.Models.Parameters;
using CalreTix.Core.Services.Interfaces;
using CalreTix.Core.ViewModels.Base;

namespace CalreTix.Core.ViewModels.SearchJobManagement;

/// <summary>
/// Job search: a keyword and a location, the results with their filters. It opens with a country
/// code, with a job alert's search, or with nothing (the country then comes from SQLite). Filters
/// holds the criteria of the search on screen; SearchJobsModel holds the server's answer with the
/// filters it offers. Works without sign-in; only creating a job alert asks for it.
/// </summary>
public partial class SearchJobSetViewModel : BaseViewModel<string>
{
    private readonly IColors _colors;
    private readonly ISearchJobService _searchJobService;
    private readonly ISqLiteService _sqLiteService;
    private readonly IConfigurationService _configurationService;
    private JobAlertParameterModel _jobAlertParameter;
    private int _pageNumber = 1;
    private bool _isLoadingMore;

    public SearchJobSetViewModel(IColors colors, IServiceProvider serviceProvider, ISearchJobService searchJobService, ISqLiteService sqLiteService, IConfigurationService configurationService)
        : base(colors, serviceProvider)
    {
        _colors = colors;
        _searchJobService = searchJobService;
        _sqLiteService = sqLiteService;
        _configurationService = configurationService;
        // LocationBlockModel greys the button while it looks a place up and sets these back after.
        SearchColor = colors.PrimaryOrange;
        SearchTextColor = colors.White;
        EmptyViewBlockVM = new EmptyViewBlockModel(LocalizationService, Logger);
        Header = LocalizationService.GetLocalizedString("findajob");
        SearchJobCommand = new Command(async () => await SearchJobsAsync());
    }

    [ObservableProperty] private string country;
    [ObservableProperty] private SearchJobsModel searchJobsModel;
    [ObservableProperty] private Filters filters;
    [ObservableProperty] private int defaultRadius;
    [ObservableProperty] private string searchKeyword;
    [ObservableProperty] private string locationText;
    [ObservableProperty] private bool hasLocation;
    [ObservableProperty] private double selectedLocationLatitude;
    [ObservableProperty] private double selectedLocationLongitude;
    [ObservableProperty] private double latitude1;
    [ObservableProperty] private double longitude1;
    [ObservableProperty] private double latitude2;
    [ObservableProperty] private double longitude2;
    [ObservableProperty] private Color searchColor;
    [ObservableProperty] private Color searchTextColor;
    [ObservableProperty] private string sortOption;
    [ObservableProperty] private ObservableCollection<SearchJobItemBindableModel> searchJobList = new();
    [ObservableProperty] private LocationBlockModel locationBlockVm;
    [ObservableProperty] private EmptyViewBlockModel emptyViewBlockVM;

    /// <summary>
    /// Searches anew with the keyword and location on screen. The parameter LocationBlockModel
    /// passes is not used.
    /// </summary>
    public ICommand SearchJobCommand { get; }

    /// <summary>
    /// What the filter screen prepares itself with again once a refresh it asked for is back.
    /// </summary>
    public Tuple<SearchJobSetViewModel, string> UpdateFilters { get; private set; }

    /// <summary>
    /// Appends the next page while fewer results are shown than the server counts.
    /// </summary>
    public ICommand LoadMoreCommand => new Command(async () =>
    {
        if (IsBusy || _isLoadingMore || SearchJobsModel == null || SearchJobList.Count >= SearchJobsModel.TotalNumberOfPosition)
            return;
        try
        {
            _isLoadingMore = true;
            var response = await _searchJobService.GetSearchJobListAsync(GetJobRequest(Filters, _pageNumber + 1));
            if (response?.JobsItems?.Count > 0)
            {
                _pageNumber++;
                foreach (var item in GetBindableItems(response.JobsItems))
                {
                    SearchJobList.Add(item);
                }
            }
        }
        catch (Exception ex)
        {
            if (await HandleTokenRequiredException(ex))
                return;
            Logger.LogException(ex);
        }
        finally
        {
            _isLoadingMore = false;
        }
    });

    /// <summary>
    /// Opens the job. The country goes along for the detail and save calls; false keeps the
    /// detail's "view application" button.
    /// </summary>
    public Command<SearchJobItemBindableModel> JobSelectedCommand => new Command<SearchJobItemBindableModel>(async (item) =>
    {
        if (item == null || IsButtonTapped)
            return;
        IsButtonTapped = true;
        await NavigationService.Navigate<SearchJobDetailViewModel, Tuple<SearchJobItemBindableModel, string, bool>>(new Tuple<SearchJobItemBindableModel, string, bool>(item, Country, false));
    });

    /// <summary>
    /// Opens the filters with this screen and the current sort choice. The filter screen reads
    /// the offered filters from SearchJobsModel, so it opens only once a search has answered.
    /// </summary>
    public ICommand FilterCommand => new Command(async () =>
    {
        if (SearchJobsModel == null || IsButtonTapped)
            return;
        IsButtonTapped = true;
        await NavigationService.Navigate<SearchJobDetailFilterViewModel, Tuple<SearchJobSetViewModel, string>>(new Tuple<SearchJobSetViewModel, string>(this, SortOption));
    });

    /// <summary>
    /// Creates a job alert for the search on screen through the alert popup in create mode. A
    /// guest gets the login or sign-up dialog instead, as when saving a job.
    /// </summary>
    public ICommand CreateJobAlertCommand => new Command(async () =>
    {
        try
        {
            var bullhornId = await _sqLiteService.GetBullhornId();
            if (string.IsNullOrEmpty(bullhornId))
            {
                var dialogViewParameterModel = new DialogViewParameterModel(null, TypeButton.Login_signup, LocalizationService.GetLocalizedString("Login_signup"), LocalizationService.GetLocalizedString("Login_PopupText"), "");
                await NavigationService.ShowPopupAsync<DialogViewModel>(viewModel => viewModel.Prepare(dialogViewParameterModel), new PopupClear() { ReturnData = ReturnButton.OK });
                return;
            }

            var parameter = new JobAlertPopupParameterModel(TypeButton.CreateSearchJobAlert, LocalizationService.GetLocalizedString("CreateJobAlert"), Filters?.SearchKeyword, null, Filters, string.Empty, string.Empty);
            var result = (Tuple<CreateJobAlert, ReturnButton>)await NavigationService.ShowPopupAsync<JobAlertPopupViewModel>(viewModel => viewModel.Prepare(parameter), new PopupClear { ReturnData = new Tuple<CreateJobAlert, ReturnButton>(null, ReturnButton.Cancel) });
            // Save answers the alert it checked and built; any other close answers Cancel.
            if (result?.Item1 == null)
                return;

            IsBusy = true;
            var response = await _searchJobService.CreateJobAlertsAsync(result.Item1);
            IsBusy = false;
            var dialogViewSuccessParameterModel = new DialogViewParameterModel(null, TypeButton.Success, LocalizationService.GetLocalizedString("Success"), response?.Message);
            await NavigationService.ShowPopupAsync<ToastPopupViewModel>(viewModel => viewModel.Prepare(dialogViewSuccessParameterModel), new PopupClear { ReturnData = ReturnButton.Cancel });
        }
        catch (CustomHttpRequestException ex)
        {
            if (await HandleTokenRequiredException(ex))
                return;
            ShowErrorView(ex);
        }
        catch (Exception ex)
        {
            IsBusy = false;
            if (await HandleTokenRequiredException(ex))
                return;
            Logger.LogException(ex);
        }
    });

    /// <summary>
    /// NavigationService keys the parameter by its type name, so a country code arrives under
    /// "String" and a job alert's search under "JobAlertParameterModel". A query that returns to
    /// this screen keeps the results and does not touch the parameter.
    /// </summary>
    public override void ApplyQueryAttributes(IDictionary<string, object> query)
    {
        if (query == null || query.Count == 0)
            return;
        if (query.ContainsKey(ReturnValue))
        {
            IsAvoidReload = true;
            return;
        }
        if (query.TryGetValue(nameof(JobAlertParameterModel), out var jobAlertParameter))
        {
            _jobAlertParameter = jobAlertParameter as JobAlertParameterModel;
            return;
        }
        base.ApplyQueryAttributes(query);
    }

    public override void Prepare(string parameter) => Country = parameter;

    /// <summary>
    /// The first search runs here, not on a return to this screen.
    /// </summary>
    public override async Task Initialize()
    {
        await base.Initialize();
        if (!IsAvoidReload)
            await LoadAsync();
    }

    /// <summary>
    /// Repeats the search on screen, or the opening load when no search has answered yet.
    /// </summary>
    protected override async Task ReloadAsync()
    {
        if (Filters == null)
            await LoadAsync();
        else
            await SearchAsync(Filters);
    }

    /// <summary>
    /// The radius configured for the country, else the "Default" entry, else 0.
    /// </summary>
    public int GetDefaultRadius()
    {
        var radiusLimit = _configurationService.Configuration?.RadiusLimit;
        var limit = radiusLimit?.Find(m => m.Country == Country) ?? radiusLimit?.Find(m => m.Country == "Default");
        return limit?.Radius ?? 0;
    }

    /// <summary>
    /// Searches again with the filter screen's choices (Item1), its sort choice (Item2) and the
    /// keyword and location of the search on screen. With a location, a chosen distance replaces
    /// the default radius.
    /// </summary>
    public async Task RefreshResults(Tuple<Filters, string, string> filters)
    {
        var criteria = filters.Item1;
        SortOption = filters.Item2;
        criteria.SearchKeyword = Filters?.SearchKeyword;
        criteria.Place = Filters?.Place;
        criteria.Latitude = Filters?.Latitude;
        criteria.Longitude = Filters?.Longitude;
        criteria.HasLocation = Filters?.HasLocation ?? false;
        criteria.Language = Filters?.Language;
        criteria.Limit = Filters?.Limit ?? 0;
        criteria.SelectedSortOrder = filters.Item2;
        if (criteria.HasLocation)
        {
            DefaultRadius = criteria.Radius > 0 ? criteria.Radius : GetDefaultRadius();
            criteria.Radius = GetRadius(GetDistance(Latitude1, Latitude2, Longitude1, Longitude2));
        }
        await SearchAsync(criteria);
    }

    /// <summary>
    /// Builds the location box, then runs the job alert's search, else the search last kept in
    /// SQLite for this country, else a search without keyword or location.
    /// </summary>
    private async Task LoadAsync()
    {
        try
        {
            ModuleName = "Jobs";
            if (string.IsNullOrEmpty(Country))
            {
                var appCountry = await _sqLiteService.GetCountryDataFromDb();
                Country = appCountry?.CountryCode;
            }
            LocationBlockVm = new LocationBlockModel(_colors, LocalizationService, Logger, NavigationService, Country)
            {
                ViewModel = this,
                Country = Country,
                GooglePlacesApiKey = OperatingSystem.IsAndroid() ? _configurationService.Configuration?.Android?.GooglePlacesApiKey : _configurationService.Configuration?.Ios?.GooglePlacesApiKey
            };
            DefaultRadius = GetDefaultRadius();

            var criteria = new Filters();
            string place = null;
            if (_jobAlertParameter?.SelectedFilters?.Filter != null)
            {
                criteria = GetFilters(_jobAlertParameter.SelectedFilters);
                place = _jobAlertParameter.Place;
            }
            else
            {
                var searchCriteria = await _sqLiteService.GetSearchCriteria();
                var jobRequest = string.IsNullOrEmpty(searchCriteria?.Data) ? null : JsonConvert.DeserializeObject<JobRequest>(searchCriteria.Data);
                if (jobRequest?.Filter != null && jobRequest.Filter.Country == Country)
                {
                    criteria = GetFilters(jobRequest);
                    place = searchCriteria.LocationText;
                }
            }
            SetSearchFields(criteria, place);
            await SearchAsync(criteria);
        }
        catch (Exception ex)
        {
            IsBusy = false;
            if (await HandleTokenRequiredException(ex))
                return;
            Logger.LogException(ex);
        }
    }

    /// <summary>
    /// A typed place that was not picked from the suggestions is looked up first; if it cannot be
    /// found the box shows it as invalid and nothing is searched. A new search drops the filters.
    /// </summary>
    private async Task SearchJobsAsync()
    {
        if (!string.IsNullOrWhiteSpace(LocationText) && !HasLocation)
        {
            await LocationBlockVm.GetLocationDetail(LocationText);
            if (!HasLocation)
            {
                LocationBlockVm.InvalidTextIsVisible = true;
                return;
            }
        }
        var criteria = new Filters
        {
            SearchKeyword = SearchKeyword ?? string.Empty,
            HasLocation = HasLocation
        };
        DefaultRadius = GetDefaultRadius();
        if (HasLocation)
        {
            criteria.Place = LocationText;
            criteria.Latitude = SelectedLocationLatitude;
            criteria.Longitude = SelectedLocationLongitude;
            criteria.Radius = GetRadius(GetDistance(Latitude1, Latitude2, Longitude1, Longitude2));
        }
        SortOption = null;
        await SearchAsync(criteria);
    }

    /// <summary>
    /// Runs the first page of a search and, once it answered, makes its criteria the ones on
    /// screen and keeps them in SQLite. A failed search leaves the previous results.
    /// </summary>
    private async Task SearchAsync(Filters criteria)
    {
        try
        {
            IsBusy = true;
            var jobRequest = GetJobRequest(criteria, 1);
            var response = await _searchJobService.GetSearchJobListAsync(jobRequest);
            _pageNumber = 1;
            Filters = criteria;
            // The filter screen restores its choices from SelectedFilters and reads it without a
            // null check, so the criteria stand in when the server sends none.
            if (response != null)
                response.SelectedFilters ??= criteria;
            SearchJobsModel = response;
            SearchJobList = new ObservableCollection<SearchJobItemBindableModel>(GetBindableItems(response?.JobsItems));
            EmptyViewBlockVM.IsEmpty = SearchJobList.Count == 0;
            EmptyViewBlockVM.NoDataWarningText = LocalizationService.GetLocalizedString("NoJobsFoundText");
            EmptyViewBlockVM.NoDataDescription = LocalizationService.GetLocalizedString("PleaseAdjustYourKeywordAndSearchAgain");
            UpdateFilters = new Tuple<SearchJobSetViewModel, string>(this, SortOption);
            await _sqLiteService.SaveSearchCriteria(new JobSearchCriteriaSqlData
            {
                LocationText = criteria.Place,
                SearchKeyWord = criteria.SearchKeyword,
                Data = JsonConvert.SerializeObject(jobRequest)
            });
            IsBusy = false;
        }
        catch (CustomHttpRequestException ex)
        {
            if (await HandleTokenRequiredException(ex))
                return;
            ShowErrorView(ex);
        }
        catch (Exception ex)
        {
            IsBusy = false;
            if (await HandleTokenRequiredException(ex))
                return;
            Logger.LogException(ex);
        }
    }

    /// <summary>
    /// Shows a restored search's keyword and place. The box is told the place is already resolved
    /// before it gets the text, since new text clears the location; the location is set after.
    /// </summary>
    private void SetSearchFields(Filters criteria, string place)
    {
        SearchKeyword = criteria.SearchKeyword;
        SortOption = criteria.SelectedSortOrder;
        if (!string.IsNullOrEmpty(place))
        {
            LocationBlockVm.SelectedText = place;
            LocationBlockVm.TextBlockModel.Text = place;
            LocationText = place;
        }
        HasLocation = criteria.HasLocation;
        SelectedLocationLatitude = criteria.Latitude ?? 0;
        SelectedLocationLongitude = criteria.Longitude ?? 0;
    }

    /// <summary>
    /// The request for one page of a search. Empty filter lists go as null and a limit of 0 as 10.
    /// </summary>
    private JobRequest GetJobRequest(Filters criteria, int page)
    {
        var limit = criteria.Limit == 0 ? 10 : criteria.Limit;
        return new JobRequest
        {
            Filter = new JobFilter
            {
                Country = Country,
                Page = page.ToString(),
                Offset = (page - 1) * limit,
                Limit = limit,
                SearchKeyword = criteria.SearchKeyword ?? string.Empty,
                Place = criteria.Place,
                Latitude = criteria.Latitude,
                Longitude = criteria.Longitude,
                HasLocation = criteria.HasLocation,
                Radius = criteria.Radius,
                Language = criteria.Language as string,
                SortOrder = criteria.SortOrder,
                SelectedSortOrder = criteria.SelectedSortOrder,
                SelectedDistance = Selected(criteria.SelectedDistance),
                Cities = Selected(criteria.Cities),
                Municipality = Selected(criteria.Municipality),
                Company = Selected(criteria.Company),
                ContractType = Selected(criteria.ContractType),
                County = Selected(criteria.County),
                Education = Selected(criteria.Education),
                EmploymentType = Selected(criteria.EmploymentType),
                ExperienceLevel = Selected(criteria.ExperienceLevel),
                Industries = Selected(criteria.Industries),
                ShowDisabilityIcon = Selected(criteria.ShowDisabilityIcon),
                JobOfferType = Selected(criteria.JobOfferType),
                JobTypes = Selected(criteria.JobTypes),
                ManagementLevel = Selected(criteria.ManagementLevel),
                SalaryRangeLevels = Selected(criteria.SalaryRangeLevels),
                Specialization = Selected(criteria.Specialization),
                ScheduleType = Selected(criteria.ScheduleType),
                WorkingHours = Selected(criteria.WorkingHours),
                RemoteJobs = Selected(criteria.RemoteJobs),
                Sectors = Selected(criteria.Sectors),
                PublicationDates = Selected(criteria.PublicationDates)
            }
        };
    }

    private static List<Category> Selected(List<Category> categories) => categories?.Count > 0 ? categories : null;

    /// <summary>
    /// The criteria of a request. Json.NET matches names without regard to case, so the request's
    /// lower-case and PascalCase keys land on the filter's fields.
    /// </summary>
    private static Filters GetFilters(JobRequest jobRequest)
    {
        return JsonConvert.DeserializeObject<Filters>(JsonConvert.SerializeObject(jobRequest.Filter));
    }

    private IEnumerable<SearchJobItemBindableModel> GetBindableItems(List<SearchJobModel> jobs)
    {
        return (jobs ?? new List<SearchJobModel>()).Select(job => new SearchJobItemBindableModel(LocalizationService)
        {
            Item = job,
            IsNewLabel = job.IsNewLabel,
            NavigationPage = NavigationPages.SearchSetViewPage
        }).ToList();
    }

    /// <summary>
    /// Half the diagonal of the chosen place's viewport, rounded up, plus the default radius. For
    /// example, 12.4 km gives Ceiling(6.2) = 7, and with DefaultRadius 25 the result is 32.
    /// </summary>
    private int GetRadius(double distance)
    {
        return (int)Math.Ceiling(distance / 2) + DefaultRadius;
    }

    /// <summary>
    /// Great-circle distance in kilometres by the spherical law of cosines.
    /// </summary>
    private static double GetDistance(double lat1, double lat2, double lon1, double lon2)
    {
        double radLat1 = Math.PI * lat1 / 180;
        double radLat2 = Math.PI * lat2 / 180;
        double radTheta = Math.PI * (lon1 - lon2) / 180;
        double dist = Math.Sin(radLat1) * Math.Sin(radLat2) + Math.Cos(radLat1) * Math.Cos(radLat2) * Math.Cos(radTheta);
        // Rounding can push the cosine slightly above 1, where Math.Acos gives NaN.
        if (dist > 1)
        {
            dist = 1;
        }
        dist = Math.Acos(dist) * 180 / Math.PI;
        return dist * 60 * 1.1515 * 1.609344;
    }
}
