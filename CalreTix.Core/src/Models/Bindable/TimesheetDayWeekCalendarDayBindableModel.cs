/*
 * Represents one day cell in the week strip of a timesheet day. Setting Date notifies Weekday and
 * DayNumber, which are computed from it. IsSelected, IsEditMode and ShowHourEntriesUpdatedWarning
 * notify the colour properties, but HoursBackgroundColor and TextColor are plain stored values set
 * from outside; the notifications only make a view re-read whatever was last assigned. A day
 * without a DayId counts as invalid.
 */
using System;
using CalreTix.BusinessLogic.Models.Timesheets;
using CalreTix.Core.Services.Interfaces;
using Microsoft.Maui.Graphics;

namespace CalreTix.Core.Models.Bindable
{
    public class TimesheetDayWeekCalendarDayBindableModel : BindableBaseModel
    {
        public ILocalizationService LocalizationService { get; private set; }

        private DateTime _date;
        private bool _isSelected;
        private bool _isEditMode;
        private bool _showHourEntriesUpdatedWarning;
        private Color _hoursBackgroundColor;
        private bool _isEmpty;
        private Color _textColor;

        public TimesheetDayWeekCalendarDayBindableModel(ILocalizationService localizationService)
        {
            LocalizationService = localizationService;
        }

        public DateTime Date
        {
            get => _date;
            set
            {
                SetProperty(ref _date, value);
                // Weekday and DayNumber have no setters of their own, so their changes are raised
                // here.
                RaisePropertyChanged(nameof(Weekday));
                RaisePropertyChanged(nameof(DayNumber));
            }
        }

        /// <summary>
        /// DateTime.DayOfWeek always returns one of the seven named values, so the throwing arm
        /// only completes the switch.
        /// </summary>
        public string Weekday =>
            Date.DayOfWeek switch
            {
                DayOfWeek.Monday => LocalizationService.GetLocalizedString("MondayShort"),
                DayOfWeek.Tuesday => LocalizationService.GetLocalizedString("TuesdayShort"),
                DayOfWeek.Wednesday => LocalizationService.GetLocalizedString("WednesdayShort"),
                DayOfWeek.Thursday => LocalizationService.GetLocalizedString("ThursdayShort"),
                DayOfWeek.Friday => LocalizationService.GetLocalizedString("FridayShort"),
                DayOfWeek.Saturday => LocalizationService.GetLocalizedString("SaturdayShort"),
                DayOfWeek.Sunday => LocalizationService.GetLocalizedString("SundayShort"),
                _ => throw new ArgumentOutOfRangeException()
            };

        public int DayNumber => Date.Day;

        public string DayId { get; set; }

        public bool IsSelected
        {
            get => _isSelected;
            set
            {
                SetProperty(ref _isSelected, value);
                RaisePropertyChanged(nameof(HoursBackgroundColor));
                RaisePropertyChanged(nameof(TextColor));
            }
        }

        public HoursModel TotalFilledHours { get; set; }

        public bool IsEditMode
        {
            get => _isEditMode;
            set
            {
                // Assigned without SetProperty, so no change is raised for IsEditMode itself; only
                // TextColor is re-read.
                _isEditMode = value;
                RaisePropertyChanged(nameof(TextColor));
            }
        }

        public bool ShowHourEntriesUpdatedWarning
        {
            get => _showHourEntriesUpdatedWarning;
            set
            {
                _showHourEntriesUpdatedWarning = value;
                RaisePropertyChanged(nameof(TextColor));
            }
        }
        /// <summary>
        /// A null or empty DayId marks the day as invalid.
        /// </summary>
        public bool IsInvalidDay => string.IsNullOrEmpty(DayId);

        /// <summary>
        /// Plain storage with no notification; a view picks up a new value only when IsSelected,
        /// IsEditMode or the warning flag raises this or TextColor.
        /// </summary>
        public Color HoursBackgroundColor
        {
            get => _hoursBackgroundColor;
            set => _hoursBackgroundColor = value;
        }

        public bool IsEmpty
        {
            get => _isEmpty;
            set => _isEmpty = value;
        }

        public Color TextColor
        {
            get => _textColor;
            set => _textColor = value;
        }
    }
}
