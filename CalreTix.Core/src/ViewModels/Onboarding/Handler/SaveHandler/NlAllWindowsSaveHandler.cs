/*
 * Builds one save request for the "NlAllWindows" event and posts it through the onboarding
 * service; any other event goes to the successor, or yields null at the end of the chain. Fields
 * from every Itemsource window whose set is RESOURCEAPP are merged into one values object. BANKAPP
 * windows are collected separately and nested inside it. Array rows in RESOURCEAPP windows can be
 * re-keyed through a second "data window" found by WindowNo. The result reports success when the
 * service returns any non-null response, and HTTP 400 messages are turned into readable errors.
 */
using CalreTix.BusinessLogic.Services.Interfaces;
using CalreTix.Core.Models.Parameters;
using Newtonsoft.Json;

namespace CalreTix.Core.ViewModels.Onboarding.Handler.SaveHandler;

using CalreTix.BusinessLogic.Exceptions;
using CalreTix.Core.Exceptions;
using Newtonsoft.Json.Linq;
using System;
using System.Linq;
using System.Threading.Tasks;
using static CalreTix.BusinessLogic.Constants;

//Nl Specific changes
public class NlAllWindowsSaveHandler : SaveHandler
{
    private readonly IOnboardingService _onboardingService;
    /// <summary>
    /// Used only to log the payload size and unexpected exceptions; CustomHttpRequestException
    /// failures are not logged.
    /// </summary>
    private readonly BusinessLogic.Services.Interfaces.ILogger _logger;

    public NlAllWindowsSaveHandler(IOnboardingService onboardingService, BusinessLogic.Services.Interfaces.ILogger logger)
    {
        _onboardingService = onboardingService;
        _logger = logger;
    }

    public override async Task<GenericReturn> HandleRequestAsync(string eventName, OnboardingHandelModelParameter onboardingSaveHandler)
    {
        // The comparison is an exact, case-sensitive string match, so any other spelling is passed
        // down the chain.
        if (eventName == "NlAllWindows")
        {
            // Success is recomputed from the service response further down.
            GenericReturn returnValue = new GenericReturn() { Success = true };
            try
            {
                var jsonObject = new JObject();
                // The Set is always RESOURCEAPP, even though BANKAPP windows contribute values;
                // there is no separate BANKAPP request.
                jsonObject["Set"] = "RESOURCEAPP";

                // One object is shared by all RESOURCEAPP windows, so a MappingField that appears
                // in a later window overwrites the earlier window's value.
                var fieldValue = new JObject();

                //RESOURCEAPP
                foreach (var itemsourceItem in onboardingSaveHandler.Itemsource.Where(a => a.Item.SetName == "RESOURCEAPP"))
                {
                    // A window with a null or empty Fields list adds nothing to the payload.
                    if (itemsourceItem != null && itemsourceItem.Fields != null && itemsourceItem.Fields.Any())
                    {
                        foreach (var field in itemsourceItem.Fields)
                        {
                            // This mapping id is always left out of the RESOURCEAPP values.
                            if (field.MappingField == "11076118")
                                continue;

                            if (field != null && !string.IsNullOrEmpty(field.MappingField))
                            {
                                // Only ArrayFieldWindow fields are sent as arrays here. A plain
                                // ArrayField in a RESOURCEAPP window falls through to the text
                                // branch below, unlike in BANKAPP.
                                if (field.Type == nameof(ControlTypes.ArrayFieldWindow))
                                {
                                    // An array field with no rows leaves its key out entirely
                                    // rather than sending an empty array.
                                    if (field.ArrayData != null && field.ArrayData.Any())
                                    {
                                        var arrValues = new JArray();

                                        foreach (var item in field.ArrayData)
                                        {
                                            var arrObjValues = new JObject();
                                            // If SetupInterfaceList has no "DataWindowId" entry,
                                            // or no window has that WindowNo, First throws
                                            // InvalidOperationException. The general catch below
                                            // turns that into a failed result. For example, a row
                                            // key "12345" matching a data-window field with No
                                            // 12345 and MappingField "678" is sent as key "678".
                                            foreach (var key in item.Keys)
                                            {
                                                // Array rows are keyed by field No; when the window
                                                // names a data window, each key is translated to
                                                // that field's MappingField and dropdown
                                                // descriptions to their ids.
                                                if (itemsourceItem.SetupInterfaceList != null)
                                                {
                                                    //get the data window id to get model
                                                    var DataWindowId = itemsourceItem.SetupInterfaceList.First(t => t.Type == "DataWindowId").Action;

                                                    //get the model from the itemsource with the help of DataWindowId and the pick the model whose no==key i.e. 12345 like
                                                    var Field = onboardingSaveHandler.Itemsource.First(s => s.WindowNo.ToString() == DataWindowId).Fields.FirstOrDefault(b => b.No.ToString() == key);


                                                    if (Field != null && Field != null)
                                                    {
                                                        // A dropdown cell holds the visible description. For
                                                        // example, "Partner" with a StaticData item whose
                                                        // Description is "Partner" and whose Id is "3" is
                                                        // sent as "3". If nothing matches, or StaticData is
                                                        // null, the raw cell text is sent.
                                                        if (Field.Type == nameof(ControlTypes.Dropdown))
                                                        {
                                                            //update the data for api
                                                            arrObjValues[Field.MappingField] = Field.StaticData?.FirstOrDefault(temp => temp.Description == item[key])?.Id ?? item[key];
                                                        }
                                                        else
                                                        {
                                                            // A null cell becomes an empty string, so the
                                                            // translated key is always present in the row
                                                            // object.
                                                            arrObjValues[Field.MappingField] = item[key] != null ? item[key] : "";
                                                        }
                                                    }
                                                    else
                                                    {
                                                        // No field in the data window has this No, so the
                                                        // key and value are copied unchanged.
                                                        arrObjValues[key] = item[key];
                                                    }
                                                }
                                                else
                                                {
                                                    // Without SetupInterfaceList, rows are sent with
                                                    // their original keys.
                                                    arrObjValues[key] = item[key];
                                                }
                                            }
                                            // Each ArrayData dictionary becomes one JSON object,
                                            // and rows keep their collection order.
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
                                    //add other controls values except array field
                                    if (field.Type == nameof(ControlTypes.Dropdown))
                                    {
                                        // If the text matches no StaticData description,
                                        // FirstOrDefault returns null and reading Id throws. That
                                        // failure ends up in the general catch below and fails the
                                        // whole save.
                                        if (!string.IsNullOrEmpty(field.Text))
                                        {
                                            // Dropdown text is sent as the static item's Id,
                                            // unlike BANKAPP below which sends the text itself.
                                            fieldValue[field.MappingField] = field.StaticData.FirstOrDefault(temp => temp.Description == field.Text).Id;
                                        }
                                    }
                                    else if (field.Type == nameof(ControlTypes.DateTime))
                                    {
                                        // Date fields with empty text or an unset (MinValue) date
                                        // are left out rather than sent as empty.
                                        if (!string.IsNullOrEmpty(field.Text) && field.Date != null && field.Date != DateTime.MinValue)
                                        {
                                            // A date of 20 June 1983 is sent as
                                            // "1983-06-20T00:00:00".
                                            fieldValue[field.MappingField] = field.Date.ToString("yyyy-MM-ddTHH:mm:ss");
                                        }
                                    }
                                    else if ((!string.IsNullOrEmpty(field.Text)) || (onboardingSaveHandler.IsFreshOnboarding == false && field.IsDirty))
                                    {
                                        // Non-empty text is always sent. When the user is not
                                        // onboarding for the first time, a dirty field is sent
                                        // even if empty, so a cleared value reaches the API.
                                        fieldValue[field.MappingField] = field.Text;
                                    }
                                }
                            }
                        }
                    }
                }

                //BANKAPP
                var fieldValueBankApp = new JObject();
                // BANKAPP values go into their own object, which is attached to the RESOURCEAPP
                // values only after all windows are processed.
                foreach (var itemsourceItem in onboardingSaveHandler.Itemsource.Where(a => a.Item.SetName == "BANKAPP"))
                {
                    if (itemsourceItem != null && itemsourceItem.Fields != null && itemsourceItem.Fields.Any())
                    {
                        foreach (var field in itemsourceItem.Fields)
                        {
                            if (field != null && !string.IsNullOrEmpty(field.MappingField))
                            {
                                // Unlike the RESOURCEAPP loop, BANKAPP serialises plain ArrayField
                                // fields as arrays.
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
                                                // Bank rows are copied key for key, with no
                                                // data-window translation or dropdown lookup.
                                                arrObjValues[key] = item[key];
                                            }
                                            arrValues.Add(arrObjValues);
                                        }

                                        if (arrValues.Count > 0)
                                        {
                                            fieldValueBankApp[field.MappingField] = arrValues;
                                        }
                                    }
                                }
                                else
                                {
                                    //add other controls values except array field
                                    if (field.Type == nameof(ControlTypes.Dropdown))
                                    {
                                        if (!string.IsNullOrEmpty(field.Text))
                                        {
                                            fieldValueBankApp[field.MappingField] = field.Text;
                                        }
                                    }
                                    else if (field.Type == nameof(ControlTypes.DateTime))
                                    {
                                        if (!string.IsNullOrEmpty(field.Text) && field.Date != null && field.Date != DateTime.MinValue)
                                        {
                                            // Same date format as the RESOURCEAPP dates, for
                                            // example "1983-06-20T00:00:00".
                                            fieldValueBankApp[field.MappingField] = field.Date.ToString("yyyy-MM-ddTHH:mm:ss");
                                        }
                                    }
                                    else if (!string.IsNullOrEmpty(field.Text))
                                    {
                                        // Dirty but empty bank fields are not sent, unlike the
                                        // RESOURCEAPP rule above.
                                        fieldValueBankApp[field.MappingField] = field.Text;
                                    }
                                }
                            }
                        }
                    }
                }

                // Bank values are nested under key "-19" inside the RESOURCEAPP values rather than
                // posted as their own set.
                fieldValue["-19"] = fieldValueBankApp;
                // Values holds the RESOURCEAPP fields plus the nested bank object; the bank object
                // is attached even when it is empty.
                jsonObject["Values"] = fieldValue;

                var data = JsonConvert.SerializeObject(jsonObject);

                // The prefix is removed from keys and values alike, because the replace runs on
                // the whole serialized text.
                data = data.Replace("RelationType_", ""); //remove this prefix for API calls

                // Only the event name and payload size go to the logger.
                _logger.Log($"{eventName} payload prepared ({data.Length} chars)");

                // Sends the serialized text itself rather than a JObject.
                var res = await _onboardingService.PostRegisteredInfo(data);

                // Any non-null response counts as success; the content is not inspected.
                returnValue.Success = res != null ? true : false;

                if (!returnValue.Success)
                {
                    // A null response gets an Error with an empty Exception so callers still see a
                    // failure.
                    returnValue.Error = new HandleException(eventName, new Exception());
                }
            }
            catch (CustomHttpRequestException ex)
            {
                returnValue.Success = false;
                // This default error keeps the original exception; it is replaced below only for a
                // 400 response.
                returnValue.Error = new HandleException(eventName, ex);
                // For a 400 the raw message becomes the error; a field validation error is parsed
                // as JSON and only its "Message" is shown.
                if (ex.HttpCode == System.Net.HttpStatusCode.BadRequest)
                {
                    // For a 400, the raw HTTP message is shown instead of the exception's own
                    // details.
                    returnValue.Error = new HandleException(eventName, new Exception(ex.Message));
                    if (ex.Message.Contains("FIELD_VALIDATION_ERROR"))
                    {
                        // Assumes the whole message is a JSON object with a "Message" property;
                        // otherwise Parse or the indexer throws out of this handler.
                        JObject jObject = JObject.Parse(ex.Message);
                        returnValue.Error = new HandleException(eventName, new Exception(jObject["Message"].ToString()));
                    }
                }
            }
            catch (Exception ex)
            {
                // Only unexpected exceptions are logged; HTTP errors handled above are not.
                _logger.LogException(ex);
                returnValue.Success = false;
                returnValue.Error = new HandleException(eventName, ex);
            }
            return returnValue;
        }
        else
        {
            // Any event other than "NlAllWindows" is delegated; if there is no successor, the
            // chain ends with null.
            if (Successor != null)
            {
                return await Successor.HandleRequestAsync(eventName, onboardingSaveHandler);
            }
            return null;
        }
    }
}
