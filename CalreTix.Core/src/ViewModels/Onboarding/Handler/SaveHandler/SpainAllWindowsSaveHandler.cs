/*
 * Gathers the answers a user entered across the onboarding windows, together with the registered
 * SpainData object, into one JSON array and posts it to the onboarding service. On success it
 * hands the same parameter to its successor with the "SpainEndOnBoarding" event. As one link in
 * the SaveHandler chain, it acts only on the "SpainAllWindows" event and forwards every other
 * event unchanged to its successor. GetValue and GetValueArray look fields up by window number and
 * by mapping name or field number, and GetValueAncestor turns one table row into an Ancestor. The
 * process id is created on demand and written back into the parameter, so the next handler ends
 * the same process.
 */
using System.Collections.ObjectModel;
using System.Globalization;
using static CalreTix.BusinessLogic.Constants;
using CalreTix.BusinessLogic.Exceptions;
using CalreTix.BusinessLogic.Models.Onboarding;
using CalreTix.BusinessLogic.Services.Interfaces;
using CalreTix.Core.Exceptions;
using CalreTix.Core.Models.Bindable;
using CalreTix.Core.Models.Parameters;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace CalreTix.Core.ViewModels.Onboarding.Handler.SaveHandler
{
    /// <summary> Handles the save operation for all windows in Spain.
    /// </summary>
    public class SpainAllWindowsSaveHandler : SaveHandler
    {
        private readonly IOnboardingService _onboardingService;
        private readonly ILogger _logger;
        /// <summary>
        /// Used only to resolve the SpainData instance whose identifiers and personal information
        /// go into the payload.
        /// </summary>
        private readonly IServiceProvider _serviceProvider;

        /// <summary>
        /// Implements the SpainAllWindowsSaveHandler class with onboarding service .
        /// </summary>
        /// <param name="onboardingService">The onboarding service.</param>
        /// <param name="logger">The logger.</param>
        /// <param name="serviceProvider">The service provider.</param>
        public SpainAllWindowsSaveHandler(IOnboardingService onboardingService, ILogger logger, IServiceProvider serviceProvider)
        {
            _onboardingService = onboardingService;
            _logger = logger;
            _serviceProvider = serviceProvider;
        }

        /// <summary>
        /// Handles the save request asynchronous.
        /// </summary>
        /// <param name="eventName">The event name.</param>
        /// <param name="onboardingSaveHandler">The onboarding save handler.</param>
        /// <returns>GenericReturn</returns>
        public override async Task<GenericReturn> HandleRequestAsync(string eventName, OnboardingHandelModelParameter onboardingSaveHandler)
        {
            // Created before the event check, so an event that is neither handled here nor
            // forwarded still yields a GenericReturn rather than null.
            var returnValue = new GenericReturn();
            if (eventName == "SpainAllWindows")
            {
                // Success starts true and is cleared only by the catch blocks; if the post returns
                // null, the handler ends with this value and no error.
                returnValue.Success = true;
                try
                {
                    // A ProcessId of zero or below means no process exists yet, so one is started
                    // and its id is stored on the shared parameter; the successor called at the
                    // end reads ProcessId from the same object.
                    if (onboardingSaveHandler.ProcessId <= 0)
                    {
                        var unBoardProcessRequest = await _onboardingService.StartOnboarding();
                        onboardingSaveHandler.ProcessId = unBoardProcessRequest.OnboardingProcessId;
                    }

                    // The payload is an array of objects of the form { "Set": section, "Values":
                    // content }, one per section; for example, a process id of 42 becomes
                    // {"Set":"OnboardingProcessId","Values":42}.
                    var parameters = new JArray();
                    // If no SpainData is registered, GetService returns null and the next line
                    // throws a NullReferenceException, which the general catch turns into a failed
                    // result. The resolved object is written to below, so the normalized permit
                    // date and the rebuilt OnboardingData stay on it after the call.
                    var data = (SpainData)_serviceProvider.GetService(typeof(SpainData));
                    var jObject = new JObject { { "Set", "OnboardingId" }, { "Values", data.OnboardingId } };
                    parameters.Add(jObject);

                    jObject = new JObject { { "Set", "OnboardingProcessId" }, { "Values", onboardingSaveHandler.ProcessId } };
                    parameters.Add(jObject);

                    if (data.OnboardingStatus != null)
                    {
                        // Serializing and parsing back embeds the status as a nested JSON object
                        // instead of a quoted string; the section is left out entirely when the
                        // status is null.
                        jObject = new JObject { { "Set", "OnboardingStatus" }, { "Values", JObject.Parse(JsonConvert.SerializeObject(data.OnboardingStatus)) } };
                        parameters.Add(jObject);
                    }

                    jObject = new JObject { { "Set", "PersonalInformation" } };
                    // An empty permit date is turned into null so it serializes as JSON null
                    // rather than an empty string; the change is made on the shared
                    // PersonalInformation object itself.
                    data.PersonalInformation.WorkPermitValidityDate = string.IsNullOrEmpty(data.PersonalInformation.WorkPermitValidityDate) ? null : data.PersonalInformation.WorkPermitValidityDate;
                    jObject.Add("Values", JObject.Parse(JsonConvert.SerializeObject(data.PersonalInformation)));
                    parameters.Add(jObject);

                    // OnboardingData is rebuilt from scratch on every save, so nothing from an
                    // earlier call survives in it; each section below is filled from the window
                    // fields.
                    data.OnboardingData = new OnboardingData();

                    data.OnboardingData.GeneralData = new GeneralData();

                    // GetValue returns an empty string when no field of window 9 has the mapping
                    // name, so missing fields arrive here as an empty string rather than null.
                    data.OnboardingData.GeneralData.NumSs = GetValue(onboardingSaveHandler.Itemsource, 9, "NumSS");
                    // ParseExact below accepts a value that matches any one entry in this list;
                    // because the provider is null, the current culture supplies the month and day
                    // names and the '/' separator.
                    var dateFormats = new[]
                    {
                        "MM/dd/yyyy hh:mm:ss tt", 
                        "dd/MM/yyyy", 
                        "M/dd/yyyy hh:mm:ss tt", 
                        "M/d/yyyy hh:mm:ss tt", 
                        "HH:mm",
                        "yyyy-MM-ddTHH:mm:ss",
                        "dd-MM-yyyy",
                        "dddd, MMM dd",
                        "dd MMM yyyy",
                        "dd MMMM yyyy",
                        "MMMM",
                        "MMMM yyyy",
                        "MMMM yyyy",
                        "MMM yyyy",
                        "HH:mm:ss",
                        "yyyy-MM-dd",
                        "MM-yyyy"
                    };
                    var datevalue = GetValue(onboardingSaveHandler.Itemsource, 9, "BirthDate");
                    // An empty value gives null; otherwise, for example, "25/12/1990" matches
                    // "dd/MM/yyyy" and is stored as "1990-12-25T00:00:00". A value that matches no
                    // format throws FormatException, which the general catch turns into a failed
                    // result.
                    data.OnboardingData.GeneralData.BirthDate = !string.IsNullOrEmpty(datevalue) ? DateTime.ParseExact(datevalue, dateFormats, null, DateTimeStyles.None).ToString("yyyy-MM-ddTHH:mm:ss") : null;
                    datevalue = GetValue(onboardingSaveHandler.Itemsource, 9, "EntryDateCountry");
                    // Unlike the birth date, only "dd/MM/yyyy" is accepted here, so a value in any
                    // other form throws and fails the whole save.
                    data.OnboardingData.GeneralData.EntryDateCountry = !string.IsNullOrEmpty(datevalue) ? DateTime.ParseExact(datevalue, "dd/MM/yyyy", null).ToString("yyyy-MM-ddTHH:mm:ss") : null;
                    data.OnboardingData.GeneralData.NationalityId = GetValue(onboardingSaveHandler.Itemsource, 9, "NationalityId");
                    datevalue = GetValue(onboardingSaveHandler.Itemsource, 9, "GenderId");
                    // An empty gender gives 0, while a non-numeric value makes int.Parse throw and
                    // fails the save; the same empty-to-0 pattern is used for the other numeric
                    // fields below.
                    data.OnboardingData.GeneralData.GenderId = !string.IsNullOrEmpty(datevalue) ? int.Parse(datevalue) : 0;
                    data.OnboardingData.GeneralData.Iban = GetValue(onboardingSaveHandler.Itemsource, 9, "IBAN");
                    data.OnboardingData.GeneralData.EmergencyNumber = GetValue(onboardingSaveHandler.Itemsource, 9, "EmergencyNumber");

                    data.OnboardingData.AddressData = new AddressData();
                    data.OnboardingData.AddressData.Address1 = GetValue(onboardingSaveHandler.Itemsource, 10, "Address1");
                    data.OnboardingData.AddressData.Address2 = GetValue(onboardingSaveHandler.Itemsource, 10, "Address2");
                    datevalue = GetValue(onboardingSaveHandler.Itemsource, 10, "CityId");
                    data.OnboardingData.AddressData.CityId = datevalue;
                    datevalue = GetValue(onboardingSaveHandler.Itemsource, 10, "ProvinceId");
                    data.OnboardingData.AddressData.ProvinceId = datevalue;
                    datevalue = GetValue(onboardingSaveHandler.Itemsource, 10, "CountryId");
                    data.OnboardingData.AddressData.CountryId = datevalue;
                    data.OnboardingData.AddressData.PostalCode = GetValue(onboardingSaveHandler.Itemsource, 10, "PostalCode");

                    data.OnboardingData.Ancestors = new Ancestors();
                    datevalue = GetValue(onboardingSaveHandler.Itemsource, 14, "haveAncestorsWithDisabilities");
                    // A checkbox yields "True" or "False" from GetValue, and an empty value,
                    // meaning no such field, counts as false.
                    data.OnboardingData.Ancestors.HaveAncestorsWithDisabilities = !string.IsNullOrEmpty(datevalue) ? bool.Parse(datevalue.ToLower()) : false;
                    data.OnboardingData.Ancestors.AncestorsDetails = new List<Ancestor>();
                    // Field 143 and field 144 of window 14 each add at most one ancestor, taken
                    // from the first row of that field's table; rows after the first are not read.
                    // The null check covers a field whose ArrayData is null, which GetValueArray
                    // returns as it is.
                    var dataAncestor = GetValueArray(onboardingSaveHandler.Itemsource, 14, 143);
                    if (dataAncestor != null && dataAncestor.Count > 0)
                    {
                        // datevalue is overwritten through the out parameter and is reassigned
                        // before its next use.
                        GetValueAncestor(data, out datevalue, dataAncestor, out var ancestor1);

                        data.OnboardingData.Ancestors.AncestorsDetails.Add(ancestor1);
                    }

                    dataAncestor = GetValueArray(onboardingSaveHandler.Itemsource, 14, 144);
                    if (dataAncestor != null && dataAncestor.Count > 0)
                    {
                        GetValueAncestor(data, out datevalue, dataAncestor, out var ancestor2);

                        data.OnboardingData.Ancestors.AncestorsDetails.Add(ancestor2);
                    }

                    data.OnboardingData.Decendents = new Decendents();
                    datevalue = GetValue(onboardingSaveHandler.Itemsource, 13, "descendants");
                    data.OnboardingData.Decendents.Descendants = !string.IsNullOrEmpty(datevalue) ? bool.Parse(datevalue) : false;
                    var descendants = GetValueArray(onboardingSaveHandler.Itemsource, 13, 129);
                    data.OnboardingData.Decendents.ChildDetails = new List<ChildDetail>();
                    if (descendants != null && descendants.Count > 0)
                    {
                        // NumberOfChildren is set only when rows exist; with no rows it keeps
                        // whatever default the model gives it, and ChildDetails stays an empty
                        // list.
                        data.OnboardingData.Decendents.NumberOfChildren = descendants.Count;
                        foreach (var children in descendants)
                        {
                            var childDetail = new ChildDetail();
                            // The dictionary indexer throws KeyNotFoundException if a row lacks
                            // one of these keys, which fails the whole save.
                            datevalue = children["descAdopYear"];
                            childDetail.DescAdopYear = !string.IsNullOrEmpty(datevalue) ? int.Parse(datevalue) : 0;
                            datevalue = children["descYear"];
                            childDetail.DescYear = !string.IsNullOrEmpty(datevalue) ? int.Parse(datevalue) : 0;
                            datevalue = children["descFullyComputes"];
                            childDetail.DescFullyComputes = !string.IsNullOrEmpty(datevalue) ? bool.Parse(datevalue.ToLower()) : false;
                            // Disability data is read only when the GdprD flag is set; otherwise
                            // these properties keep the model's defaults.
                            if (data.PersonalInformation.GdprD)
                            {
                                datevalue = children["descHasDisabilityGrant"];
                                childDetail.DescHasDisabilityGrant = !string.IsNullOrEmpty(datevalue) ? bool.Parse(datevalue.ToLower()) : false;
                                datevalue = children["descDisabilityDegree"];
                                // An empty value or exactly "100" is stored as 0, and any other
                                // value is parsed, so "33" becomes 33; ancestors and the family
                                // situation use the same mapping.
                                childDetail.DescDisabilityDegree = string.IsNullOrEmpty(datevalue) || datevalue == "100" ? 0 : int.Parse(datevalue);
                            }

                            data.OnboardingData.Decendents.ChildDetails.Add(childDetail);
                        }
                    }

                    data.OnboardingData.Education = new Education();
                    datevalue = GetValue(onboardingSaveHandler.Itemsource, 15, "EducationLevelId");
                    data.OnboardingData.Education.EducationLevelId = !string.IsNullOrEmpty(datevalue) ? int.Parse(datevalue) : 0;

                    data.OnboardingData.FamilySituation = new FamilySituation();
                    datevalue = GetValue(onboardingSaveHandler.Itemsource, 12, "familySituationId");
                    data.OnboardingData.FamilySituation.FamilySituationId = !string.IsNullOrEmpty(datevalue) ? int.Parse(datevalue) : 0;
                    datevalue = GetValue(onboardingSaveHandler.Itemsource, 12, "spouseNationalID");
                    data.OnboardingData.FamilySituation.SpouseNationalId = datevalue;
                    // As for children, the applicant's own disability fields are read only when
                    // GdprD is set.
                    if (data.PersonalInformation.GdprD)
                    {
                        datevalue = GetValue(onboardingSaveHandler.Itemsource, 12, "hasDisability");
                        data.OnboardingData.FamilySituation.HasDisability = !string.IsNullOrEmpty(datevalue) ? bool.Parse(datevalue.ToLower()) : false;
                        datevalue = GetValue(onboardingSaveHandler.Itemsource, 12, "disabilityDegree");
                        data.OnboardingData.FamilySituation.DisabilityDegree = string.IsNullOrEmpty(datevalue) || datevalue == "100" ? 0 : int.Parse(datevalue);
                    }

                    datevalue = GetValue(onboardingSaveHandler.Itemsource, 12, "isCertifiedDisability");
                    data.OnboardingData.FamilySituation.IsCertifiedDisability = !string.IsNullOrEmpty(datevalue) ? bool.Parse(datevalue.ToLower()) : false;
                    datevalue = GetValue(onboardingSaveHandler.Itemsource, 12, "isPayingResidence");
                    data.OnboardingData.FamilySituation.IsPayingResidence = !string.IsNullOrEmpty(datevalue) ? bool.Parse(datevalue.ToLower()) : false;
                    datevalue = GetValue(onboardingSaveHandler.Itemsource, 12, "dateGeographicalMobility");
                    data.OnboardingData.FamilySituation.DateGeographicalMobility = !string.IsNullOrEmpty(datevalue) ? DateTime.ParseExact(datevalue, "dd/MM/yyyy", null).ToString("yyyy-MM-ddTHH:mm:ss") : null;
                    datevalue = GetValue(onboardingSaveHandler.Itemsource, 12, "extendsActivity65");
                    data.OnboardingData.FamilySituation.ExtendsActivity65 = !string.IsNullOrEmpty(datevalue) ? bool.Parse(datevalue.ToLower()) : false;

                    data.OnboardingData.Files = new Files();

                    // The file ids go out in this payload as empty strings rather than as null.
                    data.OnboardingData.Files.FileIdSs = string.Empty;
                    data.OnboardingData.Files.FileIdDni1 = string.Empty;
                    data.OnboardingData.Files.FileIdDni2 = string.Empty;
                    data.OnboardingData.Files.FileIdIban = string.Empty;
                    data.OnboardingData.Files.FileIdPic = string.Empty;
                    data.OnboardingData.Files.FileIdVl = string.Empty;

                    jObject = new JObject { { "Set", "onboardingData" } };
                    // Serialized and parsed back so the section becomes a nested object, like the
                    // status and the personal information above.
                    jObject.Add("Values", JObject.Parse(JsonConvert.SerializeObject(data.OnboardingData)));

                    parameters.Add(jObject);

                    var parameter = JsonConvert.SerializeObject(parameters);
                    // Only the payload length is logged, not its content.
                    _logger.Log($"SpainAllWindows payload length: {parameter.Length}");

                    // Only a non-null response moves on to ending the onboarding, and the
                    // successor's result replaces this handler's result, so the chain must contain
                    // a handler for "SpainEndOnBoarding". A null response leaves Success true
                    // without ending anything.
                    if (await _onboardingService.PostRegisteredInfo(parameter) != null)
                    {
                        returnValue = await this.Successor!.HandleRequestAsync("SpainEndOnBoarding", onboardingSaveHandler);
                    }
                }
                catch (CustomHttpRequestException httpEx)
                {
                    returnValue.Success = false;
                    returnValue.Error = new HandleException(eventName, httpEx);

                    // For a field validation error the message itself is JSON, and only its
                    // "Message" property is kept as the error text, with the original HTTP code.
                    // If JObject.Parse throws here, the exception leaves the method, because an
                    // exception thrown inside a catch block is not handled by the later catch.
                    if (httpEx.Message.Contains("FIELD_VALIDATION_ERROR"))
                    {
                        var completeError = JObject.Parse(httpEx.Message);
                        returnValue.Error = new HandleException(eventName, new CustomHttpRequestException(httpEx.HttpCode, completeError["Message"].ToString(), null, string.Empty, string.Empty));
                    }
                }
                catch (Exception ex)
                {
                    // Only this general branch writes the exception to the log; HTTP errors are
                    // turned into results without logging.
                    _logger.LogException(ex);
                    returnValue.Success = false;
                    returnValue.Error = new HandleException(eventName, ex);
                }
            }
            else
            {
                // Events meant for other handlers are passed down the chain; with no successor,
                // the untouched GenericReturn created at the top is returned.
                if (this.Successor != null)
                {
                    returnValue = await this.Successor.HandleRequestAsync(eventName, onboardingSaveHandler);
                }
            }

            return returnValue;
        }

        /// <summary>
        /// Builds one Ancestor from the first row of a table field, so callers must pass a
        /// non-empty collection because index 0 is read unconditionally. AscBirthYear is copied as
        /// text, and ascComputesOther becomes 1 when it parses as true and 0 when it is empty or
        /// false. The last value read is handed back through getvlaue.
        /// </summary>
        private static void GetValueAncestor(SpainData spdata, out string getvlaue, ObservableCollection<Dictionary<string, string>> dataAncestor, out Ancestor ancestor1)
        {
            ancestor1 = new Ancestor();
            ancestor1.AscBirthYear = dataAncestor[0]["ascBirthYear"];
            getvlaue = dataAncestor[0]["ascComputesOther"];
            ancestor1.AscComputesOther = !string.IsNullOrEmpty(getvlaue) && bool.Parse(getvlaue.ToLower()) ? 1 : 0;

            // As with children, the disability fields are filled only when GdprD is set, with an
            // empty value or "100" mapped to 0.
            if (spdata.PersonalInformation.GdprD)
            {
                getvlaue = dataAncestor[0]["ascHasDisabilityGrant"];
                ancestor1.AscHasDisabilityGrant = !string.IsNullOrEmpty(getvlaue) ? bool.Parse(getvlaue.ToLower()) : false;
                getvlaue = dataAncestor[0]["ascDisabilityDegree"];
                ancestor1.AscDisabilityDegree = string.IsNullOrEmpty(getvlaue) || getvlaue == "100" ? 0 : int.Parse(getvlaue);
            }
        }

        /// <summary>
        /// Gets the value.
        /// </summary>
        /// <param name="itemsource">The itemsource.</param>
        /// <param name="windowNo">The window no.</param>
        /// <param name="mappingField">The mapping field.</param>
        /// <returns>string</returns>
        private string GetValue(ObservableCollection<OnboardingStepBindableModel> itemsource, int windowNo, string mappingField)
        {
            // Stays empty when no window or field matches, which callers treat as an unanswered
            // field.
            var value = string.Empty;
            // Each lookup logs the mapping name only, not the value read.
            _logger.Log(mappingField);
            // Every window with this number is searched, and a later match overwrites an earlier
            // one, so the last matching window's value wins; a Label or an unselected SelectButton
            // leaves the previous value in place.
            foreach (var windowModel in itemsource.Where(set => set.WindowNo == windowNo))
            {
                var field = windowModel.Fields.Find(a => a.MappingField == mappingField);

                if (field != null)
                {
                    // field.Type must be the exact name of a ControlTypes member, because
                    // Enum.Parse throws ArgumentException for any other string, which fails the
                    // whole save. Types without a case here leave the value unchanged.
                    switch ((ControlTypes)Enum.Parse(typeof(ControlTypes), field.Type))
                    {
                        case ControlTypes.Label:
                            break;
                        case ControlTypes.Datepicker:
                        case ControlTypes.Entry:
                            value = field.Text;
                            break;
                        case ControlTypes.Dropdown:
                            // A dropdown contributes the Id of its selected item and falls back to
                            // its text when nothing is selected.
                            value = field.DropdownSelectedItem != null ? field.DropdownSelectedItem.Id : field.Text;
                            break;
                        case ControlTypes.FilePicker:
                            value = field.Text;
                            break;
                        case ControlTypes.SelectButton:
                            // The Id of the first selected option is used; with no selection, the
                            // value is left as it was.
                            if (field.StaticData.Exists(a => a.IsSelected))
                            {
                                value = field.StaticData.Find(a => a.IsSelected)?.Id;
                            }

                            break;
                        case ControlTypes.Checkbox:
                            // bool.ToString gives "True" or "False", which the callers pass to
                            // bool.Parse.
                            value = field.IsChecked.ToString();
                            break;
                        case ControlTypes.NumberRange:
                            value = field.Text;
                            break;
                    }
                }
            }

            return value;
        }

        /// <summary>
        /// Gets the value array.
        /// </summary>
        /// <param name="itemsource">The itemsource.</param>
        /// <param name="windowNo">The window no.</param>
        /// <param name="fieldId">The field identifier.</param>
        /// <returns>ObservableCollection&lt;Dictionary&lt;System.String, System.String&gt;&gt;</returns>
        private ObservableCollection<Dictionary<string, string>> GetValueArray(ObservableCollection<OnboardingStepBindableModel> itemsource, int windowNo, int fieldId)
        {
            // Starts as an empty collection, so a missing field yields an empty result, which
            // callers skip by checking Count.
            var value = new ObservableCollection<Dictionary<string, string>>();
            foreach (var windowModel in itemsource.Where(set => set.WindowNo == windowNo))
            {
                // Table fields are matched by their field number rather than by mapping name. If
                // several windows match, the last one found wins, and its ArrayData is returned by
                // reference, not copied.
                var field = windowModel.Fields.Find(a => a.No == fieldId);

                if (field != null)
                {
                    value = field.ArrayData;
                }
            }

            return value;
        }
    }
}
