/*
 * Bindable payslip summary that raises PropertyChanged when Date or DisplayName is set. Setting
 * Date fills DisplayName with a dd/MM/yyyy string only while no name is set, so a name set earlier
 * wins, while a name set later replaces the derived one. A Date change is announced under "Date"
 * only, even when it fills DisplayName.
 */
namespace CalreTix.BusinessLogic.Models.Payslips.PayslipsOverview
{
    #region using Directives

    using System;
    using System.ComponentModel;
    using System.Globalization;
    using System.Runtime.CompilerServices;

    #endregion

    public class PayslipOverviewModel : INotifyPropertyChanged
    {
        private DateTime _date;
        private string _displayName;

        public event PropertyChangedEventHandler PropertyChanged;

        public string PayslipId { get; set; }

        public DateTime Date
        {
            get => _date;
            set
            {
                _date = value;
                if (string.IsNullOrEmpty(_displayName))
                {
                    // The date goes through a current-culture string and back before formatting;
                    // the result is still day/month/year in the invariant culture.
                    var newDate = Convert.ToDateTime(_date.ToString());
                    _displayName = newDate.ToString("dd/MM/yyyy", CultureInfo.InvariantCulture);
                }
                OnPropertyChanged();
            }
        }
        public string DisplayName
        {
            get => _displayName;
            set
            {
                // A null assignment keeps the old name but still raises PropertyChanged.
                if (value != null)
                {
                    _displayName = value;
                }
                OnPropertyChanged();
            }
        }

        public PayslipAmountModel NetAmount { get; set; }

        public string AmountWithCurrency { get; set; }

        protected void OnPropertyChanged([CallerMemberName] string name = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
    }
}
