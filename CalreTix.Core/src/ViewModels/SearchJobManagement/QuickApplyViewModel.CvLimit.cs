/*
 * Lets the user attach another CV in quick apply only while below the configured count; otherwise
 * it clears the CV picker's text and shows a single-button limit-exceeded popup, after two short
 * delays.
 */
#region References

using System.Runtime.CompilerServices;
using CommunityToolkit.Maui.Core.Extensions;
using Manpower.Biometric;
using static CalreTix.BusinessLogic.Constants;
using CalreTix.BusinessLogic.Models;
using CalreTix.BusinessLogic.Models.SearchJob;
using CalreTix.Core.BlockModels;
using CalreTix.Core.Enums;
using CalreTix.Core.Helpers;
using CalreTix.Core.Models;
using CalreTix.Core.Models.Parameters;
using CalreTix.Core.ViewModels.Base;
using Microsoft.AspNetCore.SignalR.Client;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Layouts;
using Microsoft.Maui.Storage;
using Newtonsoft.Json;
using Plugin.StoreReview;
using AbsoluteLayout = Microsoft.Maui.Controls.AbsoluteLayout;
using GridLength = Microsoft.Maui.GridLength;
using WebView = Microsoft.Maui.Controls.WebView;

#endregion

namespace CalreTix.Core.ViewModels.SearchJobManagement;

public partial class QuickApplyViewModel : BaseViewModel<Tuple<JobDetailsModel, List<QuestionAnswer>, string>, bool>
{
    private async void ValidateForm()
    {
        // Guard: Limit attached CVs to the configured maximum
        if (CvSourceList?.Count - 1 < int.Parse(AppConfigService.AppConfigModel.CvCount ?? "0"))
        {
            // With CvCount "3", a list of 3 entries gives 2 < 3, so attaching proceeds; with 4
            // entries, 3 < 3 is false and the limit path runs. A null list makes the lifted
            // comparison false, so it also ends there. A missing CvCount counts as 0.
            AttachResumeCommand.Execute(null);
            return;
        }

        await Task.Delay(200);

        CVPickerBlockVm.TextboxControlBlockVm.ClearTextIconTappedCommand.Execute(null);

        var message = LocalizationService.GetLocalizedString("LimitExceededMessage");
        var dialogViewParameterModel = new DialogViewParameterModel(
            null,
            TypeButton.OkayMessage,
            LocalizationService.GetLocalizedString("LimitExceeded"),
            message,
            "");

        await Task.Delay(400);

        // The returned button is cast and discarded; nothing here depends on the user's choice.
        _ = (ReturnButton)await NavigationService.ShowPopupAsync<DialogViewModel>(vm => vm.Prepare(dialogViewParameterModel),
            new PopupClear { ReturnData = ReturnButton.Ok });
    }
}
