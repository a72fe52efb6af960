/*
 * An hour type with its flags, compared by Id alone, so list lookups and hash sets match on Id.
 */
namespace CalreTix.BusinessLogic.Models.Timesheets.TimesheetDay
{
    public class TimesheetDayHoursTypeModel
    {
        public string Id { get; set; }

        public string Name { get; set; }

        public bool NotesRequired { get; set; }

        public bool IsDefault { get; set; }

        public bool FreeTime { get; set; }

        public bool Holidays { get; set; }

        /// <summary>
        /// Equality rests on Id only: a null Id makes every comparison false, even with itself, and
        /// a null argument gives false through item?.Id.
        /// </summary>
        public override bool Equals(object obj)
        {
            TimesheetDayHoursTypeModel item = (TimesheetDayHoursTypeModel)obj;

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
