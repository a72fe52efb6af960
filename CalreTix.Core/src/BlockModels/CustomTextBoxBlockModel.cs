using CommunityToolkit.Mvvm.ComponentModel;
using CalreTix.BusinessLogic.Services.Interfaces;
using CalreTix.Core.Services.Interfaces;
using System.Windows.Input;

namespace CalreTix.Core.BlockModels
{
    /// <summary>
    /// A text box with a floating title and an icon at its end that runs IconTappedCommand (e.g. a
    /// picker's arrow or the location compass). The text is the base block's Text.
    /// </summary>
    public partial class CustomTextBoxBlockModel : BaseBlockModel
    {
        public CustomTextBoxBlockModel(IColors colors, ILocalizationService localizationService, ILogger logger) : base(localizationService, logger)
        {
        }

        [ObservableProperty] private string title;

        [ObservableProperty] private string iconSource;

        [ObservableProperty] private bool isIconEnabled;

        [ObservableProperty] private ICommand iconTappedCommand;

        /// <summary>
        /// Shows a clear icon in place of IconSource while the box holds text.
        /// </summary>
        [ObservableProperty] private bool isCloseIcon;

        /// <summary>
        /// The box searches jobs by location.
        /// </summary>
        [ObservableProperty] private bool isJobSearch;

        [ObservableProperty] private bool locationLoader;

        [ObservableProperty] private bool hasFocus;
    }
}
