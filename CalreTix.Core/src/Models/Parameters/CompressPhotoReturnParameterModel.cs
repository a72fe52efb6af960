/*
 * Returns a chosen PhotoCompressionModel together with a ReturnButton value, both set by the
 * constructor and settable afterwards.
 */
using static CalreTix.BusinessLogic.Constants;
using CalreTix.Core.Models.Onboarding;

namespace CalreTix.Core.Models.Parameters
{
    public class CompressPhotoReturnParameterModel
    {
        public PhotoCompressionModel CompressioData { get; set; }

        public ReturnButton ReturnButton { get; set; }

        public CompressPhotoReturnParameterModel(PhotoCompressionModel compressioData, ReturnButton returnButton)
        {
            CompressioData = compressioData;
            ReturnButton = returnButton;
        }
    }
}
