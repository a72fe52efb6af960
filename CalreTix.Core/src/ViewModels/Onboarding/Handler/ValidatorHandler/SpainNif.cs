/*
 * Validates the SpainNIF field as a DNI or NIE, as one link in the handler chain. The value is
 * five to eight digits with an optional X, Y or Z prefix, followed by a check letter that must
 * match the number's remainder mod 23. Only a visible field with the FieldId is checked, and if
 * none is found the result is true. Other events go to the successor.
 */
using CalreTix.Core.Models.Parameters;
using CalreTix.Core.Services.Interfaces;
using System.Text.RegularExpressions;

namespace CalreTix.Core.ViewModels.Onboarding.Handler.ValidatorHandler;

public class SpainNif : ValidatorHandler
{
    private readonly ILocalizationService _localizationService;

    public SpainNif(ILocalizationService localizationService)
    {
        _localizationService = localizationService;
    }
    public override async Task<bool> HandleRequestAsync(string eventName, OnboardingHandelModelParameter onboardingSaveHandler)
    {

        if (eventName == "SpainNIF")
        {
            var isValid = true;
            var currentControlData = onboardingSaveHandler.BaseWindowSteps.Fields.Find(x => x.No == onboardingSaveHandler.FieldId && x.IsVisible == true);

            if (currentControlData != null)
            {
                currentControlData.Error = string.Empty;
                if (!DniValidation(currentControlData.Text))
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

    #region Spain NIF Validation

    private bool DniValidation(string dni)
    {
        if (string.IsNullOrEmpty(dni))
        {
            return false;
        }

        // Upper-casing lets a lowercase prefix or check letter pass.
        dni = dni.ToUpper();

        if (Regex.Match(dni, @"^([XYZ]?[0-9]{5,8}[A-Z])$").Success)
        {
            // Replacing the X, Y or Z prefix with 0, 1 or 2 turns an NIE into a plain number, so
            // Y1234567 becomes 11234567.
            string nieCleared = dni.Substring(0, dni.Length - 1)
                          .Replace('X', '0')
                          .Replace('Y', '1')
                          .Replace('Z', '2');

            string lastLetter = dni.Substring(dni.Length - 1); // Ensuring it's a string

            if (int.TryParse(nieCleared, out int numericPart))
            {
                // The remainder, 0 to 22, picks one letter from the table: for 12345678 it is 14,
                // which selects Z, so 12345678Z passes.
                numericPart %= 23;
                string letterFromNumber = "TRWAGMYFPDXBNJZSQVHLCKET".Substring(numericPart, 1);

                if (letterFromNumber != lastLetter)
                {
                    return false; // Incorrect letter in DNI
                }

                return true; // Valid DNI
            }
            else
            {
                return false; // Invalid number part
            }
        }
        else
        {
            return false; // Invalid format
        }
    }

    #endregion Spain NIF Validation
}
