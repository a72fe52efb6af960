/*
 * One timesheet day: its work types, editability and bank-holiday flag, hours entries, working
 * hours, planned total and an optional maximum; Date stays a string.
 */
namespace CalreTix.BusinessLogic.Models.Timesheets.TimesheetDay;

public class TimesheetDayModel 
{
    public string Id { get; set; }

    public TimesheetDayWorkTypeModel WorkTypes { get; set; }

    public string Date { get; set; }

    public bool IsEditable { get; set; }

    public bool IsBankHoliday { get; set; }

    public List<TimesheetDayHoursEntryModel> HoursEntries { get; set; }

    public WorkingHoursModel WorkingHours { get; set; }

    public HoursModel TotalPlannedHours { get; set; }
    public HoursModel? MaxHours { get; set; }
}
