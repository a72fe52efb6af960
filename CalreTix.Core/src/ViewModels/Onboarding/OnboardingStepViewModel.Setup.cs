/*
 * Builds an onboarding flow from the step list passed in on navigation. Prepare splits the steps
 * into base windows and popup windows, applies the chosen window's setup entries through the load
 * handler, and wires every field's commands. SetupStepsAsync then opens one fragment per base
 * window. ApplyQueryAttributes handles a popup's return: it merges or clears the popup data and
 * sets IsAvoidReload, so Prepare does nothing while that flag stays set. Throughout the file,
 * setup and field entries are looked up by their Type string, and their Action string carries the
 * value that drives the behaviour.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text.Json;
using System.Threading.Tasks;
using AsyncAwaitBestPractices;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Maui.Core.Extensions;
using static CalreTix.BusinessLogic.Constants;
using CalreTix.BusinessLogic.Models.Onboarding;
using CalreTix.BusinessLogic.Services.Interfaces;
using CalreTix.Core.BlockModels;
using CalreTix.Core.Enums;
using CalreTix.Core.Models.Bindable;
using CalreTix.Core.Models.Parameters;
using CalreTix.Core.Resources;
using CalreTix.Core.Services;
using CalreTix.Core.Services.Interfaces;
using CalreTix.Core.ViewModels.Base;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Storage;
using Newtonsoft.Json.Linq;

namespace CalreTix.Core.ViewModels.Onboarding
{
    /// <summary>
    /// View model for the onboarding step.
    /// </summary>
    /// <seealso cref="BaseViewModel{OnboardingStepsParamenterModel, OnboardingFormReturnParameterModel}" />
    public partial class OnboardingStepViewModel : BaseViewModel<OnboardingStepsParamenterModel, OnboardingFormReturnParameterModel>
    {
        /// <summary>
        /// Starts as an empty collection, so it is never null before Prepare assigns the filtered
        /// base windows.
        /// </summary>
        private ObservableCollection<OnboardingStepBindableModel> _baseWindowItemSource = new ObservableCollection<OnboardingStepBindableModel>();

        /// <summary>
        /// Initializes a new instance of the <see cref="OnboardingStepViewModel"/> class.
        /// </summary>
        /// <param name="colors">The colors.</param>
        /// <param name="onboardingService">The onboarding service.</param>
        /// <param name="essentialsService">The essentials service.</param>
        /// <param name="fileService">The file service.</param>
        /// <param name="loadHandlerService">The load handler service.</param>
        /// <param name="serviceProvider">The service provider.</param>
        public OnboardingStepViewModel(IColors colors, IOnboardingService onboardingService, IEssentialsService essentialsService, IFileService fileService, ILoadHandlerService loadHandlerService, ISecureStorage secureStorageService, IServiceProvider serviceProvider, IAlertService alertService, IUserProfileService userProfileService)
            : base(colors, serviceProvider)
        {
            // Keeps the injected services in fields that the rest of the class uses; colors also
            // goes to the base constructor.
            _colors = colors;
            _onboardingService = onboardingService;
            _essentialsService = essentialsService;
            _fileService = fileService;
            _loadHandlerService = loadHandlerService;
            _secureStorageService = secureStorageService;
            _alertService = alertService;
            _userProfileService = userProfileService;
            // Set on every instance at construction; nothing in this file changes it again.
            IsAovidDeeplinking = true;
        }

        /// <summary>
        /// Reloads this instance.
        /// </summary>
        protected override Task ReloadAsync() => base.Initialize();

        /// <summary>
        /// Applies the query attributes.
        /// </summary>
        /// <param name="query">The query.</param>
        public override void ApplyQueryAttributes(IDictionary<string, object> query)
        {
            // A null or empty query is ignored completely, and the base handler is not called
            // either.
            if (query != null)
            {
                if (query.Count > 0)
                {
                    // A popup return is recognised only when both keys are present; any other
                    // query goes to the base handler.
                    if (query.ContainsKey(nameof(DialogReturnParameterModel)) && query.ContainsKey(ReturnValue))
                    {
                        // Both flags are cleared before the result is examined, so a cancelled or
                        // incomplete return leaves them false.
                        IsPopupDataUpdatedToModel = false;
                        IsUploadButtonClicked = false;
                        DialogReturnParameterModel popupReturnParameterModel = (DialogReturnParameterModel)query[nameof(DialogReturnParameterModel)];
                        // The document data is merged only when the popup returned data and was
                        // closed with Success.
                        if (popupReturnParameterModel != null && popupReturnParameterModel.DocumentData != null && popupReturnParameterModel.ReturnButton == ReturnButton.Success)
                        {
                            this.UpdateUIAfterDocumentUpload(this.UploadReturnParameterModel, popupReturnParameterModel);
                            IsPopupDataUpdatedToModel = true;
                        }
                        else if (popupReturnParameterModel != null && popupReturnParameterModel.ReturnButton == ReturnButton.Cancel)
                        {
                            // On Cancel the popup-window fields are cleared using the address
                            // return model.
                            this.CleanDataFromPopupWindowFields(this.AddressReturnParameterModel);
                        }

                        // Set after every popup return, whatever the outcome, so that the next
                        // Prepare does not rebuild the steps and overwrite what the popup
                        // produced.
                        IsAvoidReload = true;
                    }
                    else
                    {
                        base.ApplyQueryAttributes(query);
                    }
                }
            }
        }

        /// <summary>
        /// Prepares with the specified parameter.
        /// </summary>
        /// <param name="parameter">The parameter.</param>
        public override async void Prepare(OnboardingStepsParamenterModel parameter)
        {
            // The whole initialisation is skipped while IsAvoidReload is set, which happens after
            // a popup has returned.
            if (!IsAvoidReload)
            {
                // IsBusy is changed through the dispatcher so the binding update happens on the UI
                // thread.
                Application.Current.Dispatcher.Dispatch(() =>
                {
                    IsBusy = true;
                });

                Itemsource = parameter.Steps;
                UserEmail = parameter.UserEmail;

                // A positive CurrentWindowId keeps only the base window with that number; for
                // example, id 3 leaves just window 3 and TotalCount becomes 1. Without one, every
                // base window is kept.
                BaseWindowItemSource = parameter.CurrentWindowId > 0 ? Itemsource.Where(x => x.WindowType == OnboardingConstants.BaseWindow && x.WindowNo == parameter.CurrentWindowId).ToObservableCollection() : Itemsource.Where(x => x.WindowType == OnboardingConstants.BaseWindow).ToObservableCollection();
                // Popup windows are always kept in full, because a field in any base window may
                // refer to any popup.
                PopupWindowItemSource = Itemsource.Where(x => x.WindowType == OnboardingConstants.Popup).ToList();

                // TotalCount sets how many fragments SetupStepsAsync opens.
                TotalCount = BaseWindowItemSource.Count;

                // A single window shows its own header; several windows share the generic
                // Onboarding title.
                if (BaseWindowItemSource.Count == 1)
                {
                    Header = BaseWindowItemSource[0].Header;
                }
                else
                {
                    Header = LocalizationService.GetLocalizedString(nameof(AppResources.Onboarding));
                }

                IsPopupDataUpdatedToModel = false;
                NextButtonText = LocalizationService.GetLocalizedString(nameof(AppResources.Next));
                // Fills the localized step-header template with CurrentIndex and TotalCount.
                StepHeaderProgress = string.Format(
                    LocalizationService.GetLocalizedString(
                    nameof(AppResources.OnboardingStepHeader)),
                    CurrentIndex, TotalCount);
                // These layout flags are reset here; LoadInterfaceDetails sets top and bottom back
                // to true and then applies the window's setup entries.
                IsTopPresent = false;
                IsBottomPresent = false;
                IsBottomButton = false;
                IsImageButton = false;
                IsPrimaryButton = false;
                NextButtonImageSource = "forward_arrow_white";
                // -1 means no popup is linked until a BottomButton setup entry supplies a window
                // number.
                PoupWindowId = -1;

                // The id stays -1 only for country PL. For any other country, int.TryParse writes
                // 0 when the stored value cannot be parsed.
                int onboardingId = -1;
                if (parameter.Country != "PL")
                {
                    var securedOnboardingId = await _onboardingService.GetValue("OnboardingId", "Id");
                    int.TryParse(securedOnboardingId, out onboardingId);
                }

                // The index is reset to the first step before the optional MoveTo jump further
                // down.
                CurrentIndex = 1;
                OnboardingId = onboardingId;

                // Both handlers must be assigned before the two calls below, because
                // LoadInterfaceDetails and ExecuteFieldCommands both call
                // LoadHander.HandleRequestAsync.
                LoadHander = _loadHandlerService.OnboardingLoadHandler();
                SaveHandler = _loadHandlerService.OnboardingSaveHandler();

                // Window-level setup runs first, then the field wiring, and only then is the
                // window list announced to the bindings.
                await LoadInterfaceDetails(parameter.CurrentWindowId);
                await ExecuteFieldCommands();
                await RaisePropertyChanged(nameof(BaseWindowItemSource));
                // The jump only goes forward from step 1; for example, MoveTo 3 sets CurrentIndex
                // and PageIndex to 3, while 0 or 1 leaves the flow at step 1.
                if (parameter.MoveTo > 0 && parameter.MoveTo > CurrentIndex)
                {
                    IsReloadForNl = false;
                    CurrentIndex = parameter.MoveTo;
                    PageIndex = parameter.MoveTo;
                    UserCountry = parameter.Country;
                }

                // Built after LoadInterfaceDetails, so the button picks up the ButtonText and
                // ButtonType that the window setup assigned.
                InitiallizeBlockModels();
                StepViewChanged?.Invoke();
                // The address history check runs last, once the fields have their commands and
                // handlers.
                await this.CheckAddressHistory();
                // Busy is cleared on the UI thread only when the whole sequence above has
                // completed without throwing.
                Application.Current.Dispatcher.Dispatch(() =>
                {
                    IsBusy = false;
                });
            }
        }

        /// <summary>
        /// Each call replaces the edit button model. Its name, command and type are copied at that
        /// moment, so later changes to ButtonText or ButtonType show only after another call.
        /// </summary>
        public void InitiallizeBlockModels()
        {
            this.EditButtonBlockModelVm = new MivarexButtonControlBlockModel(_colors, null, this.LocalizationService, this.Logger)
            {
                ButtonName = ButtonText,
                ButtonClickCommand = ButtonClickedCommand,
                ButtonType = ButtonType
            };
        }

        private async Task CheckAddressHistory()
        {
            try
            {
                // Applies only to a single base window whose header equals the localized Address
                // text and which has at least three fields.
                if (this.BaseWindowItemSource != null && this.BaseWindowItemSource.Count == 1 && this.BaseWindowItemSource[0].Header == this.LocalizationService.GetLocalizedString(nameof(AppResources.Address)) && this.BaseWindowItemSource[0].Fields != null && this.BaseWindowItemSource[0].Fields.Count > 2)
                {
                    // The third field (index 2) is the one treated as the address history button.
                    BaseBlockModel fieldItem = this.BaseWindowItemSource[0].Fields[2];

                    if (fieldItem is MivarexButtonControlBlockModel)
                    {
                        // The popup is found through the field's PopUpWindowId entry, and the base
                        // window through the popup's BaseWindowId entry. A missing entry or an id
                        // that does not parse throws here and is logged by the outer catch.
                        var popupStepData = this.PopupWindowItemSource.Find(w => w.WindowNo == int.Parse(fieldItem.ResInterfaceList.Find(b => b.Type == "PopUpWindowId").Action));
                        var baseWindowSteps = this.BaseWindowItemSource.Where(w => w.WindowNo == int.Parse(popupStepData.SetupInterfaceList.Find(b => b.Type == "BaseWindowId").Action)).FirstOrDefault();
                        if (popupStepData != null && popupStepData.SetupInterfaceList != null && popupStepData.SetupInterfaceList.Count > 0)
                        {
                            if (popupStepData.SetupInterfaceList.Exists(a => a.Type == "LoadData"))
                            {
                                try
                                {
                                    // The LoadData action name is passed to the load handler
                                    // together with both the base window and the popup window.
                                    string actionName = popupStepData.SetupInterfaceList.Find(a => a.Type == "LoadData").Action;
                                    OnboardingHandelModelParameter stepsParams = new OnboardingHandelModelParameter
                                    {
                                        BaseWindowSteps = baseWindowSteps,
                                        PopupWindowSteps = popupStepData,
                                    };

                                    IsBusy = true;
                                    await this.LoadHander.HandleRequestAsync(actionName, stepsParams);
                                    // A short 100 ms pause comes before the popup data is read.
                                    await Task.Delay(100);
                                    // The button is shown only when the popup's first field
                                    // received at least one ArrayData entry; zero history entries
                                    // hide it.
                                    fieldItem.IsVisible = popupStepData != null && popupStepData.Fields[0].ArrayData != null && popupStepData.Fields[0].ArrayData.Count > 0;
                                    IsBusy = false;
                                }
                                catch (System.Exception ex)
                                {
                                    // Busy is cleared on failure too, so the indicator does not
                                    // stay on after a failed load.
                                    IsBusy = false;
                                    this.Logger.LogException(ex, ex.Message, null);
                                }
                            }
                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
                // The outer catch logs only the message, under this method's name.
                this.Logger.Log(ex.Message, nameof(CheckAddressHistory), null);
            }
        }

        private async Task LoadInterfaceDetails(int currentWindowId)
        {
            // These defaults remain when no window id is given or the window has no setup entries.
            IsTopPresent = true;
            IsBottomPresent = true;
            IsProfileDataUpdatedToModel = false;

            // Only a specific window id triggers setup; Prepare has already filtered
            // BaseWindowItemSource to that window.
            if (currentWindowId > 0)
            {
                OnboardingStepBindableModel currentWindow = BaseWindowItemSource.Where(a => a.WindowNo == currentWindowId).FirstOrDefault();
                if (currentWindow.SetupInterfaceList != null && currentWindow.SetupInterfaceList.Count > 0)
                {
                    // A LoadData entry names the load handler action for this window, and a
                    // one-second pause follows it.
                    if (currentWindow.SetupInterfaceList.Exists(a => a.Type == "LoadData"))
                    {
                        string actionName = currentWindow.SetupInterfaceList.Find(a => a.Type == "LoadData").Action;
                        OnboardingHandelModelParameter stepsParams = new OnboardingHandelModelParameter
                        {
                            BaseWindowSteps = currentWindow,
                        };

                        await this.LoadHander.HandleRequestAsync(actionName, stepsParams);
                        await Task.Delay(1000);
                    }

                    // NoTop and NoBottom hide the matching areas; each is independent of the
                    // other.
                    if (currentWindow.SetupInterfaceList.Exists(a => a.Type == "NoTop"))
                    {
                        IsTopPresent = false;
                    }

                    if (currentWindow.SetupInterfaceList.Exists(a => a.Type == "NoBottom"))
                    {
                        IsBottomPresent = false;
                    }

                    // A BottomButton entry needs matching ButtonText and ButtonType entries.
                    // Enum.Parse throws on a name that is not a ButtonType member.
                    if (currentWindow.SetupInterfaceList.Exists(a => a.Type == "BottomButton"))
                    {
                        IsBottomButton = true;
                        IsImageButton = false;
                        IsPrimaryButton = false;
                        // The ButtonText Action is a resource key and is localized before display.
                        ButtonText = LocalizationService.GetLocalizedString(currentWindow.SetupInterfaceList.Find(a => a.Type == "ButtonText").Action);
                        ButtonType type = Enum.Parse<ButtonType>(currentWindow.SetupInterfaceList.Find(a => a.Type == "ButtonType").Action);

                        // SecondaryButton sets the same primary flag as PrimaryButton. Any other
                        // type leaves both the image and primary flags false.
                        switch (type)
                        {
                            case ButtonType.ImageButton:
                                ImageButtonIcon = currentWindow.SetupInterfaceList.Find(a => a.Type == "ButtonIcon").Action;
                                IsImageButton = true;
                                break;
                            case ButtonType.PrimaryButton:
                                IsPrimaryButton = true;
                                break;
                            case ButtonType.SecondaryButton:
                                IsPrimaryButton = true;
                                break;
                        }

                        // The unlocalized key is compared here. A match with AppResources.Edit
                        // gives an edit button, the two listed keys give a primary orange button,
                        // and otherwise ButtonType keeps its earlier value.
                        string buttonText = currentWindow.SetupInterfaceList.Find(a => a.Type == "ButtonText").Action;
                        if (buttonText == AppResources.Edit)
                        {
                            ButtonType = ButtonType.EditButton;
                        }
                        else if (buttonText == "btnRequestAddressChange" || buttonText == "hdrAddEmergencyContact")
                        {
                            ButtonType = ButtonType.PrimaryOrangeButton;
                        }

                        // The BottomButton Action holds the number of the popup window that the
                        // button opens.
                        PoupWindowId = int.Parse(currentWindow.SetupInterfaceList.Find(a => a.Type == "BottomButton").Action);
                    }

                    if (currentWindow.SetupInterfaceList.Exists(a => a.Type == "TitleChange"))
                    {
                        // TitleChange replaces the header with the localized text of its Action
                        // key.
                        Header = LocalizationService.GetLocalizedString(currentWindow.SetupInterfaceList.Find(a => a.Type == "TitleChange").Action);
                        await RaisePropertyChanged(nameof(Header));
                    }

                    if (currentWindow.SetupInterfaceList.Exists(a => a.Type == "DynamicTitleChange"))
                    {
                        // DynamicTitleChange clears the header first and then uses StepHeaderText;
                        // this runs after TitleChange, so it wins when both entries exist.
                        Header = string.Empty;

                        Header = StepHeaderText;
                        await RaisePropertyChanged(nameof(Header));
                    }

                    // Set only when a specific window with setup entries has finished every step
                    // above without throwing.
                    IsProfileDataUpdatedToModel = true;
                }
            }
        }

        /// <summary>
        /// Executes the field commands.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Major Code Smell", "S3776:Cognitive Complexity of methods should not be too high", Justification = "<Pending>")]
        private async Task ExecuteFieldCommands()
        {
            // Every field of every kept base window gets its commands. The lambdas capture
            // fieldItem and its window, so each command acts on its own field.
            foreach (OnboardingStepBindableModel onboardingStepBindableModel in BaseWindowItemSource)
            {
                foreach (BaseBlockModel fieldItem in onboardingStepBindableModel.Fields)
                {
                    // Each field is wrapped on its own, so one bad field is logged and the loop
                    // continues with the next.
                    try
                    {
                        //// Set the Button's Click Command for elements implementing IBlockModels
                        fieldItem.ButtonClickCommand = new Command(() =>
                        {
                            OnValidationSuccess(fieldItem);
                        });

                        fieldItem.CardViewDeleteCommand = new Command<CardViewDeleteParameterModel>(async tupleParameter =>
                        {
                            // The delete confirmation text depends on the card's MappingField:
                            // descendants, ancestors, or the contact text for anything else.
                            if (tupleParameter.BindableModel.MappingField == OnboardingConstants.HdrDescendents)
                            {
                                tupleParameter.DialogMessage = LocalizationService.GetLocalizedString(nameof(AppResources.DescendentDelete));
                            }
                            else if (tupleParameter.BindableModel.MappingField == OnboardingConstants.HdrAncestors)
                            {
                                tupleParameter.DialogMessage = LocalizationService.GetLocalizedString(nameof(AppResources.AncestorDelete));
                            }
                            else
                            {
                                tupleParameter.DialogMessage = LocalizationService.GetLocalizedString(nameof(AppResources.ContactDelete));
                            }

                            await DeleteCardViewItem(tupleParameter);
                        });

                        fieldItem.CardViewEditCommand = new Command<CardViewEditParameterModel>(async (parameter) =>
                        {
                            await EditCardViewItem(parameter);
                        });

                        fieldItem.EnableDependentFieldsCommand = new Command<DependentFieldParameterModel>((tupleParameter) =>
                        {
                            // The containing window is passed along so the dependent fields can be
                            // looked up within it.
                            DependentFieldChangingAction(tupleParameter, onboardingStepBindableModel);
                        });

                        fieldItem.AddChildCommand = new Command<AddChildParameterModel>((parameter) =>
                        {
                            OnAddChildClicked(parameter, fieldItem);
                        });

                        // These two commands are shared instances, the same for every field.
                        fieldItem.PreviewDocumentCommand = PreviewDocumentCommand;

                        fieldItem.CloseSelectedDocumentCommand = CloseSelectedDocumentCommand;

                        fieldItem.AddAncestorCommand = new Command<AddChildParameterModel>((parameter) =>
                        {
                            OnAddAncestorClicked(parameter, fieldItem);
                        });

                        // A dropdown selection loads the fields that depend on the choice.
                        fieldItem.DropdownSelectedCommand = new Command<DependentFieldParameterModel>((parameter) =>
                        {
                            OnDependentFieldChanged(parameter, fieldItem, onboardingStepBindableModel);
                        });

                        if (fieldItem.ResInterfaceList != null && fieldItem.ResInterfaceList.Count > 0)
                        {
                            // A DropdownLoad entry loads the options through the load handler,
                            // given the window and the field's No, followed by a 200 ms pause.
                            if (fieldItem.ResInterfaceList.Exists(a => a.Type == "DropdownLoad"))
                            {
                                IsBusy = true;
                                OnboardingHandelModelParameter stepsParams = new OnboardingHandelModelParameter
                                {
                                    BaseWindowSteps = onboardingStepBindableModel,
                                    FieldId = fieldItem.No,
                                };

                                await this.LoadHander.HandleRequestAsync(fieldItem.ResInterfaceList.Find(a => a.Type == "DropdownLoad").Action, stepsParams);

                                await Task.Delay(200);
                                IsBusy = false;
                            }
                        }

                        // A dropdown is preselected only when its Text matches a StaticData
                        // entry's Text; the match is assigned after a one-second pause.
                        if (fieldItem.Type == nameof(ControlTypes.Dropdown) && fieldItem.StaticData != null && !string.IsNullOrEmpty(fieldItem.Text) && fieldItem.StaticData.Exists(a => a.Text == fieldItem.Text))
                        {
                            await Task.Delay(1000);
                            fieldItem.DropdownSelectedItem = fieldItem.StaticData.Find(a => a.Text == fieldItem.Text);
                            // The notification is raised on this view model under the name
                            // DropdownSelectedItem, not on the field itself.
                            await this.RaisePropertyChanged(nameof(fieldItem.DropdownSelectedItem));
                            fieldItem.IsReload = true;
                        }

                        if (fieldItem.ResInterfaceList != null)
                        {
                            // An upload button with a DependentMappingFieldId takes its file name
                            // from the matching field in the popup window it opens.
                            if (fieldItem.ResInterfaceList.Exists(x => x.Type == "UploadButton"))
                            {
                                if (fieldItem.ResInterfaceList.Exists(x => x.Type == "DependentMappingFieldId"))
                                {
                                    var getText = string.Empty;
                                    // Without a PopUpWindowId entry, the lookup uses "0" and
                                    // matches only a popup whose WindowNo is 0.
                                    var popupWindowId = "0";
                                    var dependentMappingFieldId = fieldItem.ResInterfaceList.Find(x => x.Type == "DependentMappingFieldId").Action;
                                    if (fieldItem.ResInterfaceList.Exists(x => x.Type == "PopUpWindowId"))
                                    {
                                        popupWindowId = fieldItem.ResInterfaceList.Find(x => x.Type == "PopUpWindowId").Action;
                                    }

                                    var currentWindow = this.PopupWindowItemSource.Find(x => x.WindowNo.ToString() == popupWindowId);

                                    if (currentWindow != null)
                                    {
                                        var field = currentWindow.Fields.Find(y => y.MappingField == dependentMappingFieldId);
                                        if (field != null)
                                        {
                                            // If the document was closed during the rectification
                                            // scenario, the popup field text is cleared first.
                                            // That sends the flow to the else branch below, which
                                            // sets both flags to false.
                                            if (fieldItem.IsDocumentCloseClicked && fieldItem.IsRectificationMyDocumentScenario)
                                            {
                                                field.Text = string.Empty;
                                            }

                                            getText = field.Text;
                                        }
                                    }

                                    // Non-empty text becomes the file name and marks the
                                    // rectification scenario; in both branches the close flag is
                                    // reset.
                                    if (!string.IsNullOrEmpty(getText))
                                    {
                                        fieldItem.SelectedFileData.FileName = getText;
                                        fieldItem.IsRectificationMyDocumentScenario = true;
                                        fieldItem.IsDocumentCloseClicked = false;
                                    }
                                    else
                                    {
                                        fieldItem.IsRectificationMyDocumentScenario = false;
                                        fieldItem.IsDocumentCloseClicked = false;
                                    }
                                }
                            }
                        }

                        if (fieldItem.ResInterfaceList != null)
                        {
                            if (fieldItem.ResInterfaceList.Exists(x => x.Type == "LabelMessage"))
                            {
                                if (fieldItem.ResInterfaceList.Exists(y => y.Type == "Visibility"))
                                {
                                    // A LabelMessage whose Visibility Action is "false" shows the
                                    // acknowledgement box. bool.Parse throws on any other text,
                                    // and that error is caught by the per-field catch. Nothing
                                    // here ever sets the box back to hidden.
                                    if (!bool.Parse(fieldItem.ResInterfaceList.Find(a => a.Type == "Visibility").Action))
                                    {
                                        IsAcknowledgementBoxVisible = true;
                                    }
                                }
                            }
                        }
                    }
                    catch (System.Exception ex)
                    {
                        // The error is logged and the loop moves on to the next field.
                        this.Logger.LogException(ex, string.Empty);
                    }
                }
            }
        }

        /// <summary>
        /// Sets up steps asynchronous.
        /// </summary>
        /// <returns>
        /// Task.
        /// </returns>
        public Task SetupStepsAsync()
        {
            // One navigation is started per base window before any of them is awaited, so the
            // fragments load concurrently.
            var tasks = new List<Task>();

            // The loop relies on TotalCount not exceeding the window count; Prepare sets them
            // equal.
            for (var i = 0; i < TotalCount; i++)
            {
                tasks.Add(NavigationService.Navigate<OnboardingStepFragmentViewModel, OnboardingStepBindableModel>(BaseWindowItemSource[i]));
            }

            // The returned task completes when all fragment navigations have completed.
            return Task.WhenAll(tasks);
        }
    }
}
