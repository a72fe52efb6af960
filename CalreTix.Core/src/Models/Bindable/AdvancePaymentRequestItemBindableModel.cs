/*
 * Wraps one advance payment request for a list row, keeping the raw Request next to ready-made
 * display strings, a status colour and a bottom-line flag. Amount, status text, colour and display
 * name are set from outside and not computed here. Only the delete flag and the formatted date are
 * read straight from PaymentRequestItem, so both throw while it is null.
 */
using CalreTix.BusinessLogic.Models.Payslips.AdvancePayments;

namespace CalreTix.Core.Models.Bindable
{
    public class AdvancePaymentRequestItemBindableModel : BindableBaseModel
    {
        #region Private Fields
        private Request _paymentRequestItem;
        private string _paymentRequestAmount;
        private string _paymentRequestStatus;
        private Color _paymentRequestStatusColor;
        private string _paymentRequestDisplayName;
        private bool _isBottomLineVisible = false;
        #endregion

        #region Public Properties
        public Request PaymentRequestItem
        {
            get => _paymentRequestItem;
            set
            {
                // SetProperty raises PropertyChanged for this property only when the new value
                // differs. The RaiseAllPropertiesChanged call that follows does nothing more in
                // the base class and returns true.
                SetProperty(ref _paymentRequestItem, value);
                RaiseAllPropertiesChanged();
            }
        }

        /// <summary>
        /// Amount to be displayed
        /// </summary>
        public string PaymentRequestAmount
        {
            get => _paymentRequestAmount;
            set
            {
                SetProperty(ref _paymentRequestAmount, value);
                RaiseAllPropertiesChanged();
            }
        }

        /// <summary>
        /// Payment request status text
        /// </summary>
        public string PaymentRequestStatus
        {
            get => _paymentRequestStatus;
            set
            {
                SetProperty(ref _paymentRequestStatus, value);
                RaiseAllPropertiesChanged();
            }
        }

        /// <summary>
        /// Payment request status color
        /// </summary>
        public Color PaymentRequestStatusColor
        {
            get => _paymentRequestStatusColor;
            set
            {
                SetProperty(ref _paymentRequestStatusColor, value);
                RaiseAllPropertiesChanged();
            }
        }

        /// <summary>
        /// Cardname to be displayed on the UI
        /// </summary>
        public string PaymentRequestDisplayName
        {
            get => _paymentRequestDisplayName;
            set
            {
                SetProperty(ref _paymentRequestDisplayName, value);
                RaiseAllPropertiesChanged();
            }
        }

        /// <summary>
        /// Plain auto-property: changing it raises no notification, so a bound view only sees the
        /// value present when it binds.
        /// </summary>
        public bool IsDisplayAmount { get; set; }

        /// <summary>
        /// Is bottom display line visible in the payment request list
        /// </summary>
        public bool IsBottomLineVisible
        {
            get => _isBottomLineVisible;
            // Unlike the other setters, this one raises only its own change.
            set => SetProperty(ref _isBottomLineVisible, value);
        }

        /// <summary>
        /// Is this payment request deletable
        /// </summary>
        public bool IsDeleteRequestEnabled => PaymentRequestItem.RequestStatus == 2;

        /// <summary>
        /// Uses the current culture's abbreviated month name, giving a two-digit day, the month, a
        /// comma and the four-digit year.
        /// </summary>
        public string RequestDate => PaymentRequestItem.RequestDate.ToString("dd MMM, yyyy");

        #endregion
    }
}
