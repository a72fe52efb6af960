using CalreTix.BusinessLogic.Models.Document;
using CalreTix.BusinessLogic.Models.Timesheets;
using CalreTix.BusinessLogic.Models.Timesheets.ContractsOverview;
using CalreTix.BusinessLogic.Models.Timesheets.ContractTimesheets;
using CalreTix.BusinessLogic.Models.Timesheets.TimesheetDay;
using CalreTix.BusinessLogic.Models.Timesheets.TimesheetDetails;

namespace CalreTix.BusinessLogic.Services.Interfaces
{
    /// <summary>
    /// Interface for timesheet Service
    /// </summary>
    public interface ITimesheetService
    {
        /// <summary>
        /// Get Timesheet Contracts Overview
        /// </summary>
        /// <returns>ContractsOverviewModel</returns>
        Task<ContractsOverviewModel> GetContractsOverviewAsync();

        /// <summary>
        /// Get Timesheets For A Contract
        /// </summary>
        /// <param name="contractId">Contract Identifier</param>
        /// <returns>TimesheetsModel</returns>
        Task<TimesheetsModel> GetTimesheetsAsync(string contractId);

        /// <summary>
        /// Get Details for A Timesheet
        /// </summary>
        /// <param name="timesheetId">Timesheet Identifier</param>
        /// <returns>TimesheetDetailsModel</returns>
        Task<TimesheetDetailsModel> GetTimesheetDetailsAsync(string timesheetId);

        /// <summary>
        /// Submit Timesheet
        /// </summary>
        /// <param name="timesheet">Timesheet Detail Model</param>
        /// <returns>Timesheet Submission Status</returns>
        Task<bool> SubmitTimesheetAsync(TimesheetDetailsModel timesheet);

        /// <summary>
        /// Get Details for A Day of a Timesheet
        /// </summary>
        /// <param name="timesheetId">Timesheet Identifier</param>
        /// <param name="dayId">Day Identifier</param>
        Task<TimesheetDayModel> GetTimesheetDayAsync(string timesheetId, string dayId);

        /// <summary>
        /// Save Details for A Day of a Timesheet
        /// </summary>
        /// <param name="timesheetId">Timesheet Identifier</param>
        /// <param name="dayId">Day Identifier</param>
        /// <param name="timesheetDayUpdateRequestModel">Timesheet Day Update Request Model</param>
        /// <returns>True if the update was successful, false otherwise</returns>
        Task<bool> SaveTimesheetDayAsync(string timesheetId, string dayId, TimesheetDayUpdateRequestModel timesheetDayUpdateRequestModel);

        /// <summary>
        /// Upload Attachment for A Timesheet
        /// </summary>
        /// <param name="timesheetId">Timesheet Identifier</param>
        /// <param name="attachmentModel">The Attachment Model</param>
        /// <returns>True if the attachment was uploaded successfully, false otherwise</returns>
        Task<bool> UploadAttachmentAsync(string timesheetId, AttachmentModel attachmentModel);

        /// <summary>
        /// Create new timesheet for selected date..
        /// </summary>
        Task<bool> CreateTimesheetAsync(DateTime selectedDate);

        /// <summary>
        /// Reopen A Published Timesheet
        /// </summary>
        /// <param name="timesheet">Timesheet Details Model</param>
        /// <returns>True if the timesheet was reopened successfully, false otherwise</returns>
        Task<bool> ReopenTimesheetAsync(TimesheetDetailsModel timesheet);
        /// <summary>
        /// Download Service for Timesheet
        /// </summary>
        Task<DownLoadDocumentResponse> DownloadTimesheetDocument(DocumentRequest documentRequest);

        /// <summary>
        /// Process Timesheet Week Copy Upload
        /// </summary>
        Task<string> ProcessTimesheetWeekCopy(CopyTimesheetWeek uploadRequest);

        /// <summary>
        /// Process Timesheet DayWise Copy Upload
        /// </summary>
        Task<string> ProcessTimesheetDayWiseCopy(CopyTimesheetHoursRequest uploadRequest);
    }
}
