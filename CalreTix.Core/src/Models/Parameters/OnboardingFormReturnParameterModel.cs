/*
 * Reports an onboarding form's outcome: the current index, whether the UI should update, a
 * type-code flag and whether the form was left by exiting.
 */
using CalreTix.Core.BlockModels;

namespace CalreTix.Core.Models.Parameters
{
    public class OnboardingFormReturnParameterModel
    {
        public int CurrentIndex { get; set; }

        public bool IsUpdateUi { get; set; }

        public bool IsTypeCode3002{ get; set; }

        public bool IsExitSubmission { get; set; }

        public OnboardingFormReturnParameterModel(int currentIndex, bool isUpdateUi, bool isTypeCodeError, bool isExitSubmission=false) 
        {
            CurrentIndex = currentIndex;
            IsUpdateUi = isUpdateUi;
            // The isTypeCodeError argument is stored in IsTypeCode3002.
            IsTypeCode3002 = isTypeCodeError;
            IsExitSubmission = isExitSubmission;
        }
    }
}
