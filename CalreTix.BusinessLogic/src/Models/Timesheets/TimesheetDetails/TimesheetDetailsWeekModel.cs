/*
 * Wraps the sequence of days in the timesheet details.
 */
namespace CalreTix.BusinessLogic.Models.Timesheets.TimesheetDetails;

public class TimesheetDetailsWeekModel
{
    public IEnumerable<TimesheetDetailsWeekDayModel> Days { get; set; }

}
