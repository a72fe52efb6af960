/*
 * Reads a list of stored declaration lines with both the code and its description for business
 * unit, project, WBS and work type. Several properties take the short name while the key names the
 * code field, for example BusinessUnit reads "businessUnitCode" and Wbs reads "wbsCode". Flags and
 * numbers here are not nullable, so a missing key leaves false or 0.
 */
using Newtonsoft.Json;

namespace CalreTix.BusinessLogic.Models.Expenses
{
    public class DeclarationsModel
    {
		[JsonProperty("declarations")]
		public IEnumerable<DeclarationModel> Declarations { get; set; }
    }

    public class DeclarationModel
    {
        [JsonProperty("businessUnitCode")]
        public string BusinessUnit { get; set; }

        [JsonProperty("businessUnitCodeDescription")]
        public string BusinessUnitCodeDescription { get; set; }

        [JsonProperty("projectCode")]
        public string Project { get; set; }

        [JsonProperty("projectCodeDescription")]
        public string ProjectCodeDescription { get; set; }

        [JsonProperty("functionGroup")]
        public string FunctionGroup { get; set; }

        [JsonProperty("function")]
        public string Function { get; set; }

        [JsonProperty("isSubmit")]
        public bool IsSubmit { get; set; }

        [JsonProperty("editDocumentsOnly")]
        public bool EditDocumentsOnly { get; set; }

        [JsonProperty("posted")]
        public bool Posted { get; set; }

        /// <summary>
        /// A string here, while DeclarationUploadModel sends ApprovalStatus as int?.
        /// </summary>
        [JsonProperty("approvalStatus")]
        public string ApprovalStatus { get; set; }

        [JsonProperty("disapproveReason")]
        public string DisapproveReason { get; set; }

        [JsonProperty("disapproveReasonPrevious")]
        public string DisapproveReasonPrevious { get; set; }

        [JsonProperty("approveDateTime")]
        public string ApproveDateTime { get; set; }

        [JsonProperty("approver")]
        public string Approver { get; set; }

        [JsonProperty("entryNo")]
        public int EntryNo { get; set; }

        /// <summary>
        /// An int here but a string in DeclarationUploadModel, so copying between the two needs a
        /// conversion.
        /// </summary>
        [JsonProperty("hourSheetNo")]
        public int HourSheetNo { get; set; }

        [JsonProperty("date")]
        public string Date { get; set; }

        [JsonProperty("description")]
        public string Description { get; set; }

        [JsonProperty("workTypeDescriptionDetailed")]
        public string WorkTypeDescriptionDetailed { get; set; }

        [JsonProperty("wbsCodeDescription")]
        public string WbsCodeDescription { get; set; }

        [JsonProperty("wbsCode")]
        public string Wbs { get; set; }

        [JsonProperty("workTypeCodeDescription")]
        public string WorkTypeCodeDescription { get; set; }

        [JsonProperty("workTypeCode")]
        public string WorkType { get; set; }

        /// <summary>
        /// The key starts with a capital D, unlike the lowercase "documents" in
        /// DeclarationUploadModel.
        /// </summary>
        [JsonProperty("Documents")]
        public IEnumerable<FileAttachmentModel> Documents {get; set; }

        /// <summary>
        /// Nullable, so a missing or null amount stays null rather than 0.
        /// </summary>
        [JsonProperty("totalAmount")]
        public decimal? TotalAmount { get; set; }

        /// <summary>
        /// Read as a string, whereas DeclarationUploadModel sends Quantity as decimal?.
        /// </summary>
        [JsonProperty("quantity")]
        public string Quantity { get; set; }
    }
}
