/*
 * Bundles what a multiple-selection control needs: the items to pick from, placeholder text, a
 * count limit, two commands and the current selection.
 */
using CalreTix.Core.BlockModels;
using CalreTix.Core.ViewModels;
using System.Collections.ObjectModel;
using System.Windows.Input;

namespace CalreTix.Core
{
    public class MultipleSelectionParamModel
    {
        public ObservableCollection<ItemModel> DataSource { get; set; }
        public string PlaceholderText { get; set; }
        /// <summary>
        /// Nullable, so a caller can leave the limit unset.
        /// </summary>
        public int? SkillMaxCount { get; set; }
        public ICommand CallBackCommand { get; set; }
        public ICommand ClearCallBackCommand { get; set; }
        public object SelectedItem { get; set; }
    }

}
