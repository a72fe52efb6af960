/*
 * Validates the SpainIBAN field as one link in the handler chain using the standard IBAN mod-97
 * checksum. The checksum is computed character by character, so long account numbers never need
 * big integers. Any exception during the check turns into a failed validation with a localized
 * bank account error. Other events go to the successor.
 */
using CalreTix.Core.Models.Parameters;
using CalreTix.Core.Services.Interfaces;

namespace CalreTix.Core.ViewModels.Onboarding.Handler.ValidatorHandler;

public class SpainIban : ValidatorHandler
{
    private readonly ILocalizationService _localizationService;

    public SpainIban(ILocalizationService localizationService)
    {
        _localizationService = localizationService;
    }
    public override async Task<bool> HandleRequestAsync(string eventName, OnboardingHandelModelParameter onboardingSaveHandler)
    {
        if (eventName == "SpainIBAN")
        {
            var currentControlData = onboardingSaveHandler.BaseWindowSteps.Fields.Find(a => a.No == onboardingSaveHandler.FieldId);

            currentControlData.Error = string.Empty;

            // The catch covers exceptions such as the InvalidOperationException thrown for
            // characters other than letters, digits and spaces.
            bool isValid;
            try
            {
                isValid = IsIbanChecksumValid(currentControlData.Text);
            }
            catch
            {
                isValid = false;
            }

            if (!isValid)
            {
                currentControlData.Error = _localizationService.GetLocalizedString("lblBankAccountValidationError");
            }

            return isValid;
        }
        else if (Successor != null)
        {
            return await Successor.HandleRequestAsync(eventName, onboardingSaveHandler);
        }

        return false;
    }

    #region SpainIBANValidation

    private bool IsIbanChecksumValid(string iban)
    {
        int checksumResult = 0;
        int ibanLength = iban.Length;

        for (int i = 0; i < ibanLength; i++)
        {
            // Starting at offset 4 and wrapping around moves the first four characters to the end,
            // so the country code and check digits are read last.
            char currentCharacter = iban[(i + 4) % ibanLength];
            if (currentCharacter == ' ')
            {
                continue;
            }

            if (ibanLength == 1)
            {
                return false;
            }

            int digitValue;
            if (currentCharacter >= '0' && currentCharacter <= '9')
            {
                digitValue = currentCharacter - '0';
            }
            else if (currentCharacter >= 'A' && currentCharacter <= 'Z')
            {
                // Letters count as two digits, A as 10 up to Z as 35. For E, the value 4 gives a
                // first digit of 4/10+1 = 1 and a second digit of 4%10 = 4, which appends 14.
                digitValue = currentCharacter - 'A';
                checksumResult = (checksumResult * 10 + (digitValue / 10) + 1) % 97;
                digitValue %= 10;
            }
            else if (currentCharacter >= 'a' && currentCharacter <= 'z')
            {
                digitValue = currentCharacter - 'a';
                checksumResult = (checksumResult * 10 + (digitValue / 10) + 1) % 97;
                digitValue %= 10;
            }
            else
            {
                throw new InvalidOperationException();
            }

            checksumResult = (checksumResult * 10 + digitValue) % 97;
        }

        // The running remainder mod 97 must end at 1; an empty string leaves it at 0 and fails.
        return checksumResult == 1;
    }

    #endregion SpainIBANValidation
}
