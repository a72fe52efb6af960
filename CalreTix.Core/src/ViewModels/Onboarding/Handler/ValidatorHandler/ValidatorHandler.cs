/*
 * Base of a chain of validators, where each handler handles its own event name or forwards the
 * request to the Successor set through SetSuccessor.
 */
using CalreTix.Core.Models.Parameters;

namespace CalreTix.Core.ViewModels.Onboarding.Handler.ValidatorHandler;

public abstract class ValidatorHandler
{
    protected ValidatorHandler? Successor;

    public abstract Task<bool> HandleRequestAsync(string eventName, OnboardingHandelModelParameter onboardingSaveHandler);

    public void SetSuccessor(ValidatorHandler successor)
    {
        Successor = successor;
    }
}
