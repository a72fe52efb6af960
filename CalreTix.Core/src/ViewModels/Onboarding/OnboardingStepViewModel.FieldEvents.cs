/*
 * Routes a validated button field to the popup, upload or add-child command that fits its
 * configuration, and passes add-child, add-ancestor and dependent-field events on to async
 * helpers. Each button branch finds a popup window by the number in a "PopUpWindowId" entry and a
 * base window, either by localized header text or by a "BaseWindowId" entry. It then packs both,
 * with the view model's ProcessId, OnboardingId and UserEmail, into a DefaultPopupParameterModel.
 * Branches are tested in order and only the first match runs. Non-button fields, and buttons that
 * match no branch, cause nothing to happen.
 */
using CommunityToolkit.Mvvm.Messaging;
using CalreTix.BusinessLogic;
using CalreTix.Core.Models.Bindable;
using CalreTix.Core.ViewModels.Base;
using CalreTix.Core.Converters;
using CalreTix.Core.BlockModels;
using CalreTix.Core.Models.Onboarding;
using CalreTix.Core.Models.Parameters;
using System.Linq;
using System.Threading.Tasks;

namespace CalreTix.Core.ViewModels.Onboarding
{
    public partial class OnboardingStepViewModel : BaseViewModel<OnboardingStepsParamenterModel, OnboardingFormReturnParameterModel>
    {
        /// <summary>
        /// Handles a field that passed validation by choosing a command from its Type, ResId and
        /// ResInterfaceList entries. Being async void, any exception thrown here, such as from
        /// int.Parse or a null lookup, goes to the synchronization context rather than to the
        /// caller.
        /// </summary>
        private async void OnValidationSuccess(BaseBlockModel fieldItem)
        {
            // Emergency-contact and add-more buttons share this branch and are matched by ResId
            // alone. It is checked first, so these buttons never reach the generic branches below
            // even if they carry "UploadButton" or "PopUpWindowId" entries.
            if (fieldItem.Type == "Button" && (fieldItem.ResId == Constants.BtnEmergencyContact || fieldItem.ResId == Constants.BtnAddMore))
            {
                // List.Find returns null when no entry matches, and int.Parse throws
                // FormatException when Action is not numeric. For example, an Action of "7"
                // selects the popup window whose WindowNo is 7.
                var popupStepData = PopupWindowItemSource.Find(w => w.WindowNo == int.Parse(fieldItem.ResInterfaceList.Find(b => b.Type == "PopUpWindowId").Action));
                // The base window is matched by comparing its Header to the localized
                // emergency-contact header, so the result depends on the current language's text.
                // FirstOrDefault yields null when nothing matches, and that null is passed on
                // unchanged.
                var baseStepData = BaseWindowItemSource.Where(x => x.Header == LocalizationService.GetLocalizedString(Constants.HdrEmergencyContact)).FirstOrDefault();
                // The header passed here comes from the "hdrAddEmergencyContact" key and may be
                // replaced below. The action label is "Save".
                var param = new DefaultPopupParameterModel(popupStepData,
                                                        baseStepData,
                                                        true,
                                                        true,
                                                        false,
                                                        LocalizationService.GetLocalizedString("hdrAddEmergencyContact"),
                                                        false,
                                                        fieldItem.DependentFieldId,
                                                        ProcessId,
                                                        OnboardingId,
                                                        0,
                                                        UserEmail,
                                                        false,
                                                        "Save",
                                                        null,
                                                        true,
                                                        true);
                // The count and null checks run before Exists, so a popup with no setup entries
                // keeps the header given to the constructor.
                if (popupStepData.SetupInterfaceList != null && popupStepData.SetupInterfaceList.Count > 0)
                {
                    // A "TitleChange" entry overrides HeaderTitle. Its Action is a localization
                    // key, not literal text.
                    if (popupStepData.SetupInterfaceList.Exists(b => b.Type == "TitleChange"))
                        param.HeaderTitle = LocalizationService.GetLocalizedString(popupStepData.SetupInterfaceList.Find(s => s.Type == "TitleChange").Action);
                }
                // Execute's result is not awaited here, so this handler does not wait for the
                // popup.
                PopupButtonClickedCommand.Execute(param);
                // Task.CompletedTask is already complete, so this await finishes without
                // suspending the method.
                await Task.CompletedTask;
            }
            else if (fieldItem.Type == "Button" && fieldItem.ResId == Constants.BtnAddressHistory)
            {
                // Same popup lookup as the first branch, used here for the address-history button.
                var popupStepData = PopupWindowItemSource.Find(w => w.WindowNo == int.Parse(fieldItem.ResInterfaceList.Find(b => b.Type == "PopUpWindowId").Action));
                // Unlike the emergency-contact branch, the base window number is read from a
                // "BaseWindowId" entry in the popup's own SetupInterfaceList.
                var baseStepData = BaseWindowItemSource.Where(w => w.WindowNo == int.Parse(popupStepData.SetupInterfaceList.Find(b => b.Type == "BaseWindowId").Action)).FirstOrDefault();
                // This branch uses the popup's own Header as the title, passes true as the
                // thirteenth argument and false as the last, and labels the action "Submit".
                var param = new DefaultPopupParameterModel(popupStepData,
                                                       baseStepData,
                                                       true,
                                                       true,
                                                       false,
                                                       popupStepData.Header,
                                                       false,
                                                       fieldItem.DependentFieldId,
                                                       ProcessId,
                                                       OnboardingId,
                                                       0,
                                                       UserEmail,
                                                       true,
                                                       "Submit",
                                                       null,
                                                       true,
                                                       false);
                // Gives the same optional "TitleChange" override as the first branch.
                if (popupStepData.SetupInterfaceList != null && popupStepData.SetupInterfaceList.Count > 0)
                {
                    if (popupStepData.SetupInterfaceList.Exists(b => b.Type == "TitleChange"))
                        param.HeaderTitle = LocalizationService.GetLocalizedString(popupStepData.SetupInterfaceList.Find(s => s.Type == "TitleChange").Action);
                }

                // The address-history popup goes through the same command as the emergency-contact
                // popup. Only the parameters differ.
                PopupButtonClickedCommand.Execute(param);
                await Task.CompletedTask;
            }
            else if (fieldItem.Type == "Button" && fieldItem.ResInterfaceList != null && fieldItem.ResInterfaceList.Count > 0 && fieldItem.ResInterfaceList.Exists(a => a.Type == "UploadButton"))
            {
                // The cast throws InvalidCastException if an upload button's block is not an
                // MivarexButtonControlBlockModel.
                var tupleBlockModel = ((MivarexButtonControlBlockModel)fieldItem);
                // Upload buttons are recognised by an "UploadButton" entry but still need a
                // "PopUpWindowId" entry for this lookup.
                var popupStepData = PopupWindowItemSource.Find(w => w.WindowNo == int.Parse(fieldItem.ResInterfaceList.Find(b => b.Type == "PopUpWindowId").Action));
                // The base window is found by the localized My Documents header, not by a window
                // number.
                var baseStepData = BaseWindowItemSource.Where(x => x.Header == LocalizationService.GetLocalizedString(Constants.HdrMyDocuments)).FirstOrDefault();
                // Wraps the popup parameters together with the cast button block, so the upload
                // command receives both. The header key is taken by position from the third
                // ResInterfaceList entry, so the list needs at least three entries or the index
                // throws ArgumentOutOfRangeException.
                var tupleParams =
                       new OnboardingUploadButtonParameterModel(new DefaultPopupParameterModel(popupStepData,
                                                                                              baseStepData,
                                                                                              true,
                                                                                              true,
                                                                                              false,
                                                                                              LocalizationService.GetLocalizedString(fieldItem.ResInterfaceList[2].Action),
                                                                                              true,
                                                                                              fieldItem.DependentFieldId,
                                                                                              ProcessId,
                                                                                              OnboardingId,
                                                                                              0,
                                                                                              UserEmail,
                                                                                              false,
                                                                                              "Save",
                                                                                              null,
                                                                                              true,
                                                                                              true),
                                                           tupleBlockModel);
                // Upload buttons use their own command instead of PopupButtonClickedCommand, and
                // no "TitleChange" override is applied.
                UploadButtonClickedCommand.Execute(tupleParams);
                await Task.CompletedTask;
            }
            else if (fieldItem.Type == "Button" && fieldItem.ResInterfaceList != null && fieldItem.ResId == Constants.BtnAddChild && fieldItem.ResInterfaceList.Count > 0 && fieldItem.ResInterfaceList.Exists(a => a.Type == "DashedBorderButton"))
            {
                // This branch only runs for BtnAddChild buttons that carry a "DashedBorderButton"
                // entry. Upload buttons are caught by the branch above first.
                var popupStepData = PopupWindowItemSource.Find(w => w.WindowNo == int.Parse(fieldItem.ResInterfaceList.Find(b => b.Type == "PopUpWindowId").Action));
                // Here "BaseWindowId" is read from the button's own ResInterfaceList, not from the
                // popup's setup entries as in the address-history branch.
                var baseStepData = BaseWindowItemSource.FirstOrDefault(x => x.WindowNo == int.Parse(fieldItem.ResInterfaceList.Find(b => b.Type == "BaseWindowId").Action));
                // The header again comes from the third ResInterfaceList entry. The action label
                // is "Submit".
                var param = new DefaultPopupParameterModel(popupStepData,
                                                           baseStepData,
                                                           true,
                                                           true,
                                                           false,
                                                           LocalizationService.GetLocalizedString(fieldItem.ResInterfaceList[2].Action),
                                                           true,
                                                           fieldItem.DependentFieldId,
                                                           ProcessId,
                                                           OnboardingId,
                                                           0,
                                                           UserEmail,
                                                           false,
                                                           "Submit",
                                                           null,
                                                           true,
                                                           true);
                // Goes to AddChildCommand, and no "TitleChange" override is applied.
                AddChildCommand.Execute(param);
                await Task.CompletedTask;
            }
            else if (fieldItem.Type == "Button" && fieldItem.ResInterfaceList != null && fieldItem.ResInterfaceList.Count > 0 && fieldItem.ResInterfaceList.Exists(a => a.Type == "PopUpWindowId"))
            {
                // This branch looks up the popup window number from the "PopUpWindowId"
                // entry, the same entry its condition checks for.
                var popupStepData = PopupWindowItemSource.Find(w => w.WindowNo == int.Parse(fieldItem.ResInterfaceList.Find(b => b.Type == "PopUpWindowId").Action));
                // The base window number comes from the popup's SetupInterfaceList, as in the
                // address-history branch.
                var baseStepData = BaseWindowItemSource.Where(w => w.WindowNo == int.Parse(popupStepData.SetupInterfaceList.Find(b => b.Type == "BaseWindowId").Action)).FirstOrDefault();
                // This fallback handles any remaining button with a popup id. It uses the third
                // ResInterfaceList entry as the header key and "Submit" as the action label.
                var param = new DefaultPopupParameterModel(popupStepData,
                                                 baseStepData,
                                                 true,
                                                 true,
                                                 false,
                                                 LocalizationService.GetLocalizedString(fieldItem.ResInterfaceList[2].Action),
                                                 false,
                                                 fieldItem.DependentFieldId,
                                                 ProcessId,
                                                 OnboardingId,
                                                 0,
                                                 UserEmail,
                                                 false,
                                                 "Submit",
                                                 null,
                                                 true,
                                                 true);
                // Gives the same optional "TitleChange" override as the other popup branches.
                if (popupStepData.SetupInterfaceList != null && popupStepData.SetupInterfaceList.Count > 0)
                {
                    if (popupStepData.SetupInterfaceList.Exists(b => b.Type == "TitleChange"))
                        param.HeaderTitle = LocalizationService.GetLocalizedString(popupStepData.SetupInterfaceList.Find(s => s.Type == "TitleChange").Action);
                }
                PopupButtonClickedCommand.Execute(param);
                await Task.CompletedTask;
            }
        }

        /// <summary>
        /// async void wrapper, so a failure in AddChildItem cannot be observed by whoever raised
        /// the event.
        /// </summary>
        private async void OnAddChildClicked(AddChildParameterModel tupleParams, BaseBlockModel fieldItem)
        {
            await AddChildItem(tupleParams, fieldItem);
        }

        /// <summary>
        /// Same pattern as OnAddChildClicked, passing the parameters and block on to
        /// AddAncestorItem.
        /// </summary>
        private async void OnAddAncestorClicked(AddChildParameterModel tupleParams, BaseBlockModel fieldItem)
        {
            await AddAncestorItem(tupleParams, fieldItem);
        }

        /// <summary>
        /// Passes the arguments on in a different order from the event signature: the field block
        /// first, then the bindable step model, then the dependent-field parameters.
        /// </summary>
        private async void OnDependentFieldChanged(DependentFieldParameterModel tupleParameter, BaseBlockModel fieldItem, OnboardingStepBindableModel onboardingStepBindableModel)
        {
            await GetDependentDropdownData(fieldItem, onboardingStepBindableModel, tupleParameter);
        }

    }
}
