/*
 * One payslip line: a name, a concept id, an explanation of quantity and price, and the total
 * amount with its currency.
 */
namespace CalreTix.BusinessLogic.Models.Payslips.PayslipDetails
{
    #region using directives

    using CalreTix.BusinessLogic.Models.Payslips.PayslipsOverview;

    #endregion

    public class PayslipAmountDetailsModel
    {
        public string Name { get; set; }

        public string ConceptId { get; set; }

        public PayslipExplanationModel Explanation { get; set; }

        public PayslipAmountModel TotalAmount { get; set; }
    }

}
