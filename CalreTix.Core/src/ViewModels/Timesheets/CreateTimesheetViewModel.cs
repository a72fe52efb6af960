/*
 * Drives a popup that creates a timesheet for a chosen week, either empty or copied from an
 * earlier submitted or approved sheet. Prepare receives the user's timesheets grouped by year and
 * builds the button, checkbox and two week-picker block models. It then fills the copy-from list
 * from submitted or approved sheets, and the target list from weeks around today whose number no
 * sheet in that year already names. The picker selection commands, the checkbox toggle and Prepare
 * all end in CheckCreateTimesheetButtonEnableOrNot, which sets the button style from the pickers'
 * textbox text. The create command either calls the service directly, or sends a copy request,
 * records it in SQLite as pending and closes the popup.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CalreTix.BusinessLogic.Models.Timesheets;
using CalreTix.BusinessLogic.Services;
using CalreTix.BusinessLogic.Services.Interfaces;
using CalreTix.Core.BlockModels;
using CalreTix.Core.Enums;
using CalreTix.Core.Models;
using CalreTix.Core.Models.Bindable;
using CalreTix.Core.Models.Parameters;
using CalreTix.Core.Services.Interfaces;
using CalreTix.Core.ViewModels.Base;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using Command = Microsoft.Maui.Controls.Command;

namespace CalreTix.Core.ViewModels.Timesheets
{
    public partial class CreateTimesheetViewModel : BaseViewModel<ObservableCollection<TimesheetYearBindableModel>, CreateTimesheetResponseModel>
    {
        #region properties

        private readonly ITimesheetService _timesheetService;
        private readonly IAppRatingService _appRatingService;
        private readonly IConfigurationService _configurationService;
        private readonly IColors _colors;

        /// <summary>
        /// Target weeks built by GenerateListOfWeeks; the first entry becomes the default
        /// selection, and WeeksList wraps the same entries for the picker.
        /// </summary>
        public ObservableCollection<WeeksModel> Weeks { get; } = new ObservableCollection<WeeksModel>();
        /// <summary>
        /// Copy-from weeks built from submitted or approved sheets; these entries carry Id and
        /// period but no StartDate, and PreviousWeeksList wraps them for the picker.
        /// </summary>
        public ObservableCollection<WeeksModel> PreviousWeeks { get; } = new ObservableCollection<WeeksModel>();
        [ObservableProperty]
        private MivarexCheckboxBlockModel mivarexCheckboxBlockModelVm;
        [ObservableProperty]
        private MivarexButtonControlBlockModel mivarexButtonControlBlockModelVm;
        private bool _isWeekSelected;
        private bool _isCopyCheckBoxEnabled;
        private bool _isCloseCommand;
        private bool _isPreviousWeekSelected;
        private bool _isCopyWeekSelected;
        /// <summary>
        /// Backs IsCreateTimesheetEnable; set true near the end of Prepare and false while a plain
        /// create call runs.
        /// </summary>
        public bool _isCreateTimesheetEnable;
        private string _previousSelectedWeek;
        private string _previousSelectedWeekId;
        private string _selectedWeek;
        private DateTime _selectedDate;
        private DateTime _previousSelectedDate;
        /// <summary>
        /// Replaced by the Prepare parameter; GenerateListOfWeeks looks up the year of each
        /// candidate day here to skip weeks that already have a sheet.
        /// </summary>
        private ObservableCollection<TimesheetYearBindableModel> _timesheetYearBindableModel = new();
        [ObservableProperty]
        private AutoSuggestionBlockModel weeklistAutoSuggestionbox;
        [ObservableProperty]
        private AutoSuggestionBlockModel previousWeeklistAutoSuggestionbox;
        /// <summary>
        /// Cached so the button block built in Prepare holds the same Command instance that later
        /// reads return.
        /// </summary>
        private Command _createTimesheetCommand;
        #endregion

        #region DI

        public CreateTimesheetViewModel(IColors colors, ITimesheetService timesheetService, IServiceProvider serviceProvider,
            IAppRatingService appRatingService, IConfigurationService configurationService) : base(colors, serviceProvider)
        {
            _colors = colors;
            _timesheetService = timesheetService;
            _appRatingService = appRatingService;
            _configurationService = configurationService;
            ModuleName = "Timesheets";
        }

        /// <summary>
        /// Reloading re-runs the base Initialize path rather than Prepare directly.
        /// </summary>
        protected async override Task ReloadAsync()
        {
            await Initialize();
        }

        /// <summary>
        /// Bool to check whether the autosuggestion for weeks is selected or not.
        /// </summary>
        public bool IsWeekSelected
        {
            get => _isWeekSelected;
            private set => SetProperty(ref _isWeekSelected, value);
        }

        /// <summary>
        /// Set only in Prepare: true when the SignalR connection succeeded, or was skipped because
        /// background processing is blocked, and both week lists have entries.
        /// </summary>
        public bool IsCopyCheckBoxEnabled
        {
            get => _isCopyCheckBoxEnabled;
            private set => SetProperty(ref _isCopyCheckBoxEnabled, value);
        }

        /// <summary>
        /// Bool to check whether popup needs to close from view or not.
        /// </summary>
        public bool IsCloseCommand
        {
            get => _isCloseCommand;
            private set => SetProperty(ref _isCloseCommand, value);
        }

        /// <summary>
        /// Bool to check whether the previous autosuggestion for weeks is selected or not.
        /// </summary>
        public bool IsPreviousWeekSelected
        {
            get => _isPreviousWeekSelected;
            private set => SetProperty(ref _isPreviousWeekSelected, value);
        }

        /// <summary>
        /// Bool to check whether the checkbox selected or not.
        /// </summary>
        public bool IsCopyWeekSelected
        {
            get => _isCopyWeekSelected;
            set
            {
                // The flag is stored first because the button check below reads it to decide
                // whether the copy-from picker must also hold text.
                SetProperty(ref _isCopyWeekSelected, value);
                CheckCreateTimesheetButtonEnableOrNot();
            }

        }

        /// <summary>
        /// Bool to check whether the Create Timesheet button enable or not.
        /// </summary>
        public bool IsCreateTimesheetEnable
        {
            get => _isCreateTimesheetEnable;
            set => SetProperty(ref _isCreateTimesheetEnable, value);
        }

        /// <summary>
        /// The Previous selected week text to show.
        /// </summary>
        public string PreviousSelectedWeek
        {
            get => _previousSelectedWeek;
            set => SetProperty(ref _previousSelectedWeek, value);
        }
        /// <summary>
        /// The Previous selected week Id to show.
        /// </summary>
        public string PreviousSelectedWeekId
        {
            get => _previousSelectedWeekId;
            set => SetProperty(ref _previousSelectedWeekId, value);
        }

        /// <summary>
        /// The Previous Week Period WeekNumber to show.
        /// </summary>
        public string PreviousWeekPeriod { get; set; }

        /// <summary>
        /// The Current Week Period WeekNumber to show.
        /// </summary>
        public string CurrentWeekPeriod { get; set; }

        /// <summary>
        /// The week selected text to show.
        /// </summary>
        public string SelectedWeek
        {
            get => _selectedWeek;
            set => SetProperty(ref _selectedWeek, value);
        }
        /// <summary>
        /// The Date selected text to show.
        /// </summary>
        public DateTime SelectedDate
        {
            get => _selectedDate;
            private set => SetProperty(ref _selectedDate, value);
        }

        /// <summary>
        /// The Previous Date selected to show.
        /// </summary>
        public DateTime PreviousSelectedDate
        {
            get => _previousSelectedDate;
            private set => SetProperty(ref _previousSelectedDate, value);
        }

        public Command CreateTimesheetCommand
        {
            get => _createTimesheetCommand ??= new Command(async () =>
            {
                try
                {
                    // Plain path: the service creates a sheet for the selected week's start date;
                    // a false result leaves the popup open with busy cleared.
                    if(!IsCopyWeekSelected)
                    {
                        IsBusy = true;
                        // Turned off before the await so the button cannot start a second create
                        // while this call runs.
                        IsCreateTimesheetEnable = false;
                        bool isSuccess = await _timesheetService.CreateTimesheetAsync(SelectedDate);
                        IsBusy = false;
                        if (isSuccess)
                        {
                            Analytics.LogAnalytics("timesheets_add");
                            // Both close flags are raised only after a successful create.
                            IsCloseCommand = true;
                            IsClosePopup = true;
                        }
                    }
                    else
                    {
                        // Copy path: the popup closes once the request has been sent and recorded,
                        // without waiting for the copy's outcome.
                        IsBusy = true;
                        // The source sheet is identified by its Id, not by PreviousSelectedDate;
                        // the target start date is sent as dd-MM-yyyy text.
                        CopyTimesheetWeek copyTimesheetWeek = new CopyTimesheetWeek
                        {
                            TimesheetId = PreviousSelectedWeekId,
                            StartDate = SelectedDate.ToString("dd-MM-yyyy")
                        };
                        // The returned string is kept as the saved record's TokenId, linking that
                        // record to this copy request.
                        string isSuccess = await _timesheetService.ProcessTimesheetWeekCopy(copyTimesheetWeek);
                        // Both period labels are lowercased before filling the localized format,
                        // current first then previous; e.g. 'Week 12' and 'Week 10' become 'week
                        // 12' and 'week 10'.
                        string header = string.Format(LocalizationService.GetLocalizedString("CreateTimesheetFrom"), CurrentWeekPeriod.ToLower(), PreviousWeekPeriod.ToLower());
                        // Saved with Status Pending plus the ids and periods that describe the
                        // copy; the timestamp's month name follows the current culture.
                        BackgroundProcessDetails requestItem = new BackgroundProcessDetails
                        {
                            TokenId = isSuccess,
                            Status = "Pending",
                            MethodName = "processcopyweektimesheet",
                            Header = header,
                            TimeStamp = DateTime.Now.ToString("d MMM, yyyy"),
                            StartDate = SelectedDate.ToString("dd-MM-yyyy"),
                            PreviousSelectedWeekId = PreviousSelectedWeekId,
                            PreviousWeekPeriod = PreviousWeekPeriod,
                            CurrentWeekPeriod = CurrentWeekPeriod
                        };
                        await SqLiteService.SaveBackgroundProcessDetailsAsync(requestItem);
                        Analytics.LogAnalytics("timesheet_weekcopy");
                        IsBusy = false;
                        IsCloseCommand = true;
                        IsClosePopup = true;
                    }
                }
                catch (Exception ex)
                {
                    // Busy is cleared first; ShowErrorView runs only when
                    // HandleTokenRequiredException reports that it did not handle the exception.
                    IsBusy = false;
                    if (!await HandleTokenRequiredException(ex))
                    {
                        ShowErrorView(ex);
                    }
                }
            });
        }

        /// <summary>
        /// Each read builds a new Command; it raises only the close flag and leaves the selections
        /// and IsCloseCommand as they are.
        /// </summary>
        public Command CancelCommand => new Command(() =>
        {
            IsClosePopup = true;
        });

        /// <summary>
        /// Command for handle On Checkbox click.
        /// </summary>
        public Command CheckboxClickCommand => new Command(() =>
        {
            // Each read returns a new Command; Prepare reads it once when wiring the checkbox
            // block, and each run flips the copy flag, whose setter re-evaluates the button.
            IsCopyWeekSelected = !IsCopyWeekSelected;
        });

        public Command SelectedWeekCommand => new Command((selectedItem) =>
        {
            // The argument is cast directly, so anything other than a CustomPickerParams or null
            // throws InvalidCastException.
            CustomPickerParams selectedWeek = (CustomPickerParams)selectedItem;

            // A null parameter makes the lifted comparison false, so null and a negative index
            // both take the clearing branch.
            if (selectedWeek?.SelectedIndex >= 0)
            {
                WeeksModel week = (WeeksModel)selectedWeek.SelectedItem;
                SelectedDate = week.StartDate;
                SelectedWeek = week.Week;
                CurrentWeekPeriod = week.CurrentPeriod;
                // The text goes into both the box and its inner textbox, because the button check
                // reads the inner textbox text, not SelectedWeek.
                WeeklistAutoSuggestionbox.Text = week.Week;
                WeeklistAutoSuggestionbox.TextboxControlBlockVm.Text = week.Week;
                IsWeekSelected = true;
            }
            else
            {
                // Clearing resets the date and label but leaves the box text and CurrentWeekPeriod
                // as they were.
                SelectedDate = default;
                SelectedWeek = string.Empty;
                IsWeekSelected = false;
            }
            CheckCreateTimesheetButtonEnableOrNot();
        });

        public Command PreviousSelectedWeekCommand => new Command((selectedItem) =>
        {
            CustomPickerParams pickerParams = (CustomPickerParams)selectedItem;

            if (pickerParams?.SelectedIndex >= 0)
            {
                WeeksModel week = (WeeksModel)pickerParams.SelectedItem;
                PreviousSelectedDate = week.StartDate;
                PreviousSelectedWeek = week.Week;
                PreviousWeeklistAutoSuggestionbox.Text = week.Week;
                PreviousWeeklistAutoSuggestionbox.TextboxControlBlockVm.Text = week.Week;
                // This Id is what the copy request later sends as TimesheetId.
                PreviousSelectedWeekId = week.Id;
                PreviousWeekPeriod = week.CurrentPeriod;
                IsPreviousWeekSelected = true;
            }
            else
            {
                PreviousSelectedDate = default;
                PreviousSelectedWeek = string.Empty;
                IsPreviousWeekSelected = false;
            }
            CheckCreateTimesheetButtonEnableOrNot();
        });

        /// <summary>
        /// This method will check whether create button need to enable or not.
        /// </summary>
        private void CheckCreateTimesheetButtonEnableOrNot()
        {
            // Each flag is true only when the box, its textbox and a non-empty text all exist, so
            // a missing block counts as empty; MivarexButtonControlBlockModelVm must already
            // exist, which Prepare ensures before its own call.
            bool isWeeklistAutoSuggestionboxEnable = WeeklistAutoSuggestionbox?.TextboxControlBlockVm != null && !string.IsNullOrEmpty(WeeklistAutoSuggestionbox.TextboxControlBlockVm.Text);
            bool isPreviousWeeklistAutoSuggestionboxEnable = PreviousWeeklistAutoSuggestionbox?.TextboxControlBlockVm != null && !string.IsNullOrEmpty(PreviousWeeklistAutoSuggestionbox.TextboxControlBlockVm.Text);

            // Copy mode needs both a target and a source week; e.g. a chosen target with an empty
            // copy-from box gives DisabledButton. Only ButtonType changes here, never
            // IsCreateTimesheetEnable.
            if (IsCopyWeekSelected)
            {
                if (isWeeklistAutoSuggestionboxEnable && isPreviousWeeklistAutoSuggestionboxEnable)
                {
                    MivarexButtonControlBlockModelVm.ButtonType = ButtonType.PrimaryOrangeButton;
                }
                else
                {
                    MivarexButtonControlBlockModelVm.ButtonType = ButtonType.DisabledButton;
                }
            }
            else
            {
                if (isWeeklistAutoSuggestionboxEnable)
                {
                    MivarexButtonControlBlockModelVm.ButtonType = ButtonType.PrimaryOrangeButton;
                }
                else
                {
                    MivarexButtonControlBlockModelVm.ButtonType = ButtonType.DisabledButton;
                }
            }
        }

        /// <summary>
        /// Returns the Monday that starts the given week number, counting from a Monday near Jan 1
        /// regardless of the culture's FirstDayOfWeek.
        /// </summary>
        private DateTime FirstDateOfWeek(int year, int weekOfYear)
        {
            DateTime jan1 = new DateTime(year, 1, 1);

            // DayOfWeek runs from Sunday=0 to Saturday=6, so the offset lies between -5 and 1;
            // e.g. Jan 1 on a Wednesday gives 1-3 = -2, and on a Sunday gives 1.
            int daysOffset = DayOfWeek.Monday - jan1.DayOfWeek;

            DateTime firstWeekDay = jan1.AddDays(daysOffset);

            var currentCulture = CultureInfo.CurrentCulture;
            var firstWeek = currentCulture.Calendar.GetWeekOfYear(
                jan1, currentCulture.DateTimeFormat.CalendarWeekRule,
                currentCulture.DateTimeFormat.FirstDayOfWeek);

            // The culture week number of Jan 1 serves only as a gate. When Jan 1 falls Sunday
            // through Thursday, firstWeekDay itself starts week 1: with Jan 1 on a Wednesday, week
            // 10 becomes 9 and the result is that Monday plus 63 days. With Jan 1 on a Friday the
            // offset is -4, nothing is subtracted, and week 10 lands 70 days after the Monday four
            // days before Jan 1.
            if (firstWeek <= 1 || firstWeek >= 52)
            {
                if (daysOffset >= -3)
                {
                    weekOfYear -= 1;
                }
            }

            return firstWeekDay.AddDays(weekOfYear * 7);
        }

        /// <summary>
        /// Appends to PreviousWeeks and PreviousWeeksList without clearing them, and writes into
        /// PreviousWeeklistAutoSuggestionbox, so that block must exist before this runs.
        /// </summary>
        public void GetSubmittedAndApprovedTimesheets(List<TimesheetItemBindableModel> timesheets)
        {
            // The status match is exact and case-sensitive: only the lowercase strings submitted
            // and approved qualify.
            var acceptableItems = timesheets.
                Where(t => t.TimesheetItem.Status == "submitted" || t.TimesheetItem.Status == "approved").ToList();
            if (acceptableItems != null || acceptableItems.Count > 0)
            {
                foreach (var item in acceptableItems)
                {
                    // The label joins the sheet's period, the localized 'Starts' word and its
                    // ExtraText, e.g. 'Week 10 - Starts ' followed by the ExtraText; StartDate is
                    // left unset.
                    var week = new WeeksModel
                    {
                        Week = $"{item.CurrentPeriod} - {LocalizationService.GetLocalizedString("Starts")} {item.ExtraText}",
                        CurrentPeriod = item.CurrentPeriod,
                        Id = item.TimesheetItem.TimesheetId
                    };
                    PreviousWeeks.Add(week);
                    PreviousWeeksList.Add(new ItemModel { DisplayText = week.Week, Data = week, Id = item.TimesheetItem.TimesheetId });
                }
                // The first entry becomes the default only when no previous week is chosen yet, so
                // an existing choice survives a repeated call.
                if (PreviousWeeks.Count > 0 && string.IsNullOrEmpty(PreviousSelectedWeek))
                {
                    PreviousSelectedDate = PreviousWeeks[0].StartDate;
                    PreviousSelectedWeek = PreviousWeeks[0].Week;
                    PreviousSelectedWeekId = PreviousWeeks[0].Id;
                    PreviousWeekPeriod = PreviousWeeks[0].CurrentPeriod;
                    IsPreviousWeekSelected = true;
                }
                // The current choice, possibly empty, is written into both textbox layers so the
                // button check sees it.
                PreviousWeeklistAutoSuggestionbox.Text = PreviousSelectedWeek;
                PreviousWeeklistAutoSuggestionbox.TextboxControlBlockVm.Text = PreviousSelectedWeek;
            }
        }

        /// <summary>
        /// Walks every day from now minus to now plus BusinessLogic.Constants.SixWeeks days,
        /// recording each culture week number once, so each week touched by the range yields at
        /// most one entry.
        /// </summary>
        private void GenerateListOfWeeks()
        {
            DateTime start = DateTime.Now.AddDays(-BusinessLogic.Constants.SixWeeks);
            DateTime end = DateTime.Now.AddDays(BusinessLogic.Constants.SixWeeks);
            var currentCulture = CultureInfo.CurrentCulture;
            var listOfAddedWeek = new List<int>();

            for (DateTime dt = start; dt < end; dt = dt.AddDays(1))
            {
                int weekNumber = currentCulture.Calendar.GetWeekOfYear(
                    dt, currentCulture.DateTimeFormat.CalendarWeekRule,
                    currentCulture.DateTimeFormat.FirstDayOfWeek);

                // Duplicates are detected by week number alone; the first day seen in a week
                // supplies the year passed to FirstDateOfWeek.
                if (!listOfAddedWeek.Contains(weekNumber))
                {
                    listOfAddedWeek.Add(weekNumber);
                     DateTime startWeekDate = FirstDateOfWeek(dt.Year, weekNumber);
                    bool isSubmitOrApprovedTimesheetExistForSameWeek = false;
                    if(_timesheetYearBindableModel.Count > 0)
                    {
                        // Only the group whose Year text matches the day's year is searched; e.g.
                        // CurrentPeriod 'Week 12' splits into 'Week' and '12', hiding week 12 but
                        // not week 1 or 2.
                        var timesheetYearBindableModel = _timesheetYearBindableModel.Where(m => m.Year == dt.Year.ToString()).FirstOrDefault();
                        // A week counts as taken when any sheet in that year has a CurrentPeriod
                        // whose text contains the week number as a separate word.
                        isSubmitOrApprovedTimesheetExistForSameWeek = timesheetYearBindableModel?.Timesheets != null ?
                        timesheetYearBindableModel.Timesheets.Any(t => t.CurrentPeriod.Split(' ').Contains(weekNumber.ToString())) : false;
                    }
                    if (!isSubmitOrApprovedTimesheetExistForSameWeek)
                    {
                        // The label carries the localized 'Week' and 'Starts' words and the start
                        // date as dd MMM yyyy; CurrentPeriod keeps only 'Week N' for the copy
                        // header.
                        var week = new WeeksModel
                        {
                            Week = $"{LocalizationService.GetLocalizedString("Week")} {weekNumber} - {LocalizationService.GetLocalizedString("Starts")} {startWeekDate.ToString("dd MMM yyyy")}",
                            StartDate = startWeekDate,
                            CurrentPeriod = $"{LocalizationService.GetLocalizedString("Week")} {weekNumber}"
                        };
                        Weeks.Add(week);
                        WeeksList.Add(new ItemModel { DisplayText = week.Week, Data = week });
                    }
                }
            }
            // The earliest remaining week becomes the default target when none is chosen.
            if (Weeks.Count > 0 && string.IsNullOrEmpty(SelectedWeek))
            {
                SelectedDate = Weeks[0].StartDate;
                SelectedWeek = Weeks[0].Week;
                CurrentWeekPeriod = Weeks[0].CurrentPeriod;
                IsWeekSelected = true;
            }
            WeeklistAutoSuggestionbox.Text = SelectedWeek;
            WeeklistAutoSuggestionbox.TextboxControlBlockVm.Text = SelectedWeek;
        }

        /// <summary>
        /// Replaced by a new collection in each Prepare before filling, then attached to the target
        /// picker as its DataSource.
        /// </summary>
        private ObservableCollection<ItemModel> _weeksList = new ObservableCollection<ItemModel>();
        public ObservableCollection<ItemModel> WeeksList
        {
            get
            {
                return _weeksList;
            }
            set
            {
                SetProperty(ref _weeksList, value);
            }
        }
        private ObservableCollection<ItemModel> _previousWeeksList = new ObservableCollection<ItemModel>();
        public ObservableCollection<ItemModel> PreviousWeeksList
        {
            get
            {
                return _previousWeeksList;
            }
            set
            {
                SetProperty(ref _previousWeeksList, value);
            }
        }

        #endregion

        /// <summary>
        /// This is async void, so callers cannot await it; any exception clears busy and is only
        /// logged, with no error view.
        /// </summary>
        public override async void Prepare(ObservableCollection<TimesheetYearBindableModel> parameter)
        {
            try
            {
                IsBusy = true;
                IsCloseCommand = false;
                IsClosePopup = false;

                // Ensure SignalR is properly connected for background processing
                bool isConnected = true;
                // When week-copy background processing is not blocked, the connection result gates
                // the copy checkbox below; otherwise isConnected stays true.
                if (!AppConfigService.IsFeatureBlocked(AppConfigService.AppConfigModel,
                    "backgroundProcessing", "CopyTimesheetWeek"))
                {
                    isConnected = await ConnectSignalR();
                }
                
                _timesheetYearBindableModel = parameter;
                WeeksList = new ObservableCollection<ItemModel>();
                PreviousWeeksList = new ObservableCollection<ItemModel>();

                // The blocks must exist before the list builders run, because both builders write
                // the default week into the pickers' textboxes.
                MivarexButtonControlBlockModelVm = new MivarexButtonControlBlockModel(_colors, null, LocalizationService, Logger)
                {
                    ButtonType = ButtonType.DisabledButton,
                    ButtonName = LocalizationService.GetLocalizedString("CreateTimesheet"),
                    PrimaryButtonTapCommand = CreateTimesheetCommand
                };
                WeeklistAutoSuggestionbox = new AutoSuggestionBlockModel(_colors, null, LocalizationService, Logger, NavigationService)
                {
                    IsDropDownEnabled = true,
                    PlaceholderText = LocalizationService.GetLocalizedString("SelectAWeek"),
                    ItemSelectedCommand = SelectedWeekCommand,
                };
                PreviousWeeklistAutoSuggestionbox = new AutoSuggestionBlockModel(_colors, null, LocalizationService, Logger, NavigationService)
                {
                    IsDropDownEnabled = true,
                    PlaceholderText = LocalizationService.GetLocalizedString("PlaceholderCopyFrom"),
                    ItemSelectedCommand = PreviousSelectedWeekCommand,
                };
                MivarexCheckboxBlockModelVm = new MivarexCheckboxBlockModel(null, NavigationService, LocalizationService, Logger)
                {
                    CheckBoxText = LocalizationService.GetLocalizedString("CopyPreviousWeekMsg"),
                    CheckboxClickCommand = CheckboxClickCommand,
                };

                // Sheets from all years are flattened; only submitted or approved ones become copy
                // sources.
                var timesheetItems = _timesheetYearBindableModel.SelectMany(m => m.Timesheets).ToList();
                GetSubmittedAndApprovedTimesheets(timesheetItems);
                GenerateListOfWeeks();

                IsCreateTimesheetEnable = true;
                // Copying is offered only with a working connection and at least one target week
                // and one source week.
                IsCopyCheckBoxEnabled = isConnected && WeeksList?.Count > 0 && PreviousWeeksList?.Count > 0;
                // The data sources are attached only after both lists are filled.
                WeeklistAutoSuggestionbox.DataSource = WeeksList;
                PreviousWeeklistAutoSuggestionbox.DataSource = PreviousWeeksList;
                // Sets the initial button style from the default selections, using the current
                // copy flag, which Prepare does not reset.
                CheckCreateTimesheetButtonEnableOrNot();
                IsBusy = false;
            }
            catch (Exception ex)
            {
                IsBusy = false;
                Logger.LogException(ex, string.Empty);
            }
        }

        public override void ApplyQueryAttributes(IDictionary<string, object> query)
        {
            // A null or empty query does nothing; a query holding ReturnValue sets IsAvoidReload
            // and skips the base handling, and any other query goes to the base.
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
    }
}
