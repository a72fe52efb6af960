/*
 * Holds one filter group for binding: its name, display text, categories and filter type, together
 * with selection flags and the selected values text.
 */
namespace CalreTix.Core.Models.Bindable
{
    using CalreTix.BusinessLogic.Models.SearchJob;
    using System.Collections.Generic;

    public class FilterGroupBindableModel : BindableBaseModel
    {
        private string _filterName;
        private string _filterNameDisplayText;
        private List<Category> _categories;
        private int _filterType;
        private string _seletedValues;
        private bool _isSectionSelected;
        private bool _isSectionSelectedValues;

        public string FilterName
        {
            get => _filterName;
            set
            {
                // FilterName, FilterNameDisplayText, Categories and FilterType each follow
                // SetProperty with RaiseAllPropertiesChanged, while the selection properties below
                // raise only their own change.
                SetProperty(ref _filterName, value);
                RaiseAllPropertiesChanged();
            }
        }

        public string FilterNameDisplayText
        {
            get => _filterNameDisplayText;
            set
            {
                SetProperty(ref _filterNameDisplayText, value);
                RaiseAllPropertiesChanged();
            }
        }

        public List<Category> Categories
        {
            get => _categories;
            set
            {
                // Only replacing the list notifies; adding to or removing from the existing
                // List<Category> raises nothing, because List has no change events.
                SetProperty(ref _categories, value);
                RaiseAllPropertiesChanged();
            }
        }

        public int FilterType
        {
            get => _filterType;
            set
            {
                SetProperty(ref _filterType, value);
                RaiseAllPropertiesChanged();
            }
        }
        public string SelectedValues
        {
            get => _seletedValues;
            set => SetProperty(ref _seletedValues, value);
        }

        public bool IsSectionSelected
        {
            get => _isSectionSelected;
            set => SetProperty(ref _isSectionSelected, value);
        }


        public bool IsSectionSelectedValues
        {
            get => _isSectionSelectedValues;
            set => SetProperty(ref _isSectionSelectedValues, value);
        }

        /// <summary>
        /// These three flags are plain auto-properties, so changing them raises no change
        /// notification of their own; bindings see a new value only when some other notification
        /// covering them is raised.
        /// </summary>
        public bool Enableresetbutton { get; set; }

        public bool IsFilterSelected { get; set; }

        public bool IsDisableAtWork { get; set; }
    }
}
