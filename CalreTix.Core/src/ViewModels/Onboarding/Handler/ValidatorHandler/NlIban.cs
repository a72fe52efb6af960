/*
 * Checks the NLIBAN field against a pattern as one link in the handler chain, clearing the field's
 * Error and then setting a localized message on failure; other events go to the successor.
 */
using CalreTix.Core.Models.Parameters;
using CalreTix.Core.Services.Interfaces;
using System.Text.RegularExpressions;

namespace CalreTix.Core.ViewModels.Onboarding.Handler.ValidatorHandler;

public class NlIban : ValidatorHandler
{
    private readonly ILocalizationService _localizationService;

    public NlIban(ILocalizationService localizationService)
    {
        _localizationService = localizationService;
    }

    public override async Task<bool> HandleRequestAsync(string eventName, OnboardingHandelModelParameter onboardingSaveHandler)
    {
        if (eventName == "NLIBAN")
        {
            bool isValid = true;
            // If no field has the FieldId, nothing is checked and the result is true.
            var currentControlData = onboardingSaveHandler.BaseWindowSteps.Fields.Find(x => x.No == onboardingSaveHandler.FieldId);


            if (currentControlData != null)
            {
                currentControlData.Error = string.Empty;
                // The pattern matches one N or L character, two digits, four word characters and
                // ten digits anywhere in the text, since it is not anchored.
                if (!Regex.Match(currentControlData.Text, @"[NL]\d{2}\w{4}\d{10}").Success)
                {
                    currentControlData.Error = string.Format(_localizationService.GetLocalizedString("RegexValidation"), currentControlData.Hint);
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
