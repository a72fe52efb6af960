/*
 * Presents one timesheet period, a month or an ISO week, inside a contract's year list. Period
 * selects which label and extra text are built: "monthly" uses the month number stored in the
 * model, and "weekly" parses StartDate in dd-MM-yyyy form and uses its ISO week. Status strings
 * map to localized text and to foreground and background colours from IColors. Setting
 * TimesheetItem raises all property changes, and TimesheetYearBindableModel creates these items
 * with ContractItem, Year, TimesheetItem and Period set in an initializer.
 */
using System;
using System.Globalization;
using CalreTix.BusinessLogic.Models.Timesheets;
using CalreTix.BusinessLogic.Models.Timesheets.ContractTimesheets;
using CalreTix.Core.Helpers;
using CalreTix.Core.Services.Interfaces;
using Microsoft.Maui.Graphics;

namespace CalreTix.Core.Models.Bindable
{
    public class TimesheetItemBindableModel : BindableBaseModel
    {
        private ContractItemBindableModel _contractItem;
        private readonly IColors _colors;
        public string TokenId { get; set; }
        public ILocalizationService LocalizationService { get; private set; }

        public ContractItemBindableModel ContractItem
        {
            get => _contractItem;
            set => SetProperty(ref _contractItem, value);
        }

        private int _year;

        public int Year
        {
            get => _year;
            set => SetProperty(ref _year, value);
        }

        private TimesheetsYearTimesheetModel _timesheetItem;

        public TimesheetsYearTimesheetModel TimesheetItem
        {
            get => _timesheetItem;
            set
            {
                SetProperty(ref _timesheetItem, value);
                RaiseAllPropertiesChanged();
            }
        }

        private string _period;

        public string Period
        {
            get => _period;
            set => SetProperty(ref _period, value);
        }

        /// <summary>
        /// Matching is case-sensitive, and any period other than monthly or weekly gives an empty
        /// label.
        /// </summary>
        public string CurrentPeriod => Period switch
        {
            "monthly" => Month,
            "weekly" => WeekInYear,
            _ => string.Empty
        };

        /// <summary>
        /// Month holds the month number as text; int.Parse throws on a null or non-numeric value.
        /// </summary>
        public string Month => DateTimeHelper.GetMonthNameFromNumber(int.Parse(TimesheetItem.Month));

        private string WeekInYear
        {
            get
            {
                // ISO weeks start on Monday, so days early in January can belong to week 52 or 53
                // of the previous year; the word Week is not localized.
                int weekNumber = ISOWeek.GetWeekOfYear(DateTime.ParseExact(TimesheetItem.StartDate,
                    "dd-MM-yyyy", null));
                return "Week " + weekNumber.ToString();
            }
        }

        public bool ShowThisMonth
        {
            get
            {
                // Only the current UTC year and month count, and Month has to match unpadded text,
                // since DateTime.Month.ToString() gives "3", not "03".
                if (Year == DateTime.UtcNow.Year)
                {
                    return TimesheetItem.Month == DateTime.UtcNow.Month.ToString();
                }

                return false;
            }
        }

        public bool ShowThisWeek
        {
            get
            {
                int weekNumberToday = ISOWeek.GetWeekOfYear(DateTime.Now);

                DateTime itemStartDate = DateTime.ParseExact(TimesheetItem.StartDate,
                    "dd-MM-yyyy", null);
                int weekNumberInItem = ISOWeek.GetWeekOfYear(itemStartDate);

                // Week numbers repeat every year, so the ISO week-year is compared too; it can
                // differ from the calendar year around New Year.
                return weekNumberToday == weekNumberInItem &&
                       ISOWeek.GetYear(DateTime.Now) == ISOWeek.GetYear(itemStartDate);
            }
        }



        public string ExtraText
        {
            get
            {
                // Monthly items show text only for the current month; weekly items show either the
                // this-week text or the start date as day, full month name and year.
                switch (Period)
                {
                    case "monthly":
                        if (ShowThisMonth)
                        {
                            return LocalizationService.GetLocalizedString("ThisMonthText");
                        }

                        break;
                    case "weekly":
                        return ShowThisWeek ? LocalizationService.GetLocalizedString("ThisWeekText") :
                            DateTime.ParseExact(TimesheetItem.StartDate, "dd-MM-yyyy", null).ToString("dd MMMM yyyy");
                }

                return string.Empty;
            }
        }

        public TimesheetItemBindableModel(ILocalizationService localizationService, IColors colors)
        {
            _colors = colors;

            LocalizationService = localizationService;
        }

        /// <summary>
        /// Null-conditional access makes both flags false when no TimesheetItem is set.
        /// </summary>
        public bool SubmittedOrApproved =>
            _timesheetItem?.Status == "submitted" ||
            _timesheetItem?.Status == "approved";

        public bool PendingOrRejected =>
            _timesheetItem?.Status == "pending" ||
            _timesheetItem?.Status == "rejected";

        public string Status => _timesheetItem?.Status;

        /// <summary>
        /// An unrecognised or null status gives empty text here and white in both colour properties
        /// below.
        /// </summary>
        public string StatusText =>
            _timesheetItem?.Status switch
            {
                "submitted" => LocalizationService.GetLocalizedString("Submitted"),
                "pending" => LocalizationService.GetLocalizedString("Pending"),
                "approved" => LocalizationService.GetLocalizedString("Approved"),
                "rejected" => LocalizationService.GetLocalizedString("Rejected"),
                _ => string.Empty
            };

        public Color StatusColor =>
            _timesheetItem?.Status switch
            {
                "submitted" => _colors.PrimaryBlue,
                "pending" => _colors.PrimaryOrange,
                "approved" => _colors.SecondaryGreen,
                "rejected" => _colors.SecondaryDarkRed,
                _ => _colors.White
            };

        public Color StatusBackgroundColor =>
            _timesheetItem?.Status switch
            {
                "submitted" => _colors.TintsLightBlue,
                "pending" => _colors.TintsLightOrange,
                "approved" => _colors.TintsLightGreen,
                "rejected" => _colors.TintsLightRed,
                _ => _colors.White
            };

        /// <summary>
        /// A null TotalFilledHours gives an empty string, but TimesheetItem itself has to be
        /// non-null.
        /// </summary>
        public string HoursSaved =>
            TimesheetItem.TotalFilledHours == null
                ? string.Empty
                : DateTimeHelper.GetHoursMinutesSavedString(TimesheetItem.TotalFilledHours.Hours, TimesheetItem.TotalFilledHours.Minutes);

        public bool ShowHoursSaved => Period == "monthly";
        public bool ShowWeeklySaved => Period == "weekly";

        private bool _showProgressbar;

        public bool ShowProgressBar
        {
            get => _showProgressbar;
            set => SetProperty(ref _showProgressbar, value);
        }

        bool _showNavigationIcon = true;
        public bool ShowNavigationIcon
        {
            get => _showNavigationIcon;
            set
            {
                // Toggling also makes a view re-read the three status properties.
                SetProperty(ref _showNavigationIcon, value);
                RaisePropertyChanged(nameof(StatusText));
                RaisePropertyChanged(nameof(StatusColor));
                RaisePropertyChanged(nameof(StatusBackgroundColor));
            }
        }
    }
}
