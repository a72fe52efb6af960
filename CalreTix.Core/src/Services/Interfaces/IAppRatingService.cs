/*
 * Declares one asynchronous method, ShowAppRating, taking app configuration, an event name and a
 * user type.
 */
using CalreTix.BusinessLogic.Models.Configuration;
using System.Threading.Tasks;

namespace CalreTix.Core.Services.Interfaces
{
    public interface IAppRatingService
    {
        Task ShowAppRating(AppConfigModel appConfigModel ,string eventName, string userType);
    }
}
