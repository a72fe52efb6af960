/*
 * Holds the state of an expense filter screen: sections, each with a template type and a list of
 * items that can be ticked and may carry a start and end date. Only the selection flags raise a
 * property change through BaseModel; the other properties raise no notification when they are set.
 */
namespace CalreTix.BusinessLogic.Models.Expenses
{
    public class ExpenseFilterModel: BaseModel
    {
        private bool _isSectionSelected;
        private bool _isSelectionChanged;

        public MivarexDataTemplate TemplateType { get; set; }
        public string FilterSectionName { get; set; }

        public bool IsSectionSelected
        {
            get => _isSectionSelected;
            // Raises the notification on every set, even when the new value equals the old one.
            set
            {
                _isSectionSelected = value;

                OnPropertyChanged(nameof(IsSectionSelected));
            }
        }

        public List<ExpenseFilterItemModel> FilterItems { get; set; }

        public bool IsSelectionChanged
        {
            get => _isSelectionChanged;
            set
            {
                _isSelectionChanged = value;

                OnPropertyChanged(nameof(IsSelectionChanged));
            }
        }
    }

    public class ExpenseFilterItemModel: BaseModel
    {
        private bool _isFilterItemSelected;

        public string FilterItemName { get; set; }

        public string FilterItemvalue { get; set; }

        public string FilterGroup { get; set; }

        public bool IsFilterItemSelected
        {
            get => _isFilterItemSelected;
            set
            {
                _isFilterItemSelected = value;

                OnPropertyChanged(nameof(IsFilterItemSelected));
            }
        }

        public DateTime? StartDate { get; set; }

        public DateTime? EndDate { get; set; }
    }
}
