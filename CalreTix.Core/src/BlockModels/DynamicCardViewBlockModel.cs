using CommunityToolkit.Mvvm.ComponentModel;
using CalreTix.BusinessLogic.Services.Interfaces;
using CalreTix.Core.Services.Interfaces;
using System.Windows.Input;

namespace CalreTix.Core.BlockModels
{
    /// <summary>
    /// One card of a card list: a title and two header/text lines taken from one row of the
    /// field's array data, with edit and delete at the bottom.
    /// </summary>
    public partial class DynamicCardViewBlockModel : BaseBlockModel
    {
        public DynamicCardViewBlockModel(IColors colors, ILocalizationService localizationService, ILogger logger) : base(localizationService, logger)
        {
            TitleColor = colors.PrimaryBlue;
        }

        [ObservableProperty] private string title;

        [ObservableProperty] private Color titleColor;

        [ObservableProperty] private string subHeader1;

        [ObservableProperty] private string subText1;

        [ObservableProperty] private string subHeader2;

        [ObservableProperty] private string subText2;

        [ObservableProperty] private bool isBottomVisible;

        /// <summary>
        /// True when the title holds the address history lines.
        /// </summary>
        [ObservableProperty] private bool isAddressHistoryData;

        /// <summary>
        /// The row of the array data the card shows, and its position there.
        /// </summary>
        public Dictionary<string, string> KeyValuePairs { get; set; }

        public int RowId { get; set; }

        public ICommand EditCommad { get; set; }

        public ICommand DeleteCommad { get; set; }
    }
}
