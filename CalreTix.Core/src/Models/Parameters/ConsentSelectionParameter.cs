/*
 * Records a consent id, whether it is selected and the block model it belongs to.
 */
using CalreTix.Core.BlockModels;

namespace CalreTix.Core.Models.Parameters
{
    public class ConsentSelectionParameter
    {
        /// <summary>
        /// The setters are internal, so code outside this assembly can read these values but only
        /// the constructor or same-assembly code can change them.
        /// </summary>
        public string ConsentId { get; internal set; }

        public bool IsSelected { get; internal set; }

        public BaseBlockModel SelectedBlockModel { get; internal set; }

        public ConsentSelectionParameter(string consentId, bool selected, BaseBlockModel baseBlockModel)
        {
            ConsentId = consentId;
            IsSelected = selected;
            SelectedBlockModel = baseBlockModel;
        }
    }
}
