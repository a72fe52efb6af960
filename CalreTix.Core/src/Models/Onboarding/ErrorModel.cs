/*
 * Holds a single error text, with no validation or change notification.
 */
namespace CalreTix.Core.Models.Onboarding
{
    public class ErrorModel
    {
        public string Error { get; set; }
    }
}
