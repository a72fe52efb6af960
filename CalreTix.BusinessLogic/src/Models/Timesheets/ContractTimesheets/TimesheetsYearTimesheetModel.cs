/*
 * One timesheet in a year group, with its month, date range and status as strings and its total
 * filled hours.
 */
namespace CalreTix.BusinessLogic.Models.Timesheets.ContractTimesheets;
public class TimesheetsYearTimesheetModel
{
    public string? TimesheetId { get; set; }

    public string? ContractId { get; set; }

    public string Month { get; set; }

    public string StartDate { get; set; }

    public string EndDate { get; set; }

    public string Status { get; set; }

    public HoursModel TotalFilledHours { get; set; }
}
