/*
 * A task identified by Id; Equals matches only equal non-null Ids, and GetHashCode falls back to 0
 * when Id is null.
 */
namespace CalreTix.BusinessLogic.Models.Timesheets.TimesheetDay;

public class TimesheetDayTaskModel
{
    public string Id { get; set; }

    public string Name { get; set; }

    public override bool Equals(object obj)
    {
        TimesheetDayTaskModel item = (TimesheetDayTaskModel)obj;
        if (this.Id == null)
        {
            return false;
        }

        return this.Id.Equals(item?.Id);
    }

    public override int GetHashCode()
    {
        if (this.Id == null)
        {
            return 0;
        }

        return this.Id.GetHashCode();
    }
}
