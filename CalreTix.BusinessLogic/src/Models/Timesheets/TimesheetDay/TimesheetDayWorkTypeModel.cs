/*
 * A work type kind named by Type, with its selectable items.
 */
namespace CalreTix.BusinessLogic.Models.Timesheets.TimesheetDay
{
    public class TimesheetDayWorkTypeModel
    {
        public string Type { get; set; }

        public List<TimesheetDayWorkTypeItemModel> Items { get; set; }
    }
}
