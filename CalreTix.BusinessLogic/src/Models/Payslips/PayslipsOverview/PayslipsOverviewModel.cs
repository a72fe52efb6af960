/*
 * Payslip overview grouped by time period, with a nullable payslip type that may be absent.
 */
namespace CalreTix.BusinessLogic.Models.Payslips.PayslipsOverview
{
    #region using directives

    using System.Collections.Generic;

    #endregion

    public class PayslipsOverviewModel
    {
        public IEnumerable<PayslipMonthModel> TimePeriod { get; set; }

        public int? PayslipType { get; set; }
    }



}
