/*
 * Delete request, per-request response and delete response for advance payments. The delete
 * request and the response both map RequestId to JSON "id", so a returned id can be sent back to
 * delete that request.
 */
namespace CalreTix.BusinessLogic.Models.Payslips.AdvancePayments
{
    #region using directives

    using Newtonsoft.Json;

    #endregion

    public class DeleteAdvancePaymentRequestModel
    {
        [JsonProperty("id")]
        public int RequestId { get; set; }
    }

    public class AdvancePaymentResponseModel
    {
        [JsonProperty("id")]
        public int RequestId { get; set; }

        [JsonProperty("status")]
        public int Status { get; set; }

        [JsonProperty("requestDate")]
        public string RequestDate { get; set; }

        /// <summary>
        /// The amount arrives here as a double but is sent as a string in
        /// AdvancePaymentRequestModel.
        /// </summary>
        [JsonProperty("advance")]
        public double AdvancePaymentAmount { get; set; }
    }

    public class DeletePaymentResponseModel
    {
        [JsonProperty("code")]
        public int StatusCode { get; set; }

        [JsonProperty("type")]
        public string Type { get; set; }

        [JsonProperty("message")]
        public string Message { get; set; }
    }
}
