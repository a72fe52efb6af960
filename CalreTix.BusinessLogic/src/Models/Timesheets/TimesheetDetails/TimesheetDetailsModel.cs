/*
 * Everything for one timesheet: ids, status, period, edit and reopen flags, scheduled and filled
 * hour totals, working hours, documents, and a single Weeks object whose Days holds every listed
 * day.
 */
namespace CalreTix.BusinessLogic.Models.Timesheets.TimesheetDetails;
public class TimesheetDetailsModel
{
    public string Title { get; set; }

    public string ContractId { get; set; }

    public string TimesheetId { get; set; }

    public string Status { get; set; }

    public string CurrentPeriod { get; set; }

    public bool IsEditable { get; set; }

    public bool CanReopen { get; set; }

    public HoursModel ScheduledHours { get; set; }

    public WorkingHoursModel WorkingHours { get; set; }

    public TimesheetDetailsWeekModel Weeks { get; set; }

    public HoursModel TotalFilledHours { get; set; }

    public IEnumerable<TimesheetDetailDocumentModel> Documents { get; set; }
}
