/*
 * Carries onboarding state between steps: the popup and base window steps, the block model, the
 * full step collection, several ids, a fresh-onboarding flag, a country and a file id. It has no
 * constructor, so callers fill it with an object initializer, and unset members keep their
 * defaults.
 */
using CalreTix.Core.BlockModels;
using CalreTix.Core.Models.Bindable;
using System.Collections.ObjectModel;

namespace CalreTix.Core.Models.Parameters
{
    public class OnboardingHandelModelParameter
    {
        public OnboardingStepBindableModel PopupWindowSteps { get; set; }

        public OnboardingStepBindableModel BaseWindowSteps { get; set; }

        public BaseBlockModel BindableModel { get; set; }

        public ObservableCollection<OnboardingStepBindableModel> Itemsource { get; set; }

        public int ProcessId { get; set; }

        public bool IsFreshOnboarding { get; set; }

        public int FieldId { get; set; }

        public int OnboardingId { get; set; }

        public string? Country { get; set; }

        public string? FileId { get; set; }
    }
}
