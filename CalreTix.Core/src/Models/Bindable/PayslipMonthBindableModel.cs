/*
 * Groups the payslips of one month and builds a PayslipItemBindableModel for each payslip whenever
 * MonthItem is assigned.
 */
namespace CalreTix.Core.Models.Bindable
{
    using CalreTix.BusinessLogic.Models.Payslips.PayslipsOverview;
    using System;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Linq;

    public class PayslipMonthBindableModel : BindableBaseModel
    {
        private PayslipMonthModel _monthItem;

        public PayslipMonthModel MonthItem
        {
            get => _monthItem;
            set
            {
                SetProperty(ref _monthItem, value);
                this.RaisePropertyChanged("Month");

                // The existing collection is cleared and refilled in place rather than replaced.
                // Amounts are hidden for an annual statement, and a null value throws here.
                this.Payslips.Clear();
                foreach (var payslipModel in value.Payslips)
                {
                    this.Payslips.Add(new PayslipItemBindableModel { PayslipItem = payslipModel, IsDisplayAmount = !value.IsAnnualStatement });
                }
            }
        }

        public ObservableCollection<PayslipItemBindableModel> Payslips { get; set; } = new ObservableCollection<PayslipItemBindableModel>();

        public string Month
        {
            get
            {
                // A name containing a dash must match "MM-yyyy" exactly or ParseExact throws; it
                // is shown as the full month name and year. Any other name is shown as-is.
                return this.MonthItem.Name.Contains("-") ? DateTime.ParseExact(this.MonthItem.Name, "MM-yyyy", null).ToString("MMMM yyyy") : this.MonthItem.Name;
            }
        }
    }
}
