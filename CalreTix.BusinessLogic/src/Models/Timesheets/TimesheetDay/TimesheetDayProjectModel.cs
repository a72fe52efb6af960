/*
 * A project with its tasks and allowed hour types, equal to another project only when both have
 * the same non-null Id.
 */
namespace CalreTix.BusinessLogic.Models.Timesheets.TimesheetDay
{
    public class TimesheetDayProjectModel
    {
        public string Id { get; set; }

        public string Name { get; set; }

        public bool TaskRequired { get; set; }

        public List<TimesheetDayTaskModel> Tasks { get; set; }

        public List<TimesheetDayHoursTypeModel> HourTypes { get; set; }

        /// <summary>
        /// Same rule as the hour type model: a null Id never matches, and GetHashCode returns 0 for
        /// it, so hashing agrees with Equals.
        /// </summary>
        public override bool Equals(object obj)
        {
            TimesheetDayProjectModel item = (TimesheetDayProjectModel)obj;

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
}
