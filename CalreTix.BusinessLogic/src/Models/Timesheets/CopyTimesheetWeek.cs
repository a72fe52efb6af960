/*
 * Copy-week request; its TimesheetId JSON key is PascalCase, unlike startDate.
 */
using Newtonsoft.Json;

namespace CalreTix.BusinessLogic.Models.Timesheets;

public class CopyTimesheetWeek
{
    [JsonProperty("startDate")]
    public string StartDate { get; set; }

    [JsonProperty("TimesheetId")]
    public string TimesheetId { get; set; }
}
