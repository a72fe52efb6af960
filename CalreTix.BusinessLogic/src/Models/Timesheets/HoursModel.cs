/*
 * A duration split into whole hours and minutes.
 */
namespace CalreTix.BusinessLogic.Models.Timesheets
{
    public class HoursModel
    {
        public int Hours { get; set; }

        public int Minutes { get; set; }
    }
}
