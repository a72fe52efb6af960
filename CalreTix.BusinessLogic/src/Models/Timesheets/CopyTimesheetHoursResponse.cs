/*
 * Per-day result of a copy request: each entry pairs a day id with its status.
 */
namespace CalreTix.BusinessLogic.Models.Timesheets;

public class CopyTimesheetHoursResponse
{
    public List<CopyTimesheetResponseModel> Response { get; set; }
}

public class CopyTimesheetResponseModel
{
    public string DayId { get; set; }

    public string Status { get; set; }
}
