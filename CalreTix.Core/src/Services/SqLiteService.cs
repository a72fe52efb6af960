/*
 * Provides the app's local persistence entry point: each public method checks whether a table
 * exists through IDataBaseService, usually creates it when missing, and then saves, replaces,
 * reads or deletes rows. Many tables hold one current record, so a save first deletes the old rows
 * and then writes the new one. For the main data table, a country code is turned into a list of
 * onboarding request names. Each name is fetched through the onboarding service, and NL and ES
 * also fetch static data built from configured URL lists. Language resources are refreshed only
 * when the server returns a hash key that differs from the one kept in secure storage, and the
 * selected country is mirrored into secure storage as JSON.
 */
using CalreTix.Core.Services.Interfaces;
using CalreTix.BusinessLogic.Services.Interfaces;
using Newtonsoft.Json;
using CalreTix.Core.Models;
using CalreTix.BusinessLogic;
using CalreTix.BusinessLogic.Models.Configuration;
using CalreTix.BusinessLogic.Models.Onboarding;
using Microsoft.Maui.Storage;
using Microsoft.Extensions.DependencyInjection;

namespace CalreTix.Core.Services
{
    public class SqLiteService : ISqLiteService
    {
        private readonly IOnboardingService _onboardingService;
        private readonly IConfigurationService _configurationService;
        private readonly IDataBaseService _dataBaseService;
        private readonly IAppConfigService _appConfigService;
        private readonly ISecureStorage _secureStorageService;
        /// <summary>
        /// Set to true by SaveDataToSqlLiteDb once the reload has been started. SaveStaticDataToDb
        /// sets it to the caller's flag, but only when the main table already has rows.
        /// </summary>
        public bool DataSavedFromDoneViewmodel { get; private set; }

        /// <summary>
        /// Stores the injected services. Every table operation below goes through _dataBaseService,
        /// and remote fetches go through the onboarding and app-config services, which do their own
        /// storing.
        /// </summary>
        public SqLiteService(IRestApiClient restApiClient, IDataBaseService dataBaseService, IConfigurationService configurationService, IAppConfigService appConfigService, IOnboardingService onboardingService, ISecureStorage secureStorageService)
        {
            _onboardingService = onboardingService;
            _configurationService = configurationService;
            _dataBaseService = dataBaseService;
            _appConfigService = appConfigService;
            _secureStorageService = secureStorageService;
        }

        public bool ClearAllData()
        {
            return true;
        }

        public bool ClearData(string tableName)
        {
            return true;
        }

        #region country Code and MethodNames
        /// <summary>
        /// Get country  based Request list
        /// </summary>
        /// <param name="countryCode"></param>
        private string[] RequestList(string countryCode)
        {
            // Matching is exact and case-sensitive, so "nl", null or any unlisted code gives an
            // empty array and callers skip all fetching. NL and ES share one list, and US and CA
            // share another. For example, "PL" yields four request names, which are fetched in
            // that order.
            if (countryCode == "NL" || countryCode == "ES")
            {
                return new string[] { "loginpopup", "onboarding", "profile" };
            }
            if (countryCode == "PL")
            {
                return new string[] { "loginpopup", "profile", "salaryuz", "salaryuop2" };
            }
            if (countryCode == "US")
            {
                return new string[] { "loginpopup", "associateInformation" };
            }
            if (countryCode == "CA")
            {
                return new string[] { "loginpopup", "associateInformation" };
            }


            return new string[] { };
        }
        #endregion

        #region SaveData
        /// <summary>
        /// Makes sure the main table exists, then reloads only when needed. If the first stored
        /// row's LanguageCode differs from the device language, all rows are deleted and the list
        /// is nulled. For example, stored "en" with device "nl" triggers a delete, and SaveData
        /// then refetches. If rows exist in the same language, SaveData finds a non-empty list and
        /// does nothing. If CreateTable returns false, nothing is fetched at all.
        /// </summary>
        public async void SaveDataToSqlLiteDbFromDashboardView(string countrycode, string appVersion, string deviceLanguage)
        {
            bool isTable = _dataBaseService.CheckTableExist();
            if (!isTable)
            {
                bool ret = await _dataBaseService.CreateTable();
                if (ret)
                {
                    var SqlData = await _dataBaseService.GetDataAsync();
                    if (SqlData != null && SqlData.Count > 0)
                    {
                        // Only the first row is checked, on the assumption that every row in the
                        // table was saved in one language.
                        if (SqlData[0].LanguageCode != deviceLanguage)
                        {
                            await _dataBaseService.DeleteAll();
                            SqlData = null;
                        }
                    }
                    SaveData(SqlData, countrycode, appVersion, deviceLanguage);
                }
            }
            else
            {
                // Same language check as the create branch, for a table that already existed.
                var SqlData = await _dataBaseService.GetDataAsync();
                if (SqlData != null && SqlData.Count > 0)
                {
                    if (SqlData[0].LanguageCode != deviceLanguage)
                    {
                        _ = await _dataBaseService.DeleteAll();
                        SqlData = null;
                    }
                }
                SaveData(SqlData, countrycode, appVersion, deviceLanguage);
            }
        }

        /// <summary>
        /// A null or empty list is the signal that nothing is cached yet; any non-empty list leaves
        /// the stored data untouched. A null country code also skips everything. The actual writes
        /// happen inside the onboarding service calls, not in this class.
        /// </summary>
        public async void SaveData(List<SqlData> sqlData, string countryIso, string appVersion, string deviceLanguage)
        {
            if (sqlData == null || (sqlData != null && sqlData.Count == 0))
            {

                #region Static Data

                if (countryIso != null)
                {
                    var requestUrls = RequestList(countryIso);

                    if (requestUrls.Length > 0)
                    {
                        foreach (var url in requestUrls)
                        {
                            // Requests are awaited one at a time in RequestList order, each with
                            // the "Retain" argument.
                            await _onboardingService.GetAdditionalInfoFieldsData(url, appVersion, countryIso, "Retain");
                        }
                        // Static data is requested only inside the non-empty RequestList branch,
                        // which for NL and ES always holds.
                        if (countryIso == "NL")
                        {
                            // The URL list comes from configuration. The name "NlStaticData" is
                            // also the MethodName that SaveStaticDataToDb later looks up to find
                            // and replace this entry.
                            var nlUrl = _configurationService.Configuration.NlStaticData;
                            var nlRequest = await GetStaticData(nlUrl, deviceLanguage);
                            await _onboardingService.GetStaticDataResponse(nlRequest, "NlStaticData");

                        }
                        else if (countryIso == "ES")
                        {
                            var esUrl = _configurationService.Configuration.EsStaticData;
                            var esRequest = await GetStaticData(esUrl, deviceLanguage);
                            await _onboardingService.GetStaticDataResponse(esRequest, "EsStaticData");
                        }
                    }
                }

                #endregion
            }
        }

        /// <summary>
        /// Unlike the dashboard path, this reload does not compare languages.
        /// SaveDataFromDoneViewmodel clears the whole table before refetching. If a missing table
        /// cannot be created, neither the reload nor the flag change happens.
        /// </summary>
        public async void SaveDataToSqlLiteDb(string countryIso, bool doneViewmodel, string appVersion, string deviceLanguage)
        {
            bool isTable = _dataBaseService.CheckTableExist();
            if (!isTable)
            {
                bool ret = await _dataBaseService.CreateTable();
                if (ret)
                {
                    SaveDataFromDoneViewmodel(countryIso, appVersion, deviceLanguage);
                    DataSavedFromDoneViewmodel = true;
                }
            }
            else
            {
                SaveDataFromDoneViewmodel(countryIso, appVersion, deviceLanguage);
                DataSavedFromDoneViewmodel = true;
            }
        }
        #endregion

        #region CheckAndUpdateLanguageResource
        /// <summary>
        /// Resources are refreshed only when the resource table already exists; this method never
        /// creates it. The table is cleared only when new rows replace it: with an unchanged hash
        /// 0 is returned and the stored resources stay, as they do when the fetch fails.
        /// </summary>
        public async Task<int> SaveLanguageResourceDataToSqlLiteDb(string appVersion, string countryCode, string deviceLanguage)
        {
            // Stays 0 when the resource table is missing, so callers cannot tell a missing table
            // from an unchanged hash.
            int saveCount = 0;
            var LanguageResxTableIsExist = _dataBaseService.CheckTableForLanguageResourceExists();
            if (LanguageResxTableIsExist)
            {
                saveCount = await SaveLanguageResourceData(appVersion, countryCode, deviceLanguage);
            }
            return saveCount;
        }

        /// <summary>
        /// Writes only when the country table already exists; this method never creates it. A null
        /// selection is ignored further down, in SaveCountryData.
        /// </summary>
        public async Task SaveCountrySelectionDataToSqlLiteDb(AppCountries SelectedCountryItem)
        {
            var CountryIsExist = _dataBaseService.CheckCountryTableExist();
            if (CountryIsExist)
            {
                await SaveCountryData(SelectedCountryItem);
            }
        }

        /// <summary>
        /// Creates the notification table if needed and then writes the record. No rows are deleted
        /// here, so each call adds to what is stored.
        /// </summary>
        public async Task SaveNotificationDataToSqlLiteDb(NotificationSqlData notificationSqlData)
        {
            bool isNotificationTable = _dataBaseService.CheckNotificationTableExist();
            if (!isNotificationTable)
            {
                bool ret = await _dataBaseService.CreateTableForNotification();
                if (ret)
                {
                    await SaveNotificationData(notificationSqlData);
                }
            }
            else
            {
                await SaveNotificationData(notificationSqlData);
            }
        }

        /// <summary>
        /// Uses the same create-if-missing-then-save pattern for events, which are identified only
        /// by name.
        /// </summary>
        public async Task SaveEventToSqlLiteDb(string eventName)
        {
            if (!_dataBaseService.CheckEventTableExist())
            {
                bool ret = await _dataBaseService.CreateTableForEvent();
                if (ret)
                {
                    await _dataBaseService.SaveEventAsync(eventName);
                }
            }
            else
            {
                await _dataBaseService.SaveEventAsync(eventName);
            }
        }

        /// <summary>
        /// Returns null when the event table does not exist, without touching the database further.
        /// </summary>
        public EventSqlData GetEventFromSqlLiteDb(string eventName)
        {
            EventSqlData eventSqlData = null;

            if (_dataBaseService.CheckEventTableExist())
            {
                eventSqlData = _dataBaseService.GetEvent(eventName);
            }

            return eventSqlData;
        }

        /// <summary>
        /// Returns 0 when the event table is missing; otherwise it returns whatever count
        /// DeleteEventAsync reports.
        /// </summary>
        public async Task<int> DeleteEventAsync(EventSqlData eventSqlData)
        {
            int result = 0;

            if (_dataBaseService.CheckEventTableExist())
            {
                result = await _dataBaseService.DeleteEventAsync(eventSqlData);
            }

            return result;
        }


        /// <summary>
        /// To get the Notification Data from SQLITE  DB
        /// </summary>
        /// <returns>NotificationSqlData list</returns>
        public async Task<List<NotificationSqlData>> GetNotificationDataFromDb()
        {
            // Unlike the event reads, this does no table-existence check before querying.
            return await _dataBaseService.GetNotificationDataAsync();
        }

        /// <summary>
        /// To save the Country Data to SQLITE  DB
        /// </summary>
        /// <param name="SelectedCountryItem"></param>
        private async Task SaveCountryData(AppCountries SelectedCountryItem)
        {
            // The JSON copy goes to secure storage under "SelectedCountry" before the database
            // write. If the database save throws, secure storage already holds the new selection.
            if (SelectedCountryItem is not null)
            {
                var appCountriesConverted = JsonConvert.SerializeObject(SelectedCountryItem);
                await _secureStorageService.SetAsync("SelectedCountry", appCountriesConverted);
                await _dataBaseService.SaveCountryDataAsync(SelectedCountryItem);
            }
        }


        /// <summary>
        /// To save the Notification Data to SQLITE  DB
        /// </summary>
        /// <param name="notificationSqlData"></param>
        private async Task SaveNotificationData(NotificationSqlData notificationSqlData)
        {
            if (notificationSqlData != null)
            {
                await _dataBaseService.SaveNotificationDataAsync(notificationSqlData);
            }
        }
        private async Task SaveNSearchCriteriaData(JobSearchCriteriaSqlData jobRequest)
        {
            // A null criteria object is skipped silently, leaving the freshly created table empty.
            if (jobRequest != null)
            {
                await _dataBaseService.SaveSaveSearchCriteriaDataAsync(jobRequest);
            }
        }
        private async void SaveDataFromDoneViewmodel(string countryIso, string appVersion, string deviceLanguage)
        {
            // Deleting first makes the reload unconditional. The rows read back afterwards are
            // what SaveData inspects, and it fetches only when that read returns null or an empty
            // list.
            await _dataBaseService.DeleteAll();
            var sqlData = await _dataBaseService.GetDataAsync();
            SaveData(sqlData, countryIso, appVersion, deviceLanguage);
        }

        /// <summary>
        /// Method to save Language Resource Data to SQllite  DB
        /// </summary>
        private async Task<int> SaveLanguageResourceData(string appVersion, string countryCode, string deviceLanguage)
        {
            var saveCount = 0;

            // Lowercases the language before the server call, so "NL" is sent as "nl".
            var lastEn = deviceLanguage.ToLower();
            // The hash stored from the last download is sent to the server and then compared with
            // the returned HashKey. A null stored hash never equals a non-null returned one, so a
            // first run downloads the resources.
            var stringHashkey = await _secureStorageService.GetAsync(Constants.RexHashKey);

            var languageResx = await _appConfigService.GetResxLanguage(stringHashkey, lastEn, appVersion, countryCode);
            if (languageResx != null && stringHashkey != languageResx.HashKey)
            {
                // RexFile is a JSON string. Each entry in its Resource collection becomes one
                // Key/Value row; for example, three entries produce three rows.
                var fileDataModel = JsonConvert.DeserializeObject<RexResourceDataModel>(languageResx.RexFile);
                var dataModels = new List<LanguageResourceDataModel>();
                foreach (var item in fileDataModel.Resource)
                {
                    var rexSqlData = new LanguageResourceDataModel
                    {
                        Key = item.Key,
                        Value = item.Value
                    };
                    dataModels.Add(rexSqlData);
                }
                // The old rows are cleared only here, where new ones replace them.
                _dataBaseService.DeleteAllResx();
                // The count returned by SaveAllLanguageData is passed back out as the result of
                // SaveLanguageResourceDataToSqlLiteDb.
                saveCount = _dataBaseService.SaveAllLanguageData(dataModels);
            }

            return saveCount;
        }
        #endregion

        #region GetStaticData
        /// <summary>
        /// Builds one batch request tagged with the device language. Each URL is used as both
        /// FieldListApi and Mappingfield, so two configured URLs give two entries, each mapped
        /// under its own URL.
        /// </summary>
        private async Task<StaticDataRequest> GetStaticData(List<string> urls, string deviceLanguage)
        {
            var dynRequest = new StaticDataRequest();
            dynRequest.Lang = deviceLanguage;

            dynRequest.ApiRequests = new List<FieldDataApiRequest>();
            foreach (var item in urls)
            {

                dynRequest.ApiRequests.Add(new FieldDataApiRequest { FieldListApi = item, Mappingfield = item });
            }
            return dynRequest;
        }

        #endregion

        /// <summary>
        /// Returns true as soon as the main table holds at least one row; null and empty lists both
        /// give false.
        /// </summary>
        public async Task<bool> CheckDataAlredayInserted()
        {
            var SqlData = await _dataBaseService.GetDataAsync();
            if (SqlData != null && SqlData.Count > 0)
            {
                return true;
            }
            return false;
        }
        #region GetDataFromDb
        public async Task<List<SqlData>> GetDataFromDb()
        {
            return await _dataBaseService.GetDataAsync();
        }

        /// <summary>
        /// To get the CountryData from SQLITE  DB
        /// </summary>
        /// <returns>AppCountries</returns>
        public async Task<AppCountries> GetCountryDataFromDb()
        {
            return await _dataBaseService.GetCountryDataAsync();
        }
        #endregion
        #region AppConfigurations
        /// <summary>
        /// Keeps a single app-country record. Whichever branch runs, any existing rows are deleted
        /// and the list is nulled, so SaveAppCountryData always writes the new country. The only
        /// exception is a missing table that cannot be created.
        /// </summary>
        public async Task SaveAppCountryDataAsync(AppCountries appCountry)
        {
            var AppCountryIsExist = _dataBaseService.CheckAppCountryCodeExist();
            if (!AppCountryIsExist)
            {
                bool ret = await _dataBaseService.CreateAppCountryTable();
                if (ret)
                {
                    var appCountyData = await _dataBaseService.GetAppCountryDataAsync();
                    if (appCountyData != null && appCountyData.Count > 0)
                    {
                        await _dataBaseService.DeleteAppCountryDataAsync();
                        appCountyData = null;
                    }
                    // Passing null here is what makes SaveAppCountryData's empty-list check pass.
                    SaveAppCountryData(appCountyData, appCountry);
                }
            }
            else
            {
                var appCountyData = await _dataBaseService.GetAppCountryDataAsync();
                if (appCountyData != null && appCountyData.Count > 0)
                {
                    await _dataBaseService.DeleteAppCountryDataAsync();
                    appCountyData = null;
                }
                SaveAppCountryData(appCountyData, appCountry);
            }
        }

        /// <summary>
        /// Copies seven fields into a new AppCountries rather than saving the caller's instance.
        /// appCountry must not be null because its properties are read directly.
        /// </summary>
        private async void SaveAppCountryData(List<AppCountries> sqlData, AppCountries appCountry)
        {
            if (sqlData == null || (sqlData != null && sqlData.Count == 0))
            {
                await _dataBaseService.SaveAppCountryDataAsync(new AppCountries
                {
                    CountryId = appCountry.CountryId,
                    CountryCode = appCountry.CountryCode,
                    Description = appCountry.Description,
                    ResourceId = appCountry.ResourceId,
                    Interfaces = appCountry.Interfaces,
                    CountryName = appCountry.CountryName,
                    ImageName = appCountry.ImageName
                });
            }
        }

        /// <summary>
        /// Returns the first stored app country, or null when there are none.
        /// </summary>
        public async Task<AppCountries> GetSelectedAppCountry()
        {
            var appCountries = await _dataBaseService.GetAppCountryDataAsync();
            if (appCountries != null && appCountries.Count > 0)
            {
                return appCountries[0];
            }
            return null;
        }

        public async Task<bool> CheckCountryCodeIsSaved()
        {
            // Unlike GetSelectedAppCountry, this delegates the "is anything stored" decision
            // entirely to the database service.
            return await _dataBaseService.GetAppCountryDataAvailble();
        }
        #endregion

        #region Metadata
        /// <summary>
        /// Ensures the main table exists and then always refetches the onboarding requests for the
        /// country. The rows it reads are passed on, but SaveMetadata does not look at them, and no
        /// static data is fetched on this path.
        /// </summary>
        public async Task SaveMetadataToDb(string countryCode, string appVersion)
        {
            bool isTable = _dataBaseService.CheckTableExist();
            if (!isTable)
            {
                bool ret = await _dataBaseService.CreateTable();
                if (ret)
                {
                    var SqlData = await _dataBaseService.GetDataAsync();
                    await SaveMetadata(SqlData, appVersion, countryCode);
                }
            }
            else
            {
                var SqlData = await _dataBaseService.GetDataAsync();
                await SaveMetadata(SqlData, appVersion, countryCode);
            }
        }

        private async Task SaveMetadata(List<SqlData> sqlData, string appVersion, string countryIso)
        {
            // A null country skips fetching, and a code that RequestList does not know yields no
            // requests.
            if (countryIso != null)
            {
                var requestUrls = RequestList(countryIso);

                if (requestUrls.Length > 0)
                {
                    foreach (var url in requestUrls)
                    {
                        await _onboardingService.GetAdditionalInfoFieldsData(url, appVersion, countryIso, "Retain");
                    }
                }
            }
        }

        #endregion

        #region Save StaticData
        /// <summary>
        /// An empty or null country skips the call. Otherwise the onboarding service fetches the
        /// request and stores the result under methodName.
        /// </summary>
        private async Task SaveStaticData(string countryIso, string methodName, List<string> urls, string deviceLanguage)
        {
            if (!string.IsNullOrEmpty(countryIso))
            {
                var request = await GetStaticData(urls, deviceLanguage);
                await _onboardingService.GetStaticDataResponse(request, methodName);
            }
        }

        /// <summary>
        /// Save static data into DB
        /// </summary>
        /// <param name="countryCode">country code (NL or ES)</param>
        /// <param name="isFromDoneViewModel">If static data is being saved from DoneViewmodel </param>
        public async void SaveStaticDataToDb(string countryCode, bool isFromDoneViewModel, string deviceLanguage)
        {
            var sqlData = await _dataBaseService.GetDataAsync();
            if (sqlData != null && sqlData.Count > 0)
            {
                string methodName;
                List<string> urls;
                switch (countryCode)
                {
                    case "NL":
                        methodName = "NlStaticData";
                        urls = _configurationService.Configuration.NlStaticData;
                        break;
                    case "ES":
                        methodName = "EsStaticData";
                        urls = _configurationService.Configuration.EsStaticData;
                        break;
                    default:
                        methodName = string.Empty;
                        urls = new List<string>();
                        break;
                }

                if (!string.IsNullOrEmpty(methodName))
                {
                    // FirstOrDefault removes at most one matching row, the first in list order.
                    var selectedCasteSataData = sqlData.FirstOrDefault(a => a.MethodName == methodName);
                    if (selectedCasteSataData != null && !string.IsNullOrEmpty(selectedCasteSataData.ResponseData))
                    {
                        _ = await _dataBaseService.DeleteDataAsync(selectedCasteSataData);
                    }

                    await SaveStaticData(countryCode, methodName, urls, deviceLanguage);
                }
                DataSavedFromDoneViewmodel = isFromDoneViewModel;
            }
        }

        #endregion
        #region ConsentsVersion

        /// <summary>
        /// Keeps one consents version per object id. On an existing table, that id's row is deleted
        /// before the insert; on a newly created table, the row is inserted directly, and only if
        /// creation reported success.
        /// </summary>
        public async Task SaveConsentsVersionAsync(string azureB2CObjectId, string consentsVersion)
        {
            if (!_dataBaseService.CheckConsentsVersionTableExist())
            {
                if (await _dataBaseService.CreateConsentsVersionTable())
                {
                    await _dataBaseService.SaveConsentsVersionAsync(new ConsentsVersionSqlData
                    {
                        AzureB2CObjectId = azureB2CObjectId,
                        ConsentsVersion = consentsVersion
                    });
                }
            }
            else
            {
                await _dataBaseService.DeleteConsentsVersionAsync(azureB2CObjectId);
                await _dataBaseService.SaveConsentsVersionAsync(new ConsentsVersionSqlData
                {
                    AzureB2CObjectId = azureB2CObjectId,
                    ConsentsVersion = consentsVersion
                });
            }
        }

        public async Task<ConsentsVersionSqlData> GetSavedConsentsVersion(string azureB2CObjectId)
        {
            var consentsVersionDetails = await _dataBaseService.GetConsentsVersionDataAsync();
            if (consentsVersionDetails != null && consentsVersionDetails.Count > 0)
            {
                // Filters in memory and returns the first row for the object id, or null when none
                // matches.
                return consentsVersionDetails.Where(a => a.AzureB2CObjectId == azureB2CObjectId).FirstOrDefault();
            }
            return null;
        }

        #endregion

        #region SaveSearchCriteria
        /// <summary>
        /// Stores a single current search criteria. On an existing table the data is deleted,
        /// CreateTableForSearchCriteria is called again, and the save happens only if that call
        /// returns true.
        /// </summary>
        public async Task SaveSearchCriteria(JobSearchCriteriaSqlData jobRequest)
        {
            var isTableExist = _dataBaseService.CheckSearchCriteriaTableExist();
            if (!isTableExist)
            {
                bool ret = await _dataBaseService.CreateTableForSearchCriteria();
                if (ret)
                {
                    await SaveNSearchCriteriaData(jobRequest);
                }
            }
            else
            {
                await _dataBaseService.DeleteSearchCriteriaData();
                bool ret = await _dataBaseService.CreateTableForSearchCriteria();
                if (ret)
                {
                    await SaveNSearchCriteriaData(jobRequest);
                }
            }
        }
        public async Task<JobSearchCriteriaSqlData> GetSearchCriteria()
        {
            return await _dataBaseService.GetSearchCriteria();
        }
        #endregion

        #region Upload Document Tables
        /// <summary>
        /// Uses the same replace pattern for the upload document: clear the stored data, create the
        /// table, and then save only on a true result.
        /// </summary>
        public async Task SaveUploadDocumentData(UploadDocumentDataModel uploadData)
        {
            var isNotificationTable = _dataBaseService.CheckUploadDocumentTableExist();

            if (!isNotificationTable)
            {
                bool ret = await _dataBaseService.CreateTableForUploadDocument();
                if (ret)
                {
                    await _dataBaseService.SaveUploadDocumentDataAsync(uploadData);
                }
            }
            else
            {
                await _dataBaseService.DeleteUploadDocumentData();
                bool ret = await _dataBaseService.CreateTableForUploadDocument();
                if (ret)
                {
                    await _dataBaseService.SaveUploadDocumentDataAsync(uploadData);
                }
            }
        }
        public async Task<UploadDocumentDataModel> GetUploadDocumentData()
        {
            return await _dataBaseService.GetUploadDocumentDataAsync();
        }

        public async Task DeleteUploadDocumentData()
        {
            await _dataBaseService.DeleteUploadDocumentData();
        }
        #endregion

        #region Save BullhornId Methods
        /// <summary>
        /// Keeps one Bullhorn id: any stored ids are deleted before the new one is written. A new
        /// table is filled only if its creation succeeds.
        /// </summary>
        public async Task SaveBullhornIdAsync(string bullhornId)
        {
            var hasTable = _dataBaseService.CheckBullhornIdTableExist();
            if (!hasTable)
            {
                if (await _dataBaseService.CreateBullhornIdTable())
                {
                    await _dataBaseService.SaveBullhornIdAsync(new BhIdSqlData
                    {
                        BhId = bullhornId,
                    });
                }
            }
            else
            {
                await _dataBaseService.DeleteBullhornIdAsync();
                await _dataBaseService.SaveBullhornIdAsync(new BhIdSqlData
                {
                    BhId = bullhornId,
                });
            }
        }

        public async Task<string> GetBullhornId()
        {
            var bullhornIds = await _dataBaseService.GetBullhornIdDataAsync();
            // Returns the BhId of the first stored row, or null when the table is empty or the
            // read returns null.
            if (bullhornIds is not null && bullhornIds.Count > 0)
            {
                return bullhornIds.FirstOrDefault()?.BhId;
            }
            return null;
        }
        public async Task ClearBullhornIdData()
        {
            await _dataBaseService.DeleteBullhornIdAsync();
        }
        #endregion

        #region Save ForceLogoutConfigData  Methods

        /// <summary>
        /// To intialize force logout config details in the DB
        /// </summary>
        /// <param name="forceLogoutConfigModel"></param>
        /// <returns></returns>
        public async Task SaveForceLogoutConfigData(ForceLogoutConfigModel forceLogoutConfigModel)
        {
            var hasTable = _dataBaseService.CheckForceLogoutConfigTableExist();
            if (!hasTable)
            {
                if (await _dataBaseService.CreateForceLogoutConfigTable())
                {
                    // Removes whatever config is stored before saving, so a read afterwards
                    // returns only this model.
                    var result = await _dataBaseService.GetForceLogoutConfigDataAsync();
                    if (result != null) await _dataBaseService.DeleteForceLogoutConfigDataAsync();

                    await _dataBaseService.SaveForceLogoutConfigDataAsync(forceLogoutConfigModel);
                }
            }
            else
            {
                // Same replace step for a table that already existed.
                var result = await _dataBaseService.GetForceLogoutConfigDataAsync();
                if (result != null) await _dataBaseService.DeleteForceLogoutConfigDataAsync();

                await _dataBaseService.SaveForceLogoutConfigDataAsync(forceLogoutConfigModel);
            }
        }

        /// <summary>
        /// To  return FL config details from local
        /// </summary>
        /// <returns>ForceLogoutConfigModel</returns>
        public async Task<ForceLogoutConfigModel> GetForceLogoutConfigData()
        {
            return await _dataBaseService.GetForceLogoutConfigDataAsync();
        }

        #endregion

        #region Save SiteCoreUserDetails  Methods
        public async Task SaveSiteCoreUserDetailsAsync(string userDetails)
        {
            // The string is the user id. Null or empty input returns before any table work.
            if (string.IsNullOrEmpty(userDetails))
                return;
            
            if (!_dataBaseService.CheckSiteCoreUserDetailsTableExist())
            {
                // The create result is not checked; the read and write below run either way.
                await _dataBaseService.CreateSiteCoreUserDetailsTable();
            }

            var allUserDetails = await _dataBaseService.GetSiteCoreUserDetailsAsync();
            SiteCoreUserSqlData checkUserIsExist = null;
            if(allUserDetails?.Count > 0 ){ 
              // Matches the stored UserId exactly, case-sensitively, against the given id.
              checkUserIsExist = allUserDetails.Where(x => x.UserId.Equals(userDetails)).FirstOrDefault();
            }

            if (checkUserIsExist != null)
            {
                // An existing user only gets its Time refreshed to the local current time. The
                // found row itself is updated, so no duplicate is added.
                checkUserIsExist.Time = DateTime.Now;
                await _dataBaseService.UpdateSiteCoreUserDetailsAsync(checkUserIsExist);
            }
            else
            {
                await _dataBaseService.SaveSiteCoreUserDetailsAsync(new SiteCoreUserSqlData
                {
                    UserId = userDetails,
                    Time = DateTime.Now
                });
            }
        }

        public async Task ClearSiteCoreUserDetails()
        {
            await _dataBaseService.DeleteSiteCoreUserDetailsAsync();
        }
        public async Task<List<SiteCoreUserSqlData>> GetSiteCoreUserDetails()
        {
            // Returns null rather than an empty list when nothing is stored.
            var userDetails = await _dataBaseService.GetSiteCoreUserDetailsAsync();
            if (userDetails != null && userDetails.Count > 0)
            {
                return userDetails;
            }
            return null;
        }
        #endregion

        #region DeleteAllConsentsVersion  Methods
        public async Task DeleteAllConsentsVersionAsync()
        {
            // Clears consents versions only when their table exists.
            if (_dataBaseService.CheckConsentsVersionTableExist())
            {
                await _dataBaseService.DeleteAllConsentsVersionAsync();
            }
        }

        /// <summary>
        /// Upserts keyed on AzureB2CObjectId. When a row with that id exists, the passed object is
        /// sent to the update, not the found row. userDetails must not be null because its id is
        /// read for the match.
        /// </summary>
        public async Task SaveUserPinDetailsAsync(UserPinDetails userDetails)
        {

            if (!_dataBaseService.CheckUserPinDetailsTableExist())
            {
                await _dataBaseService.CreateUserPinDetailsTable();
            }

            var allUserDetails = await _dataBaseService.GetUserPinDetailsAsync();
            UserPinDetails checkUserIsExist = null;
            if (allUserDetails?.Count > 0)
            {
                checkUserIsExist = allUserDetails.Where(x => x.AzureB2CObjectId.Equals(userDetails.AzureB2CObjectId)).FirstOrDefault();
            }

            if (checkUserIsExist != null)
            {
                await _dataBaseService.UpdateUserPinDetailsAsync(userDetails);
            }
            else
            {
                await _dataBaseService.SaveUserPinDetailsAsync(userDetails);
            }
        }

        public async Task ClearAllUserPinDetailDetails()
        {
            await _dataBaseService.DeleteAllUserPinDetailsAsync();
        }

        public async Task<UserPinDetails> GetUserPinDetails(string azureB2CObjectId)
        {
            // Reads all pin rows and returns the first whose AzureB2CObjectId equals the argument,
            // or null.
            var consentsVersionDetails = await _dataBaseService.GetUserPinDetailsAsync();
            if (consentsVersionDetails != null && consentsVersionDetails.Count > 0)
            {
                return consentsVersionDetails.Where(a => a.AzureB2CObjectId == azureB2CObjectId).FirstOrDefault();
            }
            return null;
        }
        #endregion

        #region Save BackgroundProcessDetails  Methods
        /// <summary>
        /// Upserts keyed on TokenId. A matching row is updated with the passed object; otherwise
        /// the object is inserted as a new row.
        /// </summary>
        public async Task SaveBackgroundProcessDetailsAsync(BackgroundProcessDetails data)
        {
            if (!_dataBaseService.CheckBackgroundProcessTableExist())
            {
                await _dataBaseService.CreateBackgroundProcessTable();
            }

            var allData = await _dataBaseService.GetBackgroundProcessListAsync();
            BackgroundProcessDetails isExist = null;
            if (allData?.Count > 0)
            {
                isExist = allData.Where(x => x.TokenId.Equals(data.TokenId)).FirstOrDefault();
            }

            if (isExist != null)
            {
                await _dataBaseService.UpdateBackgroundProcessAsync(data);
            }
            else
            {
                await _dataBaseService.SaveBackgroundProcessAsync(data);
            }
        }

        public async Task ClearAllBackgroundProcessDetails()
        {
            await _dataBaseService.DeleteAllBackgroundProcessAsync();
        }

        public async Task DeleteBackgroundProcessDetail(BackgroundProcessDetails data)
        {
            await _dataBaseService.DeleteBackgroundProcessAsync(data);
        }


        public async Task<List<BackgroundProcessDetails>> GetBackgroundProcessDetailsList()
        {
            // Returns null instead of an empty list when there are no rows.
            var details = await _dataBaseService.GetBackgroundProcessListAsync();
            if (details != null && details.Count > 0)
            {
                return details;
            }
            return null;
        }

        public async Task<BackgroundProcessDetails> GetBackgroundProcessDetail(string tokenID)
        {
            var details = await _dataBaseService.GetBackgroundProcessListAsync();
            if (details != null && details.Count > 0)
            {
                // Uses the == comparison, so a null tokenID matches a row whose TokenId is null.
                return details.Where(a => a.TokenId == tokenID).FirstOrDefault();
            }
            return null;
        }


        #endregion

        #region Save CacheConfigurationDetails  Methods

        /// <summary>
        /// Creates the table if needed and then saves, without deleting earlier rows.
        /// GetCacheConfig reads back only the first row.
        /// </summary>
        public async Task SaveCacheConfigAsync(CacheConfigSqlData data)
        {
            if (!_dataBaseService.CheckCacheconfigTableExist())
            {
                await _dataBaseService.CreateCacheconfigTable();
            }

            await _dataBaseService.SaveCacheconfigsync(data);

        }

        public async Task<CacheConfigSqlData> GetCacheConfig()
        {
            var details = await _dataBaseService.GetCacheconfigDataAsync();
            if (details != null && details.Count > 0)
            {
                // Returns only the first row when several are stored.
                return details[0];
            }
            return null;
        }

        public async Task ClearAllCacheConfigDetails()
        {
            await _dataBaseService.ClearCacheconfigAsync();
        }


        #endregion
    }
}
