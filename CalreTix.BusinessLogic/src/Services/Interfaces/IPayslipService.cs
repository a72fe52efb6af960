using CalreTix.BusinessLogic.Models.Holidays;
using CalreTix.BusinessLogic.Models.Payslips.AdvancePayments;
using CalreTix.BusinessLogic.Models.Payslips.PayslipDetails;
using CalreTix.BusinessLogic.Models.Payslips.PayslipsOverview;
using CalreTix.BusinessLogic.Models.Payslips.SalarySlips;
using System.Threading.Tasks;

namespace CalreTix.BusinessLogic.Services.Interfaces
{
    /// <summary>
    /// IPayslipService
    /// </summary>
    public interface IPayslipService
    {
        /// <summary>
        /// Gets the payslips overview asynchronous.
        /// </summary>
        /// <returns></returns>
        Task<PayslipsOverviewModel> GetPayslipsOverviewAsync();

        /// <summary>
        /// Gets the payslips details.
        /// </summary>
        /// <param name="payslipId">The payslip identifier.</param>
        /// <returns></returns>
        Task<PayslipDetailsModel> GetPayslipsDetailsAsync(string payslipId);

        /// <summary>
        /// Downloads the payslip asynchronous.
        /// </summary>
        /// <returns></returns>
        Task DownloadPayslipAsync(string payslipId, string payslipName);

        /// <summary>
        /// Gets the salaryslips overview asynchronous.
        /// </summary>
        /// <returns></returns>
        Task<List<SalarySlipModel?>> GetSalaryslipsOverviewAsync();

        /// <summary>
        /// Returns a raw string for the given salary system and slip id.
        /// </summary>
        Task<string> GetSalarySlipsAsync(string salarySystem, string salaryslipId);

        /// <summary>
        /// Gets the holidays asynchronous.
        /// </summary>
        /// <returns></returns>
        Task<HolidayModel?> GetHolidaysAsync();

        /// <summary>
        /// The request and response are typed models.
        /// </summary>
        Task<AdvancePaymentResponseModel> SubmitAdvancePaymentRequest(AdvancePaymentRequestModel requestModel);

        Task<DeletePaymentResponseModel> DeletePendingPaymentRequest(DeleteAdvancePaymentRequestModel requestModel);

        /// <summary>
        /// The result is nullable, so callers must handle null.
        /// </summary>
        Task<AdvancePaymentListModel?> GetAdvancePaymentRequestDataList();

        /// <summary>
        /// Nullable, so there are three states, as in IAppConfigService.
        /// </summary>
        bool? IsMocked { get; set; }

        /// <summary>
        /// Gets the reservations asynchronous.
        /// </summary>
        /// <returns></returns>
        Task<Models.Payslips.Reservation.PayslipReservationModel> GetReservationsAsync();
    }
}
