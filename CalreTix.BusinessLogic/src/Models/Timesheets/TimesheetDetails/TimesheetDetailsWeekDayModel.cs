/*
 * One day in the timesheet details, with a DateTime Date and a separate DisplayDate string, flags
 * for editing, bank holiday, contract and rejection, and its filled hours.
 */
namespace CalreTix.BusinessLogic.Models.Timesheets.TimesheetDetails;
public class TimesheetDetailsWeekDayModel
{
    public string Id { get; set; }

    public int DayOfTheWeek { get; set; }

    public DateTime Date { get; set; }

    public bool IsBankHoliday { get; set; }

    public bool IsEditable { get; set; }

    public bool HasContractAvailable { get; set; }

    public HoursModel TotalFilledHours { get; set; }

    public bool IsRejected { get; set; }

    public string DisplayDate { get; set; }
}
