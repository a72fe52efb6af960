/*
 * Lists the user's saved job alerts and lets the user view the jobs for an alert, edit its
 * frequency or delete it. Prepare loads the country from the local database and the alerts from
 * the search job service, then sets each alert's display fields. The delete and edit commands call
 * the service, set the toast fields and call Prepare("Reload"), which shows the toast once loading
 * ends. Viewing jobs turns an alert's stored filter into a job request, asking the Google Places
 * service for a radius when none is stored. Selectedfilters is shared: callers reset it before
 * GetFilterSelected appends to it.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CalreTix.Core.BlockModels;
using CalreTix.Core.Models;
using CalreTix.Core.Models.Parameters;
using CalreTix.Core.Services.Interfaces;
using CalreTix.Core.ViewModels.Base;
using static CalreTix.BusinessLogic.Constants;
using CalreTix.BusinessLogic.Exceptions;
using CalreTix.BusinessLogic.Models.Configuration;
using CalreTix.BusinessLogic.Models.SearchJob;
using CalreTix.BusinessLogic.Services.Interfaces;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Dynamic;
using System.Linq;
using System.Net.Http;
using System.Text.Json;
using System.Web;
using System.Windows.Input;

namespace CalreTix.Core.ViewModels.SearchJobManagement
{
    public partial class JobAlertsViewModel : BaseViewModel<string, ReturnButton>
    {
        private readonly ISearchJobService _searchJobService;
        private readonly ISqLiteService _iSqliteService;
        private readonly IConfigurationService _configurationService;
        /// <summary>
        /// Bound list of alerts; Prepare replaces it with a new reversed collection on each load,
        /// or sets it to null when the service returns no alerts.
        /// </summary>
        private ObservableCollection<JobAlert> _AlertJobList = new ObservableCollection<JobAlert>();
        /// <summary>
        /// Raw service response; ViewJobsCommand and CloseCommand read its JobAlerts, so they rely
        /// on Prepare having set it.
        /// </summary>
        private Alert _alertList;
        /// <summary>
        /// Taken from the loaded response and sent back with each update request in EditCommand.
        /// </summary>
        private string _contactId;
        private string _jobAlertCount;
        private string _dialogMessage;
        private bool _enableBackButton;
        private TypeButton _typeButton;
        /// <summary>
        /// Scratch list filled by GetAppliedFilters; every caller assigns a new list first, so each
        /// alert gets its own list.
        /// </summary>
        private List<string> _selectedfilters;
        private bool _displayToast;
        private bool _jobAlertCountVisible;
        private bool _viewLogsVisible;
        private string _selectedCountry;
        private readonly IColors _colors;


        public Alert AlertList
        {
            get => _alertList;
            set => SetProperty(ref _alertList, value);
        }

        public ObservableCollection<JobAlert> AlertJobList
        {
            get => _AlertJobList;
            set => SetProperty(ref _AlertJobList, value);
        }
        public string ContactId
        {
            get => _contactId;
            set => SetProperty(ref _contactId, value);
        }
        public string JobAlertCount
        {
            get => _jobAlertCount;
            set => SetProperty(ref _jobAlertCount, value);
        }
        public string DialogMessage
        {
            get => _dialogMessage;
            set => SetProperty(ref _dialogMessage, value);
        }
        public bool EnableBackButton
        {
            get => _enableBackButton;
            set => SetProperty(ref _enableBackButton, value);
        }
        public TypeButton ButtonType
        {
            get => _typeButton;
            set => SetProperty(ref _typeButton, value);
        }
        public List<string> Selectedfilters
        {
            get => _selectedfilters;
            set => SetProperty(ref _selectedfilters, value);
        }
        public bool DisplayToast
        {
            get => _displayToast;
            set => SetProperty(ref _displayToast, value);
        }
        public bool JobAlertCountVisible
        {
            get => _jobAlertCountVisible;
            set => SetProperty(ref _jobAlertCountVisible, value);
        }
        public bool ViewLogsVisible
        {
            get => _viewLogsVisible;
            set => SetProperty(ref _viewLogsVisible, value);
        }
        public string SelectedCountry
        {
            get => _selectedCountry;
            set => SetProperty(ref _selectedCountry, value);
        }
        /// <summary>
        /// The toolkit's source generator turns this field into the EmptyViewBlockVM property with
        /// change notification.
        /// </summary>
        [ObservableProperty]
        private EmptyViewBlockModel emptyViewBlockVM;

        public JobAlertsViewModel(IColors colors, ISearchJobService searchJobService, ISqLiteService sqLiteService, IServiceProvider serviceProvider, IConfigurationService configurationService)
            : base(colors, serviceProvider)
        {

            _searchJobService = searchJobService;
            _iSqliteService = sqLiteService;
            _configurationService = configurationService;
            // The empty view exists from construction, so Prepare can always set IsEmpty and its
            // texts on it.
            EmptyViewBlockVM = new EmptyViewBlockModel(LocalizationService, Logger);
            Header = LocalizationService.GetLocalizedString("JobAlerts");
        }

        /// <summary>
        /// Looks up the tapped alert by AlertID in the loaded response to get its stored filter.
        /// GetJobRequest runs before the null check, but navigation to the job search happens only
        /// when a filter exists.
        /// </summary>
        public Command ViewJobsCommand => new Command(
            async (selecteditem) =>
            {
                Analytics.LogAnalytics("jobalerts_jobs_view");
                JobAlert JobAlertItem = selecteditem as JobAlert;
                // Reads the filter from AlertList, not from the tapped item, so the request uses
                // the service copy of the alert.
                Filters filter = AlertList.JobAlerts.FirstOrDefault(m => m.AlertID == JobAlertItem.AlertID).Filter;
                JobRequest job = await GetJobRequest(filter);
                if (filter != null)
                {
                    var bindingParameters = new JobAlertParameterModel(filter.SearchKeyword, JobAlertItem.Place, job);
                    await NavigationService.Navigate<SearchJobSetViewModel, JobAlertParameterModel>(bindingParameters);
                }
            });

        public System.Windows.Input.ICommand CloseCommand => new Command(async () =>
        {
            // The caller learns whether alerts remain loaded: Update when JobAlerts is not null,
            // EmptyAlert otherwise.
            var viewResult = AlertList.JobAlerts != null ? ReturnButton.Update : ReturnButton.EmptyAlert;
            await NavigationService.Close(this, viewResult);
        });

        /// <summary>
        /// Asks for confirmation with the alert name inside the localized question; only YesDelete
        /// goes on to delete.
        /// </summary>
        public Command<JobAlert> DeleteCommand => new Command<JobAlert>(async (model) =>
        {
            var dialogViewParameterModel = new DialogViewParameterModel(null, TypeButton.JobAlertDelete, LocalizationService.GetLocalizedString("DeleteJobAlert"), LocalizationService.GetLocalizedString("DeleteJobAlertDescription") + " " + model.JobAlertName + " " + LocalizationService.GetLocalizedString("jobAlertWithQuestion"));
            // A cleared popup is given Cancel as its return data, which is not YesDelete, so
            // nothing is deleted.
            var result = (ReturnButton)await NavigationService.ShowPopupAsync<DialogViewModel>(viewModel => viewModel.Prepare(dialogViewParameterModel), new PopupClear { ReturnData = ReturnButton.Cancel });

            if (result == ReturnButton.YesDelete)
            {
                IsBusy = true;
                // The toast fields are set before the call; Prepare("Reload") later sees
                // DisplayToast and shows the success message after the list reloads.
                DisplayToast = true;
                ButtonType = TypeButton.Success;
                DialogMessage = LocalizationService.GetLocalizedString("JobAlertDeleted");
                DeleteAlert deleteAlert = new DeleteAlert();
                deleteAlert.AlertId = model.AlertID;

                try
                {
                    await _searchJobService.DeleteJobAlertsAsync(deleteAlert);
                }
                catch (Exception ex)
                {
                    // On failure the toast is switched off and the list is not reloaded, so no
                    // success message appears.
                    IsBusy = false;
                    DisplayToast = false;
                    Logger.Log(ex);
                    return;
                }
                Analytics.LogAnalytics("jobalerts_delete");
                IsBusy = false;
                // Prepare is async void, so the command ends here while the reload is still
                // running.
                Prepare("Reload");
            }
        }
        );
        /// <summary>
        /// Opens the edit popup with the alert's name, applied filter labels, filter and frequency.
        /// Only the button part of the returned tuple is used.
        /// </summary>
        public Command<JobAlert> EditCommand => new Command<JobAlert>(async (model) =>
        {
            Filters selectedFilters = model.Filter;
            // Reset before GetFilterSelected, which appends to this list rather than replacing it.
            Selectedfilters = new List<string>();
            if (model.Filter != null)
            {
                GetFilterSelected(selectedFilters);
            }
            var jobAlertEditModel = new JobAlertPopupParameterModel(TypeButton.EditJobAlert, model.JobAlertName, "", Selectedfilters, model.Filter, "", model.FrequencyType);
            // A cleared popup yields a tuple holding Cancel, which matches neither accepted
            // result.
            var result = ((Tuple<CreateJobAlert, ReturnButton>)await NavigationService.ShowPopupAsync<JobAlertPopupViewModel>(viewModel => viewModel.Prepare(jobAlertEditModel), new PopupClear { ReturnData = new Tuple<CreateJobAlert, ReturnButton>(null, ReturnButton.Cancel) })).Item2;
            if (result == ReturnButton.OkJob || result == ReturnButton.SameDayAlert)
            {
                IsBusy = true;
                DisplayToast = true;
                ButtonType = TypeButton.Success;
                DialogMessage = LocalizationService.GetLocalizedString("JobAlertUpdated");
                // OkJob stores frequency "1" and SameDayAlert stores "7"; GetFrequencyName then
                // sets the matching localized label. The model is changed in place before the
                // update call.
                model.FrequencyType = result == ReturnButton.OkJob ? "1" : "7";
                model.FrequencyName = GetFrequencyName(model.FrequencyType);
                // The update request carries just this one alert together with the contact id
                // loaded in Prepare.
                List<JobAlert> selectedJobAlert = new List<JobAlert>() { model };
                UpdateAlert updateAlert = new UpdateAlert();
                updateAlert.ContactId = ContactId;
                updateAlert.JobAlerts = selectedJobAlert;
                try
                {
                    await _searchJobService.UpdateJobAlertsAsync(updateAlert);
                }
                catch (Exception ex)
                {
                    IsBusy = false;
                    DisplayToast = false;
                    Logger.Log(ex);
                    return;
                }
                IsBusy = false;
                Prepare("Reload");
            }
        }
        );
        /// <summary>
        /// Loads the country and the alert list, then sets up each alert for display. It runs at
        /// startup and again after every delete or edit. Being async void, callers continue before
        /// it finishes. A null alert list returns early, leaving the list as it was but the screen
        /// no longer busy. A null JobAlerts shows the empty view instead.
        /// </summary>
        public override async void Prepare(string parameter)
        {
            try
            {
                ModuleName = "Jobalerts";
                EnableBackButton = false;
                IsBusy = true;
                JobAlertCountVisible = false;
                ViewLogsVisible = false;
                AppCountries appCountry = await _iSqliteService.GetCountryDataFromDb();
                if (appCountry != null)
                {
                    SelectedCountry = appCountry.CountryCode;
                    // Only these two country codes turn on the logs link, and the flag is copied
                    // onto every alert below.
                    if ((SelectedCountry == "US" || SelectedCountry == "CA"))
                    {
                        ViewLogsVisible = true;
                    }
                }

                AlertList = await _searchJobService.GetJobAlerts();
                if (AlertList != null)
                {
                    if (AlertList.JobAlerts != null)
                    {
                        EmptyViewBlockVM.IsEmpty = false;
                        ContactId = AlertList?.ContactId;
                        JobAlertCount = AlertList.JobAlerts.Count().ToString();
                        JobAlertCountVisible = AlertList.JobAlerts.Count() > 0;
                        foreach (var item in AlertList.JobAlerts)
                        {
                            item.FrequencyName = GetFrequencyName(item.FrequencyType);
                            // These two flags are worked out from Place before it is replaced by
                            // the value from the query string.
                            item.IsLocationVisible = string.IsNullOrEmpty(item.Place) ? true : false;
                            item.IsLocationHiddenVisible = !string.IsNullOrEmpty(item.Place) ? true : false;
                            item.ViewLogsVisible = ViewLogsVisible;
                            // A new list per alert, so each SelectedFilter holds only that alert's
                            // labels.
                            Selectedfilters = new List<string>();
                            if (item.Filter != null)
                            {
                                GetFilterSelected(item.Filter);
                                item.SelectedFilter = Selectedfilters;
                            }
                            // Replaces Place with the "place" value from the alert's query string,
                            // which may be null when the key is absent.
                            item.Place = GetPlace(item.QueryString);
                        }
                        AlertJobList = new ObservableCollection<JobAlert>(AlertList.JobAlerts);
                        // The shown order is the reverse of the order the service returned.
                        AlertJobList = new ObservableCollection<JobAlert>(AlertJobList.Reverse());
                        ModuleName = "Jobalerts";
                        Analytics.LogAnalytics("jobalerts_list_view");
                    }
                    else
                    {
                        AlertJobList = null;
                        JobAlertCount = string.Empty;
                        JobAlertCountVisible = false;
                        EmptyViewBlockVM.IsEmpty = true;
                        EmptyViewBlockVM.NoDataWarningText = LocalizationService.GetLocalizedString("NoJobAlert");
                        EmptyViewBlockVM.NoDataDescription = LocalizationService.GetLocalizedString("SearchJobAlert");
                    }
                }
                else
                {
                    IsBusy = false;
                    EnableBackButton = true;
                    return;
                }
                // Set only after a successful load; GetJobRequest may change it later from an
                // alert's selected distance.
                DefaultRadius = GetDefaultRadius();
                IsBusy = false;
                // True only after a delete or edit set it; DisplayToastMessage clears it so the
                // toast is shown once.
                if (DisplayToast)
                    await DisplayToastMessage();

                EnableBackButton = true;
            }
            catch (CustomHttpRequestException e)
            {
                // When the token handler deals with the error, the method returns without logging
                // or showing the error view.
                if (await HandleTokenRequiredException(e))
                    return;

                Logger.LogException(e, "");
                ShowErrorView(e);
            }
            catch (Exception ex)
            {
                // Busy is cleared before the token check so the screen is not left busy on this
                // path.
                IsBusy = false;

                if (await HandleTokenRequiredException(ex))
                    return;

                Logger.Log(ex);
            }
            finally
            {
                Logger.Log("Exit", "Prepare");
            }
        }

        /// <summary>
        /// HTML-decodes first so encoded separators become real ones before parsing; for example
        /// "kw=x&amp;amp;place=Paris" gives "Paris". Null or empty input is returned as it is.
        /// </summary>
        private string GetPlace(string queryString)
        {
            if (!string.IsNullOrEmpty(queryString))
            {
                var decoded = HttpUtility.HtmlDecode(queryString);
                NameValueCollection nameValueCollection = HttpUtility.ParseQueryString(decoded);
                return nameValueCollection.Get("place");
            }
            return queryString;
        }

        /// <summary>
        /// Base radius added to half the place's size in GetRadius; it comes from the selected
        /// distance or the configured country default.
        /// </summary>
        public int DefaultRadius { get; set; }
        /// <summary>
        /// Builds the job request from an alert's stored filter. Category lists are copied only
        /// when they have items, so empty lists become null. Any exception is logged and the
        /// request is returned without the filter.
        /// </summary>
        private async Task<JobRequest> GetJobRequest(Filters filter)
        {
            JobRequest job = new JobRequest();
            JobFilter jobFilter = new JobFilter();
            try
            {

                if (filter != null)
                {
                    jobFilter.Cities = filter?.Cities?.Count > 0 ? filter?.Cities : null;
                    jobFilter.Municipality = filter?.Municipality?.Count > 0 ? filter?.Municipality : null;
                    jobFilter.Company = filter?.Company?.Count > 0 ? filter?.Company : null;
                    jobFilter.ContractType = filter?.ContractType?.Count > 0 ? filter?.ContractType : null;
                    jobFilter.County = filter?.County?.Count > 0 ? filter?.County : null;
                    jobFilter.Education = filter?.Education?.Count > 0 ? filter?.Education : null;
                    jobFilter.EmploymentType = filter?.EmploymentType?.Count > 0 ? filter?.EmploymentType : null;
                    jobFilter.ExperienceLevel = filter?.ExperienceLevel?.Count > 0 ? filter?.ExperienceLevel : null;
                    jobFilter.Industries = filter?.Industries?.Count > 0 ? filter?.Industries : null;
                    jobFilter.ShowDisabilityIcon = filter?.ShowDisabilityIcon?.Count > 0 ? filter?.ShowDisabilityIcon : null;
                    jobFilter.JobOfferType = filter?.JobOfferType?.Count > 0 ? filter?.JobOfferType : null;
                    jobFilter.JobTypes = filter?.JobTypes?.Count > 0 ? filter?.JobTypes : null;
                    jobFilter.ManagementLevel = filter?.ManagementLevel?.Count > 0 ? filter?.ManagementLevel : null;
                    jobFilter.SalaryRangeLevels = filter?.SalaryRangeLevels?.Count > 0 ? filter?.SalaryRangeLevels : null;
                    jobFilter.Specialization = filter?.Specialization?.Count > 0 ? filter?.Specialization : null;
                    jobFilter.ScheduleType = filter?.ScheduleType?.Count > 0 ? filter?.ScheduleType : null;
                    jobFilter.WorkingHours = filter?.WorkingHours?.Count > 0 ? filter?.WorkingHours : null;
                    jobFilter.RemoteJobs = filter?.RemoteJobs?.Count > 0 ? filter?.RemoteJobs : null;
                    jobFilter.Sectors = filter?.Sectors?.Count > 0 ? filter?.Sectors : null;
                    jobFilter.PublicationDates = filter?.PublicationDates?.Count > 0 ? filter?.PublicationDates : null;
                    jobFilter.Place = filter.Place;
                    // Results always start from the first page.
                    jobFilter.Page = "1";
                    jobFilter.Longitude = filter.Longitude;
                    jobFilter.Latitude = filter.Latitude;
                    jobFilter.SelectedDistance = filter?.SelectedDistance?.Count > 0 ? filter?.SelectedDistance : null;

                    // A stored radius of 0 means none was saved, so the place is looked up to
                    // derive one; an alert without a place has none to look up. Any other value
                    // is used as it is.
                    if (filter.Radius == 0 && !string.IsNullOrEmpty(filter.Place))
                    {
                        // Asks the Google Places find-place-from-text service for candidates
                        // matching the stored place, using the platform's configured key.
                        string URL = $"https://maps.googleapis.com/maps/api/place/findplacefromtext/json?fields=formatted_address,geometry,place_id&inputtype=textquery&input={jobFilter.Place}&lat={filter.Latitude}&lang={filter.Longitude}&key={(OperatingSystem.IsAndroid() ? _configurationService.Configuration?.Android?.GooglePlacesApiKey : _configurationService.Configuration?.Ios?.GooglePlacesApiKey)}";
                        HttpClient client = new HttpClient();
                        string response = await client.GetStringAsync(URL);
                        JsonSerializerOptions options = new JsonSerializerOptions
                        {
                            PropertyNamingPolicy = new UpperCaseNamingPolicy(),
                            WriteIndented = true
                        };
                        var LocationDetailsJsonValue = JsonSerializer.Deserialize<LocationDetail>(response, options);
                        Candidate bestMatchingCity = null;
                        if (LocationDetailsJsonValue != null)
                        {
                            // An exact match on the formatted address is preferred, then the first
                            // candidate; the chosen address replaces the place sent with the
                            // request.
                            bestMatchingCity = LocationDetailsJsonValue.candidates.Find((m) => m.formatted_address == filter.Place);
                            if (bestMatchingCity == null)
                                bestMatchingCity = LocationDetailsJsonValue.candidates.FirstOrDefault();
                            if (bestMatchingCity != null)
                                jobFilter.Place = bestMatchingCity.formatted_address;
                        }
                        if (bestMatchingCity != null)
                        {
                            // Measures the diagonal of the candidate's viewport, southwest to
                            // northeast corner, in kilometres.
                            var distance = GetDistance(bestMatchingCity.geometry.viewport.southwest.lat, bestMatchingCity.geometry.viewport.northeast.lat, bestMatchingCity.geometry.viewport.southwest.lng, bestMatchingCity.geometry.viewport.northeast.lng, 'K');
                            if (jobFilter.SelectedDistance != null && jobFilter.SelectedDistance.Count > 0)
                            {
                                // The first selected distance value becomes the base radius; if it
                                // does not parse, DefaultRadius keeps its earlier value.
                                if (int.TryParse(jobFilter.SelectedDistance.FirstOrDefault().Value, out int radius))
                                {
                                    DefaultRadius = radius;
                                }
                            }
                            else
                            {
                                DefaultRadius = GetDefaultRadius();
                            }
                            // With no candidate this branch is skipped and Radius is left unset.
                            jobFilter.Radius = GetRadius(distance);
                        }
                    }
                    else
                    {
                        jobFilter.Radius = filter.Radius;
                    }
                    jobFilter.HasLocation = filter.HasLocation;
                    jobFilter.Language = (string)filter.Language;
                    // A stored limit of 0 is replaced by a page size of 10.
                    jobFilter.Limit = filter.Limit == 0 ? 10 : filter.Limit;
                    jobFilter.SearchKeyword = !string.IsNullOrEmpty(filter.SearchKeyword) ? filter.SearchKeyword : string.Empty;

                }
                job.Filter = jobFilter;
                return job;
            }
            catch (Exception ex)
            {
                IsBusy = false;
                Logger.Log(ex);
                return job;
            }
            finally
            {
                Logger.Log("Exit", "GetJobRequest");
            }

        }
        /// <summary>
        /// Uses the configured radius for the selected country, else the "Default" entry. If
        /// neither exists, int.Parse throws; the exception is caught and 0 is returned.
        /// </summary>
        private int GetDefaultRadius()
        {
            int radius = 0;
            try
            {
                string SelectedRadius = _configurationService?.Configuration?.RadiusLimit?.Find(m => m.Country == SelectedCountry)?.Radius.ToString() ?? string.Empty;
                if (string.IsNullOrEmpty(SelectedRadius))
                {
                    SelectedRadius = _configurationService?.Configuration?.RadiusLimit?.Find(m => m.Country == "Default")?.Radius.ToString() ?? string.Empty;
                }
                radius = int.Parse(SelectedRadius);
            }
            catch (Exception ex)
            {
                Logger.Log(ex.Message, "GetDefaultRadius");
                IsBusy = false;
            }
            return radius;
        }

        /// <summary>
        /// Half the distance rounded up, plus the base radius: a 25.3 km diagonal with a base of 20
        /// gives ceil(12.65) = 13, plus 20, so 33.
        /// </summary>
        private int GetRadius(double distance)
        {
            Logger.Log("Enter", "GetRadius");
            int radius = (int)Math.Ceiling(distance / 2) + DefaultRadius;
            Logger.Log("Exit", "GetRadius");
            return radius;
        }

        /// <summary>
        /// Great-circle distance by the spherical law of cosines. The angle in degrees times 60
        /// times 1.1515 gives statute miles, then it is scaled for the unit; 'M' and unknown units
        /// return miles.
        /// </summary>
        private double GetDistance(double lat1, double lat2, double lon1, double lon2, char unit = 'K')
        {
            Logger.Log("Enter", "GetDistance");
            double radLat1 = Math.PI * lat1 / 180;
            double radLat2 = Math.PI * lat2 / 180;
            double theta = lon1 - lon2;
            double radTheta = Math.PI * theta / 180;
            double dist = Math.Sin(radLat1) * Math.Sin(radLat2) + Math.Cos(radLat1) * Math.Cos(radLat2) * Math.Cos(radTheta);
            // Rounding can push the cosine just above 1, where Math.Acos would return NaN, so it
            // is clamped.
            if (dist > 1)
            {
                dist = 1;
            }
            dist = Math.Acos(dist);
            dist = dist * 180 / Math.PI;
            // For example, one degree of longitude at the equator gives 69.09 miles, or about
            // 111.19 km with 'K'.
            dist = dist * 60 * 1.1515;
            Logger.Log("Exit", "GetDistance");
            switch (unit)
            {
                case 'K':
                    return dist * 1.609344;
                case 'N':
                    return dist * 0.8684;
                case 'M':
                    return dist;
                default:
                    return dist;
            }
        }

        /// <summary>
        /// Any code other than "7", including null, is shown with the daily label.
        /// </summary>
        private string GetFrequencyName(string frequencyType)
        {
            string FrequencyName;
            switch (frequencyType)
            {
                case "1":
                    FrequencyName = LocalizationService.GetLocalizedString("JobAlertDaily");
                    break;
                case "7":
                    FrequencyName = LocalizationService.GetLocalizedString("JobAlertWeekly");
                    break;
                default:
                    FrequencyName = LocalizationService.GetLocalizedString("JobAlertDaily");
                    break;
            }
            return FrequencyName;
        }

        public bool IsDownloadVisible { get => false; }

        /// <summary>
        /// Shows the success toast with the button type and message set by the last command,
        /// discards the popup result and then clears the flag.
        /// </summary>
        private async Task DisplayToastMessage()
        {
            var dialogViewSuccessParameterModel = new DialogViewParameterModel(null, ButtonType, LocalizationService.GetLocalizedString("Success"), DialogMessage);
            _ = (ReturnButton)await NavigationService.ShowPopupAsync<ToastPopupViewModel>(viewModel => viewModel.Prepare(dialogViewSuccessParameterModel), new PopupClear { ReturnData = ReturnButton.Cancel });

            DisplayToast = false;
        }
        /// <summary>
        /// The order of these calls sets the order of the labels in Selectedfilters.
        /// </summary>
        private void GetFilterSelected(Filters selectedFilters)
        {
            GetAppliedFilters("Industries", selectedFilters.Industries);
            GetAppliedFilters("ShowDisabilityIcon", selectedFilters.ShowDisabilityIcon);
            GetAppliedFilters("SalaryRangeLevels", selectedFilters.SalaryRangeLevels);
            GetAppliedFilters("JobTypes", selectedFilters.JobTypes);
            GetAppliedFilters("Specialization", selectedFilters.Specialization);
            GetAppliedFilters("ScheduleType", selectedFilters.ScheduleType);
            GetAppliedFilters("ExperienceLevel", selectedFilters.ExperienceLevel);
            GetAppliedFilters("Education", selectedFilters.Education);
            GetAppliedFilters("WorkingHours", selectedFilters.WorkingHours);
            GetAppliedFilters("ManagementLevel", selectedFilters.ManagementLevel);
            GetAppliedFilters("Municipality", selectedFilters.Municipality);
            GetAppliedFilters("County", selectedFilters.County);
            GetAppliedFilters("Company", selectedFilters.Company);
            GetAppliedFilters("Cities", selectedFilters.Cities);
            GetAppliedFilters("ContractType", selectedFilters.ContractType);
            GetAppliedFilters("EmploymentType", selectedFilters.EmploymentType);
            GetAppliedFilters("JobOfferType", selectedFilters.JobOfferType);
            GetAppliedFilters("SelectedDistance", selectedFilters.SelectedDistance);
            GetAppliedFilters("RemoteJobs", selectedFilters.RemoteJobs);
            GetAppliedFilters("PublicationDates", selectedFilters.PublicationDates);
            GetAppliedFilters("Sectors", selectedFilters.Sectors);
        }
        /// <summary>
        /// Appends one label per category to Selectedfilters; null or empty lists add nothing.
        /// </summary>
        private void GetAppliedFilters(string filterName, List<Category>? categories)
        {
            if (categories != null && categories.Count > 0)
            {
                string applyfilter = string.Empty;
                foreach (var category in categories)
                {
                    if (!string.IsNullOrEmpty(applyfilter))
                    {
                        applyfilter += ",";
                    }
                    // Distance filters use the category Key as their label, while all other
                    // filters use Value.
                    if ("SelectedDistance" == filterName)
                    {
                        applyfilter += category.Key;
                        Selectedfilters.Add(category.Key);
                    }
                    else
                    {
                        applyfilter += category.Value;
                        Selectedfilters.Add(category.Value);
                    }
                }
            }

        }
    }
}
