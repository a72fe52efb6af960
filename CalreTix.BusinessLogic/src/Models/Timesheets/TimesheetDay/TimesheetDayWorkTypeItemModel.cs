/*
 * A work type option that carries both hour-type flags and project task fields; unlike those
 * models it keeps default reference equality.
 */
namespace CalreTix.BusinessLogic.Models.Timesheets.TimesheetDay;
public class TimesheetDayWorkTypeItemModel 
{
    public string Id { get; set; }

    public string Name { get; set; }

    public bool NotesRequired { get; set; }

    public bool IsDefault { get; set; }

    public bool FreeTime { get; set; }

    public bool Holidays { get; set; }

    public bool TaskRequired { get; set; }

    public List<TimesheetDayTaskModel> Tasks { get; set; }

    public List<TimesheetDayHoursTypeModel> HourTypes { get; set; }
}
