/*
 * Carries the file selected for preview and the block model it came from.
 */
using CalreTix.BusinessLogic.Models.Timesheets.TimesheetDay;
using CalreTix.Core.BlockModels;

namespace CalreTix.Core.Models.Parameters
{
    public class DocumentPreviewParameterModel
    {
        public AttachmentModel SelectedFileData { get; set; }

        public BaseBlockModel BindableModel { get; set; }
    }
}
