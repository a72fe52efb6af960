/*
 * A named period holding its payslip overviews, with a flag that marks it as an annual statement.
 */
namespace CalreTix.BusinessLogic.Models.Payslips.PayslipsOverview
{
    #region using directives

    using System.Collections.Generic;

    #endregion

    public class PayslipMonthModel
    {
        public string Name { get; set; }

        public bool IsAnnualStatement { get; set; }

        public IEnumerable<PayslipOverviewModel> Payslips { get; set; }
    }
}
