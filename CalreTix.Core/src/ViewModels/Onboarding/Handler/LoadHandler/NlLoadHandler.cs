/*
 * Prepares all onboarding steps for the Netherlands when the event is "LoadData" with country
 * "NL", and forwards any other event along the chain. It reads cached responses from the local
 * SQLite store and parses the "NlStaticData" entry into lookup lists. After asking the onboarding
 * service for registered info, it gives each field of each step either its matching static list or
 * a hard-coded list from its response interfaces. It then sends a "LoadStepData" event for each
 * step through the chain and stops at the first failure.
 */
namespace CalreTix.Core.ViewModels.Onboarding.Handler.LoadHandler;

using System.Net;
using BusinessLogic.Exceptions;
using BusinessLogic.Models.Onboarding;
using BusinessLogic.Services.Interfaces;
using Exceptions;
using Models.Bindable;
using Models.Parameters;
using Newtonsoft.Json.Linq;
using Services.Interfaces;

public class NlLoadHandler : LoadHandler
{
    private readonly IOnboardingService _onboardingService;
    private readonly ILogger _logger;
    private readonly ISqLiteService _sqLiteService;
    public NlLoadHandler(IOnboardingService onboardingService, ILogger logger, ISqLiteService sqLiteService)
    {
        _onboardingService = onboardingService;
        _logger = logger;
        _sqLiteService = sqLiteService;
    }

    public override async Task<GenericReturn> HandleRequestAsync(string loadEventName, OnboardingHandelModelParameter onboardingHandelModelParameter)
    {
        var result = new GenericReturn { Success = true };
        if (loadEventName == "LoadData" && onboardingHandelModelParameter.Country == "NL")
        {
            try
            {
                // Stays null when no cached "NlStaticData" response exists, which sends every
                // field to the hard-coded fallback.
                StaticDataResponse staticData = null;
                var getITNApiResponseData = await _sqLiteService.GetDataFromDb();
                if (getITNApiResponseData != null && getITNApiResponseData.Count > 0)
                {
                    if (getITNApiResponseData.Exists(a => a.MethodName == "NlStaticData"))
                    {
                        // Only the first cached entry with that method name is used.
                        var answersString = getITNApiResponseData.Where(a => a.MethodName == "NlStaticData").FirstOrDefault().ResponseData;
                        staticData = _onboardingService.GetStaticData(answersString);
                    }
                }

                // The returned value is not used here, but HTTP failures from this call reach the
                // CustomHttpRequestException handler below.
                await _onboardingService.GetRegisteredInfo();
                var staticItemsourceFields = onboardingHandelModelParameter.Itemsource;
                foreach (var itemSource in staticItemsourceFields)
                {
                    //check static for all item source then update each static data
                    foreach (var fields in itemSource.Fields)
                    {
                        // A field's FieldListValues is the key into the static lists; a field with
                        // no key, or with no matching list, falls back to hard-coded data.
                        if (staticData != null && staticData.StaticData != null && !string.IsNullOrEmpty(fields.Item.FieldListValues) && staticData.StaticData.ContainsKey(fields.Item.FieldListValues))
                        {
                            fields.Item.StaticData = staticData.StaticData[fields.Item.FieldListValues];
                        }
                        else
                        {
                            //hardCodedStaticData
                            SetHardCodedStaticData(fields);
                        }
                    }
                }

                foreach (var onboardingStepBindableModel in staticItemsourceFields)
                {
                    // This call runs on this same handler, but because the name is not "LoadData"
                    // it takes the else branch and goes straight to the successor, with
                    // BaseWindowSteps set to the current step and no popup step.
                    result = await HandleRequestAsync("LoadStepData", new OnboardingHandelModelParameter
                    {
                        Itemsource = onboardingHandelModelParameter.Itemsource,
                        BaseWindowSteps = onboardingStepBindableModel,
                        Country = onboardingHandelModelParameter.Country
                    });
                    // On failure the loop stops and that step's result is returned; with no
                    // successor, every step reports success.
                    if (!result.Success)
                    {
                        break;
                    }
                }
            }
            catch (CustomHttpRequestException ex)
            {
                result.Success = false;
                result.Error = new HandleException(loadEventName, ex);
                // For a bad request the error carries only the message text; for a field
                // validation error, the message is JSON and its "Message" property becomes the
                // error text.
                if (ex.HttpCode == HttpStatusCode.BadRequest)
                {
                    result.Error = new HandleException(loadEventName, new Exception(ex.Message));
                    if (ex.Message.Contains("FIELD_VALIDATION_ERROR"))
                    {
                        var msg = JObject.Parse(                            ex.Message);
                        result.Error = new HandleException(loadEventName, new Exception(msg["Message"].ToString()));
                    }
                }
            }
            catch (Exception ex)
            {
                // Only unexpected errors are logged; HTTP errors are only reported in the result.
                _logger.LogException(ex);
                result.Success = false;
                result.Error = new HandleException(loadEventName, ex);
            }
        }
        else
        {
            // Other events or countries are handled by the successor, whose result is returned
            // directly; with no successor, the default successful result is returned.
            if (Successor != null)
                return await Successor.HandleRequestAsync(loadEventName, onboardingHandelModelParameter);
        }

        return result;
    }

    /// <summary>
    /// Builds a list from the "$MIVAREX$"-separated Action string, using the index as Id and the
    /// localized text as Description. For example, "A$MIVAREX$B" gives ids "0" and "1".
    /// </summary>
    private void SetHardCodedStaticData(BlockModels.BaseBlockModel fields)
    {
        if (IsInterfaceTypePresent(fields, "HardCodedStaticData"))
        {
            var staticDataList = fields.ResInterfaceList.Find(a => a.Type == "HardCodedStaticData").Action;
            // An empty Action leaves the field's existing StaticData unchanged.
            if (!string.IsNullOrEmpty(staticDataList))
            {
                // Ids are positions in the Action list, so reordering its entries changes the
                // stored ids; each entry also serves as the localization key for its description.
                var staticDataArray = staticDataList.Split("$MIVAREX$");
                var staticDatas = new List<StaticData>();
                for (var i = 0; i < staticDataArray.Length; i++)
                {
                    staticDatas.Add(new StaticData
                    {
                        Id = i.ToString(), Description = fields.LocalizationService.GetLocalizedString(staticDataArray[i])
                    });
                }

                fields.Item.StaticData = staticDatas;
            }
        }
    }
}
