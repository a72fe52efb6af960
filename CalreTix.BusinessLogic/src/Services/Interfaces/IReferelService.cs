using CalreTix.BusinessLogic.Models.Referrals;
using System.Threading.Tasks;

namespace CalreTix.BusinessLogic.Services.Interfaces
{
    /// <summary>
    /// IReferelService
    /// </summary>
    public interface IReferelService
    {
        /// <summary>
        /// Gets the referrals asynchronous.
        /// </summary>
        /// <returns></returns>
        Task<List<ReferralModel>?> GetReferrals();

        /// <summary>
        /// Postrefferals the asynchronous.
        /// </summary>
        /// <returns></returns>
        Task<bool> Postrefferals(ReferralRequestModel referralModel);
    }
}
