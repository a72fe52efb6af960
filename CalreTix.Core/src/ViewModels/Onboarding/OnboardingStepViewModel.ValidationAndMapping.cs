/*
 * Checks the editable fields of one onboarding step, saves the gathered data through a save
 * handler, and copies values between popup key/value dictionaries and step bindable models.
 * ValidateFields runs each field through a required check, a pattern check, a maximum-length check
 * and then custom validators, and each later check runs only while field.Error is still empty. The
 * mapping methods set IsPopupDataUpdatedToModel to false before their writes and back to true
 * after them. UpdateUIAfterDocumentUpload first copies the uploaded file onto the base step, then
 * clears the popup, then updates ProcessId and the upload button.
 */
using CalreTix.BusinessLogic.Helpers;
using CalreTix.BusinessLogic.Models.Onboarding;
using CalreTix.BusinessLogic.Models.Timesheets.TimesheetDay;
using CalreTix.Core.BlockModels;
using CalreTix.Core.Enums;
using CalreTix.Core.Models.Bindable;
using CalreTix.Core.Models.Parameters;
using CalreTix.Core.ViewModels.Base;
using CalreTix.Core.ViewModels.Onboarding.Handler.SaveHandler;
using CalreTix.Core.ViewModels.Onboarding.Handler.ValidatorHandler;
using CalreTix.Core.Services.Interfaces;
using static CalreTix.BusinessLogic.Constants;

namespace CalreTix.Core.ViewModels.Onboarding;

public partial class OnboardingStepViewModel
    : BaseViewModel<OnboardingStepsParamenterModel, OnboardingFormReturnParameterModel>
{
    /// <summary>
    /// Returns true when any editable, mapped field on the step at index fails a check, or when
    /// checking throws. IsPopupDataUpdatedToModel is false while fields are being checked and
    /// becomes true only on a full pass.
    /// </summary>
    private async Task<bool> ValidateFields(int index)
    {
        var isError = false;
        try
        {
            // The flag is cleared before any field is touched. The catch block does not restore
            // it, so it stays false if an exception ends the pass.
            this.IsPopupDataUpdatedToModel = false;

            // The finally block resets IsBusy whether the pass completes or throws.
            this.IsBusy = true;
            // Throws when index is out of range. The catch block logs that exception and the step
            // is then reported as having an error.
            var step = this.BaseWindowItemSource[index];
            // A null step, null Fields or an empty Fields list raises no error, so the method
            // returns false and the flag is set to true.
            if (step != null && step.Fields != null && step.Fields.Any())
            {
                foreach (var field in step.Fields)
                {
                    // Only editable fields with a MappingField are checked. Every other field
                    // keeps the Error text it already had.
                    if (field != null && !string.IsNullOrEmpty(field.MappingField) && field.IsEditable)
                    {
                        var isEmpty = false;
                        // Fields that are not required skip this block and go straight to the
                        // pattern check.
                        if (field.IsRequired)
                        {
                            // Enum.Parse throws when Type is not a ControlTypes name. The catch
                            // then reports the whole step as an error, and the remaining fields
                            // are not checked.
                            switch ((ControlTypes)Enum.Parse(typeof(ControlTypes), field.Type))
                            {
                                case ControlTypes.CheckboxButton:
                                    // A required checkbox counts as empty while it is unchecked.
                                    isEmpty = !field.IsChecked;

                                    break;
                                case ControlTypes.AddCardButton:
                                    // A required card button needs at least one card in ArrayData.
                                    isEmpty = field.ArrayData == null || field.ArrayData.Count == 0;

                                    break;
                                case ControlTypes.PtDropdownList:
                                    // A required dropdown list needs at least one StaticData item
                                    // marked IsSelected.
                                    isEmpty = field.StaticData.Find(x => x.IsSelected == true) == null;
                                    break;
                                case ControlTypes.DatePicker:
                                    isEmpty = Validation.EmptyTextValidation(field.Text);
                                    break;
                                case ControlTypes.FileUploadButton:
                                    // Starts as not empty, so a file-upload field that matches
                                    // none of the rules below passes the required check.
                                    isEmpty = false;
                                    if (field.ResInterfaceList != null && field.ResInterfaceList.Count > 0)
                                    {
                                        if (field.ResInterfaceList.Find(x => x.Type == nameof(ControlTypes.UploadButton)) != null)
                                        {
                                            // When an UploadButton entry exists, the field is
                                            // empty if there is no selected file, the file name is
                                            // empty, or the file name is the literal text "null".
                                            // The break leaves the switch, so the dashed-border
                                            // rules below are skipped for such fields.
                                            isEmpty = field.SelectedFileData == null || string.IsNullOrEmpty(field.SelectedFileData.FileName) || field.SelectedFileData.FileName == "null";
                                            break;
                                        }
                                    }

                                    // The dashed-border rules apply only while the field is
                                    // visible. They read the BaseWindowId entry's Action to choose
                                    // how many cards are required.
                                    if (field.ResInterfaceList != null && field.IsVisible && field.ResInterfaceList.Count > 0)
                                    {
                                        if (field.ResInterfaceList.Exists(x => x.Type == nameof(ControlTypes.DashedBorderButton)))
                                        {
                                            if (field.ResInterfaceList.Exists(y => y.Type == "BaseWindowId"))
                                            {
                                                var action = field.ResInterfaceList.Find(s => s.Type == "BaseWindowId")?.Action;
                                                // Action "13" needs exactly as many cards as the
                                                // number typed into the dependent field. If there is
                                                // no DependentField entry, or no matching field,
                                                // isEmpty stays false.
                                                if (action == "13")
                                                {
                                                    var dependentField = field.ResInterfaceList.Find(y => y.Type == "DependentField");
                                                    if (dependentField != null)
                                                    {
                                                        var dependendId = dependentField.Action;
                                                        // The dependent field is looked up on the step just
                                                        // before CurrentIndex, not at index. It is matched
                                                        // by comparing its No, as a string, with the
                                                        // DependentField entry's Action.
                                                        var numPersons = this.BaseWindowItemSource[this.CurrentIndex - 1]?.Fields.Find(s => s.No.ToString() == dependendId);

                                                        if (numPersons != null)
                                                        {
                                                            // int.Parse throws on non-numeric text, and the
                                                            // catch reports an error. Example: the text is "3"
                                                            // and ArrayData holds 2 cards, so isEmpty is true;
                                                            // with 3 cards it is false.
                                                            var numOfPersons = int.Parse(numPersons.Text);
                                                            isEmpty = !(field.ArrayData != null && field.ArrayData.Count == numOfPersons);
                                                        }
                                                    }
                                                }
                                                else if (action == "14")
                                                {
                                                    // Action "14" needs at least one card. Any other
                                                    // Action leaves isEmpty false.
                                                    isEmpty = !(field.ArrayData != null && field.ArrayData.Count > 0);
                                                }
                                            }
                                        }
                                    }

                                    break;
                                case ControlTypes.Textbox:
                                    isEmpty = Validation.EmptyTextValidation(field.Text);
                                    break;
                                case ControlTypes.Dropdown:
                                    isEmpty = Validation.EmptyTextValidation(field.Text);
                                    break;
                                default:
                                    isEmpty = Validation.EmptyTextValidation(field.Text);
                                    break;
                            }

                            // The failure message fills the localized "ValidationFailed" pattern.
                            // Upload-button fields that have a DocumentType entry use the
                            // localized document type name; all other fields use the field's Hint.
                            if (isEmpty)
                            {
                                isError = true;
                                if (field.ResInterfaceList != null && field.ResInterfaceList.Count > 0)
                                {
                                    if (field.ResInterfaceList.Find(x => x.Type == nameof(ControlTypes.UploadButton)) != null)
                                    {
                                        if (field.ResInterfaceList.Find(x => x.Type == "DocumentType") != null)
                                        {
                                            field.Error = string.Format(LocalizationService.GetLocalizedString("ValidationFailed"), LocalizationService.GetLocalizedString(field.ResInterfaceList.Find(x => x.Type == "DocumentType").Action));
                                        }
                                        else
                                        {
                                            field.Error = string.Format(LocalizationService.GetLocalizedString("ValidationFailed"), field.Hint);
                                        }
                                    }
                                    else
                                    {
                                        field.Error = string.Format(LocalizationService.GetLocalizedString("ValidationFailed"), field.Hint);
                                    }
                                }
                                else
                                {
                                    field.Error = string.Format(LocalizationService.GetLocalizedString("ValidationFailed"), field.Hint);
                                }
                            }
                            else
                            {
                                // Clearing the error here is what lets the later checks run,
                                // because each of them needs field.Error to be empty.
                                field.Error = string.Empty;
                            }
                        }

                        // The pattern check runs only when no earlier error was set and Validators
                        // holds non-blank text. Validation.IsFieldValueValid decides the result.
                        if (string.IsNullOrEmpty(field.Error) && !string.IsNullOrEmpty(field.Validators) && !string.IsNullOrWhiteSpace(field.Validators))
                        {
                            if (!Validation.IsFieldValueValid(field.Text, field.Validators))
                            {
                                isError = true;
                                if (field.ResInterfaceList != null && field.ResInterfaceList.Count > 0)
                                {
                                    if (field.ResInterfaceList.Find(x => x.Type == nameof(ControlTypes.UploadButton)) != null)
                                    {
                                        // Upload-button fields name the failure by ResId, and
                                        // other fields by Hint.
                                        field.Error = string.Format(LocalizationService.GetLocalizedString("RegexValidation"), field.ResId);
                                    }
                                    else
                                    { field.Error = string.Format(LocalizationService.GetLocalizedString("RegexValidation"), field.Hint); }
                                }
                                else
                                {
                                    field.Error = string.Format(LocalizationService.GetLocalizedString("RegexValidation"), field.Hint);
                                }
                            }
                            else
                            {
                                field.Error = string.Empty;
                            }
                        }

                        // The length check needs non-empty text, no earlier error, and a MaxLength
                        // that parses as an int. A MaxLength such as "abc" skips the check
                        // altogether.
                        if (!string.IsNullOrEmpty(field.Text) && string.IsNullOrEmpty(field.Error) && !string.IsNullOrEmpty(field.MaxLength) && !string.IsNullOrWhiteSpace(field.MaxLength) && int.TryParse(field.MaxLength, out var maxLength))
                        {
                            // Validation.IsFieldValueLengthValid decides whether the text fits
                            // maxLength. On failure the message fills the "MaxLengthFailed"
                            // pattern, using ResId for upload-button fields and Hint for the rest.
                            if (!Validation.IsFieldValueLengthValid(field.Text, maxLength))
                            {
                                isError = true;
                                if (field.ResInterfaceList != null && field.ResInterfaceList.Count > 0)
                                {
                                    if (field.ResInterfaceList.Find(x => x.Type == nameof(ControlTypes.UploadButton)) != null)
                                    {
                                        field.Error = string.Format(LocalizationService.GetLocalizedString("MaxLengthFailed"), field.ResId);
                                    }
                                    else
                                    {
                                        field.Error = string.Format(LocalizationService.GetLocalizedString("MaxLengthFailed"), field.Hint);
                                    }
                                }
                                else
                                {
                                    field.Error = string.Format(LocalizationService.GetLocalizedString("MaxLengthFailed"), field.Hint);
                                }
                            }
                            else
                            {
                                field.Error = string.Empty;
                            }
                        }

                        // Custom validators run last, and only when every earlier check left
                        // field.Error empty.
                        if (string.IsNullOrEmpty(field.Error) && field.ResInterfaceList != null && field.ResInterfaceList.Count > 0)
                        {
                            if (field.ResInterfaceList.Exists(x => x.Type == nameof(ControlTypes.Validator)))
                            {
                                var customValidatorClass = field.ResInterfaceList.Find(y => y.Type == nameof(ControlTypes.Validator));

                                if (customValidatorClass != null)
                                {
                                    // The parameter object carries the whole Itemsource, the ids,
                                    // the current step and this field's number, so a validator can
                                    // inspect other fields as well as this one.
                                    OnboardingHandelModelParameter onboardingSaveHandler = new OnboardingHandelModelParameter();
                                    onboardingSaveHandler.Itemsource = this.Itemsource;
                                    onboardingSaveHandler.OnboardingId = this.OnboardingId;
                                    onboardingSaveHandler.ProcessId = this.ProcessId;
                                    onboardingSaveHandler.BaseWindowSteps = step;
                                    onboardingSaveHandler.FieldId = field.No;
                                    // A validator handler is fetched from _loadHandlerService for
                                    // each field that has a Validator entry.
                                    var loadValidator =this._loadHandlerService.OnboardingValidatorHandler();
                                    // Action holds several validator names joined by
                                    // MivarexSeparator. Every one runs even after a failure, and
                                    // the error text is the same general pattern message whichever
                                    // validator failed.
                                    foreach (var action in customValidatorClass.Action.Split(MivarexSeparator))
                                    {
                                        // Each validator name is awaited in turn. A false result
                                        // marks the step as failed and sets the pattern message.
                                        if(!await loadValidator.HandleRequestAsync(action,onboardingSaveHandler))
                                        {
                                            isError = true;
                                            field.Error = string.Format(LocalizationService.GetLocalizedString("RegexValidation"), field.Hint);
                                        }                                    
                                    }
                                }
                            }
                        }
                    }
                }
            }

            this.IsPopupDataUpdatedToModel = true;

        }
        catch (Exception ex)
        {
            // Any exception is logged and turns into an error result instead of reaching the
            // caller.
            Logger.LogException(ex);
            isError = true;
        }
        finally
        {
            this.IsBusy = false;
        }

        return isError;
    }

    /// <summary>
    /// Sends the collected onboarding data to the save handler. The method returns true when the
    /// response succeeds; otherwise it throws the response's exception, because there is no catch,
    /// and the caller must handle it. IsBusy is still reset in the finally block.
    /// </summary>
    private async Task<bool> SaveRegisteredInfo(bool isFreshOnboarding)
    {
        var isSaved = false;
        try
        {
            this.IsBusy = true;

            // The parameter object carries all step data in Itemsource, together with the ids and
            // the fresh-onboarding flag.
            OnboardingHandelModelParameter onboardingSaveHandler = new OnboardingHandelModelParameter();
            onboardingSaveHandler.Itemsource = this.Itemsource;
            onboardingSaveHandler.OnboardingId = this.OnboardingId;
            onboardingSaveHandler.ProcessId = this.ProcessId;
            onboardingSaveHandler.IsFreshOnboarding = isFreshOnboarding;

            string processName = string.Empty;
            // A positive OnboardingId selects "SpainAllWindows", and zero or a negative value
            // selects "NlAllWindows". Example: OnboardingId 7 gives "SpainAllWindows".
            if(this.OnboardingId > 0)
            {
                processName= "SpainAllWindows";
            }
            else
            {
                processName= "NlAllWindows";
            }

            // The save handler is created on first use and then kept on the instance for later
            // saves.
            if(this.SaveHandler == null)
            {
                this.SaveHandler = _loadHandlerService.OnboardingSaveHandler();
            } 
            
            // processName tells the handler which process to run on the parameter object.
            var response = await this.SaveHandler.HandleRequestAsync(processName,onboardingSaveHandler);

            if (!response.Success)
            {
                isSaved = false;
                // A failed response rethrows its stored exception, so after this point the method
                // can only return true.
                throw response.Error.Exception;
            }
            
            isSaved = true;
        }
        finally
        {
            // Resets IsBusy even when the save throws.
            this.IsBusy = false;
        }

        return isSaved;
    }



    /// <summary>
    /// Writes the dictionary from a popup into the step's fields. A null or empty dictionary
    /// changes nothing, not even IsPopupDataUpdatedToModel. Example: a card button has 3 cards.
    /// Editing with index 1 replaces card 1 and the count stays 3, while index 5, or an add,
    /// appends a fourth card.
    /// </summary>
    public void MapHiddenDictionaryValueToFieldBindableModel(Dictionary<string, string> keyValuePairs, OnboardingStepBindableModel stepBindableModel, int? index = null, bool isEditCardView = false)
    {
        if (keyValuePairs != null && keyValuePairs.Count > 0)
        {
            // Enum.Parse below throws on an unknown Type. It is not caught here, so the flag would
            // then stay false.
            this.IsPopupDataUpdatedToModel = false;
            foreach (var item in stepBindableModel.Fields)
            {
                ControlTypes currentControlType = (ControlTypes)Enum.Parse(typeof(ControlTypes), item.Type);

                switch (currentControlType)
                {
                    case ControlTypes.AddCardButton:
                        // An edit replaces the card in place only when index points at an existing
                        // card. Otherwise the dictionary is appended as a new card.
                        if (isEditCardView && index != null && item.ArrayData.Count > index)
                        {
                            item.ArrayData.RemoveAt((int)index);
                            item.ArrayData.Insert((int)index, keyValuePairs);
                        }
                        else
                        {   //Update the value in add button
                            item.ArrayData.Add(keyValuePairs);
                        }

                        // The field whose No matches this card button's DependentFieldId gets the
                        // same dictionary at the same position, which keeps both card lists
                        // aligned.
                        var isPresent = stepBindableModel.Fields.Where(x => x.No.ToString() == item.DependentFieldId)?.FirstOrDefault();
                        if (isPresent != null)
                        {
                            if (isEditCardView && index != null && isPresent.ArrayData.Count > index)
                            {
                                isPresent.ArrayData.RemoveAt((int)index);
                                isPresent.ArrayData.Insert((int)index, keyValuePairs);
                            }
                            else
                            {
                                isPresent.ArrayData.Add(keyValuePairs);
                            }
                        }

                        break;
                    case ControlTypes.FileUploadButton:
                        // After a card is added, the emergency-contact button is hidden and the
                        // add-more button is shown.
                        if (item.ResId == BtnEmergencyContact)
                        {
                            item.IsVisible = false;
                        }
                        else if (item.ResId == BtnAddMore)
                        {
                            item.IsVisible = true;
                        }

                        break;
                    case ControlTypes.TextView:
                        // The emergency-contact label is hidden along with its button.
                        if (item.ResId == LblEmergencyContact)
                        {
                            item.IsVisible = false;
                        }

                        break;
                    default:
                        break;
                }

                // Runs for every field, whatever its control type, after its values have changed.
                item.UpdateProperies();
            }

            this.IsPopupDataUpdatedToModel = true;
        }
    }

    /// <summary>
    /// Fills popup fields from a saved card's dictionary so that card can be edited. Nothing
    /// happens unless the model is a Popup window with at least one field. cardViewIndex is not
    /// read here.
    /// </summary>
    public void MapFieldValuesToPopupfieldsForEdit(OnboardingStepBindableModel popupBindableModel, Dictionary<string, string> selectedKeyValuePair, int cardViewIndex)
    {
        if (popupBindableModel != null && popupBindableModel.Fields != null && popupBindableModel.Fields.Count > 0 && popupBindableModel.WindowType == Popup)
        {
            // If a CustomCardView field already holds cards, keys are field numbers and each field
            // is looked up directly. Otherwise each field scans every pair, and some fields are
            // matched by MappingField name instead of number.
            var isArrayAvailable = popupBindableModel.Fields.FirstOrDefault(f => f.Type == nameof(ControlTypes.CustomCardView))?.ArrayData;

            if (isArrayAvailable is not null && isArrayAvailable.Any())
            {
                foreach (var item in popupBindableModel.Fields)
                {
                    // Only keys equal to the field's No, as text, are applied. Empty values leave
                    // the field unchanged.
                    if (selectedKeyValuePair.Keys.Contains(item.No.ToString()))
                    {
                        string stringValue = selectedKeyValuePair[item.No.ToString()];
                        if (!string.IsNullOrEmpty(stringValue))
                        {
                            ControlTypes currentControlType = (ControlTypes)Enum.Parse(typeof(ControlTypes), item.Type);

                            switch (currentControlType)
                            {
                                case ControlTypes.CheckboxButton:
                                    // Text that is not "true" or "false" is ignored, so the
                                    // checkbox keeps its state. The checkbox block model's own
                                    // flag is set as well.
                                    if (bool.TryParse(stringValue, out bool boolValue))
                                    {
                                        item.IsChecked = boolValue;
                                        if (item is MivarexCheckboxBlockModel MivarexCheckboxBlockModel)
                                        {
                                            MivarexCheckboxBlockModel.IsCheckboxSelected = boolValue;
                                        }
                                    }

                                    break;
                                case ControlTypes.PtDropdownList:
                                    // Marks the StaticData item whose Id equals the value. Other
                                    // items keep their current IsSelected state.
                                    if (item.StaticData.Exists(x => x.Id == stringValue))
                                    {
                                        item.StaticData.Find(x => x.Id == stringValue).IsSelected = true;
                                    }

                                    break;

                                case ControlTypes.DatePicker:
                                    // DateTime.TryParse reads the value with the current culture.
                                    // The display text is then rewritten as day/month/year, and
                                    // unparseable text leaves the field unchanged.
                                    if (DateTime.TryParse(stringValue, out DateTime validDate))
                                    {
                                        item.Date = validDate;
                                        item.Text = validDate.ToString("dd/MM/yyyy");
                                    }

                                    break;
                                case ControlTypes.Dropdown:
                                    // Plain dropdowns are matched by Description rather than Id,
                                    // and both the selected item and Text are set from it.
                                    if (item.StaticData.Exists(x => x.Description == stringValue))
                                    {
                                        item.DropdownSelectedItem = item.StaticData.Find(x => x.Description == stringValue);
                                        item.Text = item.DropdownSelectedItem.Description;
                                    }

                                    break;
                                case ControlTypes.PhoneNumber:
                                    // A contact picker holds the number in its inner first-name
                                    // textbox as well as in its own Text.
                                    if (item is ContactPickerBlockModel entryWithDropdownAndFilterChainingBaseBlockModel)
                                    {
                                        entryWithDropdownAndFilterChainingBaseBlockModel.MivarexTextboxBlockModelFirstName.Text = stringValue;
                                        entryWithDropdownAndFilterChainingBaseBlockModel.Text = stringValue;
                                    }

                                    break;

                                default:
                                    item.Text = stringValue;

                                    break;
                            }
                        }
                    }
                }
            }
            else
            {
                // Enum.Parse runs for every field, so one unknown Type throws before any later
                // field is filled.
                foreach (var item in popupBindableModel.Fields)
                {
                    ControlTypes currentControlType = (ControlTypes)Enum.Parse(typeof(ControlTypes), item.Type);

                    // A null or empty dictionary leaves every field as it is.
                    if (selectedKeyValuePair != null && selectedKeyValuePair.Count > 0)
                    {
                        foreach (var keyItem in selectedKeyValuePair)
                        {
                            switch (currentControlType)
                            {
                                case ControlTypes.Textbox:
                                case ControlTypes.Dropdown:
                                case ControlTypes.DatePicker:
                                case ControlTypes.PhoneNumber:

                                    // These three year fields are matched by MappingField against
                                    // the key. Every other field of these control types is matched
                                    // by its No. Plain dropdowns here only get Text, with no
                                    // selected item.
                                    if (item.MappingField == "descYear" || item.MappingField == "descAdopYear" || item.MappingField == "ascBirthYear")
                                    {
                                        if (item.MappingField == keyItem.Key)
                                        {
                                            item.Text = keyItem.Value;
                                        }
                                    }
                                    else if (item.No.ToString() == keyItem.Key)
                                    {
                                        if (item is ContactPickerBlockModel entryWithDropdownAndFilterChainingBaseBlockModel)
                                        {
                                            entryWithDropdownAndFilterChainingBaseBlockModel.MivarexTextboxBlockModelFirstName.Text = keyItem.Value;
                                        }

                                        item.Text = keyItem.Value;
                                    }

                                    break;
                                case ControlTypes.CheckboxButton:
                                    // These checkbox mapping names are matched by key name, and
                                    // the rest by field number.
                                    if (item.MappingField == "descHasDisabilityGrant" || item.MappingField == "descFullyComputes" || item.MappingField == "ascHasDisabilityGrant" || item.MappingField == "ascComputesOther")
                                    {
                                        if (item.MappingField == keyItem.Key)
                                        {
                                            // bool.Parse throws on any text other than "true" or
                                            // "false", and nothing here catches it.
                                            item.IsChecked = bool.Parse(keyItem.Value);
                                            if (item is MivarexCheckboxBlockModel)
                                            {
                                                ((MivarexCheckboxBlockModel)item).IsCheckboxSelected = bool.Parse(keyItem.Value);
                                            }
                                        }
                                    }
                                    else if (item.No.ToString() == keyItem.Key)
                                    {
                                        item.IsChecked = bool.Parse(keyItem.Value);

                                        if (item is MivarexCheckboxBlockModel)
                                        {
                                            ((MivarexCheckboxBlockModel)item).IsCheckboxSelected = bool.Parse(keyItem.Value);
                                        }
                                    }

                                    break;
                                case ControlTypes.PtDropdownList:
                                    if (item.MappingField == "descDisabilityDegree" || item.MappingField == "ascDisabilityDegree")
                                    {
                                        // Both disability-degree lists are matched by
                                        // MappingField, and other lists by No. In either case the
                                        // value must equal a StaticData Id before an item is
                                        // marked selected.
                                        if (item.MappingField == keyItem.Key && item.StaticData != null && item.StaticData.Exists(x => x.Id == keyItem.Value))
                                        {
                                            item.StaticData.Find(x => x.Id == keyItem.Value).IsSelected = true;
                                        }
                                    }
                                    else if (item.No.ToString() == keyItem.Key && item.StaticData != null && item.StaticData.Exists(x => x.Id == keyItem.Value))
                                    {
                                        item.StaticData.Find(x => x.Id == keyItem.Value).IsSelected = true;
                                    }

                                    break;
                                default:
                                    break;
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Applies the outcome of a document upload dialog. The uploaded file is first copied onto the
    /// matching base-step fields, then the popup fields are cleared, and only then is the flag
    /// raised again. ProcessId takes the value returned by the dialog.
    /// </summary>
    public void UpdateUIAfterDocumentUpload(OnboardingUploadButtonParameterModel tupleParameter, DialogReturnParameterModel returnValue)
    {
        this.IsPopupDataUpdatedToModel = false;

        // Fields are tied to this upload through DependentFieldId from the default parameters.
        this.MapSelectedFileDetailsToBindableModel(tupleParameter.DefaultParamsModel.BaseWindowStepData, returnValue.DocumentData, tupleParameter.DefaultParamsModel.DependentFieldId);

        // IsUploadPopup chooses whether only the selected files are cleared or every popup value
        // is cleared.
        this.CleanDataFromPopupWindowFields(tupleParameter.DefaultParamsModel.PopupStepData, tupleParameter.DefaultParamsModel.IsUploadPopup);

        this.IsPopupDataUpdatedToModel = true;

        this.ProcessId = returnValue.ProcessId;

        if (tupleParameter.MivarexBtnBlockVm != null)
        {
            MivarexButtonControlBlockModel uploadBLockVm = tupleParameter.MivarexBtnBlockVm;
            // The button switches to showing the document name with a preview, using the file name
            // already held in its own SelectedFileData.
            uploadBLockVm.ButtonType = ButtonType.DocumentNameButton;
            uploadBLockVm.SelectedFileBlockVm.IsPreviewAvailable = true;
            uploadBLockVm.SelectedFileBlockVm.FileName = tupleParameter.MivarexBtnBlockVm.SelectedFileData.FileName;
            // The placeholder label comes from the localized Action of the button's Header entry.
            // Without a Header entry, the lookup gives null and reading Action throws.
            var validatorControl = LocalizationService.GetLocalizedString(tupleParameter.MivarexBtnBlockVm.ResInterfaceList.Find(x => x.Type == nameof(ControlTypes.Header)).Action);

            // Required buttons get " *" after the label.
            if (tupleParameter.MivarexBtnBlockVm.IsRequired)
            {
                tupleParameter.MivarexBtnBlockVm.SelectedFileBlockVm.Placeholder = validatorControl + " *";
            }
            else
            {
                tupleParameter.MivarexBtnBlockVm.SelectedFileBlockVm.Placeholder = validatorControl;
            }
        }
    }

    /// <summary>
    /// Attaches an uploaded document to every base-step field whose first ResInterfaceList entry is
    /// an UploadButton and whose DependentFieldId equals dependentfieldId. Several fields can
    /// match, and each one receives the same documentData. A null documentData throws once a field
    /// matches.
    /// </summary>
    public void MapSelectedFileDetailsToBindableModel(OnboardingStepBindableModel baseBindableModel, AttachmentModel documentData, string dependentfieldId)
    {
        if (baseBindableModel != null && baseBindableModel.Fields != null && baseBindableModel.Fields.Count > 0)
        {
            for (int i = 0; i < baseBindableModel.Fields.Count; i++)
            {
                var item = baseBindableModel.Fields[i];
                // Only the first ResInterfaceList entry is tested for the UploadButton type.
                if (item.ResInterfaceList != null && item.ResInterfaceList.Count > 0 && item.ResInterfaceList[0].Type == nameof(ControlTypes.UploadButton)
                    && item.DependentFieldId == dependentfieldId)
                {
                    // The field is marked as uploaded, and the file name is kept as
                    // SavedDocumentName.
                    item.SelectedFileData = documentData;
                    item.IsDocumentUploaded = true;
                    item.SavedDocumentName = documentData.FileName;
                }
            }
        }
    }

    /// <summary>
    /// Resets popup fields after their data has been copied out. For an upload popup, only
    /// SelectedFileData is cleared and Text is kept. Otherwise each field gets a reset for its
    /// block model type, and then its Text is emptied.
    /// </summary>
    public void CleanDataFromPopupWindowFields(OnboardingStepBindableModel popupStepBindableModel, bool isUploadPopup = false)
    {
        if (popupStepBindableModel != null && popupStepBindableModel.Fields != null && popupStepBindableModel.Fields.Count > 0)
        {
            foreach (var item in popupStepBindableModel.Fields)
            {
                // The upload-popup branch leaves Text and every other value in place.
                if (isUploadPopup)
                {
                    if (item.SelectedFileData != null)
                    {
                        item.SelectedFileData = null;
                    }
                }
                else
                {
                    // The type checks run in order, so a field is reset by the first block model
                    // type it matches.
                    if (item is ContactPickerBlockModel)
                    {
                        ContactPickerBlockModel entryWithDropdownAndFilterChainingBaseBlockModel = (ContactPickerBlockModel)item;
                        if (entryWithDropdownAndFilterChainingBaseBlockModel != null)
                        {
                            entryWithDropdownAndFilterChainingBaseBlockModel.Text = string.Empty;
                            entryWithDropdownAndFilterChainingBaseBlockModel.MivarexTextboxBlockModelFirstName.Text = string.Empty;
                        }
                    }
                    else if (item is AutoSuggestionBlockModel)
                    {
                        AutoSuggestionBlockModel dropdownAndTextboxEntryWithDropdownBlockModel = (AutoSuggestionBlockModel)item;
                        if (dropdownAndTextboxEntryWithDropdownBlockModel != null)
                        {
                            dropdownAndTextboxEntryWithDropdownBlockModel.TextboxControlBlockVm.Text = string.Empty;
                            if (dropdownAndTextboxEntryWithDropdownBlockModel.SelectedData != null)
                            {
                                dropdownAndTextboxEntryWithDropdownBlockModel.SelectedData = null;
                            }
                        }
                    }
                    else if (item is MivarexCheckboxBlockModel)
                    {
                        // Both checked flags are cleared so the checkbox starts unticked.
                        MivarexCheckboxBlockModel customCardBindableModel = (MivarexCheckboxBlockModel)item;
                        customCardBindableModel.IsChecked = false;
                        customCardBindableModel.IsCheckboxSelected = false;
                    }
                    else if (item is MivarexDatePickerBlockModel)
                    {
                        // The date picker loses its selection and display text, and its default
                        // date moves to today.
                        MivarexDatePickerBlockModel customCardBindableModel = (MivarexDatePickerBlockModel)item;
                        if (customCardBindableModel != null)
                        {
                            customCardBindableModel.SelectedDate = null;
                            customCardBindableModel.DefaultDate = DateTime.Today;
                            customCardBindableModel.SelectedDateText = string.Empty;
                        }
                    }

                    // Every field in the non-upload branch has its Text emptied, whatever its
                    // block model type.
                    item.Text = string.Empty;
                }
            }
        }
    }
}
