/*
 * Request to copy one day's hours to other days of a timesheet; ToDayIds starts as an empty list,
 * not null.
 */
using Newtonsoft.Json;

namespace CalreTix.BusinessLogic.Models.Timesheets;

public class CopyTimesheetHoursRequest
{
    [JsonProperty("fromDayId")]
    public string FromDayId { get; set; }

    [JsonProperty("timesheetId")]
    public string TimesheetId { get; set; }

    [JsonProperty("toDayIds")]
    public List<string> ToDayIds { get; set; } = new List<string>();
}
