/*
 * Each value equals its member name through nameof, so the resource file must hold keys spelled
 * exactly like these members, including their case.
 */
namespace CalreTix.Core;

/// <summary>
/// Keys of the app's resources used by the advance payments screen.
/// </summary>
public static class TextResources
{
    /// <summary>
    /// Keys come in header and description pairs, such as AdvancePaymentDenyMessageHeader with
    /// AdvancePaymentDenyMessageDescription. The members are in alphabetical order, not grouped by
    /// use.
    /// </summary>
    public const string AdvancePaymentDenyMessageDescription = nameof(AdvancePaymentDenyMessageDescription);
    public const string AdvancePaymentDenyMessageHeader = nameof(AdvancePaymentDenyMessageHeader);
    public const string AdvancePaymentRequestDeleteSuccessMessage = nameof(AdvancePaymentRequestDeleteSuccessMessage);
    public const string AdvancePaymentRequestSuccessMessage = nameof(AdvancePaymentRequestSuccessMessage);
    public const string AlertError = nameof(AlertError);
    public const string AlertErrorDescription = nameof(AlertErrorDescription);
    public const string Approved = nameof(Approved);
    public const string DeleteAdvancePaymentDescription = nameof(DeleteAdvancePaymentDescription);
    public const string DeleteAdvancePaymentHeadLine = nameof(DeleteAdvancePaymentHeadLine);
    public const string LblAdvancePayments = nameof(LblAdvancePayments);
    public const string LblAmountRequested = nameof(LblAmountRequested);
    public const string LblRequestAdvancePayment = nameof(LblRequestAdvancePayment);
    public const string LblTotalAmountRequested = nameof(LblTotalAmountRequested);
    public const string Payslips = nameof(Payslips);
    public const string Pending = nameof(Pending);
    public const string Rejected = nameof(Rejected);
    /// <summary>
    /// LocalizationConstants.Success has the same value, so both classes name one key.
    /// </summary>
    public const string Success = nameof(Success);
}
