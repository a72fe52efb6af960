/*
 * Fills the onboarding screens for Spain when the "LoadData" event arrives for country "ES", and
 * hands every other event or country to the next handler in the chain. It first attaches option
 * lists to fields from a cached static-data response in SQLite. It then reads saved onboarding
 * values through IOnboardingService into the shared SpainData object and into each field.
 * Array-valued fields are expanded into rows of dependent field values. Finally it fills
 * concatenated texts, removes fields tied to the GDPR_D flag, and copies saved document names. Any
 * exception inside the load is caught and returned as a failed GenericReturn instead of being
 * thrown.
 */
using CalreTix.BusinessLogic.Models.Onboarding;
using CalreTix.BusinessLogic.Services.Interfaces;
using CalreTix.Core.BlockModels;
using CalreTix.Core.Exceptions;
using CalreTix.Core.Models;
using CalreTix.Core.Models.Bindable;
using CalreTix.Core.Models.Parameters;
using CalreTix.Core.Services;
using CalreTix.Core.Services.Interfaces;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using static CalreTix.BusinessLogic.Constants;

namespace CalreTix.Core.ViewModels.Onboarding.Handler.LoadHandler
{
    /// <summary>
    /// One link in a chain of load handlers: it answers only its own event and country and
    /// otherwise delegates to Successor.
    /// </summary>
    public class SpainLoadHandler : LoadHandler
    {
        private readonly IOnboardingService _onboardingService;
        private readonly ILocalizationService _localizationService;
        private readonly ISqLiteService _sqLiteService;
        private readonly IEssentialsService _essentialsService;

        public SpainLoadHandler(IOnboardingService onboardingService, ILocalizationService localizationService, ISqLiteService sqLiteService, IEssentialsService essentialsService)
        {
            _onboardingService = onboardingService;
            _localizationService = localizationService;
            _sqLiteService = sqLiteService;
            _essentialsService = essentialsService;
        }

        /// <summary>
        /// Runs the whole load as one ordered pass: option lists first, then SpainData, then field
        /// values, then derived fields. Later stages read what earlier stages set, so the order of
        /// the blocks below matters.
        /// </summary>
        public override async Task<GenericReturn> HandleRequestAsync(string loadEventName, OnboardingHandelModelParameter onboardingHandelModelParameter)
        {
            // Starts as a success, so a request that no handler in the chain claims still returns
            // Success = true.
            GenericReturn genericReturn = new() { Success = true };
            if (loadEventName == "LoadData" && onboardingHandelModelParameter.Country == "ES")
            {
                try
                {
                    StaticDataRequest request = new();
                    request.Lang = await _essentialsService.GetDeviceLanguage();

                    // Collects one request per distinct list path used by any field; a path
                    // already queued by an earlier step is skipped.
                    request.ApiRequests = new();

                    foreach (OnboardingStepBindableModel windowSteps in onboardingHandelModelParameter.Itemsource)
                    {
                        request.ApiRequests.AddRange(windowSteps
                                                        .Fields
                                                        .Where(fields => !string.IsNullOrEmpty(fields.Item.FieldListValues) && !request.ApiRequests.Exists(temp => temp.FieldListApi == fields.Item.FieldListValues))
                                                        .Select(fields => new FieldDataApiRequest() { FieldListApi = fields.Item.FieldListValues, Mappingfield = fields.Item.FieldListValues }));
                    }

                    StaticDataResponse staticDataResponse = null;

                    // The request list is only counted here: when at least one field needs a list,
                    // the lists come from the cached "EsStaticData" row rather than from a call
                    // built from the request.
                    if (request.ApiRequests.Count > 0)
                    {
                        var sqlData = await _sqLiteService.GetDataFromDb();

                        if (sqlData != null && sqlData.Count > 0)
                        {
                            if (sqlData.Exists(a => a.MethodName == "EsStaticData"))
                            {
                                // Uses the first cached row with that method name; its
                                // ResponseData is parsed into the dictionary of lists keyed by
                                // list path.
                                var value = sqlData.Where(a => a.MethodName == "EsStaticData").FirstOrDefault().ResponseData;
                                staticDataResponse = _onboardingService.GetStaticData(value);
                            }
                        }

                        foreach (OnboardingStepBindableModel windowSteps in onboardingHandelModelParameter.Itemsource)
                        {
                            foreach (BaseBlockModel field in windowSteps.Fields.Where(fd => fd.FieldListValues != null))
                            {
                                // A field gets a list only when the cached response holds an entry
                                // under the field's own path; otherwise its StaticData is left as
                                // it was.
                                if (staticDataResponse != null && staticDataResponse.StaticData != null && !string.IsNullOrEmpty(field.Item.FieldListValues) && staticDataResponse.StaticData.ContainsKey(field.Item.FieldListValues))
                                {
                                    if (field.FieldListValues != null && field.Item.FieldListValues == "/StaticDataAPI/v1/disabilitydegree/disabilitydegree")
                                    {
                                        // For the disability degree list, each description is
                                        // replaced by a localized text keyed by the option Id, so
                                        // Id "2" reads the key "DisabilityDegreeText2".
                                        field.Item.StaticData = staticDataResponse.StaticData[field.Item.FieldListValues].Select(x => new StaticData { Id = x.Id, Description = _localizationService.GetLocalizedString("DisabilityDegreeText" + x.Id) }).ToList();
                                        // An extra option with Id "100" and the localized "None"
                                        // text is appended after the loaded options.
                                        field.Item.StaticData.Add(new StaticData { Id = "100", Description = _localizationService.GetLocalizedString("None") });
                                    }
                                    else
                                    {
                                        // Other lists are assigned without copying, so marking an
                                        // option selected later also changes the entry inside the
                                        // cached response object.
                                        field.Item.StaticData = staticDataResponse.StaticData[field.Item.FieldListValues];
                                    }
                                }
                            }
                        }
                    }
                    // Awaited before any GetValue read below, which all depend on the registered
                    // onboarding information.
                    await _onboardingService.GetRegisteredInfo();

                    // A missing or non-numeric value leaves onboardingId at 0; the same fallback
                    // (0 or false) applies to every TryParse below.
                    int.TryParse(await _onboardingService.GetValue("OnboardingId", "Id"), out int onboardingId);
                    // SpainData is resolved again on every access, so values written here are seen
                    // by the later reads only when the provider returns one shared instance.
                    MauiServiceProvider.GetService<SpainData>().OnboardingId = onboardingId;

                    MauiServiceProvider.GetService<SpainData>().PersonalInformation = new PersonalInformation()
                    {
                        PersonalEmail = await _onboardingService.GetValue("PersonalInformation", "personalEmail"),
                        NationalIdentityCard = await _onboardingService.GetValue("PersonalInformation", "nationalIdentityCard"),
                        FirstName = await _onboardingService.GetValue("PersonalInformation", "firstName"),
                        Surname1 = await _onboardingService.GetValue("PersonalInformation", "surname1"),
                        Surname2 = await _onboardingService.GetValue("PersonalInformation", "surname2"),
                        WorkEmail = await _onboardingService.GetValue("PersonalInformation", "workEmail"),
                        WorkPermitValidityDate = await _onboardingService.GetValue("PersonalInformation", "workPermitValidityDate"),
                    };

                    // bool.TryParse accepts "True" or "true" in any case; anything else, including
                    // null, gives false, and false later causes the GDPR_false fields to be
                    // removed.
                    bool.TryParse(await _onboardingService.GetValue("PersonalInformation", "GDPR_D"), out bool gdpr_d);
                    MauiServiceProvider.GetService<SpainData>().PersonalInformation.GdprD = gdpr_d;

                    int.TryParse(await _onboardingService.GetValue("PersonalInformation", "nationalIdentityCardTypeId"), out int nationalIdentityCardTypeId);
                    MauiServiceProvider.GetService<SpainData>().PersonalInformation.NationalIdentityCardTypeId = nationalIdentityCardTypeId;
                    // The status flags filled here are read later by the rectification rules, so
                    // this block must stay ahead of the field loop.
                    MauiServiceProvider.GetService<SpainData>().OnboardingStatus = new OnboardingStatus()
                    {
                        Description = await _onboardingService.GetValue("OnboardingStatus", "description"),
                    };

                    bool.TryParse(await _onboardingService.GetValue("OnboardingStatus", "onboardingAllowed"), out bool OnboardingAllowed);
                    MauiServiceProvider.GetService<SpainData>().OnboardingStatus.OnboardingAllowed = OnboardingAllowed;

                    bool.TryParse(await _onboardingService.GetValue("OnboardingStatus", "rectificationAllowed"), out bool rectificationAllowed);
                    MauiServiceProvider.GetService<SpainData>().OnboardingStatus.RectificationAllowed = rectificationAllowed;

                    int.TryParse(await _onboardingService.GetValue("OnboardingStatus", "statusId"), out int statusId);
                    MauiServiceProvider.GetService<SpainData>().OnboardingStatus.StatusId = statusId;

                    // Map the response of api to field of bind model
                    foreach (OnboardingStepBindableModel step in onboardingHandelModelParameter.Itemsource)
                    {
                        foreach (BaseBlockModel fields in step.Fields)
                        {
                            // A null result means the service has no type information for this
                            // mapping, and the field is left untouched.
                            ObjectTypeArray objectTypeArray = await _onboardingService.IsArray(step.Item.SetName, fields.MappingField);

                            if (objectTypeArray != null)
                            {
                                if (objectTypeArray.IsArray)
                                {
                                    string arrykey = fields.MappingField;
                                    // An empty array adds no rows and leaves the field's ArrayData
                                    // and Text as they were.
                                    if (objectTypeArray.Count > 0)
                                    {
                                        // Holds the same row dictionaries as fields.ArrayData, so
                                        // the linked array field gets its own collection that
                                        // shares those rows.
                                        ObservableCollection<Dictionary<string, string>> arr = new();

                                        fields.ArrayData = new ObservableCollection<Dictionary<string, string>>();

                                        // Loop for each count in the array object
                                        for (int i = 0; i < objectTypeArray.Count; i++)
                                        {
                                            Dictionary<string, string> keyValuePairs = new();

                                            // DependentFieldId is a comma-separated list of field
                                            // numbers, such as "4,5", whose mapping fields become
                                            // the columns of each row.
                                            var dependentFields = !string.IsNullOrEmpty(fields.DependentFieldId) ? fields.DependentFieldId.Split(",") : null;

                                            if (dependentFields != null)
                                            {
                                                var depStep = step;

                                                // With an "Edit" interface, the column fields are
                                                // looked up in the step whose WindowNo, as a string,
                                                // equals the Edit action; otherwise the current step
                                                // is used.
                                                if (IsInterfaceTypePresent(fields, "Edit"))
                                                {
                                                    depStep = onboardingHandelModelParameter
                                                                        .Itemsource
                                                                        .FirstOrDefault(st => st.WindowNo.ToString() == fields.ResInterfaceList.Find(a => a.Type == "Edit").Action);
                                                }

                                                // Loop for get the values for the dependent fields
                                                foreach (var depdentFieldId in dependentFields)
                                                {
                                                    BaseBlockModel innerField = depStep.Fields.Find(a => a.No.ToString() == depdentFieldId);

                                                    if (innerField != null)
                                                    {
                                                        // The value is still read from the current step's
                                                        // set and array key at index i, whichever step
                                                        // supplied the column field.
                                                        var getArrVal = await _onboardingService.GetValue(step.Item.SetName, arrykey, i, innerField.MappingField);

                                                        if (string.IsNullOrEmpty(getArrVal) && innerField.MappingField == "ChildIndex")
                                                        {
                                                            // A missing ChildIndex is filled with the 1-based
                                                            // row position, so row i = 0 gets "1" and row i = 2
                                                            // gets "3".
                                                            getArrVal = (i + 1).ToString();
                                                        }

                                                        // Dictionary.Add throws on a duplicate key, so two
                                                        // column fields that share a MappingField end the
                                                        // load through the catch below.
                                                        keyValuePairs.Add(innerField.MappingField, getArrVal);
                                                    }
                                                }
                                            }

                                            fields.ArrayData.Add(keyValuePairs);
                                            arr.Add(keyValuePairs);
                                        }

                                        // Assign the Array data to the array Field
                                        var arrayField = step.Fields.FirstOrDefault(f => f.DependentFieldId == fields.No.ToString());

                                        // The array field is shown only when the first row has at
                                        // least one column value.
                                        if (arrayField != null && fields.ArrayData != null && fields.ArrayData.Count > 0 && fields.ArrayData[0] != null && fields.ArrayData[0].Count > 0)
                                        {
                                            arrayField.ArrayData = arr;
                                            arrayField.IsVisible = true;
                                        }

                                        // fill the parent field receiving the data from the first position of the api response
                                        fields.Text = await _onboardingService.GetValue(step.Item.SetName, arrykey, 0, fields.MappingField);
                                    }
                                }
                                else
                                {
                                    string value = await _onboardingService.GetValue(step.Item.SetName, fields.MappingField);
                                    // A date that does not parse leaves Date and Text unchanged.
                                    // The displayed text uses day/month/year order, and the "/" is
                                    // replaced by the current culture's date separator.
                                    if (!string.IsNullOrEmpty(value) && fields.Type == nameof(ControlTypes.Datepicker))
                                    {
                                        if (DateTime.TryParse(value, out DateTime parsedDate))
                                        {
                                            fields.Date = parsedDate;
                                            fields.Text = parsedDate.ToString("dd/MM/yyyy");
                                        }
                                    }
                                    else if (!string.IsNullOrEmpty(value) && fields.Type == nameof(ControlTypes.Dropdown) && fields.StaticData != null && fields.StaticData.Exists(sd => sd.Id == value))
                                    {
                                        fields.IsReload = true;
                                        fields.StaticData.Find(sd => sd.Id == value).IsSelected = true;
                                        fields.IsReload = true;
                                    }
                                    else if (!string.IsNullOrEmpty(value) && fields.Type == nameof(ControlTypes.Checkbox))
                                    {
                                        // Only the exact text "True" checks the box, so "true" or
                                        // "1" leave it unchecked.
                                        fields.IsChecked = value == "True" ? true : false;
                                    }
                                    else if (!string.IsNullOrEmpty(value) && fields.StaticData != null && fields.StaticData.Any())
                                    {
                                        StaticData? staticData = fields.StaticData.FirstOrDefault(sd => sd.Id == value);
                                        if (staticData != null)
                                        {
                                            fields.IsReload = true;

                                            // Name takes priority over Description for the shown
                                            // text; if both are null, Text is not changed.
                                            if (staticData.Name != null)
                                            {
                                                fields.Text = staticData.Name;
                                            }
                                            else if (staticData.Description != null)
                                            {
                                                fields.Text = staticData.Description;
                                            }
                                            fields.DropdownSelectedItem = staticData;
                                            // A radio group (the family situation) is answered by
                                            // its selected option, which the step status and the
                                            // save read.
                                            staticData.IsSelected = true;
                                            fields.IsReload = true;
                                        }
                                        else
                                        {
                                            // A saved value that matches no option clears the text
                                            // instead of showing the raw Id.
                                            fields.Text = string.Empty;
                                        }
                                    }
                                    else
                                    {
                                        // Also reached for an empty or null value, so such fields
                                        // are cleared to that value.
                                        fields.Text = value;
                                    }

                                    // Assign the saved document name after load
                                    if (IsInterfaceTypePresent(fields, "UploadButton") && IsInterfaceTypePresent(fields, "DependentMappingFieldId"))
                                    {
                                        string? dependentMappingFieldId = fields.ResInterfaceList.Find(x => x.Type == "DependentMappingFieldId").Action;
                                        OnboardingStepBindableModel editDialog = onboardingHandelModelParameter.Itemsource.Where(y => y.WindowNo == 18 && y.WindowType == "popup").FirstOrDefault();
                                        if (editDialog != null)
                                        {
                                            BaseBlockModel depField = editDialog.Fields.Find(x => x.MappingField == dependentMappingFieldId);
                                            if (depField != null)
                                            {
                                                depField.Text = await _onboardingService.GetValue(step.Item.SetName, depField.MappingField);
                                                fields.SelectedFileData.FileName = depField.Text;
                                            }
                                        }
                                    }

                                    // Enable or disable the fields based on the response values

                                    if (IsInterfaceTypePresent(fields, "EnableField"))
                                    {
                                        // Reads the card type loaded above, so an unparsed type of
                                        // 0 also shows and enables the field.
                                        if (fields.ResInterfaceList.Exists(x => x.Type == "EnableField" && x.Action == "NIE") && MauiServiceProvider.GetService<SpainData>().PersonalInformation.NationalIdentityCardTypeId != 1)
                                        {
                                            fields.IsVisible = true;
                                            fields.IsEditable = true;
                                        }
                                    }

                                    // When rectification is allowed, these fields become read-only
                                    // and the next rule makes the rectification fields visible.
                                    if (IsInterfaceTypePresent(fields, "RectificationDisable") && MauiServiceProvider.GetService<SpainData>().OnboardingStatus.RectificationAllowed)
                                    {
                                        fields.IsEditable = false;
                                    }

                                    if (IsInterfaceTypePresent(fields, "RectificationEnable") && MauiServiceProvider.GetService<SpainData>().OnboardingStatus.RectificationAllowed)
                                    {
                                        fields.IsVisible = true;
                                    }

                                    if (IsInterfaceTypePresent(fields, "DropdownLoad"))
                                    {
                                        // Re-enters this handler with the field's DropdownLoad
                                        // action as the event. Unless that event is "LoadData" for
                                        // "ES", the request goes to the successor with this step
                                        // and field number.
                                        await HandleRequestAsync(fields.ResInterfaceList.Find(a => a.Type == "DropdownLoad").Action, new OnboardingHandelModelParameter() { BaseWindowSteps = step, FieldId = fields.No });
                                    }
                                }
                            }
                        }
                    }

                    // Load the concat fields
                    foreach (var step in onboardingHandelModelParameter.Itemsource)
                    {
                        foreach (var field in step.Fields.Where(f1 => IsInterfaceTypePresent(f1, "Concatinate")))
                        {
                            field.Text = GetConcatinatedValues(step.Fields, field.ResInterfaceList.Find(b => b.Type == "Concatinate"));
                        }
                    }

                    // Remove fields for the gdpr_d false
                    List<BaseBlockModel> blockModelsToRemove = new();

                    foreach (OnboardingStepBindableModel step in onboardingHandelModelParameter.Itemsource)
                    {
                        foreach (BaseBlockModel fields in step.Fields)
                        {
                            if (IsInterfaceTypePresent(fields, "SpainConcatinate") && IsInterfaceTypePresent(fields, "FirstNameLastName"))
                            {
                                // Joined with a single space; a null part becomes empty, so a
                                // first name with no surname gives that name followed by a space.
                                fields.Text = MauiServiceProvider.GetService<SpainData>().PersonalInformation.FirstName + " " + MauiServiceProvider.GetService<SpainData>().PersonalInformation.Surname1;
                            }
                            else if (!MauiServiceProvider.GetService<SpainData>().PersonalInformation.GdprD && IsInterfaceTypePresent(fields, "RemoveEntry"))
                            {
                                if (fields.ResInterfaceList.Exists(a => a.Type == "RemoveEntry" && a.Action == "GDPR_false"))
                                {
                                    blockModelsToRemove.Add(fields);
                                }
                            }
                        }
                    }

                    // Every collected field is removed from every step; Remove simply returns
                    // false in steps that do not hold it.
                    foreach (var step in onboardingHandelModelParameter.Itemsource)
                    {
                        foreach (var block in blockModelsToRemove)
                        {
                            step.Fields.Remove(block);
                        }
                    }

                    // Load the file name in the file field
                    foreach (var step in onboardingHandelModelParameter.Itemsource)
                    {
                        foreach (var field in step.Fields)
                        {
                            // Only fields of window 11 with the BaseWindow type are checked here.
                            // Each copies a non-empty name from the window 18 field that has the
                            // mapping named by its DependentMappingFieldId.
                            if (step.WindowNo == 11 && step.WindowType == BaseWindow && field.ResInterfaceList != null && field.ResInterfaceList.Count > 0)
                            {
                                if (field.ResInterfaceList.Exists(x => x.Type == "DependentMappingFieldId"))
                                {
                                    string? dependentMappingFieldId = field.ResInterfaceList.Find(x => x.Type == "DependentMappingFieldId").Action;
                                    // Unlike the upload rule above, this lookup takes the first
                                    // window 18 step of any window type.
                                    OnboardingStepBindableModel editDialog = onboardingHandelModelParameter.Itemsource.Where(x => x.WindowNo == 18).FirstOrDefault();
                                    if (editDialog != null && editDialog.Fields != null && editDialog.Fields.Count > 0)
                                    {
                                        BaseBlockModel depField = editDialog.Fields.Where(x => x.MappingField == dependentMappingFieldId).FirstOrDefault();
                                        if (depField != null && !string.IsNullOrEmpty(depField.Text))
                                        {
                                            field.SavedDocumentName = depField.Text;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Any failure during the load is reported instead of thrown, and the error
                    // records the event name.
                    genericReturn.Success = false;
                    genericReturn.Error = new HandleException(loadEventName, ex);
                }
            }
            else if (Successor != null)
            {
                // Other events or countries go to the next handler; without a successor the
                // initial success result is returned unchanged.
                genericReturn = await Successor.HandleRequestAsync(loadEventName, onboardingHandelModelParameter);
            }

            return genericReturn;
        }
    }
}
