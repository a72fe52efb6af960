/*
 * Groups one contract category's items with a message for when it is empty and a selection flag
 * for its section.
 */
using CalreTix.BusinessLogic.Models.Timesheets.ContractsOverview;

namespace CalreTix.Core.Models.Bindable
{
    public class ContractsBindableModel : BindableBaseModel
    {
        private string _categoryType;
        private string _noContractsMessage;
        private bool _isSectionSelected;

        public string CategoryType
        {
            get { return _categoryType; }
            set { SetProperty(ref _categoryType, value); }

        }

        public string NoContractsMessage
        {
            get { return _noContractsMessage; }
            set { SetProperty(ref _noContractsMessage, value); }
        }

        public List<ContractItemBindableModel> ContractsDetailsList { get; set; }

        /// <summary>
        /// False when the list is null as well as when it is empty, since the null-conditional
        /// comparison is then false; replacing the list raises no notification.
        /// </summary>
        public bool HasContracts => ContractsDetailsList?.Count > 0;

        public bool IsSectionSelected
        {
            get => _isSectionSelected;
            set => SetProperty(ref _isSectionSelected, value);
        }
    }
}
