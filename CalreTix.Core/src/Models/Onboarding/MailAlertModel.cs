/*
 * A selectable mail alert option with an id and a type.
 */
using CalreTix.Core.Models.Bindable;

namespace CalreTix.Core.Models.Onboarding
{
    public class MailAlertModel : BindableBaseModel
    {
        private bool _isSelected;

        public int Id { get; set; }

        public string Type { get; set; }

        public bool IsSelected
        {
            get => _isSelected;
            set
            {
                SetProperty(ref _isSelected, value);
                // SetProperty already notifies on change, so this raises a second notification,
                // even when the value was unchanged.
                RaisePropertyChanged(nameof(IsSelected));
            }
        }
    }
}
