/*
 * A document attached to a timesheet day, identified by a numeric id.
 */
namespace CalreTix.BusinessLogic.Models.Timesheets.TimesheetDay;
public class TimesheetDayDocumentModel 
{
        public long DocumentId { get; set; }

        public string Name { get; set; }

        public bool IsIt { get; set; }
}
