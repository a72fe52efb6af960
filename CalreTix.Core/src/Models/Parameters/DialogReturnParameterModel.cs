/*
 * Returns a dialog's result: its key-value data, an attachment, the dependent id, the selected
 * descendant index, the process id and the button used.
 */
using static CalreTix.BusinessLogic.Constants;
using CalreTix.BusinessLogic.Models.Timesheets.TimesheetDay;

namespace CalreTix.Core.Models.Parameters
{
    public class DialogReturnParameterModel
    {
        public Dictionary<string, string> DataReturn { get; set; }

        public ReturnButton ReturnButton { get; set; }

        public AttachmentModel DocumentData { get; set; }

        public string DependentId { get; set; }

        public int SelctedDescendentIndex { get; set; }

        public int ProcessId { get; set; }

        /// <summary>
        /// The ReturnButton value is the last parameter although its property is declared second,
        /// so positional callers must follow this order.
        /// </summary>
        public DialogReturnParameterModel(Dictionary<string, string> dataReturn, AttachmentModel documentData, string dependentId, int selctedDescendentIndex, int processId, ReturnButton returnButton)
        {
            DataReturn = dataReturn;
            DocumentData = documentData;
            ReturnButton = returnButton;
            DependentId = dependentId;
            SelctedDescendentIndex = selctedDescendentIndex;
            ProcessId = processId;
        }
    }
}
