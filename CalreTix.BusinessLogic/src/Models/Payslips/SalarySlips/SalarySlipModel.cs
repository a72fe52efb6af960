/*
 * Salary slips for one month, each contract holding its name, payslip template, salary as a
 * string, and id.
 */
namespace CalreTix.BusinessLogic.Models.Payslips.SalarySlips
{
    #region using directives

    using System.Collections.Generic;

    #endregion

    public class Contract
    {
        public string Contractname { get; set; }

        public string Paysliptemplate { get; set; }

        public string Salary { get; set; }

        public string Id { get; set; }
    }

    public class SalarySlipModel
    {
        public string Month { get; set; }

        public List<Contract> Contract { get; set; }
    }
}
