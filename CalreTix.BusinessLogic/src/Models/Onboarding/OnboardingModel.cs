/*
 * Onboarding steps as a raw string, plus a dictionary of StepModel lists keyed by string.
 */
namespace CalreTix.BusinessLogic.Models.Onboarding
{
    #region using directives

    using System.Collections.Generic;
    #endregion

    public class OnboardingModel
    {
        public string Steps { get; set; }

        public Dictionary<string, List<StepModel>> StepObjects { get; set; }
    }
}
