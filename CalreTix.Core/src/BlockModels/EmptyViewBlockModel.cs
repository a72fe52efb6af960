/*
 * Holds the bindable state for an empty-data view: a warning text, a description and an emptiness
 * flag. Each is exposed through a toolkit-generated property that raises change notifications.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CalreTix.BusinessLogic.Services.Interfaces;
using CalreTix.Core.Services.Interfaces;
using System.Diagnostics.CodeAnalysis;

namespace CalreTix.Core.BlockModels
{
    public partial class EmptyViewBlockModel : BaseBlockModel
    {
        #region Services

        public ILocalizationService _localizationService;
        public ILogger _logger;

        #endregion

        #region Constructor

        /// <summary>
        /// Passes both services to the base block model and also keeps its own references in these
        /// public fields.
        /// </summary>
        public EmptyViewBlockModel(ILocalizationService localizationService, ILogger logger) : base(localizationService, logger)
        {
            _localizationService = localizationService;
            _logger = logger;
        }

        #endregion

        #region Observable Properties

        [ObservableProperty] private string noDataWarningText;

        [ObservableProperty] private string noDataDescription;

        [ObservableProperty] private bool isEmpty;

        #endregion
    }
}
