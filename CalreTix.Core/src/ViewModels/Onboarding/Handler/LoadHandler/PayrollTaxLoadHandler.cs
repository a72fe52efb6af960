/*
 * Acts as one link in a chain of load handlers: it serves only the "PayrollTaxData" event and
 * hands any other event to its Successor. For a matching event it fetches salary data from the
 * onboarding service and turns each returned row into a dictionary keyed by field number. While
 * doing so it writes each value into the matching field's Text, Date or IsChecked, then gives the
 * card view a fresh collection of all rows. Any exception is caught and returned as a failed
 * GenericReturn instead of being thrown.
 */
namespace CalreTix.Core.ViewModels.Onboarding.Handler.LoadHandler;

using System.Collections.ObjectModel;
using static CalreTix.BusinessLogic.Constants;
using BusinessLogic.Services.Interfaces;
using Models.Parameters;
using Newtonsoft.Json.Linq;

public class PayrollTaxLoadHandler : LoadHandler
{
    private readonly IOnboardingService _onboardingService;

    public PayrollTaxLoadHandler(IOnboardingService onboardingService)
    {
        _onboardingService = onboardingService;
    }

    /// <summary>
    /// Handles "PayrollTaxData" by filling the step's first card view with every salary row. Steps
    /// without a card view are left untouched.
    /// </summary>
    public override async Task<GenericReturn> HandleRequestAsync(string loadEventName, OnboardingHandelModelParameter onboardingHandelModelParameter)
    {
        // Starts as success, so a step without a card view, empty salary data, or an unmatched
        // event with no successor all return success.
        var result = new GenericReturn { Success = true };
        if (loadEventName == "PayrollTaxData")
        {
            try
            {
                // Checking for a card view first means the service is not called for steps that
                // cannot show the rows.
                if (onboardingHandelModelParameter.BaseWindowSteps.Fields.Exists(a => a.Type == nameof(ControlTypes.CardView)))
                {
                    var data = await _onboardingService.GetSalaryData();
                    // Null or empty data skips the update, so the card view keeps whatever rows it
                    // already had.
                    if (data != null && data.HasValues)
                    {
                        var cardViewfield = onboardingHandelModelParameter.BaseWindowSteps.Fields.FirstOrDefault(a => a.Type == nameof(ControlTypes.CardView));
                        var onboardingVacancyCardViewList = new ObservableCollection<Dictionary<string, string>>();
                        foreach (var rows in data.Values())
                        {
                            // One dictionary per salary row: keys are field numbers as text,
                            // values are the display text for that field.
                            var allRows = new Dictionary<string, string>();
                            // Field numbers come from the card view's own DependentFieldId, not
                            // from a hidden array field.
                            var dependentFStore = !string.IsNullOrEmpty(cardViewfield.DependentFieldId) ? cardViewfield.DependentFieldId.Split(",") : null;
                            if (dependentFStore != null)
                                foreach (var depdentFieldId in dependentFStore)
                                {
                                    // Split does not trim, so an id written as " 4" matches no
                                    // field's No and is skipped.
                                    var dependantBaseBlockModel = onboardingHandelModelParameter.BaseWindowSteps.Fields.Find(a => a.No.ToString() == depdentFieldId);
                                    if (dependantBaseBlockModel != null)
                                    {
                                        // When the row lacks the field's MappingField, the key is
                                        // left out of this row and the field's Text keeps its
                                        // earlier value.
                                        if (rows != null && rows[dependantBaseBlockModel.MappingField] != null)
                                        {
                                            var cellValue = rows[dependantBaseBlockModel.MappingField].Value<string>();
                                            // Add throws if the same field number appears twice in
                                            // DependentFieldId, and the catch then fails the whole
                                            // load.
                                            allRows.Add(depdentFieldId, cellValue);
                                            // Fields are shared across rows, so after the loop
                                            // each field shows the value from the last row that
                                            // had it.
                                            dependantBaseBlockModel.Text = cellValue;
                                            if (!string.IsNullOrEmpty(cellValue))
                                            {
                                                // Date parsing is tried before bool, so a value that
                                                // parses as a date is never treated as a checkbox.
                                                if (DateTime.TryParse(cellValue, out var dateValue))
                                                {
                                                    // Parsing uses the current culture, so an ambiguous
                                                    // text such as "03/05/2021" may land on a different
                                                    // day and month depending on the device.
                                                    dependantBaseBlockModel.Date = dateValue;
                                                    allRows[depdentFieldId] = dateValue.ToString("dd/MM/yyyy");
                                                    dependantBaseBlockModel.Text = dateValue.ToString("dd/MM/yyyy");
                                                }
                                                else if (bool.TryParse(cellValue, out var boolValue))
                                                {
                                                    dependantBaseBlockModel.IsChecked = boolValue;
                                                    // Booleans are shown as localized "Yes" or "No"
                                                    // text, and the field's IsChecked is also set.
                                                    var text = boolValue ? dependantBaseBlockModel.LocalizationService.GetLocalizedString("Yes") : dependantBaseBlockModel.LocalizationService.GetLocalizedString("No");
                                                    allRows[depdentFieldId] = text;
                                                    dependantBaseBlockModel.Text = text;
                                                }
                                            }
                                        }
                                    }
                                }

                            // A row is added even when no field matched, giving an empty
                            // dictionary in the list.
                            onboardingVacancyCardViewList.Add(allRows);
                        }

                        // ArrayData is replaced with a new collection. Clearing the old one first
                        // also empties it for anything still bound to the old instance.
                        cardViewfield.ArrayData.Clear();
                        cardViewfield.ArrayData = onboardingVacancyCardViewList;
                    }
                }
            }
            catch (Exception ex)
            {
                // Fields already written before the exception keep their new Text; only the card
                // view's ArrayData is left as it was.
                result.Success = false;
                result.Error = new Exceptions.HandleException(loadEventName, ex);
            }
        }
        else
        {
            if (Successor != null)
            {
                // The successor's result is returned as is, including its own success or error.
                result = await Successor.HandleRequestAsync(loadEventName, onboardingHandelModelParameter);
            }
        }
        return result;
    }
}
