/*
 * Drives a multi-step onboarding form shown as a modal page. BaseWindowItemSource holds one
 * OnboardingStepBindableModel per step, and the 1-based CurrentIndex picks the step whose header,
 * button label, back-button visibility and progress value the view binds to. The next-button
 * command chooses what to do from the current label. Next validates and advances. Continue and
 * Submit validate, lead the user through confirmation popups and may submit through
 * SubmitOnboardingForm before closing the modal page with an OnboardingFormReturnParameterModel.
 * The back and close commands step back or leave the flow, and each command guards against
 * re-entry with its own clicked flag, which has to be reset on each exit path for the button to
 * work again.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using static CalreTix.BusinessLogic.Constants;
using CalreTix.BusinessLogic.Exceptions;
using CalreTix.BusinessLogic.Models.Onboarding;
using CalreTix.BusinessLogic.Models.Timesheets.TimesheetDay;
using CalreTix.BusinessLogic.Services.Interfaces;
using CalreTix.Core.BlockModels;
using CalreTix.Core.Enums;
using CalreTix.Core.Models.Bindable;
using CalreTix.Core.Models.Parameters;
using CalreTix.Core.Services.Interfaces;
using CalreTix.Core.ViewModels.Base;
using CalreTix.Core.ViewModels.Onboarding.Handler.LoadHandler;
using CalreTix.Core.ViewModels.Onboarding.Handler.SaveHandler;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Devices;
using Microsoft.Maui.Storage;
using System.Collections.ObjectModel;
using System.Net;
using System.Windows.Input;

namespace CalreTix.Core.ViewModels.Onboarding
{
    public partial class OnboardingStepViewModel : BaseViewModel<OnboardingStepsParamenterModel, OnboardingFormReturnParameterModel>
    {
        public delegate void StepviewChange();

        /// <summary>
        /// Raised by the next and back commands right after CurrentIndex changes, so a subscribed
        /// view can move to the newly selected step.
        /// </summary>
        public event StepviewChange StepViewChanged;

        readonly IOnboardingService _onboardingService;
        readonly IEssentialsService _essentialsService;
        readonly IFileService _fileService;

        readonly ILoadHandlerService _loadHandlerService;

        readonly ISecureStorage _secureStorageService;
        readonly IAlertService _alertService;
        readonly IUserProfileService _userProfileService;
        readonly IColors _colors;

        /// <summary>
        /// The source generator turns this field into the EditButtonBlockModelVm property. The
        /// ButtonText setter copies its text into this model whenever one is present.
        /// </summary>
        [ObservableProperty]
        MivarexButtonControlBlockModel editButtonBlockModelVm;

        private string UserEmail { get; set; }
        public string UserCountry { get; set; }

        /// <summary>
        /// Steps in display order. A CurrentIndex of n maps to element n - 1, so the collection
        /// must be filled before CurrentIndex is assigned.
        /// </summary>
        public ObservableCollection<OnboardingStepBindableModel> BaseWindowItemSource
        {
            get { return _baseWindowItemSource; }
            set { SetProperty(ref _baseWindowItemSource, value); }
        }

        public List<OnboardingStepBindableModel> PopupWindowItemSource { get; set; }

        public ObservableCollection<OnboardingStepBindableModel> Itemsource;

        SaveHandler _saveHandler;

        [ObservableProperty]
        ButtonType buttonType;
        int _currentposition;

        Command<BaseBlockModel> _previewDocumentCommand;
        Command<BaseBlockModel> _previewRectificationDocumentCommand;

        /// <summary>
        /// A plain property with no change notification, unlike most of the others, so a binding to
        /// it will not see updates.
        /// </summary>
        public int Currentposition
        {
            get { return _currentposition; }
            set { _currentposition = value; }
        }

        string _stepHeaderText;
        public string StepHeaderText
        {
            get => _stepHeaderText;
            set => SetProperty(ref _stepHeaderText, value);
        }

        string _stepHeaderProgress;
        public string StepHeaderProgress
        {
            get => _stepHeaderProgress;
            set => SetProperty(ref _stepHeaderProgress, value);
        }

        string _nextButtonText;
        public string NextButtonText
        {
            get => _nextButtonText;
            set => SetProperty(ref _nextButtonText, value);
        }

        string _buttonText;
        public string ButtonText
        {
            get => _buttonText;
            set
            {
                SetProperty(ref _buttonText, value);

                // Keeps the edit button's own Text in step with ButtonText. Nothing is copied
                // while EditButtonBlockModelVm is still null.
                if (EditButtonBlockModelVm != null)
                {
                    EditButtonBlockModelVm.Text = _buttonText;
                }
            }
        }
        bool _isBackButtonVisible;
        public bool IsBackButtonVisible
        {
            get => _isBackButtonVisible;
            set => SetProperty(ref _isBackButtonVisible, value);
        }

        int _totalCount;
        public int TotalCount
        {
            get => _totalCount;
            set => SetProperty(ref _totalCount, value);
        }

        float _progressStatus;
        public float ProgressStatus
        {
            get => _progressStatus;
            set => SetProperty(ref _progressStatus, value);
        }

        bool _isTopPresent;
        public bool IsTopPresent
        {
            get => _isTopPresent;
            set => SetProperty(ref _isTopPresent, value);
        }

        bool _isBottomPresent;
        public bool IsBottomPresent
        {
            get => _isBottomPresent;
            set => SetProperty(ref _isBottomPresent, value);
        }

        [ObservableProperty]
        bool isAcknowledgementBoxVisible;

        bool _isBottomButton;
        public bool IsBottomButton
        {
            get { return _isBottomButton; }
            set { SetProperty(ref _isBottomButton, value); }
        }

        bool _isImageButton;
        public bool IsImageButton
        {
            get { return _isImageButton; }
            set { SetProperty(ref _isImageButton, value); }
        }

        string _imageButtonIcon;
        public string ImageButtonIcon
        {
            get { return _imageButtonIcon; }
            set { SetProperty(ref _imageButtonIcon, value); }
        }

        bool _isPrimaryButton;
        public bool IsPrimaryButton
        {
            get { return _isPrimaryButton; }
            set { SetProperty(ref _isPrimaryButton, value); }
        }

        /// <summary>
        /// The document-delete command sets this false and then true around clearing an upload, so
        /// listeners always get a change notification.
        /// </summary>
        bool _isPopupDataUpdatedToModel;
        public bool IsPopupDataUpdatedToModel
        {
            get { return _isPopupDataUpdatedToModel; }
            set { SetProperty(ref _isPopupDataUpdatedToModel, value); }
        }

        bool _isReloadForNl;
        public bool IsReloadForNl
        {
            get { return _isReloadForNl; }
            set { SetProperty(ref _isReloadForNl, value); }
        }

        bool _isProfileDataUpdatedToModel;
        public bool IsProfileDataUpdatedToModel
        {
            get { return _isProfileDataUpdatedToModel; }
            set { SetProperty(ref _isProfileDataUpdatedToModel, value); }
        }

        bool _isReloadNextTab;
        public bool IsReloadNextTab
        {
            get { return _isReloadNextTab; }
            set { SetProperty(ref _isReloadNextTab, value); }
        }

        /// <summary>
        /// Only the Next path advances this; Back leaves it unchanged. It is handed back as the
        /// first value of every OnboardingFormReturnParameterModel built here.
        /// </summary>
        int _pageIndex;
        public int PageIndex
        {
            get { return _pageIndex; }
            set
            {
                SetProperty(ref _pageIndex, value);
            }
        }

        bool _isUploadButtonClicked;
        public bool IsUploadButtonClicked
        {
            get { return _isUploadButtonClicked; }
            set { SetProperty(ref _isUploadButtonClicked, value); }
        }

        /// <summary>
        /// Re-entry guards. Each command sets its flag on entry and ignores taps while the flag is
        /// set. The commands are rebuilt on every property read, so these fields, not the Command
        /// objects, carry that state.
        /// </summary>
        bool _isBackArrowClicked;
        public bool IsBackArrowClicked
        {
            get { return _isBackArrowClicked; }
            set { SetProperty(ref _isBackArrowClicked, value); }
        }

        bool _isBackButtonClicked;

        public bool IsBackButtonClicked
        {
            get { return _isBackButtonClicked; }
            set { SetProperty(ref _isBackButtonClicked, value); }
        }

        bool _isNextButtonClicked;

        public bool IsNextButtonClicked
        {
            get { return _isNextButtonClicked; }
            set { SetProperty(ref _isNextButtonClicked, value); }
        }

        bool _isContinueButtonClicked;

        public bool IsContinueButtonClicked
        {
            get { return _isContinueButtonClicked; }
            set { SetProperty(ref _isContinueButtonClicked, value); }
        }

        bool _isSubmitButtonClicked;

        public bool IsSubmitButtonClicked
        {
            get { return _isSubmitButtonClicked; }
            set { SetProperty(ref _isSubmitButtonClicked, value); }
        }

        int _currentIndex;

        public int CurrentIndex
        {
            get => _currentIndex;
            // This setter is the single place that refreshes the step-dependent UI. The value must
            // lie between 1 and BaseWindowItemSource.Count, or the indexer below throws.
            set
            {
                SetProperty(ref _currentIndex, value);
                // Fills the localized OnboardingStepHeader template's first two placeholders with
                // CurrentIndex and TotalCount.
                StepHeaderProgress = string.Format(LocalizationService.GetLocalizedString("OnboardingStepHeader"), CurrentIndex, TotalCount);
                StepHeaderText = BaseWindowItemSource[_currentIndex - 1].Header;

                // A step flagged Continue wins over the last-step check, so a final step with
                // Continue set shows Continue rather than Submit. NextButtonClickedCommand later
                // compares against the label chosen here to pick its branch.
                if (BaseWindowItemSource[_currentIndex - 1].Continue)
                {
                    NextButtonText = LocalizationService.GetLocalizedString("Continue");
                    NextButtonImageSource = string.Empty;
                }
                else if (_currentIndex == TotalCount)
                {
                    NextButtonText = LocalizationService.GetLocalizedString("Submit");
                    NextButtonImageSource = string.Empty;
                }
                else
                {
                    NextButtonText = LocalizationService.GetLocalizedString("Next");
                    // Only the Next label carries the forward-arrow image; the Continue and Submit
                    // labels clear it.
                    NextButtonImageSource = "forward_arrow_white";
                }
                // The back button is hidden on the first step and shown on every later one.
                if (_currentIndex == 1)
                {
                    IsBackButtonVisible = false;
                }
                else
                {
                    IsBackButtonVisible = true;
                }
                // Both branches give CurrentIndex / TotalCount as a fraction of 1. For step 3 of
                // 4, Android computes 1/4 = 0.25 and then 3 * 0.25 = 0.75. Other platforms compute
                // 3.0 / 4 = 0.75 in double and narrow it to float.
                if (DeviceInfo.Platform == DevicePlatform.Android)
                {
                    int total = 1;
                    float eachStep = (float)total / TotalCount;
                    ProgressStatus = (CurrentIndex) * eachStep;
                }
                else
                {
                    ProgressStatus = (float)((1d * CurrentIndex) / TotalCount);
                }
            }
        }

        int PoupWindowId
        {
            get; set;
        }

        LoadHandler LoadHander
        {
            get;
            set;
        }
        SaveHandler SaveHandler
        {
            get;
            set;
        }
        private string _nextButtonImageSource;

        public string NextButtonImageSource
        {
            get => _nextButtonImageSource;
            set => SetProperty(ref _nextButtonImageSource, value);
        }

        /// <summary>
        /// A new Command is built on each read. The branch is picked by matching NextButtonText
        /// against the localized Next, Continue and Submit strings, so these must be the same
        /// strings the CurrentIndex setter assigned.
        /// </summary>
        public ICommand NextButtonClickedCommand => new Command(async () =>
        {
            if (NextButtonText == LocalizationService.GetLocalizedString("Next"))
            {
                if (!IsNextButtonClicked)
                {
                    // IsBusy is set through the dispatcher, so the busy indicator changes on the
                    // UI thread.
                    Application.Current.Dispatcher.Dispatch(() =>
                    {
                        IsBusy = true;
                    });
                    IsNextButtonClicked = true;
                    // Validation uses the zero-based step index, and the step advances only when
                    // ValidateFields returns false.
                    if (!await ValidateFields(CurrentIndex - 1))
                    {
                        // PageIndex and CurrentIndex move together. The CurrentIndex setter
                        // refreshes the header, label and progress before StepViewChanged tells
                        // the view to move.
                        PageIndex++;
                        CurrentIndex++;
                        StepViewChanged?.Invoke();
                        // The guard stays set during this one-second pause, so taps that arrive
                        // while the step transition runs are ignored.
                        await Task.Delay(1000);
                        IsNextButtonClicked = false;
                    }
                    else
                    {
                        IsNextButtonClicked = false;
                    }
                    Application.Current.Dispatcher.Dispatch(() =>
                    {
                        IsBusy = false;
                    });
                }
            }
            else if (NextButtonText == LocalizationService.GetLocalizedString("Continue"))
            {
                if (!IsContinueButtonClicked)
                {
                    IsContinueButtonClicked = true;
                    if (!(await ValidateFields(CurrentIndex - 1)))
                    {
                        // First gate: the DefaultPopupViewModel must come back with
                        // ReturnButton.AcceptAndSubmit. A null result or any other button resets
                        // the guard and busy state and leaves the user on the current step.
                        var parameter = new DefaultPopupParameterModel(null, null, false, true, true, LocalizationService.GetLocalizedString("ConfirmText"), false, String.Empty, 0, 0, 0, UserEmail, false, "AcceptAndSubmit", null, true, true);
                        DialogReturnParameterModel popUpWindowNavigationParameter = (DialogReturnParameterModel)await NavigationService.ShowPopupAsync<DefaultPopupViewModel>((viewModel) =>
                        {
                            viewModel.Prepare(parameter);
                        }, new PopupClear() { ReturnData = new DialogReturnParameterModel(null, null, string.Empty , 0, 0, ReturnButton.Ok) });
                        if (popUpWindowNavigationParameter == null || popUpWindowNavigationParameter.ReturnButton != ReturnButton.AcceptAndSubmit)
                        {
                            IsContinueButtonClicked = false;
                            IsBusy = false;
                            return;
                        }
                        // A one-second pause between the first popup closing and the confirmation
                        // dialog opening.
                        await Task.Delay(1000);
                        DialogViewParameterModel dialogViewParameterModel = new DialogViewParameterModel(null, TypeButton.TwoButton, string.Empty, LocalizationService.GetLocalizedString("OnboardingSubmitConfirmation"), "");
                        var confirmModelPage = (ReturnButton)await NavigationService.ShowPopupAsync<DialogViewModel>((viewModel) =>
                        {
                            viewModel.Prepare(dialogViewParameterModel);
                        }, new PopupClear { ReturnData = ReturnButton.Cancel });
                        // Confirm submits the form now, Ok closes the page without submitting, and
                        // any other reply only re-enables the button.
                        if (confirmModelPage == ReturnButton.Confirm)
                        {

                            try
                            {
                                // A false result from the submission shows the generic error alert
                                // and keeps the page open with the guard released.
                                if (!(await SubmitOnboardingForm(true)))
                                {
                                    IsContinueButtonClicked = false;
                                    await ShowAlert(LocalizationService.GetLocalizedString("Error"), LocalizationService.GetLocalizedString("AlertErrorDescription"));
                                    return;
                                }
                                Analytics.LogAnalytics("onboarding_complete");
                                // The success dialog gets the current step model and the Submit
                                // button layout. Only an Ok reply closes the page, and it passes
                                // false for all three return flags.
                                DialogViewParameterModel dialogViewParameter = new DialogViewParameterModel(BaseWindowItemSource[CurrentIndex - 1], TypeButton.Submit, LocalizationService.GetLocalizedString("Success"), LocalizationService.GetLocalizedString("OnboardingSubmissionMessage"), "");
                                var confirmPopUpPage = (ReturnButton)await NavigationService.ShowPopupAsync<DialogViewModel>((viewModel) =>
                                {
                                    viewModel.Prepare(dialogViewParameter);
                                }, new PopupClear { ReturnData = ReturnButton.Cancel });

                                Analytics.LogAnalytics("onboarding_submitted");
                                if (confirmPopUpPage == ReturnButton.Ok)
                                {
                                    var onboardingStepModel = new OnboardingFormReturnParameterModel(PageIndex, false, false, false);
                                    await NavigationService.CloseModelPage(this, onboardingStepModel);
                                    IsContinueButtonClicked = false;
                                    return;
                                }
                                else
                                {
                                    IsContinueButtonClicked = false;
                                }
                            }
                            catch (CustomHttpRequestException ex)
                            {
                                IsContinueButtonClicked = false;
                                // A CustomHttpRequestException with TypeCode3002 and HTTP 400 is
                                // logged and closes the page with the third return flag set. Other
                                // HTTP errors show the exception message and keep the page open.
                                if (ex.TypeCode == BusinessLogic.Constants.TypeCode3002 && ex.HttpCode == HttpStatusCode.BadRequest)
                                {
                                    Analytics.LogException("onboarding_failed", ex);
                                    await Task.Delay(1000);
                                    var onboardingStepModel = new OnboardingFormReturnParameterModel(PageIndex, false, true, false);
                                    await NavigationService.CloseModelPage(this, onboardingStepModel);
                                }
                                else
                                {
                                    await ShowAlert(LocalizationService.GetLocalizedString("Error"), ex.Message);
                                }
                            }
                            catch (Exception exception)
                            {
                                // Any other exception shows the generic localized error text
                                // rather than the exception message.
                                IsContinueButtonClicked = false;
                                await ShowAlert(LocalizationService.GetLocalizedString("Error"), LocalizationService.GetLocalizedString("AlertErrorDescription"));
                            }
                        }
                        else if (confirmModelPage == ReturnButton.Ok)
                        {
                            await Task.Delay(1000);
                            // Ok on the confirmation closes without submitting and passes true as
                            // the fourth return flag.
                            var onboardingStepModel = new OnboardingFormReturnParameterModel(PageIndex, false, false, true);
                            await NavigationService.CloseModelPage(this, onboardingStepModel);
                            IsContinueButtonClicked = false;
                        }
                        else
                        {
                            IsContinueButtonClicked = false;
                        }
                    }
                    else
                    {
                        IsContinueButtonClicked = false;
                    }
                }

            }
            else if (NextButtonText == LocalizationService.GetLocalizedString("Submit"))
            {
                if (!IsSubmitButtonClicked)
                {
                    // This is the path for the final step. It uses the same validation, then a
                    // single confirmation dialog in place of the two-stage Continue flow.
                    IsSubmitButtonClicked = true;
                    if (!(await ValidateFields(CurrentIndex - 1)))
                    {
                        DialogViewParameterModel dialogViewParameterModelConfirm = new DialogViewParameterModel(null, TypeButton.TwoButtonCloseRight, string.Empty, LocalizationService.GetLocalizedString("OnboardingSubmitConfirmation"), "");
                        var confirmModelPage = (ReturnButton)await NavigationService.ShowPopupAsync<DialogViewModel>((viewModel) =>
                        {
                            viewModel.Prepare(dialogViewParameterModelConfirm);
                        }, new PopupClear { ReturnData = ReturnButton.Cancel });
                        if (confirmModelPage == ReturnButton.Ok)
                        {
                            // Ok here closes the page without submitting and sets the second
                            // return flag, the same result CloseCommand returns when the user
                            // picks Exit.
                            var onboardingStepModel = new OnboardingFormReturnParameterModel(PageIndex, true, false, false);
                            await NavigationService.CloseModelPage(this, onboardingStepModel);
                            IsSubmitButtonClicked = false;
                        }
                        else if (confirmModelPage == ReturnButton.Confirm)
                        {
                            try
                            {
                                // Submits with true and stops with the generic alert if the result
                                // is false, just as the Continue path does.
                                if (!(await SubmitOnboardingForm(true)))
                                {
                                    IsSubmitButtonClicked = false;
                                    await ShowAlert(LocalizationService.GetLocalizedString("Error"), LocalizationService.GetLocalizedString("AlertErrorDescription"));
                                    return;
                                }
                                Analytics.LogAnalytics("onboarding_complete");
                                // This success dialog uses the Ok layout and no step model, unlike
                                // the one in the Continue path.
                                DialogViewParameterModel dialogViewParameterModel = new DialogViewParameterModel(null, TypeButton.Ok, LocalizationService.GetLocalizedString("Success"), LocalizationService.GetLocalizedString("OnboardingSubmissionMessage"), "");
                                await Task.Delay(1000);
                                var confirmPopUpPage = (ReturnButton)await NavigationService.ShowPopupAsync<DialogViewModel>((viewModel) =>
                                {
                                    viewModel.Prepare(dialogViewParameterModel);
                                }, new PopupClear { ReturnData = ReturnButton.Cancel });
                                Analytics.LogAnalytics("onboarding_submitted");

                                if (confirmPopUpPage == ReturnButton.Ok)
                                {
                                    await Task.Delay(1000);
                                    var onboardingStepModel = new OnboardingFormReturnParameterModel(PageIndex, false, false, false);
                                    await NavigationService.CloseModelPage(this, onboardingStepModel);
                                    IsSubmitButtonClicked = false;
                                }
                            }
                            catch (Exception ex)
                            {
                                // Every exception is caught here. A CustomHttpRequestException
                                // shows its own message and all others show the generic text. No
                                // status code is checked, so the page stays open on any failure.
                                IsSubmitButtonClicked = false;
                                if (ex is CustomHttpRequestException)
                                {
                                    await ShowAlert(LocalizationService.GetLocalizedString("Error"), ex.Message);
                                }
                                else
                                {
                                    await ShowAlert(LocalizationService.GetLocalizedString("Error"), LocalizationService.GetLocalizedString("AlertErrorDescription"));
                                }
                            }
                        }
                        else
                        {
                            IsSubmitButtonClicked = false;
                        }
                    }
                    else
                    {
                        IsSubmitButtonClicked = false;
                    }
                }
            }
        });

        public ICommand NavigateToSelectedTileCommand => new Command(() =>
        {
            // Advances one step through the CurrentIndex setter only. Unlike Next, it does not
            // validate, change PageIndex or raise StepViewChanged.
            CurrentIndex++;
        });

        public Command CloseCommand => new Command(async () =>
        {
            try
            {
                if (!IsBackArrowClicked)
                {
                    IsBackArrowClicked = true;
                    // With IsBottomPresent false, the page closes at once through
                    // NavigationService.Close and no return model is passed. Otherwise the user
                    // must confirm in the exit dialog.
                    if (!IsBottomPresent)
                    {
                        await NavigationService.Close(this);
                        IsBackArrowClicked = false;
                    }
                    else
                    {
                        var dialogViewParameterModel = new DialogViewParameterModel(null, TypeButton.TwoButtonAndBack, string.Empty, LocalizationService.GetLocalizedString("OnboardingExitConfirmation"), "");
                        ReturnButton confirmModelPage = (ReturnButton)await NavigationService.ShowPopupAsync<DialogViewModel>((viewModel) =>
                        {
                            viewModel.Prepare(dialogViewParameterModel);
                        }, new PopupClear { ReturnData = ReturnButton.Cancel });
                        // Exit closes the page after a 750 ms pause and sets the second return
                        // flag. Any other reply waits one second before releasing the guard, so
                        // repeated taps in that time are ignored.
                        if (confirmModelPage == ReturnButton.Exit)
                        {
                            await Task.Delay(750);
                            var onboardingStepModel = new OnboardingFormReturnParameterModel(PageIndex, true, false, false);
                            await NavigationService.CloseModelPage(this, onboardingStepModel);
                            IsBackArrowClicked = false;
                        }
                        else
                        {
                            await Task.Delay(1000);
                            IsBackArrowClicked = false;
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                // Failures are logged rather than shown, and the guard is reset so the back arrow
                // stays usable.
                IsBackArrowClicked = false;
                Logger.LogException(exception);
            }
        });

        /// <summary>
        /// Forwards isFreshOnboarding to SaveRegisteredInfo and logs entry and the returned bool
        /// around the call. Exceptions are not caught here and reach the callers' catch blocks.
        /// </summary>
        async Task<bool> SubmitOnboardingForm(bool isFreshOnboarding)
        {
            Logger.Log("ENTER");

            bool result = await SaveRegisteredInfo(isFreshOnboarding);

            Logger.Log("EXIT " + result.ToString());

            return result;
        }


        public Command BackButtonClickedCommand => new Command(async () =>
        {
            if (!IsBackButtonClicked)
            {
                Application.Current.Dispatcher.Dispatch(() =>
                {
                    IsBusy = true;
                });
                IsBackButtonClicked = true;
                // Steps back only when not on the first step. The setter updates the label,
                // back-button visibility and progress, and StepViewChanged then lets the view
                // follow.
                if (CurrentIndex > 1)
                {
                    CurrentIndex--;
                    StepViewChanged?.Invoke();
                    // The guard stays set through this 1.5 s pause while the transition runs.
                    await Task.Delay(1500);
                }
                Application.Current.Dispatcher.Dispatch(() =>
                {
                    IsBusy = false;
                });
                IsBackButtonClicked = false;
            }
        });

        public Command<MivarexButtonControlBlockModel> CloseSelectedDocumentCommand =>
    new Command<MivarexButtonControlBlockModel>(async (MivarexButtonControlBlockModel fieldModel) =>
    {
        // A null model is ignored. Otherwise the user is asked to confirm with the file name taken
        // from SelectedFileData.FileName, and the upload is cleared only on ReturnButton.Delete.
        if (fieldModel != null)
        {
            var dialogViewParameterModel = new DialogViewParameterModel(null, TypeButton.DocumentDelete, string.Empty, string.Format(LocalizationService.GetLocalizedString("DocDeleteMessge"), fieldModel.SelectedFileData.FileName), "");
            var result = (ReturnButton)await NavigationService.ShowPopupAsync<DialogViewModel>((viewModel) =>
            {
                viewModel.Prepare(dialogViewParameterModel);
            }, new PopupClear { ReturnData = ReturnButton.Cancel });
            if (result == ReturnButton.Delete)
            {
                // IsPopupDataUpdatedToModel is set false before the reset and true after it.
                // SetProperty raises PropertyChanged only on a change, so this pair makes sure
                // listeners see the final true even if the flag was already true.
                IsPopupDataUpdatedToModel = false;
                fieldModel.IsDocumentUploaded = false;
                // The file data is swapped for an empty AttachmentModel rather than null, and the
                // saved name is cleared to match.
                fieldModel.SelectedFileData = new AttachmentModel();
                fieldModel.SavedDocumentName = string.Empty;
                IsPopupDataUpdatedToModel = true;
                // Any earlier validation error is cleared, and the two flags mark the document as
                // removed through the close button.
                fieldModel.Error = string.Empty;
                fieldModel.IsDocumentCloseClicked = true;
                fieldModel.IsSelectedDocumentRemoved = true;

            }
        }
    });
    }
}
