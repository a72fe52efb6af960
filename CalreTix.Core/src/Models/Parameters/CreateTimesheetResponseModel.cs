/*
 * Reports whether a timesheet or a copied timesheet was created, and for which date.
 */
namespace CalreTix.Core.Models.Parameters
{
    public class CreateTimesheetResponseModel
    {
        public bool IsTimesheetCreated { get; set; }

        public bool IsCopyTimesheetCreated { get; set; }

        public DateTime SelectedDate { get; set; }
    }
}
