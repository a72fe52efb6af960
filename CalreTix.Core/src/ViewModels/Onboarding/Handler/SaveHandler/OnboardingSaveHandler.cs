/*
 * Saves a popup window for the "GenralSave" event. It first requires a "GenericSave" entry in the
 * popup's SetupInterfaceList, then builds a request with the popup's set name and a values object
 * built from its fields. Array fields are copied row by row, and other fields are sent when they
 * have text or are dirty. The serialized JSON is posted through the onboarding service. Every
 * failure, including a missing action, is caught and returned as an Error with Success false.
 * Other events go to the successor, or yield null.
 */
using CalreTix.BusinessLogic.Services.Interfaces;
using CalreTix.Core.Models.Parameters;
namespace CalreTix.Core.ViewModels.Onboarding.Handler.SaveHandler;
using CalreTix.Core.Exceptions;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Linq;
using System.Threading.Tasks;
using static CalreTix.BusinessLogic.Constants;

/// <summary>
/// Handles "GenralSave" by posting the popup's fields under its own set name.
/// </summary>
public class OnboardingSaveHandler : SaveHandler
{
    private readonly IOnboardingService _onboardingService;

    public OnboardingSaveHandler(IOnboardingService onboardingService)
    {
        _onboardingService = onboardingService;
    }

    public override async Task<GenericReturn> HandleRequestAsync(string eventName, OnboardingHandelModelParameter onboardingSaveHandler)
    {
        // The event name is matched exactly as spelled, including "GenralSave".
        if (eventName == "GenralSave")
        {
            // Success starts true and is set to false only in the catch block.
            GenericReturn returnValue = new GenericReturn { Success = true };
            try
            {
                var GenericSave = "";

                // Throws NullReferenceException if PopupWindowSteps is null, before the null check
                // further down is reached.
                if (onboardingSaveHandler.PopupWindowSteps.SetupInterfaceList.Count > 0)
                {
                    if (onboardingSaveHandler.PopupWindowSteps.SetupInterfaceList.Exists(a => a.Type == "GenericSave"))
                    {
                        // When several entries have the type "GenericSave", Find returns the first
                        // one.
                        GenericSave = onboardingSaveHandler.PopupWindowSteps.SetupInterfaceList.Find(b => b.Type == "GenericSave").Action;
                    }
                }

                // Without a "GenericSave" action the save is refused and reported as an Error; the
                // action value itself is used only for this check.
                if (string.IsNullOrEmpty(GenericSave))
                {
                    // This exception is caught below, so the caller receives Success false with
                    // this message instead of an unhandled throw.
                    throw new Exception("Save object key is missing i.e. generice save action");
                }

                var jsonObject = new JObject();

                // With no fields, an empty JSON object is still posted.
                if (onboardingSaveHandler.PopupWindowSteps != null && onboardingSaveHandler.PopupWindowSteps.Fields != null && onboardingSaveHandler.PopupWindowSteps.Fields.Any())
                {
                    // The Set comes from the popup's own item, so the same handler serves any
                    // popup set.
                    jsonObject["Set"] = onboardingSaveHandler.PopupWindowSteps.Item.SetName;

                    var fieldValue = new JObject();

                    foreach (var field in onboardingSaveHandler.PopupWindowSteps.Fields)
                    {
                        if (field != null && !string.IsNullOrEmpty(field.MappingField))
                        {
                            // Array rows are copied key for key; an empty ArrayData leaves that
                            // key out of the values.
                            if (field.Type == nameof(ControlTypes.ArrayField))
                            {
                                if (field.ArrayData != null && field.ArrayData.Any())
                                {
                                    var arrValues = new JArray();

                                    foreach (var item in field.ArrayData)
                                    {
                                        var arrObjValues = new JObject();
                                        foreach (var key in item.Keys)
                                        {
                                            arrObjValues[key] = item[key];
                                        }
                                        arrValues.Add(arrObjValues);
                                    }

                                    if (arrValues.Count > 0)
                                    {
                                        fieldValue[field.MappingField] = arrValues;
                                    }
                                }
                            }
                            else
                            {
                                // Dirty fields are sent even when empty, so a user can clear a
                                // stored value.
                                if ((!string.IsNullOrEmpty(field.Text)) || field.IsDirty)
                                {
                                    // Non-dirty empty fields are omitted, so the API keeps
                                    // whatever value it already stores for them.
                                    fieldValue[field.MappingField] = field.Text;
                                }
                            }
                        }
                    }

                    jsonObject["Values"] = fieldValue;
                }

                // Serialized as text before posting, matching what PostRegisteredInfo receives
                // from the other handlers.
                var data = JsonConvert.SerializeObject(jsonObject);

                // The response is ignored, so Success stays true unless the call throws.
                await _onboardingService.PostRegisteredInfo(data);
            }
            catch (Exception ex)
            {
                // The exception is wrapped with the event name so callers can tell which save
                // failed.
                returnValue.Error = new HandleException(eventName, ex);
                returnValue.Success = false;
            }
            return returnValue;
        }
        else
        {
            // Any other event is passed to the successor; at the end of the chain, null is
            // returned.
            if (Successor != null)
            {
                return await Successor.HandleRequestAsync(eventName, onboardingSaveHandler);
            }
            return null;
        }
    }
}
