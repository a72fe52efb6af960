/*
 * Holds the display state of one day cell in a timesheet details calendar as plain auto-properties
 * that raise no change notifications, so values need to be set before binding. Nullable DayNumber,
 * Hours and Minutes let a cell carry no day or no hours.
 */
using System.Windows.Input;
using Microsoft.Maui.Graphics;

namespace CalreTix.Core.Models.Bindable
{
    public class TimesheetDetailsCalendarDayBindableModel : BindableBaseModel
    {
        public int? DayNumber { get; set; }

        public string ShortDay { get; set; }

        public Color HoursBackgroundColor { get; set; }

        public Color DayNumberColor { get; set; }

        public int? Hours { get; set; }

        public int? Minutes { get; set; }

        public Color HoursColor { get; set; }

        public Color DateColor { get; set; }

        public bool IsChanged { get; set; }

        public bool IsRejected { get; set; }

        public bool BlueIndicatorVisible { get; set; }

        public bool GrayIndicatorVisible { get; set; }

        public bool IsEmpty { get; set; }

        public bool IsDisabled { get; set; }

        public string Id { get; set; }

        public ICommand NavigateToDayViewCommand { get; set; }
    }
}
