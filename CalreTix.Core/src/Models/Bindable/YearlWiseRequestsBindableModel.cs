/*
 * Groups a year's month lists of advance payment requests under a YearList entry.
 */
using CalreTix.BusinessLogic.Models.Payslips.AdvancePayments;

namespace CalreTix.Core.Models.Bindable
{
    public class YearlWiseRequestsBindableModel : BindableBaseModel
    {
        #region private fields
        private YearList _yearItem;
        private List<MonthRequestsBindableModel> _months;
        #endregion

        #region public properties

        public YearList YearItem
        {
            get => _yearItem;
            set
            {
                SetProperty(ref _yearItem, value);
                // Tells bindings to re-read Year, which is a separate auto-property not filled
                // from YearItem, so it must be set on its own.
                RaisePropertyChanged(nameof(Year));
            }
        }

        public int Year { get; set; }


        public List<MonthRequestsBindableModel> Months
        {
            get => _months;
            set
            {
                SetProperty(ref _months, value);
            }
        }

        #endregion
    }
}
