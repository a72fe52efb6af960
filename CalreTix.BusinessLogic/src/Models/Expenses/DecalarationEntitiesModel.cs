/*
 * Reads the projects a declaration can be booked on; each project carries its WBS codes and work
 * types as nested lists. The project, WBS and work type classes each override ToString to return
 * their name or description, so formatting an item as text shows that field, or null when it is
 * unset.
 */
using Newtonsoft.Json;

namespace CalreTix.BusinessLogic.Models.Expenses
{
	public class DecalarationEntitiesModel
    {
		[JsonProperty("projects")]
		public IEnumerable<DecalarationEntityModel> Projects { get; set; }
    }

	public class DecalarationEntityModel
	{
		[JsonProperty("projectNumber")]
		public string ProjectNumber { get; set; }

		[JsonProperty("projectName")]
		public string ProjectName { get; set; }

        [JsonProperty("functionGroup")]
        public string FunctionGroup { get; set; }

        [JsonProperty("function")]
        public string Function { get; set; }

        /// <summary>
        /// Keyed "wbss"; each element reads its code from "wbscode", while DeclarationModel names
        /// the same code "wbsCode".
        /// </summary>
        [JsonProperty("wbss")]
		public List<WbsModel> Wbss { get; set; }

        [JsonProperty("workTypes")]
        public List<WorkTypeModel> WorkTypes { get; set; }

        public override string ToString()
        {
            return this.ProjectName;
        }
    }

    public class WbsModel
	{
        [JsonProperty("wbscode")]
        public string WbsCode { get; set; }

		[JsonProperty("wbscodeDescription")]
		public string WbsCodeDescription { get; set; }

		public override string ToString()
		{
			return this.WbsCodeDescription;
		}
    }

	public class WorkTypeModel
	{
		[JsonProperty("workTypeCodeDescription")]
		public string WorkTypeCodeDescription { get; set; }

        [JsonProperty("workTypeCode")]
        public string WorkTypeCode { get; set; }

		[JsonProperty("registrationType")]
		public string RegistrationType { get; set; }

		/// <summary>
		/// Kept as one string; it is not split into a list here.
		/// </summary>
		[JsonProperty("workTypeDocuments")]
		public string WorkTypeDocuments { get; set; }

		public override string ToString()
		{
			return this.WorkTypeCodeDescription;
		}
    }
}
