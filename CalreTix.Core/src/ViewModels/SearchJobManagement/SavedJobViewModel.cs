using System.Collections.ObjectModel;
using System.Windows.Input;
using AsyncAwaitBestPractices;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Messaging;
using static CalreTix.BusinessLogic.Constants;
using CalreTix.BusinessLogic.Exceptions;
using CalreTix.BusinessLogic.Models.SearchJob;
using CalreTix.BusinessLogic.Services.Interfaces;
using CalreTix.Core.BlockModels;
using CalreTix.Core.Models.Bindable;
using CalreTix.Core.Models.Parameters;
using CalreTix.Core.Services.Interfaces;
using CalreTix.Core.ViewModels.Base;

namespace CalreTix.Core.ViewModels.SearchJobManagement;

/// <summary>
/// My jobs: saved, applied and recommended jobs in three tabs. SelectedTab is always Saved,
/// Applied or Recommended; the caller's JobCommandType picks the tab the screen opens on. The
/// lists belong to the signed-in worker.
/// </summary>
public partial class SavedJobViewModel : BaseViewModel<SavedJobsParameterModel>
{
    private readonly ISearchJobService _searchJobService;
    private readonly ISqLiteService _sqLiteService;
    private string _countryCode;
    private int _savedPageNumber = 1;
    private bool _isLoadingMore;

    public SavedJobViewModel(IColors colors, IServiceProvider serviceProvider, ISearchJobService searchJobService, ISqLiteService sqLiteService)
        : base(colors, serviceProvider)
    {
        _searchJobService = searchJobService;
        _sqLiteService = sqLiteService;
        EmptyViewBlockVM = new EmptyViewBlockModel(LocalizationService, Logger);
        Header = LocalizationService.GetLocalizedString("MyJobsHeader");
        SelectedTab = JobCommandType.Saved;
        // The job detail sends this when a job is saved or unsaved there; the saved list is then
        // fetched again so it shows what the server holds.
        WeakReferenceMessenger.Default.Register<SavedJobActionModel>(this, (recipient, message) =>
        {
            if (SelectedTab == JobCommandType.Saved)
                LoadJobsAsync("Retain").SafeFireAndForget(ex => Logger.LogException(ex));
        });
    }

    [ObservableProperty] private JobCommandType selectedTab;
    [ObservableProperty] private bool isSavedTabSelected;
    [ObservableProperty] private bool isAppliedTabSelected;
    [ObservableProperty] private bool isRecommendedTabSelected;
    [ObservableProperty] private int totalJobCount;
    [ObservableProperty] private ObservableCollection<SearchJobItemBindableModel> jobList = new();
    [ObservableProperty] private EmptyViewBlockModel emptyViewBlockVM;

    partial void OnSelectedTabChanged(JobCommandType value)
    {
        IsSavedTabSelected = value == JobCommandType.Saved;
        IsAppliedTabSelected = value == JobCommandType.Applied;
        IsRecommendedTabSelected = value == JobCommandType.Recommended;
    }

    public ICommand SavedTabCommand => new Command(async () => await SelectTabAsync(JobCommandType.Saved));

    public ICommand AppliedTabCommand => new Command(async () => await SelectTabAsync(JobCommandType.Applied));

    public ICommand RecommendedTabCommand => new Command(async () => await SelectTabAsync(JobCommandType.Recommended));

    /// <summary>
    /// Opens the job. true hides the detail's "view application" button, which would only lead
    /// back to this screen.
    /// </summary>
    public Command<SearchJobItemBindableModel> JobSelectedCommand => new Command<SearchJobItemBindableModel>(async (item) =>
    {
        if (item == null || IsButtonTapped)
            return;
        IsButtonTapped = true;
        await NavigationService.Navigate<SearchJobDetailViewModel, Tuple<SearchJobItemBindableModel, string, bool>>(new Tuple<SearchJobItemBindableModel, string, bool>(item, _countryCode, true));
    });

    /// <summary>
    /// Removes a job from the saved list. As in the job detail, a Status of 1000 is the only
    /// success; the job then leaves the list, otherwise the error toast shows.
    /// </summary>
    public Command<SearchJobItemBindableModel> RemoveSavedJobCommand => new Command<SearchJobItemBindableModel>(async (item) =>
    {
        if (item == null)
            return;
        try
        {
            IsBusy = true;
            var response = await _searchJobService.RemoveSaveJobAsync(item.Item.JobItemId, _countryCode);
            DialogViewParameterModel dialogViewParameterModel;
            if (response?.Status == 1000)
            {
                item.IsSaved = false;
                JobList.Remove(item);
                TotalJobCount--;
                SetEmptyView();
                dialogViewParameterModel = new DialogViewParameterModel(null, TypeButton.LongLoader, null, LocalizationService.GetLocalizedString("UnsavedJobMessage"), "");
            }
            else
            {
                dialogViewParameterModel = new DialogViewParameterModel(null, TypeButton.ApplicationFailText, null, LocalizationService.GetLocalizedString("UnSaveJobErrorMessage"), "");
            }
            IsBusy = false;
            await NavigationService.ShowPopupAsync<ToastPopupViewModel>(viewModel => viewModel.Prepare(dialogViewParameterModel), new PopupClear() { ReturnData = ReturnButton.OK });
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
    /// The saved list comes in pages; the next one is appended while fewer jobs are shown than
    /// the server counts. The other tabs come whole.
    /// </summary>
    public ICommand LoadMoreCommand => new Command(async () =>
    {
        if (SelectedTab != JobCommandType.Saved || IsBusy || _isLoadingMore || JobList.Count >= TotalJobCount)
            return;
        try
        {
            _isLoadingMore = true;
            var response = await _searchJobService.GetSavedJobListAsync(_savedPageNumber + 1);
            if (response?.JobsItems?.Count > 0)
            {
                _savedPageNumber++;
                foreach (var item in GetBindableItems(response.JobsItems))
                {
                    JobList.Add(item);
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
    /// A query that returns to this screen keeps the tab; only a navigation to it picks one.
    /// </summary>
    public override void ApplyQueryAttributes(IDictionary<string, object> query)
    {
        if (query != null && query.ContainsKey(ReturnValue))
        {
            IsAvoidReload = true;
            return;
        }
        base.ApplyQueryAttributes(query);
    }

    public override void Prepare(SavedJobsParameterModel parameter)
    {
        SelectedTab = GetTab(parameter?.CommandType ?? JobCommandType.Saved);
    }

    /// <summary>
    /// Loads the tab on the first showing, and again after NavigateClearWithReload lets it.
    /// </summary>
    public override async Task Initialize()
    {
        await base.Initialize();
        if (!IsAvoidReload)
            await LoadJobsAsync("Retain");
    }

    protected override async Task ReloadAsync()
    {
        await LoadJobsAsync("Reload");
    }

    /// <summary>
    /// History and the job detail's "view application" (SelmeTec) are the applied tab and
    /// ReEngageJobs the recommended one; every other command, including the dashboard's, the
    /// menu's and the saved-job reminder's, opens the saved tab.
    /// </summary>
    private static JobCommandType GetTab(JobCommandType commandType)
    {
        return commandType switch
        {
            JobCommandType.Applied or JobCommandType.History or JobCommandType.SelmeTec => JobCommandType.Applied,
            JobCommandType.Recommended or JobCommandType.ReEngageJobs => JobCommandType.Recommended,
            _ => JobCommandType.Saved
        };
    }

    private async Task SelectTabAsync(JobCommandType tab)
    {
        if (SelectedTab == tab)
            return;
        SelectedTab = tab;
        await LoadJobsAsync("Retain");
    }

    /// <summary>
    /// Fetches the selected tab: saved jobs from their first page, applied jobs, or the
    /// recommended jobs of the country, which the service caches (clearPage "Reload" skips it).
    /// </summary>
    private async Task LoadJobsAsync(string clearPage)
    {
        try
        {
            IsBusy = true;
            ModuleName = "Jobs";
            if (string.IsNullOrEmpty(_countryCode))
            {
                var appCountry = await _sqLiteService.GetCountryDataFromDb();
                _countryCode = appCountry?.CountryCode;
            }
            SearchJobsModel response;
            switch (SelectedTab)
            {
                case JobCommandType.Applied:
                    response = await _searchJobService.GetAppliedJobListAsync();
                    break;
                case JobCommandType.Recommended:
                    var jobRequest = new JobRequest { Filter = new JobFilter { Country = _countryCode, Page = "1", Limit = 10 } };
                    response = await _searchJobService.GetRecommendedJobListAsync(jobRequest, clearPage);
                    break;
                default:
                    _savedPageNumber = 1;
                    response = await _searchJobService.GetSavedJobListAsync(_savedPageNumber);
                    break;
            }
            TotalJobCount = response?.TotalNumberOfPosition ?? 0;
            JobList = new ObservableCollection<SearchJobItemBindableModel>(GetBindableItems(response?.JobsItems));
            SetEmptyView();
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
    /// Each job remembers the tab it was opened from, which quick apply reads to return there.
    /// An applied job's status is shown through the "JobApply_Status_" text of its value.
    /// </summary>
    private IEnumerable<SearchJobItemBindableModel> GetBindableItems(List<SearchJobModel> jobs)
    {
        var navigationPage = SelectedTab switch
        {
            JobCommandType.Applied => NavigationPages.History,
            JobCommandType.Recommended => NavigationPages.DetailsViewRecPage,
            _ => NavigationPages.Saved
        };
        return (jobs ?? new List<SearchJobModel>()).Select(job => new SearchJobItemBindableModel(LocalizationService)
        {
            Item = job,
            IsNewLabel = job.IsNewLabel,
            NavigationPage = navigationPage,
            Status = string.IsNullOrEmpty(job.Status) ? job.Status : LocalizationService.GetLocalizedString("JobApply_Status_" + job.Status) ?? job.Status
        }).ToList();
    }

    private void SetEmptyView()
    {
        EmptyViewBlockVM.IsEmpty = JobList.Count == 0;
        (EmptyViewBlockVM.NoDataWarningText, EmptyViewBlockVM.NoDataDescription) = SelectedTab switch
        {
            JobCommandType.Applied => (LocalizationService.GetLocalizedString("NoAppliedJobsFoundText"), LocalizationService.GetLocalizedString("NoAppliedJobsFoundTextDetails")),
            JobCommandType.Recommended => (LocalizationService.GetLocalizedString("NoRecommendedJobsAvailable"), LocalizationService.GetLocalizedString("NoRecommendedJobsAvailableDescription")),
            _ => (LocalizationService.GetLocalizedString("NoSavedJobsFoundText"), LocalizationService.GetLocalizedString("NoSavedJobsFoundTextDetails"))
        };
    }
}
