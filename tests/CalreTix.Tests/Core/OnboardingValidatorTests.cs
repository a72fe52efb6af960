/*
 * Builds onboarding fields as the forms see them: a BaseBlockModel whose ResInterface JSON names
 * its validator. Each case passes a step holding those fields to the validator chain, then checks
 * both the returned verdict and the Error text left on the field.
 */
using CalreTix.BusinessLogic.Models.Onboarding;
using CalreTix.BusinessLogic.Services;
using CalreTix.Core.BlockModels;
using CalreTix.Core.Models.Bindable;
using CalreTix.Core.Models.Parameters;
using CalreTix.Core.Services;
using static CalreTix.BusinessLogic.Constants;

namespace CalreTix.Tests.Core;

/// <summary>
/// The onboarding validators, run as the forms run them: a validator name from the field's metadata
/// handed to the chain of LoadHandlerService with the step and the field's number.
/// </summary>
public class OnboardingValidatorTests
{
    /// <summary>
    /// KeyLocalization returns each key unchanged, so a field's Error equals the message key the
    /// validator picked.
    /// </summary>
    private readonly KeyLocalization _localization = new();

    /// <summary>
    /// The cases vary one thing at a time: the NIF control letter, its case and its length; IBAN
    /// check digits, spaces (allowed) and hyphens (refused); dash and slash separators in the SSN;
    /// NLCSN length and all zeros; and years around 1900, the current year and non-digits.
    /// </summary>
    [Theory]
    [InlineData("SpainNIF", "12345678Z", true)]
    [InlineData("SpainNIF", "y7654321g", true)]
    [InlineData("SpainNIF", "12345678A", false)]
    [InlineData("SpainNIF", "1234Z", false)]
    [InlineData("SpainIBAN", "ES9121000418450200051332", true)]
    [InlineData("SpainIBAN", "ES91 2100 0418 4502 0005 1332", true)]
    [InlineData("SpainIBAN", "ES9221000418450200051332", false)]
    [InlineData("SpainIBAN", "ES91-2100-0418-4502-0005-1332", false)]
    [InlineData("SpainSSN", "281234567840", true)]
    [InlineData("SpainSSN", "080123456774", true)]
    [InlineData("SpainSSN", "28-12345678-40", true)]
    [InlineData("SpainSSN", "28/12345678/40", true)]
    [InlineData("NLIBAN", "NL91ABNA0417164300", true)]
    [InlineData("NLIBAN", "NL91ABNA041716430", false)]
    [InlineData("NLCSN", "123456782", true)]
    [InlineData("NLCSN", "12345678", false)]
    [InlineData("NLCSN", "000000000", false)]
    [InlineData("YearNotGreaterThanThisYear", "1901", true)]
    [InlineData("YearNotGreaterThanThisYear", "this year", true)]
    [InlineData("YearNotGreaterThanThisYear", "1900", false)]
    [InlineData("YearNotGreaterThanThisYear", "next year", false)]
    [InlineData("YearNotGreaterThanThisYear", "19x0", false)]
    public async Task A_validator_named_in_the_metadata_judges_the_text_of_its_field(string validator, string text, bool valid)
    {
        // Placeholders become real years at run time, so the year cases hold in any year.
        text = text.Replace("this year", DateTime.Now.Year.ToString()).Replace("next year", (DateTime.Now.Year + 1).ToString());
        var field = Field(7, text, validator);
        // Field 6 sits in the same step so the validator must find its field by FieldId 7, not by
        // position.
        var step = new OnboardingStepBindableModel { Fields = new List<BaseBlockModel> { Field(6, "other", null), field } };

        var result = await Validators().HandleRequestAsync(validator, new OnboardingHandelModelParameter { BaseWindowSteps = step, FieldId = 7 });

        Assert.Equal(valid, result);
        // A valid result must leave Error empty, and an invalid one must set it.
        Assert.Equal(valid, string.IsNullOrEmpty(field.Error));
    }

    [Fact]
    public async Task A_to_year_before_its_from_year_is_marked_on_the_to_field()
    {
        var fromYear = Field(3, "2015", null);
        // The GreaterThanEqual entry's Action joins the numbers of the from field (3) and the to
        // field (4) with MivarexSeparator.
        var toYear = Field(4, "2012", "GreaterThanEqual", new ResInterfaceModel { Type = "GreaterThanEqual", Action = "3" + MivarexSeparator + "4" });
        var step = new OnboardingStepBindableModel { Fields = new List<BaseBlockModel> { fromYear, toYear } };
        var parameter = new OnboardingHandelModelParameter { BaseWindowSteps = step, FieldId = 4 };

        Assert.False(await Validators().HandleRequestAsync("GreaterThanEqual", parameter));
        Assert.Equal("FirstGreaterThanSecond", toYear.Error);
        Assert.True(string.IsNullOrEmpty(fromYear.Error));

        toYear.Text = "2018";
        Assert.True(await Validators().HandleRequestAsync("GreaterThanEqual", parameter));
        Assert.True(string.IsNullOrEmpty(toYear.Error));

        // A to year after the from year still fails when it is beyond the current year, with a
        // different message key.
        toYear.Text = (DateTime.Now.Year + 1).ToString();
        Assert.False(await Validators().HandleRequestAsync("GreaterThanEqual", parameter));
        Assert.Equal("YearGreaterThanTodayYear", toYear.Error);
    }

    /// <summary>
    /// Only a logger and the key localization are supplied to LoadHandlerService. The chain itself
    /// comes from OnboardingValidatorHandler.
    /// </summary>
    private CalreTix.Core.ViewModels.Onboarding.Handler.ValidatorHandler.ValidatorHandler Validators() =>
        new LoadHandlerService(null, null, new Logger(), null, _localization, null, null, null, null, null).OnboardingValidatorHandler();

    /// <summary>
    /// Builds a visible field with number no and the given text. Its metadata lists the named
    /// validator first, when there is one, followed by any extra entries, serialized as the form
    /// stores it.
    /// </summary>
    private BaseBlockModel Field(int no, string text, string validator, params ResInterfaceModel[] more)
    {
        var resInterface = new List<ResInterfaceModel>(more);
        if (validator != null)
        {
            resInterface.Insert(0, new ResInterfaceModel { Type = "Validator", Action = validator });
        }

        return new BaseBlockModel(_localization, new Logger())
        {
            Item = new FieldModel { No = no, IsVisible = true, ResInterface = Newtonsoft.Json.JsonConvert.SerializeObject(resInterface) },
            Text = text
        };
    }
}
