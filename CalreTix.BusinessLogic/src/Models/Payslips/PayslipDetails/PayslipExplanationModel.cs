/*
 * Explains a payslip line as a description, a quantity and a price with currency; the line total
 * sits in PayslipAmountDetailsModel.
 */
namespace CalreTix.BusinessLogic.Models.Payslips.PayslipDetails
{
    #region using directives

    using CalreTix.BusinessLogic.Models.Payslips.PayslipsOverview;
    using System.Numerics;

    #endregion

    public class PayslipExplanationModel
    {
        public string Description { get; set; }

        public double Quantity { get; set; }

        public PayslipAmountModel Price { get; set; }
    }
}
