/*
 * Configures a confirmation popup from a parameter model and closes it with a ReturnButton result.
 * Prepare reads the TypeButton kind and sets the flags, image resource name and localized button
 * labels that the view binds to. It also stores the kind in TypeButton. The three commands close
 * the popup through NavigationService. Only the submit-or-exit command looks at the stored kind to
 * pick its result, so Prepare must run before that command is used.
 */
using static CalreTix.BusinessLogic.Constants;
using CalreTix.Core.Models.Parameters;
using CalreTix.Core.Services.Interfaces;
using CalreTix.Core.ViewModels.Base;
using System.Windows.Input;

namespace CalreTix.Core.ViewModels.Onboarding;

public class OnboardingPopupConfirmViewModel : BaseViewModel<OnboardingPopupConfirmParameterModel, ReturnButton>
{
    public bool ShowSubmitButton { get; set; }
    public string? ButtonName { get; set; }
    public string? CancelButtonName { get; set; }

    public bool ShowExitConfirm { get; set; }
    public bool ShowSubmitConfirm { get; set; }
    public bool IsESignature { get; set; }
    public bool FileExceedVisible { get; set; }

    public string? MessageDetails { get; private set; }
    public string? ImageResource { get; private set; }

    public bool ShowHeaderLabel { get; set; }
    public string? HeaderLabelMessage { get; set; }

    /// <summary>
    /// Set from the parameter in Prepare. SubmitOrExitCommand reads it each time it executes, not
    /// when the command is built.
    /// </summary>
    public TypeButton TypeButton;
    private ICommand _submitOrExitCommand;
    private ICommand _closebtnCommand;
    private ICommand _cancelbtnCommand;
    private readonly IColors _colors;

    /// <summary>
    /// Built once on first access and then cached. ShowSubmitConfirm closes with Submit and
    /// ShowCompressConfirm closes with Compress. Every other kind, such as ShowExitConfirmOption,
    /// ShowESignatureConfirmOption or ShowRetryConfirm, closes with Exit.
    /// </summary>
    public ICommand SubmitOrExitCommand => _submitOrExitCommand ??= new Command(() =>
    {
        if (TypeButton == TypeButton.ShowSubmitConfirm)
        {
            NavigationService.Close(this, ReturnButton.Submit);
        }
        else if (TypeButton == TypeButton.ShowCompressConfirm)
        {
            NavigationService.Close(this, ReturnButton.Compress);
        }
        else
        {
            NavigationService.Close(this, ReturnButton.Exit);
        }
    });
    /// <summary>
    /// Close and cancel both return ReturnButton.Close, so the caller gets the same result from
    /// either button.
    /// </summary>
    public ICommand CloseBtnCommand => _closebtnCommand ??= new Command(() => NavigationService.Close(this, ReturnButton.Close));
    public OnboardingPopupConfirmViewModel(IColors colors, IServiceProvider serviceProvider) : base(colors, serviceProvider)
    {

    }

    public ICommand CancelBtnCommand => _cancelbtnCommand ??= new Command(() => NavigationService.Close(this, ReturnButton.Close));

    /// <summary>
    /// Reloading only reruns the base Initialize.
    /// </summary>
    protected override async Task ReloadAsync()
    {
        await Initialize();
    }

    public override void Prepare(OnboardingPopupConfirmParameterModel parameter)
    {
        TypeButton = parameter.TypeButton;
        // Only these two flags are reset here. ShowSubmitConfirm, CancelButtonName,
        // HeaderLabelMessage and the rest are assigned case by case, so a kind that skips one
        // keeps that property's earlier value, which is the default on a fresh instance.
        ShowExitConfirm = false;
        ShowSubmitButton = false;
        MessageDetails = parameter.MessageDetails;
		switch (parameter.TypeButton)
        {
            case TypeButton.ShowExitConfirmOption:
                ShowExitConfirm = true;
                ShowHeaderLabel = false;
                ImageResource = "error_info";
                FileExceedVisible = false;
                IsESignature = false;
                ButtonName = LocalizationService.GetLocalizedString("Exit");
                CancelButtonName = LocalizationService.GetLocalizedString("Cancel");
                break;
            case TypeButton.ShowSubmitConfirm:
                ShowSubmitConfirm = true;
                ShowHeaderLabel = false;
                ImageResource = "question_mark";
                FileExceedVisible = false;
                IsESignature = false;
                ButtonName = LocalizationService.GetLocalizedString("Yes");
                CancelButtonName = LocalizationService.GetLocalizedString("No");
                break;
            case TypeButton.ShowESignatureConfirmOption:
                ShowSubmitConfirm = false;
                ShowHeaderLabel = false;
                ImageResource = "information_icon";
                FileExceedVisible = false;
                IsESignature = true;
                ButtonName = LocalizationService.GetLocalizedString("Close");
                CancelButtonName = LocalizationService.GetLocalizedString("Cancel");
                break;
            // This kind sets no CancelButtonName and, like the e-signature option, sets
            // IsESignature to true.
            case TypeButton.ShowCloseConfirmOption:
                ShowSubmitConfirm = false;
                ShowHeaderLabel = false;
                ShowExitConfirm = false;
                ImageResource = "error_info";
                FileExceedVisible = false;
                IsESignature = true;
                ButtonName = LocalizationService.GetLocalizedString("Close");
                break;
            // The only kind that turns on FileExceedVisible and the header label, which shows the
            // localized file-size message. It also sets ShowSubmitConfirm, so the confirm layout
            // is reused with a Compress button.
            case TypeButton.ShowCompressConfirm:
                ShowSubmitConfirm = true;
                ShowHeaderLabel = true;
                HeaderLabelMessage = LocalizationService.GetLocalizedString("lblFileSizeExceed");
                ImageResource = "error_info";
                FileExceedVisible = true;
                IsESignature = false;
                ButtonName = LocalizationService.GetLocalizedString("lblCompress");
                CancelButtonName = LocalizationService.GetLocalizedString("Cancel");
                break;
            // These kinds change nothing beyond the common assignments made before the switch.
            case TypeButton.ShowDiscardConfirm:
            case TypeButton.ShowRetryConfirm:
                break;
        }
	}
}
