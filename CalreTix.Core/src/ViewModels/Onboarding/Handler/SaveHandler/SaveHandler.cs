using CalreTix.Core.Models.Parameters;

namespace CalreTix.Core.ViewModels.Onboarding.Handler.SaveHandler
{
    /// <summary>
    /// Handles the save operation.
    /// </summary>
    public abstract class SaveHandler
    {
        /// <summary>
        /// The successor.
        /// </summary>
        protected SaveHandler? Successor;

        /// <summary>
        /// Handles the request asynchronously.
        /// </summary>
        /// <param name="eventName">The event name.</param>
        /// <param name="onboardingSaveHandler">The onboarding save handler.</param>
        /// <returns></returns>
        public abstract Task<GenericReturn> HandleRequestAsync(string eventName, OnboardingHandelModelParameter onboardingSaveHandler);

        /// <summary>
        /// Sets the successor.
        /// </summary>
        /// <param name="successor">The successor.</param>
        public void SetSuccessor(SaveHandler? successor)
        {
            // Each handler forwards events it does not own to this successor, and a null successor
            // ends the chain with no handler run.
            Successor = successor;
        }
    }
}
