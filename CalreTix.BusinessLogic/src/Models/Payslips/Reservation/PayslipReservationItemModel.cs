/*
 * A reservation line: an optional amount, a description, and the amount as text.
 */
namespace CalreTix.BusinessLogic.Models.Payslips.Reservation
{
    #region using directives


    #endregion

    public class PayslipReservationItemModel
    {
        public double? Amount { get; set; }

        public string Description { get; set; }

        public string Value
        {
            // Zero maps to "0" because "#.##" prints nothing for it; 0.25 gives ".25", and null
            // gives null.
            get => (Amount == 0 ? "0" : Amount?.ToString("#.##"));
        }
    }
}
