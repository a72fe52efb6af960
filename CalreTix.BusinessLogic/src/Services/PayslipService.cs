/*
 * Fetches payslip, salary slip, holiday, reservation and advance-payment data through the REST
 * client inherited from BaseApiService, and passes downloaded payslip PDFs to the file service to
 * save and open. The payslip overview and the three advance-payment calls check IsMocked first and
 * return fixed sample data unless it is exactly false. The other calls always go to the API.
 * Several of them replace a null API result with a new empty model, so callers receive an object
 * instead of null.
 */
using System.Net;
using System.Net.Http;
using System.Text.Json;
using CalreTix.BusinessLogic.Models.Holidays;
using CalreTix.BusinessLogic.Models.Payslips.AdvancePayments;
using CalreTix.BusinessLogic.Models.Payslips.PayslipDetails;
using CalreTix.BusinessLogic.Models.Payslips.PayslipsOverview;
using CalreTix.BusinessLogic.Models.Payslips.Reservation;
using CalreTix.BusinessLogic.Models.Payslips.SalarySlips;
using CalreTix.BusinessLogic.Services.Interfaces;
using static CalreTix.BusinessLogic.Constants;

namespace CalreTix.BusinessLogic.Services;

public class PayslipService(
    IRestApiClient restApiClient,
    IConfigurationService configurationService,
    IFileService fileService) : BaseApiService(restApiClient, configurationService), IPayslipService
{
    private readonly IFileService _fileService = fileService;
    /// <summary>
    /// Read once at construction from the configuration and stays null if the configuration service
    /// or its configuration is null. Every check below treats null the same as true, so a missing
    /// setting means sample data. It is settable, so it can be changed after construction.
    /// </summary>
    public bool? IsMocked { get; set; } = configurationService?.Configuration?.IsMocked;

    public async Task<PayslipsOverviewModel> GetPayslipsOverviewAsync()
    {
        // Only an explicit false reaches the API: null and true both fall through to the sample
        // overview with PayslipType 1.
        if (IsMocked != null && IsMocked.Value == false)
            return await RestApiClient.GetAsync<PayslipsOverviewModel>(ApiConstants.GetPayslipsAssociateTypePath) ??
                   new PayslipsOverviewModel();

        return new PayslipsOverviewModel
        {
            PayslipType = 1
        };
    }

    public async Task<PayslipDetailsModel> GetPayslipsDetailsAsync(string payslipId)
    {
        // Path.Combine joins the id as the next segment after GetPayslipsPath.
        var apiUrl = Path.Combine(ApiConstants.GetPayslipsPath, payslipId);
        var payslipsDetails = await RestApiClient.GetAsync<PayslipDetailsModel>(apiUrl);
        return payslipsDetails ?? new PayslipDetailsModel();
    }

    public async Task DownloadPayslipAsync(string payslipId, string payslipName)
    {
        // Builds the id path plus a trailing download segment and fetches raw bytes, because the
        // response is a PDF rather than JSON.
        var apiUrl = Path.Combine(ApiConstants.GetPayslipsPath, payslipId, "download");
        var responseBytes = await RestApiClient.GetRawAsync(apiUrl);
        // The file name combines both arguments, e.g. name "March" and id "42" give
        // "March-42.pdf".
        await _fileService.SaveOpenPdfAsync(responseBytes, $"{payslipName}-{payslipId}.pdf");
    }

    /// <summary>
    /// A null result becomes an empty list.
    /// </summary>
    public async Task<List<SalarySlipModel>> GetSalaryslipsOverviewAsync()
        => await RestApiClient.GetAsync<List<SalarySlipModel>>(ApiConstants.GetSalarySlipPath) ?? [];

    public async Task<string> GetSalarySlipsAsync(string salarySystem, string salaryslipId)
    {
        // The query parameters are appended directly to GetSalaryPath, so that constant must
        // already end where a parameter can start. Both values are inserted exactly as given.
        var apiUrl = $"{ApiConstants.GetSalaryPath}SalarySystem={salarySystem}&Id={salaryslipId}";
        // Returns the response body as a string instead of deserializing it into a model.
        return await RestApiClient.GetResponseAsync(apiUrl, HttpMethod.Get);
    }

    public async Task<HolidayModel> GetHolidaysAsync()
        => await RestApiClient.GetAsync<HolidayModel>(ApiConstants.GetHolidaysPath) ?? new();

    public async Task<AdvancePaymentListModel> GetAdvancePaymentRequestDataList()
    {
        if (IsMocked != null && IsMocked.Value == false)
            return await RestApiClient.GetAsync<AdvancePaymentListModel>(ApiConstants.GetAdvancePaymentRequestList) ??
                   new AdvancePaymentListModel();
        // The sample is a fixed JSON literal with a maximum request amount and requests grouped by
        // year and then by month. Its property names must match AdvancePaymentListModel for
        // deserialization to fill the model.
        var jsonString="{\"MaximumRequestAmount\":5000,\"Year\":[{\"Month\":[{\"MonthNo\":4,\"Requests\":[{\"AdvancePaymentAmount\":1750.25,\"Currency\":\"EUR\",\"RequestDate\":\"2023-04-20T14:45:00\",\"RequestId\":3,\"RequestStatus\":1},{\"AdvancePaymentAmount\":750.25,\"Currency\":\"EUR\",\"RequestDate\":\"2023-04-20T14:45:00\",\"RequestId\":5,\"RequestStatus\":1},{\"AdvancePaymentAmount\":170.25,\"Currency\":\"EUR\",\"RequestDate\":\"2023-04-20T14:45:00\",\"RequestId\":6,\"RequestStatus\":1},{\"AdvancePaymentAmount\":1750.5,\"Currency\":\"EUR\",\"RequestDate\":\"2023-04-20T14:45:00\",\"RequestId\":7,\"RequestStatus\":1},{\"AdvancePaymentAmount\":50.5,\"Currency\":\"EUR\",\"RequestDate\":\"2023-04-20T14:45:00\",\"RequestId\":8,\"RequestStatus\":1},{\"AdvancePaymentAmount\":1750.95,\"Currency\":\"EUR\",\"RequestDate\":\"2023-04-20T14:45:00\",\"RequestId\":21,\"RequestStatus\":2}]},{\"MonthNo\":3,\"Requests\":[{\"AdvancePaymentAmount\":170.2,\"Currency\":\"EUR\",\"RequestDate\":\"2023-03-20T14:45:00\",\"RequestId\":13,\"RequestStatus\":2},{\"AdvancePaymentAmount\":1740.25,\"Currency\":\"EUR\",\"RequestDate\":\"2023-03-20T14:45:00\",\"RequestId\":14,\"RequestStatus\":1},{\"AdvancePaymentAmount\":550.25,\"Currency\":\"EUR\",\"RequestDate\":\"2023-03-20T14:45:00\",\"RequestId\":15,\"RequestStatus\":2},{\"AdvancePaymentAmount\":180.25,\"Currency\":\"EUR\",\"RequestDate\":\"2023-03-20T14:45:00\",\"RequestId\":16,\"RequestStatus\":1}]}],\"Year\":2023},{\"Month\":[{\"MonthNo\":4,\"Requests\":[{\"AdvancePaymentAmount\":175.25,\"Currency\":\"EUR\",\"RequestDate\":\"2022-04-20T14:45:00\",\"RequestId\":9,\"RequestStatus\":1},{\"AdvancePaymentAmount\":15.5,\"Currency\":\"EUR\",\"RequestDate\":\"2022-04-20T14:45:00\",\"RequestId\":10,\"RequestStatus\":1},{\"AdvancePaymentAmount\":10.25,\"Currency\":\"EUR\",\"RequestDate\":\"2022-04-20T14:45:00\",\"RequestId\":11,\"RequestStatus\":1},{\"AdvancePaymentAmount\":10.2,\"Currency\":\"EUR\",\"RequestDate\":\"2022-04-20T14:45:00\",\"RequestId\":12,\"RequestStatus\":2}]}],\"Year\":2022},{\"Month\":[{\"MonthNo\":5,\"Requests\":[{\"AdvancePaymentAmount\":90.25,\"Currency\":\"EUR\",\"RequestDate\":\"2024-05-20T14:45:00\",\"RequestId\":17,\"RequestStatus\":1},{\"AdvancePaymentAmount\":1990.25,\"Currency\":\"EUR\",\"RequestDate\":\"2024-05-20T14:45:00\",\"RequestId\":18,\"RequestStatus\":2},{\"AdvancePaymentAmount\":770.25,\"Currency\":\"EUR\",\"RequestDate\":\"2024-05-20T14:45:00\",\"RequestId\":19,\"RequestStatus\":1}]},{\"MonthNo\":6,\"Requests\":[{\"AdvancePaymentAmount\":175550.25,\"Currency\":\"EUR\",\"RequestDate\":\"2024-06-20T14:45:00\",\"RequestId\":23,\"RequestStatus\":1}]}],\"Year\":2024}]}";
        // The null-forgiving operator relies on this literal always deserializing to a non-null
        // model.
        return JsonSerializer.Deserialize<AdvancePaymentListModel>(jsonString)!;

    }

    public async Task<AdvancePaymentResponseModel> SubmitAdvancePaymentRequest(
        AdvancePaymentRequestModel requestModel)
    {
        // When mocked, the submission reports RequestId 1 without sending anything.
        if (IsMocked != null && IsMocked.Value == false)
            return await RestApiClient.PostAsync<AdvancePaymentRequestModel, AdvancePaymentResponseModel>(
                ApiConstants.CreateAdvancePaymentRequest, requestModel) ?? new AdvancePaymentResponseModel();
        return new AdvancePaymentResponseModel()
        {
            RequestId = 1
        };
    }
    public async Task<DeletePaymentResponseModel> DeletePendingPaymentRequest(DeleteAdvancePaymentRequestModel requestModel)
    {
        // The API result is returned without a fallback model.
        if (IsMocked != null && IsMocked.Value == false)
            return await RestApiClient.DeleteAsync<DeleteAdvancePaymentRequestModel, DeletePaymentResponseModel>(
                ApiConstants.DeleteAdvancePaymentRequest, requestModel);
            // When mocked, the deletion reports HTTP 200 in StatusCode without calling the API.
            return new DeletePaymentResponseModel()
        {
            StatusCode = (int)HttpStatusCode.OK
        };
    }

    /// <summary>
    /// The return type is nullable and no fallback is applied, so callers must handle a null
    /// reservation.
    /// </summary>
    public async Task<PayslipReservationModel?> GetReservationsAsync() =>
        await RestApiClient.GetAsync<PayslipReservationModel>(ApiConstants.GetReservationsPath);
}
