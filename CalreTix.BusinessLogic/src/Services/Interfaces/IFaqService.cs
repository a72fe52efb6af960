using System.Threading.Tasks;
using CalreTix.BusinessLogic.Models.Faqs;

namespace CalreTix.BusinessLogic.Services.Interfaces
{
    /// <summary>
    /// IFaqService
    /// </summary>
    public interface IFaqService
    {
        /// <summary>
        /// Gets the faqs.
        /// </summary>
        /// <param name="userType"></param>
        /// <returns></returns>
        Task<FaqModel?> GetFaqAsync(string userType);
    }
}
