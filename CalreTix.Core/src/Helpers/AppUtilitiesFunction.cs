using System.Collections.ObjectModel;
using CalreTix.BusinessLogic;
using CalreTix.BusinessLogic.Services.Interfaces;
using CalreTix.Core.BlockModels;
using CalreTix.Core.Services;
using CalreTix.Core.Services.Interfaces;
using CalreTix.Core.ViewModels;

namespace CalreTix.Core;

/// <summary>
/// Helpers the screens share.
/// </summary>
public static class AppUtilitiesFunction
{
    /// <summary>
    /// Shows the list picker with the given items; the message is the picker's text.
    /// </summary>
    public static async Task PickListPopupShow(IBackgroundThreadService threadService, ILocalizationService localizationService, ObservableCollection<ItemModel> items, string message)
    {
        var parameter = new MultipleSelectionParamModel { DataSource = items, PlaceholderText = message };
        await MauiServiceProvider.GetService<INavigationService>().ShowPopupAsync<ListPickerPopupViewModel>(viewModel => viewModel.Prepare(parameter), new PopupClear());
    }

    /// <summary>
    /// Logs an error of a screen with the module and the step it happened in.
    /// </summary>
    public static Task InAppErrorLogging(ILogger logger, IAppRatingService appRatingService, string moduleName, string step, Exception exception)
    {
        logger.LogException(exception, $"{moduleName}: {step}");
        return Task.CompletedTask;
    }
}
