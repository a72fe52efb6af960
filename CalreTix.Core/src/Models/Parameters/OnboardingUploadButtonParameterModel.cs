/*
 * Pairs the default popup parameters with the button block model of an upload button, both set by
 * the constructor.
 */
using CalreTix.Core.BlockModels;

namespace CalreTix.Core.Models.Parameters
{
    public class OnboardingUploadButtonParameterModel
    {
        public DefaultPopupParameterModel DefaultParamsModel { get; set; }

        public MivarexButtonControlBlockModel MivarexBtnBlockVm { get; set; }

        public OnboardingUploadButtonParameterModel(DefaultPopupParameterModel defaultPopupParameterModel, MivarexButtonControlBlockModel blockModel)
        {
            DefaultParamsModel = defaultPopupParameterModel;
            MivarexBtnBlockVm = blockModel;
        }
    }
}
