/*
 * Selectable list entry that pairs a payload object with display text and two ids; only
 * IsSelected's setter raises a property-changed notification.
 */
using CalreTix.Core.Models.Bindable;

namespace CalreTix.Core.BlockModels
{
    public class ItemModel : BindableBaseModel
    {
        private bool _isSelected;

        public object Data { get; set; }
        public string DisplayText { get; set; }
        public string DuplicateId { get; set; }
        public string Id { get; set; }
        public bool IsSelected
        {
            get
            {
                return _isSelected;
            }

            set
            {
                SetProperty(ref _isSelected, value);
                RaisePropertyChanged(nameof(IsSelected));
            }
        }
    }

}
