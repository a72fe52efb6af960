/*
 * Request body for an advance payment, sending the amount as a JSON string under "amount".
 */
namespace CalreTix.BusinessLogic.Models.Payslips.AdvancePayments
{
    #region using directives

    using Newtonsoft.Json;
    #endregion

    public class AdvancePaymentRequestModel
    {
        [JsonProperty("amount")]
        public string AdvancePaymentAmount { get; set; }
    }
}
