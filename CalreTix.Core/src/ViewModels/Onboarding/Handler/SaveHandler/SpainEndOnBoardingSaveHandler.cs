/*
 * Ends an onboarding process by sending the onboarding id and the process id to the onboarding
 * service when the chain delivers the "SpainEndOnBoarding" event, which the SpainAllWindows
 * handler raises after a successful post. Any other event goes to the successor, and null is
 * returned when there is none.
 */
namespace CalreTix.Core.ViewModels.Onboarding.Handler.SaveHandler
{
    using BusinessLogic.Exceptions;
    using BusinessLogic.Models.Onboarding;
    using BusinessLogic.Services.Interfaces;
    using Core.Exceptions;
    using Core.Models.Parameters;
    using Newtonsoft.Json.Linq;

    public class SpainEndOnBoardingSaveHandler : SaveHandler
    {
        /// <summary>
        /// The onboarding service.
        /// </summary>
        private readonly IOnboardingService _onboardingService;

        /// <summary>
        /// Implements the SpainEndOnBoardingSaveHandler class with onboarding service .
        /// </summary>
        /// <param name="onboardingService">The onboarding service.</param>
        public SpainEndOnBoardingSaveHandler(IOnboardingService onboardingService)
        {
            _onboardingService = onboardingService;
        }

        /// <summary>
        /// Handles the save request asynchronous.
        /// </summary>
        /// <param name="eventName">The event name.</param>
        /// <param name="onboardingHandelModelParameter">The onboarding handel model parameter.</param>
        /// <returns>GenericReturn</returns>
        public override async Task<GenericReturn?> HandleRequestAsync(string eventName, OnboardingHandelModelParameter onboardingHandelModelParameter)
        {
            if (eventName == "SpainEndOnBoarding")
            {
                // Success stays true unless a call throws; the result of EndOnboarding itself is
                // not inspected.
                var returnvalue = new GenericReturn { Success = true };
                try
                {
                    // ProcessId comes from the shared parameter, which the preceding handler may
                    // have filled by starting a new process.
                    var endOnboardingRequest = new EndOnboardingRequest
                    {
                        OnboardingId = onboardingHandelModelParameter.OnboardingId,
                        OnboardingProcessId = onboardingHandelModelParameter.ProcessId,
                    };

                    await _onboardingService.EndOnboarding(endOnboardingRequest);
                }
                catch (CustomHttpRequestException httpEx)
                {
                    returnvalue.Success = false;
                    returnvalue.Error = new HandleException(eventName, httpEx);
                    // Unlike the other handlers, this one looks for the validation marker in the
                    // exception's Type. When a Message is present, it is parsed as JSON and its
                    // "Message" property becomes the error text; otherwise Type itself is parsed
                    // and its "Type" property is used. In both cases the HTTP code is kept.
                    if (httpEx.Type.Contains("FIELD_VALIDATION_ERROR"))
                    {
                        if (httpEx.Message != null)
                        {
                            var completeError = JObject.Parse(httpEx.Message);
                            returnvalue.Error = new HandleException(eventName, new CustomHttpRequestException(httpEx.HttpCode, completeError["Message"].ToString(), null, string.Empty, string.Empty));
                        }
                        else
                        {
                            var completeError = JObject.Parse(httpEx.Type);
                            returnvalue.Error = new HandleException(eventName, new CustomHttpRequestException(httpEx.HttpCode, completeError["Type"].ToString(), null, string.Empty, string.Empty));
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Other exceptions are wrapped with the event name but, unlike in the
                    // SpainAllWindows handler, are not logged.
                    returnvalue.Error = new HandleException(eventName, ex);
                    returnvalue.Success = false;
                }

                return returnvalue;
            }

            if (this.Successor != null)
            {
                return await this.Successor.HandleRequestAsync(eventName, onboardingHandelModelParameter);
            }

            // An unhandled event with no successor gives null, so callers must allow for a null
            // result.
            return null;
        }
    }
}
