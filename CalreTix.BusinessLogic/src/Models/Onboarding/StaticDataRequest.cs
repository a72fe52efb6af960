/*
 * Requests lookup data for one language and country; each FieldDataApiRequest pairs a mapping
 * field name with a field list API string.
 */
using Newtonsoft.Json;

namespace CalreTix.BusinessLogic.Models.Onboarding
{
	public class StaticDataRequest
	{
		[JsonProperty("lang")]
		public string Lang { get; set; }
		[JsonProperty("apiRequests")]
		public List<FieldDataApiRequest> ApiRequests { get; set; }
		[JsonProperty("country")]
		public string Country { get; set; }
	}

	public class FieldDataApiRequest
	{
		[JsonProperty("mappingfield")]
		public string Mappingfield { get; set; }
		[JsonProperty("fieldListAPI")]
		public string FieldListApi { get; set; }
	}
}
