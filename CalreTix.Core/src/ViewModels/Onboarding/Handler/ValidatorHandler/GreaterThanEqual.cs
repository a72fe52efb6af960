/*
 * Validates a pair of numeric fields as one link in a chain of handlers. When the event is
 * GreaterThanEqual, it reads the current field's rule, compares the two fields the rule names, and
 * also checks the current field as a year. Errors are written into each field's Error text, and
 * the method reports whether both checks passed. Other event names go to the successor, and the
 * chain ends with false when no successor is set.
 */
using CalreTix.Core.Models.Parameters;
using CalreTix.Core.Services.Interfaces;

namespace CalreTix.Core.ViewModels.Onboarding.Handler.ValidatorHandler;

public class GreaterThanEqual : ValidatorHandler
{
    private readonly ILocalizationService _localizationService;

    public GreaterThanEqual(ILocalizationService localizationService)
    {
        _localizationService = localizationService;
    }

    public override async Task<bool> HandleRequestAsync(string eventName, OnboardingHandelModelParameter onboardingSaveHandler)
    {
        if (eventName == "GreaterThanEqual")
        {
            bool isValid = true;

            // The field being validated is the one whose No matches FieldId; if none matches,
            // nothing is checked and the result is true.
            var fromDateControl = onboardingSaveHandler.BaseWindowSteps.Fields.Find(x => x.No == onboardingSaveHandler.FieldId);
            if (fromDateControl != null)
            {
                fromDateControl.Error = string.Empty;

                // Validation to-date is equal or greater than from-date
                if (fromDateControl.ResInterfaceList != null && fromDateControl.ResInterfaceList.Count > 0)
                {
                    if (fromDateControl.ResInterfaceList.Exists(a => a.Type == "GreaterThanEqual"))
                    {
                        var result = fromDateControl.ResInterfaceList.Find(a => a.Type == "GreaterThanEqual").Action;
                        // The rule's Action holds two field numbers joined by the separator, and
                        // the first field's value must not exceed the second's.
                        var fieldNo = result.Split(CalreTix.BusinessLogic.Constants.MivarexSeparator, StringSplitOptions.None);

                        int firstFieldNo = -1;
                        // TryParse overwrites the -1 with 0 when the text is not a number, so an
                        // unreadable field number or value counts as 0.
                        int.TryParse(fieldNo[0], out firstFieldNo);

                        int secondFieldNo = -1;
                        int.TryParse(fieldNo[1], out secondFieldNo);

                        var firstFieldControl = onboardingSaveHandler.BaseWindowSteps.Fields.Find(b => b.No == firstFieldNo);
                        int firstField = -1;
                        int.TryParse(firstFieldControl.Text, out firstField);
                        var secondFieldControl = onboardingSaveHandler.BaseWindowSteps.Fields.Find(b => b.No == secondFieldNo);
                        int secondField = -1;
                        int.TryParse(secondFieldControl.Text, out secondField);

                        secondFieldControl.Error = string.Empty;
                        // Equal values pass: 2015 against 2010 sets an error on the second field,
                        // while 2010 against 2010 does not.
                        if (firstField > secondField)
                        {
                            secondFieldControl.Error = string.Format(_localizationService.GetLocalizedString("FirstGreaterThanSecond"), firstFieldControl.Hint, secondFieldControl.Hint);
                            isValid = false;
                        }

                        int year = -1;
                        int.TryParse(fromDateControl.Text, out year);
                        // The current field must also hold a year above 1900 and no later than the
                        // current year; text that does not parse becomes 0 and fails the first
                        // test.
                        if (year <= 1900)
                        {
                            fromDateControl.Error = string.Format(_localizationService.GetLocalizedString("YearGreaterThan1900"), fromDateControl.Hint);
                            isValid = false;
                        }
                        else if (year > DateTime.Now.Year)
                        {
                            fromDateControl.Error = string.Format(_localizationService.GetLocalizedString("YearGreaterThanTodayYear"), fromDateControl.Hint, DateTime.Now.Year);
                            isValid = false;
                        }
                    }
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
