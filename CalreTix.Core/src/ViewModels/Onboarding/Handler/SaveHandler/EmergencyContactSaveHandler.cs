/*
 * Saves an emergency contact for the "SaveEmergencyContact" event and passes any other event down
 * the handler chain. The popup's plain fields are first gathered into a single row on the step's
 * array field. Each array field's rows are then turned into JSON objects with typed values. The
 * payload is serialized, stripped of a text prefix, and posted to the service. Success starts as
 * true and is cleared only when an exception is thrown.
 */
using CalreTix.BusinessLogic.Services.Interfaces;
using CalreTix.Core.BlockModels;
using CalreTix.Core.Models.Bindable;
using CalreTix.Core.Models.Parameters;
using static CalreTix.BusinessLogic.Constants;

namespace CalreTix.Core.ViewModels.Onboarding.Handler.SaveHandler;

using CalreTix.Core.Exceptions;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;

public class EmergencyContactSaveHandler : SaveHandler
{
    private readonly IOnboardingService _onboardingService;

    public EmergencyContactSaveHandler(IOnboardingService onboardingService)
    {
        _onboardingService = onboardingService;
    }

    public override async Task<GenericReturn> HandleRequestAsync(string eventName, OnboardingHandelModelParameter onboardingSaveHandler)
    {
        // Exact event-name match; other events go to the successor.
        if (eventName == "SaveEmergencyContact")
        {
            // Starts as successful, so a popup with no fields still reports success without
            // posting anything.
            GenericReturn returnValue = new GenericReturn { Success = true };
            try
            {
                if (onboardingSaveHandler.PopupWindowSteps != null && onboardingSaveHandler.PopupWindowSteps.Fields != null && onboardingSaveHandler.PopupWindowSteps.Fields.Any())
                {
                    // Must run before the loop below, since it fills the ArrayData that the loop
                    // reads.
                    await BindEmergencyContactToArrayData(onboardingSaveHandler.PopupWindowSteps);

                    var jsonObject = new JObject();

                    // The set name comes from the popup step's item rather than from the event
                    // name.
                    jsonObject["Set"] = onboardingSaveHandler.PopupWindowSteps.Item.SetName;

                    var fieldValue = new JObject();

                    foreach (var field in onboardingSaveHandler.PopupWindowSteps.Fields)
                    {
                        if (field != null && !string.IsNullOrEmpty(field.MappingField))
                        {
                            // Only array fields are written to the payload; the plain fields reach
                            // it through the row that the binding step put into ArrayData.
                            if (field.Type == nameof(ControlTypes.ArrayField))
                            {
                                if (field.ArrayData != null && field.ArrayData.Any())
                                {
                                    var arrValues = new JArray();

                                    foreach (var dict in field.ArrayData)
                                    {
                                        var arrObjValues = new JObject();
                                        foreach (var k in dict.Keys)
                                        {
                                            bool b;

                                            // The checks run in order: key "2" becomes an int if
                                            // it parses; otherwise any value that parses as a bool
                                            // becomes a JSON bool, even under key "5". Example:
                                            // {"2":"3","7":"True","5":"","9":""} becomes
                                            // {"2":3,"7":true,"5":"","9":null}.
                                            if (k == "2" && int.TryParse(dict[k], out int i))
                                            {
                                                arrObjValues[k] = i;
                                            }
                                            else if (bool.TryParse(dict[k], out b))
                                            {
                                                arrObjValues[k] = b;
                                            }
                                            else if (k == "5")
                                            {
                                                arrObjValues[k] = dict[k];
                                            }
                                            else
                                            {
                                                // Empty strings are sent as JSON null, except under
                                                // key "5", which keeps its raw string.
                                                arrObjValues[k] = string.IsNullOrEmpty(dict[k]) ? null : dict[k];
                                            }
                                        }
                                        arrValues.Add(arrObjValues);
                                    }

                                    // An array field is added to Values only if it produced at
                                    // least one row.
                                    if (arrValues.Count > 0)
                                    {
                                        fieldValue[field.MappingField] = arrValues;
                                    }
                                }
                            }
                        }
                    }

                    jsonObject["Values"] = fieldValue;

                    var data = JsonConvert.SerializeObject(jsonObject);

                    // Removes the prefix anywhere in the serialized text, keys and values alike,
                    // so "RelationType_Parent" is sent as "Parent".
                    data = data.Replace("RelationType_", ""); //remove this prefix for API calls

                    // The service's reply is not read; only an exception thrown here turns Success
                    // to false.
                    await _onboardingService.PostRegisteredInfo(data);
                }
            }
            catch (Exception ex)
            {
                // Wraps the exception with the event name and marks the save as failed.
                returnValue.Error = new HandleException(eventName, ex);
                returnValue.Success = false;
            }
            return returnValue;
        }
        else
        {
            // Not this handler's event: the successor's result is returned, or null if there is
            // none.
            if (Successor != null)
            {
                return await Successor.HandleRequestAsync(eventName, onboardingSaveHandler);
            }
            return null;
        }
    }

    /// <summary>
    /// Collects every non-array field of the step into one dictionary keyed by mapping id, then
    /// sets that dictionary as the only row of the step's first array field. It runs synchronously;
    /// the awaited completed task only gives it an awaitable signature.
    /// </summary>
    public async Task BindEmergencyContactToArrayData(OnboardingStepBindableModel popupStepData)
    {
        if (popupStepData.Fields.Count > 0)
        {
            var fieldValue = new System.Collections.Generic.Dictionary<string, string>();
            //bind value to arraydata for emergency section fields
            //value will bind and store only child fields
            foreach (var item in popupStepData.Fields)
            {
                // Array fields are the parent containers and are left out of the row they receive.
                if (item.Type != nameof(ControlTypes.ArrayField))
                {
                    // A repeated mapping id overwrites the earlier entry, so the last field with
                    // that id wins.
                    if (fieldValue.ContainsKey(item.MappingField))
                    {
                        if (item.Type == nameof(ControlTypes.CheckBox))
                        {
                            // Checkboxes are stored as "True" or "False", which the save loop
                            // turns back into JSON booleans.
                            fieldValue[item.MappingField] = item.IsChecked.ToString();
                        }
                        else if (item.Type == nameof(ControlTypes.Dropdown))
                        {
                            // Dropdowns store the selected item's Id, or null when nothing is
                            // selected, which the save loop then sends as JSON null.
                            fieldValue[item.MappingField] = item.DropdownSelectedItem?.Id;
                        }
                        else
                        {
                            fieldValue[item.MappingField] = item.Text;
                        }
                    }
                    else
                    {
                        if (item.Type == nameof(ControlTypes.CheckBox))
                        {
                            fieldValue.Add(item.MappingField, item.IsChecked.ToString());
                        }
                        else if (item.Type == nameof(ControlTypes.Dropdown))
                        {
                            fieldValue.Add(item.MappingField, item.DropdownSelectedItem?.Id);
                        }
                        else
                        {
                            fieldValue.Add(item.MappingField, item.Text);
                        }
                    }
                }
            }
            // Only the first array field receives the row; any later array field keeps its
            // existing ArrayData.
            var emergencyContactArrayField = popupStepData.Fields.FirstOrDefault(f => f.Type == nameof(ControlTypes.ArrayField));
            //binding value to parent arrayfield data
            if (emergencyContactArrayField != null)
            {
                // Replaces any earlier rows, so the payload always carries exactly one contact row
                // per save.
                emergencyContactArrayField.ArrayData = new ObservableCollection<System.Collections.Generic.Dictionary<string, string>> { fieldValue };
            }
            await Task.CompletedTask;
        }
    }
}
