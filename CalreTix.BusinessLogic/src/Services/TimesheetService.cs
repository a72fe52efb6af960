/*
 * Wraps the timesheet endpoints. Each method builds a URL from an ApiConstants path plus ids or a
 * date, passes it to the inherited RestApiClient and returns its result. The service holds no
 * state of its own. SubmitTimesheetAsync turns any exception into false. Both copy operations post
 * to one shared background-processing endpoint and differ only in the string passed as the third
 * argument.
 */
using Newtonsoft.Json;
using static CalreTix.BusinessLogic.Constants;
using CalreTix.BusinessLogic.Models.Timesheets.ContractsOverview;
using CalreTix.BusinessLogic.Models.Timesheets.ContractTimesheets;
using CalreTix.BusinessLogic.Models.Timesheets.TimesheetDay;
using CalreTix.BusinessLogic.Models.Timesheets.TimesheetDetails;
using CalreTix.BusinessLogic.Services.Interfaces;
using System.Net.Http.Headers;
using CalreTix.BusinessLogic.Models.Timesheets;
using CalreTix.BusinessLogic.Models.Document;

namespace CalreTix.BusinessLogic.Services;

public class TimesheetService : BaseApiService, ITimesheetService
{

    public TimesheetService(IRestApiClient restApiClient,
        IConfigurationService configurationService)
        : base(restApiClient, configurationService)
    { }

    public async Task<ContractsOverviewModel> GetContractsOverviewAsync()
    {
        var contractsOverview = await RestApiClient.GetAsync<ContractsOverviewModel>(ApiConstants.GetContractsPath);
        
        return contractsOverview;
    }

    public async Task<TimesheetsModel> GetTimesheetsAsync(string contractId)
    {
        // contractId is optional; when it is null or empty, the unfiltered timesheets path is
        // requested.
        var getTimesheetsUrl = ApiConstants.GetTimesheetsPath ?? "";
        if(!string.IsNullOrEmpty(contractId))
        {
            getTimesheetsUrl += "?contractId=" + contractId;
        }
        var timesheetDetails = await RestApiClient.GetAsync<TimesheetsModel>(getTimesheetsUrl);

        return timesheetDetails;
    }

    public async Task<TimesheetDetailsModel> GetTimesheetDetailsAsync(string timesheetId)
    {
        // Path.Combine joins the base path and the id with a directory separator unless the base
        // path already ends with one.
        var timesheetDetails = await RestApiClient.GetAsync<TimesheetDetailsModel>(Path.Combine(ApiConstants.GetTimesheetsPath, timesheetId));

        return timesheetDetails;
    }
    public async Task<bool> SubmitTimesheetAsync(TimesheetDetailsModel timesheet)
    {
        // Any exception, including a null timesheet, is turned into false, so callers cannot tell
        // a failed call from a server-side false.
        try
        {
            var response = await RestApiClient.PutAsync<TimesheetDetailsModel>(Path.Combine(ApiConstants.GetTimesheetsPath, timesheet.TimesheetId), timesheet);

            return response; 
        }
        catch (Exception)
        {
            return false;
        }
    }

    public async Task<string> ProcessTimesheetWeekCopy(CopyTimesheetWeek uploadRequest)
    {
        // Both copy operations share the background endpoint; the third argument is the only thing
        // that sets week-copy apart from day-copy.
        var response = await RestApiClient.PostAsync<CopyTimesheetWeek, string>(ApiConstants.ProcessDataBackground, uploadRequest, "processcopyweektimesheet");

        return response;
    }

    public async Task<string> ProcessTimesheetDayWiseCopy(CopyTimesheetHoursRequest uploadRequest)
    {
        var response = await RestApiClient.PostAsync<CopyTimesheetHoursRequest, string>(ApiConstants.ProcessDataBackground, uploadRequest, "processcopydaytimesheet");

        return response;
    }
    public async Task<TimesheetDayModel> GetTimesheetDayAsync(string timesheetId, string dayId)
    {
        var GetTimesheetURL = $"{ApiConstants.GetTimesheetDayPath}?timesheetId={timesheetId}&dayId={dayId}";
        var getTimesheetsModel = await RestApiClient.GetAsync<TimesheetDayModel>(GetTimesheetURL);
        return getTimesheetsModel;
    }
    
    public async Task<bool> SaveTimesheetDayAsync(string timesheetId, string dayId, TimesheetDayUpdateRequestModel timesheetDayUpdateRequestModel)
    {
        // Timesheet and day ids are route segments here, while GetTimesheetDayAsync sends the same
        // ids as query parameters.
        var getTimesheetsUpdateURL = $"{ApiConstants.GetTimesheetsPath}/{timesheetId}/{dayId}";
        var response = await RestApiClient.PutAsync<TimesheetDayUpdateRequestModel>(getTimesheetsUpdateURL, timesheetDayUpdateRequestModel);
        return response;
    }

    /// <summary>
    /// Sends the file bytes plus three text fields in one multipart form. A null Description or
    /// FileName is sent as an empty string, and FileName appears both on the file part and as its
    /// own field.
    /// </summary>
    public async Task<bool> UploadAttachmentAsync(string timesheetId, AttachmentModel attachmentModel)
    {
        var fileContent = new ByteArrayContent(attachmentModel.File);
        var multipartContent = new MultipartFormDataContent();
        fileContent.Headers.ContentType = new MediaTypeHeaderValue(attachmentModel.ContentType);
        multipartContent.Add(fileContent, "file", attachmentModel.FileName ?? "");
        multipartContent.Add(new StringContent(attachmentModel.Description ?? ""), "Description");
        multipartContent.Add(new StringContent(attachmentModel.IsIt.ToString()), "IsIt");
        multipartContent.Add(new StringContent(attachmentModel.FileName ?? ""), "FileName");
        var uploadAttachmentURL = ApiConstants.GetTimesheetsPath + "/" + timesheetId + "/" + "document";
        return await RestApiClient.PostDataAsync<IRestApiClient>(uploadAttachmentURL, multipartContent);
    }

    public async Task<bool> CreateTimesheetAsync(DateTime selectedDate)
    {	
        // The date is sent as two-digit day, two-digit month and four-digit year separated by
        // dashes.
        var postTimesheetURL = ApiConstants.CreateTimesheetPath + "?date=" + selectedDate.ToString("dd-MM-yyyy");
        // The POST carries an empty string body; the date in the query is the only input.
        var response = await RestApiClient.PostAsync(postTimesheetURL, string.Empty);
        return response;
    }

    public async Task<bool> ReopenTimesheetAsync(TimesheetDetailsModel timesheet)
    {
        // The whole timesheet is sent as the PUT body to the "<path>/<id>/reopen" route.
        var reopenTimesheetURL = ApiConstants.GetTimesheetsPath + "/" + timesheet.TimesheetId + "/" + "reopen";
        var response = await RestApiClient.PutAsync<TimesheetDetailsModel>(reopenTimesheetURL, timesheet);
        return response;
    }

    public async Task<DownLoadDocumentResponse> DownloadTimesheetDocument(DocumentRequest documentRequest)
    {
        return await RestApiClient.PostAsync<DocumentRequest, DownLoadDocumentResponse>(ApiConstants.DownloadDocument, documentRequest);
    }
}
