/*
 * Holds an attachment's description and IsIt flag without any file data.
 */
namespace CalreTix.BusinessLogic.Models.Timesheets.TimesheetDay;

public class AttachmentBodyModel
{
    public string Description { get; set; }

    public bool IsIt { get; set; }
}
