/*
 * Body for saving a day: the updated hours entries plus working hours.
 */
namespace CalreTix.BusinessLogic.Models.Timesheets.TimesheetDay;

public class TimesheetDayUpdateRequestModel
{
    public List<TimesheetDayHoursEntryUpdateModel> HoursEntries { get; set; }

    public WorkingHoursModel WorkingHours { get; set; }
}
