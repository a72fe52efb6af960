/*
 * Reads a list of contracts, each naming a business unit, a stage, a period type and a validity
 * range held as two unparsed strings. ToString returns the unit description, so formatting a
 * contract as text shows that field, or null when it is unset.
 */
using Newtonsoft.Json;

namespace CalreTix.BusinessLogic.Models.Expenses
{
    public class ContractsModel
    {
        [JsonProperty("contracts")]
        public IEnumerable<ContractModel> Contracts { get; set; }
    }

	public class ContractModel
	{
		[JsonProperty("periodType")]
		public int PeriodType { get; set; }

		[JsonProperty("businessUnitCode")]
		public string BusinessUnitCode { get; set; }

		[JsonProperty("businessUnitDescription")]
		public string BusinessUnitDescription { get; set; }

		[JsonProperty("stage")]
        public string Stage { get; set; }

		[JsonProperty("validPeriod")]
		public ValidPeriod ValidPeriod { get; set; }

        /// <summary>
        /// Stays false when the reply omits the key.
        /// </summary>
        [JsonProperty("toSalary")]
        public bool ToSalary { get; set; }

		public override string ToString()
        {
            return this.BusinessUnitDescription;
        }
    }

    public class ValidPeriod
	{
        [JsonProperty("from")]
        public string FromtDate { get; set; }

        [JsonProperty("to")]
        public string ToDate { get; set; }
    }
}
