using CommunityToolkit.Mvvm.ComponentModel;
using CalreTix.Core.Models.Bindable;

namespace CalreTix.Core.BlockModels
{
    /// <summary>
    /// One language level button of the add-language popup; the selected one is highlighted.
    /// </summary>
    public partial class SelectLanguageLevel : BindableBaseModel
    {
        /// <summary>
        /// The level's master data item.
        /// </summary>
        public object Data { get; set; }

        public string Selectlevel { get; set; }

        [ObservableProperty] private bool isSelected;

        [ObservableProperty] private Color selectedBackgroundColor;

        [ObservableProperty] private Color selectedTextColor;
    }
}
