/*
 * Presents one background process record: it maps the record's status to localized text and shows
 * a bottom button only for failed processes. It also picks that button's label and its navigation
 * target from the process method name. The localization and navigation services come in through
 * the constructor. Every derived property reads BackgroundProcessDetail, so it must be set before
 * anything binds to them. The navigation command is built once and reused.
 */
using static CalreTix.BusinessLogic.Constants;
using CalreTix.Core.Models.Parameters;
using CalreTix.Core.Services.Interfaces;
using CalreTix.Core.ViewModels.Expenses;
using CalreTix.Core.ViewModels.Timesheets;
using Microsoft.Maui.Controls;

namespace CalreTix.Core.Models.Bindable
{
    public class BindableBackgroundProcessDetails : BindableBaseModel
    {
        #region Private Fields
        private readonly ILocalizationService _localizationService;
        private readonly INavigationService _navigationService;
        private BackgroundProcessDetails _backgroundProcessDetail;

        private Command? _navigateToPage;
        #endregion

        #region Constructor
        public BindableBackgroundProcessDetails(ILocalizationService localizationService, INavigationService navigationService)
        {
            _localizationService = localizationService;
            _navigationService = navigationService;
        }
        #endregion

        #region Bindable Properties
        public BackgroundProcessDetails BackgroundProcessDetail
        {
            get { return _backgroundProcessDetail; }
            set
            {
                SetProperty(ref _backgroundProcessDetail, value);
                // SetProperty already notifies when the value changes; this call raises a second
                // notification for the same property, even when the value was unchanged.
                RaisePropertyChanged(nameof(BackgroundProcessDetail));
            }
        }

        public string StatusText
        {
            get
            {
                string StatusText;

                // Matching is exact and case-sensitive: "Pending" shows the InProgress string, and
                // any status outside the three cases yields an empty string.
                switch (BackgroundProcessDetail.Status)
                {
                    case "Pending":
                        StatusText = _localizationService.GetLocalizedString("InProgress");
                        break;

                    case "Completed":
                        StatusText = _localizationService.GetLocalizedString("Completed");
                        break;

                    case "Failed":
                        StatusText = _localizationService.GetLocalizedString("FailedText");
                        break;

                    default:
                        StatusText = string.Empty;
                        break;
                }

                return StatusText;
            }
        }

        public bool ShowBottomButton => BackgroundProcessDetail.Status == "Failed";

        public string ButtonText
        {
            get
            {
                // The two copy-timesheet method names get the timesheet label; every other name,
                // including processsavedeclaration, gets the expense label.
                if (BackgroundProcessDetail.MethodName == "processcopydaytimesheet" || BackgroundProcessDetail.MethodName == "processcopyweektimesheet")
                {
                    return _localizationService.GetLocalizedString("GotoTimesheet");
                }
                else
                {
                    return _localizationService.GetLocalizedString("GotoExpense");
                }
            }
        }

        public Command NavigateToPage
        {
            get
            {
                // The ?? with assignment creates the Command on first read and returns that same
                // instance afterwards, so bindings always hold one command.
                return _navigateToPage ?? (_navigateToPage = new Command(async () =>
                {
                    if (BackgroundProcessDetail.MethodName == "processcopydaytimesheet" || BackgroundProcessDetail.MethodName == "processcopyweektimesheet")
                    {
                        await _navigationService.Navigate<TimesheetsViewModel>();
                    }
                    else if (BackgroundProcessDetail.MethodName == "processsavedeclaration")
                    {
                        await _navigationService.Navigate<ExpensesHomeViewModel>();
                    }
                }));
            }
        }
        #endregion

    }
}
