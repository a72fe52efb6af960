/*
 * Asynchronous contract to fetch feedback topics and submit a feedback request.
 */
using CalreTix.BusinessLogic.Models.Feedback;
using System.Threading.Tasks;

namespace CalreTix.BusinessLogic.Services.Interfaces
{
    public interface IFeedbackService
    {
        Task<FeedbackTopicsResponse> GetFeedbackTopics();

        Task<FeedbackResponse> SubmitFeedback(FeedbackRequest feedbackRequest);
    }
}
