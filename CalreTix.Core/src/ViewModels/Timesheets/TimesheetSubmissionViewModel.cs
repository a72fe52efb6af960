/*
 * Shows a summary of a timesheet before it is submitted, and sends it when the user confirms.
 * Prepare copies the passed model into formatted bindable strings and flags: a title, actual
 * hours, scheduled hours, and split hour and minute values. Initialize re-raises every property so
 * computed values such as Title reach the view. SubmitTimesheetCommand calls the timesheet
 * service, stores the outcome as return data, closes the popup and reloads the timesheet list.
 * EditTimesheetCommand only closes the popup.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using static CalreTix.BusinessLogic.Constants;
using CalreTix.BusinessLogic.Models.Timesheets;
using CalreTix.BusinessLogic.Models.Timesheets.TimesheetDay;
using CalreTix.BusinessLogic.Models.Timesheets.TimesheetDetails;
using CalreTix.BusinessLogic.Services.Interfaces;
using CalreTix.Core.Helpers;
using CalreTix.Core.Services.Interfaces;
using CalreTix.Core.ViewModels.Base;
using Microsoft.Maui;
using CalreTix.Core.Models.Parameters;
using CalreTix.BusinessLogic.Exceptions;
using Microsoft.Maui.Controls;

namespace CalreTix.Core.ViewModels.Timesheets
{
    public class TimesheetSubmissionViewModel : BaseViewModel<TimesheetDetailsModel, ReturnButton>
    {
        /// <summary>
        /// Set only by Prepare; every title, hour and submit path reads this model, so Prepare must
        /// run first.
        /// </summary>
        private TimesheetDetailsModel? _timesheetDetailsDataModel;
        private readonly ITimesheetService _timesheetService;
        /// <summary>
        /// Holds the service's submit result until it is copied into ReturData.
        /// </summary>
        private bool _isTimesheetSubmitted;
        private readonly IColors _colors;
        private string _summaryTitle;
        private string _scheduledHours;
        private string _actualHours;
        private string _totalFilledHours;
        private string _totalFilledMinutes;
        private bool _isScheduledHoursAvailable;
        private bool _isScheduledHoursNotAvailable;

        public TimesheetSubmissionViewModel(IColors colors, ITimesheetService timesheetService, IServiceProvider serviceProvider)
            : base(colors, serviceProvider)
        {
            this._timesheetService = timesheetService;
        }

        public override void Prepare(TimesheetDetailsModel parameter)
        {
            IsClosePopup = false;
            this._timesheetDetailsDataModel = parameter;
            this.SummaryTitle = this.GetTimesheetTitle();
            // These become null when TotalFilledHours is null, because the null-conditional chain
            // short-circuits.
            this.TotalFilledHours = this._timesheetDetailsDataModel?.TotalFilledHours?.Hours.ToString();
            this.TotalFilledMinutes = this._timesheetDetailsDataModel?.TotalFilledHours?.Minutes.ToString();
            // When TotalFilledHours is null, ActualHours is not assigned and keeps whatever value
            // it held before.
            if (this._timesheetDetailsDataModel?.TotalFilledHours != null)
            {
                this.ActualHours = DateTimeHelper.GetHoursMinutesString(this._timesheetDetailsDataModel.TotalFilledHours.Hours, this._timesheetDetailsDataModel.TotalFilledHours.Minutes);
            }
            if (this._timesheetDetailsDataModel?.ScheduledHours != null)
            {
                this.ScheduledHours = DateTimeHelper.GetHoursMinutesString(this._timesheetDetailsDataModel.ScheduledHours.Hours, this._timesheetDetailsDataModel.ScheduledHours.Minutes);
            }
            // IsScheduledHoursNotAvailable is set straight after as the negation of this flag, so
            // exactly one of the two is true.
            this.IsScheduledHoursAvailable = this._timesheetDetailsDataModel?.ScheduledHours != null;
            this.IsScheduledHoursNotAvailable = !this.IsScheduledHoursAvailable;
        }

        public override async Task Initialize()
        {
            await base.Initialize();
            // Title is computed and has no setter, so it only refreshes through this call to raise
            // all properties.
            this.RaiseAllPropertiesChanged();
        }

        public string SummaryTitle
        {
            get => _summaryTitle;
            set => SetProperty(ref _summaryTitle, value);
        }

        public string ScheduledHours
        {
            get => _scheduledHours;
            set => SetProperty(ref _scheduledHours, value);
        }

        public string ActualHours
        {
            get => _actualHours;
            set => SetProperty(ref _actualHours, value);
        }

        public string TotalFilledHours
        {
            get => _totalFilledHours;
            set => SetProperty(ref _totalFilledHours, value);
        }

        public string TotalFilledMinutes
        {
            get => _totalFilledMinutes;
            set => SetProperty(ref _totalFilledMinutes, value);
        }

        /// <summary>
        /// A weekly title is lowercased after the localized prefix, giving "&lt;Submitting&gt; week
        /// 12 - 2024"; a monthly title keeps its month name as formatted.
        /// </summary>
        public string Title => $"{LocalizationService.GetLocalizedString("Submitting")} { (_timesheetDetailsDataModel.Weeks.Days.Count() <= 7 ? this.GetTimesheetTitle()?.ToLower() : this.GetTimesheetTitle()) }";

        public bool IsScheduledHoursAvailable
        {
            get => _isScheduledHoursAvailable;
            set => SetProperty(ref _isScheduledHoursAvailable, value);
        }

        public bool IsScheduledHoursNotAvailable
        {
            get => _isScheduledHoursNotAvailable;
            set => SetProperty(ref _isScheduledHoursNotAvailable, value);
        }

        private Command _editTimesheetCommand;
        /// <summary>
        /// Created once on first access and then reused; it only sets the close flag and does not
        /// change the model.
        /// </summary>
        public Command EditTimesheetCommand => _editTimesheetCommand ??= new Command(async () =>
        {
            this.IsClosePopup = true;
        });

        private Command _submitTimesheetCommand;
        public Command SubmitTimesheetCommand => _submitTimesheetCommand ??= new Command(async () =>
        {
            // Busy is cleared on success and in both catch blocks.
            IsBusy = true;
            try
            {
                // The steps run in order: submit, log, clear busy, store "true" under "ShowToast",
                // set the return data, close the popup, then clear navigation and reload
                // TimesheetsViewModel.
                _isTimesheetSubmitted = await _timesheetService.SubmitTimesheetAsync(_timesheetDetailsDataModel);
                Analytics.LogAnalytics("timesheet_submit", null);
                IsBusy = false;
                await SecureStorageService.SetAsync("ShowToast", "true");
                ReturData = _isTimesheetSubmitted;
                IsClosePopup = true;
                await NavigationService.NavigateClearWithReload<TimesheetsViewModel>();
                return;
            }
            catch (CustomHttpRequestException exception)
            {
                IsBusy = false;
                // Token handling runs first; if it reports the exception as handled, no error view
                // is shown.
                if (await HandleTokenRequiredException(exception)) return;
                ShowErrorView(exception);
            }
            catch (Exception ex)
            {
                IsBusy = false;
                // Any other exception is passed only to token handling, and nothing further is
                // shown here.
                if (await HandleTokenRequiredException(ex)) return;
            }
        });

        private string GetTimesheetTitle()
        {
            // Periods of up to seven days get a week-number title, and longer periods get a
            // month-and-year title.
            if (this._timesheetDetailsDataModel.Weeks.Days.Count() <= 7)
            {
                var cal = System.Globalization.CultureInfo.CurrentCulture.Calendar;
                var date = this._timesheetDetailsDataModel.Weeks.Days.First().Date;
                var day = cal.GetDayOfWeek(date);
                // Moves the date to the Thursday of its Monday-to-Sunday week, with Sunday (0)
                // counted as 7. A Sunday moves back 3 days and a Monday moves forward 3, so the
                // year shown is the year that holds that Thursday.
                date = date.AddDays(4 - ((int)day == 0 ? 7 : (int)day));
                var weekNumber = cal.GetWeekOfYear(date, System.Globalization.CalendarWeekRule.FirstFourDayWeek, DayOfWeek.Monday);

                return $"{LocalizationService.GetLocalizedString("Week")} {weekNumber} - {date.Year}";
            }
            // On the monthly path the title comes from the first day, formatted "MMMM yyyy" in the
            // current culture; with no days it falls back to the model's Title, or an empty
            // string.
            var calendarWeek = this._timesheetDetailsDataModel.Weeks.Days?.FirstOrDefault();
            if (calendarWeek != null)
            {
                return calendarWeek.Date.ToString("MMMM yyyy");
            }
            return this._timesheetDetailsDataModel.Title ?? "";
        }

        protected override async Task ReloadAsync()
        {
            // Re-raises the properties from the current model and does not run Prepare again.
            await this.Initialize();
        }

    }
}
