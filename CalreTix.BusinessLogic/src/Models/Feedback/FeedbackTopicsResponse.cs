/*
 * Reads feedback topic options with a label, value, display order and hidden flag; no sorting or
 * filtering happens here.
 */
using Newtonsoft.Json;

namespace CalreTix.BusinessLogic.Models.Feedback
{
    public class FeedbackTopicsResponse
	{
		[JsonProperty("options")]
		public List<Option> Options { get; set; }
	}

	public class Option
	{
		[JsonProperty("label")]
        public string Label { get; set; }

        [JsonProperty("value")]
		public string Value { get; set; }

		[JsonProperty("displayOrder")]
		public int DisplayOrder { get; set; }

		[JsonProperty("hidden")]
		public bool Hidden { get; set; }
	}
}
