/*
 * Holds one month's advance payment requests, together with the month label, the total amount and
 * its message, and a flag for more than one request in the month. These values are set by the code
 * that builds the list. Nothing here derives the total or the flag from Requests.
 */
using CalreTix.BusinessLogic.Models.Payslips.AdvancePayments;

namespace CalreTix.Core.Models.Bindable
{
    public class MonthRequestsBindableModel : BindableBaseModel
    {
        #region private fields
        private MonthList _monthItem;
        private string _month;
        private string _totalAmountMessage;
        private double _totalAdvanceAmount;
        private bool _isMultipleRequestsInSingleMonth;

        System.Globalization.DateTimeFormatInfo mfi = new System.Globalization.DateTimeFormatInfo();

        #endregion

        #region public properties

        public MonthList MonthItem
        {
            get => _monthItem;
            set
            {
                SetProperty(ref _monthItem, value);
            }
        }

        public string Month
        {
            get => _month;
            set
            {
                SetProperty(ref _month, value);
            }
        }
        /// <summary>
        /// Starts as an empty plain List, so adding or removing items raises no change
        /// notification, and as an auto-property replacing it raises none either.
        /// </summary>
        public List<AdvancePaymentRequestItemBindableModel> Requests { get; set; } = new List<AdvancePaymentRequestItemBindableModel>();

        public string TotalAmountMessage
        {
            get => _totalAmountMessage;
            set
            {
                SetProperty(ref _totalAmountMessage, value);
            }
        }

        public double TotalAdvanceAmount
        {
            get => _totalAdvanceAmount;
            set => SetProperty(ref _totalAdvanceAmount, value);
        }

        public bool IsMultipleRequestsInSingleMonth
        {
            get => _isMultipleRequestsInSingleMonth;
            set => SetProperty(ref _isMultipleRequestsInSingleMonth, value);
        }
        /// <summary>
        /// Plain auto-property without change notification.
        /// </summary>
        public int Year { get; set; }


        #endregion
    }
}
