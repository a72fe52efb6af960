/*
 * Drives a timesheet details screen. Prepare stores the list item and its period flags, then calls
 * Initialize. Initialize builds the submit button block, loads the details through
 * LoadTimesheetDetailsData, and checks the stored background processes for a copy of this
 * timesheet that is still pending. Loading fills the header, date range, status label, attachments
 * and day cells: a plain day list when there is no contract, or a Monday-first calendar grid when
 * there is one. The commands open the day view, submit, reopen, copy hours, list attachments,
 * download documents and close. Most members read _timesheetDetailsDataModel and _timesheetsItem
 * without null checks, so Prepare and a successful load must come first.
 */
using System.Collections.ObjectModel;
using CommunityToolkit.Mvvm.ComponentModel;
using CalreTix.BusinessLogic.Helpers.Interfaces;
using CalreTix.BusinessLogic.Models.Document;
using CalreTix.BusinessLogic.Models.Timesheets;
using CalreTix.BusinessLogic.Models.Timesheets.TimesheetDay;
using CalreTix.BusinessLogic.Models.Timesheets.TimesheetDetails;
using CalreTix.BusinessLogic.Services.Interfaces;
using CalreTix.Core.BlockModels;
using CalreTix.Core.Enums;
using CalreTix.Core.Exceptions;
using CalreTix.Core.Helpers;
using CalreTix.Core.Models;
using CalreTix.Core.Models.Bindable;
using CalreTix.Core.Models.Parameters;
using CalreTix.Core.Services.Interfaces;
using CalreTix.Core.ViewModels.Base;
using CalreTix.Core.ViewModels.DocumentManagement;

namespace CalreTix.Core.ViewModels.Timesheets;

public partial class TimesheetDetailsViewModel : BaseViewModel<TimesheetItemBindableModel, bool>
{
    private readonly ITimesheetService _timesheetService;
    /// <summary>
    /// The last loaded details, null until GetTimesheetDetailsAsync returns. The same object is
    /// handed to the day view, submission, reopen and copy popups, so CurrentPeriod is copied onto
    /// it during loading.
    /// </summary>
    private TimesheetDetailsModel? _timesheetDetailsDataModel;
    private readonly IAppRatingService _appRatingService;
    /// <summary>
    /// Set only by Prepare. It supplies the period, current period, contract item and the timesheet
    /// id that is loaded.
    /// </summary>
    private TimesheetItemBindableModel? _timesheetsItem;
    private readonly IMainThreadInvoker _mainThreadInvoker;
    /// <summary>
    /// Set to true after a successful day edit or reopen, and not reset anywhere in this class.
    /// While it is true, GetTimesheetStatusString returns the pending label whatever the stored
    /// status is.
    /// </summary>
    private bool _isRefreshRequired;
    private readonly IEssentialsService _essentialsService;
    private readonly IFileService _fileService;
    private readonly IColors _colors;

    [ObservableProperty]
    private MivarexButtonControlBlockModel? mivarexButtonControlBlockModelVm;
    /// <summary>
    /// Backing field that caches CopyTimesheetHoursCommand, so bindings keep one instance; most
    /// other commands here build a new instance on every get.
    /// </summary>
    private Command? _copyTimesheetHoursCommand;

    /// <summary>
    /// Replaced with a new collection on every load rather than cleared. The setter is private, so
    /// the view sees the new list only through the property notifications raised during loading.
    /// </summary>
    public ObservableCollection<TimesheetDetailDocumentModel> Attachments { get; private set; } = new();
    private Command<TimesheetDetailDocumentModel>? _selectedTimesheetCommand;
    private bool _isAttachmentAvailable = false;
    private bool _attachmentListVisibility;
    private int _numberOfAttachment;
    /// <summary>
    /// Filled in one of two ways: GetTimesheetStatusDays clears it and adds to it in place, and
    /// CreateCalendarDays swaps in a new collection.
    /// </summary>
    private ObservableCollection<TimesheetDetailsCalendarDayBindableModel> _days = new ObservableCollection<TimesheetDetailsCalendarDayBindableModel>();
    private string? _timesheetScheduledHoursThisMonth;
    private string? _timesheetScheduledMinutesThisMonth;
    private string? _timesheetWorkedHoursThisMonth;
    private string? _timesheetWorkedMinutesThisMonth;
    private bool _isEditMode;
    private bool _timeperiodWeekly;
    private bool _timeperiodMonthly;
    private string? _contractTitleDetails;
    private bool _isEditable;
    private bool _canReopen;
    private bool _isEditVisible;
    private bool _isCopyVisible;
    private bool _timesheetSubmitted;
    private bool _timesheetSubmittedEnabled;
    private string? _contractStartTime;
    private string? _contractEndTime;
    private string? _contractScheduledHoursPerMonth;
    private bool _isTimeTableRequired;
    private bool _isWorkingHoursAvailable;
    private bool _isScheduledHoursAvailable;
    private bool _isContractAvailable;
    private string? _contractEmployerAndRole;
    private string? _dataRange;
    private string? _totalFilledHours;
    private string? _totalFilledMinutes;
    private string? _timesheetStateLabel;
    private string? _statusImage;
    private bool _showProgressBar;

    public TimesheetDetailsViewModel(
        ITimesheetService timesheetService,
        IColors colors,
        IServiceProvider serviceProvider,
        IEssentialsService essentialsService,
        IFileService fileService,
        IMainThreadInvoker mainThreadInvoker,
        IAppRatingService appRatingService)
        : base(colors, serviceProvider)
    {
        _timesheetService = timesheetService;
        _essentialsService = essentialsService;
        _colors = colors;
        _fileService = fileService;
        _mainThreadInvoker = mainThreadInvoker;
        _appRatingService = appRatingService;
        // Closes the view directly with no prompt, unlike CloseButtonCommand, which may confirm
        // first or navigate back to the list with a reload.
        CloseCommand = new Command(() => NavigationService.Close(this));
        ModuleName = "Timesheets";
    }

    /// <summary>
    /// The period comparison is exact and case-sensitive, so any value other than "monthly" or
    /// "weekly" leaves both flags false, and the day builders then set no period colours. The
    /// weekly header set here is only temporary, because LoadTimesheetDetailsData overwrites
    /// Header.
    /// </summary>
    public override async void Prepare(TimesheetItemBindableModel parameter)
    {
        _timesheetsItem = parameter;
        TimeperiodMonthly = _timesheetsItem.Period == "monthly";
        TimeperiodWeekly = _timesheetsItem.Period == "weekly";
        Header = TimeperiodWeekly ? $"{_timesheetsItem.CurrentPeriod} - {_timesheetsItem.Year}" : string.Empty;
        await Initialize();
    }

    /// <summary>
    /// A "ReturnValue" key means the screen is being returned to with a result, so IsAvoidReload is
    /// set and the query is not passed to the base. A null or empty query does nothing at all.
    /// </summary>
    public override void ApplyQueryAttributes(IDictionary<string, object> query)
    {
        if (query != null && query.Count > 0)
        {
            if (query.ContainsKey("ReturnValue"))
            {
                IsAvoidReload = true;
            }
            else
            {
                base.ApplyQueryAttributes(query);
            }
        }
    }

    public override async Task Initialize()
    {
        try
        {
            // The base initialisation runs first. The button block below is then built with
            // LocalizationService and Logger, both reached through the base class.
            await base.Initialize();
            MivarexButtonControlBlockModelVm = new MivarexButtonControlBlockModel(_colors, null, LocalizationService, Logger)
            { ButtonName = LocalizationService.GetLocalizedString("SubmitTimesheet"), PrimaryButtonTapCommand = HeaderButtonCommand, ButtonType = ButtonType.PrimaryButton };
            // Must come after the button block is created, since loading dereferences
            // MivarexButtonControlBlockModelVm without a null check.
            await LoadTimesheetDetailsData();

            // A pending "processcopydaytimesheet" record whose module id matches this timesheet
            // means a copy started earlier is still running. The screen then restores the same
            // state that a Success result from CopyTimesheetHoursCommand sets: progress shown and
            // the submit button disabled.
            var data = await SqLiteService.GetBackgroundProcessDetailsList();
            var loadList = data?.Where(x => x.MethodName == "processcopydaytimesheet" && x.Status == "Pending").ToList();
            if (_timesheetDetailsDataModel != null && loadList != null && !string.IsNullOrEmpty(_timesheetDetailsDataModel.TimesheetId) && loadList.Exists(x => x.ProcessModuleId == _timesheetDetailsDataModel.TimesheetId))
            {
                ShowProgressBar = true;
                MivarexButtonControlBlockModelVm.ButtonType = ButtonType.DisabledButton;
            }
        }
        catch (Exception thrownException)
        {
            Logger.Log(thrownException);
        }
    }

    private async Task LoadTimesheetDetailsData()
    {
        // IsBusy is reset at the end only after the try/catch. The token-handled branch returns
        // before reaching that reset.
        IsBusy = true;
        try
        {
            // Update the ViewModel properties with the fetched data
            _timesheetDetailsDataModel = await _timesheetService.GetTimesheetDetailsAsync(_timesheetsItem.TimesheetItem.TimesheetId);
            // More than seven days is treated as a monthly sheet, whose title is "MMM yyyy". Seven
            // or fewer days gives "Week N - year", where the year is taken from the first listed
            // day.
            Header = _timesheetDetailsDataModel.Weeks.Days.Count() > 7 ? GetTimesheetTitle() : $"{GetTimesheetTitle()} - {_timesheetDetailsDataModel.Weeks.Days.First().Date.Year}";
            // Builds "d MMM - d MMM, yyyy" from the first and last days. Only the last day's year
            // appears, so a week that crosses into a new year shows only the later year.
            DateRange = _timesheetDetailsDataModel.Weeks.Days.First().Date.Day.ToString() + " " + _timesheetDetailsDataModel.Weeks.Days.First().Date.ToString("MMM") + " - " + _timesheetDetailsDataModel.Weeks.Days.Last().Date.Day.ToString() + " " + _timesheetDetailsDataModel.Weeks.Days.Last().Date.ToString("MMM") + ", " + _timesheetDetailsDataModel.Weeks.Days.Last().Date.ToString("yyyy");
            _timesheetDetailsDataModel.CurrentPeriod = _timesheetsItem.CurrentPeriod;
            // Computed before CheckingTimesheetStatus, which overwrites the label again whenever
            // the status is submitted.
            TimesheetStateLabel = GetTimesheetStatusString();
            IsEditable = _timesheetDetailsDataModel.IsEditable;
            CanReopen = _timesheetDetailsDataModel.CanReopen;
            Attachments = new(_timesheetDetailsDataModel?.Documents);
            NumberOfAttachment = Attachments.Count;
            IsAttachmentAvailable = Attachments.Count > 0;
            TotalFilledHours = _timesheetDetailsDataModel.TotalFilledHours.Hours.ToString();
            TotalFilledMinutes = _timesheetDetailsDataModel.TotalFilledHours.Minutes.ToString();
            // CheckingTimesheetStatus is async void and is not awaited. Its status branches run
            // synchronously up to the ConnectSignalR await, so TimesheetSubmitted is already set
            // when the next line reads it, while the copy-button check may finish later.
            CheckingTimesheetStatus();
            // The submit block shows for a pending timesheet, and for a weekly submitted one that
            // cannot be reopened, since those are the cases where TimesheetSubmitted becomes true.
            MivarexButtonControlBlockModelVm.IsVisible = TimesheetSubmitted;
            AttachmentListVisibility = false;
            // Raises everything set so far. The contract fields assigned below notify on their own
            // through SetProperty.
            RaiseAllPropertiesChanged();
            // Without a contract the days become a flat list with no padding. With a contract they
            // become a calendar grid padded to start on Monday.
            IsContractAvailable = _timesheetDetailsDataModel.ContractId != null;
            if (!IsContractAvailable)
            {
                GetTimesheetStatusDays(_timesheetDetailsDataModel.Weeks.Days.ToList());
            }
            if (_timesheetDetailsDataModel.ContractId != null)
            {
                CreateCalendarDays();
                // When ContractItem is null, both operands are null and the result is just " - ".
                ContractEmployerAndRole = _timesheetsItem.ContractItem?.Employer + " - " + _timesheetsItem.ContractItem?.Role;
                ContractTitleDetails = _timesheetsItem?.ContractItem?.Employer ?? "";
                TimesheetScheduledHoursThisMonth = $"{_timesheetDetailsDataModel?.ScheduledHours.Hours} hrs";
                TimesheetScheduledMinutesThisMonth = $"{_timesheetDetailsDataModel?.ScheduledHours.Minutes} mins";
                TimesheetWorkedHoursThisMonth = $"{_timesheetDetailsDataModel?.TotalFilledHours.Hours} hrs";
                TimesheetWorkedMinutesThisMonth = $"{_timesheetDetailsDataModel?.TotalFilledHours.Minutes} mins";
                IsWorkingHoursAvailable = _timesheetDetailsDataModel?.WorkingHours != null;
                IsScheduledHoursAvailable = _timesheetDetailsDataModel?.ScheduledHours != null;
                // True only when the contract item exists, its item asks for a timetable, and
                // working hours were returned.
                IsTimeTableRequired = _timesheetsItem?.ContractItem != null && _timesheetsItem.ContractItem.Item.IsTimeTableRequired && _timesheetDetailsDataModel.WorkingHours != null;
                // Formats the contract's from and to times through DateTimeHelper from the hour
                // and minute parts of WorkingHours.
                ContractStartTime = DateTimeHelper.GetTwentyFourHoursMinutes(_timesheetDetailsDataModel.WorkingHours.FromHours.Hours, _timesheetDetailsDataModel.WorkingHours.FromHours.Minutes);
                ContractEndTime = DateTimeHelper.GetTwentyFourHoursMinutes(_timesheetDetailsDataModel.WorkingHours.ToHours.Hours, _timesheetDetailsDataModel.WorkingHours.ToHours.Minutes);
                ContractScheduledHoursPerMonth = DateTimeHelper.GetHoursMinutesString(_timesheetDetailsDataModel.ScheduledHours.Hours, _timesheetDetailsDataModel.ScheduledHours.Minutes);
            }
            // Logged on every successful load, including the reloads after a day edit or a reopen.
            Analytics.LogAnalytics("timesheets_view", null);
        }
        catch (Exception e)
        {
            // When the token handler takes over, nothing else is shown; any other failure goes to
            // the error view.
            if (await HandleTokenRequiredException(e))
            {
                return;
            }

            ShowErrorView(e);
        }

        IsBusy = false;
    }

    /// <summary>
    /// Sets the status icon, the button states and the visibility of edit and copy from the
    /// lower-cased status. A worked case: a weekly, submitted timesheet with CanReopen false gets
    /// IsEditVisible false, TimesheetSubmitted true, the "TimesheetPending" label, and a hidden,
    /// disabled primary button.
    /// </summary>
    private async void CheckingTimesheetStatus()
    {
        try
        {
            if (_timesheetDetailsDataModel.Status.ToLower() == "submitted")
            {
                StatusImage = "check_circle";
                // Only a weekly sheet can show the edit (reopen) button. A monthly submitted sheet
                // gets neither edit nor submit and keeps the "TimesheetSubmitted" label.
                IsEditVisible = TimeperiodWeekly && CanReopen;
                TimesheetSubmitted = TimeperiodWeekly && !CanReopen;
                TimesheetStateLabel = TimesheetSubmitted ? LocalizationService.GetLocalizedString("TimesheetPending") : LocalizationService.GetLocalizedString("TimesheetSubmitted");
                TimesheetSubmittedEnabled = false;
                MivarexButtonControlBlockModelVm.IsPrimaryButtonVisible = false;
                MivarexButtonControlBlockModelVm.ButtonType = ButtonType.DisabledButton;
            }
            else if (_timesheetDetailsDataModel.Status.ToLower() == "approved")
            {
                StatusImage = "checked_circle";
                TimesheetSubmitted = false;
            }
            else if (_timesheetDetailsDataModel.Status.ToLower() == "pending")
            {
                // Copy is offered only when whole hours are above zero, so a total of, say, 0
                // hours 45 minutes does not enable it.
                IsCopyVisible = _timesheetDetailsDataModel?.TotalFilledHours != null && _timesheetDetailsDataModel.TotalFilledHours.Hours > 0 ? true : false;
                TimesheetSubmitted = true;
                TimesheetSubmittedEnabled = true;
                MivarexButtonControlBlockModelVm.IsPrimaryButtonVisible = true;
                MivarexButtonControlBlockModelVm.ButtonType = ButtonType.PrimaryOrangeButton;
            }
            else
            {
                IsCopyVisible = false;
                IsEditVisible = false;
            }
            // The && short-circuits, so ConnectSignalR is not called when the
            // "backgroundProcessing"/"CopyDayTimesheet" feature is blocked.
            bool isSocketConnected = !AppConfigService.IsFeatureBlocked(AppConfigService.AppConfigModel, "backgroundProcessing", "CopyDayTimesheet") && await ConnectSignalR();
            // This step can only turn copy off. A status branch that left IsCopyVisible false is
            // never switched on by a live connection.
            if (IsCopyVisible)
            {
                IsCopyVisible = isSocketConnected;
            }
        }
        catch (Exception thrownException)
        {
            Logger.LogException(thrownException);
        }
    }

    /// <summary>
    /// Used when there is no contract: it makes one cell per returned day, in order, with no
    /// leading padding and no navigation command. Colours depend on whether the day has any hours
    /// or minutes filled, and use the monthly or the weekly palette.
    /// </summary>
    private void GetTimesheetStatusDays(List<TimesheetDetailsWeekDayModel> timesheetDetailsWeekDayModel)
    {
        Days.Clear();
        foreach (var model in timesheetDetailsWeekDayModel)
        {
            var dayModel = new TimesheetDetailsCalendarDayBindableModel();
            dayModel.DayNumber = model.Date.Day;
            dayModel.Id = model.Id;
            dayModel.ShortDay = GetShortDay(model.Date.DayOfWeek.ToString());
            // IsChanged comes from the day's IsEditable flag.
            dayModel.IsChanged = model.IsEditable;
            dayModel.IsRejected = model.IsRejected;
            dayModel.Hours = model.TotalFilledHours.Hours;
            dayModel.Minutes = model.TotalFilledHours.Minutes;
            // IsEmpty is set to true here when the day has any filled hours or minutes.
            dayModel.IsEmpty = model.TotalFilledHours.Hours > 0 || model.TotalFilledHours.Minutes > 0;
            if (TimeperiodMonthly)
            {
                dayModel.HoursBackgroundColor = model.TotalFilledHours.Hours > 0 || model.TotalFilledHours.Minutes > 0 ? _colors.MonthlyTimesheetDetailHourBackground : _colors.MonthlyTimesheetDetailHourBackgroundDisabled;
                dayModel.HoursColor = model.TotalFilledHours.Hours > 0 || model.TotalFilledHours.Minutes > 0 ? _colors.MonthlyTimesheetBlue : _colors.MonthlyTransparent;
                dayModel.DateColor = model.TotalFilledHours.Hours > 0 || model.TotalFilledHours.Minutes > 0 ? _colors.BlackTimesheetDay : _colors.DateColor;
            }
            else if (TimeperiodWeekly)
            {
                dayModel.HoursBackgroundColor = model.TotalFilledHours.Hours > 0 || model.TotalFilledHours.Minutes > 0 ? _colors.TimesheetDetailHourBackground : _colors.TimesheetDetailHourBackgroundDisabled;
                dayModel.HoursColor = model.TotalFilledHours.Hours > 0 || model.TotalFilledHours.Minutes > 0 ? _colors.Transparent : _colors.TimesheetBlue;
                dayModel.DateColor = model.TotalFilledHours.Hours > 0 || model.TotalFilledHours.Minutes > 0 ? _colors.TimesheetWeeklyBlue : _colors.DateColor;
            }
            Days.Add(dayModel);
        }
    }

    /// <summary>
    /// DayOfWeek.ToString() returns the English enum name whatever the culture, which is why the
    /// cases are English names. Each maps to a localized short label, and anything else yields an
    /// empty string.
    /// </summary>
    private string GetShortDay(string day)
    {
        var shortDay = string.Empty;
        if (!string.IsNullOrEmpty(day))
        {
            switch (day)
            {
                case "Monday":
                    shortDay = LocalizationService.GetLocalizedString("MondayShort");
                    break;
                case "Tuesday":
                    shortDay = LocalizationService.GetLocalizedString("TuesdayShort");
                    break;
                case "Wednesday":
                    shortDay= LocalizationService.GetLocalizedString("WednesdayShort");
                    break;
                case "Thursday":
                    shortDay = LocalizationService.GetLocalizedString("ThursdayShort");
                    break;
                case "Friday":
                    shortDay = LocalizationService.GetLocalizedString("FridayShort");
                    break;
                case "Saturday":
                    shortDay = LocalizationService.GetLocalizedString("SaturdayShort");
                    break;
                case "Sunday":
                    shortDay = LocalizationService.GetLocalizedString("SundayShort");
                    break;
                default:
                    shortDay = "";
                    break;
            }
            return shortDay;
        }
        return shortDay;
    }

    /// <summary>
    /// Seven or fewer days gives an ISO-style week number. Anything longer gives the first day's
    /// "MMM yyyy", then Title, then an empty string.
    /// </summary>
    private string GetTimesheetTitle()
    {
        if (_timesheetDetailsDataModel.Weeks.Days.Count() <= 7)
        {
            var cal = System.Globalization.CultureInfo.CurrentCulture.Calendar;

            // Convert our date to Thursday
            var date = _timesheetDetailsDataModel.Weeks.Days.First().Date;
            // The Sunday value 0 is treated as 7, so days run Monday 1 to Sunday 7. Adding 4 minus
            // that value moves to the Thursday of the same Monday-based week: Monday moves +3,
            // Sunday moves -3.
            var day = cal.GetDayOfWeek(date);
            date = date.AddDays(4 - (day == 0 ? 7 : (int)day));

            // Calculate the week number
            var weekNumber = cal.GetWeekOfYear(date, System.Globalization.CalendarWeekRule.FirstFourDayWeek, DayOfWeek.Monday);
            return $"{LocalizationService.GetLocalizedString("Week")} {weekNumber}";
        }
        else
        {
            var day = _timesheetDetailsDataModel.Weeks.Days.FirstOrDefault();
            if (day != null)
            {
                return day.Date.ToString("MMM yyyy");
            }
            else if (_timesheetDetailsDataModel.Title != null)
            {
                return _timesheetDetailsDataModel.Title;
            }
            return "";
        }
    }

    /// <summary>
    /// Padding cells are marked IsDisabled, so taps on them are ignored.
    /// </summary>
    public Command<TimesheetDetailsCalendarDayBindableModel> SelectDayCommand => new Command<TimesheetDetailsCalendarDayBindableModel>(async (model) =>
    {
        if (!model.IsDisabled)
        {
            await CalendarClick(model.Id);
        }
    });

    private async Task CalendarClick(string dayId)
    {
        // The contract item or its inner item may be missing, in which case the day view is told
        // no timetable is required.
        var isTimeTableRequired = false;
        if(_timesheetsItem.ContractItem?.Item != null)
        {
            isTimeTableRequired=_timesheetsItem.ContractItem.Item.IsTimeTableRequired;
        }
        var parameter = new TimesheetDayParameter()
        {
            DayId = dayId,
            Timesheet = _timesheetDetailsDataModel,
            ContractEmployer = _timesheetsItem.ContractItem?.Employer,
            ContractIsTimeTableRequired = isTimeTableRequired
        };
        // The day view returns true when it saved changes.
        var navigationResult = await NavigationService.Navigate<TimesheetDayViewModel, TimesheetDayParameter, bool>(parameter);
        if (navigationResult)
        {
            // After a save, this view is closed, the refresh flag is set so the status reads as
            // pending, and the details are loaded again. Without a save, edit mode is cleared and
            // the view is still closed.
            IsEditMode = true;
            await NavigationService.Close(this);
            _isRefreshRequired = true;
            await LoadTimesheetDetailsData();
        }
        else
        {
            IsEditMode = false;
            await NavigationService.Close(this);
        }
    }

    /// <summary>
    /// Builds the contract calendar grid with Monday first. A monthly sheet starts on the 1st of
    /// the first day's month and spans all of that month's days. A weekly sheet starts on the first
    /// listed day and spans seven days.
    /// </summary>
    private void CreateCalendarDays()
    {
        var firstDay = _timesheetDetailsDataModel.Weeks.Days.FirstOrDefault();
        if (firstDay == null)
        {
            return;
        }
        var startOfPeriod = _timesheetDetailsDataModel.Weeks.Days.Count() > 7 ? new DateTime(firstDay.Date.Year, firstDay.Date.Month, 1) : new DateTime(firstDay.Date.Year, firstDay.Date.Month, firstDay.Date.Day);
        var days = new List<TimesheetDetailsCalendarDayBindableModel>();
        int totalDays = _timesheetDetailsDataModel.Weeks.Days.Count() > 7 ? DateTime.DaysInMonth(startOfPeriod.Year, startOfPeriod.Month) : 7;
        // Converts DayOfWeek (Sunday 0) into a Monday-based offset. A month starting on Wednesday
        // (3) gets (3-1+7)%7 = 2 blank leading cells, and one starting on Sunday gets (0-1+7)%7 =
        // 6.
        var offsetDays = ((int)startOfPeriod.DayOfWeek - 1 + 7) % 7;
        for (int i = 0; i < offsetDays; i++)
        {
            days.Add(new TimesheetDetailsCalendarDayBindableModel
            {
                IsEmpty = true,
                IsDisabled = true,
                HoursBackgroundColor = _colors.HourBackground
            });
        }
        for (int i = 0; i < totalDays; i++)
        {
            var date = startOfPeriod.AddDays(i);
            // Each calendar date is matched to a returned day by date only. A date with no
            // returned day becomes a disabled cell with no Id and no navigation command.
            var model = _timesheetDetailsDataModel?.Weeks.Days.FirstOrDefault(model => model.Date.Date == date);
            var dayModel = new TimesheetDetailsCalendarDayBindableModel
            { DayNumber = date.Day, Hours = model?.TotalFilledHours?.Hours, Minutes = model?.TotalFilledHours?.Minutes == 0 ? null : model?.TotalFilledHours?.Minutes, Id = model?.Id, IsDisabled = model == null, HoursColor = IsEditable ? _colors.PrimaryBlack : _colors.Transparent };
            // The day number uses the enabled colour only when the sheet is editable and the day
            // has time filled.
            dayModel.DayNumberColor = IsEditable && (model?.TotalFilledHours?.Hours > 0 || model?.TotalFilledHours?.Minutes > 0) ? _colors.TimesheetDayNumberEnabledColor : _colors.TimesheetDayNumberDisabledColor; 
            dayModel.IsRejected = model != null ? model.IsRejected : false;
            if (TimeperiodMonthly)
            {
                dayModel.HoursBackgroundColor = model?.TotalFilledHours.Hours > 0 || model?.TotalFilledHours.Minutes > 0 ? _colors.MonthlyTimesheetDetailHourBackground : _colors.MonthlyTimesheetDetailHourBackgroundDisabled;

            }
            else if (TimeperiodWeekly)
            {
                dayModel.HoursBackgroundColor = model?.TotalFilledHours.Hours > 0 || model?.TotalFilledHours.Minutes > 0 ? _colors.TimesheetDetailHourBackground : _colors.TimesheetDetailHourBackgroundDisabled;
            }
            // A changed day shows the blue marker while the sheet is open and the gray marker once
            // it is submitted.
            dayModel.BlueIndicatorVisible = dayModel.IsChanged && !TimesheetSubmitted;
            dayModel.GrayIndicatorVisible = dayModel.IsChanged && TimesheetSubmitted;
            if (!dayModel.IsDisabled)
            {
                // The lambda captures this cell's model, so each cell navigates with its own day
                // Id.
                dayModel.NavigateToDayViewCommand = new Command(async () => await CalendarClick(dayModel.Id));
            }
            if (TimeperiodMonthly)
            {
                dayModel.HoursColor = model?.TotalFilledHours.Hours > 0 || model?.TotalFilledHours.Minutes > 0 ? _colors.MonthlyTimesheetBlue : _colors.MonthlyTransparent;
            }
            else if (TimeperiodWeekly)
            {
                dayModel.HoursColor = model?.TotalFilledHours.Hours > 0 || model?.TotalFilledHours.Minutes > 0 ? _colors.Transparent : _colors.TimesheetBlue;
            }
            days.Add(dayModel);
        }
        // A fresh collection is assigned and the change is raised again explicitly, so the view
        // rebinds the whole grid.
        Days = new ObservableCollection<TimesheetDetailsCalendarDayBindableModel>(days);
        RaisePropertyChanged(nameof(Days));
    }

    public Command CloseButtonCommand => new (async () =>
    {
        // A pending sheet in edit mode asks for confirmation before leaving. IsAvoidReload is set
        // first so that returning from the popup does not reload the screen.
        if (_timesheetDetailsDataModel != null && _timesheetDetailsDataModel.Status != null && _timesheetDetailsDataModel.Status.ToLower() == "pending" && IsEditMode)
        {
            IsAvoidReload = true;
            var modelview = new DialogViewParameterModel(null, BusinessLogic.Constants.TypeButton.PopupTwoButton, LocalizationService.GetLocalizedString("ConfirmExit"), LocalizationService.GetLocalizedString("TimesheetCloseSubmitWarningMessage"), "");
            // The popup's fallback return value is Cancel, so dismissing it keeps the user on this
            // screen.
            var result = await NavigationService.ShowPopupAsync<DialogViewModel>(viewModel => viewModel.Prepare(modelview), new PopupClear { ReturnData = BusinessLogic.Constants.ReturnButton.Cancel });
            if ((BusinessLogic.Constants.ReturnButton)result == BusinessLogic.Constants.ReturnButton.Yes)
            {
                // Leaving takes effect only after a one-second wait that follows the Yes choice.
                await Task.Delay(1000);
                await NavigationService.Close(this);
            }
        }
        else if (_timesheetDetailsDataModel != null && _timesheetDetailsDataModel.Status != null && _timesheetDetailsDataModel.Status.ToLower() == "pending")
        {
            // Both remaining branches clear the stack back to the timesheet list and reload it.
            await NavigationService.NavigateClearWithReload<TimesheetsViewModel>();
        }
        else
        {
            await NavigationService.NavigateClearWithReload<TimesheetsViewModel>();
        }
    });

    public async Task DownloadDocumentDetails(string documentId)
    {
        // Storage permissions are checked only when the essentials service allows permission
        // popups. Each permission is requested only if it is not already granted, and both must
        // end up granted or the user sees a notice and the download stops.
        if (_essentialsService.IsPermissionPopupAllowed())
        {
            var storageReadStatus = await Permissions.CheckStatusAsync<Permissions.StorageRead>();

            if (storageReadStatus != PermissionStatus.Granted)
            {
                storageReadStatus = await Permissions.RequestAsync<Permissions.StorageRead>();
            }
            var storageWriteStatus = await Permissions.CheckStatusAsync<Permissions.StorageWrite>();

            if (storageWriteStatus != PermissionStatus.Granted)
            {
                storageWriteStatus = await Permissions.RequestAsync<Permissions.StorageWrite>();
            }

            if (storageReadStatus != PermissionStatus.Granted || storageWriteStatus != PermissionStatus.Granted)
            {
                var storagPermission = LocalizationService.GetLocalizedString("StoragePermissionNeed");
                await NavigationService.ShowPopupAsync<DialogViewModel>(viewModel => viewModel.Prepare(new DialogViewParameterModel(null, BusinessLogic.Constants.TypeButton.PopupButton, storagPermission, null, "")), new PopupClear { ReturnData = BusinessLogic.Constants.ReturnButton.Cancel });
                return;
            }
        }
        // Asks the service for the single document, marked as a timesheet document. Its type id is
        // left null.
        var documentRequestModel = new DocumentRequest
        {
            DocumentSourceApplication = BusinessLogic.Constants.SpainDocumentSourceApplication,
            TimesheetDocument = true,
            Documents = new List<DocumentBase>
            {
                new DocumentBase
                {
                    DocumentId = documentId,
                    DocumentTypeId = null,
                },
            },
        };
        try
        {
            IsBusy = true;
            var response = await _timesheetService.DownloadTimesheetDocument(documentRequestModel);
            IsBusy = false;
            // A null response ends the method without any message.
            if (response == null)
            {
                return;
            }
            var fileName = response.FileName;
            // A name with no dot gets ".pdf" appended, so "report" becomes "report.pdf".
            if (fileName.LastIndexOf('.') < 0)
            {
                fileName += ".pdf";
            }
            // On Android the decoded bytes are saved and opened by the file service. Other
            // platforms open the in-app preview instead.
            if (_essentialsService.GetPlatform() == DevicePlatform.Android)
            {
                await _fileService.SaveAndOpenFileAsync(Convert.FromBase64String(response.DocumentContent), fileName);
            }
            else
            {
                var attachment = new AttachmentModel
                {
                    File = Convert.FromBase64String(response.DocumentContent),
                    FileName = fileName,
                    FileExtension = fileName.Split('.', StringSplitOptions.None).LastOrDefault()
                };
                // Replacing the whole string with itself prefixed by a dot turns "pdf" into
                // ".pdf", the form the preview receives.
                attachment.FileExtension = attachment.FileExtension.Replace(attachment.FileExtension, $".{attachment.FileExtension}");
                await NavigationService.Navigate<DocumentPreviewViewModel, AttachmentModel>(attachment);
            }
        }
        catch (Exception ex)
        {
            IsBusy = false;
            if (await HandleTokenRequiredException(ex))
            {
                return;
            }
            // Any failure that is not handled as a token problem, including a malformed Base64
            // payload, shows the FileNotSupported alert and is logged.
            await ShowAlert(LocalizationService.GetLocalizedString("Error"), LocalizationService.GetLocalizedString("FileNotSupported"));
            Logger.LogException(ex);
        }
    }

    public Command HeaderButtonCommand => new Command(async () =>
    {
        // TimesheetSubmittedEnabled is true only after CheckingTimesheetStatus has handled a
        // pending status, so the button does nothing in other states.
        if (TimesheetSubmittedEnabled)
        {
            var result = await NavigationService.ShowPopupAsync<TimesheetSubmissionViewModel>(
            viewModel => viewModel.Prepare(_timesheetDetailsDataModel),
            new PopupClear { ReturnData = false });
            // The popup's fallback value is false. Only a true result (a completed submission)
            // leads on to the rating prompt, after the short delay.
            if (result != null && (bool)result)
            {
                // add 300ms delay to handle Loading spinner before Rating Popup
                await Task.Delay(300);
                await _appRatingService.ShowAppRating(AppConfigModel, "TimesheetSubmission", UserProfileService.UserProfile.UserType);
            }
        }
    });

    public Command EditButtonCommand => new Command(async () =>
    {
        // Does nothing unless the loaded details allowed reopening.
        if (!CanReopen)
        {
            return;
        }
        IsBusy = true;
        bool isReopened = false;
        try
        {
            // Any failure leaves isReopened false, so no reload follows. The token-handled path
            // returns before IsBusy is cleared.
            isReopened = await _timesheetService.ReopenTimesheetAsync(_timesheetDetailsDataModel);
        }
        catch (Exception e)
        {
            if (await HandleTokenRequiredException(e))
            {
                return;
            }

            ShowErrorView(e);
        }
        IsBusy = false;

        if (isReopened)
        {
            // Sets the refresh flag before reloading so the label reads pending. After the reload,
            // the edit button is hidden and TimesheetSubmitted is forced to true, whatever
            // CheckingTimesheetStatus derived from the new status.
            _isRefreshRequired = true;
            await LoadTimesheetDetailsData();
            IsEditVisible = false;
            TimesheetSubmitted = true;
        }
    });

    public Command CopyTimesheetHoursCommand => _copyTimesheetHoursCommand ??= new Command(async () =>
    {
        var result = await NavigationService.ShowPopupAsync<CopyTimesheetViewModel>(viewModel => viewModel.Prepare(_timesheetDetailsDataModel), new PopupClear { ReturnData = BusinessLogic.Constants.ReturnButton.Cancel });
        // Success means a background copy has started. The screen shows progress and blocks
        // submission until it finishes.
        if ((BusinessLogic.Constants.ReturnButton)result == BusinessLogic.Constants.ReturnButton.Success)
        {
            ShowProgressBar = true;
            MivarexButtonControlBlockModelVm.ButtonType = ButtonType.DisabledButton;
        }
    });

    public Command HideShowAttachmentListCommand => new Command(async () =>
    {
        // The flag toggles on each tap, while the popup always receives the current Attachments
        // with localized title and close texts.
        AttachmentListVisibility = !AttachmentListVisibility;
        var parameterModel = new TimesheetsDocumentViewParameterModel(Attachments, LocalizationService.GetLocalizedString("AttachedDocuments"), LocalizationService.GetLocalizedString("Close"));
        await NavigationService.ShowPopupAsync<TimesheetsDocumentListViewModel>(viewModel => viewModel.Prepare(parameterModel), new PopupClear { ReturnData = BusinessLogic.Constants.ReturnButton.Cancel });
    });

    public Command<TimesheetDetailDocumentModel>? SelectedTimesheetCommand => _selectedTimesheetCommand ??= new Command<TimesheetDetailDocumentModel>(async (timesheet) =>
    {
        // The document's Id is converted to a string to use as the download document id.
        await DownloadDocumentDetails(timesheet.Id.ToString());
    });

    protected override async Task ReloadAsync()
    {
        // Runs the whole Initialize again, which rebuilds the button block, reloads the details
        // and re-checks pending background copies.
        await Initialize();
    }

    public bool IsAttachmentAvailable
    {
        get => _isAttachmentAvailable;
        set
        {
            // SetProperty already notifies on a change; the extra call also raises the
            // notification when the value is unchanged.
            SetProperty(ref _isAttachmentAvailable, value);
            RaisePropertyChanged(nameof(IsAttachmentAvailable));
        }
    }

    public bool AttachmentListVisibility
    {
        get => _attachmentListVisibility;
        // Private setter; only this class toggles it, in the load and the attachment command.
        private set => SetProperty(ref _attachmentListVisibility, value);
    }

    public int NumberOfAttachment
    {
        get => _numberOfAttachment;
        set
        {
            // Also notifies even when the count is the same as before.
            SetProperty(ref _numberOfAttachment, value);
            RaisePropertyChanged(nameof(NumberOfAttachment));
        }
    }

    public ObservableCollection<TimesheetDetailsCalendarDayBindableModel> Days
    {
        get => _days;
        // Assigning a new collection notifies the view, but Days.Clear and Days.Add in
        // GetTimesheetStatusDays rely on the collection's own change events.
        set => SetProperty(ref _days, value);
    }

    /// <summary>
    /// Refreshing the header title on RaisePropertyChanged of the page. This will update the date and year of present year if the timesheet period has data of next year weeks of days.
    /// </summary>
    public string HeaderTitle => _timesheetDetailsDataModel.Weeks.Days.Count() > 7
        ? GetTimesheetTitle()
        : $"{GetTimesheetTitle()} - {_timesheetDetailsDataModel.Weeks.Days.First().Date.Year}";

    /// <summary>
    /// Gets or sets the timesheet scheduled hours this month.
    /// </summary>
    public string? TimesheetScheduledHoursThisMonth
    {
        get => _timesheetScheduledHoursThisMonth;
        set => SetProperty(ref _timesheetScheduledHoursThisMonth, value);
    }

    /// <summary>
    /// Gets or sets the timesheet scheduled minutes this month.
    /// </summary>
    public string? TimesheetScheduledMinutesThisMonth
    {
        get => _timesheetScheduledMinutesThisMonth;
        set => SetProperty(ref _timesheetScheduledMinutesThisMonth, value);
    }

    /// <summary>
    /// Gets or sets the timesheet worked hours this month.
    /// </summary>
    public string? TimesheetWorkedHoursThisMonth
    {
        get => _timesheetWorkedHoursThisMonth;
        set => SetProperty(ref _timesheetWorkedHoursThisMonth, value);
    }

    /// <summary>
    /// Gets or sets the timesheet worked minutes this month.
    /// </summary>
    public string? TimesheetWorkedMinutesThisMonth
    {
        get => _timesheetWorkedMinutesThisMonth;
        set => SetProperty(ref _timesheetWorkedMinutesThisMonth, value);
    }

    /// <summary>
    /// Gets or sets a value indicating whether the timesheet details is in edit mode
    /// </summary>
    public bool IsEditMode
    {
        get => _isEditMode;
        set => SetProperty(ref _isEditMode, value);
    }

    /// <summary>
    /// Gets or sets the timesheet period weekly.
    /// </summary>
    public bool TimeperiodWeekly
    {
        get => _timeperiodWeekly;
        set => SetProperty(ref _timeperiodWeekly, value);
    }

    /// <summary>
    /// Gets or sets the timesheet period monthly.
    /// </summary>
    public bool TimeperiodMonthly
    {
        get => _timeperiodMonthly;
        set => SetProperty(ref _timeperiodMonthly, value);
    }

    /// <summary>
    /// Gets or sets the contract title details.
    /// </summary>
    public string? ContractTitleDetails
    {
        get => _contractTitleDetails;
        set => SetProperty(ref _contractTitleDetails, value);
    }

    /// <summary>
    /// Gets a value indicating whether this timesheet is editable
    /// </summary>
    public bool IsEditable
    {
        get => _isEditable;
        set => SetProperty(ref _isEditable, value);
    }

    /// <summary>
    /// Gets a value indicating whether this timesheet is able to reopen
    /// </summary>
    public bool CanReopen
    {
        get => _canReopen;
        set => SetProperty(ref _canReopen, value);
    }

    /// <summary>
    /// Gets or sets a value indicating whether edit button is visible.
    /// </summary>
    public bool IsEditVisible
    {
        get => _isEditVisible;
        set => SetProperty(ref _isEditVisible, value);
    }

    /// <summary>
    /// Gets or sets a value indicating whether copy button is visible.
    /// </summary>
    public bool IsCopyVisible
    {
        get => _isCopyVisible;
        set => SetProperty(ref _isCopyVisible, value);
    }

    /// <summary>
    /// Gets or sets a value indicating whether timesheet is submitted.
    /// </summary>
    public bool TimesheetSubmitted
    {
        get => _timesheetSubmitted;
        set => SetProperty(ref _timesheetSubmitted, value);
    }

    /// <summary>
    /// Gets or sets a value indicating whether button is enable for timesheet is submitted.
    /// </summary>
    public bool TimesheetSubmittedEnabled
    {
        get => _timesheetSubmittedEnabled;
        set => SetProperty(ref _timesheetSubmittedEnabled, value);
    }

    /// <summary>
    /// Get the timesheet status string.
    /// </summary>
    /// <returns>Returns the timesheet status string.</returns>
    public string GetTimesheetStatusString()
    {
        // Checks run in order, lower-cased. Submitted counts only while no refresh is pending;
        // pending or any refresh gives the pending label. Approved and rejected are checked only
        // after that, so an approved sheet with the refresh flag set still reads pending. Any
        // other status gives an empty string.
        if (_timesheetDetailsDataModel.Status.ToLower() == "submitted" && !_isRefreshRequired)
        {
            return LocalizationService.GetLocalizedString("TimesheetSubmitted");
        }
        else if (_timesheetDetailsDataModel.Status.ToLower() == "pending" || _isRefreshRequired)
        {
            return LocalizationService.GetLocalizedString("TimesheetPending");
        }
        else if (_timesheetDetailsDataModel.Status.ToLower() == "approved")
        {
            return LocalizationService.GetLocalizedString("TimesheetApproved");
        }
        else if (_timesheetDetailsDataModel.Status.ToLower() == "rejected")
        {
            return LocalizationService.GetLocalizedString("TimesheetRejected");
        }
        return string.Empty;
    }

    /// <summary>
    /// Gets or sets the contract start time.
    /// </summary>
    public string? ContractStartTime
    {
        get => _contractStartTime;
        set => SetProperty(ref _contractStartTime, value);
    }

    /// <summary>
    /// Gets or sets the contract end time.
    /// </summary>
    public string? ContractEndTime
    {
        get => _contractEndTime;
        set => SetProperty(ref _contractEndTime, value);
    }

    /// <summary>
    /// Gets or sets the contract scheduled hours per month.
    /// </summary>
    public string? ContractScheduledHoursPerMonth
    {
        get => _contractScheduledHoursPerMonth;
        set => SetProperty(ref _contractScheduledHoursPerMonth, value);
    }

    /// <summary>
    /// Gets or sets a value indicating whether is time table required.
    /// </summary>
    public bool IsTimeTableRequired
    {
        get => _isTimeTableRequired;
        set => SetProperty(ref _isTimeTableRequired, value);
    }

    /// <summary>
    /// Gets or sets a value indicating whether is working hours available.
    /// </summary>
    public bool IsWorkingHoursAvailable
    {
        get => _isWorkingHoursAvailable;
        set => SetProperty(ref _isWorkingHoursAvailable, value);
    }

    /// <summary>
    /// Gets or sets a value indicating whether is scheduled hours available.
    /// </summary>
    public bool IsScheduledHoursAvailable
    {
        get => _isScheduledHoursAvailable;
        set => SetProperty(ref _isScheduledHoursAvailable, value);
    }

    /// <summary>
    /// Gets or sets a value indicating whether is contract available.
    /// </summary>
    public bool IsContractAvailable
    {
        get => _isContractAvailable;
        set => SetProperty(ref _isContractAvailable, value);
    }

    /// <summary>
    /// Gets or sets the contract employer and role.
    /// </summary>
    public string? ContractEmployerAndRole
    {
        get => _contractEmployerAndRole;
        set => SetProperty(ref _contractEmployerAndRole, value);
    }

    /// <summary>
    /// Gets or sets the date range.
    /// </summary>
    public string? DateRange
    {
        get => _dataRange;
        set => SetProperty(ref _dataRange, value);
    }

    /// <summary>
    /// Gets or sets the total filled hours.
    /// </summary>
    public string? TotalFilledHours
    {
        get => _totalFilledHours;
        set => SetProperty(ref _totalFilledHours, value);
    }

    /// <summary>
    /// Gets or sets the total filled minutes.
    /// </summary>
    public string? TotalFilledMinutes
    {
        get => _totalFilledMinutes;
        set => SetProperty(ref _totalFilledMinutes, value);
    }

    /// <summary>
    /// Gets or sets the timesheet state label.
    /// </summary>
    public string? TimesheetStateLabel
    {
        get => _timesheetStateLabel;
        set => SetProperty(ref _timesheetStateLabel, value);
    }

    /// <summary>
    /// Gets or sets the status image.
    /// </summary>
    public string? StatusImage
    {
        get => _statusImage;
        set => SetProperty(ref _statusImage, value);
    }

    /// <summary>
    /// Gets or sets a value indicating whether to show the progress bar.
    /// </summary>
    public bool ShowProgressBar
    {
        // Set to true by Initialize when a pending copy is found, and by a successful copy;
        // nothing in this class sets it back to false.
        get => _showProgressBar;
        set => SetProperty(ref _showProgressBar, value);
    }
}
