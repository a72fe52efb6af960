/*
 * Turns the way a dialog was closed into the ReturnButton its callers check. GetResult reads the
 * flags the view model set. A login or saved-jobs link wins over any button; otherwise the
 * dialog's type decides what submit and close answer. When neither applies, or the type maps the
 * pressed button to null, the result falls back to BasePopup's ReturData or the opener's
 * PopupClear value.
 */
using CalreTix.Core.ViewModels;
using static CalreTix.BusinessLogic.Constants;

namespace CalreTix.Core.Views.Popup;

/// <summary>
/// Answers the ReturnButton that the dialog's callers check for the button or link that closed it;
/// any other close answers as BasePopup.
/// </summary>
public class DialogPopup : BasePopup
{
    protected override object GetResult()
    {
        var dialog = (DialogViewModel)ViewModel;
        // This is checked first, so a link tap answers ViewAppliedJob even if a submit or close
        // flag is also set.
        if (dialog.IsLoginViewCommandClicked || dialog.IsSavedJobsCommandClicked)
        {
            return ReturnButton.ViewAppliedJob;
        }
        var (primary, secondary) = ButtonResults(dialog._typeButton);
        // Submit is checked before close. For example, a TwoButton dialog closed by its close
        // button answers Cancel, while a submitted OkGoBack dialog gets a null primary and so
        // falls back to the base result.
        return (dialog.IsSubmitClicked ? primary : dialog.IsCloseButtonClicked ? secondary : null) ?? base.GetResult();
    }

    /// <summary>
    /// What the callers of each dialog type check for its primary and secondary button.
    /// </summary>
    private static (ReturnButton? Primary, ReturnButton? Secondary) ButtonResults(TypeButton typeButton) => typeButton switch
    {
        TypeButton.Ok or TypeButton.Submit or TypeButton.Zero => (ReturnButton.Ok, ReturnButton.Ok),
        TypeButton.LongMessage => (ReturnButton.Yes, ReturnButton.Yes),
        TypeButton.OwnText => (ReturnButton.Ownbutton, ReturnButton.OK),
        TypeButton.TwoButton => (ReturnButton.Confirm, ReturnButton.Cancel),
        TypeButton.TwoButtonCloseRight => (ReturnButton.Confirm, ReturnButton.Ok),
        TypeButton.TwoButtonAndBack => (ReturnButton.Exit, ReturnButton.SecondaryButtonClicked),
        TypeButton.OkGoBack => (null, ReturnButton.GoBack),
        TypeButton.OkFooter => (null, ReturnButton.Close),
        TypeButton.CancelAndConfirm or TypeButton.ConfirmCancel or TypeButton.DisplayConfirmationButton => (ReturnButton.Confirm, null),
        TypeButton.CancelAndOk or TypeButton.Double or TypeButton.Delete or TypeButton.OkCancelWarning => (ReturnButton.Ok, null),
        TypeButton.YesNo or TypeButton.YesOrNo or TypeButton.OkCancel or TypeButton.PopupTwoButton => (ReturnButton.Yes, null),
        TypeButton.DeleteCancel or TypeButton.DocumentDelete or TypeButton.DeleteConfirm => (ReturnButton.Delete, null),
        TypeButton.FeedbackSubmitted => (ReturnButton.SecondaryButtonClicked, ReturnButton.Cancel),
        TypeButton.Action => (ReturnButton.Action, null),
        TypeButton.SuccessFail => (ReturnButton.Cancel, null),
        TypeButton.OKAndLater => (ReturnButton.OKAction, ReturnButton.OKAction),
        TypeButton.JobAlertDelete => (ReturnButton.YesDelete, null),
        TypeButton.OK_Cancel => (ReturnButton.OK_Cancel, null),
        TypeButton.TwoOptions => (ReturnButton.No, null),
        _ => (null, null)
    };
}
