/*
 * Presents user-facing alerts on Android. ShowToastAlert shows a long toast directly on the
 * current activity. The dialog methods fill an AlertParameterModel and pass it to the navigation
 * service, which opens an AlertPopUpViewModel popup and calls Prepare with that model. ShowAlert
 * and ShowInformationDialog pass no cancel text, while ShowConfirmationDialog passes one.
 */
using Android.App;
using Android.Widget;
using CalreTix.Core.Services.Interfaces;
using CalreTix.Core.ViewModels;

namespace CalreTix.Core.Platforms;

public class AlertService : IAlertService
{
    private Dialog? _currentDialog;
    private readonly INavigationService NavigationService;
    private readonly ILocalizationService LocalizationService;

    public void ShowToastAlert(string message)
    {
        Toast.MakeText(Platform.CurrentActivity, message, ToastLength.Long).Show();
    }

    public async Task ShowAlert(string title, string message)
    {
        // The OK label comes from the localization service under the "Ok" key. The popup's result
        // is awaited but not returned to the caller.
        var model = new AlertParameterModel
        {
            Title = title,
            Message = message,
            OkText = LocalizationService.GetLocalizedString("Ok"),
            CancelText = null,
        };
        await NavigationService.ShowPopupAsync<AlertPopUpViewModel>((viewModel) => viewModel.Prepare(model), new PopupClear() { ReturnData = false });
    }

    public AlertService(INavigationService navigationService, ILocalizationService localizationService)
    {
        NavigationService = navigationService;
        LocalizationService = localizationService;
    }

    public async Task<bool> ShowConfirmationDialog(string message, string title, string buttonText, string cancelbuttonText)
    {
        var model = new AlertParameterModel
        {
            Title = title,
            Message = message,
            OkText = buttonText,
            CancelText = cancelbuttonText,
        };
        // The popup result is unboxed with a direct cast, so a null result or a result that is not
        // a bool throws here instead of yielding false.
        return (bool)await NavigationService.ShowPopupAsync<AlertPopUpViewModel>((viewModel) => viewModel.Prepare(model), new PopupClear() { ReturnData = false });
    }

    public async Task<bool> ShowInformationDialog(string message, string title, string okButtonText)
    {
        var model = new AlertParameterModel
        {
            Title = title,
            Message = message,
            OkText = okButtonText,
            CancelText = null
        };
        return (bool)await NavigationService.ShowPopupAsync<AlertPopUpViewModel>((viewModel) => viewModel.Prepare(model), new PopupClear() { ReturnData = false });
    }


    public void CloseDialog()
    {
        // Any exception from Dismiss is swallowed, and in that case the field keeps referring to
        // the same dialog.
        try
        {
            if (_currentDialog != null)
            {
                _currentDialog.Dismiss();
                _currentDialog = null;
            }
        }
        catch
        {
        }
    }
}
