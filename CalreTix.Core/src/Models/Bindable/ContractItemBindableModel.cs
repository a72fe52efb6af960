/*
 * Exposes one contract overview record to the UI, passing its text fields through and turning its
 * start and end date strings into dates with DateTimeHelper.
 */
using CalreTix.BusinessLogic.Models.Timesheets.ContractsOverview;
using CalreTix.Core.Helpers;

namespace CalreTix.Core.Models.Bindable
{
    public class ContractItemBindableModel : BindableBaseModel
    {
        #region Private fields
        private ContractOverviewModel _item;
        #endregion

        public ContractOverviewModel Item
        {
            get { return _item; }
            set
            {
                SetProperty(ref _item, value);
                RaiseAllPropertiesChanged();
            }
        }

        /// <summary>
        /// Every property below except Duration reads Item, so Item must be set first; Duration is
        /// set separately and raises no change notification.
        /// </summary>
        public string ContractId => Item.ContractId;
        public string Employer => Item.Employer;
        public string Role => Item.Role;
        public DateTime? StartDate => DateTimeHelper.ConvertStringToDateTime(Item.StartDate);
        public DateTime EndDate => DateTimeHelper.ConvertStringToDateTime(Item.EndDate);
        public string? Duration { get; set; }
        public string ClientAddress => Item.ClientAddress;
        public string ClientContact => Item.ClientContact;

    }
}
