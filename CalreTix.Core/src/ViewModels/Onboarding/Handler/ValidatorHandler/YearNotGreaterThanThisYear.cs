/*
 * Validates the YearNotGreaterThanThisYear field as one link in the handler chain. Its text must
 * be a year after 1900 and no later than the current year; otherwise a localized error naming the
 * field is set and false is returned. If no field has the FieldId the result is true, and other
 * events go to the successor.
 */
using CalreTix.Core.Models.Parameters;
using CalreTix.Core.Services.Interfaces;

namespace CalreTix.Core.ViewModels.Onboarding.Handler.ValidatorHandler;

public class YearNotGreaterThanThisYear : ValidatorHandler
{
    private readonly ILocalizationService _localizationService;

    public YearNotGreaterThanThisYear(ILocalizationService localizationService)
    {
        _localizationService = localizationService;
    }

    public override async Task<bool> HandleRequestAsync(string eventName, OnboardingHandelModelParameter onboardingSaveHandler)
    {
        if (eventName == "YearNotGreaterThanThisYear")
        {
            bool isValid = true; 
            var currentControlData = onboardingSaveHandler.BaseWindowSteps.Fields.Find(x => x.No == onboardingSaveHandler.FieldId);

            if (currentControlData != null)
            {
                currentControlData.Error = string.Empty;

                int year = -1;
                // Text that does not parse leaves 0 and so gets the 1900 error; 1901 and the
                // current year pass, while 1900 and next year fail.
                int.TryParse(currentControlData.Text, out year);
                if (year <= 1900)
                {
                    currentControlData.Error = string.Format(_localizationService.GetLocalizedString("YearGreaterThan1900"), currentControlData.Hint);
                    isValid = false;
                }
                else if (year > DateTime.Now.Year)
                {
                    currentControlData.Error = string.Format(_localizationService.GetLocalizedString("YearGreaterThanTodayYear"), currentControlData.Hint, DateTime.Now.Year);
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
