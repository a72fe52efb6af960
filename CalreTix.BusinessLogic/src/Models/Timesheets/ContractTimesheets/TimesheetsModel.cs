/*
 * Timesheets for one period, grouped by year in TimePeriod.
 */
namespace CalreTix.BusinessLogic.Models.Timesheets.ContractTimesheets;
public class TimesheetsModel
{
    public string? Period { get; set; }

    public IEnumerable<TimesheetsTimePeriodModel> TimePeriod { get; set; }
}
