/*
 * Drives the screen for a single timesheet day. It loads the day through ITimesheetService, lists
 * its hour entries, lets the user add, edit and remove entries in a popup, and sends the whole day
 * back in one save. The loaded day's work type picks one of two layouts: "hour" gives a monthly
 * view with a flat list of hour-type entries and a seven-day strip that moves a week at a time,
 * and "project" gives a weekly view grouped by project that moves a day at a time. Prepare must
 * run before Initialize, because every load reads the parameter it stores. Edits change
 * _timesheetDayModel.HoursEntries in memory, and the server is written only by ConfirmHoursSave.
 * Lazy caches such as _projects, _hourTypes, _scheduledMinutes and the hour-type load flags are
 * shared between property getters and commands, so the order of reads and assignments matters.
 */
using System.Collections.ObjectModel;
using System.Globalization;
using System.Text.Json;
using CommunityToolkit.Mvvm.ComponentModel;
using static CalreTix.BusinessLogic.Constants;
using CalreTix.BusinessLogic.Exceptions;
using CalreTix.BusinessLogic.Helpers;
using CalreTix.BusinessLogic.Models.Timesheets;
using CalreTix.BusinessLogic.Models.Timesheets.TimesheetDay;
using CalreTix.BusinessLogic.Services.Interfaces;
using CalreTix.Core.BlockModels;
using CalreTix.Core.Helpers;
using CalreTix.Core.ViewModels.Base;
using CalreTix.Core.ViewModels.DocumentManagement;
using Microsoft.Maui.ApplicationModel;
using CalreTix.Core.ViewModels;
using CalreTix.Core.Models.Parameters;
using CalreTix.Core.Models.Bindable;
using Microsoft.Maui.Controls;
using CalreTix.Core.Services.Interfaces;
using DialogViewModel = CalreTix.Core.ViewModels.DialogViewModel;
using CalreTix.BusinessLogic.Models.Timesheets.TimesheetDetails;
using Microsoft.Maui.Devices;
using Microsoft.Maui.Graphics;
using Microsoft.Maui.Storage;

namespace CalreTix.Core.ViewModels.Timesheets;

public partial class TimesheetDayViewModel : BaseViewModel<TimesheetDayParameter, bool>
{
    /// <summary>
    /// Zero, used as the lower bound for both hours and minutes in ValidateHoursEntry and as the
    /// starting value of GetScheduledMinutes.
    /// </summary>
    private const int MinDefaultHours = 0;
    /// <summary>
    /// These two limits apply only to a single entry on weekly timesheets. Monthly entries are
    /// checked against the day's MaxHours instead.
    /// </summary>
    private const int MaximumHours = 24;
    private const int MaximumMinutes = 59;
    /// <summary>
    /// The Id given to placeholder items in the project, task and hour type pickers. Validation and
    /// the Tasks getter treat it as "nothing chosen".
    /// </summary>
    private const string UnselectedIndex = "-1";
    /// <summary>
    /// Compared with CustomHttpRequestException.Type in ConfirmHoursSave to pick the "HoursHigh"
    /// message.
    /// </summary>
    private const string MaxHoursExceptionType = "MAX_HOURS_EXCEEDED";

    private readonly ITimesheetService _timesheetService;
    private readonly ISecureStorage _secureStorageService;
    private readonly IEssentialsService _essentialsService;
    private readonly IFileService _fileService;
    private readonly IColors _colors;
    /// <summary>
    /// Replaced by each LoadTimesheetDay and null until the first load finishes. Getters such as
    /// Title, IsBankHoliday and HoursStartTime read it directly, so the view must bind them only
    /// after a day has loaded.
    /// </summary>
    private TimesheetDayModel _timesheetDayModel;
    /// <summary>
    /// Set by Prepare. Its DayId is rewritten as the user moves between days, and colour choices,
    /// RecalculatingWeeklyHours and ReloadAsync all read the current value.
    /// </summary>
    private TimesheetDayParameter _timesheetDayParameter;
    private string _fileName = string.Empty;
    private bool _reloadHours;
    /// <summary>
    /// Mirrors the "file_uploaded" secure-storage key on Android. AttachDocumentCommand sets it and
    /// ViewAppeared clears it.
    /// </summary>
    private bool _fileUpload;
    /// <summary>
    /// Holds the picked file and the timesheet Id that are handed to the upload screen.
    /// </summary>
    private UploadNavigationParameterModel _uploadedFileDetails;

    private ObservableCollection<CalreTix.Core.BlockModels.ItemModel> _projectsList;
    /// <summary>
    /// Picker items built by InitProjects. Each item's Data is the TimesheetDayProjectModel itself.
    /// </summary>
    public ObservableCollection<CalreTix.Core.BlockModels.ItemModel> ProjectList
    {
        get { return _projectsList; }
        set
        {
            SetProperty(ref _projectsList, value, nameof(ProjectList));
        }
    }
    private ObservableCollection<CalreTix.Core.BlockModels.ItemModel> _taskList = null;
    /// <summary>
    /// Rebuilt from scratch every time the Tasks getter runs.
    /// </summary>
    public ObservableCollection<CalreTix.Core.BlockModels.ItemModel> TaskList
    {
        get { return _taskList; }
        set
        {
            SetProperty(ref _taskList, value, nameof(TaskList));
        }
    }
    private ObservableCollection<CalreTix.Core.BlockModels.ItemModel> _typeofHoursList = null;
    /// <summary>
    /// Replaced by the Tasks getter and by both filtered hour-type builders, so its content depends
    /// on which of them ran last.
    /// </summary>
    public ObservableCollection<CalreTix.Core.BlockModels.ItemModel> TypeofHoursList
    {
        get { return _typeofHoursList; }
        set
        {
            SetProperty(ref _typeofHoursList, value, nameof(TypeofHoursList));
        }
    }
    /// <summary>
    /// Both totals start from the timesheet passed to Prepare. A weekly save overwrites them with a
    /// recalculated total.
    /// </summary>
    private string _totalFilledHours;
    private string _totalFilledMinutes;

    /// <summary>
    /// Only stores the services. No data is loaded here: Prepare supplies the parameter and
    /// Initialize loads the day.
    /// </summary>
    public TimesheetDayViewModel(ITimesheetService timesheetService,
                                 ISecureStorage secureStorageService,
                                 IEssentialsService essentialsService,
                                 IFileService fileService,
                                 IColors colors,
                                 IServiceProvider serviceProvider) : base(colors, serviceProvider)
    {
        _timesheetService = timesheetService;
        _secureStorageService = secureStorageService;
        _essentialsService = essentialsService;
        _fileService = fileService;
        _colors = colors;
        ModuleName = "Timesheets";
    }

    /// <summary>
    /// Loads the day named by the parameter's DayId, so Prepare must have stored the parameter
    /// first. ReloadAsync runs the same path again.
    /// </summary>
    public override async Task Initialize()
    {
        await base.Initialize();
        await LoadTimesheetDay(_timesheetDayParameter.DayId);
    }

    /// <summary>
    /// Builds the header texts from the timesheet in the parameter. For a seven-day period from
    /// Monday 1 Jan 2024 to Sunday 7 Jan 2024, DateRange becomes "Week 1 | 1 Jan - 7 Jan, 2024" in
    /// an English culture. Weeks.Days must hold at least one day, because First and Last throw on
    /// an empty sequence.
    /// </summary>
    private void DataInitialize()
    {
        // When the timesheet or its total is null, both totals become null and the summary shows
        // nothing.
        TotalFilledHours = _timesheetDayParameter.Timesheet?.TotalFilledHours?.Hours.ToString();
        TotalFilledMinutes = _timesheetDayParameter.Timesheet?.TotalFilledHours?.Minutes.ToString();
        DateRange = GetTimesheetTitle() + " | " +
            _timesheetDayParameter.Timesheet.Weeks.Days.First().Date.Day.ToString() + " " +
            _timesheetDayParameter.Timesheet.Weeks.Days.First().Date.ToString("MMM") + " - " +
            _timesheetDayParameter.Timesheet.Weeks.Days.Last().Date.Day.ToString() + " " +
            _timesheetDayParameter.Timesheet.Weeks.Days.Last().Date.ToString("MMM") + ", " +
            _timesheetDayParameter.Timesheet.Weeks.Days.Last().Date.ToString("yyyy");
        // If DayId is not in the timesheet, SelectedDate and HeaderSelectedDate keep their
        // previous values.
        TimesheetDetailsWeekDayModel selectedDay = _timesheetDayParameter.Timesheet.Weeks.Days.FirstOrDefault(m => m.Id == _timesheetDayParameter.DayId);
        if (selectedDay != null)
        {
            SelectedDate = selectedDay.Date.Day.ToString() + " " + selectedDay.Date.ToString("dddd") + ", " + selectedDay.Date.ToString("MMM") + " " + selectedDay.Date.ToString("yyyy");
            HeaderSelectedDate = selectedDay.Date.ToString("dddd") + ", " + selectedDay.Date.ToString("MMM") + " " + selectedDay.Date.Day.ToString();
        }
           

        // The status check ignores case, so "Approved" and "approved" both match.
        IsApproved = _timesheetDayParameter.Timesheet.Status.ToLower() == "approved";
        IsSubmitted = _timesheetDayParameter.Timesheet.Status.ToLower() == "submitted";
        // Copies the Id onto a bindable property. Service calls read it from the parameter rather
        // than from here.
        TimesheetId = _timesheetDayParameter.Timesheet.TimesheetId;
    }

    public string TotalFilledHours
    {
        get
        {
            return _totalFilledHours;
        }
        set
        {
            SetProperty(ref _totalFilledHours, value, nameof(TotalFilledHours));
        }
    }

    public string TotalFilledMinutes
    {
        get
        {
            return _totalFilledMinutes;
        }
        set
        {
            SetProperty(ref _totalFilledMinutes, value, nameof(TotalFilledMinutes));
        }
    }


    private bool _hourEntriesSaved;

    private bool _hourEntriesUpdated;
    /// <summary>
    /// ShowHourEntriesUpdatedWarning has no backing field, so its notification is raised here by
    /// hand whenever this flag changes.
    /// </summary>
    public bool HourEntriesUpdated
    {
        get { return _hourEntriesUpdated; }
        set
        {
            SetProperty(ref _hourEntriesUpdated, value, nameof(HourEntriesUpdated));
            RaisePropertyChanged(nameof(ShowHourEntriesUpdatedWarning));
        }
    }

    private string _dataRange;
    public string DateRange
    {
        get { return _dataRange; }
        set
        {
            SetProperty(ref _dataRange, value, nameof(DateRange));
        }
    }

    private bool _isApproved;
    public bool IsApproved
    {
        get { return _isApproved; }
        set
        {
            SetProperty(ref _isApproved, value, nameof(IsApproved));
        }
    }

    [ObservableProperty]
    private bool _showConfirmHoursButton;

    private bool _isSubmitted;

    public bool IsSubmitted
    {
        get { return _isSubmitted; }
        set
        {
            SetProperty(ref _isSubmitted, value, nameof(IsSubmitted));
        }
    }

    /// <summary>
    /// The warning shows only after editing ends, when monthly entries have been changed but not
    /// yet confirmed.
    /// </summary>
    public bool ShowHourEntriesUpdatedWarning
    {
        get { return HourEntriesUpdated && !IsEditMode; }
    }

    /// <summary>
    /// Looked up in the app configuration on every read, so a change to the config is seen on the
    /// next refresh.
    /// </summary>
    private bool TimetableBlocked
    {
        get { return AppConfigService.IsFeatureBlocked(AppConfigModel, "timesheets", "timetable"); }
    }

    private bool UploadDocumentBlocked
    {
        get { return AppConfigService.IsFeatureBlocked(AppConfigModel, "timesheets", "uploadDocument"); }
    }

    /// <summary>
    /// ValidateDayInput uses the same property, so start and end times are validated only in the
    /// cases where they are displayed.
    /// </summary>
    public bool ShowStartEndTime
    {
        get { return !TimetableBlocked && _timesheetDayParameter.ContractIsTimeTableRequired && !IsEditMode; }
    }

    /// <summary>
    /// Only a monthly day that is not being edited shows the monthly summary.
    /// </summary>
    public bool ShowMonthlyHoursSummary
    {
        get { return !IsEditMode && IsMonthlyTimesheet; }
    }

    /// <summary>
    /// A null WeeklyHoursEntries makes the comparison false, so the summary is hidden rather than
    /// throwing.
    /// </summary>
    public bool ShowWeeklyHoursSummary
    {
        get { return !IsEditMode && IsWeeklyTimesheet && WeeklyHoursEntries?.Count > 0; }
    }

    /// <summary>
    /// True only when there is no validation error and the start/end times are hidden.
    /// </summary>
    public bool HideStartTimeAndValidationError
    {
        get { return IsValidationPassed && !ShowStartEndTime; }
    }

    public bool ShowRemoveHoursButton
    {
        // The default hour type entry cannot be removed, because its value is derived from the
        // other entries.
        get { return IsEditMode && !_isNewHoursEntry && SelectedHourType != null && !SelectedHourType.IsDefault; }
    }

    /// <summary>
    /// Matches CloseDayCommand: outside edit mode the button closes at once, and in edit mode it
    /// asks before discarding.
    /// </summary>
    public string HeaderButtonText
    {
        get { return IsEditMode == false ? LocalizationService.GetLocalizedString("Close") : LocalizationService.GetLocalizedString("Cancel"); }
    }

    /// <summary>
    /// Adding is offered only after a day has loaded, only when the server marks it editable, and
    /// not while an edit is open.
    /// </summary>
    public bool ShowAddHoursButton
    {
        get { return _timesheetDayModel != null && _timesheetDayModel.IsEditable && !IsEditMode; }
    }

    public ObservableCollection<AttachmentModel> Attachments { get; private set; } = new ObservableCollection<AttachmentModel>();
    public bool IsUploaded { get; set; } = false;
    public string PickerSource { get; set; }

    /// <summary>
    /// The setter raises no change notification, so the view sees a new value only when another
    /// refresh raises it.
    /// </summary>
    public string FileName
    {
        get { return _fileName; }
        set
        {
            _fileName = value;
        }
    }

    private string _selectedDate;
    public string SelectedDate
    {
        get { return _selectedDate; }
        set
        {
            SetProperty(ref _selectedDate, value, nameof(SelectedDate));
        }
    }

    private string _headerselectedDate;
    public string HeaderSelectedDate
    {
        get { return _headerselectedDate; }
        set
        {
            SetProperty(ref _headerselectedDate, value, nameof(HeaderSelectedDate));
        }
    }

    private string _contractEmployer;

    public string ContractEmployer
    {
        get { return _contractEmployer; }
        set
        {
            SetProperty(ref _contractEmployer, value, nameof(ContractEmployer));
        }
    }
    /// <summary>
    /// Read by PreviewDocumentCommand. While it is null, the preview command does nothing.
    /// </summary>
    public AttachmentModel AttachedFileDetails { get; set; } = null;

    /// <summary>
    /// Recomputes the period buttons after a load. It first resets validation, then works out
    /// whether previous and next exist, then picks colours and themed arrow icons, and finally
    /// raises every property so that computed getters are read again.
    /// </summary>
    private async Task RefreshView()
    {
        await ClearValidation();
        _reloadHours = true;
        // Validity is computed first, because both the colours and the arrow images below depend
        // on it.
        IsPreviousPeriodValid = PreviousValid();
        IsNextPeriodValid = NextValid();
        // Period buttons are greyed out during editing, at a boundary, or while unsaved monthly
        // changes exist.
        PreviousPeriodButtonColor = IsEditMode || !IsPreviousPeriodValid || ShowHourEntriesUpdatedWarning ? _colors.GreyDisabledColor : _colors.SecondaryDarkBlueTimesheet;
        NextPeriodButtonColor = IsEditMode || !IsNextPeriodValid || ShowHourEntriesUpdatedWarning ? _colors.GreyDisabledColor : _colors.SecondaryDarkBlueTimesheet;
        // The arrow image follows only validity and the app theme. Edit mode and the warning grey
        // the colour but keep the enabled arrow.
        if (IsNextPeriodValid)
        {
            NextButtonImage = Application.Current.RequestedTheme == Microsoft.Maui.ApplicationModel.AppTheme.Dark ? "right_arrow_icon_dark" : "right_arrow_icon";
        }
        else
        {
            NextButtonImage = Application.Current.RequestedTheme == Microsoft.Maui.ApplicationModel.AppTheme.Dark ? "right_disable_arrow_icon_dark" : "right_disable_arrow_icon";
        }

        if (IsPreviousPeriodValid)
        {
            PreviousButtonImage = Application.Current.RequestedTheme == Microsoft.Maui.ApplicationModel.AppTheme.Dark ? "left_arrow_icon_dark" : "left_arrow_icon";
        }
        else
        {
            PreviousButtonImage = Application.Current.RequestedTheme == Microsoft.Maui.ApplicationModel.AppTheme.Dark ? "left_disable_arrow_icon_dark" : "left_disable_arrow_icon";
        }
        // Computed getters such as ShowAddHoursButton and ShowStartEndTime have no backing fields,
        // so a full refresh is what updates them.
        RaiseAllPropertiesChanged();
    }

    /// <summary>
    /// Runs before Initialize and stores the parameter whose DayId and Timesheet every later step
    /// reads. DataInitialize runs at once so the titles can show before the day has loaded.
    /// </summary>
    public override void Prepare(TimesheetDayParameter parameter)
    {
        _timesheetDayParameter = parameter;
        ContractEmployer = _timesheetDayParameter.ContractEmployer;
        DataInitialize();
    }

    /// <summary>
    /// Set by LoadTimesheetDay from the day's work type. IsMonthlyTimesheet is set the same way,
    /// and a day of any other type leaves both false.
    /// </summary>
    private bool _isWeeklyTimesheet;
    public bool IsWeeklyTimesheet
    {
        get { return _isWeeklyTimesheet; }
        set
        {
            SetProperty(ref _isWeeklyTimesheet, value, nameof(IsWeeklyTimesheet));
        }
    }

    private bool _isMonthlyTimesheet;
    public bool IsMonthlyTimesheet
    {
        get { return _isMonthlyTimesheet; }
        set
        {
            SetProperty(ref _isMonthlyTimesheet, value, nameof(IsMonthlyTimesheet));
        }
    }

    private bool _isHoursVisible;
    public bool IsHoursVisible
    {
        get { return _isHoursVisible; }
        set
        {
            SetProperty(ref _isHoursVisible, value, nameof(IsHoursVisible));
        }
    }

    private string _timesheetId;
    public string TimesheetId
    {
        get { return _timesheetId; }
        set
        {
            SetProperty(ref _timesheetId, value, nameof(TimesheetId));
        }
    }

    private string _nextButtonImage;
    public string NextButtonImage
    {
        get { return _nextButtonImage; }
        set
        {
            SetProperty(ref _nextButtonImage, value, nameof(NextButtonImage));
        }
    }

    private string _previousButtonImage;
    public string PreviousButtonImage
    {
        get { return _previousButtonImage; }
        set
        {
            SetProperty(ref _previousButtonImage, value, nameof(PreviousButtonImage));
        }
    }

    /// <summary>
    /// Monthly days move by a week and weekly days by a day, which matches NavigationPeriod. A day
    /// that is in neither mode gets an empty label.
    /// </summary>
    public string NextPeriodText
    {
        get
        {
            if (IsMonthlyTimesheet)
                return LocalizationService.GetLocalizedString("NextWeek");
            if (IsWeeklyTimesheet)
                return LocalizationService.GetLocalizedString("NextDay");
            return string.Empty;
        }
    }

    /// <summary>
    /// Uses the same mode rules as NextPeriodText.
    /// </summary>
    public string PreviousPeriodText
    {
        get
        {
            if (IsMonthlyTimesheet)
                return LocalizationService.GetLocalizedString("PreviousWeek");
            if (IsWeeklyTimesheet)
                return LocalizationService.GetLocalizedString("PreviousDay");
            return string.Empty;
        }
    }

    /// <summary>
    /// The day's Date string must be in "dd-MM-yyyy" form, or ParseExact throws a FormatException.
    /// For example, "05-03-2024" becomes "Tuesday, Mar 05" in an English culture.
    /// </summary>
    public string Title
    {
        get
        {
            return DateTime.ParseExact(_timesheetDayModel.Date, "dd-MM-yyyy", null).ToString("dddd, MMM dd");
        }
    }

    /// <summary>
    /// A missing parameter or employer leaves the first part empty, so the text starts with " - ".
    /// </summary>
    public string ContractTitleDetails
    {
        get { return _timesheetDayParameter?.ContractEmployer + " - " + LocalizationService.GetLocalizedString("ContractDetails"); }
    }

    /// <summary>
    /// Returns an empty string when the timesheet has no working hours. Formatting is left to
    /// DateTimeHelper.
    /// </summary>
    public string ContractStartTime
    {
        get
        {
            HoursModel fromHours = _timesheetDayParameter?.Timesheet?.WorkingHours?.FromHours;
            string fromHoursTime = "";
            if (fromHours != null)
            {
               fromHoursTime =  DateTimeHelper.GetTwentyFourHoursMinutes(fromHours.Hours, fromHours.Minutes);
            }
            return fromHoursTime;
        }
    }

    public string ContractEndTime
    {
        get
        {
            HoursModel toHours = _timesheetDayParameter?.Timesheet?.WorkingHours?.ToHours;
            string toHoursTime = "";
            if (toHours != null)
            {
                toHoursTime = DateTimeHelper.GetTwentyFourHoursMinutes(toHours.Hours, toHours.Minutes);
            }
            return toHoursTime;
        }
    }

    /// <summary>
    /// Returns an empty string when there are no scheduled hours. ShowScheduledHours hides the row
    /// in that same case.
    /// </summary>
    public string ContractScheduledHoursPerMonth
    {
        get {
            HoursModel hours = _timesheetDayParameter?.Timesheet?.ScheduledHours;
            string scheduledHours = "";
            if (hours != null)
            {
                scheduledHours = DateTimeHelper.GetHoursMinutesString(hours.Hours, hours.Minutes);
            }
            return scheduledHours;
        }
    }

    public bool ShowScheduledHours
    {
        get { return _timesheetDayParameter?.Timesheet?.ScheduledHours != null; }
    }

    /// <summary>
    /// Reading Tasks here has side effects: it rebuilds TaskList and TypeofHoursList and may change
    /// SelectedTask, so every evaluation of this getter repeats that work.
    /// </summary>
    public bool ShowTaskDropDown
    {
        get { return IsWeeklyTimesheet && Tasks?.Count > 0; }
    }

    /// <summary>
    /// Reading FilteredHourTypes may rebuild the list and move SelectedHourType when a load flag is
    /// set.
    /// </summary>
    public bool ShowHourTypeDropDown
    {
        get { return FilteredHourTypes?.Count > 0; }
    }

    /// <summary>
    /// Needs a loaded day, because _timesheetDayModel is read without a null check.
    /// </summary>
    public bool IsBankHoliday
    {
        get
        {
            return _timesheetDayModel.IsBankHoliday;
        }
    }

    private int _scheduledMinutes = -1;
    private int ScheduledMinutes
    {
        get
        {
            // -1 marks "not computed yet". The value is read on first use, and then reused until
            // another day is loaded.
            if (_scheduledMinutes == -1)
            {
                _scheduledMinutes = GetScheduledMinutes();
            }

            return _scheduledMinutes;
        }
    }

    private string GetTimesheetTitle()
    {
        // Seven or fewer days means a weekly period, titled "Week N". Longer periods are titled
        // with the month and year of their first day.
        if (_timesheetDayParameter.Timesheet.Weeks.Days.Count() <= 7)
        {
            Calendar calendar = CultureInfo.CurrentCulture.Calendar;

            DateTime date = _timesheetDayParameter.Timesheet.Weeks.Days.First().Date;

            DayOfWeek day = calendar.GetDayOfWeek(date);
            // Moves the date to the Thursday of its Monday-based week, so the FirstFourDayWeek
            // rule gives the ISO-style week number. Sunday counts as day 7. For example, Sunday 3
            // Jan 2021 moves back to Thursday 31 Dec 2020, which gives week 53.
            date = date.AddDays(4 - (day == DayOfWeek.Sunday ? 7 : (int)day));

            int weekOfYear = calendar.GetWeekOfYear(date, CalendarWeekRule.FirstFourDayWeek, DayOfWeek.Monday);

            return $"{LocalizationService.GetLocalizedString("Week")} {weekOfYear}";
        }
        else
        {
            TimesheetDetailsWeekDayModel dayDetails = _timesheetDayParameter.Timesheet.Weeks.Days.FirstOrDefault();
            if (dayDetails != null)
            {
                // For example, a period whose first day is 1 March 2024 is titled "March 2024" in
                // an English culture.
                return dayDetails.Date.ToString("MMMM yyyy");
            }
            //Fallback
            return _timesheetDayParameter.Timesheet.Title ?? "";
        }
    }

    private int GetScheduledMinutes()
    {
        // With no planned hours, the scheduled value is 0, so RecalculateDefaultHours sets the
        // default entry to zero. For example, 7h30 planned gives 450 minutes.
        int scheduledMinutes = MinDefaultHours;
        if (_timesheetDayModel?.TotalPlannedHours == null)
        {
            return scheduledMinutes;
        }
        scheduledMinutes += _timesheetDayModel.TotalPlannedHours.Minutes;
        scheduledMinutes += _timesheetDayModel.TotalPlannedHours.Hours * 60;

        return scheduledMinutes;
    }


    /// <summary>
    /// Reads and writes go straight to NewHourEntryModel, so AddHoursCommand or
    /// SelectHoursEntryCommand must have created it before the popup binds these fields.
    /// </summary>
    public string InputHours
    {
        get { return NewHourEntryModel.Hours.ToString(); }
        // int.Parse throws on text that is not an integer. An empty field counts as 0.
        set { NewHourEntryModel.Hours = string.IsNullOrEmpty(value) ? 0 : Int32.Parse(value); }
    }

    /// <summary>
    /// Same rule as InputHours: "" becomes 0 and "45" becomes 45, while text such as "4.5" makes
    /// Int32.Parse throw.
    /// </summary>
    public string InputMinutes
    {
        get { return NewHourEntryModel.Minutes.ToString(); }
        set { NewHourEntryModel.Minutes = string.IsNullOrEmpty(value) ? 0 : Int32.Parse(value); }
    }

    /// <summary>
    /// Shared by new and edited entries. SaveHoursCommand copies it onto the entry, and
    /// ValidateNotesRequired checks it.
    /// </summary>
    private string _notes;
    public string Notes
    {
        get { return _notes; }
        set
        {
            SetProperty(ref _notes, value, nameof(Notes));
        }
    }

    /// <summary>
    /// Reads the loaded day's WorkingHours, which ConfirmHoursSave sends unchanged. Picker changes
    /// made through the setter are therefore what gets saved.
    /// </summary>
    public string HoursStartTime
    {
        get
        {
            HoursModel fromHours = _timesheetDayModel.WorkingHours.FromHours;
            return DateTimeHelper.GetTwentyFourHoursMinutes(fromHours.Hours, fromHours.Minutes);
        }
        private set
        {
            // Parsed with the invariant "HH:mm:ss" pattern produced by the setter above, so only
            // the hour and minute are kept.
            var time = DateTime.ParseExact(value, "HH:mm:ss", null);
            _timesheetDayModel.WorkingHours.FromHours.Hours = time.Hour;
            _timesheetDayModel.WorkingHours.FromHours.Minutes = time.Minute;
            // These calls block until the notifications and the validation reset have finished.
            RaisePropertyChanged(nameof(HoursStartTime)).Wait();
            RaisePropertyChanged(nameof(StartAndEndTimeValue)).Wait();
            ClearValidation().Wait();
        }
    }

    /// <summary>
    /// Write-only target for a time picker. The DateTime is formatted as "HH:mm:ss" and parsed
    /// back, so 09:15:40 stores FromHours 9 and 15 and drops the seconds.
    /// </summary>
    public DateTime ChangeHoursStartTimeDateTime
    {
        set
        {
            HoursStartTime = value.ToString("HH:mm:ss");
        }
    }

    /// <summary>
    /// Same mechanism as HoursStartTime, applied to the day's ToHours.
    /// </summary>
    public string HoursEndTime
    {
        get
        {
            HoursModel toHours = _timesheetDayModel.WorkingHours.ToHours;
            return DateTimeHelper.GetTwentyFourHoursMinutes(toHours.Hours, toHours.Minutes);
        }
        private set
        {
            var time = DateTime.ParseExact(value, "HH:mm:ss", null);
            _timesheetDayModel.WorkingHours.ToHours.Hours = time.Hour;
            _timesheetDayModel.WorkingHours.ToHours.Minutes = time.Minute;
            RaisePropertyChanged(nameof(HoursEndTime)).Wait();
            RaisePropertyChanged(nameof(StartAndEndTimeValue)).Wait();
            ClearValidation().Wait();
        }
    }

    /// <summary>
    /// Write-only target for the end time picker. It goes through the same "HH:mm:ss" round trip as
    /// the start time.
    /// </summary>
    public DateTime ChangeHoursEndTimeDateTime
    {
        set
        {
            HoursEndTime = value.ToString("HH:mm:ss");
        }
    }

    /// <summary>
    /// Cache returned by FilteredHourTypes. When AddHourTypePlaceholder has run, its first item is
    /// the "-1" placeholder.
    /// </summary>
    private List<TimesheetDayHoursTypeModel> _filteredHourTypes;
    /// <summary>
    /// Set by the SelectedProject setter and cleared by the FilteredHourTypes getter once the
    /// weekly list is rebuilt.
    /// </summary>
    private bool _loadWeeklyHourTypes = false;

    public List<TimesheetDayHoursTypeModel> FilteredHourTypes
    {
        get
        {

            // Hour types are rebuilt only when a load flag is set, and the flag is cleared
            // afterwards. Raising FilteredHourTypes without setting the flag returns the cached
            // list.
            if (IsMonthlyTimesheet && _loadMonthlyHourTypes)
            {
                if (_timesheetDayModel != null)
                {
                    InitFilteredHourTypes();
                }
                AddHourTypePlaceholder();
                // For a new entry, index 0 is selected. After the insert above, that is the
                // placeholder, so validation rejects the entry until a real type is picked.
                if (_isNewHoursEntry)
                {
                    if (_filteredHourTypes?.Count > 0)
                    {
                        SelectedHourType = _filteredHourTypes?[0];
                    }

                }
                _loadMonthlyHourTypes = false;
            }

            // Unlike the monthly branch, this selects index 0 for edits as well as new entries
            // whenever a project change has set the flag.
            if (IsWeeklyTimesheet && _loadWeeklyHourTypes)
            {
                InitWeeklyFilteredHourTypes();
                AddHourTypePlaceholder();
                if (_filteredHourTypes?.Count > 0)
                {
                    SelectedHourType = _filteredHourTypes?[0];
                }
                _loadWeeklyHourTypes = false;
            }
            return _filteredHourTypes;
        }
    }

    private void AddHourTypePlaceholder()
    {
        // The "-1" placeholder goes in front only once. The Id check stops a second placeholder
        // when the list is built again. An empty list gets no placeholder.
        if (_filteredHourTypes?.Count > 0 && _filteredHourTypes[0].Id != UnselectedIndex)
        {
            _filteredHourTypes?.Insert(0, new TimesheetDayHoursTypeModel { Id = UnselectedIndex, Name = LocalizationService.GetLocalizedString("HourTypeRequired") });
        }
    }
    /// <summary>
    /// Needs a selected project, because Name is read without a null check.
    /// </summary>
    public string SelectedProjectString
    {
        get { return SelectedProject.Name; }
    }

    /// <summary>
    /// The project lives on the draft entry, so NewHourEntryModel must exist before this setter
    /// runs. Setting it also arms the weekly hour-type rebuild and raises every property that
    /// depends on the project.
    /// </summary>
    public TimesheetDayProjectModel SelectedProject
    {
        get { return NewHourEntryModel?.Project; }
        set {
            NewHourEntryModel.Project = value;
            _loadWeeklyHourTypes = true;
            RaisePropertyChanged(nameof(SelectedProject));
            RaisePropertyChanged(nameof(SelectedProjectString));
            RaisePropertyChanged(nameof(Tasks));
            RaisePropertyChanged(nameof(ShowTaskDropDown));
            RaisePropertyChanged(nameof(FilteredHourTypes));
            RaisePropertyChanged(nameof(ShowHourTypeDropDown));
        }
    }

    /// <summary>
    /// Assigned only by InitProjects, so it stays null for "hour" days.
    /// </summary>
    private List<TimesheetDayProjectModel> _projects;

    /// <summary>
    /// Built on first read once a day has loaded. After that it is rebuilt only when InitProjects
    /// is called directly.
    /// </summary>
    public List<TimesheetDayProjectModel> Projects
    {
        get
        {
            if (_projects == null && _timesheetDayModel != null)
            {
                InitProjects();
            }

            return _projects;
        }
    }

    /// <summary>
    /// Returns the selected project's tasks and has side effects: it clears SelectedTask when no
    /// real project is chosen, preselects a lone task for new entries, and rebuilds both TaskList
    /// and TypeofHoursList. The hour-type list made here holds every hour type of the project,
    /// unfiltered.
    /// </summary>
    public List<TimesheetDayTaskModel> Tasks
    {
        get
        {
            if (SelectedProject == null || SelectedProject.Id == UnselectedIndex)
            {
                SelectedTask = null;
                return null;
            }
            var tasks = GetProjectById(SelectedProject.Id)?.Tasks;
            // A project with exactly one task has it preselected, but only for new entries.
            if(_isNewHoursEntry && tasks?.Count == 1)
            {
                SelectedTask = tasks[0];
            }
            TaskList = new ObservableCollection<BlockModels.ItemModel>();
            // A project without a task list adds no tasks.
            foreach(var task in tasks ?? new List<TimesheetDayTaskModel>())
            {
                TaskList.Add(new CalreTix.Core.BlockModels.ItemModel { DisplayText = task.Name, Data = task });
            }

            TypeofHoursList = new ObservableCollection<BlockModels.ItemModel>();
            // Looks the project up in Projects and reads its HourTypes without a null check, so
            // the selected project must be in the current Projects list.
            var hourTypes =  Projects.FirstOrDefault(m => m.Id == SelectedProject.Id).HourTypes;
            foreach (var hourType in hourTypes)
            {
                TypeofHoursList.Add(new CalreTix.Core.BlockModels.ItemModel { DisplayText = hourType.Name, Data = hourType });
            }
                return tasks;
        }
    }

    /// <summary>
    /// Needs a selected task, because Name is read without a null check.
    /// </summary>
    public string SelectedTaskString
    {
        get { return SelectedTask.Name; }
    }

    /// <summary>
    /// Writes to the draft entry, so NewHourEntryModel must be set before this setter runs.
    /// </summary>
    public TimesheetDayTaskModel SelectedTask
    {
        get { return NewHourEntryModel?.Task; }
        set
        {
            NewHourEntryModel.Task = value;
            RaisePropertyChanged(nameof(SelectedTask));
            RaisePropertyChanged(nameof(SelectedTaskString));
        }
    }


    public string SelectedHourTypeString
    {
        get { return SelectedHourType.Name; }
    }

    /// <summary>
    /// The write is skipped when there is no draft entry, but the notifications and the monthly
    /// rebuild still happen.
    /// </summary>
    public TimesheetDayHoursTypeModel SelectedHourType
    {
        get { return NewHourEntryModel?.HourType; }
        set
        {
            if (NewHourEntryModel != null)
            {
                NewHourEntryModel.HourType = value;
            }
                
            RaisePropertyChanged(nameof(SelectedHourType));
            RaisePropertyChanged(nameof(SelectedHourTypeString));

            // On monthly timesheets every selection rebuilds the filtered list, so the used/unused
            // state follows the current choice.
            if (IsMonthlyTimesheet)
            {
                InitFilteredHourTypes();
            }
        }
    }

    /// <summary>
    /// Filled by InitHourTypes. LoadTimesheetDay refills it for each monthly day, so types from an
    /// earlier day are not kept.
    /// </summary>
    private List<TimesheetDayHoursTypeModel> _hourTypes;
    /// <summary>
    /// Set by AddHoursCommand and SelectHoursEntryCommand, and cleared by the FilteredHourTypes
    /// getter after it rebuilds the monthly list.
    /// </summary>
    private bool _loadMonthlyHourTypes;

    /// <summary>
    /// Built lazily on first read. This requires a loaded day, because InitHourTypes reads
    /// _timesheetDayModel.WorkTypes.
    /// </summary>
    public List<TimesheetDayHoursTypeModel> HourTypes
    {
        get
        {
            if (_hourTypes == null)
            {
                InitHourTypes();
            }

            return _hourTypes;
        }
    }

    /// <summary>
    /// Each call replaces both _projects and ProjectList. The work-type item's Tasks and HourTypes
    /// lists are assigned by reference, not copied.
    /// </summary>
    private void InitProjects()
    {
        // Only "project" work types produce projects. For "hour" timesheets _projects stays null.
        if (_timesheetDayModel.WorkTypes.Type != "project")
        {
            return;
        }

        _projects = new List<TimesheetDayProjectModel>();
        ProjectList = new ObservableCollection<BlockModels.ItemModel>();

        foreach (TimesheetDayWorkTypeItemModel workTypeItem in _timesheetDayModel.WorkTypes.Items)
        {
            var project = new TimesheetDayProjectModel
            {
                Id = workTypeItem.Id,
                Name = workTypeItem.Name,
                TaskRequired = workTypeItem.TaskRequired,
                Tasks = workTypeItem.Tasks,
                HourTypes = workTypeItem.HourTypes
            };

            _projects.Add(project);
            ProjectList.Add(new BlockModels.ItemModel { DisplayText = workTypeItem.Name, Data = project });
        }
    }

    /// <summary>
    /// Unlike InitProjects, this does not check WorkTypes.Type, so every work-type item becomes an
    /// hour type whatever the mode.
    /// </summary>
    private void InitHourTypes()
    {
        _hourTypes = new List<TimesheetDayHoursTypeModel>();

        foreach (TimesheetDayWorkTypeItemModel workTypeItem in _timesheetDayModel.WorkTypes.Items)
        {
            var hourType = new TimesheetDayHoursTypeModel
            {
                Id = workTypeItem.Id,
                Name = workTypeItem.Name,
                NotesRequired = workTypeItem.NotesRequired,
                IsDefault = workTypeItem.IsDefault,
                FreeTime = workTypeItem.FreeTime,
                Holidays = workTypeItem.Holidays
            };

            _hourTypes.Add(hourType);
        }
    }

    private void InitFilteredHourTypes()
    {
        // TypeofHoursList items carry the hour type Id as Data, while the weekly Tasks getter
        // stores whole models.
        TypeofHoursList = new ObservableCollection<BlockModels.ItemModel>();
        List<TimesheetDayHoursTypeModel> visibleHourTypes = new List<TimesheetDayHoursTypeModel>();

        if (HourTypes != null)
        {
            foreach (TimesheetDayHoursTypeModel hourType in HourTypes)
            {
                // When editing, the entry's own hour type stays visible even though it is in use.
                // All other types already on the day are hidden, so each type appears at most once
                // per day.
                if (!IsNewHoursEntry)
                {
                    if (hourType.Id == SelectedHourType?.Id)
                    {
                        visibleHourTypes.Add(hourType);
                        continue;
                    }
                }

                // "Used" is judged against the bindable HoursEntries, so the result follows the
                // rows as last built by InitHoursEntries or RecalculateDefaultHours.
                bool usedHourType = HoursEntries != null && HoursEntries.Any(hoursEntry => hoursEntry.HourTypeId == hourType.Id);

                if (!usedHourType)
                {
                    visibleHourTypes.Add(hourType);
                }
            }
        }

        foreach (TimesheetDayHoursTypeModel hourType in visibleHourTypes)
        {
            TypeofHoursList.Add(new BlockModels.ItemModel { DisplayText = hourType.Name, Data = hourType.Id });
        }
        // Stored without a placeholder. Only the FilteredHourTypes getter adds the "-1" item.
        _filteredHourTypes = visibleHourTypes;
    }

    /// <summary>
    /// Leaves the earlier list and TypeofHoursList untouched when no real project is chosen or the
    /// project has no hour types.
    /// </summary>
    private void InitWeeklyFilteredHourTypes()
    {
        if (SelectedProject == null || SelectedProject.Id == UnselectedIndex)
        {
            return;
        }
        TypeofHoursList = new ObservableCollection<BlockModels.ItemModel>();
        List<TimesheetDayHoursTypeModel> visibleHourTypes = new List<TimesheetDayHoursTypeModel>();

        // Depends on Projects, so InitProjects must have run for the current day.
        List<TimesheetDayHoursTypeModel> hourTypes = GetProjectById(SelectedProject.Id)?.HourTypes;
        if (hourTypes == null)
        {
            return;
        }

        foreach (TimesheetDayHoursTypeModel hourType in hourTypes)
        {
            // Weekly filtering is done per project: a type already used under a different project
            // is still offered.
            if (!_isNewHoursEntry && hourType.Id == SelectedHourEntryModel.HourType.Id)
            {
                visibleHourTypes.Add(hourType);
            }
            else
            {
                bool usedHourType = false;

                // Checks the model's entries, which include entries added earlier in this session
                // by SaveHoursCommand.
                foreach (TimesheetDayHoursEntryModel hoursEntry in _timesheetDayModel.HoursEntries)
                {
                    if (hoursEntry.HourType.Id == hourType.Id && hoursEntry.Project.Id == SelectedProject.Id)
                    {
                        usedHourType = true;
                    }
                }

                if (!usedHourType)
                {
                    visibleHourTypes.Add(hourType);
                }
            }
        }

        TypeofHoursList.Clear();
        foreach (TimesheetDayHoursTypeModel hourType in visibleHourTypes)
        {
            TypeofHoursList.Add(new BlockModels.ItemModel { DisplayText = hourType.Name, Data = hourType.Id });
        }

        _filteredHourTypes = visibleHourTypes;
    }

    /// <summary>
    /// Raised by both time setters, so the combined text follows either picker.
    /// </summary>
    public string StartAndEndTimeValue
    {
        get { return HoursStartTime + " - " + HoursEndTime; }
    }

    private ObservableCollection<TimesheetDayWeekCalendarDayBindableModel> _days = new ObservableCollection<TimesheetDayWeekCalendarDayBindableModel>();
    public ObservableCollection<TimesheetDayWeekCalendarDayBindableModel> Days
    {
        get { return _days; }
        set
        {
            SetProperty(ref _days, value, nameof(Days));
        }
    }

    /// <summary>
    /// Called from InitCalendarDays on every load, but it builds the strip only while SelectedDay
    /// is still null.
    /// </summary>
    private void InitMonthlyDays()
    {
        // The strip is built only once. Later navigation shifts the dates in place
        // (SelectNextWeek/SelectPreviousWeek) instead of building it again.
        if (SelectedDay == null)
        {
            // The monthly strip is seven consecutive dates centred on the loaded day, with the
            // loaded day at index 3. Dates outside the timesheet get an empty DayId.
            DateTime selectedDayAsDateTime = DateTime.ParseExact(_timesheetDayModel.Date, "dd-MM-yyyy", null);
            var daysData = new List<TimesheetDayWeekCalendarDayBindableModel>
            {
                new(LocalizationService){Date = selectedDayAsDateTime.AddDays(-3)},
                new(LocalizationService){Date = selectedDayAsDateTime.AddDays(-2)},
                new(LocalizationService){Date = selectedDayAsDateTime.AddDays(-1)},
                new(LocalizationService){Date = selectedDayAsDateTime, IsSelected = true},
                new(LocalizationService){Date = selectedDayAsDateTime.AddDays(1)},
                new(LocalizationService){Date = selectedDayAsDateTime.AddDays(2)},
                new(LocalizationService){Date = selectedDayAsDateTime.AddDays(3)}
            };
            foreach (TimesheetDayWeekCalendarDayBindableModel bindableDay in daysData)
            {
                bindableDay.DayId = GetDayIdFromTimesheetDays(bindableDay.Date);
                // Text is grey while editing, on invalid days or while the warning shows.
                // Otherwise the loaded day gets black text on a white hours background and the
                // other days get white text on dark blue.
                bindableDay.TextColor = bindableDay.IsEditMode || bindableDay.IsInvalidDay || bindableDay.ShowHourEntriesUpdatedWarning ? _colors.Grey : bindableDay.DayId == _timesheetDayParameter.DayId ? _colors.BlackTimesheetDay : _colors.WhiteColor;
                bindableDay.HoursBackgroundColor = bindableDay.DayId == _timesheetDayParameter.DayId ? _colors.WhiteColor : _colors.SecondaryDarkBlue;
            }

            // Index 3 is the centre of the seven-day strip and always holds the loaded day here.
            SelectedDay = daysData[3];
            Days = new ObservableCollection<TimesheetDayWeekCalendarDayBindableModel>(daysData);
        }
    }

    /// <summary>
    /// Builds one strip day per timesheet day in stored order and marks the loaded day as
    /// SelectedDay. It does this only on the first load, while SelectedDay is null.
    /// </summary>
    private void InitWeeklyDays()
    {
        try
        {
            var daysData = new List<TimesheetDayWeekCalendarDayBindableModel>();

            // Weekly days come straight from the timesheet, so every entry has a real DayId.
            if (SelectedDay == null)
            {
                foreach (TimesheetDetailsWeekDayModel day in _timesheetDayParameter.Timesheet.Weeks.Days)
                {
                    var bindableDay = new TimesheetDayWeekCalendarDayBindableModel(LocalizationService)
                    {
                        DayId = day.Id,
                        Date = day.Date,
                        TotalFilledHours = day?.TotalFilledHours,
                        IsEmpty = day?.TotalFilledHours?.Minutes > 0,
                        IsSelected = day.Id == _timesheetDayParameter.DayId,
                        HoursBackgroundColor = day.Id == _timesheetDayParameter.DayId ? _colors.PrimaryOrangeTimesheet : _colors.NavyBlueGradientStart1

                    };

                    if (day.Id == _timesheetDayParameter?.DayId)
                    {
                        SelectedDay = bindableDay;
                        bindableDay.IsSelected = true;
                    }
                    daysData.Add(bindableDay);
                }

                Days = new ObservableCollection<TimesheetDayWeekCalendarDayBindableModel>(daysData);
            }
        }
        catch (Exception ex)
        {
            ex.Message.ToString();
        }
        
    }
    /// <summary>
    /// A day whose type is neither "hour" nor "project" gets no strip.
    /// </summary>
    private void InitCalendarDays()
    {
       if(IsMonthlyTimesheet)
        {
            InitMonthlyDays();
        }
       if(IsWeeklyTimesheet)
        {
            InitWeeklyDays();
        }
    }

    /// <summary>
    /// A linear scan over the timesheet days. It runs for every strip date during navigation and
    /// validity checks, so each check costs days × seven comparisons.
    /// </summary>
    private string GetDayIdFromTimesheetDays(DateTime date)
    {
        string dayId = string.Empty;
        foreach (TimesheetDetailsWeekDayModel day in _timesheetDayParameter.Timesheet.Weeks.Days)
        {
            // Only the calendar date is compared, so the time of day is ignored. If two days share
            // a date, the last one wins. No match returns an empty string.
            if (day.Date.Year == date.Year && day.Date.Month == date.Month && day.Date.Day == date.Day)
            {
                dayId = day.Id;
            }
        }

        return dayId;
    }

    /// <summary>
    /// The live entry inside _timesheetDayModel.HoursEntries that is being edited. AddHoursCommand
    /// sets it to null for a new entry.
    /// </summary>
    public TimesheetDayHoursEntryModel SelectedHourEntryModel { get; set; }

    /// <summary>
    /// The draft bound to the popup. For a new entry it becomes the stored entry on save and is
    /// then set to null. For an edit it is a copy that is thrown away.
    /// </summary>
    private TimesheetDayHoursEntryModel _newHourEntryModel;
    public TimesheetDayHoursEntryModel NewHourEntryModel
    {
        get { return _newHourEntryModel; }
        set { SetProperty(ref _newHourEntryModel, value, nameof(NewHourEntryModel)); }
    }

    /// <summary>
    /// A plain field, so changing it raises no notification. Its null state is what lets
    /// InitMonthlyDays and InitWeeklyDays build the strip.
    /// </summary>
    public TimesheetDayWeekCalendarDayBindableModel SelectedDay;

    public Command<TimesheetDayWeekCalendarDayBindableModel> SelectDayCommand
    {
        get
        {
            // A new Command is created on each get, so bindings that read the property again get a
            // different instance.
            return new Command<TimesheetDayWeekCalendarDayBindableModel>(async model =>
            {
                // Switching days is blocked while there are unconfirmed changes or a
                // pending-update warning.
                if (IsSaveVisible || model.IsInvalidDay || ShowHourEntriesUpdatedWarning)
                {
                    return;
                }
                // Entries from the previous day are cleared before loading, so they do not flash
                // on the new day.
                _weeklyHoursEntries.Clear();
                var daysData = new List<TimesheetDayWeekCalendarDayBindableModel>();
                // Every strip day is recoloured. Weekly days use orange and navy, monthly days use
                // white and dark blue, and grey overrides both in the blocked states.
                foreach (TimesheetDayWeekCalendarDayBindableModel day in Days)
                {
                    if (day.DayId != model.DayId)
                    {
                        day.IsSelected = false;
                        day.TextColor = day.IsEditMode || day.IsInvalidDay || day.ShowHourEntriesUpdatedWarning ? _colors.Grey : _colors.WhiteColor;
                        day.HoursBackgroundColor = IsWeeklyTimesheet ? _colors.NavyBlueGradientStart : _colors.SecondaryDarkBlue;


                    }
                    else
                    {
                        day.IsSelected = true;
                        day.TextColor = day.IsEditMode || day.IsInvalidDay || day.ShowHourEntriesUpdatedWarning? _colors.Grey : _colors.BlackTimesheetDay;
                        day.HoursBackgroundColor = IsWeeklyTimesheet ? _colors.PrimaryOrange : _colors.WhiteColor;
                    }
                    daysData.Add(day);
                }

                // Reassigning Days with a new collection makes the view redraw the items whose
                // colours changed in place.
                Days = new ObservableCollection<TimesheetDayWeekCalendarDayBindableModel>(daysData);
                model.IsSelected = true;

                SelectedDay = model;
                // Keeps the parameter in step with the tapped day, because colouring and
                // RecalculatingWeeklyHours compare against _timesheetDayParameter.DayId.
                _timesheetDayParameter.DayId = SelectedDay.DayId;
                SelectedDate = SelectedDay.Date.Day.ToString() + " " + SelectedDay.Date.ToString("dddd") + ", " + SelectedDay.Date.ToString("MMM") + " " + SelectedDay.Date.ToString("yyyy");
                HeaderSelectedDate = SelectedDay.Date.ToString("dddd") + ", " + SelectedDay.Date.ToString("MMM") + " " + SelectedDay.Date.Day.ToString();

                await LoadTimesheetDay(SelectedDay.DayId);
            });
        }
    }

    /// <summary>
    /// Among the shown callers, only the monthly paths read this, so in practice the strip shifts
    /// by seven days.
    /// </summary>
    private int NavigationPeriod
    {
        get
        {
            if (IsWeeklyTimesheet)
            {
                return 1;
            }
            if (IsMonthlyTimesheet)
            {
                return 7;
            }

            return 1;
        }
    }

    private bool _isNextPeriodValid;
    public bool IsNextPeriodValid
    {
        get { return _isNextPeriodValid; }
        set { SetProperty(ref _isNextPeriodValid, value, nameof(IsNextPeriodValid)); }
    }

    private Color _nextPeriodButtonColor;
    public Color NextPeriodButtonColor
    {
        get { return _nextPeriodButtonColor; }
        set
        {
            SetProperty(ref _nextPeriodButtonColor, value, nameof(NextPeriodButtonColor));
        }
    }

    /// <summary>
    /// Decides whether "next" is enabled. For example, a monthly strip showing 1–7 March in a
    /// timesheet that ends on 10 March moves to 8–14 March; 8, 9 and 10 are found, so the result is
    /// true.
    /// </summary>
    private bool NextValid()
    {
        if (IsMonthlyTimesheet)
        {
            // Next is possible if any of the seven dates moved forward by a week still falls
            // inside the timesheet.
            return Days.Select(day => day.Date.AddDays(NavigationPeriod))
             .Select(GetDayIdFromTimesheetDays)
             .Any(dayId => !string.IsNullOrEmpty(dayId));
        }
        if (IsWeeklyTimesheet)
        {
            for (int i = 0; i < Days.Count; i++)
            {
                if (Days[i].DayId == SelectedDay.DayId)
                {
                    // On weekly timesheets the last day has no next day, and an invalid neighbour
                    // also blocks navigation.
                    if (i + 1 == Days.Count)
                    {
                        return false;
                    }

                    return !Days[i + 1].IsInvalidDay;
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Moves every strip date forward in place and looks up each new DayId. It then chooses the day
    /// to load and rebuilds the titles, but it does not load the day itself.
    /// </summary>
    private void SelectNextWeek()
    {
        foreach (TimesheetDayWeekCalendarDayBindableModel day in Days)
        {
            day.Date = day.Date.AddDays(NavigationPeriod);
            day.DayId = GetDayIdFromTimesheetDays(day.Date);
        }

        // After the shift, the centre date becomes the day to load. If it is outside the
        // timesheet, the first valid date in the strip is chosen instead.
        _timesheetDayParameter.DayId = Days[3].DayId;
        // Dates move in place, so SelectedDay is the same object as before the shift and now
        // carries its shifted date.
        if (SelectedDay.IsInvalidDay)
        {
            SelectedDay.IsSelected = false;
            foreach (TimesheetDayWeekCalendarDayBindableModel day in Days)
            {
                if (!day.IsInvalidDay)
                {
                    SelectedDay = day;
                    day.IsSelected = true;
                    break;
                }
            }

            _timesheetDayParameter.DayId = SelectedDay.DayId;
        }

        // DataInitialize rebuilds the titles and status for the new selection, so it must run
        // after DayId is updated.
        DataInitialize();
    }

    /// <summary>
    /// Moves the selection to the next strip item and updates DayId. NextPeriodCommand loads the
    /// day afterwards.
    /// </summary>
    private void SelectNextDay()
    {
        for (int i = 0; i < Days.Count; i++)
        {
            if (Days[i].DayId == SelectedDay.DayId)
            {
                Days[i].IsSelected = false;
                // NextValid checks i + 1 before this command runs. Without that guard, the last
                // day would index past the end.
                SelectedDay = Days[i + 1];
                Days[i + 1].IsSelected = true;
                _timesheetDayParameter.DayId = SelectedDay.DayId;
                return;
            }
        }
    }

    /// <summary>
    /// Fetches the day, resets the cached scheduled minutes, sets the mode flags and header, builds
    /// the strip, rebuilds the entries for the active mode and then refreshes the view. IsBusy is
    /// on for the whole call.
    /// </summary>
    private async Task LoadTimesheetDay(string dayId)
    {
        IsBusy = true;
        try
        {
            TimesheetDayModel timesheetDay = await _timesheetService.GetTimesheetDayAsync(_timesheetDayParameter?.Timesheet?.TimesheetId, dayId);
            _timesheetDayModel = timesheetDay;
            _scheduledMinutes = -1;
            // The work type decides the layout: "project" is the weekly per-project view and
            // "hour" is the monthly per-hour-type view. Any other value sets neither mode.
            IsWeeklyTimesheet = _timesheetDayModel?.WorkTypes?.Type == "project";
            IsMonthlyTimesheet = _timesheetDayModel?.WorkTypes?.Type == "hour";
            // The header must be set after the mode flags, because it depends on
            // IsMonthlyTimesheet.
            Header = IsMonthlyTimesheet ? HeaderSelectedDate : (IsApproved ? LocalizationService.GetLocalizedString("Viewhours") : LocalizationService.GetLocalizedString("TimesheetAddHours"));
            // Builds the strip only on the first load, while SelectedDay is null. Later loads keep
            // the current strip.
            InitCalendarDays();
            if (IsMonthlyTimesheet)
            {
                HourEntriesUpdated = false;
                _reloadHours = true;
                // The order matters here. InitHoursEntries looks up each entry's type in
                // HourTypes, and InitFilteredHourTypes reads the rows that InitHoursEntries has
                // just built.
                InitHourTypes();
                InitHoursEntries();
                InitFilteredHourTypes();
            }

            if (IsWeeklyTimesheet)
            {
                _reloadHours = true;
                // Projects must exist before grouping, because each group is created from
                // GetProjectById.
                InitProjects();
                InitWeeklyHoursEntries();
            }
            // Runs last, because previous/next validity depends on the Days and SelectedDay set
            // above.
            await RefreshView();
        }
        catch (Exception exception)
        {
            // Every failure, including a failed load, goes to the token handler. IsBusy is still
            // cleared below, because the catch does not rethrow.
            await HandleTokenRequiredException(exception);
        }
        IsBusy = false;
    }

    /// <summary>
    /// Uses the same conditions that grey out the button, so a tap on a grey button does nothing.
    /// </summary>
    public Command NextPeriodCommand
    {
        get
        {
            return new Command(async () =>
            {
                if (IsEditMode || !IsNextPeriodValid || ShowHourEntriesUpdatedWarning)
                {
                    return;
                }

                if (IsMonthlyTimesheet) SelectNextWeek();
                else if (IsWeeklyTimesheet) SelectNextDay();

                // The day is loaded before the strip is recoloured, because the colours compare
                // against the updated _timesheetDayParameter.DayId.
                await LoadTimesheetDay(SelectedDay.DayId);

                // Copying the days into a new collection and reassigning Days makes the view
                // redraw with the new colours.
                List<TimesheetDayWeekCalendarDayBindableModel> daysData = new List<TimesheetDayWeekCalendarDayBindableModel>(Days);
                // Recomputes each DayId from the shifted dates before colouring, so days that fall
                // outside the timesheet end up with an empty Id.
                foreach (TimesheetDayWeekCalendarDayBindableModel day in daysData)
                {
                    day.DayId = GetDayIdFromTimesheetDays(day.Date);
                    day.TextColor = day.IsEditMode || day.IsInvalidDay || day.ShowHourEntriesUpdatedWarning ? _colors.Grey : day.DayId == _timesheetDayParameter.DayId ? _colors.BlackTimesheetDay : _colors.WhiteColor;
                    day.HoursBackgroundColor = day.DayId == _timesheetDayParameter.DayId ? _colors.WhiteColor : _colors.SecondaryDarkBlue;
                }
                Days = new ObservableCollection<TimesheetDayWeekCalendarDayBindableModel>(daysData);
            });
        }
    }

    private bool _isPreviousPeriodValid;
    public bool IsPreviousPeriodValid
    {
        get { return _isPreviousPeriodValid; }
        set { SetProperty(ref _isPreviousPeriodValid, value, nameof(IsPreviousPeriodValid)); }
    }

    private Color _previousPeriodButtonColor;
    public Color PreviousPeriodButtonColor
    {
        get { return _previousPeriodButtonColor; }
        set { SetProperty(ref _previousPeriodButtonColor, value, nameof(PreviousPeriodButtonColor)); }
    }

    /// <summary>
    /// Mirrors NextValid but moves backwards. On monthly timesheets it looks a week earlier, and on
    /// weekly timesheets it checks the previous strip item.
    /// </summary>
    private bool PreviousValid()
    {
        if (IsMonthlyTimesheet)
        {
            return Days.Select(day => day.Date.AddDays(NavigationPeriod * -1))
         .Select(GetDayIdFromTimesheetDays)
         .Any(dayId => !string.IsNullOrEmpty(dayId));
        }
        if (IsWeeklyTimesheet)
        {
            for (int i = 0; i < Days.Count; i++)
            {
                if (Days[i].DayId == SelectedDay.DayId)
                {
                    // The first day has no previous day.
                    if (i - 1 < 0)
                    {
                        return false;
                    }

                    return !Days[i - 1].IsInvalidDay;
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Mirrors SelectNextWeek, moving every date back by NavigationPeriod.
    /// </summary>
    private void SelectPreviousWeek()
    {
        foreach (TimesheetDayWeekCalendarDayBindableModel day in Days)
        {
            day.Date = day.Date.AddDays(NavigationPeriod * -1);
            day.DayId = GetDayIdFromTimesheetDays(day.Date);
        }

        _timesheetDayParameter.DayId = Days[3].DayId;
        if (SelectedDay.IsInvalidDay)
        {
            SelectedDay.IsSelected = false;
            foreach (TimesheetDayWeekCalendarDayBindableModel day in Days)
            {
                if (!day.IsInvalidDay)
                {
                    SelectedDay = day;
                    day.IsSelected = true;
                    break;
                }
            }

            _timesheetDayParameter.DayId = SelectedDay.DayId;
        }

        DataInitialize();
    }

    /// <summary>
    /// Moves the selection to the previous strip item. It depends on PreviousValid having already
    /// ruled out the first item.
    /// </summary>
    private void SelectPreviousDay()
    {
        for (int i = 0; i < Days.Count; i++)
        {
            if (Days[i].DayId == SelectedDay.DayId)
            {
                Days[i].IsSelected = false;
                SelectedDay = Days[i - 1];
                Days[i - 1].IsSelected = true;
                _timesheetDayParameter.DayId = SelectedDay.DayId;
                return;
            }
        }
    }

    /// <summary>
    /// Mirrors NextPeriodCommand: it checks the guard, moves the selection, loads the day and
    /// recolours the strip.
    /// </summary>
    public Command PreviousPeriodCommand
    {
        get
        {
            return new Command(async () =>
            {
                if (IsEditMode || !IsPreviousPeriodValid || ShowHourEntriesUpdatedWarning)
                {
                    return;
                }

                if (IsMonthlyTimesheet) SelectPreviousWeek();
                else if (IsWeeklyTimesheet) SelectPreviousDay();
                await LoadTimesheetDay(SelectedDay.DayId);

                List<TimesheetDayWeekCalendarDayBindableModel> daysData = new List<TimesheetDayWeekCalendarDayBindableModel>(Days);
                foreach (TimesheetDayWeekCalendarDayBindableModel day in daysData)
                {
                    day.DayId = GetDayIdFromTimesheetDays(day.Date);
                    day.TextColor = day.IsEditMode || day.IsInvalidDay || day.ShowHourEntriesUpdatedWarning ? _colors.Grey : day.DayId == _timesheetDayParameter.DayId ? _colors.BlackTimesheetDay : _colors.WhiteColor;
                    day.HoursBackgroundColor = day.DayId == _timesheetDayParameter.DayId ? _colors.WhiteColor : _colors.SecondaryDarkBlue;
                }
                Days = new ObservableCollection<TimesheetDayWeekCalendarDayBindableModel>(daysData);
            });
        }
    }

    public Command CloseDayCommand
    {
        get
        {
            return new Command(async () =>
            {
                if (IsEditMode)
                {
                    IsAvoidReload = true;
                    DialogViewParameterModel parameter = new DialogViewParameterModel(null, TypeButton.TwoOptions, LocalizationService.GetLocalizedString("ConfirmExit"), LocalizationService.GetLocalizedString("TimesheetCloseHourWarningMessage"), "");
                    // If the popup closes without a choice, the fallback Yes keeps the user in
                    // edit mode.
                    ReturnButton result = (ReturnButton)await this.NavigationService.ShowPopupAsync<DialogViewModel>(viewModel => viewModel.Prepare(parameter), new PopupClear() { ReturnData = ReturnButton.Yes });
                    // In this dialog "No" is the choice that discards the edits and closes the
                    // view. Any other answer keeps the user in edit mode.
                    if (result == ReturnButton.No)
                    {
                        await ClearValidation();
                        IsEditMode = false;
                        await this.NavigationService.Close(this);
                    }
                }
                else
                {
                    await this.NavigationService.Close(this);
                }
            });
        }
    }

    /// <summary>
    /// Only leaves edit mode. Entries already saved into _timesheetDayModel stay, and IsSaveVisible
    /// and HourEntriesUpdated keep their values.
    /// </summary>
    public Command CancelCommand
    {
        get
        {
            return new Command(async () =>
            {
                await ClearValidation();
                IsEditMode = false;
            });
        }
    }

    /// <summary>
    /// Turned on by weekly saves and removals and turned off by ConfirmHoursCommand. While it is
    /// on, SelectDayCommand refuses to switch days.
    /// </summary>
    private bool _isSaveVisible;
    public bool IsSaveVisible
    {
        get { return _isSaveVisible; }
        set {  SetProperty(ref _isSaveVisible, value, nameof(IsSaveVisible)); }
    }

    /// <summary>
    /// Prepares an empty draft, picks a project or hour types, opens the add popup and then turns
    /// edit mode on. A day that has not loaded or is not editable is ignored.
    /// </summary>
    public Command AddHoursCommand
    {
        get
        {
            return new Command(async () =>
            {
                if (_timesheetDayModel == null || !_timesheetDayModel.IsEditable)
                {
                    return;
                }
                await ClearValidation();

                SelectedHourEntryModel = null;
                NewHourEntryModel = new TimesheetDayHoursEntryModel
                {
                    Project = null,
                    Task = null,
                    HourType = null,
                    IsEditable = true
                };
                // Set through the generated property before any project is chosen, so the Tasks
                // getter's single-task preselect applies.
                IsNewHoursEntry = true;

                if (IsWeeklyTimesheet)
                {
                    await RaisePropertyChanged(nameof(Projects));
                    // A lone project is chosen automatically. Its setter arms the weekly hour-type
                    // rebuild.
                    if(Projects?.Count == 1)
                    {
                        SelectedProject = Projects[0];
                    }
                }

                if (IsMonthlyTimesheet)
                {
                    // The flag makes the next FilteredHourTypes read add the placeholder and
                    // select it, while the direct call refreshes TypeofHoursList at once.
                    _loadMonthlyHourTypes = true;
                    InitFilteredHourTypes();
                }
                IsUploaded = false;
                await RaisePropertyChanged(nameof(IsUploaded));

                string selecteddate = this.SelectedDate;

                var result = await NavigationService.ShowPopupAsync<TimesheetAddHoursViewModel>(viewModel => viewModel.Prepare(new Tuple<TimesheetDayViewModel, string>(this, SelectedDate)), new PopupClear() { ReturnData = false });
                // The popup may change SelectedDate, so the earlier value is put back when it
                // returns true.
                if (result is bool && (bool)result)
                {
                    SelectedDate = selecteddate;
                }
                Analytics.LogAnalytics("timesheets_hours_add");
                // Edit mode is turned on whatever the popup returned, so closing afterwards asks
                // for confirmation.
                IsEditMode = true;
            });
        }
    }

    /// <summary>
    /// Validates the popup fields, writes them into the day model, rebuilds the rows for the active
    /// mode and updates totals. Nothing is sent to the server here.
    /// </summary>
    public Command SaveHoursCommand
    {
        get
        {
            return new Command(async () =>
            {
                if (!await ValidateInput())
                {
                    return;
                }

                // Only a new entry is added to the day's list. An edit copies the fields onto the
                // existing entry, so its reference stays in _timesheetDayModel.HoursEntries.
                if (_isNewHoursEntry)
                {
                    if(NewHourEntryModel?.Task?.Id == UnselectedIndex)
                    {
                        NewHourEntryModel.Task = null;
                    }
                    // SelectedTask reads NewHourEntryModel.Task, so this assignment keeps the task
                    // that was just checked.
                    NewHourEntryModel.Task = SelectedTask; 
                    NewHourEntryModel.Notes = Notes;
                    _timesheetDayModel.HoursEntries.Add(NewHourEntryModel);
                    NewHourEntryModel = null;
                }
                else
                {
                    // InputHours and InputMinutes read the draft, so the values the user typed are
                    // copied onto the live entry.
                    SelectedHourEntryModel.Hours = string.IsNullOrEmpty(InputHours) ? 0 : int.Parse(InputHours);
                    SelectedHourEntryModel.Minutes = string.IsNullOrEmpty(InputMinutes) ? 0 : int.Parse(InputMinutes);
                    if (IsWeeklyTimesheet)
                    {
                        SelectedHourEntryModel.Project = SelectedProject;
                        SelectedHourEntryModel.Task = SelectedTask?.Id == UnselectedIndex ? null : SelectedTask;
                        SelectedHourEntryModel.Notes = Notes;
                    }
                    SelectedHourEntryModel.HourType = SelectedHourType;
                }

                _reloadHours = true;

                // The weekly groups are rebuilt from the model, and the strip is recomputed so the
                // current day shows its new total.
                if (IsWeeklyTimesheet)
                {
                    InitWeeklyHoursEntries();
                    IsSaveVisible = true;

                    RecalculatingWeeklyHours();

                }
                if (IsMonthlyTimesheet)
                {
                    // Marks the monthly day as changed, which turns on the warning once edit mode
                    // ends and blocks period navigation.
                    HourEntriesUpdated = true;
                    InitHoursEntries();
                    // The default entry is recalculated only when the free time could have
                    // changed, which means a new entry or a non-default type.
                    if (_isNewHoursEntry || !SelectedHourType.IsDefault)
                    {
                        RecalculateDefaultHours();
                    }

                }
                IsEditMode = true;
                await RaisePropertyChanged(nameof(IsEditMode));
                if (IsWeeklyTimesheet)
                {
                    // The sheet's total as loaded, with this day's stored hours replaced by the
                    // day's entries now.
                    var storedDay = _timesheetDayParameter.Timesheet.Weeks.Days.First(d => d.Id == SelectedDay.DayId).TotalFilledHours;
                    // For example, a sheet total of 30h15, a stored day of 7h30 and a day now at
                    // 8h45 give (30 − 7 + 8) × 60 + 15 − 30 + 45 = 1890 minutes, which is shown as
                    // 31 hours and 30 minutes.
                    int totalMinutes = (_timesheetDayParameter.Timesheet.TotalFilledHours.Hours - storedDay.Hours + GetTotalHours().Hours) * 60 + _timesheetDayParameter.Timesheet.TotalFilledHours.Minutes - storedDay.Minutes + GetTotalHours().Minutes;
                    TotalFilledHours = (totalMinutes / 60).ToString();
                    TotalFilledMinutes = (totalMinutes % 60).ToString();
                }
            });
        }
    }

    /// <summary>
    /// Replaces the weekly strip with fresh items built from the stored timesheet days. Only the
    /// current day takes the total summed from the model.
    /// </summary>
    private void RecalculatingWeeklyHours()
    {
        List<TimesheetDayWeekCalendarDayBindableModel> daysData = new List<TimesheetDayWeekCalendarDayBindableModel>();
        HoursModel totalhours = new HoursModel();
        totalhours = GetTotalHours();
        
        if (SelectedDay != null)
        {
            // The strip is rebuilt from the timesheet's stored days. Only the current day uses the
            // freshly summed total.
            Days.Clear();
            foreach (TimesheetDetailsWeekDayModel day in _timesheetDayParameter.Timesheet.Weeks.Days)
            {
                // The hours background is orange for the current day, navy tint for days with
                // stored hours, and grey for empty days.
                var bindableDay = new TimesheetDayWeekCalendarDayBindableModel(LocalizationService)
                {
                    DayId = day.Id,
                    Date = day.Date,
                    TotalFilledHours = day.Id == _timesheetDayParameter.DayId ? totalhours : day?.TotalFilledHours,
                    IsEmpty = day.Id == _timesheetDayParameter.DayId ? SelectedDay.TotalFilledHours.Minutes > 0 : day?.TotalFilledHours.Minutes > 0,
                    IsSelected = day.Id == _timesheetDayParameter.DayId,
                    IsEditMode = false,
                    HoursBackgroundColor = day.Id == _timesheetDayParameter.DayId ? _colors.PrimaryOrangeTimesheet : ((day != null && (day?.TotalFilledHours?.Minutes > 0 || day?.TotalFilledHours?.Hours > 0)) ? _colors.NavyBlueTint : _colors.GreyDisabledColorTimesheet)
                };
                
                 daysData.Add(bindableDay);
            }

            Days = new ObservableCollection<TimesheetDayWeekCalendarDayBindableModel>(daysData);
        }
      
    }

    /// <summary>
    /// Compares the popup fields with the entry being edited and returns on the first difference,
    /// in this order: hours, minutes, project, task, hour type, notes. SelectedHourEntryModel must
    /// be set.
    /// </summary>
    private bool CheckHourEntryUpdated()
    {
        int hours = string.IsNullOrEmpty(InputHours) ? 0 : Int32.Parse(InputHours);
        if (SelectedHourEntryModel.Hours != hours)
        {
            return true;
        }
        int minutes = string.IsNullOrEmpty(InputMinutes) ? 0 : Int32.Parse(InputMinutes);
        if (SelectedHourEntryModel.Minutes != minutes)
        {
            return true;
        }
        if (IsWeeklyTimesheet && SelectedHourEntryModel.Project.Id != SelectedProject.Id)
        {
            return true;
        }
        if (IsWeeklyTimesheet && SelectedTask != null && SelectedHourEntryModel.Task != null && SelectedHourEntryModel.Task.Id != SelectedTask.Id)
        {
            return true;
        }
        if (SelectedHourEntryModel.HourType.Id != SelectedHourType.Id)
        {
            return true;
        }
        if (IsWeeklyTimesheet && SelectedHourEntryModel.Notes != Notes)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Runs the three checks in order and stops at the first failure. That check leaves its message
    /// in ValidationError, and the error properties are then raised.
    /// </summary>
    public async Task<bool> ValidateInput()
    {
        await ClearValidation();
        bool validationPassed = ValidateDropDowns();

        if (validationPassed)
        {
            validationPassed = ValidateHoursEntry();
        }
        if (validationPassed)
        {
            validationPassed = ValidateNotesRequired();
        }

        if (!validationPassed)
        {
            await RefreshError();
        }

        return validationPassed;
    }

    private bool ValidateDropDowns()
    {
        if (IsWeeklyTimesheet)
        {
            // The "-1" placeholder counts as no selection.
            if (SelectedProject == null || SelectedProject?.Id == UnselectedIndex)
            {
                ValidationError = LocalizationService.GetLocalizedString("ProjectRequired");
                return false;
            }
            // A task is required only when the chosen project says so, and only on weekly
            // timesheets.
            if (SelectedProject != null && SelectedProject.TaskRequired)
            {
                if (SelectedTask == null || SelectedTask?.Id == UnselectedIndex)
                {
                    ValidationError = LocalizationService.GetLocalizedString("TaskRequired");
                    return false;
                }
            }
        }
        if (SelectedHourType == null || SelectedHourType.Id == UnselectedIndex)
        {
            ValidationError = LocalizationService.GetLocalizedString("HourTypeRequired");
            return false;
        }

        return true;
    }

    /// <summary>
    /// Only the chosen hour type can require notes. An empty or null Notes value then fails.
    /// </summary>
    private bool ValidateNotesRequired()
    {
        if (SelectedHourType != null && SelectedHourType.NotesRequired && string.IsNullOrEmpty(Notes))
        {
            ValidationError = LocalizationService.GetLocalizedString("NotesRequired");
            return false;
        }

        return true;
    }

    /// <summary>
    /// Builds the request from the bindable rows, not from the model, so the rows must have been
    /// rebuilt after the last change. A day that is in neither mode yields an empty list.
    /// </summary>
    private List<TimesheetDayHoursEntryUpdateModel> GetTimesheetDayHoursEntryUpdateModels()
    {
        var hoursEntries = new List<TimesheetDayHoursEntryUpdateModel>();

        if (IsMonthlyTimesheet)
        {
            hoursEntries = HoursEntries.Select(bindableHoursEntry => new TimesheetDayHoursEntryUpdateModel
            {
                Id = bindableHoursEntry.Id,
                Hours = bindableHoursEntry.Hours,
                Minutes = bindableHoursEntry.Minutes,
                Notes = bindableHoursEntry.Notes,
                HourTypeId = bindableHoursEntry.HourTypeId,
                ProjectId = bindableHoursEntry.ProjectId,
                TaskId = bindableHoursEntry.TaskId
            }).ToList();
        }

        if (IsWeeklyTimesheet)
        {
            // Project groups are flattened into a single list for the request.
            foreach (TimesheetDayProjectHoursEntryBindableModel projectHours in WeeklyHoursEntries)
            {
                List<TimesheetDayHoursEntryUpdateModel> projeyHoursEntry = projectHours.HoursEntries.Select(bindableHoursEntry => new TimesheetDayHoursEntryUpdateModel
                {
                    Id = bindableHoursEntry.Id,
                    Hours = bindableHoursEntry.Hours,
                    Minutes = bindableHoursEntry.Minutes,
                    Notes = bindableHoursEntry.Notes,
                    HourTypeId = bindableHoursEntry.HourTypeId,
                    ProjectId = bindableHoursEntry.ProjectId,
                    TaskId = bindableHoursEntry.TaskId
                }).ToList();

                hoursEntries.AddRange(projeyHoursEntry);
            }
        }

        return hoursEntries;
    }

    public Command ConfirmHoursCommand
    {
        get
        {
            return new Command(async () =>
            {
                await ConfirmHoursSave();
                // The save button is hidden even if validation or the save failed.
                IsSaveVisible = false;
            });
        }
    }

    /// <summary>
    /// Validates the whole day, builds the request, saves it, and then clears the navigation stack
    /// so the details page reloads. Errors stay on this screen as a message, or go to the token
    /// handler.
    /// </summary>
    private async Task ConfirmHoursSave()
    {
        if (!await ValidateDayInput())
        {
            return;
        }

        IsBusy = true;
        try
        {
            // Monthly days send the flat entry list, and weekly days send every project group's
            // entries merged into one list.
            List<TimesheetDayHoursEntryUpdateModel> hoursEntries = GetTimesheetDayHoursEntryUpdateModels();
            TimesheetDayUpdateRequestModel model = new TimesheetDayUpdateRequestModel
            {
                HoursEntries = hoursEntries,
                WorkingHours = _timesheetDayModel.WorkingHours
            };

            // The day Id comes from SelectedDay, which follows the strip selection.
            await _timesheetService.SaveTimesheetDayAsync(_timesheetDayParameter?.Timesheet?.TimesheetId, SelectedDay.DayId, model);
            _hourEntriesSaved = true;
            Analytics.LogAnalytics("timesheets_hours_confirm");
            // The one-second pause happens before navigation clears the stack and reloads the
            // details page.
            await Task.Delay(1000);
            await this.NavigationService.NavigateClearWithReload<TimesheetDetailsViewModel>();
        }
        catch (CustomHttpRequestException exception)
        {
            if (await HandleTokenRequiredException(exception)) { return; }
            // The server's MAX_HOURS_EXCEEDED type maps to its own message. Any other HTTP error
            // shows the generic one.
            if (exception.Type == MaxHoursExceptionType)
            {
                await ShowError(LocalizationService.GetLocalizedString("HoursHigh"));
            }

            else
            {
                await ShowError(LocalizationService.GetLocalizedString("ErrorHeader"));
            }
        }
        catch (Exception ex)
        {
            if (await HandleTokenRequiredException(ex)) { return; }
            ShowErrorView(ex);
        }
        IsBusy = false;
    }

    /// <summary>
    /// Sets the message and then raises the same error properties that validation failures use.
    /// </summary>
    private async Task ShowError(string message)
    {
        ValidationError = message;
        await RefreshError();
    }

    /// <summary>
    /// Marks validation as failed and raises every property that depends on it. ShowDayError shows
    /// the message only outside edit mode.
    /// </summary>
    private async Task RefreshError()
    {
        IsValidationPassed = false;
        await RaisePropertyChanged(nameof(IsValidationPassed));
        await RaisePropertyChanged(nameof(ValidationError));
        await RaisePropertyChanged(nameof(ShowDayError));
        await RaisePropertyChanged(nameof(HideStartTimeAndValidationError));
    }

    /// <summary>
    /// Monthly days first check the sum of entries against MaxHours. Start and end times are
    /// checked only if that passes.
    /// </summary>
    private async Task<bool> ValidateDayInput()
    {
        await ClearValidation();
        bool validationPassed = true;

        if (IsMonthlyTimesheet)
        {
            validationPassed = ValidateMaximumTotalHours();
        }

        // Start and end times are validated only when they are shown: the timetable feature is
        // enabled, the contract requires a timetable, and the view is not in edit mode.
        if (validationPassed && ShowStartEndTime)
        {
            validationPassed = ValidateStartEndTime();
        }

        if (!validationPassed)
        {
            await RefreshError();
        }

        return validationPassed;
    }

    private bool ValidateStartEndTime()
    {
        // If either time is missing from the model, this check passes.
        if (_timesheetDayModel.WorkingHours?.FromHours == null || _timesheetDayModel.WorkingHours?.ToHours == null)
        {
            return true;
        }

        // 00:00 is treated as "not set", so a shift cannot start or end exactly at midnight.
        if (_timesheetDayModel.WorkingHours.FromHours.Hours == 0 && _timesheetDayModel.WorkingHours.FromHours.Minutes == 0)
        {
            ValidationError = LocalizationService.GetLocalizedString("StartTimeIsRequired");
            return false;
        }

        if (_timesheetDayModel.WorkingHours.ToHours.Hours == 0 && _timesheetDayModel.WorkingHours.ToHours.Minutes == 0)
        {
            ValidationError = LocalizationService.GetLocalizedString("EndTimeIsRequired");
            return false;
        }

        // The seconds are fixed at 0, so only hour and minute count. For example, 09:00 to 17:30
        // passes.
        DateTime fromHours = new DateTime(1, 1, 1, _timesheetDayModel.WorkingHours.FromHours.Hours, _timesheetDayModel.WorkingHours.FromHours.Minutes, 0);
        DateTime toHours = new DateTime(1, 1, 1, _timesheetDayModel.WorkingHours.ToHours.Hours, _timesheetDayModel.WorkingHours.ToHours.Minutes, 0);

        // Both times are placed on the same date, so an end time past midnight reads as earlier
        // than the start and is rejected.
        if (toHours < fromHours)
        {
            ValidationError = LocalizationService.GetLocalizedString("EndTimeCannotBeBeforeStartTime");
            return false;
        }
        if (DateTime.Equals(fromHours, toHours))
        {
            ValidationError = LocalizationService.GetLocalizedString("EndTimeCannotBeTheSameAsStartTime");
            return false;
        }

        return true;
    }

    private bool ValidateMaximumTotalHours()
    {
        HoursModel maximumTotalHours = _timesheetDayModel?.MaxHours;

        if (maximumTotalHours == null)
        {
            return true;
        }

        int totalMinutes = GetTotalMinutes();
        // The sum of all monthly entries must not exceed MaxHours. For example, entries of 5h and
        // 3h30 give 510 minutes, which passes against a maximum of 9h (540 minutes). No MaxHours
        // means no limit.
        int maximumTotalMinutes = maximumTotalHours.Hours * 60 + maximumTotalHours.Minutes;
        string maximumTotalHoursString = DateTimeHelper.GetHoursMinutesString(maximumTotalHours.Hours, maximumTotalHours.Minutes);

        if (totalMinutes > maximumTotalMinutes)
        {
            ValidationError = LocalizationService.GetLocalizedString("MaximumHours") + " " + maximumTotalHoursString;
            return false;
        }

        return true;
    }

    /// <summary>
    /// Sums the bindable monthly rows, so rows rebuilt by InitHoursEntries or
    /// RecalculateDefaultHours are what get counted.
    /// </summary>
    private int GetTotalMinutes()
    {
        var totalMinutes = 0;

        foreach (TimesheetDayHoursEntryBindableModel hours in HoursEntries)
        {
            totalMinutes += (hours.Hours * 60);
            totalMinutes += hours.Minutes;
        }

        return totalMinutes;
    }

    /// <summary>
    /// Sums the model's entries, including changes that are not saved yet. For example, 1h30 and
    /// 0h45 give 135 minutes, which is 2 hours 15 minutes.
    /// </summary>
    private HoursModel GetTotalHours()
    {

        var totalMinutes = 0;

        TimeSpan totalTimeSpan;
        foreach (TimesheetDayHoursEntryModel hours in _timesheetDayModel?.HoursEntries)
        {
            totalMinutes += (hours.Hours * 60);
            totalMinutes += hours.Minutes;
        }
        HoursModel hourmodel = new HoursModel();
        totalTimeSpan = TimeSpan.FromMinutes(totalMinutes);

        hourmodel.Hours = totalTimeSpan.Hours;
        hourmodel.Minutes = totalTimeSpan.Minutes;
        return hourmodel;
    }

    /// <summary>
    /// Asks for storage permission, lets the user pick a file, rejects empty files, and then opens
    /// the upload screen. IsUploaded reports whether that screen uploaded the file.
    /// </summary>
    public Command AttachDocumentCommand
    {
        get
        {
            return new Command(async () =>
            {
                try
                {
                    // Storage read permission is requested only if it is not already granted. A
                    // refusal shows a message and stops before the file picker opens.
                    PermissionStatus storageReadStatus = await Permissions.CheckStatusAsync<Permissions.StorageRead>();

                    if (storageReadStatus != PermissionStatus.Granted)
                    {
                        storageReadStatus = await Permissions.RequestAsync<Permissions.StorageRead>();
                    }

                    if (storageReadStatus != PermissionStatus.Granted)
                    {
                        var message = LocalizationService.GetLocalizedString("StoragePermissionNeed");
                        var parameter = new DialogViewParameterModel(null, TypeButton.Ok, message, null, "");
                        await NavigationService.ShowPopupAsync<DialogViewModel>(viewModel => viewModel.Prepare(parameter), new PopupClear() { ReturnData = ReturnButton.Yes });
                        return;
                    }

                    IsUploaded = false;
                    await RaisePropertyChanged(nameof(IsUploaded));

                    await ClearValidation();

                    // A null result means the user cancelled the picker, so nothing more happens.
                    var file = await this._essentialsService.PickFileAsync(PickerSource, true);

                    if (file == null)
                    {
                        return;
                    }

                    //If file size is selected as '0' kb
                    if (file.File.Length == 0)
                    {
                        await ShowError(LocalizationService.GetLocalizedString("AttachmentSizeLimitMessage"));
                        return;
                    }

                    // attach the file path/object as UploadNavigationParameterModel to _uploadedFileDetails variable
                    _uploadedFileDetails = new UploadNavigationParameterModel()
                    {
                        TimesheetId = _timesheetDayParameter.Timesheet.TimesheetId,
                        Attachment = file
                    };
                    // The upload flag is stored only on Android. ViewAppeared clears it again when
                    // the view comes back.
                    if (DeviceInfo.Platform != DevicePlatform.iOS && Microsoft.Maui.Devices.DeviceInfo.Platform == DevicePlatform.Android)
                    {
                        _fileUpload = true;
                        await _secureStorageService.SetAsync("file_uploaded", _fileUpload.ToString());
                    }

                    // The upload screen takes the picked file with its description and IT flag,
                    // and answers whether it was uploaded.
                    var uploadResult = await NavigationService.Navigate<TimesheetUploadAttachmentViewModel, UploadNavigationParameterModel, UploadResultParameters>(_uploadedFileDetails);
                    // A null result or any answer other than Uploaded true counts as not uploaded.
                    IsUploaded = uploadResult?.Uploaded == true;
                    await RaisePropertyChanged(nameof(IsUploaded));
                }
                catch (Exception exception)
                {
                    // Any failure in the flow is logged and shown as the generic "Error" message.
                    Logger.Log(exception.Message, nameof(AttachDocumentCommand));
                    await ShowError(LocalizationService.GetLocalizedString("Error"));
                }
            });
        }
    }

    /// <summary>
    /// Checks the draft's hours and minutes: neither may be negative and they may not both be zero.
    /// Monthly entries must then fit MaxHours, and weekly entries must fit the 24-hour limits.
    /// </summary>
    private bool ValidateHoursEntry()
    {
        if (NewHourEntryModel == null) //New entry does not have hours to validate
        {
            return true;
        }

        // InputHours and InputMinutes read the draft, so these are the same numbers the range
        // checks below use.
        int hours = string.IsNullOrEmpty(InputHours) ? 0 : int.Parse(InputHours);
        int minutes = string.IsNullOrEmpty(InputMinutes) ? 0 : int.Parse(InputMinutes);

        // Negative hours or minutes are rejected.
        if (hours < MinDefaultHours || minutes < MinDefaultHours)
        {
            ValidationError = LocalizationService.GetLocalizedString("HowManyHoursAndMinutes"); ;
            return false;
        }

        // An entry of 0h 0m is rejected as well.
        if (hours == MinDefaultHours && minutes == MinDefaultHours)
        {
            ValidationError = LocalizationService.GetLocalizedString("HowManyHoursAndMinutes");
            return false;
        }

        if (IsMonthlyTimesheet)
        {
            HoursModel maximumTotalHours = _timesheetDayModel.MaxHours;

            // On monthly timesheets a single entry is compared against the day's MaxHours, for
            // example 10h = 600 minutes. No MaxHours means no limit.
            if (maximumTotalHours == null)
            {
                return true;
            }

            // A single entry is compared with MaxHours here. ValidateMaximumTotalHours later
            // compares the sum of all entries when the day is confirmed.
            int totalMinutesEnteredOnTaskFolder = (NewHourEntryModel.Hours * 60 + NewHourEntryModel.Minutes);
            int maximumTotalMinutes = (maximumTotalHours.Hours * 60 + maximumTotalHours.Minutes);
            string maximumTotalHoursString = DateTimeHelper.GetHoursMinutesString(maximumTotalHours.Hours, maximumTotalHours.Minutes);

            if (totalMinutesEnteredOnTaskFolder > maximumTotalMinutes)
            {
                ValidationError = LocalizationService.GetLocalizedString("MaximumHours") + " " + maximumTotalHoursString;
                return false;
            }
        }
        else
        {
            // For example, 25h fails at the first check and 10h75m fails at the minutes check.
            if (NewHourEntryModel.Hours > MaximumHours)
            {
                ValidationError = $"{LocalizationService.GetLocalizedString("MaximumHours")} {MaximumHours}";
                return false;
            }

            if (NewHourEntryModel.Minutes > MaximumMinutes)
            {
                ValidationError = $"{LocalizationService.GetLocalizedString("MaximumMinutes")} {MaximumMinutes}";
                return false;
            }

            var totalMinutesEnteredOnTaskFolder = (NewHourEntryModel.Hours * 60 + NewHourEntryModel.Minutes);
            // On weekly timesheets, hours above 24 or minutes above 59 are rejected first. Then
            // the whole entry must be at most 24 × 60 = 1440 minutes, so 24h 30m fails.
            int totalMinutesInADay = MaximumHours * 60;
            string maximumTotalHoursString = DateTimeHelper.GetHoursMinutesString(MaximumHours, 0);

            if (totalMinutesEnteredOnTaskFolder > totalMinutesInADay)
            {
                ValidationError = LocalizationService.GetLocalizedString("MaximumHours") + " " + maximumTotalHoursString;
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Errors are shown on the day page only outside edit mode. During editing, the popup is where
    /// messages appear.
    /// </summary>
    public bool ShowDayError
    {
        get { return !IsValidationPassed && !IsEditMode; }
    }

    /// <summary>
    /// It has a private setter and no backing notification, so ClearValidation and RefreshError
    /// raise its change by hand.
    /// </summary>
    public bool IsValidationPassed { get; private set; }

    private string _validationError;
    public string ValidationError
    {
        get { return _validationError; }
        set { SetProperty(ref _validationError, value, nameof(ValidationError)); }
    }

    /// <summary>
    /// Most commands call this first, so an old message does not stay next to a new action.
    /// </summary>
    private async Task ClearValidation()
    {
        IsValidationPassed = true;
        ValidationError = string.Empty;
        await RaisePropertyChanged(nameof(IsValidationPassed));
        await RaisePropertyChanged(nameof(ValidationError));
        await RaisePropertyChanged(nameof(ShowDayError));
        await RaisePropertyChanged(nameof(HideStartTimeAndValidationError));
    }

    private bool _isEditMode;
    public bool IsEditMode
    {
        get { return _isEditMode; }
        set
        {
            SetProperty(ref _isEditMode, value, nameof(IsEditMode));
            // Setting IsEditMode refreshes every bound property, then pushes the edit state and
            // the warning flag to each calendar day so they grey out.
            RaiseAllPropertiesChanged();

            // Days is only null if something assigns null to it. The initial value is an empty
            // collection.
            if (Days == null)
            {
                return;
            }

            foreach (TimesheetDayWeekCalendarDayBindableModel day in Days)
            {
                day.IsEditMode = _isEditMode;
                day.ShowHourEntriesUpdatedWarning = ShowHourEntriesUpdatedWarning;
            }
        }
    }

    /// <summary>
    /// Contract details show only outside edit mode and only when the timesheet has a ContractId.
    /// </summary>
    public bool ShowContractDetails
    {
        get { return !IsEditMode && !string.IsNullOrEmpty(_timesheetDayParameter.Timesheet.ContractId); }
    }

    /// <summary>
    /// Shows the empty message only for a weekly day with a list of zero groups. A null list gives
    /// false.
    /// </summary>
    public bool ShowEmptyWeeklyHoursMessage
    {
        get { return IsWeeklyTimesheet && !IsEditMode && WeeklyHoursEntries?.Count == 0; }
    }

    /// <summary>
    /// Attachments can be added only while editing, and only when the upload feature is not
    /// blocked.
    /// </summary>
    public bool ShowDocumentAttachment
    {
        get
        {
           
            return _isEditMode && !UploadDocumentBlocked ;
        }
    }

    private ObservableCollection<TimesheetDayProjectHoursEntryBindableModel> _weeklyHoursEntries = new ObservableCollection<TimesheetDayProjectHoursEntryBindableModel>();
    /// <summary>
    /// The setter also touches each group's last row, so groups must be assigned as a new
    /// collection for the separators to update.
    /// </summary>
    public ObservableCollection<TimesheetDayProjectHoursEntryBindableModel> WeeklyHoursEntries
    {
        get { return _weeklyHoursEntries; }
        set
        {
            SetProperty(ref _weeklyHoursEntries, value, nameof(WeeklyHoursEntries));

            if (_weeklyHoursEntries != null && _weeklyHoursEntries.Count > 0)
            {
                foreach (TimesheetDayProjectHoursEntryBindableModel weeklyRecord in _weeklyHoursEntries)
                {
                    if (weeklyRecord != null && weeklyRecord.HoursEntries != null && weeklyRecord.HoursEntries.Count > 0)
                    {
                        // The separator is hidden on the last entry of each group.
                        weeklyRecord.HoursEntries[weeklyRecord.HoursEntries.Count - 1].IsSeparatorVisible = false;
                    }
                }
            }
        }
    }

    public Command<TimesheetDayHoursEntryBindableModel> SelectHoursEntryCommand
    {
        get
        {
            return new Command<TimesheetDayHoursEntryBindableModel>(async model =>
            {
                if (_timesheetDayModel == null || !model.IsEditable)
                {
                    return;
                }

                await ClearValidation();
                // SelectedHourEntryModel is the live entry. In the draft below, Task is read from
                // SelectedTask before the draft is replaced, so it holds the previous draft's task
                // until the weekly branch overwrites it.
                SelectedHourEntryModel = model.TimesheetDayHoursEntryModel;
                // The edit works on a copy. SelectedHourEntryModel changes only when the user
                // saves.
                NewHourEntryModel = new TimesheetDayHoursEntryModel
                {
                    Id = SelectedHourEntryModel.Id,
                    Hours = SelectedHourEntryModel.Hours,
                    Minutes = SelectedHourEntryModel.Minutes,
                    Notes = SelectedHourEntryModel.Notes,
                    IsEditable = SelectedHourEntryModel.IsEditable,
                    ReasonOfRejection = SelectedHourEntryModel.ReasonOfRejection,
                    Task = SelectedTask
                };
                // Set through the field, so no change notification for IsNewHoursEntry is raised
                // here.
                _isNewHoursEntry = false;
                if (IsWeeklyTimesheet)
                {
                    // The project is set before the task. With _isNewHoursEntry false, the Tasks
                    // getter that the project change triggers does not preselect a task.
                    SelectedProject = SelectedHourEntryModel.Project;
                    SelectedTask = SelectedHourEntryModel.Task;
                    Notes = SelectedHourEntryModel.Notes;
                }

                // Assigned after SelectedProject, whose change can make FilteredHourTypes select
                // index 0. This line restores the entry's own hour type.
                SelectedHourType = SelectedHourEntryModel.HourType;
                if (IsMonthlyTimesheet)
                {
                    _loadMonthlyHourTypes = true;
                    // Rebuilding now makes the popup open with a filtered list that includes the
                    // entry's own type.
                    await RaisePropertyChanged(nameof(FilteredHourTypes));
                }
                // The popup result is ignored here. Edit mode turns on whatever happened in the
                // popup.
                await NavigationService.ShowPopupAsync<TimesheetAddHoursViewModel>(viewModel => viewModel.Prepare(new Tuple<TimesheetDayViewModel, string>(this, SelectedDate)), new PopupClear() { ReturnData = false });
                IsEditMode = true;
            });
        }
    }

    /// <summary>
    /// Groups the model's entries into one bindable section per project and assigns them as a new
    /// collection. It logs a view event on each rebuild.
    /// </summary>
    private void InitWeeklyHoursEntries()
    {
        if (_timesheetDayModel == null)
        {
            return;
        }

        Dictionary<string, TimesheetDayProjectHoursEntryBindableModel> projectHoursEntriesGroup = new Dictionary<string, TimesheetDayProjectHoursEntryBindableModel>();
        foreach (TimesheetDayHoursEntryModel hourEntry in _timesheetDayModel.HoursEntries)
        {

            // Entries are grouped by project Id, so each project becomes one section.
            if (!projectHoursEntriesGroup.ContainsKey(hourEntry?.Project?.Id))
            {
                TimesheetDayProjectHoursEntryBindableModel projectHoursEntry = new TimesheetDayProjectHoursEntryBindableModel(GetProjectById(hourEntry.Project.Id), new List<TimesheetDayHoursEntryBindableModel>(), SelectHoursEntryCommand);
                projectHoursEntriesGroup.Add(hourEntry.Project.Id, projectHoursEntry);
            }
            // Each row gets the day's IsEditable flag, so one locked day locks all its rows.
            TimesheetDayHoursEntryBindableModel hoursEntry = new TimesheetDayHoursEntryBindableModel(hourEntry, _timesheetDayModel.IsEditable, LocalizationService, _colors);
            projectHoursEntriesGroup[hourEntry.Project.Id].HoursEntries.Add(hoursEntry);
        }

        WeeklyHoursEntries = new ObservableCollection<TimesheetDayProjectHoursEntryBindableModel>(projectHoursEntriesGroup.Values);
        Analytics.LogAnalytics("timesheet_hours_view");
        _reloadHours = false;
    }

    /// <summary>
    /// Called only from weekly paths, where Projects has been built for the day.
    /// </summary>
    private TimesheetDayProjectModel GetProjectById(string projectId)
    {
        return Projects.Find(project => project.Id == projectId);
    }

    /// <summary>
    /// The monthly rows. The weekly view uses WeeklyHoursEntries instead.
    /// </summary>
    private ObservableCollection<TimesheetDayHoursEntryBindableModel> _hoursEntries = new ObservableCollection<TimesheetDayHoursEntryBindableModel>();
    public ObservableCollection<TimesheetDayHoursEntryBindableModel> HoursEntries
    {
        get { return _hoursEntries; }
        set
        {
            SetProperty(ref _hoursEntries, value, nameof(HoursEntries));

            if (_hoursEntries != null && _hoursEntries.Count > 0)
            {
                // The separator is hidden on the last row.
                _hoursEntries[_hoursEntries.Count - 1].IsSeparatorVisible = false;
            }
        }
    }

    /// <summary>
    /// Builds the monthly rows from the model in two passes. The first pass copies hour-type flags
    /// onto each entry, and the second wraps the entries with the default type first.
    /// </summary>
    private void InitHoursEntries()
    {
        _hoursEntries = new ObservableCollection<TimesheetDayHoursEntryBindableModel>();

        if (_timesheetDayModel == null)
        {
            return;
        }
        // Every entry's type must be found before any row is built.
        foreach (TimesheetDayHoursEntryModel hoursEntry in _timesheetDayModel.HoursEntries)
        {
            TimesheetDayHoursTypeModel hourType = GetHoursTypeById(hoursEntry.HourType.Id);

            if (hourType == null)
            {
                // An entry whose hour type is not in HourTypes ends the method early. The field
                // was already reset to an empty list without a change notification, so the rows
                // stay empty.
                return;
            }

            // Copies FreeTime and Holidays from the work-type list onto each entry, because
            // RecalculateDefaultHours depends on them.
            hoursEntry.HourType.FreeTime = hourType.FreeTime;
            hoursEntry.HourType.Holidays = hourType.Holidays;
        }

        List<TimesheetDayHoursEntryBindableModel> tempHoursEntries = new List<TimesheetDayHoursEntryBindableModel>();

        foreach (TimesheetDayHoursEntryModel hoursEntry in _timesheetDayModel.HoursEntries)
        {
            // The default entry goes first.
            if (hoursEntry.HourType.IsDefault)
            {
                tempHoursEntries.Insert(0, new TimesheetDayHoursEntryBindableModel(hoursEntry, _timesheetDayModel.IsEditable, LocalizationService, _colors));
            }
            else
            {
                tempHoursEntries.Add(new TimesheetDayHoursEntryBindableModel(hoursEntry, _timesheetDayModel.IsEditable,LocalizationService, _colors));
            }
        }

        HoursEntries = new ObservableCollection<TimesheetDayHoursEntryBindableModel>(tempHoursEntries);
        _reloadHours = false;
    }

    /// <summary>
    /// Returns null when the Id is not among the loaded hour types.
    /// </summary>
    private TimesheetDayHoursTypeModel GetHoursTypeById(string hoursTypeId)
    {
        return HourTypes.FirstOrDefault(hoursType => hoursType.Id == hoursTypeId);
    }

    /// <summary>
    /// Blue while browsing and light grey while editing.
    /// </summary>
    public Color TextAndButtonColor
    {
        get
        {
            if (!IsEditMode) return _colors.PrimaryBlue;
            return _colors.LightGrey;
        }
    }

    public Color IsBankHolidayButtonColor
    {
        get
        {
            return _colors.PrimaryBlue;
        }
    }

    /// <summary>
    /// Grey when there is no day or the day is locked, and orange otherwise.
    /// </summary>
    public Color EditHoursButtonColor
    {
        get
        {

            if (_timesheetDayModel == null || !_timesheetDayModel.IsEditable) return _colors.LightGrey;
            return _colors.PrimaryOrange;
        }
    }

    /// <summary>
    /// Runs after monthly adds and removes. It recalculates the default entry's hours in the model
    /// and then rebuilds the rows so they show the new value.
    /// </summary>
    private void RecalculateDefaultHours()
    {
        // The default hour type entry holds whatever scheduled time is not covered by free-time
        // entries. For example, 480 scheduled minutes and 90 free-time minutes leave 390, which is
        // 6h30 on the default entry.
        var totalMinutesEntered = 0;
        var freeTimeHolidays = false;

        foreach (TimesheetDayHoursEntryBindableModel hoursEntry in HoursEntries)
        {
            if (!hoursEntry.IsDefault)
            {
                // Only free-time entries that are not holidays count as covered minutes. Entries
                // of other types do not change the default entry.
                if (hoursEntry.FreeTime && !hoursEntry.Holidays)
                {
                    totalMinutesEntered += (hoursEntry.Hours * 60);
                    totalMinutesEntered += hoursEntry.Minutes;
                }
                else if (hoursEntry.Holidays)
                {
                    // Any holiday entry sets the default entry to zero, whatever other entries
                    // exist.
                    freeTimeHolidays = true;
                    break;
                }
            }
        }

        int difference = 0;

        // If free time already reaches or passes the scheduled minutes, the difference stays 0. It
        // never goes negative.
        if (!freeTimeHolidays && totalMinutesEntered < ScheduledMinutes)
        {
            difference = ScheduledMinutes - totalMinutesEntered;
        }

        TimeSpan timespan = TimeSpan.FromMinutes(difference);
        // Only the first entry whose hour type IsDefault is updated. If there is none, only the
        // list is rebuilt.
        TimesheetDayHoursEntryModel hoursEntryToUpdate = _timesheetDayModel.HoursEntries.Find(hourEntry => hourEntry.HourType.IsDefault);

        if (hoursEntryToUpdate != null)
        {
            hoursEntryToUpdate.Hours = timespan.Hours;
            hoursEntryToUpdate.Minutes = timespan.Minutes;
        }

        var tempHoursEntries = new List<TimesheetDayHoursEntryBindableModel>();
        // The default entry is inserted at index 0, and the others keep their relative order, so
        // it always shows first.
        foreach (TimesheetDayHoursEntryModel hoursEntry in _timesheetDayModel.HoursEntries)
        {
            if (hoursEntry.HourType.IsDefault)
            {
                tempHoursEntries.Insert(0, new TimesheetDayHoursEntryBindableModel(hoursEntry, _timesheetDayModel.IsEditable, LocalizationService, _colors));
            }
            else
            {
                tempHoursEntries.Add(new TimesheetDayHoursEntryBindableModel(hoursEntry, _timesheetDayModel.IsEditable, LocalizationService, _colors));
            }
        }

        HoursEntries = new ObservableCollection<TimesheetDayHoursEntryBindableModel>(tempHoursEntries);
    }

    /// <summary>
    /// Asks for confirmation and then removes the tapped entry from the model and rebuilds the
    /// active view. If the user declines, edit mode stays off.
    /// </summary>
    public Command<TimesheetDayHoursEntryBindableModel> RemoveHoursCommand
    {
        get
        {
            return new Command<TimesheetDayHoursEntryBindableModel>(async model =>
            {
                // Edit mode is turned off before the dialog opens and turned back on only if the
                // user confirms the delete.
                IsEditMode = false;
                DialogViewParameterModel parameter = new DialogViewParameterModel(null, TypeButton.Delete, string.Empty, LocalizationService.GetLocalizedString("DeleteTimeshhetEntryConfirmMessage"), "");
                ReturnButton result = (ReturnButton)await NavigationService.ShowPopupAsync<DialogViewModel>(viewModel => viewModel.Prepare(parameter), new PopupClear() { ReturnData = ReturnButton.Yes });
                // The delete dialog reports confirmation as Ok. The popup's fallback return value
                // is Yes, which does not delete.
                if (result == ReturnButton.Ok)
                {
                    SelectedHourEntryModel = model?.TimesheetDayHoursEntryModel;
                    // Monthly removal rebuilds the rows, recalculates the default entry and marks
                    // the day as changed, so the warning appears once editing ends.
                    if (IsMonthlyTimesheet)
                    {
                        _timesheetDayModel?.HoursEntries?.Remove(SelectedHourEntryModel);
                        _reloadHours = true;
                        IsEditMode = true;
                        InitHoursEntries();
                        await RaisePropertyChanged(nameof(HoursEntries));
                        RecalculateDefaultHours();
                        HourEntriesUpdated = true;

                    }
                    // Weekly removal also shows the save button, so the change has to be confirmed
                    // before the user can switch days.
                    if (IsWeeklyTimesheet)
                    {
                        _timesheetDayModel?.HoursEntries?.Remove(SelectedHourEntryModel);
                        _reloadHours = true;
                        IsEditMode = true;
                        IsSaveVisible = true;
                        // Projects are rebuilt before grouping, so GetProjectById finds every
                        // project still in use.
                        InitProjects();
                        InitWeeklyHoursEntries();
                        RecalculatingWeeklyHours();
                    }
                    Analytics.LogAnalytics("timesheets_hours_delete");
                }
            });
        }
    }

    /// <summary>
    /// Reloads the day named by the parameter's current DayId, which may have moved by navigation
    /// since Prepare.
    /// </summary>
    protected override async Task ReloadAsync()
    {
        await Initialize();
    }

    /// <summary>
    /// The generated property raises notifications, but SelectHoursEntryCommand writes the field
    /// directly and so raises none.
    /// </summary>
    [ObservableProperty]
    private bool _isNewHoursEntry;

    /// <summary>
    /// Runs every time the view appears, including on return from the upload screen.
    /// </summary>
    public override async void ViewAppeared()
    {
        base.ViewAppeared();
        // file_picker is reset every time the view appears.
        await _secureStorageService.SetAsync("file_picker", "false");
        if (_fileUpload)
        {
            if(Microsoft.Maui.Devices.DeviceInfo.Platform == DevicePlatform.Android)
            {
                _fileUpload = false;
                await _secureStorageService.SetAsync("file_uploaded", _fileUpload.ToString());
            }
        }
    }

    private Command<AttachmentModel> _selectedAttachCommand;
    public Command<AttachmentModel> SelectedAttachCommand
    {
        get
        {
            // Created once and cached, unlike the other commands, which are created again on every
            // get.
            return _selectedAttachCommand ?? (_selectedAttachCommand = new Command<AttachmentModel>(async (attachment) =>
            {
                if(_essentialsService.GetPlatform() == DevicePlatform.Android)
                {
                    try
                    {
                        // On Android the attachment is saved and opened in an external app, and
                        // any failure shows "file not supported". Other platforms use the in-app
                        // preview.
                        await _fileService.SaveAndOpenFileAsync(attachment.File, attachment.FileName);
                    }
                    catch
                    {
                        await ShowAlert(LocalizationService.GetLocalizedString("Error"), LocalizationService.GetLocalizedString("FileNotSupported"));
                    }
                }
                else
                {
                    await this.NavigationService.Navigate<DocumentPreviewViewModel, AttachmentModel>(attachment);
                }
            }));
        }
    }

    /// <summary>
    /// Created once and cached. iOS opens the in-app preview, Android saves and opens the file, and
    /// other platforms do nothing.
    /// </summary>
    private Command _previewDocumentCommand;
    public Command PreviewDocumentCommand
    {

        get
        {
            return _previewDocumentCommand ?? (_previewDocumentCommand = new Command(async () =>
            {
                // Does nothing until an attachment has been set.
                if (AttachedFileDetails != null)
                {
                    // A file name without an extension gets ".pdf", so the preview or opener has a
                    // type to work with.
                    if (AttachedFileDetails.FileName.LastIndexOf('.') < 0)
                    {
                        AttachedFileDetails.FileName += ".pdf";
                    }

                    // The ".pdf" suffix is added to the model in place, so a later preview does
                    // not add it again. For example, "scan" becomes "scan.pdf" and "scan.jpg"
                    // stays unchanged.
                    if (_essentialsService.GetPlatform() == DevicePlatform.iOS)
                    {
                        await this.NavigationService.Navigate<DocumentPreviewViewModel, AttachmentModel>(AttachedFileDetails);
                    }
                    if(_essentialsService.GetPlatform() == DevicePlatform.Android)
                    {
                        try
                        {
                            await _fileService.SaveAndOpenFileAsync(AttachedFileDetails.File, AttachedFileDetails.FileName);
                        }
                        catch
                        {
                            await ShowAlert(LocalizationService.GetLocalizedString("Error"), LocalizationService.GetLocalizedString("FileNotSupported"));
                        }
                    }

                }
            }));
        }
    }
}
