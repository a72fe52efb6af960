/*
 * Re-exposes five BusinessLogic.Constants values in this namespace, each read once when the class
 * is first used.
 */
namespace CalreTix.Core;

public static class ConstantPolicy
{
    /// <summary>
    /// BaseConstants also exposes BtnAddMore, and both copies read the same BusinessLogic.Constants
    /// member.
    /// </summary>
    public static readonly string BtnAddMore = BusinessLogic.Constants.BtnAddMore;
    public static readonly string BtnEmergencyContact = BusinessLogic.Constants.BtnEmergencyContact;
    public static readonly string HdrCardView = BusinessLogic.Constants.HdrCardView;
    public static readonly string HdrEmergencyContact = BusinessLogic.Constants.HdrEmergencyContact;
    public static readonly string LblEmergencyContact = BusinessLogic.Constants.LblEmergencyContact;
}
