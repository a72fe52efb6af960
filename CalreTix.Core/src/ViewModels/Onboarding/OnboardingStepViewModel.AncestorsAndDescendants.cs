/*
 * Merges dictionaries of ancestor and descendant details into the onboarding step's field models,
 * and reacts to dropdown changes on the step. Descendant entries carry a "ChildIndex" value and go
 * into the field whose ResId is "btnAddChild", or into a card field that a "CardViewFillData"
 * resource points to by MappingField. Ancestor entries carry a "DependentFieldId" that names the
 * No of the field they belong to. In edit mode an existing entry is replaced at its position;
 * otherwise the entry is inserted or appended. GetDependentDropdownData stores the dropdown
 * choice, trims child entries when the children count drops, and then reloads a dependent dropdown
 * through the load handler.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CalreTix.BusinessLogic;
using CalreTix.Core.BlockModels;
using CalreTix.Core.Helpers;
using CalreTix.Core.Models.Bindable;
using CalreTix.Core.Models.Parameters;
using CalreTix.Core.Services.Interfaces;
using CalreTix.Core.ViewModels.Base;
using Microsoft.Maui.Storage;
using Newtonsoft.Json.Linq;
using SQLite;
using System.Collections.ObjectModel;
using CalreTix.Core.Enums;
using static CalreTix.BusinessLogic.Constants;
using CalreTix.BusinessLogic.Models.Onboarding;
using CalreTix.BusinessLogic.Models;
using Microsoft.AspNetCore.SignalR.Client;
using CalreTix.Core.Services;

namespace CalreTix.Core.ViewModels.Onboarding
{
    public partial class OnboardingStepViewModel : BaseViewModel<OnboardingStepsParamenterModel, OnboardingFormReturnParameterModel>
    {
        #region [ Methods ]

        /// <summary>
        /// Mapping Childrens data into Fields
        /// </summary>
        /// <param name="keyValuePairs"></param>
        /// <param name="stepBindableModel"></param>
        /// <param name="selectedDescendentIndex"></param>
        /// <param name="index"></param>
        /// <param name="isEditCardView"></param>
        public void MapDescendentDictionaryValueToFieldBindableModel(Dictionary<string, string> keyValuePairs, OnboardingStepBindableModel stepBindableModel, int selectedDescendentIndex, int? index = 0, bool isEditCardView = false)
        {
            // A null or empty dictionary makes the method return without touching any field.
            if (keyValuePairs != null && keyValuePairs.Count > 0)
            {
                int? indexValue;
                // Only the first field with ResId "btnAddChild" is used; if the step has none, the
                // entry is dropped silently.
                var previousDataSaved = stepBindableModel.Fields.Where(x => x.ResId == "btnAddChild").FirstOrDefault();
                if (previousDataSaved != null)
                {
                    // The entry is found by any value equal to the index text, not only the
                    // ChildIndex value. For example, with selectedDescendentIndex 2, the first
                    // dictionary that has a ChildIndex key and any value "2" matches. If nothing
                    // matches, IndexOf returns -1, and if ArrayData is null the result is null.
                    indexValue = previousDataSaved.ArrayData?.IndexOf(previousDataSaved.ArrayData?.Where(x => x.ContainsKey("ChildIndex") && x.ContainsValue(selectedDescendentIndex.ToString())).FirstOrDefault());
                    // The replace path needs a found entry and a list longer than index, which
                    // defaults to 0. A null index makes the comparison false, so the add path runs
                    // instead.
                    if (isEditCardView && indexValue != null && indexValue >= 0 && previousDataSaved.ArrayData.Count > index)
                    {
                        // The explicit cast throws InvalidCastException when the btnAddChild field
                        // is not a MivarexButtonListBlockModel.
                        MivarexButtonListBlockModel? table = (MivarexButtonListBlockModel)previousDataSaved;
                        table.ArrayData.RemoveAt(indexValue.Value);
                        table.ArrayData.Insert(indexValue.Value, keyValuePairs);
                        // The return skips the add path below, so an edited child keeps its card
                        // position and is never duplicated.
                        table.BindDataToCardView();
                        return;
                    }
                    else
                    {
                        MivarexButtonListBlockModel? table = (MivarexButtonListBlockModel)previousDataSaved;
                        if (table.ArrayData != null)
                        {
                            // selectedDescendentIndex is 1-based. With 3 entries, child 2 goes in
                            // at position 1 and the old second entry moves down; child 5 with 3
                            // entries is appended at the end. An index of 0 would make Insert
                            // receive -1 and throw.
                            if (table.ArrayData.Count >= selectedDescendentIndex)
                            {
                                table.ArrayData.Insert(selectedDescendentIndex - 1, keyValuePairs);
                            }
                            else
                            {
                                table.ArrayData.Add(keyValuePairs);
                            }
                        }
                        else
                        {
                            // When no list exists yet, both collections are created and
                            // UpdateProperies runs before the first entry is added.
                            table.MivarexButtonBlockModelList = new ObservableCollection<BaseBlockModel>();
                            table.ArrayData = new ObservableCollection<Dictionary<string, string>>();
                            table.UpdateProperies();
                            table.ArrayData.Add(keyValuePairs);
                        }
                        table.BindDataToCardView();
                    }
                }
            }
        }

        /// <summary>
        /// To map Descendent values to CardView Control Dynamic FieldBlockModel
        /// </summary>
        /// <param name="keyValuePairs"></param>
        /// <param name="stepBindableModel"></param>
        /// <param name="selectedDescendentIndex"></param>
        /// <param name="index"></param>
        /// <param name="isEditCardView"></param>
        public void MapDescendentDictionaryValueToCardViewFieldBindableModel(Dictionary<string, string> keyValuePairs, OnboardingStepBindableModel stepBindableModel, int selectedDescendentIndex, int? index = 0, bool isEditCardView = false)
        {
            int? indexValue;

            // Precondition: the step must contain a btnAddChild field, because it is dereferenced
            // below without a check.
            var previousDataSaved = stepBindableModel.Fields.Where(x => x.ResId == "btnAddChild").FirstOrDefault(); //Chidren Data

            indexValue = previousDataSaved.ArrayData?.IndexOf(previousDataSaved.ArrayData?.Where(x => x.ContainsKey("ChildIndex") && x.ContainsValue(selectedDescendentIndex.ToString())).FirstOrDefault());
            // The CardViewFillData action holds the MappingField of the separate card field that
            // receives the data; without that resource nothing is stored.
            if (previousDataSaved.ResInterfaceList.Exists(x => x.Type == "CardViewFillData"))
            {
                var popupWindoId = previousDataSaved.ResInterfaceList.Find(s => s.Type == "PopUpWindowId")?.Action;

                // This takes the first popup source whose WindowNo, as text, equals the
                // PopUpWindowId action; it is null when either is missing.
                var popupItemSource = PopupWindowItemSource.Where(y => y.WindowNo.ToString() == popupWindoId).FirstOrDefault();


                string cardViewDetailsMappingFiledId = previousDataSaved.ResInterfaceList.Find(x => x.Type == "CardViewFillData").Action;
                if (!string.IsNullOrEmpty(cardViewDetailsMappingFiledId))
                {
                    var field = stepBindableModel.Fields.Find(y => y.MappingField == cardViewDetailsMappingFiledId);
                    if (field != null && field.ArrayData != null)
                    {
                        // The replace position is taken from the btnAddChild list, not the card
                        // list, so both lists are expected to keep their entries in the same
                        // order.
                        if (isEditCardView && field.ArrayData.Count > index && indexValue != null && indexValue >= 0)
                        {
                            field.ArrayData.RemoveAt(indexValue.Value);
                            field.ArrayData.Insert(indexValue.Value, keyValuePairs);
                            return;
                        }
                        else if (field.ArrayData != null)
                        {
                            // Dictionary Contains compares references, so the same instance is not
                            // added twice, but a copy with equal content still would be.
                            if (field.ArrayData.Contains(keyValuePairs))
                            {
                                return;
                            }
                            // Same 1-based placement as for the children field: insert at
                            // selectedDescendentIndex - 1 when the list is long enough, otherwise
                            // append.
                            if (field.ArrayData.Count >= selectedDescendentIndex)
                            {
                                field.ArrayData.Insert(selectedDescendentIndex - 1, keyValuePairs);
                            }
                            else
                            {
                                field.ArrayData.Add(keyValuePairs);
                            }
                        }
                        else
                        {
                            field.ArrayData.Add(keyValuePairs);
                        }
                    }
                    else if (field != null)
                    {
                        // A card field with no list gets a new one holding only this entry.
                        field.ArrayData = new ObservableCollection<Dictionary<string, string>>();
                        field.ArrayData.Add(keyValuePairs);
                    }
                }
            }
        }

        /// <summary>
        /// Mapping Parents Data into Fields
        /// </summary>
        /// <param name="keyValuePairs"></param>
        /// <param name="stepBindableModel"></param>
        /// <param name="selectedAscedantIndex"></param>
        public void MapAncestorDictionaryValueToFieldBindableModel(Dictionary<string, string> keyValuePairs, OnboardingStepBindableModel stepBindableModel, int selectedAscedantIndex, int? index = 0, bool isEditCardView = false)
        {
            if (keyValuePairs != null && keyValuePairs.Count > 0)
            {

                // DependentFieldId is compared as text against each field's No. If the key is
                // absent, fieldNo is null, no field matches and nothing changes.
                var fieldNo = keyValuePairs.Where(x => x.Key == "DependentFieldId").Select(y => y.Value).FirstOrDefault();
                var field = stepBindableModel.Fields.Find(x => x.No.ToString() == fieldNo);
                if (field != null)
                {
                    var dateList = field as MivarexButtonControlBlockModel;

                    // The && makes Enum.Parse run only after the cast succeeds. A Type string that
                    // is not a ControlTypes name makes Parse throw ArgumentException.
                    if (dateList != null && ((ControlTypes)Enum.Parse(typeof(ControlTypes), field.Type)) == ControlTypes.MIVAREXButtonControl)
                    {
                        var buttonResList = field.ResInterfaceList.Find(x => x.Type == "DashedBorderButton");
                        if (buttonResList != null)
                        {
                            // Here the caller's index is used directly instead of a search. The
                            // add path also records selectedAscedantIndex, so ArrayData and
                            // SelectedDescendentIndex grow together.
                            if (isEditCardView && index != null && field.ArrayData.Count > index)
                            {
                                dateList.ArrayData.RemoveAt(index.Value);
                                dateList.ArrayData.Insert(index.Value, keyValuePairs);
                            }
                            else
                            {
                                dateList.ArrayData.Add(keyValuePairs);
                                dateList.SelectedDescendentIndex.Add(selectedAscedantIndex);
                            }

                            // The button shows ancestor cards while entries exist and falls back
                            // to the dashed-border style when the list is empty.
                            if (dateList.ArrayData != null && dateList.ArrayData.Count > 0)
                            {
                                dateList.ButtonType = ButtonType.AnscestorCardView;
                                dateList.BindAnscestorDataToCardView();

                            }
                            else
                            {
                                dateList.ButtonType = ButtonType.DashedBorderButton;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Copies an ancestor entry into the card field named by the ancestor field's
        /// CardViewFillData action. Unlike the descendant variant, it does nothing when the card
        /// field has no list yet.
        /// </summary>
        public void MapAncestorDictionaryValueToCardViewFieldBindableModel(Dictionary<string, string> keyValuePairs, OnboardingStepBindableModel stepBindableModel, int selectedAscedantIndex, int? index = 0, bool isEditCardView = false)
        {
            if (keyValuePairs != null && keyValuePairs.Count > 0)
            {
                var fieldNo = keyValuePairs.Where(x => x.Key == "DependentFieldId").Select(y => y.Value).FirstOrDefault();
                var field = stepBindableModel.Fields.Find(x => x.No.ToString() == fieldNo);


                if (field != null)
                {
                    if (field.ResInterfaceList.Exists(x => x.Type == "CardViewFillData"))
                    {
                        var popupWindoId = field.ResInterfaceList.Find(s => s.Type == "PopUpWindowId")?.Action;

                        var popupItemSource = PopupWindowItemSource.Where(y => y.WindowNo.ToString() == popupWindoId).FirstOrDefault();


                        string cardViewDetailsMappingFiledId = field.ResInterfaceList.Find(x => x.Type == "CardViewFillData").Action;
                        if (!string.IsNullOrEmpty(cardViewDetailsMappingFiledId))
                        {
                            var cardField = stepBindableModel.Fields.Find(y => y.MappingField == cardViewDetailsMappingFiledId);
                            if (cardField != null && cardField.ArrayData != null)
                            {
                                // The entry of the edited ancestor (same DependentFieldId) is
                                // replaced in place, so the card keeps its position.
                                var editIndex = cardField.ArrayData.IndexOf(cardField.ArrayData.FirstOrDefault(d => d.GetValueOrDefault("DependentFieldId") == fieldNo));
                                // Outside edit mode, or when no entry has this DependentFieldId,
                                // the entry is appended. Saving the same ancestor twice without
                                // edit mode therefore produces two cards.
                                if (isEditCardView && editIndex >= 0)
                                {
                                    cardField.ArrayData.RemoveAt(editIndex);
                                    cardField.ArrayData.Insert(editIndex, keyValuePairs);

                                }
                                else
                                {
                                    cardField.ArrayData.Add(keyValuePairs);
                                }
                            }
                        }
                    }
                }
            }
        }
        #endregion

        #region [ Event Handling ]

        /// <summary>
        /// Because the method is async void, the caller does not wait for the secure storage write
        /// to finish.
        /// </summary>
        public override async void ViewAppeared()
        {
            base.ViewAppeared();
            await _secureStorageService.SetAsync("file_picker", "false");
        }

        #endregion

        /// <summary>
        /// Get dropdown values that are loaded dynamically.
        /// </summary>
        /// <param name="fieldItem"></param>
        /// <param name="onboardingStepBindableModel"></param>
        /// <returns></returns>
        public async Task GetDependentDropdownData(BaseBlockModel fieldItem, OnboardingStepBindableModel onboardingStepBindableModel, DependentFieldParameterModel tupleParameter)
        {
            // The selection is stored first, so it is kept even when the field has no resources.
            fieldItem.DropdownSelectedItem = tupleParameter.DropdownSelectedItem;

            if (fieldItem.ResInterfaceList != null && fieldItem.ResInterfaceList.Count > 0)
            {
                if (fieldItem.ResInterfaceList.Exists(x => x.Type == "Condition"))
                {
                    // Only when the Condition action contains "SpainValue" is it split on
                    // AppConstants.MivarexSeparator; the parts are logged and nothing else
                    // changes.
                    if (fieldItem.ResInterfaceList.Find(x => x.Type == "Condition").Action.Contains("SpainValue"))
                    {
                        string[] arr = fieldItem.ResInterfaceList.Find(x => x.Type == "Condition").Action.Split(AppConstants.MivarexSeparator, StringSplitOptions.None);
                        Logger.Log(arr);
                    }
                }
            }

            if (fieldItem.ResInterfaceList != null && fieldItem.ResInterfaceList.Count > 0 && fieldItem.MappingField == "numberOfChildren")
            {
                // The flag stays false while the child entries are trimmed. The called method
                // catches its own exceptions, so the flag is set back to true even when trimming
                // fails.
                IsPopupDataUpdatedToModel = false;
                SetCheckboxVisibilityDependsOnDropdownSelection(tupleParameter.DescIndex, tupleParameter.PreviousSelectedValue, tupleParameter.NewlySelectedValue, fieldItem, onboardingStepBindableModel);
                IsPopupDataUpdatedToModel = true;
            }

            if (fieldItem.ResInterfaceList != null && fieldItem.ResInterfaceList.Count > 0)
            {
                if (fieldItem.ResInterfaceList.Exists(x => x.Type == "DropdownFilldata"))
                {
                    // The DropdownFilldata action holds the No of the dropdown to reload. That
                    // field must exist, because its ResInterfaceList is read without a null check.
                    var dropdownField = onboardingStepBindableModel.Fields.Find(a => a.No.ToString() == fieldItem.ResInterfaceList.Find(b => b.Type == "DropdownFilldata").Action);
                    if (dropdownField.ResInterfaceList != null && dropdownField.ResInterfaceList.Count > 0)
                    {
                        if (dropdownField.ResInterfaceList.Exists(x => x.Type == "DropdownLoad"))
                        {
                            OnboardingHandelModelParameter onBoardHandelModelParameter = new OnboardingHandelModelParameter
                            {
                                BaseWindowSteps = onboardingStepBindableModel,
                                FieldId = dropdownField.No,
                            };
                            // The DropdownLoad action is passed as the request key, together with
                            // the step and the dropdown's No. Awaiting it means this method
                            // finishes only after the reload.
                            await _loadHandlerService.OnboardingLoadHandler().HandleRequestAsync(dropdownField.ResInterfaceList.Find(a => a.Type == "DropdownLoad").Action, onBoardHandelModelParameter);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Marks the checkbox field as checked, drops child entries above a lowered children count,
        /// and shows the save-family field.
        /// </summary>
        public void SetCheckboxVisibilityDependsOnDropdownSelection(int index, string? previousSelectedChildrenValue, string newlySelectedChildrenValue, BaseBlockModel fieldItem, OnboardingStepBindableModel stepBindableModel)
        {
            try
            {
                // Both IsChecked and IsSelected resources are required. A missing one raises
                // NullReferenceException, which the catch logs, and every later step is skipped.
                string actionChecked = fieldItem.ResInterfaceList.Find(x => x.Type == "IsChecked").Action;
                string actionSelected = fieldItem.ResInterfaceList.Find(x => x.Type == "IsSelected").Action;

                // Each Action is split on "$MIVAREX$", and the token at position 1 is taken as a field
                // No.
                string[] checkedParts = actionChecked.Split("$MIVAREX$");
                string[] selectedParts = actionSelected.Split("$MIVAREX$");

                BaseBlockModel enableCheckboxOnChildren = checkedParts != null && checkedParts.Count() > 0 ? stepBindableModel.Fields.Find(x => x.No.ToString() == checkedParts[1]) : null;
                if (enableCheckboxOnChildren != null)
                {
                    enableCheckboxOnChildren.IsChecked = true;
                }
                BaseBlockModel saveFamily = checkedParts != null && checkedParts.Count() > 0 ? stepBindableModel.Fields.Find(x => x.No.ToString() == selectedParts[1]) : null;
                if (saveFamily != null)
                {
                    // Empty or null counts become 0. Non-numeric text makes int.Parse throw
                    // FormatException, which is caught and logged below.
                    int previous = !string.IsNullOrEmpty(previousSelectedChildrenValue) ? int.Parse(previousSelectedChildrenValue) : 0;
                    int newlySelected = !string.IsNullOrEmpty(newlySelectedChildrenValue) ? int.Parse(newlySelectedChildrenValue) : 0;
                    // Only a decrease trims entries. For example, previous 4 and new 2 loop over i
                    // = 4 and 3, removing the entries whose ChildIndex is "4" and "3" and keeping
                    // 1 and 2. A new value of 0 clears the list, and an increase leaves it
                    // unchanged.
                    if (previous > newlySelected)
                    {
                        if (newlySelected == 0)
                        {
                            if (saveFamily.ArrayData != null && saveFamily.ArrayData.Count > 0)
                            {
                                saveFamily.ArrayData.Clear();
                            }
                        }
                        else
                        {

                            for (int i = previous; i > newlySelected; i--)
                            {
                                if (saveFamily.ArrayData != null && saveFamily.ArrayData.Count > 0 && saveFamily.ArrayData.Where(x => x.Contains(new KeyValuePair<string, string>("ChildIndex", i.ToString()))).FirstOrDefault() != null)
                                {
                                    // Contains with a KeyValuePair checks both key and value, and
                                    // only the first matching entry for each index is removed.
                                    var childIndex = saveFamily.ArrayData.ToList().FindIndex(x => x.Contains(new KeyValuePair<string, string>("ChildIndex", i.ToString())));
                                    saveFamily.ArrayData.RemoveAt(childIndex);
                                }
                            }
                        }
                    }
                    // The field becomes visible whether or not any entry was removed.
                    saveFamily.IsVisible = true;
                }
            }


            catch (Exception ex)

            {
                // Exceptions are logged and swallowed, so the caller continues as if the method
                // had succeeded.
                Logger.LogException(ex);

            }
        }
    }
}
