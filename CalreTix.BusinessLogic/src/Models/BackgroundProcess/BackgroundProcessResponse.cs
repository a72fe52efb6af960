using System.Net;

namespace CalreTix.BusinessLogic.Models.BackgroundProcess
{
    /// <summary>
    /// The result of an action published for background processing, as the hub broadcasts it.
    /// AckID is the token that publishing the action returned.
    /// </summary>
    public class BackgroundProcessResponse
    {
        public string AckID { get; set; }
        public string ProcessMethod { get; set; }
        public HttpStatusCode StatusCode { get; set; }

        /// <summary>
        /// The result's JSON, read by the handler of ProcessMethod into CustomResponse.
        /// </summary>
        public object Response { get; set; }
        public object CustomResponse { get; set; }
    }

    /// <summary>
    /// The result of a week or day copy; StatusCode and each day's Status are "200" or "400".
    /// </summary>
    public class CopyTimesheetResponse
    {
        public string StatusCode { get; set; }
        public string TimesheetId { get; set; }
        public List<CopyTimesheetDayResponse> CopyTimesheets { get; set; }
    }

    public class CopyTimesheetDayResponse
    {
        /// <summary>
        /// yyyyMMdd
        /// </summary>
        public string DayId { get; set; }
        public string Status { get; set; }
    }

    /// <summary>
    /// The result of a saved or submitted expense declaration.
    /// </summary>
    public class SaveDeclarationResponse
    {
        public int EntryNo { get; set; }
    }
}
