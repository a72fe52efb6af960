using CalreTix.BusinessLogic.Services.Interfaces;
using CalreTix.Core.Services.Interfaces;

namespace CalreTix.Core.BlockModels
{
    /// <summary>
    /// A line between the fields of a form; it has no value of its own.
    /// </summary>
    public class DividerBlockModel : BaseBlockModel
    {
        public DividerBlockModel(ILocalizationService localizationService, ILogger logger) : base(localizationService, logger)
        {
        }
    }
}
