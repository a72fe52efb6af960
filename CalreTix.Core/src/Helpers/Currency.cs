/*
 * Turns the code EUR into the euro sign; any other code passes through unchanged.
 */
namespace CalreTix.Core.Helpers
{
    public static class Currency
    {
        public static string GetConvertedCurrency(string currency)
        {
            return currency is "EUR" ? "€" : currency;
        }
    }
}
