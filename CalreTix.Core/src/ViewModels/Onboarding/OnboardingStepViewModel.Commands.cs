/*
 * Supplies the commands an onboarding step page binds to: closing the step, opening popup windows
 * and mapping their results back into the base window, uploading and previewing documents, and
 * adding child or ancestor entries. Most popup commands follow one path: build or receive a
 * DefaultPopupParameterModel, show DefaultPopupViewModel through NavigationService.ShowPopupAsync
 * with a PopupClear default result, then branch on the returned ReturnButton. Typed entries in a
 * popup step's SetupInterfaceList ("BaseWindowId", "TitleChange", "SaveData") decide which base
 * window is linked, what title is shown and which save request runs. The commands share
 * IsPopupDataUpdatedToModel, ProcessId, OnboardingId, IsBusy, the tap-guard flags and the lazily
 * created save handlers. Document downloads go through the "SpainDownload" handler request and are
 * then shown in an in-app page on iOS or opened by an external app on Android.
 */
#nullable disable
using static CalreTix.BusinessLogic.Constants;
using CalreTix.BusinessLogic.Helpers;
using CalreTix.BusinessLogic.Models.Onboarding;
using CalreTix.BusinessLogic.Models.Timesheets.TimesheetDay;
using CalreTix.BusinessLogic.Services.Interfaces;
using CalreTix.Core.BlockModels;
using CalreTix.Core.Exceptions;
using CalreTix.Core.Models.Bindable;
using CalreTix.Core.Models.Parameters;
using CalreTix.Core.Resources;
using CalreTix.Core.Services.Interfaces;
using CalreTix.Core.ViewModels.Base;
using CalreTix.Core.ViewModels.DocumentManagement;
using CalreTix.Core.ViewModels.Onboarding.Handler;
using CalreTix.Core.ViewModels.Onboarding.Handler.SaveHandler;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Devices;
using Microsoft.Maui.Graphics;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Threading.Tasks;

namespace CalreTix.Core.ViewModels.Onboarding
{
    public partial class OnboardingStepViewModel : BaseViewModel<OnboardingStepsParamenterModel, OnboardingFormReturnParameterModel>
    {

        /// <summary>
        /// Closes the current onboarding step, asking the user for confirmation first when a bottom
        /// section is present.
        /// </summary>
        public Command CloseButtonClickedCommand
        {
            get
            {
                // A new Command is built on every read of this getter, unlike the two preview
                // commands further down, which cache their instances in fields.
                return new Command(async () =>
                {
                    // Without a bottom section there is nothing to lose, so the page closes
                    // without asking for confirmation.
                    if (!IsBottomPresent)
                    {
                        // Closes with no return parameter, so the caller gets no step index back
                        // on this path.
                        await NavigationService.Close(this);
                        return;
                    }

                    // Shows the stay-or-leave confirmation popup with the localized exit message.
                    var confirmationParameter = new OnboardingPopupConfirmParameterModel(TypeButton.StayOrLeaveConfirm, AppResources.OnboardingExitConfirmation);

                    // The popup result is awaited here; any result other than Leave, such as
                    // staying, falls through the if below and leaves the page open with nothing
                    // changed.
                    var confirmationResultTask = await NavigationService.Navigate<OnboardingPopupConfirmViewModel, OnboardingPopupConfirmParameterModel, ReturnButton>(confirmationParameter);

                    if (confirmationResultTask == ReturnButton.Leave)
                    {
                        // Returns the current PageIndex to the caller so it can tell which step
                        // the user left from.
                        OnboardingFormReturnParameterModel onboardingFormReturnParameterModel = new OnboardingFormReturnParameterModel(PageIndex, true, false, false);
                        // CloseModelPage, unlike Close above, hands the return model back to the
                        // page that opened this step.
                        await NavigationService.CloseModelPage(this, onboardingFormReturnParameterModel);
                        return;
                    }

                });
            }
        }

        /// <summary>
        /// Opens the popup window whose WindowNo equals PoupWindowId and links it to the base
        /// window named by the popup's "BaseWindowId" setup entry, then passes the work on to
        /// PopupButtonClickedCommand.
        /// </summary>
        public Command ButtonClickedCommand
        {
            get
            {
                return new Command(async () =>
                {
                    // A PoupWindowId of zero or less means no popup is chosen, so the command does
                    // nothing.
                    if (PoupWindowId <= 0)
                        return;

                    //Popup window details
                    OnboardingStepBindableModel popupStepData = PopupWindowItemSource.Find(a => a.WindowNo == PoupWindowId);

                    //Base window details
                    OnboardingStepBindableModel baseStepData = BaseWindowItemSource.Where(a => a.WindowNo == int.Parse(popupStepData.SetupInterfaceList.Find(w => w.Type == "BaseWindowId").Action)).FirstOrDefault();

                    // The base window used here is the one whose WindowNo equals the integer in
                    // the popup's "BaseWindowId" Action; for example, an Action of "3" selects
                    // base window 3. If no base window matches, baseStepData is null, and a
                    // non-numeric Action makes int.Parse throw FormatException before this point.
                    // ProcessId, OnboardingId and UserEmail are passed as they stand when the
                    // button is tapped.
                    DefaultPopupParameterModel tupleParameter
                        = new DefaultPopupParameterModel
                        (
                            popupStepData, baseStepData, true, true, false, popupStepData.Header,false, string.Empty, ProcessId, OnboardingId, 0, UserEmail, false, "Submit", null,true,true
                        );


                    // The address variant of the popup is picked by comparing the localized header
                    // text, so it depends on the current language's resource strings.
                    tupleParameter.IsAddAddressPopup = popupStepData.Header == LocalizationService.GetLocalizedString(HdrAddress);

                    // The null and count check only guards the optional title lookup below; it
                    // does not affect the parameter built above.
                    if (popupStepData.SetupInterfaceList != null && popupStepData.SetupInterfaceList.Count > 0)
                    {
                        // An optional "TitleChange" setup entry replaces the popup title with the
                        // localized string named by its Action.
                        if (popupStepData.SetupInterfaceList.Exists(b => b.Type == "TitleChange"))
                        {
                            // Find returns the first "TitleChange" entry, so if there are several,
                            // only the first one sets the title.
                            tupleParameter.HeaderTitle = LocalizationService.GetLocalizedString(popupStepData.SetupInterfaceList.Find(s => s.Type == "TitleChange").Action);
                        }

                    }
                    // Execute starts PopupButtonClick, which is async void, and returns at its
                    // first await, so this lambda finishes while the popup is still open.
                    PopupButtonClickedCommand.Execute(tupleParameter);
                    // Completes at once. It only gives the async lambda an await and has no other
                    // effect.
                    await Task.CompletedTask;
                });
            }
        }

        /// <summary>
        /// Wraps PopupButtonClick so that other bindings can open a popup with their own prepared
        /// parameter. As with the commands above, a new instance is built on every read.
        /// </summary>
        public Command<DefaultPopupParameterModel> PopupButtonClickedCommand
        {
            get
            {
                return new Command<DefaultPopupParameterModel>
                    (PopupButtonClick);
            }
        }

        /// <summary>
        /// Set to the popup step data at the start of each PopupButtonClick call, before the popup
        /// opens, so it holds the most recent popup even when that popup is later closed or fails.
        /// </summary>
        private OnboardingStepBindableModel AddressReturnParameterModel { get; set; }

        /// <summary>
        /// async void because it is the body of a bound command; every failure must be caught here,
        /// since an exception escaping would go unobserved.
        /// </summary>
        private async void PopupButtonClick(DefaultPopupParameterModel tupleParameter)
        {
            try
            {
                OnboardingStepBindableModel popupScreenStepData = tupleParameter.PopupStepData;

                AddressReturnParameterModel = tupleParameter.PopupStepData;

                // If the popup is dismissed without setting a result, the PopupClear default with
                // ReturnButton.None is returned, which matches no branch below.
                DialogReturnParameterModel returnValue = (DialogReturnParameterModel)await NavigationService
                                                                                        .ShowPopupAsync
                                                                                            <DefaultPopupViewModel>
                                                                                            (viewModel => viewModel.Prepare(tupleParameter),
                                                                                            new PopupClear() { ReturnData = new DialogReturnParameterModel(null, null, null, 0, 0, ReturnButton.None) });

                // Close resets IsPopupDataUpdatedToModel and returns without clearing the popup
                // fields, so their entered values are kept for the next time this popup opens.
                if (returnValue.ReturnButton == ReturnButton.Close)
                {
                    this.IsPopupDataUpdatedToModel = false;
                    return;
                }

                // On Submit, an optional save request runs first, and only after it succeeds are
                // the returned values mapped into the base window.
                if (returnValue.ReturnButton == ReturnButton.Submit)
                {
                    if (popupScreenStepData.SetupInterfaceList != null && popupScreenStepData.SetupInterfaceList.Count > 0)
                    {
                        // The save runs only when the popup declares a "SaveData" setup entry;
                        // that entry's Action names the request the handler executes.
                        if (popupScreenStepData.SetupInterfaceList.Exists(a => a.Type == "SaveData"))
                        {
                            // The handler receives both window step models along with the current
                            // ProcessId and OnboardingId.
                            OnboardingHandelModelParameter parameterData = new OnboardingHandelModelParameter
                            {
                                BaseWindowSteps = tupleParameter.BaseWindowStepData,
                                PopupWindowSteps = tupleParameter.PopupStepData,
                                ProcessId = ProcessId,
                                OnboardingId = OnboardingId,
                            };

                            // The save handler is created lazily and then reused for later
                            // submits.
                            SaveHandler ??= _loadHandlerService.OnboardingSaveHandler();

                            // Find takes the first "SaveData" entry, the same one whose presence
                            // was checked above.
                            var handleData = await SaveHandler.HandleRequestAsync(popupScreenStepData.SetupInterfaceList.Find(a => a.Type == "SaveData").Action, parameterData);

                            if (!handleData.Success)
                            {
                                // The handler's error is rethrown so it lands in the catch below,
                                // which logs it and shows the error; the popup data is then not
                                // mapped into the base window.
                                throw handleData.Error;
                            }

                            // Only the SpainReturn result carries a new ProcessId; later saves and
                            // downloads in this step reuse the updated value.
                            if (handleData is SpainReturn)
                            {
                                ProcessId = ((SpainReturn)handleData).ProcessId;
                            }
                        }
                    }

                    // Popup values are copied into the base window before the popup fields are
                    // cleared; reversing these two calls would copy emptied values.
                    if (returnValue.DataReturn != null && returnValue.DataReturn.Count > 0)
                    {
                        // Reached only when DataReturn has entries; a Submit with null or empty
                        // data leaves both the base window and the popup fields untouched.
                        this.MapHiddenDictionaryValueToFieldBindableModel(returnValue.DataReturn, tupleParameter.BaseWindowStepData, null, false);
                        this.CleanDataFromPopupWindowFields(popupScreenStepData, false);
                    }

                }
                else if (returnValue.ReturnButton == ReturnButton.RefreshBase)
                {
                    // RefreshBase clears the popup fields and reloads the step before
                    // BaseWindowItemSource is read, so the header checks below see the refreshed
                    // data.
                    this.CleanDataFromPopupWindowFields(popupScreenStepData, false);
                    await this.RefreshCurrentStep();

                    // CurrentIndex is treated as one-based here, so a value of 0 throws
                    // ArgumentOutOfRangeException, which the outer catch logs and shows as an error.
                    OnboardingStepBindableModel currentStep = this.BaseWindowItemSource[CurrentIndex - 1];

                    // Headers are compared with localized strings. For the personal-info and
                    // contact-info steps, the toast text is the "DetailsUpdated" format string
                    // filled with the step's header.
                    if (currentStep.Header == LocalizationService.GetLocalizedString("hdrPersonalInfo") || currentStep.Header == LocalizationService.GetLocalizedString("hdrContactInfo"))
                    {
                        var dialogViewSuccessParameterModel = new DialogViewParameterModel(null,
                                            TypeButton.Information, LocalizationService.GetLocalizedString("Success"),
                                            string.Format(LocalizationService.GetLocalizedString("DetailsUpdated"), currentStep.Header), "");
                        // Waits one second after the refresh before showing the success toast.
                        await Task.Delay(1000);
                        // The toast's result is not used; ReturnButton.OK is only the value given
                        // if it is dismissed.
                        await NavigationService.ShowPopupAsync<ToastPopupViewModel>(viewModel => viewModel.Prepare(dialogViewSuccessParameterModel), new PopupClear() { ReturnData = ReturnButton.OK });
                        return;

                    }

                    // Only the emergency-contact step gets this second toast; any other header
                    // refreshes without one.
                    if (currentStep.Header == LocalizationService.GetLocalizedString("hdrEmergencyContact"))
                    {
                        var dialogViewSuccessParameterModel = new DialogViewParameterModel(null,
                                               TypeButton.Information, LocalizationService.GetLocalizedString("Success"),
                                               LocalizationService.GetLocalizedString("EmergencyContactAdded"), "");
                        await Task.Delay(1000);
                        await NavigationService.ShowPopupAsync<ToastPopupViewModel>(viewModel => viewModel.Prepare(dialogViewSuccessParameterModel), new PopupClear() { ReturnData = ReturnButton.OK });
                        return;
                    }
                }
                else if(returnValue.ReturnButton == ReturnButton.Delete)
                {
                    // Delete only clears the popup fields. Any other result, including the
                    // dismissed-popup default None, matches no branch and changes nothing.
                    this.CleanDataFromPopupWindowFields(popupScreenStepData, false);
                }

            }
            catch (Exception ex)
            {

                // Only the exception message is logged, and the user sees a generic localized
                // error rather than that message.
                Logger.Log(ex.Message, nameof(PopupButtonClick), null);
                await ShowAlert(LocalizationService.GetLocalizedString("Error"), LocalizationService.GetLocalizedString("AlertErrorDescription"));
            }
        }

        /// <summary>
        /// Holds the parameter of the latest upload tap. It is set before the popup opens, so it is
        /// kept even when the upload is cancelled.
        /// </summary>
        private OnboardingUploadButtonParameterModel UploadReturnParameterModel { get; set; }
        /// <summary>
        /// Opens the upload popup described by the parameter's DefaultParamsModel and, when a
        /// non-empty document is submitted, refreshes the step UI through
        /// UpdateUIAfterDocumentUpload. The IsUploadButtonClicked flag lets only one upload popup
        /// run at a time.
        /// </summary>
        public Command<OnboardingUploadButtonParameterModel> UploadButtonClickedCommand
        {
            get
            {
                return new Command<OnboardingUploadButtonParameterModel>
                    (async (tupleParameter) =>
                    {

                        try
                        {
                            // Guards against double taps opening two upload popups; every exit
                            // path below that reaches an outcome must clear this flag or uploads
                            // stay blocked.
                            if (IsUploadButtonClicked)
                                return;

                            // Set before the first await, so a second tap that arrives while the
                            // popup is showing returns at the check above.
                            IsUploadButtonClicked = true;

                            UploadReturnParameterModel = tupleParameter;

                            OnboardingStepBindableModel popupScreenStepData = tupleParameter.DefaultParamsModel.PopupStepData;


                            // The popup is prepared from the DefaultPopupParameterModel embedded
                            // in the upload parameter, not from the upload parameter itself.
                            DialogReturnParameterModel returnValue = (DialogReturnParameterModel)await NavigationService
                                                                                        .ShowPopupAsync
                                                                                            <DefaultPopupViewModel>
                                                                                            (viewModel => viewModel.Prepare(tupleParameter.DefaultParamsModel),
                                                                                            new PopupClear() { ReturnData = new DialogReturnParameterModel(null, null, null, 0, 0, ReturnButton.None) });


                            // Close lowers both flags and keeps everything else as it was.
                            if (returnValue.ReturnButton == ReturnButton.Close)
                            {
                                IsUploadButtonClicked = false;
                                this.IsPopupDataUpdatedToModel = false;
                                return;
                            }

                            // A Submit with no document data, or with an empty file, falls through
                            // and IsUploadButtonClicked is cleared after the branches below.
                            if (returnValue.ReturnButton == ReturnButton.Submit)
                            {
                                // Only a submitted document with non-empty content updates the UI.
                                if (returnValue.DocumentData != null && returnValue.DocumentData.File.Length > 0)
                                {
                                    // Receives both the upload parameter and the popup result, so
                                    // the UI update can use the source step and the returned
                                    // document.
                                    this.UpdateUIAfterDocumentUpload(tupleParameter, returnValue);
                                    IsUploadButtonClicked = false;
                                    return;
                                }
                            }
                            else if (returnValue.ReturnButton == ReturnButton.None)
                            {
                                IsUploadButtonClicked = false;
                            }

                            // Reached by a Submit without a usable document, by None, and by any
                            // other result such as Delete. A null DocumentData.File instead
                            // throws, and the catch below clears the flag.
                            IsUploadButtonClicked = false;
                        }
                        catch (Exception ex)
                        {
                            // The flag is cleared first so the button works again; the exception
                            // is only logged, and no alert is shown.
                            IsUploadButtonClicked = false;
                            Logger.LogException(ex);
                        }
                    });
            }
        }

        /// <summary>
        /// Guard flag for PreviewDocumentCommand. It is public and settable, so code outside this
        /// command can also lock or release previews.
        /// </summary>
        public bool IsPreviewTapped { get; set; }

        /// <summary>
        /// Shows a block's attached file, using the bytes already in memory when present and
        /// otherwise downloading them first. The command is cached in _previewDocumentCommand, so
        /// every read returns the same instance.
        /// </summary>
        public Command<BaseBlockModel> PreviewDocumentCommand
        {
            get
            {
                return _previewDocumentCommand ?? (_previewDocumentCommand = new Command<BaseBlockModel>(async (parameterModel) =>
                {
                    try
                    {
                        // A tap that arrives while a preview is running is ignored.
                        if (IsPreviewTapped)
                            return;


                        // A null parameter or a block with no SelectedFileData does nothing, and
                        // the flag is not set.
                        if (parameterModel?.SelectedFileData is not null)
                        {
                            IsPreviewTapped = true;
                            // A file name without an extension gets ".pdf" appended so the
                            // platform viewer can pick a handler; for example "contract" becomes
                            // "contract.pdf". This renames the bound model's file name in place.
                            if (string.IsNullOrEmpty(Path.GetExtension(parameterModel.SelectedFileData.FileName)))
                            {
                                parameterModel.SelectedFileData.FileName += ".pdf";
                            }
                            // With bytes already in memory the file is shown directly; otherwise
                            // it is fetched first through the "SpainDownload" handler.
                            if (parameterModel.SelectedFileData.File != null && parameterModel.SelectedFileData.File.Length > 0)
                            {
                                // iOS previews in an in-app page while Android saves the file and
                                // opens it with an external app; other platforms do nothing.
                                if (_essentialsService.GetPlatform() == DevicePlatform.iOS)
                                {
                                    // iOS opens the preview page and passes the attachment model
                                    // to it.
                                    await NavigationService.Navigate<DocumentPreviewViewModel, AttachmentModel>(parameterModel.SelectedFileData);
                                }

                                // The two platform checks are separate ifs, not if/else, so at
                                // most one of them matches a given platform.
                                if (_essentialsService.GetPlatform() == DevicePlatform.Android)
                                {
                                    try
                                    {
                                        // Any failure while saving or opening on Android shows
                                        // "FileNotSupported". The exception is discarded without
                                        // being logged.
                                        await _fileService.SaveAndOpenFileAsync(parameterModel.SelectedFileData.File, parameterModel.SelectedFileData.FileName);
                                    }
                                    catch
                                    {
                                        await ShowAlert(LocalizationService.GetLocalizedString("Error"), LocalizationService.GetLocalizedString("FileNotSupported"));
                                    }
                                }

                            }
                            else
                            {

                                // The file name, after any ".pdf" was appended above, is sent as
                                // the file id; for example, a block named "contract" requests
                                // "contract.pdf". The bound model goes along so the handler can
                                // place the downloaded bytes on it.
                                OnboardingHandelModelParameter parameterData = new OnboardingHandelModelParameter
                                {
                                    FileId = parameterModel.SelectedFileData.FileName,
                                    BindableModel = parameterModel,
                                };

                                // This initial value is replaced by the handler's result before it
                                // is read.
                                GenericReturn handlerData = new GenericReturn();

                                try
                                {

                                    // IsBusy is cleared after a normal return and in both
                                    // catch blocks.
                                    this.IsBusy = true;
                                    // The request name is fixed, so both preview commands send the
                                    // same download request to the handler.
                                    var handler = "SpainDownload";
                                    // This path uses the separate _saveHandler field rather than
                                    // the SaveHandler property, so the two may hold different
                                    // handler instances.
                                    _saveHandler ??= _loadHandlerService.OnboardingSaveHandler();

                                    // The handler is given the request name and a parameter that
                                    // holds the file id and the bound block.
                                    handlerData = await _saveHandler.HandleRequestAsync(handler, parameterData);

                                    // Busy is cleared before any navigation or alert, so the busy
                                    // indicator does not stay over the preview page.
                                    this.IsBusy = false;

                                    // The check reads the bound model's file after the download,
                                    // so the handler is expected to fill SelectedFileData.File; if
                                    // it stays null, this line throws and the outer catch logs it.
                                    if (handlerData.Success && parameterModel.SelectedFileData.File.Length > 0)
                                    {
                                        // The preview opens from parameterData.BindableModel, the
                                        // same block object as parameterModel, so it shows the
                                        // bytes the handler just filled in.
                                        if (_essentialsService.GetPlatform() == DevicePlatform.iOS)
                                        {
                                            await NavigationService.Navigate<DocumentPreviewViewModel, AttachmentModel>(parameterData.BindableModel.SelectedFileData);
                                        }

                                        if (_essentialsService.GetPlatform() == DevicePlatform.Android)
                                        {

                                            try
                                            {

                                                await _fileService.SaveAndOpenFileAsync(parameterData.BindableModel.SelectedFileData.File, parameterData.BindableModel.SelectedFileData.FileName);

                                            }
                                            catch (Exception fnsEx)
                                            {

                                                // Unlike the in-memory Android path above, this
                                                // overload of ShowAlert also receives the exception.
                                                await ShowAlert(LocalizationService.GetLocalizedString("Error"), LocalizationService.GetLocalizedString("FileNotSupported"), fnsEx);

                                            }
                                        }
                                    }
                                    else
                                    {
                                        // Reached both when the handler reports failure and when
                                        // it succeeds but leaves the file empty; in the second
                                        // case handlerData.Error may be null.
                                        Logger.LogException(handlerData.Error);
                                        await ShowAlert(LocalizationService.GetLocalizedString("DownloadErrorTitle"), LocalizationService.GetLocalizedString("DownloadErrorMsg"), handlerData.Error);
                                    }
                                }
                                catch (HandleException ex)
                                {
                                    {
                                        // HandleException wraps an inner exception. The inner one
                                        // is passed to the token check and the logger, while the
                                        // alert receives the wrapper.
                                        IsBusy = false;
                                        // When the token-required handler takes over, no download
                                        // error is logged or shown.
                                        if (await HandleTokenRequiredException(ex.Exception))
                                        {
                                            // Returning here exits the whole command lambda; the
                                            // finally block further down still clears
                                            // IsPreviewTapped.
                                            return;
                                        }
                                        Logger.LogException(ex.Exception);
                                        await ShowAlert(LocalizationService.GetLocalizedString("DownloadErrorTitle"), LocalizationService.GetLocalizedString("DownloadErrorMsg"), ex);
                                    }

                                }
                                catch (Exception ex)
                                {

                                    // Any other exception follows the same token-check, log and
                                    // alert sequence as the HandleException branch, using the
                                    // exception itself.
                                    IsBusy = false;
                                    if (await HandleTokenRequiredException(ex))
                                    {
                                        return;
                                    }

                                    Logger.LogException(ex);
                                    await ShowAlert(LocalizationService.GetLocalizedString("DownloadErrorTitle"), LocalizationService.GetLocalizedString("DownloadErrorMsg"), ex);
                                }
                            }

                            // Reset before the finally block as well, so a second tap is accepted
                            // once the preview flow has returned normally.
                            IsPreviewTapped = false;
                        }
                    }
                    catch (Exception ex)
                    {
                        // Failures outside the download try, such as during platform preview on
                        // iOS, are only logged and no alert is shown.
                        Logger.LogException(ex);
                    }
                    finally
                    {
                        // Also clears the flag after an exception or an early return from a
                        // token-required path, so the preview command never stays locked.
                        IsPreviewTapped = false;
                    }

                }));
            }
        }

        /// <summary>
        /// Downloads and shows a rectification document by the id held in the block's Text, even
        /// when the block already has bytes in memory. Unlike PreviewDocumentCommand, it has no tap
        /// guard and adds no ".pdf" extension; its instance is cached in
        /// _previewRectificationDocumentCommand.
        /// </summary>
        public Command<BaseBlockModel> PreviewRectificationDocumentCommand
        {
            get
            {
                return _previewRectificationDocumentCommand ?? (_previewRectificationDocumentCommand = new Command<BaseBlockModel>(async (parameterModel) =>
                {
                    // A rectification download needs both an attached file model and a non-empty
                    // Text, which is sent as the file id instead of the file name.
                    if (parameterModel?.SelectedFileData is not null
                       && !string.IsNullOrEmpty(parameterModel.Text))
                    {
                        // Text, not the file name, is sent as the file id, so the file name is
                        // left unchanged.
                        OnboardingHandelModelParameter parameterData = new OnboardingHandelModelParameter
                        {
                            FileId = parameterModel.Text,
                            BindableModel = parameterModel,
                        };

                        // As in the preview command, this starting value is overwritten by the
                        // handler result before it is read.
                        GenericReturn handlerData = new GenericReturn();

                        try
                        {
                            // Shares the _saveHandler field with PreviewDocumentCommand, so
                            // whichever preview runs first creates the handler and both reuse it.
                            this.IsBusy = true;
                            var handler = "SpainDownload";
                            _saveHandler ??= _loadHandlerService.OnboardingSaveHandler();

                            handlerData = await _saveHandler.HandleRequestAsync(handler, parameterData);

                            this.IsBusy = false;

                            // A successful download that leaves File null throws here, and the
                            // general catch below then runs the token check and shows the download
                            // error.
                            if (handlerData.Success && parameterModel.SelectedFileData.File.Length > 0)
                            {
                                if (_essentialsService.GetPlatform() == DevicePlatform.iOS)
                                {
                                    await NavigationService.Navigate<DocumentPreviewViewModel, AttachmentModel>(parameterData.BindableModel.SelectedFileData);
                                }

                                if (_essentialsService.GetPlatform() == DevicePlatform.Android)
                                {
                                    try
                                    {

                                        await _fileService.SaveAndOpenFileAsync(parameterData.BindableModel.SelectedFileData.File, parameterData.BindableModel.SelectedFileData.FileName);

                                    }
                                    catch (Exception fnsEx)
                                    {
                                        // Same Android fallback as in the preview command: a save
                                        // or open failure shows "FileNotSupported" together with
                                        // the exception.
                                        await ShowAlert(LocalizationService.GetLocalizedString("Error"), LocalizationService.GetLocalizedString("FileNotSupported"), fnsEx);
                                    }
                                }
                            }
                            else
                            {
                                // Reached on handler failure or on a successful download with zero
                                // bytes; both are logged and shown as a download error.
                                Logger.LogException(handlerData.Error);
                                await ShowAlert(LocalizationService.GetLocalizedString("DownloadErrorTitle"), LocalizationService.GetLocalizedString("DownloadErrorMsg"), handlerData.Error);
                            }
                        }
                        catch (HandleException ex)
                        {
                            {
                                IsBusy = false;
                                // If the token-required path takes over, the command returns
                                // without logging or alerting.
                                if (await HandleTokenRequiredException(ex.Exception))
                                {
                                    return;
                                }
                                Logger.LogException(ex.Exception);
                                await ShowAlert(LocalizationService.GetLocalizedString("DownloadErrorTitle"), LocalizationService.GetLocalizedString("DownloadErrorMsg"), ex);
                            }

                        }
                        catch (Exception ex)
                        {

                            // Busy is cleared before the token check, so the indicator is gone
                            // even when that check takes over.
                            IsBusy = false;
                            if (await HandleTokenRequiredException(ex))
                            {
                                return;
                            }

                            Logger.LogException(ex);
                            await ShowAlert(LocalizationService.GetLocalizedString("DownloadErrorTitle"), LocalizationService.GetLocalizedString("DownloadErrorMsg"), ex);
                        }
                    }
                }));
            }
        }

        /// <summary>
        /// Opens a popup to add a child entry and maps the submitted values into the base window at
        /// the chosen descendant index, both into its fields and into its card view.
        /// </summary>
        public Command<DefaultPopupParameterModel> AddChildCommand
        {
            get
            {
                return new Command<DefaultPopupParameterModel>
                    (async (tupleParameter) =>
                    {
                        OnboardingStepBindableModel popupScreenStepData = tupleParameter.PopupStepData;

                        // Leftover child entries from an earlier popup are cleared before the
                        // popup opens, and again after mapping, so each add starts empty.
                        this.CleanDescendentDataFromPopupWindowFields(popupScreenStepData);

                        // The default result here is OK, not None, so a dismissed popup matches
                        // neither branch below and leaves IsPopupDataUpdatedToModel unchanged.
                        DialogReturnParameterModel returnValue = (DialogReturnParameterModel)await NavigationService
                                                                            .ShowPopupAsync
                                                                                <DefaultPopupViewModel>
                                                                                (viewModel => viewModel.Prepare(tupleParameter),
                                                                                new PopupClear() { ReturnData = new DialogReturnParameterModel(null, null, null, 0, 0, ReturnButton.OK) });



                        // Close marks the popup data as not applied; no fields are cleared on this
                        // path.
                        if (returnValue.ReturnButton == ReturnButton.Close)
                        {
                            this.IsPopupDataUpdatedToModel = false;
                        }
                        else if (returnValue.ReturnButton == ReturnButton.Submit)
                        {
                            // Only a positive index is mapped; a Submit with index 0 or less
                            // changes nothing and leaves IsPopupDataUpdatedToModel as it was.
                            if (returnValue.SelctedDescendentIndex > 0)
                            {
                                // The flag is lowered while mapping runs and raised only after
                                // both mappings and the cleanup have finished.
                                this.IsPopupDataUpdatedToModel = false;

                                // Writes the returned dictionary into the base window's descendant
                                // fields at the selected index.
                                this.MapDescendentDictionaryValueToFieldBindableModel(returnValue.DataReturn, tupleParameter.BaseWindowStepData, returnValue.SelctedDescendentIndex, null, false);
                                // Writes the same values into the card-view fields at the same
                                // index, so the card shown for the entry matches the fields.
                                this.MapDescendentDictionaryValueToCardViewFieldBindableModel(returnValue.DataReturn, tupleParameter.BaseWindowStepData, returnValue.SelctedDescendentIndex, null, false);
                                this.CleanDescendentDataFromPopupWindowFields(popupScreenStepData);
                                
                                this.IsPopupDataUpdatedToModel = true;
                            }
                        }
                        

                    });
            }
        }

        /// <summary>
        /// Works like AddChildCommand but maps through the ancestor mapping methods, with the same
        /// pre-clean, OK default result and flag handling.
        /// </summary>
        public Command<DefaultPopupParameterModel> AddAncestorCommand
        {
            get
            {
                return new Command<DefaultPopupParameterModel>
                    (async (tupleParameter) =>
                    {
                        OnboardingStepBindableModel popupScreenStepData = tupleParameter.PopupStepData;

                        // Leftover descendant data from an earlier popup is cleared before this
                        // popup opens.
                        this.CleanDescendentDataFromPopupWindowFields(popupScreenStepData);

                        // As in AddChildCommand, a dismissed popup returns OK and no branch below
                        // runs.
                        DialogReturnParameterModel returnValue = (DialogReturnParameterModel)await NavigationService
                                                                            .ShowPopupAsync
                                                                                <DefaultPopupViewModel>
                                                                                (viewModel => viewModel.Prepare(tupleParameter),
                                                                                new PopupClear() { ReturnData = new DialogReturnParameterModel(null, null, null, 0, 0, ReturnButton.OK) });

                        if (returnValue.ReturnButton == ReturnButton.Close)
                        {
                            this.IsPopupDataUpdatedToModel = false;
                        }
                        else if (returnValue.ReturnButton == ReturnButton.Submit)
                        {
                            // Lowered before mapping, so code that checks the flag does not treat
                            // partly mapped data as complete.
                            this.IsPopupDataUpdatedToModel = false;

                            // Unlike the child command, the returned index is used without a range
                            // check.
                            this.MapAncestorDictionaryValueToFieldBindableModel(returnValue.DataReturn, tupleParameter.BaseWindowStepData, returnValue.SelctedDescendentIndex, null, false);
                            // Mirrors the field mapping above in the card view, using the same
                            // returned index.
                            this.MapAncestorDictionaryValueToCardViewFieldBindableModel(returnValue.DataReturn, tupleParameter.BaseWindowStepData, returnValue.SelctedDescendentIndex, null, false);
                            // Clears the descendant fields after both mappings have read their
                            // values.
                            this.CleanDescendentDataFromPopupWindowFields(popupScreenStepData);
                            this.IsPopupDataUpdatedToModel = true;
                        }

                    });
            }
        }

        /// <summary>
        /// Passed into every popup parameter and save request built here. A successful save that
        /// returns SpainReturn replaces it, so later popups and saves use the new value.
        /// </summary>
        public int ProcessId { get; set; }
        /// <summary>
        /// Sent with popups and save requests alongside ProcessId; nothing in these commands
        /// changes it.
        /// </summary>
        public int OnboardingId { get; set; }

    }
}
