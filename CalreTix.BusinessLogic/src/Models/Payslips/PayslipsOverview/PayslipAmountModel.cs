/*
 * A monetary value as a double, paired with its currency string.
 */
namespace CalreTix.BusinessLogic.Models.Payslips.PayslipsOverview
{
    #region using directives

    using System.Text.Json;

    #endregion

    public class PayslipAmountModel
    {
        public double Value { get; set; }

        public string Currency { get; set; }
    }
}
