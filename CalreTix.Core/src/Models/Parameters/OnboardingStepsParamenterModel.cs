/*
 * Carries the onboarding step collection with the current window id, the user email, a target step
 * number and a country.
 */
using CalreTix.Core.Models.Bindable;
using System.Collections.ObjectModel;

namespace CalreTix.Core.Models.Parameters
{
    public class OnboardingStepsParamenterModel
    {
        public OnboardingStepsParamenterModel(ObservableCollection<OnboardingStepBindableModel> steps, int currentWindowId, string email, int moveTo, string country)
        {
            Steps = steps;
            CurrentWindowId = currentWindowId;
            // The email argument becomes UserEmail; MoveTo is stored as given and is not checked
            // against Steps.
            UserEmail = email;
            MoveTo = moveTo;
            Country = country;
        }

        public ObservableCollection<OnboardingStepBindableModel> Steps { get; set; }

        public int CurrentWindowId { get; set; }

        public string? UserEmail { get; set; }

        public int MoveTo { get; set; }

        public string? Country { get; set; }
    }
}
