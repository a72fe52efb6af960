using CommunityToolkit.Mvvm.ComponentModel;
using CalreTix.BusinessLogic.Models.Configuration;
using CalreTix.BusinessLogic.Services.Interfaces;
using CalreTix.Core.Models.Parameters;
using CalreTix.Core.Services.Interfaces;
using System.Windows.Input;

namespace CalreTix.Core.BlockModels
{
    /// <summary>
    /// A consent with its checkbox and links. Ticking or clearing the box hands the choice to
    /// ConsentSelectedCommand, which the form sets.
    /// </summary>
    public partial class SearchConsentBlockModel : BaseBlockModel
    {
        public SearchConsentBlockModel(ILocalizationService localizationService, ILogger logger) : base(localizationService, logger)
        {
        }

        [ObservableProperty] private Consent searchConsent;

        public ICommand ConsentSelectedCommand { get; set; }

        /// <summary>
        /// The checkbox's change, with its new state.
        /// </summary>
        public ICommand CheckedChangedCommand => new Command<bool>(isChecked =>
            ConsentSelectedCommand?.Execute(new ConsentSelectionParameter(SearchConsent?.ConsentId, isChecked, this)));
    }
}
