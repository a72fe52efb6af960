
/*
 * One hours entry on a day, with its time, notes, rejection state and reason, and the full hour
 * type, project and task objects it is booked against.
 */
namespace CalreTix.BusinessLogic.Models.Timesheets.TimesheetDay;
public class TimesheetDayHoursEntryModel
{
    public string Id { get; set; }
    public int Hours { get; set; }

    public bool IsEditable { get; set; }

    public int Minutes { get; set; }

    public string Notes { get; set; }

    public bool IsRejected { get; set; }

    public string ReasonOfRejection { get; set; }

    public TimesheetDayHoursTypeModel HourType { get; set; }

    public TimesheetDayProjectModel Project { get; set; }

    public TimesheetDayTaskModel Task { get; set; }
}
