/*
 * Five onboarding step states, explicitly valued 0 through 4.
 */
namespace CalreTix.BusinessLogic.Models.Onboarding
{
    public enum OnBoardingStepStatus
    {
        Completed = 0,
        InProgress = 1,
        YetToProgress = 2,
        Pending = 3,
        Selected = 4
    }
}
