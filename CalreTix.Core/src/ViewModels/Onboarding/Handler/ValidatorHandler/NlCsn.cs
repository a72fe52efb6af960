/*
 * Validates the NLCSN field as one link in the handler chain. The text must contain nine
 * consecutive digits and parse to a number above zero; otherwise a localized error naming the
 * field's Hint is set and false is returned. Other events go to the successor.
 */
using CalreTix.Core.Models.Parameters;
using CalreTix.Core.Services.Interfaces;
using System.Text.RegularExpressions;

namespace CalreTix.Core.ViewModels.Onboarding.Handler.ValidatorHandler;

public class NlCsn : ValidatorHandler
{
    private readonly ILocalizationService _localizationService;

    public NlCsn(ILocalizationService localizationService)
    {
        _localizationService = localizationService;
    }

    public override async Task<bool> HandleRequestAsync(string eventName, OnboardingHandelModelParameter onboardingSaveHandler)
    {
        if (eventName == "NLCSN")
        {
            bool isValid = true;
            var currentControlData = onboardingSaveHandler.BaseWindowSteps.Fields.Find(x => x.No == onboardingSaveHandler.FieldId);

            if (currentControlData != null)
            {
                currentControlData.Error = string.Empty;
                double checkDoubleValue = -1;
                double.TryParse(currentControlData.Text, out checkDoubleValue);
                // The pattern has no anchors, so nine digits anywhere in longer text pass this
                // step; such text then fails the numeric parse and gets the greater-than-zero
                // error.
                if (!Regex.Match(currentControlData.Text, @"\d{9}").Success)
                {
                    currentControlData.Error = string.Format(_localizationService.GetLocalizedString("RegexValidation"), currentControlData.Hint);
                    isValid = false;
                }
                else if (checkDoubleValue <= 0)
                {
                   // For example, 000000000 passes the pattern but parses to 0, so it gets this
                   // error.
                   currentControlData.Error = string.Format(_localizationService.GetLocalizedString("GreatThanZero"), currentControlData.Hint);
                    isValid = false;
                }
            }

            return isValid;
        }
        else if (Successor != null)
        {
            return await Successor.HandleRequestAsync(eventName, onboardingSaveHandler);
        }

        return false;
    }
}
