/*
 * Reads the onboarding process id; a missing key leaves it 0.
 */
using Newtonsoft.Json;

namespace CalreTix.BusinessLogic.Models.Onboarding
{
	public class StartOnboardingResponse
	{
		[JsonProperty("onboardingProcessId")]
		public int OnboardingProcessId { get; set; }
	}
}
