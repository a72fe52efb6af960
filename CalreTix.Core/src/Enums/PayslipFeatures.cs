
/*
 * Default is 0, so an unassigned field of this type holds it.
 */
namespace CalreTix.Core.Enums
{
    public enum PayslipFeatures
    {
        Default,
        AdvancePayment,
        Reservations
    }
}
