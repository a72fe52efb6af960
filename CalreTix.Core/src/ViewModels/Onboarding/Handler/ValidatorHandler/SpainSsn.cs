/*
 * Validates the SpainSSN field as one link in the handler chain. The raw text must be at least 12
 * characters, and the text without spaces, slashes and hyphens must parse to a positive number.
 * ValidateSSN must also accept its mod-97 control digits. Every failure sets the same localized
 * SSN error, and other events go to the successor.
 */
using System.Text.RegularExpressions;
using CalreTix.Core.Models.Parameters;
using CalreTix.Core.Resources;
using CalreTix.Core.Services.Interfaces;

namespace CalreTix.Core.ViewModels.Onboarding.Handler.ValidatorHandler;

public class SpainSsn : ValidatorHandler
{
    private readonly ILocalizationService _localizationService;

    public SpainSsn(ILocalizationService localizationService)
    {
        _localizationService = localizationService;
    }

    public override async Task<bool> HandleRequestAsync(string eventName, OnboardingHandelModelParameter onboardingSaveHandler)
    {

        if (eventName == "SpainSSN")
        {
            bool isValid = true;
            var currentControlData = onboardingSaveHandler.BaseWindowSteps.Fields.Find(x => x.No == onboardingSaveHandler.FieldId);

            if (currentControlData != null)
            {
                currentControlData.Error = string.Empty;

                double checkDoubleValue = -1;

                // Spaces, slashes and hyphens are removed before parsing, so 28/12345678/40 reads
                // as 281234567840; text that does not parse leaves 0.
                double.TryParse(Regex.Replace(currentControlData.Text, @"[\s/-]", ""), out checkDoubleValue);
                // The length test counts the raw text, separators included, and returns at once on
                // failure.
                if (currentControlData.Text.Length < 12)
                {
                    currentControlData.Error = _localizationService.GetLocalizedString(nameof(AppResources.lblSSNValidationError));
                    return false;
                }
                else if (checkDoubleValue <= 0)
                {
                    currentControlData.Error = _localizationService.GetLocalizedString(nameof(AppResources.lblSSNValidationError));
                    isValid = false;
                }
                // This check runs even after the positive-number test has failed, so the result is
                // false if either check fails.
                if (!ValidateSSN(currentControlData.Text))
                {
                    currentControlData.Error = _localizationService.GetLocalizedString(nameof(AppResources.lblSSNValidationError));
                    return false;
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


    #region SSNValidation
    /// <summary>
    /// Expects 12 digits after spaces, slashes and hyphens are removed: 2 for the province, 8 as the base and 2 as the
    /// control. The control must equal the number built from them mod 97.
    /// </summary>
    public bool ValidateSSN(string numSS)
    {
        try
        {

            bool isSSNValid = true;
            string lcr_NumSS = string.Empty;

            lcr_NumSS = Regex.Replace(numSS, @"\s", "");
            lcr_NumSS = lcr_NumSS.Replace("/", "");
            lcr_NumSS = lcr_NumSS.Replace(@"-", "");
            lcr_NumSS = lcr_NumSS.Replace(@"/-/g", "");

            if (lcr_NumSS.Length != 12)
            {
                isSSNValid = false;
                return isSSNValid;
            }

            if (lcr_NumSS == "000000000000")
            {
                isSSNValid = false;
                return isSSNValid;
            }

            long lcr_DosDigitsProvincia = long.Parse(lcr_NumSS.Substring(0, 2));
            long lcr_DosDigitsControl = long.Parse(lcr_NumSS.Substring(10, 2));
            long lcr_OchoDigitosBase = long.Parse(lcr_NumSS.Substring(2, 8));
            long lcr_NumCalc;

            // A base below 10000000 has a leading zero and is combined as province × 10000000 +
            // base, so province 28 and base 01234567 give 281234567, not 2801234567.
            if (lcr_OchoDigitosBase < 10000000)
            {
                lcr_NumCalc = lcr_OchoDigitosBase + (lcr_DosDigitsProvincia * 10000000);
            }
            else
            {
                // Otherwise the first ten digits are read as one number: for 281234567840 that is
                // 2812345678, whose remainder mod 97 is 40, matching the control digits.
                lcr_NumCalc = long.Parse(lcr_NumSS.Substring(0, 10));
            }

            if (lcr_NumCalc % 97 == lcr_DosDigitsControl)
            {
                isSSNValid = true;
            }
            else
            {
                isSSNValid = false;
            }

            return isSSNValid;
        }
        catch (Exception)
        {
            // Non-digit characters make long.Parse throw, and that ends here as an invalid number.
            return false;
        }
    }

    #endregion SSNValidation
}
