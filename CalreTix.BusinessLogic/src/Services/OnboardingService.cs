/*
 * Wraps the backend's onboarding, registered-info, static-data, address, salary and document
 * endpoints over the shared REST client, and turns their JSON replies into models. Registered info
 * is fetched into the public RegisteredInfo field and reused by both GetValue overloads and
 * IsArray, which walk into it along a slash-separated set path through LookingDeep; they fetch it
 * again while it is null, or while it is not flagged as an error and its list is null or empty.
 * Static data and popup field definitions are read from the cache service first, and only
 * non-empty replies are stored there. Raw-string calls pair with parsers:
 * GetOnboardingDetailsResponse feeds GetOnboardingDetails, and GetStaticDataResponse feeds
 * GetStaticData. Several methods log exceptions and return null, an empty string or a default
 * value instead, while GetRegisteredInfo records the error on the field and rethrows.
 */
using CalreTix.BusinessLogic.Models.Onboarding;
using CalreTix.BusinessLogic.Services.Interfaces;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using static CalreTix.BusinessLogic.Constants;
using static CalreTix.BusinessLogic.Constants.ApiConstants;
using CalreTix.BusinessLogic.Exceptions;

namespace CalreTix.BusinessLogic.Services
{
    public class OnboardingService : BaseApiService, IOnboardingService
    {
        /// <summary>
        /// Holds the result of the most recent PostRegisteredInfo call; each call replaces it with
        /// a new instance.
        /// </summary>
        private RegisteredInfoResponse? _registeredInfoResponse;
        /// <summary>
        /// Shared by GetRegisteredInfo, which writes it, and by LookingDeep and the lookup methods,
        /// which read it. Once IsError is set, the refetch check in the lookup methods no longer
        /// calls the backend again.
        /// </summary>
        public GetRegisteredInfoDetails RegisteredInfo;
        private readonly ICacheService _cacheService;
        private readonly ILogger _logger;
        public OnboardingService(IRestApiClient restApiClient,
        IConfigurationService configurationService, ILogger logger, ICacheService cacheService) : base(restApiClient, configurationService)
        {
            _logger = logger;
            _cacheService = cacheService;
        }

        /// <summary>
        /// API call to start onboarding
        /// returns response based on status code
        /// </summary>
        /// <returns></returns>
        public async Task<string> GetOnboardingDetailsResponse(string typeOfOnboarding,string appVersion, string countryCode)
        {
            _logger.Log("Enter", "GetOnboardingDetailsResponse");
            try
            {
                // Query values are appended as given, with no encoding. For example, set "Intro",
                // version "1.0" and country "XX" give
                // "?SetName=Intro&appVersion=1.0&countryCode=XX" after the onboarding path.
                string url = ApiConstants.GetOnboardingPath + "?SetName=" + typeOfOnboarding + "&appVersion=" + appVersion + "&countryCode=" + countryCode;
                var response = await RestApiClient.GetResponseAsync(url, HttpMethod.Get);
                return response;
            }
            catch (Exception ex)
            {
                // Any failure, including one raised by the REST client, is logged and turned into
                // null, so callers must check for null before parsing.
                _logger.LogException(ex);
                return null;
            }
            finally
            {
                // Runs on both the success path and the failure path, so each Enter log has a
                // matching Exit.
                _logger.Log("Exit", "GetOnboardingDetailsResponse");
            }
        }

        /// <summary>
        /// returns json response data to onboarding model
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public OnboardingModel? GetOnboardingDetails(string data)
        {
            // In practice this gives a model even when parsing fails, because GetOnboardingValues
            // returns its partly filled model from the catch block.
            return GetOnboardingValues(data);
        }

        /// <summary>
        /// returns json response data to onboarding model
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        private OnboardingModel GetOnboardingValues(string data)
        {
            _logger.Log("Enter", "GetOnboardingValues");
            // Created before the try so the catch block can return whatever steps were added
            // before a failure.
            OnboardingModel onboardingScreensValue = new OnboardingModel();
            try
            {
                string responseData = data;
                _logger.Log("Data recived from backend", "GetOnboardingValues");
                var content = JObject.Parse(responseData);
                // "steps" is a comma-separated list that names other top-level properties. For
                // example, {"steps":"a,b","a":[...],"b":[...]} produces StepObjects entries "a"
                // and "b".
                onboardingScreensValue.Steps = content["steps"]?.ToString() ?? string.Empty;
                // Names are not trimmed, so "a, b" looks up the property " b". A missing "steps"
                // gives one empty name, which maps to an empty list.
                string[] responseSteps = onboardingScreensValue.Steps.Split(',');
                onboardingScreensValue.StepObjects = new Dictionary<string, List<StepModel>>();
                foreach (string step in responseSteps)
                {
                    // A step that is named in the list but has no property of its own falls back
                    // to "[]" and becomes an empty list.
                    var stepContent = JsonConvert.DeserializeObject<List<StepModel>>(content[step]?.ToString() ?? "[]");
                    // Dictionary.Add throws on a repeated step name. The catch then returns the
                    // model holding the steps added before it.
                    onboardingScreensValue.StepObjects.Add(step, stepContent ?? new List<StepModel>());
                }
                return onboardingScreensValue;
            }
            catch (Exception ex)
            {
                _logger.LogException(ex);
                return onboardingScreensValue;
            }
            finally
            {
                _logger.Log("Exit", "GetOnboardingValues");
            }
        }


        /// <summary>
        /// API call for static data
        /// returns response based on status code
        /// </summary>
        /// <param name="staticDataRequest"></param>
        /// <returns></returns>
        public async Task<string> GetStaticDataResponse(StaticDataRequest staticDataRequest, string methodName)
        {
            _logger.Log("Enter", "GetStaticDataResponse");
            try
            {
                // The cache is checked first, keyed by methodName with the "Retain" argument. A
                // cache hit skips the network call entirely.
                var metaDataString = await _cacheService.GetCacheDetail(methodName, "Retain");
                if (string.IsNullOrEmpty(metaDataString))
                {
                    string url = ApiConstants.GetStaticDataPath;
                    string content = JsonConvert.SerializeObject(staticDataRequest);
                    // On a cache miss, the request is serialized to JSON and sent as the body of a
                    // POST.
                    metaDataString = await RestApiClient.GetResponseAsync(url, HttpMethod.Post, content);
                    // Only non-empty replies are cached, so an empty or failed reply is requested
                    // again on the next call.
                    if (!string.IsNullOrEmpty(metaDataString))
                    {
                        await _cacheService.SetCacheDetail(methodName, metaDataString);
                    }
                }
                return metaDataString;
            }
            catch (Exception ex)
            {
                _logger.LogException(ex);
                // A failure in the cache service, the serializer or the REST client all end here
                // as null.
                return null;
            }
            finally
            {
                _logger.Log("Exit", "GetStaticDataResponse");
            }
        }

        /// <summary>
        /// returns json response data to static data model
        /// </summary>
        /// <param name="response"></param>
        /// <returns></returns>
        public StaticDataResponse? GetStaticData(string response)
        {
            try
            {
                // The reply is expected to be an object whose properties each hold an array of
                // StaticData entries. For example, {"X":[{...}],"Y":[]} produces keys "X" and "Y".
                // A null or malformed reply throws here and the method returns null.
                var jsonObject = JObject.Parse(response);
                var staticDataResponse = new StaticDataResponse();
                staticDataResponse.StaticData = new Dictionary<string, List<StaticData>>();
                foreach (var keyValuePair in jsonObject.Properties())
                {
                    var staticData = JsonConvert.DeserializeObject<List<StaticData>>(keyValuePair.Value.ToString());
                    // A property whose value deserializes to null is skipped, so it has no key in
                    // the dictionary.
                    if (staticData != null)
                    {
                        staticDataResponse.StaticData.Add(keyValuePair.Name, staticData);
                    }
                }
                return staticDataResponse;
            }
            catch (Exception ex)
            {
                _logger.LogException(ex);
                return null;
            }
        }

        public async Task<GetRegisteredInfoDetails?> GetRegisteredInfo()
        {
            // A fresh instance is assigned before the try, so the catch blocks can flag it.
            // Lookups that run after a failure then see IsError set.
            RegisteredInfo = new GetRegisteredInfoDetails();
            try
            {
                string url = ApiConstants.GetRegisteredInfoPath;
                var responseString = await RestApiClient.GetResponseAsync(url, HttpMethod.Get);
                _logger.Log(responseString, "GetRegisteredInfo");
                var responseObject = JsonConvert.DeserializeObject(responseString);
                // When deserialization gives null, null is returned. Callers that assign the
                // result to RegisteredInfo then clear the field.
                if (responseObject == null)
                {
                    return null;
                }
                // The reply is re-serialized and parsed as an array. A reply that is not an array
                // throws here and is handled by the catch blocks.
                var resposneArray = JArray.Parse(responseObject?.ToString() ?? string.Empty);
                // An empty array leaves RegisteredInformations unset. Because the list is null,
                // the next lookup fetches again.
                if (resposneArray.Count > 0)
                {
                    RegisteredInfo.RegisteredInformations = new List<RegisteredInfo>();
                    for (int i = 0; i < resposneArray.Count; i++)
                    {
                        var registeredInfo = new RegisteredInfo();
                        // Each element must be a JSON object, or the cast throws. Keys that are
                        // absent leave the matching property at its default.
                        JObject responseObj = (JObject)resposneArray[i];
                        if (responseObj.ContainsKey(Constants.Set))
                        {
                            registeredInfo.Set = responseObj[Constants.Set]?.ToString();
                        }
                        if (responseObj.ContainsKey(Constants.Id))
                        {
                            registeredInfo.Id = responseObj[Constants.Id]?.ToString();
                        }
                        if (responseObj.ContainsKey(Constants.Values))
                        {
                            registeredInfo.Values = responseObj[Constants.Values]?.ToString();
                        }
                        RegisteredInfo.RegisteredInformations.Add(registeredInfo);
                    }
                }
            }

            catch (CustomHttpRequestException customHttpRequestException)
            {
                // Both catch blocks mark the shared field as errored, log the exception and
                // rethrow it, so the caller sees the exception while the field keeps a record of
                // it.
                RegisteredInfo.ExceptionDetails = customHttpRequestException;
                RegisteredInfo.IsError = true;
                _logger.LogException(customHttpRequestException);
                throw customHttpRequestException;
            }
            catch (Exception ex)
            {
                RegisteredInfo.ExceptionDetails = ex;
                RegisteredInfo.IsError = true;
                _logger.LogException(ex);
                throw;
            }

            return RegisteredInfo;
        }

        public async Task<RegisteredInfoResponse?> PostRegisteredInfo(string registeredInfo)
        {
            string url = ApiConstants.GetRegisteredInfoPath;
            // Only the payload length is logged, not the payload itself.
            _logger.Log($"payload length: {registeredInfo?.Length}", "PostRegisteredInfo");
            // There is no try block here, so client and parsing exceptions pass straight to the
            // caller.
            var responseString = await RestApiClient.GetResponseAsync(url, HttpMethod.Post, registeredInfo);
            // The reply must deserialize to a JSON object. Any other shape makes JObject.Parse
            // throw.
            var responseObject = JObject.Parse(JsonConvert.DeserializeObject(responseString)?.ToString() ?? "");
            _registeredInfoResponse = new RegisteredInfoResponse();
            // Error is copied only when its token has child values, such as a non-empty object or
            // array. A plain string error has no children and is not copied.
            if (responseObject[Constants.Error]?.HasValues == true)
            {
                _registeredInfoResponse.Error = (responseObject[Constants.Error] ?? string.Empty).ToString();
            }
            if (responseObject[Constants.StatusCode] != null)
            {
                // The token text is parsed, so "200" or 200 both give 200. Text that is not a
                // number leaves StatusCode at its default.
                if (int.TryParse((responseObject[Constants.StatusCode] ?? string.Empty).ToString(), out int statusCode))
                {
                    _registeredInfoResponse.StatusCode = statusCode;
                }
            }
            if (responseObject[Constants.IsSuccessful] != null)
            {
                // A JSON boolean's text is "True" or "False", which bool.TryParse accepts without
                // regard to case.
                if (bool.TryParse((responseObject[Constants.IsSuccessful] ?? string.Empty).ToString(), out bool isSuccessful))
                {
                    _registeredInfoResponse.IsSuccessful = isSuccessful;
                }
            }
            // A missing "Value" becomes an empty string token, which has no children, so Value
            // stays unset.
            if ((responseObject[Constants.Value] ?? string.Empty).HasValues)
            {
                var resposneArray = JArray.Parse((responseObject[Constants.Value] ?? string.Empty).ToString());
                _registeredInfoResponse.Value = new List<RegisteredInfo>();
                for (int i = 0; i < resposneArray.Count; i++)
                {
                    // Each array element must be an object for the cast to succeed. Values are
                    // read the same way as in GetRegisteredInfo.
                    JObject responseObj = (JObject)(resposneArray[i] ?? string.Empty);
                    var registeredInfoResult = new RegisteredInfo();
                    if (responseObj.ContainsKey(Constants.Set))
                    {
                        registeredInfoResult.Set = (responseObj[Constants.Set] ?? string.Empty).ToString();
                    }
                    if (responseObj.ContainsKey(Constants.Id))
                    {
                        registeredInfoResult.Id = (responseObj[Constants.Id] ?? string.Empty).ToString();
                    }
                    if (responseObj.ContainsKey(Constants.Values))
                    {
                        registeredInfoResult.Values = (responseObj[Constants.Values] ?? string.Empty).ToString();
                    }
                    _registeredInfoResponse.Value.Add(registeredInfoResult);
                }
            }
            return _registeredInfoResponse;
        }

        /// <summary>
        /// Method to get the values of particular key
        /// </summary>
        /// <param name="setName"></param>
        /// <param name="key"></param>
        /// <returns></returns>
        public async Task<string> GetValue(string setName, string key)
        {
            try
            {
                // Registered info is fetched again when the field is null, or when it is not
                // errored and holds no entries. If the fetch throws, the exception goes to the
                // catch below and the method returns an empty string.
                if (RegisteredInfo == null || (RegisteredInfo != null && !RegisteredInfo.IsError && (RegisteredInfo.RegisteredInformations == null || !RegisteredInfo.RegisteredInformations.Any())))
                {
                    RegisteredInfo = await GetRegisteredInfo();
                }
                JObject valuesJsonObject = new JObject();
                valuesJsonObject = LookingDeep(setName, valuesJsonObject);
                // A missing key becomes an empty string. An object or array value is returned as
                // its JSON text.
                if ((valuesJsonObject[key] ?? string.Empty) != null)
                {
                    return (valuesJsonObject[key] ?? string.Empty).ToString();
                }
                else
                {
                    return string.Empty;
                }
            }
            catch (Exception ex)
            {
                _logger.LogException(ex);
                return string.Empty;
            }
        }

        /// <summary>
        /// Method to determine whether the object is an array
        /// </summary>
        /// <param name="setName"></param>
        /// <param name="key"></param>
        /// <returns></returns>
        public async Task<ObjectTypeArray> IsArray(string setName, string key)
        {
            try
            {
                if (RegisteredInfo == null || (RegisteredInfo != null && !RegisteredInfo.IsError && (RegisteredInfo.RegisteredInformations == null || !RegisteredInfo.RegisteredInformations.Any())))
                {
                    RegisteredInfo = await GetRegisteredInfo();
                }
                JObject valuesJsonObject = new JObject();
                valuesJsonObject = LookingDeep(setName, valuesJsonObject);
                JToken? checkIsArray = valuesJsonObject[key];
                // The count is returned along with the flag. For example, a key that holds [1,2,3]
                // gives (true, 3); a scalar or missing key gives (false, 0).
                if (checkIsArray is { Type: JTokenType.Array })
                {
                    return new ObjectTypeArray(true, ((JArray)checkIsArray).Count);
                }
                else
                {
                    return new ObjectTypeArray(false, 0);
                }
            }
            catch (Exception ex)
            {
                _logger.LogException(ex);
                return new ObjectTypeArray(false, 0);
            }
        }

        /// <summary>
        /// Returns Value based on json deep
        /// </summary>
        /// <param name="setName"></param>
        /// <param name="valuesJsonObject"></param>
        /// <returns></returns>
        private JObject LookingDeep(string setName, JObject valuesJsonObject)
        {
            try
            {
                // The first path segment picks the RegisteredInfo entry whose Set matches, and
                // each later segment steps into a nested object. For example, "Person/Address"
                // parses the Values of the "Person" entry and then takes its "Address" object.
                string[] setDepth = setName.Split("/");
                for (int depth = 0; depth < setDepth.Length; depth++)
                {
                    if (depth == 0)
                    {
                        try
                        {
                            // With no matching entry, the result is the empty object "{}", so
                            // later lookups find nothing.
                            valuesJsonObject = JObject.Parse(RegisteredInfo?.RegisteredInformations?.Find(a => a.Set == (setDepth[depth] ?? string.Empty))?.Values ?? "{}");
                        }
                        catch (Exception)
                        {
                            // When an entry's Values text is not a JSON object, it is wrapped as
                            // {"Id": text} so callers can still read it under the key "Id".
                            var jObject = new JObject();
                            var regInfo = RegisteredInfo?.RegisteredInformations?.Find(a => a.Set == (setDepth[depth] ?? string.Empty));
                            jObject.Add("Id", regInfo?.Values);
                            valuesJsonObject  = jObject;
                        }
                        continue;
                    }
                    string set = (setDepth[depth] ?? string.Empty);
                    // A missing segment becomes an empty string token, which makes the cast throw.
                    // The catch then returns the object reached at the previous level, because the
                    // assignment never happens.
                    valuesJsonObject = (JObject)(valuesJsonObject[set] ?? string.Empty);
                }
            }
            catch (Exception ex)
            {
                _logger.LogException(ex);
            }
            return valuesJsonObject;
        }

        /// <summary>
        /// Returns value of pariticular set and key
        /// </summary>
        /// <param name="setName"></param>
        /// <param name="key"></param>
        /// <returns></returns>
        public async Task<string> GetValue(string setName, string arrayKey, int index, string key)
        {
            try
            {
                if (RegisteredInfo == null || (RegisteredInfo != null && !RegisteredInfo.IsError && (RegisteredInfo.RegisteredInformations == null || !RegisteredInfo.RegisteredInformations.Any())))
                {
                    RegisteredInfo = await GetRegisteredInfo();
                }
                JObject valuesJsonObject = new JObject();
                valuesJsonObject = LookingDeep(setName, valuesJsonObject);
                // Reads valuesJsonObject[arrayKey][index][key]. When arrayKey is missing or is not
                // an array, jsonArray is null and the method returns an empty string.
                var jsonArray = valuesJsonObject[arrayKey] as JArray;
                // An index out of range throws, which is caught and gives an empty string. So does
                // an element that is not an object when it is indexed by key.
                var jsonObject = jsonArray?[index];
                var value = string.Empty;
                if ((jsonObject?[key] ?? string.Empty) != null)
                {
                    value = (jsonObject?[key] ?? string.Empty).ToString();
                }
                else
                {
                    value = string.Empty;
                }
                return value;
            }
            catch (Exception ex)
            {
                _logger.LogException(ex);
                return string.Empty;
            }
        }

        /// <summary>
        /// Start Onboarding
        /// </summary>
        /// <returns>StartOnboardingResponse </returns>
        public async Task<StartOnboardingResponse?> StartOnboarding()
        {
            // This and the typed calls that follow have no try block, so REST client exceptions
            // reach the caller.
            return await RestApiClient.GetAsync<StartOnboardingResponse>(ApiConstants.StartOnboarding);
        }

        /// <summary>
        /// For ending onboarding
        /// </summary>
        /// <param name="endOnboardingRequest"></param>
        public async Task EndOnboarding(EndOnboardingRequest endOnboardingRequest)
        {
            await RestApiClient.PostAsync(ApiConstants.EndOnboarding, endOnboardingRequest);
        }

        /// <summary>
        /// Upload Onboarding Data
        /// </summary>
        /// <param name="uploadOnboardingRequest"></param>
        /// <returns></returns>
        public async Task<string?> UploadOnboardingData(UploadOnboardingRequest uploadOnboardingRequest)
        {
            return await RestApiClient.PostAsync<UploadOnboardingRequest, string>(ApiConstants.UploadOnboardingData, uploadOnboardingRequest);
        }

        /// <summary>
        /// Gets the information about the file being uploaded
        /// </summary>
        /// <param name="fileId"></param>
        /// <returns></returns>
        public async Task<DownloadOnboardingResponse?> DownloadOnboardingData(string fileId)
        {
            // fileId is appended to the query unencoded.
            return await RestApiClient.GetAsync<DownloadOnboardingResponse>(ApiConstants.DownloadOnboardingData + "?fileID=" + fileId);
        }

        /// <summary>
        /// Address history
        /// </summary>
        /// <returns></returns>
        public async Task<JObject?> AddressHistory()
        {
            return await RestApiClient.GetAsync<JObject?>(ApiConstants.AddressHistory);
        }

        /// <summary>
        /// Save Address
        /// </summary>
        /// <param name="saveAddress"></param>
        /// <returns></returns>
        public async Task<string?> SaveAddress(JObject saveAddress)
        {
            return await RestApiClient.PostAsync<JObject, string>(ApiConstants.SaveAddress, saveAddress);
        }

        /// <summary>
        /// Register for Pay Tax
        /// </summary>
        /// <returns></returns>
        public async Task<string?> RegisterDocument(bool isPayTaxDetected)
        {
            // Sends the fixed set name with ValidateOnly set to false. Under "Values", the "-6"
            // entry is true when isPayTaxDetected is set, and otherwise a fixed option string.
            var requestBody = new JObject();
            requestBody["Set"] = "WIJZIGLHKAPP";
            requestBody["ValidateOnly"] = false;
            var values = new JObject();
            values["2"] = "LHKAPP";
            if (isPayTaxDetected)
            {
                values["-6"] = true;
            }
            else
            {
                values["-6"] = "QuestionListOption_85_20000";
            }
            // Uses the current local date in year-month-day form, with no time part.
            values["-7"] = DateTime.Now.ToString("yyyy-MM-dd");
            requestBody["Values"] = values;
            return await RestApiClient.PostAsync<JObject, string>(ApiConstants.RegisterDocument, requestBody);
        }

        /// <summary>
        /// Generate Pay Tax
        /// </summary>
        /// <param name="payrollTaxId"></param>
        /// <returns></returns>
        public async Task<string?> GenerateDocument(string payrollTaxId)
        {
            // Both this call and ApproveDocument send payrollTaxId in the query of a GET request
            // and return the raw reply.
            return await RestApiClient.GetResponseAsync(ApiConstants.GenerateDocument + "?PayrollTaxId=" + payrollTaxId, HttpMethod.Get);
        }

        /// <summary>
        /// Approve Pay Tax
        /// </summary>
        /// <param name="payrollTaxId"></param>
        /// <returns></returns>
        public async Task<string?> ApproveDocument(string payrollTaxId)
        {
            return await RestApiClient.GetResponseAsync(ApiConstants.ApproveDocument + "?PayrollTaxId=" + payrollTaxId, HttpMethod.Get);
        }

        /// <summary>
        /// Register for Salary Data
        /// </summary>
        /// <returns></returns>
        public async Task<string?> RegisterSalaryData(bool registerSalaryData)
        {
            var requestBody = new JObject();
            requestBody["Set"] = "LHKAPP";
            requestBody["ValidateOnly"] = false;
            var values = new JObject();
            values["60"] = "LHK";
            values["100"] = registerSalaryData;
            // Uses the local date and time in ISO-like form with no offset, unlike the date-only
            // value in RegisterDocument.
            values["40"] = DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss");
            requestBody["Values"] = values;
            return await RestApiClient.PostAsync<JObject, string>(ApiConstants.RegisterSalaryData, requestBody);
        }

        /// <summary>
        /// Get Salary Data
        /// </summary>
        /// <returns></returns>
        public async Task<JObject?> GetSalaryData()
        {
            return await RestApiClient.GetAsync<JObject?>(ApiConstants.GetSalaryData);
        }

        /// <summary>
        /// Delete the emergency contact
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public async Task<string?> DeleteEmergencyContact(string id)
        {
            // Sends an HTTP DELETE with the id in the query and returns the raw reply.
            return await RestApiClient.GetResponseAsync(ApiConstants.DeleteEmergencyContact + "?id=" + id, HttpMethod.Delete);
        }

        /// <summary>
        /// Get additional fields data for popups based on field Name
        /// </summary>
        /// <param name="popupName"></param>
        /// <param name="appVersion"></param>
        /// <param name="countryCode"></param>
        /// <param name="place"></param>
        /// <returns></returns>
        public async Task<OnboardingModel?> GetAdditionalInfoFieldsData(string popupName, string appVersion, string countryCode, string place)
        {
            OnboardingModel? onboardingModel = null;
            // The cache is read with popupName and place. On a miss, popupName is used as the
            // onboarding set name for the fetch, and the reply is stored under popupName.
            var metaDataString = await _cacheService.GetCacheDetail(popupName, place);
            if (string.IsNullOrEmpty(metaDataString))
            {
                metaDataString = await GetOnboardingDetailsResponse(popupName, appVersion, countryCode);
                if (!string.IsNullOrEmpty(metaDataString))
                {
                    await _cacheService.SetCacheDetail(popupName, metaDataString);
                }
            }
            // If the fetch returned null, parsing fails inside GetOnboardingValues and an empty
            // model is returned, not null.
            onboardingModel = GetOnboardingDetails(metaDataString);
            return onboardingModel;
        }
    }
}
