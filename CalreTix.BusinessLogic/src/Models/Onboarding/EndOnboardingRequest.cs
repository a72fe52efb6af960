/*
 * Request body that ends an onboarding, naming both the process id and the onboarding id as JSON
 * integers.
 */
namespace CalreTix.BusinessLogic.Models.Onboarding
{
    #region using directives

    using Newtonsoft.Json;

    #endregion
    public class EndOnboardingRequest
    {
        [JsonProperty("onboardingProcessId")]
        public int OnboardingProcessId { get; set; }
        [JsonProperty("onboardingId")]
        public int OnboardingId { get; set; }
    }
}
