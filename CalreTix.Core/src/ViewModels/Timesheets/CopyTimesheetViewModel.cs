/*
 * Drives a popup that copies one day's timesheet hours to other days in the same Monday-to-Sunday
 * week. Prepare stores the timesheet id and builds the source-day dropdown. PopulateCopyHoursData
 * then lists only the days with filled hours and picks the first one as the default source.
 * Choosing a source day, whether by default or through SelectedWeekCommand, sets FromDate and
 * rebuilds WeekDays as the other six days of that week, each of which can be ticked as a target.
 * SubmitCommand sends a copy request built from those choices and saves the returned token as a
 * pending background process. The popup then closes with Success, while CancelCommand closes it
 * with Cancel.
 */
using CalreTix.Core.Services.Interfaces;
using CalreTix.Core.ViewModels.Base;
using static CalreTix.BusinessLogic.Constants;
using CalreTix.Core.BlockModels;
using CalreTix.BusinessLogic.Services.Interfaces;
using CalreTix.BusinessLogic.Models.Timesheets.TimesheetDetails;
using CalreTix.Core.Models.Parameters;
using CalreTix.BusinessLogic.Models.Timesheets;
using CalreTix.Core.Models;
using CalreTix.Core.Models.Bindable;
using CommunityToolkit.Mvvm.ComponentModel;
using System.Collections.ObjectModel;

namespace CalreTix.Core.ViewModels.Timesheets
{
    public partial class CopyTimesheetViewModel : BaseViewModel<TimesheetDetailsModel, ReturnButton>
    {
        private readonly ITimesheetService _timesheetService;
        private string _pageHeader;
        private bool _isSelected;
        private TimesheetDetailsModel _timesheetDetailsDataModel;
        [ObservableProperty]
        private AutoSuggestionBlockModel weeklistAutoSuggestionbox;
        private ObservableCollection<TimesheetDetailsWeekDayModel> _daysList;
        private ObservableCollection<ItemModel> _weekDaysDataSource;
        private string _selectedDay;
        private DateTime? _fromDate;
        private string _timeSheetID;
        private List<TimeSheetCopyDayModel> _weekDays;
        private readonly IColors _colors;
        public string PageHeader
        {
            get => _pageHeader;
            set => SetProperty(ref _pageHeader, value);
        }

        public bool IsSelected
        {
            get => _isSelected;
            set => SetProperty(ref _isSelected, value);
        }

        public ObservableCollection<TimesheetDetailsWeekDayModel> DaysList
        {
            get => _daysList;
            set
            {
                _daysList = value;
                SetProperty(ref _daysList, value);
            }
        }

        public ObservableCollection<ItemModel> WeekDaysDataSource
        {
            get => _weekDaysDataSource;
            set
            {
                _weekDaysDataSource = value;
                SetProperty(ref _weekDaysDataSource, value);
            }
        }

        public string SelectedDay
        {
            get => _selectedDay;
            set => SetProperty(ref _selectedDay, value);
        }

        public DateTime? FromDate
        {
            get => _fromDate;
            set => SetProperty(ref _fromDate, value);
        }

        public List<TimeSheetCopyDayModel> WeekDays
        {
            get => _weekDays;
            set => SetProperty(ref _weekDays, value);
        }


        public CopyTimesheetViewModel(IColors colors, ITimesheetService timesheetService, IServiceProvider serviceProvider) : base(colors, serviceProvider)
        {
            _colors = colors;
            _timesheetService = timesheetService;
            DaysList = new ObservableCollection<TimesheetDetailsWeekDayModel>();
            WeekDaysDataSource = new ObservableCollection<ItemModel>();
        }

        public override void Prepare(TimesheetDetailsModel timesheetDetailsModel)
        {
            try
            {
                IsClosePopup = false;
                _timeSheetID = timesheetDetailsModel.TimesheetId;
                // The dropdown sends each selection to SelectedWeekCommand, which updates FromDate
                // and the list of target days.
                WeeklistAutoSuggestionbox = new AutoSuggestionBlockModel(_colors, null, LocalizationService, Logger, NavigationService)
                {
                    IsDropDownEnabled = true,
                    PlaceholderText = LocalizationService.GetLocalizedString("PlaceholderCopyFrom"),
                    ItemSelectedCommand = SelectedWeekCommand,
                };
                if (timesheetDetailsModel != null)
                {
                    _timesheetDetailsDataModel = timesheetDetailsModel;
                    PopulateCopyHoursData();
                }
            }
            catch (Exception e) 
            { 
                Logger.Log(e);
            }
        }

        public void PopulateCopyHoursData()
        {
            try
            {
                PageHeader = string.Format(LocalizationService.GetLocalizedString("HeaderCopyHours"), _timesheetDetailsDataModel.CurrentPeriod);

                if (_timesheetDetailsDataModel.Weeks != null && _timesheetDetailsDataModel.Weeks.Days != null)
                {
                    foreach (var item in _timesheetDetailsDataModel.Weeks.Days)
                    {
                        // Only days whose TotalFilledHours is present with Hours above zero are
                        // offered as copy sources.
                        if (item.TotalFilledHours != null && item.TotalFilledHours.Hours > 0)
                        {
                            var days = new TimesheetDetailsWeekDayModel()
                            {
                                DisplayDate = $"{item.Date.Day} {item.Date.DayOfWeek}",
                                Date = item.Date,
                            };
                            DaysList.Add(days);
                            WeekDaysDataSource.Add(new ItemModel()
                            {
                                DisplayText = days.DisplayDate,
                                Data = days,
                            });
                            WeeklistAutoSuggestionbox.DataSource = WeekDaysDataSource;
                            // Because SelectedDay is empty only until it is first set, the first
                            // qualifying day becomes the default source. Later days are added to
                            // the list but do not replace it.
                            if (DaysList.Count > 0 && string.IsNullOrEmpty(SelectedDay))
                            {
                                FromDate = DaysList[0].Date;
                                SelectedDay = DaysList[0].DisplayDate;
                                GetWeekDetails(DaysList[0].Date);
                            }
                            // The text is written to both the dropdown and its inner textbox so
                            // that both show the chosen day.
                            WeeklistAutoSuggestionbox.Text = SelectedDay;
                            WeeklistAutoSuggestionbox.TextboxControlBlockVm.Text = SelectedDay;
                        }
                    }
                }
                else
                {
                    // Without week or day data, the source list is replaced with an empty one and
                    // the dropdown gets no data source.
                    DaysList = new ObservableCollection<TimesheetDetailsWeekDayModel>();
                    WeeklistAutoSuggestionbox.DataSource = null;
                }
            }
            catch (Exception)
            { }
        }

        public Command SelectedWeekCommand => new Command((object selectedItem) =>
        {
            var item = (CustomPickerParams)selectedItem;
            // A null item gives a null comparison, which counts as false. Both a null item and a
            // negative index clear FromDate, which makes SubmitCommand show the mandatory-fields
            // alert.
            if (item?.SelectedIndex >= 0)
            {
                var selectedTimesheetWeek = (TimesheetDetailsWeekDayModel)item.SelectedItem;
                FromDate = selectedTimesheetWeek.Date;
                GetWeekDetails(selectedTimesheetWeek.Date);
                WeeklistAutoSuggestionbox.Text = selectedTimesheetWeek.DisplayDate;
                WeeklistAutoSuggestionbox.TextboxControlBlockVm.Text = selectedTimesheetWeek.DisplayDate;
            }
            else
            {
                FromDate = null;
            }
        });

        public Command CancelCommand => new Command(() =>
        {
            ReturData = ReturnButton.Cancel;
            IsClosePopup = true;
        });

        public Command SubmitCommand => new Command((async () =>
        {
            try
            {
                // WeekDays is null until a source day is set, so selectedItems is then null and
                // the mandatory-fields alert is shown.
                var selectedItems = WeekDays?.Where(x => x.IsSelected).ToList();

                // Submitting needs at least one ticked target day and a source day. Anything less
                // shows the "FillMandatoryFields" alert instead.
                if (selectedItems != null && selectedItems.Count > 0 && FromDate != null)
                {
                    IsBusy = true;
                    var toDays = new List<string>();
                    foreach (var item in selectedItems)
                    {
                        // Day ids are sent as eight-digit yyyyMMdd strings, and FromDayId below
                        // uses the same format.
                        toDays.Add(item.Day.ToString("yyyyMMdd"));
                    }

                    var copyModel = new CopyTimesheetHoursRequest
                    {
                        TimesheetId = _timeSheetID,
                        ToDayIds = toDays,
                        FromDayId = FromDate?.ToString("yyyyMMdd"),
                    };

                    // The service returns a token id for the copy job. It is saved to the local
                    // SQLite store with status "Pending", the method name and the timesheet id.
                    var tokenId = await _timesheetService.ProcessTimesheetDayWiseCopy(copyModel);

                    var header = string.Format(LocalizationService.GetLocalizedString("CreateTimesheetDayFrom"), FromDate?.ToString("d MMM, yyyy"));
                    var data = new BackgroundProcessDetails
                    {
                        TokenId = tokenId,
                        Status = "Pending",
                        MethodName = "processcopydaytimesheet",
                        ProcessModuleId = _timeSheetID,
                        TimeStamp = DateTime.Now.ToString("d MMM, yyyy"),
                        Header = header,
                    };
                    await SqLiteService.SaveBackgroundProcessDetailsAsync(data);
                    Analytics.LogAnalytics("timesheet_daycopy");
                    // Success is recorded only after the request and the local save both complete,
                    // so a thrown error leaves the popup open and shows the error view.
                    ReturData = ReturnButton.Success;
                    IsBusy = false;
                    IsClosePopup = true;
                }
                else
                {
                    await ShowAlert(LocalizationService.GetLocalizedString("Error"), LocalizationService.GetLocalizedString("FillMandatoryFields"), null);
                }
            }
            catch (Exception e)
            {
                Logger.Log(e);
                ShowErrorView(e);
            }
        }));

        /// <summary>
        /// Builds the target days for the week that contains the given date. Dates before this one
        /// are walked back to Monday. For a Wednesday input, dt moves back two days, then the loop
        /// runs Monday through Sunday and skips the entry equal to the input, leaving six days.
        /// Equality compares full DateTime values, including the time of day.
        /// </summary>
        private void GetWeekDetails(DateTime dateTime)
        {
            try
            {
                var weekDays = new List<TimeSheetCopyDayModel>();
                var input = dateTime;
                var dt = dateTime;

                while (dt.DayOfWeek != DayOfWeek.Monday)
                {
                    dt = dt.AddDays(-1);
                }
                var firstDayOfTheWeek = dt;
                for (int i = 0; i < 7; i++)
                {
                    if (firstDayOfTheWeek != input)
                    {
                        weekDays.Add(new TimeSheetCopyDayModel
                        {
                            Day = firstDayOfTheWeek,
                            DisplayDate = $"{firstDayOfTheWeek.Date.Day} {firstDayOfTheWeek:ddd}"
                        });
                    }
                    firstDayOfTheWeek = firstDayOfTheWeek.AddDays(1);
                }
                // Each call replaces WeekDays with a new list, so ticks made for a previous source
                // day are discarded.
                WeekDays = weekDays;
            }
            catch (Exception e)
            {
                Logger.LogException(e);
            }
        }
    }

    /// <summary>
    /// One row in the list of target days. Only IsSelected raises change notifications, because it
    /// is the only value the user toggles. Day and DisplayDate are set once in GetWeekDetails.
    /// </summary>
    public class TimeSheetCopyDayModel : BindableBaseModel
    {
        private bool _isSelected;
        public DateTime Day { get; set; }

        public string DisplayDate { get; set; }

        public bool IsSelected
        {
            get => _isSelected;
            set => SetProperty(ref _isSelected, value);
        }
    }
}
