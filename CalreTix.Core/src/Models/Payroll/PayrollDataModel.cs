/*
 * Payroll entry holding a start date, a tax flag and a status, all as strings.
 */
namespace CalreTix.Core.Models.Payroll
{
    public class PayrollDataModel
    {
        public string StartDate { get; set; }
        public string IsAddPayrollTax { get; set; }
        public string Status { get; set; }
    }
}
