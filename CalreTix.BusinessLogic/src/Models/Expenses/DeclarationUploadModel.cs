/*
 * Carries one declaration line to be sent: where it is booked (business unit, project, function,
 * WBS, work type), its approval state, date, quantity, amount and attached files. Flags and
 * numbers are nullable, so each can hold null rather than false or zero. The matching fields in
 * DeclarationModel are plain types, and its ApprovalStatus, HourSheetNo and Quantity have
 * different types from the ones here.
 */
using Newtonsoft.Json;

namespace CalreTix.BusinessLogic.Models.Expenses
{
    public class DeclarationUploadModel
    {
        [JsonProperty("businessUnit")]
        public string BusinessUnit { get; set; }

        [JsonProperty("project")]
        public string Project { get; set; }

        [JsonProperty("functionGroup")]
        public string FunctionGroup { get; set; }

        [JsonProperty("function")]
        public string Function { get; set; }

        /// <summary>
        /// The key is upper case "WBS", unlike the camel-case keys around it.
        /// </summary>
        [JsonProperty("WBS")]
        public string Wbs { get; set; }

        [JsonProperty("isSubmit")]
        public bool? IsSubmit { get; set; }

        [JsonProperty("posted")]
        public bool? Posted { get; set; }

		[JsonProperty("editDocumentsOnly")]
		public bool? EditDocumentsOnly { get; set; }

		[JsonProperty("workType")]
        public string WorkType { get; set; }

        [JsonProperty("approvalStatus")]
        public int? ApprovalStatus { get; set; }

        [JsonProperty("disapproveReason")]
        public string DisapproveReason { get; set; }

        [JsonProperty("disapproveReasonPrevious")]
        public string DisapproveReasonPrevious { get; set; }

        [JsonProperty("approveDateTime")]
        public string ApproveDateTime { get; set; }

        [JsonProperty("approver")]
        public string Approver { get; set; }

        [JsonProperty("hourSheetNo")]
        public string HourSheetNo { get; set; }

        [JsonProperty("entryNo")]
        public int? EntryNo { get; set; }

        /// <summary>
        /// Dates travel as strings and are not parsed in this class.
        /// </summary>
        [JsonProperty("date")]
        public string Date { get; set; }

        [JsonProperty("quantity")]
        public decimal? Quantity { get; set; }

        [JsonProperty("description")]
        public string Description { get; set; }

        [JsonProperty("totalAmount")]
        public decimal? TotalAmount { get; set; }

        [JsonProperty("workTypeDescriptionDetailed")]
        public string WorkTypeDescriptionDetailed { get; set; }

        /// <summary>
        /// Each attachment holds its own EntryNo, content and ToDelete flag.
        /// </summary>
        [JsonProperty("documents")]
        public IEnumerable<FileAttachmentModel> Documents { get; set; }
    }

}
