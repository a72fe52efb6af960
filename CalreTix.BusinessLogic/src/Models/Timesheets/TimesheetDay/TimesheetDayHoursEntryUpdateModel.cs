/*
 * Update form of an hours entry: it refers to the hour type, project and task by id instead of by
 * object.
 */
namespace CalreTix.BusinessLogic.Models.Timesheets.TimesheetDay;

public class TimesheetDayHoursEntryUpdateModel
{
    public string Id { get; set; }

    public int Hours { get; set; }

    public int Minutes { get; set; }

    public string Notes { get; set; }

    public string HourTypeId { get; set; }

    public string ProjectId { get; set; }

    public string TaskId { get; set; }
}
