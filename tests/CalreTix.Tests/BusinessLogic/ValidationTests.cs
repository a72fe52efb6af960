using CalreTix.BusinessLogic.Helpers;

namespace CalreTix.Tests.BusinessLogic;

/// <summary>
/// The checks that sign-in, quick apply and the form fields make through Validation.
/// </summary>
public class ValidationTests
{
    [Theory]
    [InlineData("12345678Z", true)]
    [InlineData("y7654321g", true)]
    [InlineData("Z0000001Y", true)]
    [InlineData("12345678T", false)]
    [InlineData("123456789Z", false)]
    [InlineData("", false)]
    public void A_Spanish_identity_number_needs_the_control_letter_of_its_digits(string nif, bool valid)
    {
        Assert.Equal(valid, Validation.DniValidation(nif));
    }

    [Theory]
    [InlineData("28013", "ES", true)]
    [InlineData("2801", "ES", false)]
    [InlineData("12345-6789", "US", true)]
    [InlineData("12345 6789", null, true)]
    [InlineData("12-345", "PL", true)]
    [InlineData("12345", "PL", false)]
    [InlineData("K1A 0B1", "CA", true)]
    [InlineData("", "CA", false)]
    public void A_zip_code_follows_the_format_of_its_country(string zipCode, string country, bool valid)
    {
        Assert.Equal(valid, Validation.IsZipCodeVaild(zipCode, country));
    }

    [Theory]
    [InlineData("ana.ruiz@example.es", null, true)]
    [InlineData(" ana@example.com ", null, true)]
    [InlineData("ana@example", null, false)]
    [InlineData("ana@example.es", "^[a-z]+@corp\\.es$", false)]
    [InlineData("ana@corp.es", "^[a-z]+@corp\\.es$", true)]
    public void An_email_is_matched_by_the_configured_pattern_or_else_by_the_built_in_one(string email, string configuredPattern, bool valid)
    {
        Assert.Equal(valid, Validation.IsEmailVaild(email, configuredPattern));
    }

    [Theory]
    [InlineData("3,25", true, true)]
    [InlineData("3.25", true, false)]
    [InlineData("3.25", false, true)]
    [InlineData("-12", false, true)]
    [InlineData("3,25", false, false)]
    [InlineData(".5", false, false)]
    public void An_amount_takes_the_decimal_separator_of_its_language(string amount, bool spanish, bool valid)
    {
        Assert.Equal(valid, spanish ? Validation.IsValidDecimalSpanish(amount) : Validation.IsValidDecimal(amount));
    }
}
