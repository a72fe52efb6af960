using System.ComponentModel;
using CalreTix.Core.Models.Parameters;
using CalreTix.Core.ViewModels;
using static CalreTix.BusinessLogic.Constants;

namespace CalreTix.Core.Views.Popup;

/// <summary>
/// Answers the ReturnButton that the default popup's callers check, with the values and document
/// the popup collected: Close for its close button, AcceptAndSubmit once the confirmation (no
/// fields) is accepted, which closes it; after a submit, Save on the sign-in popup, OK on the
/// advance payment request, RefreshBase when the popup saved its window itself, else Submit. Any
/// other close answers as BasePopup.
/// </summary>
public class DefaultPopup : BasePopup
{
    protected override void OnBindingContextChanged()
    {
        base.OnBindingContextChanged();
        ViewModel.PropertyChanged += OnAccepted;
    }

    private void OnAccepted(object sender, PropertyChangedEventArgs e)
    {
        if (e.PropertyName == nameof(DefaultPopupViewModel.RetButton) && ViewModel is DefaultPopupViewModel { IsTableViewVisible: false, RetButton: ReturnButton.Submit })
        {
            Close(GetResult());
        }
    }

    protected override object GetResult()
    {
        var popup = (DefaultPopupViewModel)ViewModel;
        ReturnButton? button = popup.IsCloseButtonCommandTapped ? ReturnButton.Close
            : popup is { IsTableViewVisible: false, RetButton: ReturnButton.Submit } ? ReturnButton.AcceptAndSubmit
            : !popup.IsSubmitButtonClicked ? null
            : Has(popup, WindowInterfaceType.SubmitLoginData) ? ReturnButton.Save
            : Has(popup, WindowInterfaceType.RequestAdvancePayment) ? ReturnButton.OK
            : popup.RetButton == ReturnButton.Success ? ReturnButton.RefreshBase
            : ReturnButton.Submit;
        return button is { } pressed
            ? new DialogReturnParameterModel(popup.KeyValuePairs, popup.DocumentData, popup.DependentFieldId, popup.Number, popup.ProcessId, pressed)
            : base.GetResult();
    }

    private static bool Has(DefaultPopupViewModel popup, string interfaceType)
        => popup.PopupStepData?.SetupInterfaceList?.Exists(a => a.Type == interfaceType) == true;
}
