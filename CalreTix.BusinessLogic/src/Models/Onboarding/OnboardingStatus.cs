/*
 * Reads an onboarding status: a numeric id, its description, and two flags that stay false when
 * their key is missing.
 */
using Newtonsoft.Json;

namespace CalreTix.BusinessLogic.Models.Onboarding
{
	public class OnboardingStatus
	{
		[JsonProperty("statusId")]
		public int StatusId { get; set; }
		[JsonProperty("description")]
		public string Description { get; set; }
		[JsonProperty("onboardingAllowed")]
		public bool OnboardingAllowed { get; set; }
		[JsonProperty("rectificationAllowed")]
		public bool RectificationAllowed { get; set; }
	}
}
