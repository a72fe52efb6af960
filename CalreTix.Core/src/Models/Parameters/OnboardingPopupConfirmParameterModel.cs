/*
 * Carries the button type and message text for an onboarding confirmation popup, both set by the
 * constructor.
 */
using static CalreTix.BusinessLogic.Constants;

namespace CalreTix.Core.Models.Parameters
{
    public class OnboardingPopupConfirmParameterModel
    {
        public OnboardingPopupConfirmParameterModel(TypeButton typeButton, string messageDetails) 
        {
            TypeButton = typeButton;
            MessageDetails = messageDetails;
        }

        public TypeButton TypeButton { get; set; }

        public string MessageDetails { get; set; }
    }
}
