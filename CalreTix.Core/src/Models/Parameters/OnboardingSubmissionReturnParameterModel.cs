/*
 * Reports whether an onboarding submission succeeded, along with its error message.
 */
namespace CalreTix.Core.Models.Parameters
{
    public class OnboardingSubmissionReturnParameterModel
    {
        public OnboardingSubmissionReturnParameterModel(bool isSuccess, string errorMessage)
        {
            IsSuccess = isSuccess;
            ErrorMessage = errorMessage;
        }

        /// <summary>
        /// The false initializer is overwritten, because the only constructor always sets
        /// IsSuccess.
        /// </summary>
        public bool IsSuccess { get; set; } = false;

        public string ErrorMessage { get; set; }
    }
}
