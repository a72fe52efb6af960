/*
 * Loads saved onboarding values from the onboarding service into every field of the current step,
 * as the LoadStepData link in a chain of load handlers; other event names go to the Successor. For
 * each field it asks whether the field's mapping is an array in the step's set. Array fields get
 * one row per element, built from their dependent fields, and can toggle the visibility of related
 * fields. Scalar fields get a single value, turned into a date, a check state or a static-data
 * label, and date pickers get their bounds. Once all fields are read, fields with a Concatinate
 * interface are recomputed from the others.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using CalreTix.BusinessLogic;
using CalreTix.BusinessLogic.Models.Onboarding;
using CalreTix.BusinessLogic.Services.Interfaces;
using CalreTix.Core.BlockModels;
using CalreTix.Core.Exceptions;
using CalreTix.Core.Models.Bindable;
using CalreTix.Core.Models.Parameters;

namespace CalreTix.Core.ViewModels.Onboarding.Handler.LoadHandler;

public class StepLoadHandler : LoadHandler
{
    private readonly IOnboardingService _onboardingService;

    public StepLoadHandler(IOnboardingService onboardingService)
    {
        _onboardingService = onboardingService;
    }

    public override async Task<GenericReturn> HandleRequestAsync(string loadEventName,
        OnboardingHandelModelParameter onboardingHandelModelParameter)
    {
        var genericReturn = new GenericReturn { Success = true };
        // Collects the non-empty rows of every array field handled in this call, not just the
        // current one. A dependent inner field receives this collection as its ArrayData.
        var arr = new ObservableCollection<Dictionary<string, string>>();
        if (loadEventName == "LoadStepData")
        {
            try
            {
                var step = onboardingHandelModelParameter.BaseWindowSteps;
                foreach (var fields in step.Fields)
                {
                    // A null answer means there is no information for this mapping, and the field
                    // is left untouched.
                    var array = await _onboardingService.IsArray(step.Item.SetName, fields.MappingField);
                    if (array == null) continue;
                    if (array.IsArray)
                    {
                        var arrykey = fields.MappingField;

                        // An empty array leaves ArrayData, Text and any inner field as they were.
                        if (array.Count > 0)
                        {
                            fields.ArrayData =
                                new ObservableCollection<Dictionary<string, string>>();

                            // Row i is a dictionary keyed by dependent field id. For example,
                            // DependentFieldId "4,7" with a two-element array yields two rows,
                            // each with keys "4" and "7" holding that element's values.
                            for (var i = 0; i < array.Count; i++)
                            {
                                var dict = new Dictionary<string, string>();

                                var dependetFields =
                                    !string.IsNullOrEmpty(fields.DependentFieldId) ? fields.DependentFieldId.Split(",") : null;
                                if (dependetFields != null)
                                {
                                    var depStep = step;
                                    // Dependent fields may live on a popup window: the
                                    // PopUpWindowId action is matched against the WindowNo of the
                                    // steps in Itemsource. If none matches, depStep becomes null,
                                    // and the lookup below throws into the catch.
                                    if (IsInterfaceTypePresent(fields, "PopUpWindowId"))
                                    {
                                        depStep = onboardingHandelModelParameter.Itemsource.FirstOrDefault(st =>
                                            st.WindowNo.ToString() == fields.ResInterfaceList.Find(a =>
                                                a.Type == "PopUpWindowId").Action);
                                    }

                                    foreach (var depdentFieldId in dependetFields)
                                    {
                                        // An id with no matching field is skipped, so that key is
                                        // absent from the row.
                                        var inner = depStep.Fields.Find(a => a.No.ToString() == depdentFieldId);
                                        if (inner != null)
                                        {
                                            var innerValue =
                                                await _onboardingService.GetValue(step.Item.SetName, arrykey, i,
                                                    inner.MappingField);


                                            if (!string.IsNullOrEmpty(innerValue))
                                            {
                                                // A stored code is shown by its static-data
                                                // Description when one exists; otherwise the raw
                                                // stored value is kept.
                                                if (inner.StaticData is { } && inner.StaticData.Any())
                                                {
                                                    var staticdataValue = inner.StaticData.FirstOrDefault(sd => sd.Id == innerValue);
                                                    if (staticdataValue != null)
                                                    {
                                                        if(!string.IsNullOrEmpty(staticdataValue.Description))
                                                        {
                                                            innerValue = staticdataValue.Description;
                                                        }
                                                        
                                                    }                                                    
                                                }
                                            }
                                            // Add throws on a duplicate key, so a dependent id
                                            // listed twice fails the whole load.
                                            dict.Add(depdentFieldId,
                                                innerValue);
                                        }
                                    }
                                }


                                // Empty rows still go into the field's own ArrayData, so its row
                                // count matches the array; only non-empty rows are shared through
                                // arr.
                                fields.ArrayData.Add(dict);
                                if (dict.Count > 0)
                                {
                                    arr.Add(dict);
                                }
                            }

                            // The inner field is the first field that names this array field as
                            // its dependency.
                            var innerField = step.Fields.FirstOrDefault(f => f.DependentFieldId == fields.No.ToString());
                            if (innerField != null)
                            {
                                var fieldtoshow = string.Empty;
                                var fieldtohideId = string.Empty;
                                // Both interfaces must be present; otherwise both lists stay
                                // empty. fieldtoshow receives the HideFields action, and
                                // fieldtohideId receives the ShowField action.
                                if (IsInterfaceTypePresent(innerField, "HideFields") &&
                                    IsInterfaceTypePresent(innerField, "ShowField"))
                                {
                                    fieldtoshow = innerField.ResInterfaceList
                                        .Find(y => y.Type == "HideFields")
                                        .Action;
                                    fieldtohideId = innerField.ResInterfaceList
                                        .Find(y => y.Type == "ShowField")
                                        .Action;
                                }
                                // Visibility changes only when the first row holds at least one
                                // value, that is, when saved data exists to show.
                                if (fields.ArrayData is { Count: > 0 } && fields.ArrayData[0] is { Count: > 0 })
                                {
                                    innerField.ArrayData = arr;

                                    var showField = step.Fields.Find(x => x.No.ToString() == fieldtohideId);
                                    if (showField != null)
                                    {
                                        showField.IsVisible = true;
                                    }
                                    // The HideFields action is a list of field numbers separated
                                    // by MivarexSeparator, and each listed field is hidden.
                                    var fieldstocoll = fieldtoshow.Split(BusinessLogic.Constants.MivarexSeparator).ToList();
                                    if (fieldstocoll is { Count: > 0 })
                                    {
                                        foreach (var item in fieldstocoll)
                                        {
                                            var fie = step.Fields.Find(x => x.No.ToString() == item);
                                            if (fie != null)
                                            {
                                                fie.IsVisible = false;
                                            }
                                        }
                                    } 
                                }
                                  
                            }

                            // The array field's own Text is taken from element 0 of the array.
                            fields.Text = await _onboardingService.GetValue(step.Item.SetName, arrykey, 0,
                                fields.MappingField);
                        }
                    }
                    else
                    {

                        // On the scalar path the order of checks matters: a value that parses as a
                        // date is treated as a date before any bool or static-data lookup is
                        // tried.
                        var value = await _onboardingService.GetValue(step.Item.SetName, fields.MappingField);
                        fields.Text = value;
                        // TryParse uses the current culture, and the text is then rewritten as a
                        // two-digit day, two-digit month and four-digit year.
                        if (DateTime.TryParse(value, out var dt))
                        {
                            fields.Date = dt;
                            fields.Text = dt.ToString("dd/MM/yyyy");
                        }
                        else if (bool.TryParse(value, out var bl))
                        {
                            fields.IsChecked = bl;
                        }else if (!string.IsNullOrEmpty(value) && fields.StaticData is { } && fields.StaticData.Any())
                        {
                            // Static data is consulted only for a non-empty value. Name is
                            // preferred over Description, and when no id matches, the raw value
                            // stays in Text.
                            var staticdataValue = fields.StaticData.FirstOrDefault(sd => sd.Id == value);
                            if (staticdataValue != null)
                            {
                                if (staticdataValue.Name != null)
                                {
                                    fields.Text = staticdataValue.Name;
                                }
                                else if(staticdataValue.Description != null)
                                {
                                    fields.Text = staticdataValue.Description;
                                }
                            }                                                    
                        }
                        else
                        {
                            // Reached for empty values, or for values with no static data to look
                            // up. The check state and date are reset so nothing stale remains on
                            // the field.
                            fields.IsChecked = false;
                            fields.Date = default;
                        }
                        // Bounds are applied whatever the loaded value was, including an empty
                        // one.
                        if (fields.Type == nameof(BusinessLogic.Constants.ControlTypes.DatePicker))
                        {
                            SetMinMaxDate(fields);
                        }
                    }
                }
                // Runs after the load loop so that the concatenation sees every field's freshly
                // loaded Text.
                foreach (var el in step.Fields)
                {
                    if(IsInterfaceTypePresent(el, "Concatinate"))
                    {
                        el.Text = GetConcatinatedValues(step.Fields, el.ResInterfaceList.Find(b => b.Type == "Concatinate"));
                    }
                }
            }
            catch (Exception exception)
            {
                // Any exception, such as one from a null lookup above, stops the remaining fields
                // and is returned as a failed result.
                genericReturn.Success = false;
                genericReturn.Error = new HandleException(loadEventName, exception);
            }
        }
        else if (Successor != null)
        {
            genericReturn = await Successor.HandleRequestAsync(loadEventName, onboardingHandelModelParameter);
        }

        return genericReturn;
    }
    /// <summary>
    /// Reads the optional MaximumDate and MinimumDate interface actions in
    /// day/month/four-digit-year form. A missing, empty or differently formatted action leaves that
    /// bound unchanged.
    /// </summary>
    private void SetMinMaxDate(BaseBlockModel fields)
    {
        if (IsInterfaceTypePresent(fields, "MaximumDate"))
        {
            var dateString = fields.ResInterfaceList.Find(a => a.Type == "MaximumDate").Action;
            if (!string.IsNullOrEmpty(dateString))
            {
                DateTime dt;
                if (DateTime.TryParseExact(dateString, "dd/MM/yyyy", null, System.Globalization.DateTimeStyles.None, out dt))
                {                    
                    fields.MaxDate = dt;
                }
            }
        }
        if (IsInterfaceTypePresent(fields, "MinimumDate"))
        {
            var dateString = fields.ResInterfaceList.Find(a => a.Type == "MinimumDate").Action;
            if (!string.IsNullOrEmpty(dateString))
            {
                DateTime dt;
                if (DateTime.TryParseExact(dateString, "dd/MM/yyyy", null, System.Globalization.DateTimeStyles.None, out dt))
                {                    
                    fields.MinDate = dt;
                }
            }
        }
    }
}
