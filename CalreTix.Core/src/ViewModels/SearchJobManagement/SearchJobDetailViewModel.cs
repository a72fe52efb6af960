/*
 * Backs a job detail page in an app built on MAUI and the CommunityToolkit MVVM library. Prepare
 * receives a tuple holding a search-result item, a country string and a flag that hides the
 * view-application button. It first fills the summary fields from that item, then fetches the full
 * record through the search job service and assigns it to JobDetails, whose setter works out the
 * branch and recruiter blocks, the apply-button state and several fields that override the summary
 * values. Commands then act on that shared state: apply, either through screener questions or
 * quick apply, or externally in the browser; save or unsave, each calling the server and then
 * patching a locally cached recommended-jobs list; and share, map, dial and email. Analytics
 * events are built from JobDetails, so they need the detail fetch to have succeeded.
 */
using System.Collections.ObjectModel;
using Newtonsoft.Json;
using System.Xml;
using Microsoft.Extensions.DependencyInjection;
using System.Windows.Input;
using Manpower.Biometric;
using CalreTix.BusinessLogic;
using static CalreTix.BusinessLogic.Constants;
using CalreTix.BusinessLogic.Exceptions;
using CalreTix.BusinessLogic.Models.SearchJob;
using CalreTix.BusinessLogic.Services.Interfaces;
using CalreTix.Core.Models;
using CalreTix.Core.Models.Bindable;
using CalreTix.Core.Models.Parameters;
using CalreTix.Core.Services;
using CalreTix.Core.Services.Interfaces;
using CalreTix.Core.ViewModels.Base;
using System.Text.Json;
using CommunityToolkit.Mvvm.ComponentModel;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.ApplicationModel.DataTransfer;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Devices;
using CommunityToolkit.Mvvm.Messaging;
using CalreTix.Core.Helpers;
using System.IO;

namespace CalreTix.Core.ViewModels.SearchJobManagement
{
    public partial class SearchJobDetailViewModel : BaseViewModel<Tuple<SearchJobItemBindableModel, string, bool>, bool>
    {
        #region Fields

        /// <summary>
        /// Screen height in device-independent units: the pixel height divided by the display
        /// density. For example, 2400 px at density 3 gives 800. Prepare subtracts a fixed 380 from
        /// this to size the scroll view.
        /// </summary>
        private double _screenHeight = DeviceDisplay.Current.MainDisplayInfo.Height / DeviceDisplay.Current.MainDisplayInfo.Density;
        private SearchJobItemBindableModel? _searchJobItemBindableModel;
        private JobDetailsModel _jobDetails = null;
        /// <summary>
        /// Starts true, but Prepare sets IsJobApplied to false before the details arrive, and
        /// SetJobApplyButtonName then copies the server's IsApplied value into it.
        /// </summary>
        private bool _isJobApplied = true;
        private string _country;
        private ICommand _closeCommandDeeplink;
        private bool _isExternalApply;
        private double _scrollViewHeight;
        private readonly ISearchJobService _searchJobService;
        private readonly IServiceProvider _serviceProvider;
        private string _jobTitle;
        private string _companyName;
        private string _jobIndustry;
        private string _jobEducation;
        private string _jobSalaryRate;
        private string _jobApplyButtonName;
        private bool _isExpired = false;
        private bool _isJobDescriptionVisible;
        private bool _isJCompanyDescriptionVisible;
        private bool _isJobRequirementsVisible;
        private string _jobCompanyDescription;
        private string _jobDescription;
        private string _jobRequirement;
        private string _jobPostade;
        private string _announcementDate;
        private string _noOfPositions;
        private string _jobType;
        private string _jobSpecializationName;
        private string _jobExperience;
        private string _jobFunctionalAreas;
        private string _employementType;
        private string _jobReference;
        private string _jobLocation;
        private bool _isSaveButtonTapped;
        /// <summary>
        /// Starts as an empty collection, so a binding to ScreenQuestions sees an empty list rather
        /// than null until the setter replaces it.
        /// </summary>
        private ObservableCollection<ScreenQuestionBindableModel> _screenQuestions = new ObservableCollection<ScreenQuestionBindableModel>();
        private readonly ISqLiteService _sqLiteService;
        private string _countryCode;
        private bool _locationWithOutLink;
        private bool _canJobApply;
        private string _remoteJobs;
        private readonly IColors _colors;
        private bool _locationWithLink;
        private string _branchInformation;
        private string _branchName;
        private string _branchMobileNumber;
        private string _recruiterName;
        private string _recruiterEmail;
        private string _recruiterPhoneNumber;
        private bool _isSavedIconVisible;
        /// <summary>
        /// The CommunityToolkit source generator turns this and the flags below into bindable
        /// properties with change notification: HideViewApplicationButton, IsJobBranchVisible and
        /// so on. Code must set the generated properties, not the fields, for the view to update.
        /// </summary>
        [ObservableProperty]
        private bool hideViewApplicationButton;
        /// <summary>
        /// Set by ShowBranchAndRecuriterDetails and possibly cleared again by
        /// BranchInformationAndNumber when every branch field is empty.
        /// </summary>
        [ObservableProperty]
        private bool isJobBranchVisible;

        /// <summary>
        /// Set by ShowBranchAndRecuriterDetails and possibly cleared again by RecruiterNameAndEmail
        /// when every recruiter field is empty.
        /// </summary>
        [ObservableProperty]
        private bool isJobRecruiterVisible;

        /// <summary>
        /// The next three flags are computed from the list item's Sector, Specialisations and
        /// Experience at the end of Prepare, not from JobDetails.
        /// </summary>
        [ObservableProperty]
        private bool isFunctionalAreaVisible;

        [ObservableProperty]
        private bool isSpecializationVisible;

        [ObservableProperty]
        private bool isExperienceVisible;

        #endregion

        #region Constructor

        /// <summary>
        /// Only stores the injected services. Colors and the provider also go to the base class. No
        /// data is loaded here; that happens in Prepare once navigation passes the tuple.
        /// </summary>
        public SearchJobDetailViewModel(
            IColors colors,
            ISearchJobService searchJobService,
            IServiceProvider serviceProvider,
            ISqLiteService sqLiteService) : base(colors,serviceProvider)
        {
            const string methodName = ".ctor";
            Logger.Log("Enter", methodName);
            _searchJobService = searchJobService;
            _serviceProvider = serviceProvider;
            Logger.Log("Exit", methodName);
            _sqLiteService = sqLiteService;
        }
        #endregion

        #region Properties

        /// <summary>
        /// Invoked near the end of Prepare after the detail fetch, whether the fetch succeeded or
        /// failed. It is skipped only when HandleTokenRequiredException reports that it handled the
        /// error, because Prepare returns early in that case.
        /// </summary>
        public Action DataLoaded { get; set; }

        /// <summary>
        /// Created once on first access through ??= and reused after that. It closes this page
        /// without passing a result value.
        /// </summary>
        public ICommand CloseCommandDeepLink => _closeCommandDeeplink ??= new Command(() =>
        {
            NavigationService.Close(this);
        });

        /// <summary>
        /// Header and the other ...Header/...Title properties are read-only localized labels. They
        /// are computed on each read and never raise change notifications.
        /// </summary>
        public string Header => LocalizationService.GetLocalizedString("ViewDetails");

        public double ScreenHeight
        {
            get => _screenHeight;
            set => SetProperty(ref _screenHeight, value);
        }

        public bool IsExternalApply
        {
            get => _isExternalApply;
            set => SetProperty(ref _isExternalApply, value);
        }

        public double ScrollViewHeight
        {
            get => _scrollViewHeight;
            set => SetProperty(ref _scrollViewHeight, value);
        }


        /// <summary>
        /// JobDetails is the server's full record. Setting it to non-null runs the derived-state
        /// helpers in a fixed order. The branch and recruiter flags must be set before
        /// BranchInformationAndNumber and RecruiterNameAndEmail read them. SetProperty must run
        /// first because each helper reads JobDetails back.
        /// </summary>
        public JobDetailsModel JobDetails
        {
            get => _jobDetails;
            set
            {
                SetProperty(ref _jobDetails, value);
                // A null value, such as a fetch that returned nothing, only clears the backing
                // field and leaves every field derived from the previous value as it was.
                if (value != null)
                {
                    ShowBranchAndRecuriterDetails();
                    BranchInformationAndNumber();
                    RecruiterNameAndEmail();
                    SetJobApplyButtonName();

                    // The values below overwrite those already set by the
                    // SearchJobItemBindableModel setter, so once details load, the server record
                    // wins for reference, type, location and employment type.
                    JobReference = value.JobId;
                    JobType = value.JobType;
                    // Salary and education are overwritten only when the server sends them. A null
                    // keeps the value taken from the list item.
                    if (value.SalaryRate != null)
                    {
                        JobSalaryRate = value.SalaryRate?.ToString();
                    }
                    // Replaces the list item's location with a version stripped of line breaks.
                    // LocationWithLink and LocationWithOutLink are not recomputed here.
                    JobLocation = GetGoodString(value.JobLocation);
                    EmployementType = value.EmploymentType;
                    // The list is joined with a comma and no space, so ["BSc","MSc"] becomes
                    // "BSc,MSc".
                    if (value.Education != null)
                    {
                        JobEducation = string.Join(",", value.Education);
                    }
                }
            }
        }

        /// <summary>
        /// Chooses one of three apply states from JobDetails. Applied shows the view-application
        /// label and turns off both the external and the in-app apply. External apply shows the
        /// external label and leaves CanJobApply at its previous value. Any other job shows the
        /// apply-now label and enables CanJobApply. Prepare can override all of this afterwards for
        /// expired jobs.
        /// </summary>
        private void SetJobApplyButtonName()
        {

            IsJobApplied = JobDetails.IsApplied;
            IsExternalApply = JobDetails.ExternalApply;
            // The applied check comes first, so a job that is both applied and external is treated
            // as applied, and IsExternalApply is forced back to false.
            if (IsJobApplied)
            {
                JobApplyButtonName = LocalizationService.GetLocalizedString("ViewApplication");
                // IsApplied
                IsExternalApply = false;
                CanJobApply = false;

            }
            else if (IsExternalApply)
            {
                // CanJobApply is not touched on this branch. On a freshly prepared page it is
                // still false from its default.
                JobApplyButtonName = LocalizationService.GetLocalizedString("ApplyExternal");
                // ApplyExternally
            }
            else
            {
                JobApplyButtonName = LocalizationService.GetLocalizedString("JobApplyDetailPage");
                // ApplyNow
                CanJobApply = true;
            }
        }
        /// <summary>
        /// Null or empty input gives an empty string. Otherwise CR and LF characters are removed
        /// without inserting spaces, so "Main St\r\nCity" becomes "Main StCity".
        /// </summary>
        private string GetGoodString(string locationText)
        {
            if (string.IsNullOrEmpty(locationText))
            {
                return string.Empty;
            }
            return locationText.Replace("\n", "").Replace("\r", "");
        }

        public string JobTitle
        {
            get => _jobTitle;
            set => SetProperty(ref _jobTitle, value);
        }
        public string CompanyName
        {
            get => _companyName;
            set => SetProperty(ref _companyName, value);
        }
        public string JobIndustryHeader => LocalizationService.GetLocalizedString("JobIndustryHeader");
        public string JobIndustry
        {
            get => _jobIndustry;
            set => SetProperty(ref _jobIndustry, value);
        }

        public string JobEducation
        {
            get => _jobEducation;
            set => SetProperty(ref _jobEducation, value);
        }
        public string JobSalaryRate
        {
            get => _jobSalaryRate;
            set => SetProperty(ref _jobSalaryRate, value);
        }

        /// <summary>
        /// Copies the list item's summary into the bindable fields before storing the item itself,
        /// so the page can show content before the detail fetch finishes. A null value skips the
        /// copying but still stores null, which later reads of _searchJobItemBindableModel.Item
        /// depend on not happening.
        /// </summary>
        public SearchJobItemBindableModel SearchJobItemBindableModel
        {
            get => _searchJobItemBindableModel;
            set
            {
                if (value != null)
                {
                    JobTitle = value.JobTitle;
                    CompanyName = value.CompanyName;
                    // Dates are converted to local time and formatted as day, full month name and
                    // four-digit year. The month name depends on the current culture.
                    JobPostade = value.Item.PublishfromDate.ToLocalTime().ToString("dd MMMM yyyy");
                    // A deadline equal to default(DateTime) is treated as absent and stored as
                    // null rather than being formatted as year 1.
                    AnnouncementDate = value.Item.ApplicationDeadlineDate == default ? null : value.Item.ApplicationDeadlineDate.ToLocalTime().ToString("dd MMMM yyyy");
                    NoOfPositions = value.Item.NoOfPositions;
                    JobIndustry = value.Domain;
                    // Condition for JobDesc,Comp.Desc,JobReq.Header.
                    IsJobDescriptionVisible = !string.IsNullOrWhiteSpace(value.Item?.PublicDescription);
                    IsJCompanyDescriptionVisible = !string.IsNullOrWhiteSpace(value.Item?.CompanyDescription);
                    IsJobRequirementsVisible = !string.IsNullOrWhiteSpace(value.Item?.Requirements);
                    JobDescription = GetHtmlString(value.Item?.PublicDescription);
                    JobCompanyDescription = GetHtmlString(value.Item?.CompanyDescription);
                    JobRequirments= GetHtmlString(value.Item?.Requirements);
                    // Location is taken here as the item provides it, line breaks included. The
                    // JobDetails setter later replaces it with a cleaned copy.
                    JobLocation = value.JobLocation;
                    EmployementType = value.EmploymentType;
                    JobSalaryRate = value.SalaryRate;
                    JobEducation = value.Education;
                    JobType = value.JobType;
                    RemoteJobs = value.RemoteJobs;
                    JobFunctionalAreas = value.Item.Sector;
                    JobExperience = value.Item.Experience;
                    // When a location exists, exactly one of the two location flags is true. The
                    // plain-text flag is true when the "jobs"/"IsLocationLink" feature is not
                    // blocked, and the link flag is true when it is blocked. An empty location
                    // hides both.
                    if (!string.IsNullOrWhiteSpace(JobLocation))
                    {
                        LocationWithOutLink = !AppConfigService
                        .IsFeatureBlocked(AppConfigModel, "jobs", "IsLocationLink");
                        LocationWithLink = !LocationWithOutLink;
                    }
                    else
                    {
                        LocationWithOutLink = false;
                        LocationWithLink = false;
                    }
                }
                // The item is stored after the fields above, so observers of
                // SearchJobItemBindableModel itself are notified last.
                SetProperty(ref _searchJobItemBindableModel, value);
            }
        }

        /// <summary>
        /// Reads the backing field directly, so it needs SearchJobItemBindableModel to have been
        /// set first. It raises no change notification of its own.
        /// </summary>
        public string JobTitleName => _searchJobItemBindableModel.JobTitle;
        public string JobTitlePosition => string.Format(LocalizationService.GetLocalizedString("ThisPositionWith"), JobTitleName);

        /// <summary>
        /// Stays false until JobDetails has loaded. ApplyCommand uses it to route to the
        /// screener-questions page instead of quick apply.
        /// </summary>
        public bool HasQuestion => _jobDetails != null && _jobDetails.HasScreenerQuestion;

        /// <summary>
        /// A null JobDetails formats a null company name, which String.Format renders as an empty
        /// string.
        /// </summary>
        public string JobEmploymentFrom => String.Format(LocalizationService.GetLocalizedString("JobEmploymentFrom"), _jobDetails?.CompanyName);

        public string Location => _jobDetails?.JobLocation;

        /// <summary>
        /// The country code passed as the second tuple item in Prepare. It is sent with the detail,
        /// save and unsave requests, and it gates the "US" cache update.
        /// </summary>
        public string Country => _country;

        public string JobApplyButtonName
        {    
            get => _jobApplyButtonName;
            set => SetProperty(ref _jobApplyButtonName, value);
        }
        public bool IsJobApplied
        {
            get => _isJobApplied;
            set => SetProperty(ref _isJobApplied, value);
        }
        public bool IsExpired
        {
            get => _isExpired;
            set => SetProperty(ref _isExpired, value);
        }

        public bool IsJobDescriptionVisible
        {
            get => _isJobDescriptionVisible;
            set => SetProperty(ref _isJobDescriptionVisible, value);
        }
        public bool IsJCompanyDescriptionVisible
        {
            get => _isJCompanyDescriptionVisible;
            set => SetProperty(ref _isJCompanyDescriptionVisible, value);
        }
        public bool IsJobRequirementsVisible
        {
            get => _isJobRequirementsVisible;
            set => SetProperty(ref _isJobRequirementsVisible, value);
        }

        public string JobCompanyTitle => LocalizationService.GetLocalizedString("JobCompany");
        public string JobCompanyDescription
        {
            get => _jobCompanyDescription;
            set => SetProperty(ref _jobCompanyDescription, value);
        }
        public string JobDescriptionTitle => LocalizationService.GetLocalizedString("JobDescriptionTitle");
        public string JobDescription
        {
            get => _jobDescription;
            set => SetProperty(ref _jobDescription, value);
        }
        public string JobRequirementTitle => LocalizationService.GetLocalizedString("JobRequirmentsHeader");
        public string JobRequirments
        {
            get => _jobRequirement; 
            set => SetProperty(ref _jobRequirement, value);
        }


        public string JobPostadeHeader => LocalizationService.GetLocalizedString("JobPostedDateHeader");
        public string JobPostade
        {
            get => _jobPostade;
            set => SetProperty(ref _jobPostade, value);
        }

        public string AnnouncementHeader => LocalizationService.GetLocalizedString("AnnouncementHeader");
        public string AnnouncementDate
        {
            get => _announcementDate;
            set => SetProperty(ref _announcementDate, value);
        }
        public string NoOfPositionsHeader => LocalizationService.GetLocalizedString("NoOfPositionsHeader");
        public string NoOfPositions
        {
            get => _noOfPositions;
            set => SetProperty(ref _noOfPositions, value);
        }

        public string JobTypeHeader => LocalizationService.GetLocalizedString("JobTypeHeader");
        public string JobType
        {
            get => _jobType;
            set => SetProperty(ref _jobType, value);
        }

        public string JobSpecializationHeader => LocalizationService.GetLocalizedString("JobSpecializationHeader");
        public string JobSpecializationName
        {
            get => _jobSpecializationName;
            set => SetProperty(ref _jobSpecializationName, value);
        }

        public string JobExperienceHeader => LocalizationService.GetLocalizedString("JobExperienceHeader");
        public string JobExperience
        {
            get => _jobExperience;
            set => SetProperty(ref _jobExperience, value);
        }

        public string JobFunctionalAreasHeader => LocalizationService.GetLocalizedString("JobFunctionalAreasHeader");
        public string JobFunctionalAreas
        {
            get => _jobFunctionalAreas;
            set => SetProperty(ref _jobFunctionalAreas, value);
        }

        public string EmployementType
        {
            get => _employementType;
            set => SetProperty(ref _employementType, value); 
        }

        public string JobHoursHeader => LocalizationService.GetLocalizedString("JobHoursHeader");

        public string JobReferenceHeader => LocalizationService.GetLocalizedString("JobReferenceHeader");
        public string JobReference
        {
            get => _jobReference;
            set => SetProperty(ref _jobReference, value);
        }
        public string JobLocationHeader => LocalizationService.GetLocalizedString("JobLocationHeader");
        public string JobLocation
        {
            get => _jobLocation;
            set => SetProperty(ref _jobLocation, value); 
        }

        public string CountryCode 
        { 
            get=>_countryCode; 
            set=>SetProperty(ref _countryCode, value);
        }
        public bool IsSaveButtonTapped
        {
            get => _isSaveButtonTapped;
            set => SetProperty(ref _isSaveButtonTapped, value);
        }
        public bool LocationWithOutLink
        {
            get => _locationWithOutLink;
            set => SetProperty(ref _locationWithOutLink, value);
        }
        public bool CanJobApply
        {
            get => _canJobApply;
            set => SetProperty(ref _canJobApply, value);
        }
        public string RemoteJobs
        {
            get=>_remoteJobs;
            set=>SetProperty(ref _remoteJobs, value);
        }
        /// <summary>
        /// Passing a single string to string.Join returns that string, with null becoming empty.
        /// This is therefore true when CompanyName is null or empty, or when details have not
        /// loaded.
        /// </summary>
        public bool JobEmploymentFromVisibility => string.IsNullOrEmpty(string.Join(",", _jobDetails?.CompanyName)) ? true : false;

        public bool LocationWithLink
        {
            get => _locationWithLink;
            set => SetProperty(ref _locationWithLink, value);
        }
        public string BranchInformation
        {
            get => _branchInformation;
            set => SetProperty(ref _branchInformation, value);
        }
        public string BranchName 
        {
            get => _branchName;
            set => SetProperty(ref _branchName, value); 
        }
        public string BranchMobileNumber
        {
            get => _branchMobileNumber;
            set => SetProperty(ref _branchMobileNumber, value);
        }
        public string RecruiterName
        {
            get => _recruiterName;
            set => SetProperty(ref _recruiterName, value);
        }
        public string RecruiterEmail
        {
            get => _recruiterEmail;
            set => SetProperty(ref _recruiterEmail, value);
        }
        public string RecruiterPhoneNumber
        { 
            get => _recruiterPhoneNumber;
            set => SetProperty(ref _recruiterPhoneNumber, value);
        }

        public bool IsSavedIconVisible
        {
            get => _isSavedIconVisible;
            set => SetProperty(ref _isSavedIconVisible, value);
        }
        public NavigationPages NavigatingPage { get; set; }

        /// <summary>
        /// True only when PublishfromDate equals default(DateTime). Any real date gives a non-empty
        /// formatted string, so the result is false. It reads the backing field, so it needs the
        /// item to be set.
        /// </summary>
        public bool PostDateVisibility => string.IsNullOrEmpty(string.Join(",", _searchJobItemBindableModel.Item.PublishfromDate !=default ? _searchJobItemBindableModel.Item.PublishfromDate.ToString("dd MMMM yyyy") : ""));

        /// <summary>
        /// True when JobDetails is null or its JobId is null or empty; string.Join with one string
        /// simply returns that string.
        /// </summary>
        public bool RefVisibility => string.IsNullOrEmpty(string.Join(",", _jobDetails?.JobId)) ? true : false;

        /// <summary>
        /// After replacing the collection, a change is raised for every property, so all bindings
        /// on the page refresh, not just the question list.
        /// </summary>
        public ObservableCollection<ScreenQuestionBindableModel> ScreenQuestions
        {
            get => _screenQuestions;
            set
            {
                SetProperty(ref _screenQuestions, value);
                RaiseAllPropertiesChanged();
            }
        }
        /// <summary>
        /// Set by ApplyCommand after it closes the page, once a child apply page reports success.
        /// </summary>
        public bool IsJobAppliedSuccess { get; set; }

        /// <summary>
        /// Closes the page through NavigationService.Close(this) without passing a result. Callers
        /// that need a result go through ApplyCommand instead.
        /// </summary>
        public async Task CloseWithJobAppliedResult()
        {
            await NavigationService.Close(this);

        }

        private ICommand _openLocationOnMapCommand;
        /// <summary>
        /// Does nothing unless JobDetails and both coordinate strings are present.
        /// </summary>
        public ICommand OpenLocationOnMapCommand => _openLocationOnMapCommand ??= new Command(async () =>
        {
            if (JobDetails != null && !string.IsNullOrEmpty(JobDetails.Latitude) && !string.IsNullOrEmpty(JobDetails.Longitude))
            {
                var location = new Microsoft.Maui.Devices.Sensors.Location
                {
                    Latitude = XmlConvert.ToDouble(JobDetails.Latitude),
                    Longitude = XmlConvert.ToDouble(JobDetails.Longitude)
                };
                await Microsoft.Maui.ApplicationModel.Map.OpenAsync(location);
            }
        });

        private ICommand _shareCommand;
        /// <summary>
        /// Logs the "job_share" event first and then opens the platform share sheet with the job's
        /// URL and the page's title. With no details loaded, nothing happens.
        /// </summary>
        public ICommand ShareCommand => _shareCommand ??= new Command(() =>
        {
            try
            {
                if (JobDetails != null)
                {
                    LogAnalytics("job_share");
                    ShareTextRequest request = new ShareTextRequest();
                    request.Uri = _jobDetails.JobUrl;
                    request.Title = JobTitle;
                    // The share request is started without being awaited, so the command returns
                    // immediately.
                    Microsoft.Maui.ApplicationModel.DataTransfer.Share.RequestAsync(request);
                }
            }
            catch (Exception ex)
            {
                Logger.LogException(ex);
                ShowErrorView(ex);
            }
        });


        private ICommand _launchDialpadCommand;
        /// <summary>
        /// The command parameter is placed into a tel: URI, so "+15551234" becomes "tel:+15551234",
        /// and the platform launcher handles it.
        /// </summary>
        public ICommand LaunchDialpadCommand => _launchDialpadCommand ??= new Command(number =>
        {
            Microsoft.Maui.ApplicationModel.Launcher.OpenAsync($"tel:{number}");
        });

        /// <summary>
        /// Unlike the other commands, a new Command is built on every property read rather than
        /// cached.
        /// </summary>
        public ICommand LaunchEmailCommand => new Command(async emailid => {
            try
            {
                // The parameter must be a string. A null or empty address ends the command with no
                // action.
                var messaggeto = (string)emailid;
                if (string.IsNullOrEmpty(messaggeto))
                    return;

                if (Microsoft.Maui.ApplicationModel.Communication.Email.Default.IsComposeSupported)
                {
                    var message = new Microsoft.Maui.ApplicationModel.Communication.EmailMessage
                    {
                        To = new List<string> { messaggeto },
                        BodyFormat = Microsoft.Maui.ApplicationModel.Communication.EmailBodyFormat.PlainText
                    };
                    await Microsoft.Maui.ApplicationModel.Communication.Email.Default.ComposeAsync(message);
                }
            }
            catch (Exception ex)
            {
                Logger.LogException(ex);
            }

        });

        private ICommand _applyExternalCommand;
        /// <summary>
        /// Opens the job's external apply URL in the browser after logging "add_to_cart".
        /// IsButtonTapped guards against a second tap while the browser is opening, and the finally
        /// block releases it on every path.
        /// </summary>
        public ICommand ApplyExternalCommand => _applyExternalCommand ??= new Command(async _ =>
        {
            try
            {
                if (!IsButtonTapped)
                {
                    IsButtonTapped = true;
                    LogAnalytics("add_to_cart");
                    // A null or relative ExternalApplyUrl makes the Uri constructor throw. The
                    // catch block only logs it, and the tap flag is still reset.
                    await Microsoft.Maui.ApplicationModel.Browser.OpenAsync(new Uri(JobDetails.ExternalApplyUrl));
                }
            }
            catch (Exception ex)
            {
                Logger.LogException(ex);
            }
            finally
            {
                IsButtonTapped = false;
            }
        });

        private ICommand _applyCommand;
        /// <summary>
        /// Routes an in-app application to one of two child pages, depending on HasQuestion. Both
        /// receive JobDetails and the country. When the child page returns true, this page closes
        /// with a true result and IsJobAppliedSuccess is set.
        /// </summary>
        public ICommand ApplyCommand => _applyCommand ??= new Command(async _ =>
        {
            try
            {
                // Marks the button as busy for the whole navigation. This command sets the flag
                // but does not check it before starting.
                IsButtonTapped = true;
                LogAnalytics("add_to_cart");

                if (HasQuestion)
                {
                    // The originating page recorded on the list item is copied onto the details so
                    // the child page has it.
                    _jobDetails.NavigatingPage = NavigatingPage;
                    var navigateToScreenQuestion = await NavigationService.Navigate<ScreenQuestionsViewModel, Tuple<JobDetailsModel, string>, bool>(Tuple.Create(_jobDetails, _country));
                    if (navigateToScreenQuestion)
                    {
                        // Closing happens before IsJobAppliedSuccess is set, so code that runs
                        // during the close sees the old value.
                        await NavigationService.Close(this, true);
                        IsJobAppliedSuccess = true;
                    }
                }
                else
                {
                    _jobDetails.NavigatingPage = NavigatingPage;
                    // Quick apply receives an empty answer list, because this path is only taken
                    // when the job has no screener questions.
                    bool quickApply = await NavigationService.Navigate<QuickApplyViewModel, Tuple<JobDetailsModel, List<QuestionAnswer>, string>, bool>(Tuple.Create(_jobDetails, new List<QuestionAnswer>(), _country));
                    if (quickApply)
                    {
                        await NavigationService.Close(this, true);
                        IsJobAppliedSuccess = true;
                    }
                }
            }
            catch (Exception ex)
            {
                IsButtonTapped = false;
                Logger.LogException(ex);
            }
            finally
            {
                IsButtonTapped = false;
            }
        });

        private Command _NavigateToSavedJobsCommand;
        /// <summary>
        /// Opens the saved-jobs list with the SelmeTec command type.
        /// </summary>
        public Command NavigateToSavedJobsCommand => _NavigateToSavedJobsCommand ??= new Command(async () =>
        {
            var savedJobsParameterModel = new SavedJobsParameterModel(JobCommandType.SelmeTec);
            await NavigationService.Navigate<SavedJobViewModel, SavedJobsParameterModel>(savedJobsParameterModel);
        });
        #endregion

        #region Commmands
        private string _bullhornId;
        /// <summary>
        /// Read by LogAnalytics: a non-empty value reports the user as "logged in", and an empty or
        /// null value as "not logged in".
        /// </summary>
        public string BullhornId
        {
            get => _bullhornId;
            set => SetProperty(ref _bullhornId, value);
        }


        /// <summary>
        /// Saves the current job on the server. A new Command is created on each read.
        /// IsSaveButtonTapped is shared with UnsaveJobCommand, so a save and an unsave cannot
        /// overlap.
        /// </summary>
        public Command SaveJobCommand
        {
            get => new Command(async () =>
            {
                try
                {
                    // A non-empty id from local storage is taken to mean the user is signed in.
                    // Otherwise the login/sign-up dialog is shown and no request is made.
                    var IsAuthenTicated = await _sqLiteService.GetBullhornId();
                    if (!string.IsNullOrEmpty(IsAuthenTicated))
                    {
                        if (SearchJobItemBindableModel != null && !IsSaveButtonTapped)
                        {
                            IsSaveButtonTapped = true;
                            IsSavedIconVisible = false;
                            IsBusy = true;
                            // The save icon is hidden and IsBusy is set before the request, and
                            // both are restored on every path below, including the catch blocks.
                            var response = await _searchJobService.GetSaveJobAsync(SearchJobItemBindableModel.Item.JobItemId, Country);
                            DialogViewParameterModel dialogViewSuccessParameterModel;
                            if (response != null)
                            {
                                // A Status of 1000 takes the success path. Any other status, or a
                                // null response, shows the save error toast instead.
                                if (response.Status == 1000)
                                {
                                    // Update the Binding Seachresults
                                    SearchJobItemBindableModel.IsSaved = true;
                                    dialogViewSuccessParameterModel = new DialogViewParameterModel(null, TypeButton.LongLoader, null, LocalizationService.GetLocalizedString(("SavedJobMessage")), "");
                                    IsSaved = true;
                                    // My jobs, when open below, fetches its saved list again.
                                    WeakReferenceMessenger.Default.Send(new SavedJobActionModel { ActionType = ListOperations.Add });
                                    //Update the Db with response data
                                    if (Country == "US")
                                    {
                                        try
                                        {
                                            var _dataBaseService = MauiServiceProvider.GetService<IDataBaseService>();
                                            var data = await _dataBaseService.GetDataAsync();
                                            // The local cache stores whole responses keyed by
                                            // MethodName. The "RecommendedJobs" entry holds a
                                            // serialized SearchJobsModel, and the matching job's
                                            // IsSaved is flipped before the JSON is written back,
                                            // so the cached recommendations match the server.
                                            var sqlData = data?.Where(x => x.MethodName.Equals("RecommendedJobs")).FirstOrDefault();
                                            if (sqlData != null)
                                            {
                                                var dbJobs = JsonConvert.DeserializeObject<SearchJobsModel>(sqlData.ResponseData);
                                                // If the job is not in the cached list, job is null
                                                // and the next line throws into the inner catch.
                                                // That catch only logs, so the save is still
                                                // reported as successful.
                                                var job = dbJobs.JobsItems.FirstOrDefault(x => x.JobItemId == SearchJobItemBindableModel.Item.JobItemId);
                                                job.IsSaved = true;
                                                sqlData.ResponseData = JsonConvert.SerializeObject(dbJobs);
                                                await _dataBaseService.UpdateDataAsync(sqlData);
                                            }
                                        }
                                        catch (Exception ex)
                                        {
                                            Logger.LogException(ex);
                                        }
                                    }
                                }
                                else
                                {
                                    dialogViewSuccessParameterModel = new DialogViewParameterModel(null, TypeButton.ApplicationFailText, null, LocalizationService.GetLocalizedString("SaveJobErrorMessage"), "");
                                }
                            }
                            else
                            {
                                dialogViewSuccessParameterModel = new DialogViewParameterModel(null, TypeButton.ApplicationFailText, null, LocalizationService.GetLocalizedString("SaveJobErrorMessage"), "");
                            }

                            // "add_to_wishlist" is logged after both success and failure
                            // responses, before the toast.
                            LogAnalytics("add_to_wishlist");
                            IsBusy = false;
                            IsSavedIconVisible = true;
                            // The toast is awaited, so IsSaveButtonTapped stays set until the
                            // popup returns, which blocks repeated taps meanwhile.
                            await NavigationService.ShowPopupAsync<ToastPopupViewModel>(viewModel => viewModel.Prepare(dialogViewSuccessParameterModel), new PopupClear() { ReturnData = ReturnButton.OK });

                            // If an exception is thrown before this line, the catch blocks below
                            // clear IsSaveButtonTapped and IsBusy.
                            IsSaveButtonTapped = false;
                        }
                    }
                    else
                    {
                        // The dialog's result is cast and discarded. The user has to start the
                        // save again after signing in.
                        var dialogViewParameterModel = new DialogViewParameterModel(null, TypeButton.Login_signup, LocalizationService.GetLocalizedString("Login_signup"), LocalizationService.GetLocalizedString("Login_PopupText"), "");
                        _ = (ReturnButton)await NavigationService.ShowPopupAsync<DialogViewModel>(viewModel => viewModel.Prepare(dialogViewParameterModel), new PopupClear() { ReturnData = ReturnButton.OK });
                    }

                }
                catch (CustomHttpRequestException ex)
                {
                    // UI flags are restored before the token check, so the page is usable again
                    // even when HandleTokenRequiredException takes over.
                    IsBusy = false;
                    IsSavedIconVisible = true;
                    IsSaveButtonTapped = false;
                    // When the handler deals with the exception, the error view is not shown.
                    if (await HandleTokenRequiredException(ex))
                    {
                        return;
                    }
                    ShowErrorView(ex);
                }
                catch (Exception ex)
                {
                    // Other exceptions are logged and passed to the same token handler, but its
                    // result is ignored and no error view is shown.
                    IsBusy = false;
                    IsSavedIconVisible = true;
                    IsSaveButtonTapped = false;
                    Logger.LogException(ex);
                    await HandleTokenRequiredException(ex);
                }
            });
        }
        public Command UnsaveJobCommand
        {
            // Unlike save, this does not check for a login.
            get => new Command(async () =>
            {
                // Mirrors the save flow for removal, with the same shared tap guard, busy flag and
                // icon toggling.
                if (SearchJobItemBindableModel != null && !IsSaveButtonTapped)
                {
                    IsSaveButtonTapped = true;
                    IsSavedIconVisible = false;
                    IsBusy = true;
                    try
                    {
                        // A Status of 1000 is success. Any other status, or a null response, shows
                        // the unsave error toast.
                        var response = await _searchJobService.RemoveSaveJobAsync(SearchJobItemBindableModel.Item.JobItemId, Country);
                        DialogViewParameterModel dialogViewSuccessParameterModel;
                        if (response != null)
                        {
                            if (response.Status == 1000)
                            {
                                // Update the Binding Responce
                                SearchJobItemBindableModel.IsSaved = false;

                                // UpdateSavedJob copies the item's IsSaved, which was just set to
                                // false, into IsSaved. The following line then sets the same value
                                // again directly.
                                UpdateSavedJob();
                                IsSaved = false;
                                //Update the Db with response data
                                if (Country == "US")
                                {
                                    try
                                    {
                                        var _dataBaseService = MauiServiceProvider.GetService<IDataBaseService>();
                                        var data = await _dataBaseService.GetDataAsync();
                                        var sqlData = data?.Where(x =>
                                               x.MethodName.Equals("RecommendedJobs")).FirstOrDefault();
                                        if (sqlData != null)
                                        {
                                            var dbJobs = JsonConvert.DeserializeObject<SearchJobsModel>(sqlData.ResponseData);
                                            // As with saving, a job missing from the cached list
                                            // throws into the inner catch, which only logs it.
                                            var job = dbJobs.JobsItems.FirstOrDefault(x => x.JobItemId == SearchJobItemBindableModel.Item.JobItemId);
                                            job.IsSaved = false;
                                            sqlData.ResponseData = JsonConvert.SerializeObject(dbJobs);
                                            await _dataBaseService.UpdateDataAsync(sqlData);
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        Logger.LogException(ex);
                                    }
                                }
                                dialogViewSuccessParameterModel = new DialogViewParameterModel(null, TypeButton.LongLoader, null, LocalizationService.GetLocalizedString("UnsavedJobMessage"), "");
                            }
                            else
                            {
                                dialogViewSuccessParameterModel = new DialogViewParameterModel(null, TypeButton.ApplicationFailText, null, LocalizationService.GetLocalizedString("UnSaveJobErrorMessage"), "");
                            }
                        }
                        else
                        {
                            dialogViewSuccessParameterModel = new DialogViewParameterModel(null, TypeButton.ApplicationFailText, null, LocalizationService.GetLocalizedString("UnSaveJobErrorMessage"), "");
                        }
                        // These run after any response that did not throw, success or failure
                        // alike.
                        IsBusy = false;
                        IsSavedIconVisible = true;
                        // Unlike save, which sends its Add message only on success, the Remove
                        // message is sent even after a failed status or a null response.
                        WeakReferenceMessenger.Default.Send<SavedJobActionModel>(new SavedJobActionModel()
                        {
                            ActionType = ListOperations.Remove
                        });

                        await NavigationService.ShowPopupAsync<ToastPopupViewModel>(viewModel => viewModel.Prepare(dialogViewSuccessParameterModel), new PopupClear() { ReturnData = ReturnButton.OK });
                        IsSaveButtonTapped = false;
                    }
                    catch (Exception ex)
                    {
                        // Every exception is logged and the UI flags are restored. The token
                        // handler's result is ignored and no error view is shown.
                        Logger.LogException(ex);
                        IsBusy = false;
                        IsSavedIconVisible = true;
                        IsSaveButtonTapped = false;
                        await HandleTokenRequiredException(ex);
                    }
                }
            });

        }
        #endregion

        #region Analytics
        /// <summary>
        /// Builds one analytics event from JobDetails. If JobDetails is null, the first dereference
        /// throws, the catch only logs it, and no event is sent. Callers use "view_item",
        /// "add_to_cart", "add_to_wishlist" and "job_share".
        /// </summary>
        private void LogAnalytics(string eventName)
        {
            try
            {
                // Each missing text value is sent as "na". The value, currency and apply_resume
                // entries are fixed constants sent with every event.
                var jobDetailsModel = JobDetails;
                var educationString = GoogleAnalyticsHelper.GetEducationString(jobDetailsModel.Education);
                // For example, location "Paris", an empty education string, a null salary and
                // JobType "Full time" give "Location:Paris | Education:na | Salary:na | Hours:Full
                // time".
                var vacancyDetails = "Location:" + (!string.IsNullOrEmpty(jobDetailsModel.JobLocation) ? jobDetailsModel.JobLocation : "na")
                                   + " | Education:" + (!string.IsNullOrEmpty(educationString) ? educationString : "na")
                                   + " | Salary:" + (jobDetailsModel.SalaryRate != null && !string.IsNullOrEmpty(jobDetailsModel.SalaryRate.ToString()) ? jobDetailsModel.SalaryRate : "na")
                                   + " | Hours:" + (!string.IsNullOrEmpty(jobDetailsModel.JobType) ? jobDetailsModel.JobType : "na");
                var parameters = new Dictionary<string, object>
            {
                { "vacancy_details", vacancyDetails },
                { "vacancy_id", jobDetailsModel.JobId },
                { "vacancy_title", !string.IsNullOrEmpty(jobDetailsModel.JobTitle) ? jobDetailsModel.JobTitle : "na" },
                { "vacancy_industry", !string.IsNullOrEmpty(jobDetailsModel.Domain) ? jobDetailsModel.Domain : "na" },
                { "vacancy_employer", !string.IsNullOrEmpty(jobDetailsModel.CompanyName) ? jobDetailsModel.CompanyName : "na" },
                { "vacancy_employment_type", !string.IsNullOrEmpty(jobDetailsModel.EmploymentType) ? jobDetailsModel.EmploymentType : "na" },
                { "vacancy_pay_rate", jobDetailsModel.SalaryRate != null && !string.IsNullOrEmpty(jobDetailsModel.SalaryRate.ToString()) ? jobDetailsModel.SalaryRate : "na" },
                { "vacancy_location", !string.IsNullOrEmpty(jobDetailsModel.JobLocation) ? jobDetailsModel.JobLocation : "na" },
                { "vacancy_education", !string.IsNullOrEmpty(educationString) ? educationString : "na" },
                { "vacancy_salary", jobDetailsModel.SalaryRate != null && !string.IsNullOrEmpty(jobDetailsModel.SalaryRate.ToString()) ? jobDetailsModel.SalaryRate : "na" },
                { "vacancy_hours", !string.IsNullOrEmpty(jobDetailsModel.JobType) ? jobDetailsModel.JobType : "na" },
                { "apply_resume", "na" },
                { "value", 1000d },
                { "currency", "EUR" },

            };
                // Every event except "job_share" carries an items list holding this one job.
                if (eventName != "job_share")
                    parameters.Add("items", GetJobItemsList(new ObservableCollection<JobDetailsModel> { jobDetailsModel }));

                // Only "view_item" gets the list name, and it is always "Search Results".
                if(eventName == "view_item")
                    parameters.Add("item_list_name", "Search Results");

                // The status comes from BullhornId on this view model, not from the stored id that
                // SaveJobCommand checks.
                parameters.Add("user_status", !string.IsNullOrEmpty(BullhornId) ?  "logged in" : "not logged in");
                Analytics.LogAnalytics(eventName, parameters);
            }
            catch (Exception ex)
            {
                Logger.LogException(ex);
            }
        }
        /// <summary>
        /// Turns each job into an item dictionary with a fixed price of 0.001 and "na" for empty
        /// text. A null or empty input gives an empty list.
        /// </summary>
        private List<Dictionary<string, object>> GetJobItemsList(ObservableCollection<JobDetailsModel> jobsList)
        {
            List<Dictionary<string, object>> ItemList = new List<Dictionary<string, object>>();
            if (jobsList != null && jobsList.Any())
            {
                // Count() and the indexer walk the list in order, so the items keep the order of
                // the input.
                for (int i = 0; i < jobsList.Count(); i++)
                {
                    var jobDetails = jobsList[i];
                    var item = new Dictionary<string, object>
                {
                    { "item_id", jobDetails.JobId },
                    { "item_name", !string.IsNullOrEmpty(jobDetails.JobTitle) ? jobDetails.JobTitle : "na" },
                    { "item_brand", !string.IsNullOrEmpty(jobDetails.CompanyName) ? jobDetails.CompanyName : "na" },
                    { "item_category", !string.IsNullOrEmpty(jobDetails.Domain) ? jobDetails.Domain : "na" },
                    { "item_variant", !string.IsNullOrEmpty(jobDetails.EmploymentType) ? jobDetails.EmploymentType : "na" },
                    { "price", 0.001 },

                };
                    ItemList.Add(item);
                }
            }

            return ItemList;
        }

        #endregion
        #region Methods
        /// <summary>
        /// Reloading runs the base Initialize and nothing specific to this page. The job data is
        /// loaded only by Prepare.
        /// </summary>
        protected override async Task ReloadAsync()
        {
            const string methodName = "ReloadAsync";
            Logger.Log("Enter", methodName);
            await Initialize();

            Logger.Log("Exit", methodName);
        }
        /// <summary>
        /// Called with navigation query values, and declared async void, so callers do not wait for
        /// it. A null or empty query does nothing.
        /// </summary>
        public async override void ApplyQueryAttributes(IDictionary<string, object> query)
        {
            if (query == null || query.Count <= 0)
            { return; }

            else if (query.ContainsKey(nameof(ReturnValue)) && query.ContainsKey(nameof(ReturnFrom)))
            {
                // A return from another page carrying both a value and its source sets
                // IsAvoidReload, so the base reload is skipped.
                IsAvoidReload = true;
                var returnFrom = query[nameof(ReturnFrom)];
                // Only a return from the saved-jobs page walks the navigation stack. Any other
                // source just suppresses the reload.
                if (returnFrom is string && (string)returnFrom == "SavedJobViewModel")
                {
                    var stack = NavigationService.GetNavigationStack();
                    if (stack != null)
                    {
                        // The loop walks the navigation stack from the top down. Each time it
                        // finds a SelmeTecViewModel page below position i, it waits 750 ms and
                        // then clears the stack back to that page. The bottom two positions are
                        // never examined.
                        for (int i = stack.Length - 1; i > 0; i--)
                        {
                            // i - 1 > 0 means the page at index 0 is never tested. With a stack of
                            // length 3, only index 1 is checked, at i = 2.
                            if ((i - 1 > 0) && stack[i - 1].BindingContext is SelmeTecViewModel)
                            {
                                await Task.Delay(750);
                                await NavigationService.NavigateClear<SelmeTecViewModel>();
                            }
                        }
                    }
                }

            }
            else if (query!=null && query.ContainsKey(nameof(ReturnValue)))
            {
                // A return value with no source also only suppresses the reload.
                IsAvoidReload = true;
            }
            else
            {
                // A normal forward navigation passes the query to the base class.
                base.ApplyQueryAttributes(query);
            }
        }
        /// <summary>
        /// Entry point after navigation. It is async void, so the caller does not wait, and
        /// DataLoaded is the signal that the detail fetch has finished. A null tuple skips all
        /// loading and only sets CountryCode and the scroll height.
        /// </summary>
        public async override void Prepare(Tuple<SearchJobItemBindableModel, string, bool> tuple)
        {
            ModuleName = "Jobs";
            // The country code is read from the local database before anything else. If no record
            // exists, CountryCode keeps its previous value.
            var appCountries = await _sqLiteService.GetCountryDataFromDb();
            if(appCountries != null)
                CountryCode = appCountries.CountryCode;

            string methodName = "Prepare";
            Logger.Log("Enter", methodName);
            IsSavedIconVisible = true;
            // With an 800-unit screen height, the scroll view gets 800 - 380 = 420.
            ScrollViewHeight = _screenHeight - 380; //extra height to adjust,Since it is native control and not calculated through record_checkRelocation.IsVisible dynamically
            if (tuple != null)
            {
                // The third tuple item sets the initial hide flag, but an expired, unapplied job
                // forces it to true below.
                HideViewApplicationButton = tuple.Item3;
                NavigatingPage = tuple.Item1.NavigationPage;
                IsShareVisible = true;
                IsJobApplied = false;
                // The list item must be set before the fetch. Its setter fills the visible
                // summary, and both the fetch and the later visibility helpers read its Item.
                SearchJobItemBindableModel = tuple.Item1;
                UpdateSavedJob();
                _country = tuple.Item2;
                try
                {
                    IsBusy = true;
                    // Assigning the result runs the JobDetails setter, which sets the apply-button
                    // state and the branch and recruiter details.
                    JobDetails = await _searchJobService.GetJobDetailsAsync(SearchJobItemBindableModel.Item.JobItemId, _country);
                    IsBusy = false;
                    LogAnalytics("view_item");
                    // This runs after the setter, so it overrides the apply state. A null result
                    // throws a NullReferenceException here, which the generic catch logs.
                    if (JobDetails.IsExpired && !JobDetails.IsApplied)
                    {
                        CanJobApply = false;
                        IsExternalApply = false;
                        IsJobApplied = false;
                        IsExpired = true;
                        HideViewApplicationButton = true;
                    }
                }
                catch (CustomHttpRequestException ex)
                {
                    // If the token handler deals with the error, Prepare returns at once, so
                    // DataLoaded, the viewed_jobid event and the visibility helpers below do not
                    // run.
                    IsBusy = false;
                    if (await HandleTokenRequiredException(ex))
                    {
                        return;
                    }
                    Logger.LogException(ex);
                    ShowErrorView(ex);
                }
                catch (Exception exception)
                {
                    // The same early return applies to other exceptions. Otherwise the error is
                    // only logged and the page carries on with the summary data.
                    IsBusy = false;
                    if (await HandleTokenRequiredException(exception))
                    {
                        return;
                    }
                    Logger.Log(exception);
                }
                // Reached after a successful fetch and after any failure the token handler did not
                // take over.
                DataLoaded?.Invoke();

                // Logged with the list item's id, so it is sent even when the detail fetch failed.
                var eventParameters = new Dictionary<string, object>
                {
                   { "job_id",_searchJobItemBindableModel.Item.JobItemId}
                };
                Analytics.LogAnalytics("viewed_jobid", eventParameters);
                // Records the id, expiry flag and deadline of the list item for use elsewhere in
                // the app.
                StoreSelectedJobToGlobalStoreage();
                // These three visibility flags come from the list item, not from JobDetails, so
                // they are valid even without details.
                ShowFunctionalAreaVisible();
                ShowSpecializationVisible();
                ShowExperienceVisible();
            }

            Logger.Log("Exit", methodName);
        }

        /// <summary>
        /// Mirrors the list item's saved state into IsSaved. It does nothing when no item is set.
        /// </summary>
        public void UpdateSavedJob()
        {
            if (SearchJobItemBindableModel != null)
            {
                IsSaved = SearchJobItemBindableModel.IsSaved;
            }
        }

        /// <summary>
        /// A Specialisations value of 2 shows the branch block and 3 shows the recruiter block. Any
        /// other value, or null, hides both.
        /// </summary>
        private void ShowBranchAndRecuriterDetails()
        {
            // It reads the backing field, which the JobDetails setter has just assigned, so this
            // must only run from that setter or later.
            if (_jobDetails.Specialisations.HasValue)
            {
                IsJobBranchVisible = (_jobDetails.Specialisations == 2) ? true : false;
                IsJobRecruiterVisible = (_jobDetails.Specialisations == 3) ? true : false;
            }
            else
            {
                IsJobBranchVisible = false;
                IsJobRecruiterVisible = false;
            }
        }

        /// <summary>
        /// Shows the first entry of the item's Specialisations. For example, ["IT","Finance"] gives
        /// "IT". A null or empty list hides the row.
        /// </summary>
        private void ShowSpecializationVisible()
        {
            if (SearchJobItemBindableModel.Item.Specialisations != null)
            {
                var jobSpecialisation = new List<string>();
                foreach (var val in SearchJobItemBindableModel.Item.Specialisations)
                {
                     // Entries that are not strings become null, but they are still added. If the
                     // first entry is not a string, the row is visible with a null name.
                     var item = val as string;
                    jobSpecialisation.Add(item);
                }

                // The count includes those null entries, so visibility depends only on how many
                // entries there are.
                if (jobSpecialisation.Count > 0)
                {
                    IsSpecializationVisible = true;
                    JobSpecializationName = jobSpecialisation[0];
                }
                else
                {
                    IsSpecializationVisible = false;
                }
            }
            else
            {
                IsSpecializationVisible = false;
            }
        }

        /// <summary>
        /// The functional-area row is shown when the item's Sector is not empty. The
        /// JobFunctionalAreas text comes from the same field, set in the item setter.
        /// </summary>
        private void ShowFunctionalAreaVisible()
        {
            if (!string.IsNullOrEmpty(SearchJobItemBindableModel.Item.Sector))
            {
                IsFunctionalAreaVisible = true;
            }
            else
            {
                IsFunctionalAreaVisible = false;
            }
        }
        /// <summary>
        /// The experience row is shown when the item's Experience is not empty, matching the
        /// JobExperience text set in the item setter.
        /// </summary>
        private void ShowExperienceVisible()
        {
            if (!string.IsNullOrEmpty(SearchJobItemBindableModel.Item.Experience))
            {
                IsExperienceVisible = true;
            }
            else
            {
                IsExperienceVisible = false;
            }
        }

        /// <summary>
        /// Only runs when the branch block is visible. It hides the block again when name,
        /// information and mobile number are all empty, and otherwise copies each non-null value.
        /// </summary>
        private void BranchInformationAndNumber()
        {
            if (IsJobBranchVisible)
            {
                // Hiding does not stop the copying below. Null fields leave the corresponding
                // property at its previous value.
                if (string.IsNullOrEmpty(JobDetails.BranchName) && string.IsNullOrEmpty(JobDetails.BranchInformation) && string.IsNullOrEmpty(JobDetails.BranchMobileNumber))
                {
                    IsJobBranchVisible = false;
                }

                // An empty, non-null string is still copied, so it replaces any earlier value.
                if (JobDetails.BranchName != null)
                {
                    BranchName = (JobDetails.BranchName);
                }

                if (JobDetails.BranchInformation != null)
                {
                    BranchInformation = JobDetails.BranchInformation;
                }

                if (JobDetails.BranchMobileNumber != null)
                {
                    BranchMobileNumber = JobDetails.BranchMobileNumber;
                }
            }
        }
        /// <summary>
        /// Same pattern as the branch block: hide when name, phone and email are all empty, and
        /// copy each non-null value.
        /// </summary>
        private void RecruiterNameAndEmail()
        {
            if (IsJobRecruiterVisible)
            {
                if (string.IsNullOrEmpty(JobDetails.RecruiterName) && string.IsNullOrEmpty(JobDetails.RecruiterPhoneNumber) && string.IsNullOrEmpty(JobDetails.RecruiterEmail))
                {
                    IsJobRecruiterVisible = false;
                }
                if (JobDetails.RecruiterName != null)
                {
                    RecruiterName = JobDetails.RecruiterName;
                }
                if (JobDetails.RecruiterEmail != null)
                {
                    RecruiterEmail = JobDetails.RecruiterEmail;
                }
                if (JobDetails.RecruiterPhoneNumber != null)
                {
                    RecruiterPhoneNumber = JobDetails.RecruiterPhoneNumber;
                }
            }
        }
        /// <summary>
        /// Resolves the global storage service on each call and stores three values from the list
        /// item, so the list item must be set. Prepare calls this after the detail fetch, on both
        /// success and failure.
        /// </summary>
        public void StoreSelectedJobToGlobalStoreage()
        {
            var globalstoreage = _serviceProvider.GetService<IGlobalStoreageService>();
            globalstoreage.SetLastSelectedJobId(_searchJobItemBindableModel.Item.JobId);
            globalstoreage.SetLastSelectedJobIsExpiredDetail(_searchJobItemBindableModel.Item.IsExpired);
            globalstoreage.SetLastSelectedApplicationDeadlineDate(_searchJobItemBindableModel.Item.ApplicationDeadlineDate);
        }
        #endregion

    }
}
