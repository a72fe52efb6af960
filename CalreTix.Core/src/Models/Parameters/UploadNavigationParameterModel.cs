/*
 * Carries a timesheet id with the attachment to upload for it.
 */
using CalreTix.BusinessLogic.Models.Timesheets.TimesheetDay;

namespace CalreTix.Core.Models.Parameters
{
    public class UploadNavigationParameterModel
    {
        public string TimesheetId { get; set; }

        public AttachmentModel Attachment { get; set; }
    }
}
