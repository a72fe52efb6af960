/*
 * Shows one contract's timesheets grouped by year, newest year first, and keeps that list in step
 * with pending copy-week jobs recorded in the local SQLite store. Prepare stores the contract, and
 * Initialize then loads the timesheets for it, builds one year item per period, may open the
 * details of a timesheet the create popup just made, and merges progress-bar placeholders for
 * pending copy jobs. HeaderButtonCommand opens that popup and keeps its result in
 * CreateTimesheetResponseModel, which Initialize reads and then resets.
 * DisableNavigationForPreviousWeek stops taps on each copy job's source week by clearing the flag
 * that SelectedTimesheetCommand checks.
 */
using System.Collections.ObjectModel;
using static CalreTix.BusinessLogic.Constants;
using CalreTix.BusinessLogic.Models;
using CalreTix.BusinessLogic.Models.Timesheets.ContractTimesheets;
using CalreTix.BusinessLogic.Services.Interfaces;
using CalreTix.Core.Models;
using CalreTix.Core.Models.Bindable;
using CalreTix.Core.Models.Parameters;
using CalreTix.Core.Services.Interfaces;
using CalreTix.Core.ViewModels.Base;
using Command = Microsoft.Maui.Controls.Command;
using Microsoft.Maui.Devices;

namespace CalreTix.Core.ViewModels.Timesheets;

public class TimesheetsViewModel : BaseViewModel<ContractItemBindableModel>
{
    private readonly IColors _colors;
    private readonly ITimesheetService _timesheetService;
    private readonly IMainThreadInvoker _mainThreadInvoker;
    private ContractItemBindableModel _contract;
    private TimesheetsModel _timesheets;

    private bool _isCreateTimesheetVisible = true;
    /// <summary>
    /// Placeholder rows built by ProcessBackgroundItems from pending copy-week jobs, rebuilt each
    /// time it runs.
    /// </summary>
    private List<TimesheetItemBindableModel> _backgroundProcessingItems;
    /// <summary>
    /// Last result of the create popup; set by HeaderButtonCommand and read by Initialize, which
    /// clears IsTimesheetCreated after using it so a reload does not reopen the same timesheet.
    /// </summary>
    private CreateTimesheetResponseModel CreateTimesheetResponseModel;
    /// <summary>
    /// Display height in device-independent units, pixels divided by density, e.g. 2400 px at
    /// density 3.0 gives 800.
    /// </summary>
    private double _screenHeight = DeviceDisplay.Current.MainDisplayInfo.Height / DeviceDisplay.Current.MainDisplayInfo.Density;
    private double _scrollViewHeight;
    private Command<TimesheetItemBindableModel> _selectedTimesheetCommand;
    private ObservableCollection<TimesheetYearBindableModel> _yearsList = new ObservableCollection<TimesheetYearBindableModel>();

    public TimesheetsViewModel(IColors colors, ITimesheetService timesheetService, IMainThreadInvoker mainThreadInvoker,
        IServiceProvider serviceProvider) : base(colors, serviceProvider)
    {
        _colors = colors;
        _timesheetService = timesheetService;
        _mainThreadInvoker = mainThreadInvoker;
        ModuleName = "Timesheets";
    }

    public List<TimesheetItemBindableModel> BackgroundProcessingItems
    {
        get => _backgroundProcessingItems;
        set => SetProperty(ref _backgroundProcessingItems, value);
    }

    public bool IsCreateTimesheetVisible
    {
        get => _isCreateTimesheetVisible;
        set => SetProperty(ref _isCreateTimesheetVisible, value);
    }

    public double ScreenHeight
    {
        get => _screenHeight;

        set => SetProperty(ref _screenHeight, value);
    }

    public double ScrollViewHeight
    {
        get => _scrollViewHeight;
        set => SetProperty(ref _scrollViewHeight, value);
    }

    /// <summary>
    /// When this feature is blocked, Initialize shows the generic localized title as Header instead
    /// of the contract's employer name.
    /// </summary>
    private bool ContractListFeatureBlocked => AppConfigService.IsFeatureBlocked(AppConfigModel, "timesheets", "contractList");

    public ObservableCollection<TimesheetYearBindableModel> YearsList
    {
        get => _yearsList;
        private set => SetProperty(ref _yearsList, value);
    }

    /// <summary>
    /// A null YearsList makes the comparison null &gt; 0, which is false, so this is true only for
    /// a non-empty list.
    /// </summary>
    public bool HasTimesheets => YearsList?.Count > 0;
    public bool IsTimesheetCreated { get; set; } = false;
    public string ErrorHeader => LocalizationService.GetLocalizedString("NoTimesheetsHeader");
    public string ErrorDescription => LocalizationService.GetLocalizedString("NoTimesheetsDescription");

    public Command<TimesheetItemBindableModel> SelectedTimesheetCommand
    {
        get
        {
            // Created once and handed to every year item in Initialize. A tap opens details only
            // when the row shows its navigation icon and has a TimesheetId, so background
            // placeholders and copy source weeks do nothing; a true result from the details page
            // reloads the whole list.
            return _selectedTimesheetCommand ??= new Command<TimesheetItemBindableModel>(async timesheet =>
            {
                if (timesheet.ShowNavigationIcon && !string.IsNullOrEmpty(timesheet.TimesheetItem.TimesheetId))
                {
                    var result = await NavigationService.Navigate<TimesheetDetailsViewModel, TimesheetItemBindableModel, bool>(timesheet);
                    if (result)
                    {
                        await Initialize();
                    }
                }
            });
        }
    }

    public Command HeaderButtonCommand
    {
        get
        {
            // A new Command is built on every get, and any exception inside it is swallowed by the
            // empty catch.
            return new Command(async () =>
            {
                try
                {
                    IsAvoidReload = true;
                    var result = await NavigationService
                        .ShowPopupAsync<CreateTimesheetViewModel>(viewModel =>
                            {
                                // The popup receives the current YearsList.
                                viewModel.Prepare(YearsList);
                            },
                            new PopupClear { ReturnData = new CreateTimesheetResponseModel() });
                    if (result != null)
                    {
                        CreateTimesheetResponseModel = result as CreateTimesheetResponseModel;

                        // An explicit true takes the copy branch and an explicit false takes the
                        // create branch; any other value leaves the list as it is.
                        if (CreateTimesheetResponseModel.IsCopyTimesheetCreated == true)
                        {
                            #region processCopyTimesheet
                            BackgroundProcessingItems = await ProcessBackgroundItems();
                            // Each placeholder goes to the top of the year whose Year string
                            // matches its numeric Year, unless a row with the same TokenId is
                            // already there, so repeated copies of one job are not added twice.
                            for (int i = 0; i < YearsList.Count; i++)
                            {
                                foreach (var timesheeItem in BackgroundProcessingItems)
                                {
                                    if (YearsList[i] != null && YearsList[i].Timesheets != null)
                                    {
                                        if (YearsList[i].Year == timesheeItem.Year.ToString()
                                            && !YearsList[i].Timesheets.ToList().Exists(x => x.TokenId == timesheeItem.TokenId))
                                        {
                                            YearsList[i].Timesheets.Insert(0, timesheeItem); /* force refresh */
                                        }
                                    }
                                }
                            }

                            // Clears the navigation icon on every copy job's source week while
                            // that job is still pending.
                            await DisableNavigationForPreviousWeek(false);


                            #endregion processCopyTimesheet
                        }

                        else if (CreateTimesheetResponseModel.IsCopyTimesheetCreated == false && CreateTimesheetResponseModel != null)
                        {
                            if (CreateTimesheetResponseModel.IsTimesheetCreated)
                            {
                                // A full reload lets Initialize find the new timesheet by
                                // SelectedDate and open its details.
                                await Initialize();
                            }
                        }
                    }
                }
                catch (Exception)
                {

                }
            });
        }
    }

    private bool CreateTimesheetBlocked => AppConfigService.IsFeatureBlocked(AppConfigModel, "timesheets", "createTimesheet");
    
    public bool IsManualTimesheetAllowed => AppConfigModel != null && !CreateTimesheetBlocked;

    public bool IsDownloadVisible => false;

    /// <summary>
    /// Must run before Initialize, which reads _contract for the service call, the header and every
    /// item it builds.
    /// </summary>
    public override void Prepare(ContractItemBindableModel parameter)
    {
        _contract = parameter;
        // Leaves 130 units for the header title and tab bar, e.g. 800 - 130 = 670.
        ScrollViewHeight = _screenHeight - 130;     /* 130 -> for the main header title and the tab bar */
        Header = LocalizationService.GetLocalizedString("Timesheets");
    }

    /// <summary>
    /// Returns an empty list when no pending copy-week job exists, and null if reading or parsing
    /// fails, after logging the message.
    /// </summary>
    private async Task<List<TimesheetItemBindableModel>> ProcessBackgroundItems()
    {
        try
        {
            List<BackgroundProcessDetails> backgroundProcessDetailsList = await SqLiteService.GetBackgroundProcessDetailsList();
            List<TimesheetItemBindableModel> backgroundItems = new List<TimesheetItemBindableModel>();

            var processCopyWeekTimesheet =
                backgroundProcessDetailsList?.Where(x => x.MethodName == "processcopyweektimesheet" && x.Status == "Pending")
                    .ToList();

            if (processCopyWeekTimesheet != null && processCopyWeekTimesheet.Count > 0)
            {
                foreach (BackgroundProcessDetails item in processCopyWeekTimesheet)
                {
                    // StartDate must match dd-MM-yyyy exactly or ParseExact throws and the whole
                    // method returns null. The placeholder takes its Year and Month from this date
                    // and ends seven days later, e.g. a start on the 28th of a 31-day month ends
                    // on the 4th of the next month.
                    DateTime date = DateTime.ParseExact(item.StartDate, "dd-MM-yyyy", null);
                    backgroundItems.Add(new TimesheetItemBindableModel(LocalizationService, _colors)
                    {
                        Year = date.Year,
                        ContractItem = _contract,
                        Period = "weekly",
                        TokenId = item.TokenId,
                        TimesheetItem = new TimesheetsYearTimesheetModel
                        {
                            Month = date.Month.ToString(),
                            StartDate = date.ToString("dd-MM-yyyy"),
                            EndDate = date.AddDays(7).ToString("dd-MM-yyyy"),
                            Status = "pending"
                        },
                        ShowProgressBar = true,
                        ShowNavigationIcon = false
                    });
                }
            }

            return backgroundItems;
        }
        catch (Exception ex)
        {
            Logger.Log(ex.Message, "ProcessBackgroundItems");
            return null;
        }
    }

    /// <summary>
    /// Sets IsBusy, rebuilds YearsList from scratch, and fetches timesheets by the contract id,
    /// which is null when no contract was prepared.
    /// </summary>
    public override async Task Initialize()
    {
        try
        {
            IsBusy = true;
            await base.Initialize();
            YearsList = new ObservableCollection<TimesheetYearBindableModel>();
            _timesheets = await _timesheetService.GetTimesheetsAsync(_contract?.ContractId);

            Header = ContractListFeatureBlocked ? LocalizationService.GetLocalizedString("Timesheets") : _contract?.Employer ?? "";

            // A missing TimePeriod gives an empty sequence, so no years are added and
            // HasTimesheets ends false.
            foreach (var timesheetYear in _timesheets?.TimePeriod?.OrderByDescending(y => y.Year) ?? Enumerable.Empty<TimesheetsTimePeriodModel>())
            {
                var yearItem = new TimesheetYearBindableModel(LocalizationService, _colors)
                {
                    TimesheetPeriod = _timesheets?.Period,
                    ContractItem = _contract,
                    TimePeriodItem = timesheetYear,
                    SelectedTimesheetCommand = SelectedTimesheetCommand
                };

                YearsList.Add(yearItem);

                // Evaluated once per year, so analytics are logged once for each year; a period
                // other than weekly or monthly leaves IsCreateTimesheetVisible unchanged.
                if (_timesheets.Period == "weekly")
                {
                    IsCreateTimesheetVisible = true;
                    Analytics.LogAnalytics("timesheets_weeks_list_view", null);
                }
                else if (_timesheets.Period == "monthly")
                {
                    IsCreateTimesheetVisible = false;
                    Analytics.LogAnalytics("timesheets_months_list_view", null);
                }

                // The timesheet the popup created is found by matching its StartDate to
                // SelectedDate formatted as dd-MM-yyyy.
                if (CreateTimesheetResponseModel != null && CreateTimesheetResponseModel.IsTimesheetCreated)
                {
                    var timesheetItem = new TimesheetsYearTimesheetModel();

                    timesheetItem = timesheetYear.Timesheets?.FirstOrDefault(x => x.StartDate.Equals(CreateTimesheetResponseModel.SelectedDate.ToString("dd-MM-yyyy")));

                    if (timesheetItem?.StartDate == CreateTimesheetResponseModel.SelectedDate.ToString("dd-MM-yyyy"))
                    {

                        var timesheetBindableItemMode = new TimesheetItemBindableModel(LocalizationService, _colors)
                        {
                            Year = timesheetYear.Year,
                            ContractItem = _contract,
                            Period = "weekly",

                            TimesheetItem = timesheetYear.Timesheets?.FirstOrDefault(x => x.StartDate.Equals(CreateTimesheetResponseModel.SelectedDate.ToString("dd-MM-yyyy")))
                        };
                        Header = LocalizationService.GetLocalizedString("Timesheets");
                        IsBusy = false;
                        // Cleared before navigating so the nested Initialize does not navigate to
                        // the same timesheet again.
                        CreateTimesheetResponseModel.IsTimesheetCreated = false;
                        // A true result shows the success toast, reloads, and returns without
                        // handling the remaining years; the finally block still runs in this call
                        // as well as in the nested one. A false result goes on with the loop.
                        if (await NavigationService.Navigate<TimesheetDetailsViewModel, TimesheetItemBindableModel, bool>(timesheetBindableItemMode))
                        {
                            await DisplaySuccessToastMessage();
                            await Initialize();
                            return;
                        }
                    }
                }
                #region ProcessBackgroundItems
                // Runs inside the year loop, so after each year is added the placeholders are
                // merged into every year added so far.
                BackgroundProcessingItems = await ProcessBackgroundItems();

                if (YearsList != null && YearsList.Count > 0 && BackgroundProcessingItems != null && BackgroundProcessingItems.Count > 0)
                {
                    if (BackgroundProcessingItems != null && BackgroundProcessingItems.Count > 0)
                    {
                        for (int i = 0; i < YearsList.Count; i++)
                        {
                            foreach (var timesheeItem in BackgroundProcessingItems)
                            {
                                if (YearsList[i].Year == timesheeItem.Year.ToString()
                                    && YearsList[i].Timesheets.ToList().Exists(x => x.CurrentPeriod == timesheeItem.CurrentPeriod))
                                {
                                    // A placeholder whose CurrentPeriod matches an existing row
                                    // takes that row's index, keeping its place in the list;
                                    // otherwise it goes to the top of its year.
                                    var matchingTimesheetIndex = YearsList[i].Timesheets
                                        .IndexOf(YearsList[i].Timesheets
                                            .Where(x => x.CurrentPeriod == timesheeItem.CurrentPeriod)
                                            .FirstOrDefault());
                                    YearsList[i].Timesheets.RemoveAt(matchingTimesheetIndex);
                                    YearsList[i].Timesheets.Insert(matchingTimesheetIndex, timesheeItem);
                                }
                                else if (YearsList[i].Year == timesheeItem.Year.ToString())
                                {
                                    YearsList[i].Timesheets.Insert(0, timesheeItem); /* force refresh */
                                }
                            }
                        }
                    }
                    await DisableNavigationForPreviousWeek(false);
                }

                #endregion ProcessBackgroundItems
            }
        }
        catch (Exception ex)
        {
           
            // Token-related errors are handled there; only when that returns false does the error
            // view appear.
            var result = await HandleTokenRequiredException(ex);
            if (!result)
            {
            ShowErrorView(ex);
            }
        }
        finally
        {
            IsBusy = false;

            // The ShowToast flag is read synchronously with .Result. A null value converts to
            // false; after the toast is shown the flag is set to "false", so it appears once.
            if (Convert.ToBoolean(SecureStorageService.GetAsync("ShowToast").Result))
            {
                await DisplaySuccessToastMessage();
                await SecureStorageService.SetAsync("ShowToast", "false");
            }

            // HasTimesheets is computed from YearsList, so its change has to be raised by hand
            // after the list is rebuilt.
            await RaisePropertyChanged(nameof(HasTimesheets));
        }
    }

    /// <summary>
    /// For each pending copy-week job, sets ShowNavigationIcon to isEnabled on the row whose
    /// TimesheetId equals the job's PreviousSelectedWeekId, first match only within each year. Both
    /// callers pass false, so a source week cannot be opened while its copy is pending. Errors are
    /// logged and the list stays as it is.
    /// </summary>
    public async Task DisableNavigationForPreviousWeek(bool isEnabled)
    {
        try
        {
            List<BackgroundProcessDetails> backgroundProcessDetailsList = await SqLiteService.GetBackgroundProcessDetailsList();
            var processCopyWeekTimesheet =
                backgroundProcessDetailsList?.Where(x => x.Status == "Pending" && x.MethodName == "processcopyweektimesheet")
                    .ToList();

            if (processCopyWeekTimesheet != null && processCopyWeekTimesheet.Count > 0)
            {
                foreach (var backgroundItem in processCopyWeekTimesheet)
                {
                    {
                        if (YearsList != null && YearsList.Count > 0)
                        {
                            for (int i = 0; i < YearsList.Count; i++)
                            {
                                if (YearsList[i].Timesheets.ToList().Exists(x =>
                                        x.TimesheetItem.TimesheetId == backgroundItem.PreviousSelectedWeekId))
                                {
                                    var timesheetItemIndex =
                                        YearsList[i].Timesheets.ToList().IndexOf(YearsList[i].Timesheets.ToList()
                                            .Where(x => x.TimesheetItem.TimesheetId == backgroundItem.PreviousSelectedWeekId)
                                            .FirstOrDefault());
                                    YearsList[i].Timesheets[timesheetItemIndex].ShowNavigationIcon = isEnabled;
                                }
                            }
                        }
                    }
                }
            }
        }
        catch (Exception ex)
        {
            Logger.LogException(ex);
        }
    }

    private async Task DisplaySuccessToastMessage()
    {
        // One-button dialog with localized success texts, shown as a toast popup.
        DialogViewParameterModel dialogViewSuccessParameterModel = new DialogViewParameterModel(null, TypeButton.OneButton,
           LocalizationService.GetLocalizedString("Success"),
           LocalizationService.GetLocalizedString("TimesheetSubmittedSuccessfully"), "");

        await NavigationService.ShowPopupAsync<ToastPopupViewModel>(viewModel => { viewModel.Prepare(dialogViewSuccessParameterModel); },
            new PopupClear { ReturnData = ReturnButton.Yes });
    }

    /// <summary>
    /// Any reload rebuilds everything through Initialize, including the background job merge.
    /// </summary>
    protected override async Task ReloadAsync() => await Initialize();
}
