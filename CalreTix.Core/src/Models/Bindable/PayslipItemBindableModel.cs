/*
 * Wraps one payslip overview entry with a display name, an amount text and a flag that decides
 * whether the amount is shown.
 */
namespace CalreTix.Core.Models.Bindable
{
    using CalreTix.BusinessLogic.Models.Payslips.PayslipsOverview;

    public class PayslipItemBindableModel : BindableBaseModel
    {
        private PayslipOverviewModel _payslipItem;
        private string _payslipAmount;
        private string _payslipDisplayName;
        public PayslipOverviewModel PayslipItem
        {
            get => _payslipItem;
            set
            {
                // Each of the three setters follows SetProperty with RaiseAllPropertiesChanged,
                // while IsDisplayAmount is a plain auto-property.
                SetProperty(ref _payslipItem, value);
                RaiseAllPropertiesChanged();
            }
        }

        public string PayslipAmount
        {
            get => _payslipAmount;
            set
            {
                SetProperty(ref _payslipAmount, value);
                RaiseAllPropertiesChanged();
            }
        }

        public string PayslipDisplayName
        {
            get => _payslipDisplayName;
            set
            {
                SetProperty(ref _payslipDisplayName, value);
                RaiseAllPropertiesChanged();
            }
        }
        public bool IsDisplayAmount { get; set; }

        /// <summary>
        /// Formats Date as a two-digit day, the full month name and the year in the current
        /// culture; PayslipItem must be set first.
        /// </summary>
        public string PayslipDate => this.PayslipItem.Date.ToString("dd MMMM yyyy");
    }
}
