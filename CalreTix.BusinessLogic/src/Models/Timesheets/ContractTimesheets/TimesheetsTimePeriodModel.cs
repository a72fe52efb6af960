/*
 * Groups timesheet entries under the year they belong to.
 */
namespace CalreTix.BusinessLogic.Models.Timesheets.ContractTimesheets;
public class TimesheetsTimePeriodModel
{
    public int Year { get; set; }

    public IEnumerable<TimesheetsYearTimesheetModel> Timesheets { get; set; }
}
