/*
 * A project's reservation summary: total hours and balance, plus line items for each.
 */
namespace CalreTix.BusinessLogic.Models.Payslips.Reservation
{
    #region using directives

    using System;
    using System.Collections.Generic;

    #endregion

    public class PayslipReservationModel
    {
        public string ProjectName { get; set; }

        public double TotalHours { get; set; }

        public double TotalBalance { get; set; }

        public IEnumerable<PayslipReservationItemModel> Balance { get; set; }

        public IEnumerable<PayslipReservationItemModel> Hours { get; set; }

        /// <summary>
        /// A plain delegate property, not an INotifyPropertyChanged event; nothing in this class
        /// invokes it.
        /// </summary>
        public Action<object, object> PropertyChanged { get; set; }
    }
}
