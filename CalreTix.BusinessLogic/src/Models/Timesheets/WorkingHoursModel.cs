/*
 * A working-time span given as a start and an end HoursModel.
 */
namespace CalreTix.BusinessLogic.Models.Timesheets
{
    public class WorkingHoursModel
    {
        public HoursModel FromHours { get; set; }

        public HoursModel ToHours { get; set; }
    }
}
