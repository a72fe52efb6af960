/*
 * Builds an address-change payload from the popup's fields and posts it through the onboarding
 * service. It is one link in a chain of save handlers: it acts only on the "WIJZIGADRESAPP" event
 * and passes any other event to its successor. Each field's value is written under its mapping id,
 * and the service's JSON reply is read back for an id that marks success.
 */
using CalreTix.BusinessLogic.Services.Interfaces;
using CalreTix.Core.Models.Parameters;
namespace CalreTix.Core.ViewModels.Onboarding.Handler.SaveHandler;
using CalreTix.Core.Exceptions;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Threading.Tasks;
using static CalreTix.BusinessLogic.Constants;

public class AddressSaveHandler : SaveHandler
{
    private readonly IOnboardingService _onboardingService;

    public AddressSaveHandler(IOnboardingService onboardingService)
    {
        _onboardingService = onboardingService;
    }

    public override async Task<GenericReturn> HandleRequestAsync(string eventName, OnboardingHandelModelParameter onboardingSaveHandler)
    {
        // Only this exact event name is handled here; any other name falls through to the
        // successor.
        if (eventName == "WIJZIGADRESAPP")
        {
            AddressSaveReturn returnValue = new AddressSaveReturn();
            try
            {
                var PopupWindowData = onboardingSaveHandler.PopupWindowSteps;
                // With no fields, nothing is posted and the result is returned with Success never
                // set to true.
                if (PopupWindowData.Fields.Count > 0)
                {
                    // Key "2" is seeded with the Wadres constant, so a field that maps to "2"
                    // replaces that seeded value rather than adding a second one.
                    JObject fieldValue = new JObject
                    {
                        { "2", Wadres }
                    };
                    foreach (var item in PopupWindowData.Fields)
                    {
                        // skip this item in case of mapping id 0
                        if (item.MappingField == "0")
                        {
                            continue;
                        }

                        // A repeated mapping id overwrites the earlier value, so the last field
                        // with that id wins.
                        if (fieldValue.ContainsKey(item.MappingField))
                        {
                            // Checkbox values go into the JSON as booleans; every other type goes
                            // in as a string.
                            if (item.Type == nameof(ControlTypes.CheckBox))
                            {
                                fieldValue[item.MappingField] = item.IsChecked;
                            }
                            else if (item.Type == nameof(ControlTypes.DateTime))
                            {
                                // Format to "yyyy-MM-dd" to get the correct format for the API like "1983-06-20"
                                DateTime date = DateTime.ParseExact(item.Text, "dd/MM/yyyy", null);
                                // ParseExact with a null provider uses the current culture, so a
                                // value that does not match the pattern throws and lands in the
                                // general catch below.
                                fieldValue[item.MappingField] = date.ToString("yyyy-MM-dd");
                            }
                            else
                            {
                                fieldValue[item.MappingField] = item.Text;
                            }
                        }
                        else
                        {
                            // First occurrence of a mapping id: it is added as a new key,
                            // converted the same way as in the overwrite branch.
                            if (item.Type == nameof(ControlTypes.CheckBox))
                            {
                                fieldValue.Add(item.MappingField, item.IsChecked);
                            }
                            else if (item.Type == nameof(ControlTypes.DateTime))
                            {
                                DateTime date = DateTime.ParseExact(item.Text, "dd/MM/yyyy", null);
                                fieldValue[item.MappingField] = date.ToString("yyyy-MM-dd");
                            }
                            else
                            {
                                fieldValue.Add(item.MappingField, item.Text);
                            }
                        }
                    }
                    // Envelope sent to the service: the event name as the set, validation turned
                    // off, and the collected field values.
                    JObject jsonObject = new JObject
                    {
                        { Set, eventName },
                        { ValidateOnly, false },
                        { Values, fieldValue }
                    };
                    //Post data to api

                    var res = await _onboardingService.SaveAddress(jsonObject);
                    // An empty or null reply leaves Success unset.
                    if (!string.IsNullOrEmpty(res))
                    {
                        var result = JsonConvert.DeserializeObject<AddressSaveReturn>(res);

                        // Success is set only when the reply deserializes and carries a non-null
                        // Id, which is copied into the result.
                        if (result != null && result.Id != null)
                        {
                            returnValue.Id = result.Id;
                            returnValue.Success = true;
                        }
                    }
                }
            }
            catch (CalreTix.BusinessLogic.Exceptions.CustomHttpRequestException)
            {
                // This exception type marks the save as failed but attaches no Error.
                returnValue.Success = false;
            }
            catch (Exception ex)
            {
                returnValue.Success = false;
                // Any other exception is wrapped with the event name so the caller can report it.
                returnValue.Error = new HandleException(eventName, ex);
            }
            return returnValue;
        }
        else
        {
            // Not this handler's event: the successor's result is returned, or null when the chain
            // ends here.
            if (Successor != null)
            {
                return await Successor.HandleRequestAsync(eventName, onboardingSaveHandler);
            }
            return null;
        }
    }
}

/// <summary>
/// Result of an address save, adding the id returned by the service.
/// </summary>
public class AddressSaveReturn : GenericReturn
{
    public string Id { get; set; }
}
