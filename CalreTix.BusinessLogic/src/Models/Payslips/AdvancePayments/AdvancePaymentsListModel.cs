/*
 * Advance-payment history nested by year, then month, then request, beside the maximum amount that
 * may be requested. AdvancePaymentModel wraps the list model; each YearList holds MonthList
 * entries, and each of those holds Request records with id, date, status, amount and currency.
 */
namespace CalreTix.BusinessLogic.Models.Payslips.AdvancePayments
{
    #region using directives

    using Newtonsoft.Json;
    using System;
    using System.Collections.Generic;

    #endregion

    public class AdvancePaymentModel
    {
        public AdvancePaymentListModel AdvancePayment { get; set; }
    }

    public class AdvancePaymentListModel
    {
        [JsonProperty("years")]
        public List<YearList> Year { get; set; }

        [JsonProperty("maximumRequestAmount")]
        public double MaximumRequestAmount { get; set; }
    }

    public class YearList
    {
        /// <summary>
        /// JSON yearName is read as an int, so a value that is not a number fails deserialization.
        /// </summary>
        [JsonProperty("yearName")]
        public int Year { get; set; }

        [JsonProperty("months")]
        public List<MonthList> Month { get; set; }
    }

    public class MonthList
    {
        [JsonProperty("monthNo")]
        public int MonthNo { get; set; }

        [JsonProperty("requests")]
        public List<Request> Requests { get; set; }
    }

    public class Request
    {
        [JsonProperty("requestId")]
        public int RequestId { get; set; }

        /// <summary>
        /// Unlike AdvancePaymentResponseModel.RequestDate, this is a DateTime, so the JSON must
        /// hold a date the serializer can parse.
        /// </summary>
        [JsonProperty("requestDate")]
        public DateTime RequestDate { get; set; }

        [JsonProperty("requestStatus")]
        public int RequestStatus { get; set; }

        [JsonProperty("advancePaymentAmount")]
        public double AdvancePaymentAmount { get; set; }

        [JsonProperty("currency")]
        public string Currency { get; set; }
    }
}
