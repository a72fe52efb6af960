/*
 * A payslip's details for one date, split into incoming, withheld, base and total groups, each a
 * sequence of PayslipAmountDetailsModel lines.
 */
namespace CalreTix.BusinessLogic.Models.Payslips.PayslipDetails
{
    #region using directives

    using CalreTix.BusinessLogic.Models.Payslips.PayslipsOverview;
    using System;
    using System.Collections.Generic;
    #endregion

    public class PayslipDetailsModel
    {
        public DateTime Date { get; set; }

        /// <summary>
        /// Any sequence can be assigned; a lazy query runs again on each enumeration.
        /// </summary>
        public IEnumerable<PayslipAmountDetailsModel> Incoming { get; set; }

        public IEnumerable<PayslipAmountDetailsModel> Withheld { get; set; }

        public IEnumerable<PayslipAmountDetailsModel> Bases { get; set; }

        public IEnumerable<PayslipAmountDetailsModel> Total { get; set; }
    }
}
