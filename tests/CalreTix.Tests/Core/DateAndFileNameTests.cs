/*
 * Checks three helpers against fixed inputs: reading API dates day first whatever the separator,
 * the quarter boundaries used by the expense filters, and cutting long document names. Each case
 * calls the helper once and compares it with the expected value.
 */
using System.Globalization;
using CalreTix.Core.Helpers;

namespace CalreTix.Tests.Core;

public class DateAndFileNameTests
{
    [Theory]
    [InlineData("25-12-2024", 2024, 12, 25)]
    [InlineData("01/02/2024", 2024, 2, 1)]
    public void A_date_from_the_api_is_read_day_first_whatever_the_separator(string text, int year, int month, int day)
    {
        Assert.Equal(new DateTime(year, month, day), DateTimeHelper.ConvertStringToDateTime(text));
    }

    /// <summary>
    /// The third case shows the edge: on the first day of a quarter that day is itself the quarter
    /// start. The previous quarter then lies wholly in the year before, 2023-10-01 to 2023-12-31.
    /// </summary>
    [Theory]
    [InlineData("2024-05-15", "2024-04-01", "2024-01-01", "2024-03-31")]
    [InlineData("2024-03-31", "2024-01-01", "2023-10-01", "2023-12-31")]
    [InlineData("2024-01-01", "2024-01-01", "2023-10-01", "2023-12-31")]
    [InlineData("2024-12-31", "2024-10-01", "2024-07-01", "2024-09-30")]
    public void The_quarter_filters_of_the_expenses_run_from_quarter_start_to_quarter_end(string today, string thisQuarterStart, string lastQuarterStart, string lastQuarterEnd)
    {
        var now = Day(today);

        Assert.Equal(Day(thisQuarterStart), DateTimeHelper.GetFirstDayOfQuarter(now));
        Assert.Equal(Day(lastQuarterStart), DateTimeHelper.GetFirstDayOfLastQuarter(now));
        Assert.Equal(Day(lastQuarterEnd), DateTimeHelper.GetLastDayOfLastQuarter(now));
    }

    /// <summary>
    /// The cases show the rules: a name within the limit is kept, a name with no extension gets
    /// ".pdf", and an empty name stays empty.
    /// </summary>
    [Theory]
    [InlineData("timesheet_week1.pdf", 15, "timesheet_w....pdf")]
    [InlineData("contract.docx", 15, "contract.docx")]
    [InlineData("scan", 15, "scan.pdf")]
    [InlineData("", 15, "")]
    public void A_long_document_name_is_cut_before_its_extension(string fileName, int maxLength, string shown)
    {
        Assert.Equal(shown, fileName.GetTailTruncatedDocumentName(maxLength));
    }

    /// <summary>
    /// Expected dates are parsed in invariant ISO form, so the cases do not depend on the culture
    /// of the machine running them.
    /// </summary>
    private static DateTime Day(string text) => DateTime.ParseExact(text, "yyyy-MM-dd", CultureInfo.InvariantCulture);
}
