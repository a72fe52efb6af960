/*
 * Handles the card-view lists on an onboarding step: it deletes a card after the user confirms,
 * edits a card through a popup, reloads the current step, and opens the popups that add child or
 * ancestor items. Every method works on the step at BaseWindowItemSource[CurrentIndex - 1], so
 * CurrentIndex is treated as 1-based. Delete and edit change the card data in place and set
 * IsPopupDataUpdatedToModel to false while they do, then back to true afterwards on most paths. A
 * delete can also remove a contact through _onboardingService and then reload the step with
 * RefreshCurrentStep. The add methods only build a DefaultPopupParameterModel and hand it to a
 * command.
 */
using System.Collections.Generic;
using CalreTix.BusinessLogic;
using static CalreTix.BusinessLogic.Constants;
using GlobalModels = CalreTix.BusinessLogic.Models.Onboarding;
using CalreTix.BusinessLogic.Services.Interfaces;
using CalreTix.Core.BlockModels;
using CalreTix.Core.Enums;
using CalreTix.Core.Models.Bindable;
using CalreTix.Core.Models.Parameters;
using CalreTix.Core.Services;
using CalreTix.Core.Services.Interfaces;
using CalreTix.Core.ViewModels.Base;
using CalreTix.Core.ViewModels.Onboarding.Handler.LoadHandler;
using Microsoft.Maui.Controls;
using Newtonsoft.Json;

using System;
using System.Linq;
using System.Threading.Tasks;

namespace CalreTix.Core.ViewModels.Onboarding
{
    public partial class OnboardingStepViewModel : BaseViewModel<OnboardingStepsParamenterModel, OnboardingFormReturnParameterModel>
    {
        /// <summary>
        /// Resets the popup step's fields so the popup opens blank next time: inputs get empty
        /// text, checkboxes are unchecked and chips are deselected. Other control types are left as
        /// they are. A null model or an empty Fields list does nothing.
        /// </summary>
        public void CleanDescendentDataFromPopupWindowFields(OnboardingStepBindableModel popupStepBindableModel)
        {
            // Delete Descendant Data from the Editable Data

            if (popupStepBindableModel != null)
            {
                if (popupStepBindableModel.Fields != null && popupStepBindableModel.Fields.Count > 0)
                {
                    foreach (var popupVisibleField in popupStepBindableModel.Fields)
                    {
                        // Enum.Parse is case-sensitive and throws ArgumentException when Type is
                        // not a ControlTypes name, so one unknown type stops the loop and the
                        // exception goes to the caller.
                        var PopupControlType = (ControlTypes)Enum.Parse(typeof(ControlTypes), popupVisibleField.Type);
                        switch (PopupControlType)
                        {
                            case ControlTypes.Input:
                                popupVisibleField.Text = string.Empty;
                                break;
                            case ControlTypes.Checkbox:
                                // The checkbox reset applies only when the field is a
                                // MivarexCheckboxBlockModel. Both IsChecked and IsCheckboxSelected
                                // are cleared so the two flags stay in step.
                                if (popupVisibleField is MivarexCheckboxBlockModel mivarexCheckboxBlockModel)
                                {
                                    mivarexCheckboxBlockModel.IsChecked = false;
                                    mivarexCheckboxBlockModel.IsCheckboxSelected = false;
                                }
                                break;

                            case ControlTypes.CardViewChips:
                                if (popupVisibleField.StaticData != null)
                                {
                                    // Each chip option is deselected, but the options themselves
                                    // stay in StaticData.
                                    foreach (var staticData in popupVisibleField.StaticData)
                                    {
                                        staticData.IsSelected = false;
                                    }
                                }
                                break;
                        }

                    }
                }
            }

        }

        /// <summary>
        /// Deletes the selected card view item after the user confirms it
        /// </summary>
        public async Task DeleteCardViewItem(CardViewDeleteParameterModel cardViewDeleteParameterModel)
        {
            Logger.Log("Enter", nameof(DeleteCardViewItem));
            try
            {
                // The confirmation dialog is built from the current step. Index CurrentIndex - 1
                // assumes CurrentIndex is 1-based; a value of 0 throws and the error ends in the
                // catch below.
                DialogViewParameterModel dialogViewParameterModel = new(BaseWindowItemSource[CurrentIndex - 1],
                    TypeButton.DisplayConfirmationButton, string.Empty, cardViewDeleteParameterModel.DialogMessage, "");

                // Only ReturnButton.Confirm goes on to delete. Any other result, including the
                // Cancel given as ReturnData in the PopupClear argument, reaches the logging
                // branch, and nothing is changed.
                ReturnButton ConfirmationvResult = (ReturnButton)await NavigationService.ShowPopupAsync<DialogViewModel>(viewModel =>
                {
                    viewModel.Prepare(dialogViewParameterModel);
                }, new PopupClear() { ReturnData = ReturnButton.Cancel });

                if (ConfirmationvResult == ReturnButton.Confirm)
                {
                    // Nothing is removed unless the card's key-value pairs are non-empty and the
                    // bindable model is present.
                    if (cardViewDeleteParameterModel.KeyValuePairs != null
                        && cardViewDeleteParameterModel.KeyValuePairs.Count > 0 && cardViewDeleteParameterModel.BindableModel != null)
                    {

                        //Used to call api after deleting data
                        if (cardViewDeleteParameterModel.BindableModel.ResInterfaceList != null
                        && cardViewDeleteParameterModel.BindableModel.ResInterfaceList.Count > 0)
                        {
                            if (cardViewDeleteParameterModel.BindableModel.ResInterfaceList.Exists(x => x.Type == "DeleteData"))
                            {
                                // A server-side delete happens only when the first DeleteData
                                // entry has the Action DeletePersonalContact.
                                if (cardViewDeleteParameterModel.BindableModel.ResInterfaceList.Find(x => x.Type == "DeleteData").Action == "DeletePersonalContact")
                                {
                                    // The field source defaults to the current step. A
                                    // PopUpWindowId entry redirects it to the Itemsource step
                                    // whose WindowNo, as a string, equals that entry's Action. If
                                    // no step matches, the result is null and reading .Fields
                                    // throws into the catch.
                                    var PopUpParameterDetails = BaseWindowItemSource[CurrentIndex - 1];
                                    var resInterface = cardViewDeleteParameterModel.BindableModel.ResInterfaceList.FirstOrDefault(a => a.Type == "PopUpWindowId");
                                    if (resInterface != null)
                                    {
                                        string popupStepNo = resInterface.Action;
                                        PopUpParameterDetails = Itemsource
                                      .FirstOrDefault(st => st.WindowNo.ToString() == popupStepNo);
                                    }
                                    // The field whose MappingField is "2" supplies the key. Its
                                    // No, as a string, is looked up in the card's pairs. For
                                    // example, if that field's No is 7, the value under key "7" is
                                    // the id passed to DeleteEmergencyContact.
                                    var itemToDelete = PopUpParameterDetails.Fields.FirstOrDefault(a => a.MappingField == "2");
                                    if (itemToDelete != null)
                                    {
                                        if (cardViewDeleteParameterModel.KeyValuePairs.TryGetValue(itemToDelete.No.ToString(), out string itemToDeleteValue))
                                        {
                                            // IsBusy covers the three awaited calls. If one of
                                            // them throws, the catch resets it.
                                            IsBusy = true;
                                            await _onboardingService.DeleteEmergencyContact(itemToDeleteValue);
                                            // Refresh the Contact Information
                                            await _onboardingService.GetRegisteredInfo();
                                            // RefreshCurrentStep sets and clears IsBusy itself, so
                                            // the reset after it only restates false.
                                            await RefreshCurrentStep();
                                            IsBusy = false;
                                        }
                                    }
                                }
                            }
                        }

                        // The flag stays false while the local lists are changed and is set back
                        // to true at the end of this branch. The catch does not restore it, so an
                        // exception leaves it false.
                        IsPopupDataUpdatedToModel = false;

                        // This flag makes the two Button branches exclusive. When the window-14
                        // branch claims the delete, the general branch below is skipped.
                        bool isEmergencyContactHandled = false;

                        // For EmergencyContact
                        if (cardViewDeleteParameterModel.BindableModel.Type == "Button")
                        {
                            // The current step's WindowNo is compared as the string "14".
                            if (BaseWindowItemSource[CurrentIndex - 1].WindowNo.ToString() == "14")
                            {
                                if (cardViewDeleteParameterModel.BindableModel.ResInterfaceList.Exists(x => x.Type == "CardViewFillData"))
                                {
                                    isEmergencyContactHandled = true;
                                    // The CardViewFillData Action names the MappingField of the
                                    // current-step field that holds the card rows.
                                    var cardViewDetailsMappingFiledId = cardViewDeleteParameterModel.BindableModel.ResInterfaceList.Find(x => x.Type == "CardViewFillData").Action;
                                    if (!string.IsNullOrEmpty(cardViewDetailsMappingFiledId))
                                    {
                                        var cardViewDetailsBaseModel = BaseWindowItemSource[CurrentIndex - 1].Fields.Find(y => y.MappingField == cardViewDetailsMappingFiledId);
                                        if (cardViewDetailsBaseModel != null)
                                        {
                                            if (cardViewDetailsBaseModel.ArrayData != null && cardViewDetailsBaseModel.ArrayData.Count > 0)
                                            {
                                                var buttonModel = (MivarexButtonControlBlockModel)cardViewDeleteParameterModel.BindableModel;
                                                // List.Remove on these dictionaries uses reference
                                                // equality, because Dictionary does not override
                                                // Equals. So the card field and the button each lose
                                                // the row only if they hold this exact dictionary
                                                // instance.
                                                cardViewDetailsBaseModel.ArrayData.Remove(cardViewDeleteParameterModel.KeyValuePairs);
                                                buttonModel.ArrayData.Remove(cardViewDeleteParameterModel.KeyValuePairs);
                                                // The button goes back to the dashed style with its
                                                // localized label. " *" is appended when IsRequired
                                                // is true, so a required button labelled "Add" reads
                                                // "Add *".
                                                buttonModel.ButtonType = ButtonType.DashedBorderButton;
                                                buttonModel.ButtonName = LocalizationService.GetLocalizedString(buttonModel.ResId);
                                                buttonModel.ButtonName = buttonModel.IsRequired ? buttonModel.ButtonName + " *" : buttonModel.ButtonName;
                                            }
                                        }

                                    }
                                }
                            }
                        }

                        // For other buttons
                        if (!isEmergencyContactHandled && cardViewDeleteParameterModel.BindableModel.Type == "Button")
                        {
                            if (cardViewDeleteParameterModel.BindableModel.ResInterfaceList.Exists(x => x.Type == "CardViewFillData"))
                            {
                                var cardViewDetailsMappingFiledId = cardViewDeleteParameterModel.BindableModel.ResInterfaceList.Find(x => x.Type == "CardViewFillData").Action;
                                if (!string.IsNullOrEmpty(cardViewDetailsMappingFiledId))
                                {
                                    var cardViewDetailsBaseModel = BaseWindowItemSource[CurrentIndex - 1].Fields.Find(y => y.MappingField == cardViewDetailsMappingFiledId);
                                    if (cardViewDetailsBaseModel != null)
                                    {
                                        if (cardViewDetailsBaseModel.ArrayData != null && cardViewDetailsBaseModel.ArrayData.Count > 0)
                                        {
                                            // "Item1" is removed from the caller's dictionary
                                            // before matching, so the dictionary is changed even
                                            // if no row is found.
                                            cardViewDeleteParameterModel.KeyValuePairs.Remove("Item1");

                                            // When there is no ChildIndex key, FirstOrDefault
                                            // yields a default pair with a null Value, and the
                                            // check below skips the removal.
                                            var childIndex = cardViewDeleteParameterModel.KeyValuePairs
                                            .Where(x => x.Key == "ChildIndex").FirstOrDefault();

                                            if (!string.IsNullOrEmpty(childIndex.Value))
                                            {
                                                var buttonListModel = (MivarexButtonListBlockModel)cardViewDeleteParameterModel.BindableModel;
                                                // A dictionary acts as a collection of pairs here,
                                                // so Contains matches a row whose "ChildIndex" has
                                                // the same value. For example, ChildIndex "2"
                                                // selects the first row holding ("ChildIndex", "2").
                                                var itemToDataRemove = buttonListModel.ArrayData.Where(x => x.Contains(
                                                new KeyValuePair<string, string>("ChildIndex", childIndex.Value))).FirstOrDefault();

                                                // The matched row is removed from the button list
                                                // and then from the card field.
                                                // UpdateDescendantUIAfterDelete gets the parsed
                                                // index, and int.Parse throws on a non-numeric
                                                // value. If no row matched, Remove(null) returns
                                                // false and nothing is removed.
                                                buttonListModel.ArrayData.Remove(itemToDataRemove);
                                                buttonListModel.UpdateDescendantUIAfterDelete(int.Parse(childIndex.Value));

                                                cardViewDetailsBaseModel.ArrayData.Remove(itemToDataRemove);
                                            }
                                        }
                                    }
                                }
                            }
                        }

                        // The HdrCardView field also loses the passed dictionary, by reference,
                        // and then updates its properties so the list redraws.
                        var descendantCardView = BaseWindowItemSource[CurrentIndex - 1].Fields
                            .Where(x => x.ResId == ConstantPolicy.HdrCardView).FirstOrDefault();
                        if (descendantCardView != null)
                        {
                            descendantCardView.ArrayData.Remove(cardViewDeleteParameterModel.KeyValuePairs);
                            descendantCardView.UpdateProperies();
                        }

                        // Once the button has no rows left and the step has BtnEmergencyContact,
                        // the add button and label are shown again and the add-more button is
                        // hidden. If the label or add-more lookup finds nothing, setting IsVisible
                        // throws into the catch.
                        if (cardViewDeleteParameterModel.BindableModel.ArrayData.Count == 0)
                        {
                            if (BaseWindowItemSource[CurrentIndex - 1].Fields.Exists(x => x.ResId == ConstantPolicy.BtnEmergencyContact))
                            {
                                var addButton = BaseWindowItemSource[CurrentIndex - 1].Fields.Where(x => x.ResId == ConstantPolicy.BtnEmergencyContact).FirstOrDefault();
                                var headerCardview = BaseWindowItemSource[CurrentIndex - 1].Fields.Where(x => x.ResId == ConstantPolicy.LblEmergencyContact).FirstOrDefault();
                                var addMoreButton = BaseWindowItemSource[CurrentIndex - 1].Fields.Where(x => x.ResId == ConstantPolicy.BtnAddMore).FirstOrDefault();
                                addButton.IsVisible = true;
                                headerCardview.IsVisible = true;
                                addMoreButton.IsVisible = false;
                            }
                        }
                        IsPopupDataUpdatedToModel = true;
                    }
                }
                else
                {
                    // Any non-confirm result only logs, and the card data stays as it was.
                    Logger.Log($"Canceled the deleted operation for contact", nameof(DeleteCardViewItem));
                }
            }
            catch (Exception ex)
            {
                // Errors are not rethrown. The busy state is cleared and the error view is shown
                // instead.
                IsBusy = false;
                ShowErrorView(ex);
            }
            finally
            {
                Logger.Log($"Enter", nameof(DeleteCardViewItem));
            }
        }

        /// <summary>
        /// Opens the step's popup with the chosen card row filled in, then applies the popup's
        /// result to the current step according to which button closed it.
        /// </summary>
        public async Task EditCardViewItem(CardViewEditParameterModel cardViewEditParameterModel)
        {
            Logger.Log("Enter", nameof(EditCardViewItem));
            try
            {
                int selectedIndex = 0;
                string selectedDescendantIndex = string.Empty;

                // The popup step is found by matching its Header text to the current step's
                // Header.
                var popupStepBindableModel = PopupWindowItemSource.Where(x => x.Header == BaseWindowItemSource[CurrentIndex - 1].Header).FirstOrDefault();

                // The popup fields are filled from the row's pairs before the popup is shown, so
                // it opens with the current values.
                MapFieldValuesToPopupfieldsForEdit(popupStepBindableModel, cardViewEditParameterModel.KeyValuePairs, cardViewEditParameterModel.Row);

                // A missing key gives a default pair with a null Key and Value, which is why the
                // checks below test both.
                var selctedDescendentField = cardViewEditParameterModel.KeyValuePairs.Where(x => x.Key == "DependentFieldId").FirstOrDefault();
                var selectedChildIndexModel = cardViewEditParameterModel.KeyValuePairs.Where(x => x.Key == "ChildIndex").FirstOrDefault();
                var item1 = cardViewEditParameterModel.KeyValuePairs.Where(x => x.Key == "Item1").FirstOrDefault();

                string title;

                if (!string.IsNullOrEmpty(item1.Value))
                {
                    // The title is the localized "Edit", a space, and then Item1's value. Without
                    // Item1 the popup header is used in lower case, so a header "Contact" gives
                    // "Edit contact".
                    title = $"{LocalizationService.GetLocalizedString("Edit")}{" "}{item1.Value}";
                }
                else
                {
                    title = $"{LocalizationService.GetLocalizedString("Edit")}{" "}{popupStepBindableModel.Header.ToLower()}";
                }

                if (!string.IsNullOrEmpty(selectedChildIndexModel.Key) && !string.IsNullOrEmpty(selectedChildIndexModel.Value))
                {
                    // ChildIndex is parsed as an int, and a non-numeric value throws into the
                    // catch. When ChildIndex is absent, selectedIndex stays 0, which also turns
                    // off the descendant path that needs an index above 0.
                    selectedIndex = int.Parse(selectedChildIndexModel.Value);
                }

                if (!string.IsNullOrEmpty(selctedDescendentField.Key) && !string.IsNullOrEmpty(selctedDescendentField.Value))
                {
                    selectedDescendantIndex = selctedDescendentField.Value;
                }


                // Besides the flags, this passes the popup step, the current step, the title,
                // ProcessId, OnboardingId, the child index, UserEmail, the "Save" label and the
                // selected DependentFieldId.
                DefaultPopupParameterModel baseWindowDefaultPopupModelValues = new(
                    popupStepBindableModel, //PopupWindowStep
                    this.BaseWindowItemSource[CurrentIndex - 1], //BaseWindowStep
                    true,
                    true,
                    false,
                    title,
                    false,
                    string.Empty,
                    ProcessId,
                    OnboardingId,
                    selectedIndex,
                    UserEmail, false, "Save", selectedDescendantIndex, true, true);


                // If the popup is cleared, the fallback result carries ReturnButton.None, which
                // matches no branch below, so nothing changes.
                DialogReturnParameterModel result = (DialogReturnParameterModel)await NavigationService.ShowPopupAsync<DefaultPopupViewModel>(viewModel =>
                {
                    viewModel.Prepare(baseWindowDefaultPopupModelValues);
                }, new PopupClear() { ReturnData = new DialogReturnParameterModel(null, null, null, 0, 0, ReturnButton.None) });

                // After Save the flag is left false, and no data is mapped here.
                if (result.ReturnButton == ReturnButton.Save)
                {
                    IsPopupDataUpdatedToModel = false;
                }
                else if (result.ReturnButton == ReturnButton.Continue)
                {
                    // Continue with data and a descendant index above 0 means a nested row was
                    // edited. The returned DependentFieldId decides whether that row is mapped as
                    // an ancestor or a descendant.
                    if (result.DataReturn != null && result.DataReturn.Count > 0 && result.SelctedDescendentIndex > 0)
                    {
                        IsPopupDataUpdatedToModel = false;

                        // If DependentFieldId is missing, Value is null. No field's No string
                        // equals null, so isAncestor is null and the descendant path runs.
                        string dataWithDescendentField = result.DataReturn.Where(y => y.Key == "DependentFieldId").FirstOrDefault().Value;

                        var isAncestor = BaseWindowItemSource[CurrentIndex - 1].Fields.Find(x => x.No.ToString() == dataWithDescendentField);
                        if (isAncestor != null)
                        {
                            // Both paths map the data into the field models and then into the
                            // card-view models with the same index, then clear the popup's
                            // descendant data so a later add starts blank.
                            MapAncestorDictionaryValueToFieldBindableModel(result.DataReturn, BaseWindowItemSource[CurrentIndex - 1], result.SelctedDescendentIndex, 0, true);
                            MapAncestorDictionaryValueToCardViewFieldBindableModel(result.DataReturn, BaseWindowItemSource[CurrentIndex - 1], result.SelctedDescendentIndex, 0, true);
                            CleanDescendentDataFromPopupWindowFields(popupStepBindableModel);
                        }
                        else
                        {
                            MapDescendentDictionaryValueToFieldBindableModel(result.DataReturn, BaseWindowItemSource[CurrentIndex - 1], result.SelctedDescendentIndex, 0, true);
                            MapDescendentDictionaryValueToCardViewFieldBindableModel(result.DataReturn, BaseWindowItemSource[CurrentIndex - 1], result.SelctedDescendentIndex, 0, true);
                            CleanDescendentDataFromPopupWindowFields(popupStepBindableModel);
                        }
                        IsPopupDataUpdatedToModel = true;
                    }
                    else if (result.DataReturn != null && result.DataReturn.Count > 0)
                    {
                        // Without a descendant index, the data is written to the hidden fields of
                        // the edited Row. The flag is not changed on this path.
                        MapHiddenDictionaryValueToFieldBindableModel(result.DataReturn, BaseWindowItemSource[CurrentIndex - 1], cardViewEditParameterModel.Row, true);
                        CleanDataFromPopupWindowFields(popupStepBindableModel, false);
                    }
                }
                else if (result.ReturnButton == ReturnButton.LaunchSignpadControl)
                {
                    // Before opening the sign pad, the popup values are cleared and the step is
                    // reloaded.
                    CleanDataFromPopupWindowFields(popupStepBindableModel, false);
                    await RefreshCurrentStep();
                }
                else if (result.ReturnButton == ReturnButton.Cancel)
                {
                    // Cancel discards both the ordinary and the descendant values in the popup.
                    CleanDataFromPopupWindowFields(popupStepBindableModel, false);
                    CleanDescendentDataFromPopupWindowFields(popupStepBindableModel);
                }
            }
            catch (Exception ex)
            {
                // The error view is shown. IsBusy is not changed here, and RefreshCurrentStep
                // resets it when it fails.
                ShowErrorView(ex);
            }
            finally
            {
                Logger.Log("Enter", nameof(EditCardViewItem));
            }
        }

        /// <summary>
        /// Refreshes the UI with the updated popup window values
        /// </summary>
        private async Task RefreshCurrentStep()
        {
            try
            {
                // Reloads the current step through the load handler's "LoadStepData" request,
                // passing Itemsource, the current step and the fixed country "NL".
                // IsProfileDataUpdatedToModel stays false for the whole load.
                IsBusy = true;
                IsProfileDataUpdatedToModel = false;
                var currentWindow = BaseWindowItemSource[CurrentIndex - 1];
                OnboardingHandelModelParameter model = new()
                {
                    Itemsource = Itemsource,
                    BaseWindowSteps = currentWindow,
                    Country = "NL"
                };

                await LoadHander.HandleRequestAsync("LoadStepData", model);
                // The header is compared with the localized emergency-contact text. Only a
                // DynamicCardViewListBlockModel in the first field is told to update, and an empty
                // Fields list throws here.
                if (currentWindow.Header == LocalizationService.GetLocalizedString(ConstantPolicy.HdrEmergencyContact)
                    && currentWindow.Fields != null && currentWindow.Fields[0] is DynamicCardViewListBlockModel)
                {
                    currentWindow.Fields[0].UpdateProperies();
                }
                IsProfileDataUpdatedToModel = true;

                // An optional command lets the step run its own refresh after the reload. It is
                // executed with a null parameter.
                if (currentWindow.RefreshDataCommand != null)
                {
                    currentWindow.RefreshDataCommand.Execute(null);
                }
                IsBusy = false;
            }
            catch (Exception ex)
            {
                // Failures are logged, the busy state and profile flag are restored, and the
                // error is passed on to the caller's catch.
                Logger.Log(ex.Message, nameof(RefreshCurrentStep));
                IsProfileDataUpdatedToModel = true;
                IsBusy = false;
                throw;
            }

        }

        /// <summary>
        /// Opens the popup that adds a child item. The popup and base windows are found by parsing
        /// the PopUpWindowId and BaseWindowId Actions as ints and matching them to WindowNo. A
        /// missing entry or a non-numeric Action throws, and nothing here catches it.
        /// </summary>
        public async Task AddChildItem(AddChildParameterModel tupleParams, BaseBlockModel fieldItem)
        {
            // The field's old validation error is cleared before the popup opens.
            fieldItem.Error = string.Empty;
            var PopUpParameterDetails = PopupWindowItemSource.Find(
                            w => w.WindowNo == int.Parse(fieldItem.ResInterfaceList.Find(
                                b => b.Type == "PopUpWindowId").Action));

            var BaseParameterDetails = this.BaseWindowItemSource.Where(
                                x => x.WindowNo == int.Parse(fieldItem.ResInterfaceList.Find(
                                    b => b.Type == "BaseWindowId").Action)).FirstOrDefault();

            // The title is Name, a space and then Count, so "Child" with Count 2 gives "Child 2".
            // Count is also passed as the item index, and no descendant id is given.
            DefaultPopupParameterModel popupMode = new(
            PopUpParameterDetails, BaseParameterDetails,
            true,
            true,
            false,
            tupleParams.Name + " " + tupleParams.Count.ToString(),
            false, fieldItem.DependentFieldId, this.ProcessId,
            this.OnboardingId, tupleParams.Count,
            this.UserEmail, false, "Save", null, true, true);

            // The popup is opened through the command and not awaited. The await on
            // Task.CompletedTask only keeps the async signature, so the method returns as soon as
            // the command has been started.
            AddChildCommand.Execute(popupMode);

            await Task.CompletedTask;
        }

        /// <summary>
        /// Works like AddChildItem but executes AddAncestorCommand. The title is Name alone, and
        /// ButtonFieldNo is passed where EditCardViewItem passes the selected descendant id.
        /// </summary>
        public async Task AddAncestorItem(AddChildParameterModel tupleParams, BaseBlockModel fieldItem)
        {
            // The field's previous error text is cleared before the lookups, which throw on a
            // missing or non-numeric window id.
            fieldItem.Error = string.Empty;
            var PopUpParameterDetails = PopupWindowItemSource.Find(
                            w => w.WindowNo == int.Parse(fieldItem.ResInterfaceList.Find(
                                b => b.Type == "PopUpWindowId").Action));
            var BaseParameterDetails = this.BaseWindowItemSource.Where(
                                x => x.WindowNo == int.Parse(fieldItem.ResInterfaceList.Find(
                                    b => b.Type == "BaseWindowId").Action)).FirstOrDefault();

            DefaultPopupParameterModel popupMode = new(
                PopUpParameterDetails, BaseParameterDetails,
                true,
                true,
                false,
                tupleParams.Name,
                false, fieldItem.DependentFieldId, this.ProcessId,
                this.OnboardingId, tupleParams.Count,
                this.UserEmail, false, "Save", tupleParams.ButtonFieldNo, true, true);

            // The command opens the popup and this method does not wait for it to close, so the
            // caller sees the task finish at once.
            AddAncestorCommand.Execute(popupMode);

            await Task.CompletedTask;
        }
    }
}
