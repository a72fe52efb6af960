/*
 * Fills the address-history card views of an onboarding step when the load event is
 * "ADDRESSESAPP", and passes every other event along the handler chain. Without a popup step, it
 * fetches the history from the onboarding service and turns each record into a row keyed by field
 * number. These rows are stored in a hidden array field, and only the last row is shown in the
 * base card view. With a popup step, it makes no service call and shows the remaining stored rows
 * in the popup's card view instead, using the rows kept by an earlier base load.
 */
namespace CalreTix.Core.ViewModels.Onboarding.Handler.LoadHandler;

using System.Collections.ObjectModel;
using static CalreTix.BusinessLogic.Constants;
using BusinessLogic.Services.Interfaces;
using Models.Parameters;
using Newtonsoft.Json.Linq;

public class HistoryLoadHandler : LoadHandler
{
    private readonly IOnboardingService _onboardingService;

    public HistoryLoadHandler(IOnboardingService onboardingService)
    {
        _onboardingService = onboardingService;
    }

    public override async Task<GenericReturn> HandleRequestAsync(string loadEventName, OnboardingHandelModelParameter onboardingHandelModelParameter)
    {
        var result = new GenericReturn { Success = true };
        if (loadEventName == "ADDRESSESAPP")
        {
            try
            {
                // The hidden array field is the one whose number equals the card view's
                // DependentFieldId; if a step has several card views, FirstOrDefault takes the
                // first.
                var cardViewfield = onboardingHandelModelParameter.BaseWindowSteps.Fields.FirstOrDefault(a => a.Type == nameof(ControlTypes.CardView));
                var hiddenArrayField = onboardingHandelModelParameter.BaseWindowSteps.Fields.FirstOrDefault(x => x.No.ToString() == cardViewfield.DependentFieldId);
                if (onboardingHandelModelParameter.PopupWindowSteps != null)
                {
                    var popupCardView = onboardingHandelModelParameter.PopupWindowSteps?.Fields.FirstOrDefault(a => a.Type == nameof(ControlTypes.CardView));
                    // Except compares dictionaries by reference, so it drops exactly the row
                    // instance that a base load copied into the base card view and leaves the
                    // other history rows for the popup.
                    popupCardView.ArrayData = new ObservableCollection<Dictionary<string, string>>(hiddenArrayField.ArrayData.Except(cardViewfield.ArrayData));
                }
                else
                {
                    var data = await _onboardingService.AddressHistory();
                    if (data != null && data.HasValues)
                    {
                        // The hidden field's rows are replaced, not appended to, on every base
                        // load that returns data.
                        hiddenArrayField.ArrayData = new ObservableCollection<Dictionary<string, string>>();
                        foreach (var rows in data.Values())
                        {
                            var allRows = new Dictionary<string, string>();
                            // DependentFieldId holds comma-separated field numbers, for example
                            // "5,6", and each number becomes a key of the row; a repeated number
                            // makes Add throw, which the catch below turns into a failed result.
                            var dependentFStore = !string.IsNullOrEmpty(hiddenArrayField.DependentFieldId) ? hiddenArrayField.DependentFieldId.Split(",") : null;
                            if (dependentFStore != null)
                                foreach (var depdentFieldId in dependentFStore)
                                {
                                    var dependantBaseBlockModel = onboardingHandelModelParameter.BaseWindowSteps.Fields.Find(a => a.No.ToString() == depdentFieldId);
                                    if (dependantBaseBlockModel != null)
                                    {
                                        // Concatinate fields are filled from other fields' current
                                        // Text rather than from the record, so their value depends
                                        // on which fields were already set earlier in the list.
                                        if (IsInterfaceTypePresent(dependantBaseBlockModel, "Concatinate"))
                                        {
                                            var interfaceModel = dependantBaseBlockModel.ResInterfaceList.FirstOrDefault(x => x.Type == "Concatinate");
                                            var concatinatedText = GetConcatinatedValues(onboardingHandelModelParameter.BaseWindowSteps.Fields, interfaceModel);
                                            allRows.Add(depdentFieldId, concatinatedText);
                                            dependantBaseBlockModel.Text = concatinatedText;
                                        }
                                        else
                                        {
                                            // A record without the field's MappingField adds no
                                            // key for that id to the row, and the field keeps its
                                            // previous Text.
                                            if (rows != null && rows[dependantBaseBlockModel.MappingField] != null)
                                            {
                                                var cellValue = rows[dependantBaseBlockModel.MappingField].Value<string>();
                                                allRows.Add(depdentFieldId, cellValue);
                                                // Text is overwritten for each record, so after the
                                                // loop the fields hold the values of the last
                                                // record, the same row the base card view shows.
                                                dependantBaseBlockModel.Text = cellValue;
                                                if (!string.IsNullOrEmpty(cellValue))
                                                {
                                                    // Date fields whose value parses store the DateTime
                                                    // and replace both the row value and Text with a
                                                    // dd/MM/yyyy string; values that do not parse keep
                                                    // the raw text.
                                                    if (dependantBaseBlockModel.Type == nameof(ControlTypes.Date) && DateTime.TryParse(cellValue, out var dateValue))
                                                    {
                                                        dependantBaseBlockModel.Date = dateValue;
                                                        allRows[depdentFieldId] = dateValue.ToString("dd/MM/yyyy");
                                                        dependantBaseBlockModel.Text = dateValue.ToString("dd/MM/yyyy");
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }

                            hiddenArrayField.ArrayData.Add(allRows);
                        }

                        // The base card view keeps only the last history row; when the service
                        // returns no values, none of this runs and both fields keep their earlier
                        // rows.
                        cardViewfield.ArrayData.Clear();
                        cardViewfield.ArrayData.Add(hiddenArrayField.ArrayData.LastOrDefault());
                        cardViewfield.UpdateProperies();
                    }
                }
            }
            catch(Exception ex)
            {
                // Any exception, including a missing card view or hidden field, yields Success
                // false with the event name wrapped in a HandleException.
                result.Success = false;
                result.Error = new Exceptions.HandleException(loadEventName, ex);
            }
        }
        else
        {
            // Other events go to the next handler; with no successor, the default successful
            // result is returned.
            if (Successor != null)
            {
                result = await Successor.HandleRequestAsync(loadEventName, onboardingHandelModelParameter);
            }
        }
        return result;
    }
}
