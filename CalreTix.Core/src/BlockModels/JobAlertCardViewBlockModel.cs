/*
 * Defines a bindable card block with three label texts and an observable list of items, each
 * carrying its own three label strings.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CalreTix.BusinessLogic.Services.Interfaces;
using CalreTix.Core.Services.Interfaces;
using System.Collections.ObjectModel;

namespace CalreTix.Core.BlockModels
{
    public partial class JobAlertCardViewBlockModel : BaseBlockModel
    {
        #region Constructors

        public JobAlertCardViewBlockModel(ILocalizationService localizationService, ILogger logger) : base(localizationService, logger)
        {
        }

        #endregion

        #region Observable Properties

        /// <summary>
        /// Assigning a new collection raises a DataSource change notification, while adding or
        /// removing items raises collection-change events instead.
        /// </summary>
        [ObservableProperty]
        private ObservableCollection<JobAlertCardviewListItemModel> dataSource;

        [ObservableProperty]
		private string label1Text;

        [ObservableProperty]
        private string label2Text;

        [ObservableProperty]
        private string label3Text;

        #endregion
    }

    /// <summary>
    /// Auto-properties only, so changing a label after binding raises no change notification.
    /// </summary>
    public class JobAlertCardviewListItemModel
    {
        #region Public Properties

        public string Label1Text { get; set; }

        public string Label2Text { get; set; }

        public string Label3Text { get; set; }

        #endregion
    }
}
