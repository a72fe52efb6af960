using Microsoft.Maui.Storage;
using CalreTix.BusinessLogic.Models.Configuration;
using CalreTix.BusinessLogic.Services.Interfaces;
using CalreTix.Core.Models;
using CalreTix.Core.Services.Interfaces;
using SQLite;

namespace CalreTix.Core.Services
{
    /// <summary>
    /// Database service implementation class
    /// Notes for database versioning: https://www.sqlite.org/lang_altertable.html Legacy support and limitations (3)
    /// </summary>
    public class DataBaseService : IDataBaseService
    {
        /// <summary>
        /// Private Members declaration
        /// </summary>
        private SQLiteConnectionString _sqliteConnectionString;

        private SQLiteAsyncConnection _sQLiteAsyncConnection;
        private SQLiteAsyncConnection _oldDbConnection;
        private SQLiteConnection _sQLiteConnection;
        private IConfigurationService _configurationService;
        private readonly ILogger _logger;

        /// <summary>
        /// Construnctor
        /// </summary>
        /// <param name="logger"> Application Logger instance</param>
        /// <param name="configurationService">configurationService</param>
        public DataBaseService(ILogger logger, IConfigurationService configurationService)
        {
            _logger = logger;
            _configurationService = configurationService;
        }

        /// <summary>
        /// To get database directory
        /// </summary>
        /// <returns>path</returns>
        private string GetDbUrl()
        {
            return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "data_encrypted.db3");
        }

        /// <summary>
        /// To get the encrypted database connection string.
        /// </summary>
        /// <returns>SQLiteConnectionString</returns>
        private SQLiteConnectionString GetSQLiteConnectionString()
        {
            if (_sqliteConnectionString != null)
            {
                return _sqliteConnectionString;
            }

            return _sqliteConnectionString = new SQLiteConnectionString(GetDbUrl(), SQLiteOpenFlags.ReadWrite | SQLiteOpenFlags.Create | SQLiteOpenFlags.FullMutex, true, _configurationService.Configuration.DBKey, postKeyAction: conn => conn.Execute("PRAGMA cipher_compatibility = 3"));
        }

        /// <summary>
        /// To create database or return existing one
        /// </summary>
        /// <returns>Return SQLiteAsyncConnection</returns>
        private SQLiteAsyncConnection CheckAndGetAsyncConnection()
        {
            if (_sQLiteAsyncConnection != null)
            {
                return _sQLiteAsyncConnection;
            }

            // Created once and then reused, so all async calls share one connection object.
            return _sQLiteAsyncConnection = new SQLiteAsyncConnection(GetSQLiteConnectionString());
        }

        /// <summary>
        /// To create database or return existing one
        /// </summary>
        /// <returns>Return SQLiteConnection</returns>
        private SQLiteConnection CheckAndGetConnection()
        {
            if (_sQLiteConnection != null)
            {
                return _sQLiteConnection;
            }

            // The synchronous connection is cached separately from the async one, but it is built
            // from the same connection string.
            return _sQLiteConnection = new SQLiteConnection(GetSQLiteConnectionString());
        }

        /// <summary>
        /// Check Configuration App countries Exist
        /// </summary>
        /// <returns> bool </returns>
        public bool CheckAppCountryCodeExist()
        {
            try
            {
                // check the table is empty or no ,it always execute success
                if (CheckAndGetAsyncConnection().Table<AppCountries>().ToListAsync().Result.Count == 0)
                {
                    return false;
                }
                if (CheckAndGetAsyncConnection().Table<AppCountries>().ToListAsync().Result.Count > 0)
                {
                    return true;
                }
                return false;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Check Event Table Exist
        /// </summary>
        /// <returns> bool </returns>
        public bool CheckEventTableExist()
        {
            try
            {
                // GetTableInfo returns no columns for a table that does not exist, so a count of
                // zero means the table is missing.
                if (CheckAndGetConnection().GetTableInfo("EventSqlData").Count == 0)
                {
                    return false;
                }
                return true;
            }
            catch (Exception ex)
            {
                _logger.LogException(ex);
                return false;
            }
        }

        /// <summary>
        /// Create Table For Event For Onboarding
        /// </summary>
        /// <returns>success/failure</returns>
        public async Task<bool> CreateTableForEvent()
        {
            if (!CheckEventTableExist())
            {
                await CheckAndGetAsyncConnection().CreateTableAsync<EventSqlData>();
                _logger.Log("EventSqlData table create success", "CreateTableForEvent");
                return true;
            }
            _logger.Log("EventSqlData table create success Already exists", "CreateTableForEvent");
            return false;
        }

        /// <summary>
        /// To save Event
        /// </summary>
        /// <param name="eventName">eventName</param>
        /// <returns> int</returns>
        public async Task<int> SaveEventAsync(string eventName)
        {
            try
            {
                var _hitIncrease = 1;
                // Returns null when the table is missing, when the query fails or when no row
                // matches. Any of these leads to the insert branch and a new row with a count of
                // 1.
                var eventData = GetEvent(eventName);
                if (eventData != null)
                {
                    // The stored count is read, increased by one and written back as a whole row.
                    // For example, a count of 4 becomes 5.
                    eventData.SuccessHit = _hitIncrease + Convert.ToInt32(eventData.SuccessHit);
                    var res = await CheckAndGetAsyncConnection().UpdateAsync(eventData);
                    _logger.Log($"{eventName}: Event updated", "SaveEventAsync");
                    return res;
                }
                else
                {
                    EventSqlData eventSql = new()
                    {
                        Event = eventName,
                        SuccessHit = _hitIncrease,
                    };
                    var res = await CheckAndGetAsyncConnection().InsertAsync(eventSql);
                    _logger.Log($"{eventName}: Event added", "SaveEventAsync");
                    return res;
                }
            }
            catch (Exception ex)
            {
                _logger.Log(ex);
                // -1 tells the caller that an error happened, as opposed to 0 rows changed.
                return -1;
            }
        }

        /// <summary>
        /// GetEvent
        /// </summary>
        /// <param name="eventName">eventName</param>
        /// <returns>EventSqlData</returns>
        public EventSqlData GetEvent(string eventName)
        {
            try
            {
                if (CheckEventTableExist())
                {
                    string query = "SELECT * FROM EventSqlData WHERE Event=?";
                    return CheckAndGetConnection().Query<EventSqlData>(query, eventName).FirstOrDefault();
                }
                return null;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Delete Event
        /// </summary>
        /// <param name="eventSqlData">eventName</param>
        /// <returns> int</returns>
        public async Task<int> DeleteEventAsync(EventSqlData eventSqlData)
        {
            try
            {
                if (CheckEventTableExist())
                {
                    // if sends an object then delete only that one
                    if (eventSqlData != null)
                    {
                        var res = await CheckAndGetAsyncConnection().DeleteAsync(eventSqlData);
                        _logger.Log("Deleted row from EventSqlData: " + eventSqlData.Event, "DeleteEventAsync");
                        return res;
                    }

                    // else delete all
                    var res1 = await CheckAndGetAsyncConnection().DeleteAllAsync<EventSqlData>();
                    _logger.Log("Deleted all row from EventSqlData", "DeleteEventAsync");
                    return res1;
                }
                else
                {
                    _logger.Log("EventSqlData table no found", "DeleteEventAsync");
                    // A missing table returns 0, the same as deleting nothing.
                    return 0;
                }
            }
            catch (Exception ex)
            {
                _logger.LogException(ex);
                // -1 means the delete threw. 0 means nothing was there to delete.
                return -1;
            }
        }

        /// <summary>
        /// To intialize database with credentials
        /// </summary>
        /// <returns>bool</returns>
        public bool CreateDataBase()
        {
            if (CheckDataBaseExist())
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// To check table exit in database
        /// </summary>
        /// <returns>bool</returns>
        public bool CheckTableExist()
        {
            try
            {
                // A column count of zero means SqlData does not exist.
                if (CheckAndGetConnection().GetTableInfo("SqlData").Count == 0)
                {
                    return false;
                }
                return true;
            }
            catch (Exception ex)
            {
                _logger.LogException(ex);
                return false;
            }
        }

        /// <summary>
        /// To check country table
        /// </summary>
        /// <returns>bool</returns>
        public bool CheckCountryTableExist()
        {
            try
            {
                // check the table is empty or no ,it always execute success
                if (CheckAndGetAsyncConnection().Table<AppCountries>().ToListAsync().Result.Count == 0 || CheckAndGetAsyncConnection().Table<AppCountries>().ToListAsync().Result.Count > 0)
                {
                    return true;
                }
                return false;
            }
            catch (Exception ex)
            {
                _logger.LogException(ex);
                return false;
            }
        }

        /// <summary>
        /// To check JobNotifcation Data table
        /// </summary>
        /// <returns> bool </returns>
        public bool CheckNotificationTableExist()
        {
            try
            {
                // True whenever the table can be queried, whatever the row count. It is false only
                // when the query fails.
                if (CheckAndGetAsyncConnection().Table<NotificationSqlData>().ToListAsync().Result.Count == 0 || CheckAndGetAsyncConnection().Table<NotificationSqlData>().ToListAsync().Result.Count > 0)
                {
                    return true;
                }
                return false;
            }
            catch (Exception ex)
            {
                _logger.LogException(ex);
                return false;
            }
        }

        /// <summary>
        /// To check JobSearch Data table
        /// </summary>
        /// <returns> bool </returns>
        public bool CheckSearchCriteriaTableExist()
        {
            try
            {
                // True whenever the table can be queried. The row count does not change the
                // result.
                if (CheckAndGetAsyncConnection().Table<JobSearchCriteriaSqlData>().ToListAsync().Result.Count == 0 || CheckAndGetAsyncConnection().Table<JobSearchCriteriaSqlData>().ToListAsync().Result.Count > 0)
                {
                    return true;
                }
                return false;
            }
            catch (Exception ex)
            {
                _logger.LogException(ex);
                return false;
            }
        }

        /// <summary>
        /// To check LanguageResource async table
        /// </summary>
        /// <returns>bool</returns>
        public bool CheckResxAsyncTableExist()
        {
            try
            {
                // check the table is empty or no ,it always execute success
                if (CheckAndGetAsyncConnection().Table<LanguageResourceDataModel>().ToListAsync().Result.Count == 0 || CheckAndGetAsyncConnection().Table<LanguageResourceDataModel>().ToListAsync().Result.Count > 0)
                {
                    return true;
                }
                return false;
            }
            catch (Exception ex)
            {
                _logger.LogException(ex);
                return false;
            }
        }

        /// <summary>
        /// To check upload document data table
        /// </summary>
        /// <returns> bool </returns>
        public bool CheckUploadDocumentTableExist()
        {
            try
            {
                // True whenever the table can be queried. It is false only when the query throws.
                if (CheckAndGetAsyncConnection().Table<UploadDocumentDataModel>().ToListAsync().Result.Count == 0 || CheckAndGetAsyncConnection().Table<UploadDocumentDataModel>().ToListAsync().Result.Count > 0)
                {
                    return true;
                }
                return false;
            }
            catch (Exception ex)
            {
                _logger.LogException(ex);
                return false;
            }
        }

        /// <summary>
        /// To create table in database
        /// </summary>
        /// <returns>bool</returns>
        public async Task<bool> CreateTable()
        {
            if (!CheckTableExist())
            {
                // Create Sql Data table
                await CheckAndGetAsyncConnection().CreateTableAsync<SqlData>();
                _logger.Log("Onboarding Table Created success", "CreateTable");
                return true;
            }
            _logger.Log("Onboarding Table Created success Already exists", "CreateTable");
            return false;
        }

        /// <summary>
        /// To check LanguageResource table
        /// </summary>
        /// <returns>bool</returns>
        public bool CheckTableForLanguageResourceExists()
        {
            try
            {
                if (CheckAndGetConnection().GetTableInfo("LanguageResourceDataModel").Count == 0)
                {
                    return false;
                }
                return true;
            }
            catch (Exception ex)
            {
                _logger.Log(ex);
                return false;
            }
        }

        /// <summary>
        /// To Create table For Resource
        /// </summary>
        /// <returns>success/failure</returns>
        public async Task<bool> CreateTableForLanguageResource()
        {
            if (!CheckTableForLanguageResourceExists())
            {
                await CheckAndGetAsyncConnection().CreateTableAsync<LanguageResourceDataModel>();
                _logger.Log("Country LanguageResourceDataModel create success", "CreateTableForLanguageResource");
                return true;
            }
            _logger.Log("Country LanguageResourceDataModel create success Already exists", "CreateTableForLanguageResource");
            return false;
        }

        /// <summary>
        /// To Create table For Country Selection
        /// </summary>
        /// <returns>success/failure</returns>
        public async Task<bool> CreateTableForCountrySelection()
        {
            // CreateTableAsync creates the table when it is missing and adds any missing mapped
            // columns. That is why this method can run every time without a check.
            await CheckAndGetAsyncConnection().CreateTableAsync<AppCountries>();
            return true;
        }

        /// <summary>
        /// To CreateTableForNotification
        /// </summary>
        /// <returns>success/failure</returns>
        public async Task<bool> CreateTableForNotification()
        {
            // CreateFlags.None means no implicit index or autoincrement flags beyond the model's
            // own attributes.
            await CheckAndGetAsyncConnection().CreateTableAsync<NotificationSqlData>(CreateFlags.None);   // CreateFlags.None = create table without index
            return true;
        }

        /// <summary>
        /// To CreateTableForSearchCriteria
        /// </summary>
        /// <returns>success/failure</returns>
        public async Task<bool> CreateTableForSearchCriteria()
        {
            await CheckAndGetAsyncConnection().CreateTableAsync<JobSearchCriteriaSqlData>(CreateFlags.None);
            return true;
        }

        /// <summary>
        /// To CreateTableForUploadDocument
        /// </summary>
        /// <returns>success/failure</returns>
        public async Task<bool> CreateTableForUploadDocument()
        {
            await CheckAndGetAsyncConnection().CreateTableAsync<UploadDocumentDataModel>(CreateFlags.None);
            return true;
        }

        /// <summary>
        /// Check Database exist or not
        /// </summary>
        /// <returns>bool</returns>
        public bool CheckDataBaseExist()
        {
            return Directory.Exists(GetDbUrl()) ? false : true;
        }

        /// <summary>
        /// To Get Single Row
        /// </summary>
        /// <returns>List<SqlData></returns>
        public async Task<List<SqlData>> GetDataAsync()
        {
            try
            {
                if (CheckTableExist())
                {
                    // Returns null when the table is missing or the read fails. An existing but
                    // empty table returns an empty list, so callers must handle both cases.
                    return await CheckAndGetAsyncConnection().Table<SqlData>().ToListAsync().ConfigureAwait(true);
                }
                return null;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// To Get the Country Details.
        /// </summary>
        /// <returns>AppCountryDetails</returns>
        public async Task<AppCountries> GetCountryDataAsync()
        {
            try
            {
                return await CheckAndGetAsyncConnection().Table<AppCountries>().FirstOrDefaultAsync();
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// To Check Notifciation exit in table
        /// </summary>
        /// <returns>bool</returns>
        public bool CheckNotifcationSqlDataExist()
        {
            try
            {
                if (CheckAndGetConnection().GetTableInfo("NotificationSqlData").Count == 0)
                {
                    return false;
                }

                return true;
            }
            catch (Exception ex)
            {
                _logger.LogException(ex);
                return false;
            }
        }

        /// <summary>
        /// To Get Single Row ,Naukri JobNotificationSqlData
        /// </summary>
        /// <returns>List<NotificationSqlData></returns>
        public async Task<List<NotificationSqlData>> GetNotificationDataAsync()
        {
            try
            {
                if (CheckNotifcationSqlDataExist())
                {
                    // Rows come back with the highest NotificationId first.
                    return await CheckAndGetAsyncConnection().Table<NotificationSqlData>().OrderByDescending(x => x.NotificationId).ToListAsync();
                }
                return null;
            }
            catch (Exception ex)
            {
                _logger.LogException(ex);
                return null;
            }
        }

        /// <summary>
        /// GetSearchCriteria
        /// </summary>
        /// <returns>JobSearchCriteriaSqlData</returns>
        public async Task<JobSearchCriteriaSqlData> GetSearchCriteria()
        {
            try
            {
                return await CheckAndGetAsyncConnection().Table<JobSearchCriteriaSqlData>().FirstOrDefaultAsync();
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// To Get document details
        /// </summary>
        /// <returns>UploadDocumentDataModel</returns>
        public async Task<UploadDocumentDataModel> GetUploadDocumentDataAsync()
        {
            try
            {
                return await CheckAndGetAsyncConnection().Table<UploadDocumentDataModel>().FirstOrDefaultAsync();
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// To Delete SqlData Get all row
        /// </summary>
        /// <returns>int</returns>
        public async Task<int> DeleteCountryData()
        {
            if (CheckCountryTableExist())
            {
                return await CheckAndGetAsyncConnection().DeleteAllAsync<AppCountries>();
            }
            return 0;
        }

        /// <summary>
        /// To Delete Naukri NotificationSql Data
        /// </summary>
        /// <returns>int</returns>
        public async Task<int> DeleteNotificationData(NotificationSqlData notificationId = null)
        {
            if (CheckNotificationTableExist())
            {
                // The parameter is a whole row, not an id. Passing one deletes only that row, and
                // null clears the table.
                if (notificationId != null)
                {
                    return await CheckAndGetAsyncConnection().DeleteAsync(notificationId);
                }
                else
                {
                    return await CheckAndGetAsyncConnection().DeleteAllAsync<NotificationSqlData>();
                }
            }
            return 0;
        }

        /// <summary>
        /// DeleteSearchCriteriaData
        /// </summary>
        /// <returns>int</returns>
        public async Task<int> DeleteSearchCriteriaData()
        {
            if (CheckSearchCriteriaTableExist())
            {
                return await CheckAndGetAsyncConnection().DeleteAllAsync<JobSearchCriteriaSqlData>();
            }
            return 0;
        }

        /// <summary>
        /// To Delete upload document Data
        /// </summary>
        /// <returns>int</returns>
        public async Task<int> DeleteUploadDocumentData()
        {
            if (CheckUploadDocumentTableExist())
            {
                return await CheckAndGetAsyncConnection().DeleteAllAsync<UploadDocumentDataModel>();
            }
            return 0;
        }

        /// <summary>
        /// To save the row to database
        /// </summary>
        /// <param name="data">data row</param>
        /// <returns>int</returns>
        public Task<int> SaveDataAsync(SqlData data)
        {
            return CheckAndGetAsyncConnection().InsertAsync(data);
        }

        /// <summary>
        /// To Save Country Data
        /// </summary>
        /// <param name="data">AppCountryDetails</param>
        /// <returns>Int</returns>
        public Task<int> SaveCountryDataAsync(AppCountries data)
        {
            return CheckAndGetAsyncConnection().InsertAsync(data);
        }

        /// <summary>
        /// To save the Naukri notification
        /// </summary>
        /// <param name="data">Data</param>
        /// <returns>int</returns>
        public Task<int> SaveNotificationDataAsync(NotificationSqlData data)
        {
            return CheckAndGetAsyncConnection().InsertAsync(data);
        }

        /// <summary>
        /// SaveSaveSearchCriteriaDataAsync
        /// </summary>
        /// <param name="data">data</param>
        /// <returns>int</returns>
        public Task<int> SaveSaveSearchCriteriaDataAsync(JobSearchCriteriaSqlData data)
        {
            return CheckAndGetAsyncConnection().InsertAsync(data);
        }

        /// <summary>
        /// To Save upload document
        /// </summary>
        /// <param name="data">UploadDocumentDataModel</param>
        /// <returns>int</returns>
        public Task<int> SaveUploadDocumentDataAsync(UploadDocumentDataModel data)
        {
            return CheckAndGetAsyncConnection().InsertAsync(data);
        }

        /// <summary>
        /// To update Password row in database
        /// </summary>
        /// <param name="data">data row</param>
        /// <returns>int</returns>
        public Task<int> UpdateDataAsync(SqlData data)
        {
            // A new async connection is opened on every call instead of the cached one. It uses
            // the same connection string.
            return new SQLiteAsyncConnection(GetSQLiteConnectionString()).UpdateAsync(data);
        }

        /// <summary>
        /// To delete the row
        /// </summary>
        /// <param name="data">data row</param>
        /// <returns>int</returns>
        public Task<int> DeleteDataAsync(SqlData data)
        {
            return CheckAndGetAsyncConnection().DeleteAsync(data);
        }

        /// <summary>
        /// To Delete Table Values
        /// </summary>
        /// <returns>int</returns>
        public async Task<int> DeleteAll()
        {
            _logger.Log("token reached LogoutAsync DeleteAll", "DeleteAll");
            if (CheckTableExist())
            {
                // The job search criteria are cleared as well, but only the SqlData count is
                // returned.
                var deleted = await CheckAndGetAsyncConnection().DeleteAllAsync<SqlData>();
                await DeleteSearchCriteriaData();
                return deleted;
            }
            return 0;
        }

        /// <summary>
        /// To save all resx data
        /// </summary>
        /// <param name="resxList">ResxList</param>
        /// <returns>int</returns>
        public int SaveAllLanguageData(List<LanguageResourceDataModel> resxList)
        {
            // All rows are inserted in a single transaction, so a failure partway through stores
            // none of them.
            return CheckAndGetConnection().InsertAll(resxList, runInTransaction: true);
        }

        /// <summary>
        /// To Get the Resx Values.
        /// </summary>
        /// <returns>List of language resources</returns>
        public List<LanguageResourceDataModel> GetLanguageData()
        {
            try
            {
                return CheckAndGetConnection().Table<LanguageResourceDataModel>().ToList();
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// To delete all resx data
        /// </summary>
        /// <returns>int</returns>
        public int DeleteAllResx()
        {
            if (CheckTableForLanguageResourceExists())
            {
                // To clean the previous data in resx
                return CheckAndGetConnection().DeleteAll<LanguageResourceDataModel>();
            }

            return 0;
        }

        /// <summary>
        /// To Get the ResxValue By Passing Key
        /// </summary>
        /// <param name="key">key from the resource file</param>
        /// <returns>ResxDataByKey</returns>
        public string GetResxDataByKey(string key)
        {
            try
            {
                if (CheckTableForLanguageResourceExists())
                {
                    string query = "SELECT Value FROM LanguageResourceDataModel WHERE Key=?";
                    // Returns null when the table exists but has no row for the key. Returns an
                    // empty string when the table is missing or the query throws.
                    return CheckAndGetConnection().QueryScalars<string>(query, key).FirstOrDefault();
                }
                else
                {
                    return string.Empty;
                }
            }
            catch
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// To Create Language Selection Table
        /// </summary>
        /// <returns>bool</returns>
        public async Task<bool> CreateAppCountryTable()
        {
            if (!CheckAppCountryTableExist())
            {
                await CheckAndGetAsyncConnection().CreateTableAsync<AppCountries>();
                _logger.Log("Country table create success", "CreateAppCountryTable");
                return true;
            }
            _logger.Log("Country table create success Already exists", "CreateAppCountryTable");
            return false;
        }

        /// <summary>
        /// Check Configuration App countries Table Exist
        /// </summary>
        /// <returns> bool </returns>
        public bool CheckAppCountryTableExist()
        {
            try
            {
                if (CheckAndGetConnection().GetTableInfo("AppCountries").Count == 0)
                {
                    return false;
                }
                return true;
            }
            catch (Exception ex)
            {
                _logger.LogException(ex);
                return false;
            }
        }

        /// <summary>
        /// GetAppCountryDataAvailble
        /// </summary>
        /// <returns></returns>
        public async Task<bool> GetAppCountryDataAvailble()
        {
            try
            {
                if (CheckAppCountryTableExist())
                {
                    // The table check runs first, so the row check only runs against a table that
                    // exists.
                    return await Task.FromResult(CheckAppCountryCodeExist());
                }
                return false;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// To Get Single Row Configuration Countries
        /// </summary>
        /// <returns>List<AppCountries></returns>
        public async Task<List<AppCountries>> GetAppCountryDataAsync()
        {
            try
            {
                if (CheckAppCountryTableExist())
                {
                    return await CheckAndGetAsyncConnection().Table<AppCountries>().ToListAsync();
                }
                return null;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// To save the row to Configuration Countries
        /// </summary>
        /// <param name="data">data row</param>
        /// <returns>int</returns>
        public async Task<int> SaveAppCountryDataAsync(AppCountries data)
        {
            return await CheckAndGetAsyncConnection().InsertAsync(data);
        }

        /// <summary>
        /// To Clear Configuration Country
        /// </summary>
        /// <returns>int</returns>
        public async Task<int> DeleteAppCountryDataAsync()
        {
            if (CheckAppCountryTableExist())
            {
                return await CheckAndGetAsyncConnection().DeleteAllAsync<AppCountries>();
            }
            return 0;
        }

        public async Task<int> DelteCountryDataAsync()
        {
            if (CheckCountryTableExist())
            {
                return await CheckAndGetAsyncConnection().DeleteAllAsync<AppCountries>();
            }
            return 0;
        }

        /// <summary>
        /// To Create ConsentsVersion Select Table
        /// </summary>
        /// <returns>bool</returns>
        public async Task<bool> CreateConsentsVersionTable()
        {
            if (!CheckConsentsVersionTableExist())
            {
                await CheckAndGetAsyncConnection().CreateTableAsync<ConsentsVersionSqlData>();
                _logger.Log("ConsentsVersionSqlData table create success", "CreateConsentsVersionTable");
                return true;
            }
            _logger.Log("ConsentsVersionSqlData table create success Already exists", "CreateConsentsVersionTable");
            return false;
        }

        /// <summary>
        /// Check ConsentsVersion Table Exist
        /// </summary>
        /// <returns> bool </returns>
        public bool CheckConsentsVersionTableExist()
        {
            try
            {
                if (CheckAndGetConnection().GetTableInfo("ConsentsVersionSqlData").Count == 0)
                {
                    return false;
                }
                return true;
            }
            catch (Exception ex)
            {
                _logger.Log("CheckConsentsVersionTableExist_Execption" + ex?.ToString(), "CheckConsentsVersionTableExist");
                return false;
            }
        }

        /// <summary>
        /// To Get Single Row bKonsents Version
        /// </summary>
        /// <returns>List<ConsentsVersionSqlData></returns>
        public async Task<List<ConsentsVersionSqlData>> GetConsentsVersionDataAsync()
        {
            try
            {
                if (CheckConsentsVersionTableExist())
                {
                    return await CheckAndGetAsyncConnection().Table<ConsentsVersionSqlData>().ToListAsync();
                }
                return null;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// To save the row to bKonsents Version
        /// </summary>
        /// <param name="data">data row</param>
        /// <returns ></returns>
        public async Task<int> SaveConsentsVersionAsync(ConsentsVersionSqlData data)
        {
            return await CheckAndGetAsyncConnection().InsertAsync(data);
        }

        /// <summary>
        /// To  Delete bKonsents Version
        /// </summary>
        /// <returns></returns>
        public async Task<int> DeleteConsentsVersionAsync(string azureB2CObjectId)
        {
            // The string is used as the primary-key value of the row to delete. The return value
            // is the number of rows removed, 0 or 1.
            return await CheckAndGetAsyncConnection().DeleteAsync<ConsentsVersionSqlData>(azureB2CObjectId);
        }

        /// <summary>
        /// To Delete all ConsentsVersion Table Values
        /// </summary>
        /// <returns>int</returns>
        public async Task<int> DeleteAllConsentsVersionAsync()
        {
            return await CheckAndGetAsyncConnection().DeleteAllAsync<ConsentsVersionSqlData>();
        }

        /// <summary>
        /// To Create BullhornId Select Table
        /// </summary>
        /// <returns>bool</returns>
        public async Task<bool> CreateBullhornIdTable()
        {
            if (!CheckBullhornIdTableExist())
            {
                await CheckAndGetAsyncConnection().CreateTableAsync<BhIdSqlData>();
                _logger.Log("BhIdSqlData table create success", "CreateBullhornIdTable");
                return true;
            }
            _logger.Log("BhIdSqlData table create success Already exists", "CreateBullhornIdTable");
            return false;
        }

        /// <summary>
        /// Check BullhornId Table Exist
        /// </summary>
        /// <returns> bool </returns>
        public bool CheckBullhornIdTableExist()
        {
            try
            {
                // The async call is waited on synchronously here. The result is true when the
                // table has at least one column.
                if (CheckAndGetAsyncConnection().GetTableInfoAsync("BhIdSqlData").Result.Count == 0)
                {
                    return false;
                }
                return true;
            }
            catch (Exception ex)
            {
                _logger.Log("CheckConsentsVersionTableExist_Execption" + ex?.ToString(), "CheckBullhornIdTableExist");
                return false;
            }
        }

        /// <summary>
        /// To Get Single Row Bullhorn Id
        /// </summary>
        /// <returns>List<BhIdSqlData></returns>
        public async Task<List<BhIdSqlData>> GetBullhornIdDataAsync()
        {
            try
            {
                if (CheckBullhornIdTableExist())
                {
                    return await CheckAndGetAsyncConnection().Table<BhIdSqlData>().ToListAsync();
                }
                return null;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// To save the row to Bullhorn Id
        /// </summary>
        /// <returns ></returns>
        public async Task<int> SaveBullhornIdAsync(BhIdSqlData data)
        {
            return await CheckAndGetAsyncConnection().InsertAsync(data);
        }

        /// <summary>
        /// To  Delete Bullhorn Id
        /// </summary>
        /// <returns></returns>
        public async Task<int> DeleteBullhornIdAsync()
        {
            if (CheckBullhornIdTableExist())
            {
                return await CheckAndGetAsyncConnection().DeleteAllAsync<BhIdSqlData>();
            }
            return 0;
        }

        /// <summary>
        /// UpdateNotificationData
        /// </summary>
        /// <param name="notification">notification</param>
        /// <returns>int</returns>
        public async Task<int> UpdateNotificationData(NotificationSqlData notification)
        {
            if (CheckNotificationTableExist())
            {
                // A null row or a missing table gives 0, and no update is attempted.
                return notification != null ? await CheckAndGetAsyncConnection().UpdateAsync(notification) : 0;
            }
            else { return 0; }
        }

        //===========================================================================================================================
        //=IMPORTANT= - If any new table or column is added in a new version release, add its creation logic in UpdateDatabaseAsync()
        //===========================================================================================================================

        /// <summary>
        /// To migrate data, if any new table has been added to the database during app update
        /// </summary>
        /// <returns></returns>
        public async Task UpdateDatabaseAsync()
        {
            // This connection is used only for the ALTER statements. Table creation goes through
            // the cached connection.
            var database = new SQLiteAsyncConnection(GetSQLiteConnectionString());
            // The version number is kept in Preferences, outside the database. It stays there even
            // if the database file is deleted. Because of that, a fresh file on a device that
            // already stores version 10 skips this whole block.
            if (Preferences.Get("DatabaseVersion", 0) < BusinessLogic.Constants.DatabaseVersion)
            {
                // When the tables were created in this pass, they already have every current
                // column. So the ALTER steps are skipped and the method returns early.
                if (await CreateTablesIfNotExist())
                {
                    // Version 10 is the current schema. Any stored value below it triggers table
                    // creation or column additions.
                    Preferences.Set("DatabaseVersion", BusinessLogic.Constants.DatabaseVersion);
                    return;
                }
                //increment DB version
                Preferences.Set("DatabaseVersion", BusinessLogic.Constants.DatabaseVersion);

                // Existing tables: add any missing column (fails silently when the column already exists)
                await UpdateTableAsync(database, "AppCountries", "CountryId", "INTEGER");
                await UpdateTableAsync(database, "AppCountries", "CountryCode", "TEXT");
                await UpdateTableAsync(database, "AppCountries", "Description", "TEXT");
                await UpdateTableAsync(database, "AppCountries", "ResourceId", "TEXT");
                await UpdateTableAsync(database, "AppCountries", "Interface", "TEXT");
                await UpdateTableAsync(database, "AppCountries", "CountryCodeMpo", "TEXT");
                await UpdateTableAsync(database, "AppCountries", "CountryName", "TEXT");
                await UpdateTableAsync(database, "AppCountries", "ImageName", "TEXT");

                await UpdateTableAsync(database, "SqlData", "Id", "INTEGER");
                await UpdateTableAsync(database, "SqlData", "Country", "TEXT");
                await UpdateTableAsync(database, "SqlData", "MethodName", "TEXT");
                await UpdateTableAsync(database, "SqlData", "ResponseData", "TEXT");
                await UpdateTableAsync(database, "SqlData", "Status", "INTEGER");
                await UpdateTableAsync(database, "SqlData", "LanguageCode", "TEXT");
                await UpdateTableAsync(database, "SqlData", "LastRefreshDate", "TEXT");

                await UpdateTableAsync(database, "ConsentsVersionSqlData", "AzureB2CObjectId", "TEXT");
                await UpdateTableAsync(database, "ConsentsVersionSqlData", "ConsentsVersion", "TEXT");

                await UpdateTableAsync(database, "LanguageResourceDataModel", "Id", "INTEGER");
                await UpdateTableAsync(database, "LanguageResourceDataModel", "Key", "TEXT");
                await UpdateTableAsync(database, "LanguageResourceDataModel", "Value", "TEXT");

                await UpdateTableAsync(database, "BhIdSqlData", "BhId", "TEXT");

                await UpdateTableAsync(database, "NotificationSqlData", "NotificationId", "INTEGER");
                await UpdateTableAsync(database, "NotificationSqlData", "UniqueId", "TEXT");
                await UpdateTableAsync(database, "NotificationSqlData", "Title", "TEXT");
                await UpdateTableAsync(database, "NotificationSqlData", "Body", "TEXT");
                await UpdateTableAsync(database, "NotificationSqlData", "IsNotificationRead", "NUMERIC");
                await UpdateTableAsync(database, "NotificationSqlData", "NotificationDateTime", "TEXT");
                await UpdateTableAsync(database, "NotificationSqlData", "ActionType", "TEXT");
                await UpdateTableAsync(database, "NotificationSqlData", "ActionId", "TEXT");
                await UpdateTableAsync(database, "NotificationSqlData", "Refid", "TEXT");
                await UpdateTableAsync(database, "NotificationSqlData", "CountryCode", "TEXT");
                await UpdateTableAsync(database, "NotificationSqlData", "EmailId", "TEXT");

                await UpdateTableAsync(database, "JobSearchCriteriaSqlData", "SearchDataId", "INTEGER");
                await UpdateTableAsync(database, "JobSearchCriteriaSqlData", "LocationText", "TEXT");
                await UpdateTableAsync(database, "JobSearchCriteriaSqlData", "SearchKeyWord", "TEXT");
                await UpdateTableAsync(database, "JobSearchCriteriaSqlData", "Data", "TEXT");

                await UpdateTableAsync(database, "UploadDocumentDataModel", "DocumentId", "INTEGER");
                await UpdateTableAsync(database, "UploadDocumentDataModel", "Description", "TEXT");
                await UpdateTableAsync(database, "UploadDocumentDataModel", "IsIt", "NUMERIC");
                await UpdateTableAsync(database, "UploadDocumentDataModel", "File", "BLOB");
                await UpdateTableAsync(database, "UploadDocumentDataModel", "FileName", "TEXT");
                await UpdateTableAsync(database, "UploadDocumentDataModel", "ContentType", "TEXT");
                await UpdateTableAsync(database, "UploadDocumentDataModel", "FileExtension", "TEXT");
                await UpdateTableAsync(database, "UploadDocumentDataModel", "FileNameWithoutExtension", "TEXT");
                await UpdateTableAsync(database, "UploadDocumentDataModel", "IsFileSizeExceed", "NUMERIC");
                await UpdateTableAsync(database, "UploadDocumentDataModel", "IsValidFileType", "NUMERIC");
                await UpdateTableAsync(database, "UploadDocumentDataModel", "FileSize", "REAL");

                await UpdateTableAsync(database, "ForceLogoutConfigModel", "ForceLogoutInterval", "TEXT");
                await UpdateTableAsync(database, "ForceLogoutConfigModel", "ForceLogoutType", "TEXT");

                await UpdateTableAsync(database, "SiteCoreUserSqlData", "Id", "INTEGER");
                await UpdateTableAsync(database, "SiteCoreUserSqlData", "UserId", "TEXT");
                await UpdateTableAsync(database, "SiteCoreUserSqlData", "Time", "INTEGER");

                await UpdateTableAsync(database, "UserPinDetails", "AzureB2CObjectId", "TEXT");
                await UpdateTableAsync(database, "UserPinDetails", "PinCode", "TEXT");
                await UpdateTableAsync(database, "UserPinDetails", "IsSameUser", "NUMERIC");
                await UpdateTableAsync(database, "UserPinDetails", "IsBiometricEnabled", "NUMERIC");

                //--------------Start of work done for EventSqlData as a table --------------
                await UpdateTableAsync(database, "EventSqlData", "Event", "TEXT");
                await UpdateTableAsync(database, "EventSqlData", "SuccessHit", "INTEGER");
                //--------------End of work done for EventSqlData as a table --------------

                //--------------Start of work done for BackgroundProcessingSqlData as a table -------------
                await UpdateTableAsync(database, "BackgroundProcessDetails", "TokenId", "TEXT");
                await UpdateTableAsync(database, "BackgroundProcessDetails", "Header", "TEXT");
                await UpdateTableAsync(database, "BackgroundProcessDetails", "TimeStamp", "TEXT");
                await UpdateTableAsync(database, "BackgroundProcessDetails", "Status", "TEXT");
                await UpdateTableAsync(database, "BackgroundProcessDetails", "MethodName", "TEXT");
                await UpdateTableAsync(database, "BackgroundProcessDetails", "StartDate", "TEXT");
                await UpdateTableAsync(database, "BackgroundProcessDetails", "IsRead", "NUMERIC");
                await UpdateTableAsync(database, "BackgroundProcessDetails", "PreviousSelectedWeekId", "TEXT");
                await UpdateTableAsync(database, "BackgroundProcessDetails", "PreviousWeekPeriod", "TEXT");
                await UpdateTableAsync(database, "BackgroundProcessDetails", "CurrentWeekPeriod", "TEXT");
                await UpdateTableAsync(database, "BackgroundProcessDetails", "ProcessModuleId", "TEXT");
                //--------------End of work done for BackgroundProcessingSqlData as a table --------------

                //--------------Start of work done for CacheConfigSqlData as a table --------------
                await UpdateTableAsync(database, "CacheConfigSqlData", "Id", "INTEGER");
                await UpdateTableAsync(database, "CacheConfigSqlData", "Data", "TEXT");
                await UpdateTableAsync(database, "CacheConfigSqlData", "ConfigVersion", "INTEGER");
                //--------------End of work done for CacheConfigSqlData as a table --------------
            }
        }

        /// <summary>
        /// Add a missing column to a table
        /// </summary>
        /// <param name="connection">database connection</param>
        /// <param name="tableName">tableName</param>
        /// <param name="columnName">for which column needs checking</param>
        /// <param name="dataType">data type expected for that column</param>
        /// <returns>Task</returns>
        private async Task UpdateTableAsync(SQLiteAsyncConnection connection, string tableName, string columnName, string dataType)
        {
            try
            {
                // SQLite has no ADD COLUMN IF NOT EXISTS, so a column that already exists raises
                // an error here. The error is caught and logged, and the next column is still
                // tried. The table and column names are put straight into the SQL text, so only
                // fixed names should ever be passed in.
                await connection.ExecuteAsync($"ALTER TABLE {tableName} ADD COLUMN {columnName} {dataType};");
            }
            catch (Exception ex)
            {
                _logger.Log($"Failed to create column [{columnName}]. Most likely it already exists, which is fine.", "UpdateTableAsync");
                _logger.LogException(ex);
            }
        }

        /// <summary>
        /// Create any missing tables
        /// </summary>
        /// <returns>bool</returns>
        private async Task<bool> CreateTablesIfNotExist()
        {
            bool isCreated = false;
            try
            {
                // Table creation and the true result depend only on this check. The old-database
                // migration below runs either way.
                if (CheckDataBaseExist())
                {
                    bool allCreated = await CreateAppCountryTable();
                    allCreated &= await CreateTable();

                    allCreated &= await CreateConsentsVersionTable();

                    allCreated &= await CreateTableForLanguageResource();

                    //Add bullhorn Id table to get the login credentials
                    allCreated &= await CreateBullhornIdTable();

                    //Notifcation table and jobsearchcriteria table
                    allCreated &= await CreateNotificationsTable();
                    allCreated &= await CreateJobSearchCriteriaTable();

                    //Add upload document details table
                    allCreated &= await CreateUploadDocumentTable();

                    //Add create SiteCoreUserDetails table
                    allCreated &= await CreateSiteCoreUserDetailsTable();

                    //Force Logout Feature
                    allCreated &= await CreateForceLogoutConfigTable();

                    //Caching
                    allCreated &= await CreateCacheconfigTable();

                    allCreated &= await CreateBackgroundProcessTable();

                    // This is reached only when every create call above has finished without
                    // throwing, and it is true only when every table was newly created. Any
                    // exception sends control to the catch block and the method returns false.
                    isCreated = allCreated;
                }

                //Migrate Old DB Data
                await MigrateOldDataIfAny();
            }
            catch (Exception ex)
            {
                isCreated = false;
                _logger.Log("CreateDatabase:" + ex?.ToString(), "CreateTablesIfNotExist");
            }
            return isCreated;
        }

        /// <summary>
        /// To CreateNotificationsTable
        /// </summary>
        /// <returns>success/failure</returns>
        private async Task<bool> CreateNotificationsTable()
        {
            if (!CheckNotificationTableExist())
            {
                // Runs only when the table cannot be queried. A readable table, even an empty one,
                // is left as it is.
                await CheckAndGetAsyncConnection().CreateTableAsync<NotificationSqlData>(CreateFlags.None);   // CreateFlags.None = create table without index
                _logger.Log("Notification table create success", "CreateNotificationsTable");
                return true;
            }
            _logger.Log("Notification table create success Already exists", "CreateNotificationsTable");
            return false;
        }

        /// <summary>
        /// To CreateJobSearchCriteriaTable
        /// </summary>
        /// <returns>success/failure</returns>
        private async Task<bool> CreateJobSearchCriteriaTable()
        {
            if (!CheckSearchCriteriaTableExist())
            {
                // Runs only when the table cannot be queried.
                await CheckAndGetAsyncConnection().CreateTableAsync<JobSearchCriteriaSqlData>(CreateFlags.None);   // CreateFlags.None = create table without index
                _logger.Log("JobSearchCriteria table create success", "CreateJobSearchCriteriaTable");
                return true;
            }
            _logger.Log("JobSearchCriteria table create success Already exists", "CreateJobSearchCriteriaTable");
            return false;
        }

        /// <summary>
        /// To CreateUploadDocumentTable
        /// </summary>
        /// <returns>success/failure</returns>
        private async Task<bool> CreateUploadDocumentTable()
        {
            if (!CheckUploadDocumentTableExist())
            {
                // Runs only when the table cannot be queried.
                await CheckAndGetAsyncConnection().CreateTableAsync<UploadDocumentDataModel>(CreateFlags.None);   // CreateFlags.None = create table without index
                _logger.Log("UploadDocument table create success", "CreateUploadDocumentTable");
                return true;
            }
            _logger.Log("UploadDocument table create success Already exists", "CreateUploadDocumentTable");
            return false;
        }

        /// <summary>
        /// To get old database directory
        /// </summary>
        /// <returns>path</returns>
        private string GetOldDbUrl()
        {
            return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "data.db3");
        }

        /// <summary>
        /// Cached so that both migration steps read through the same connection.
        /// </summary>
        private SQLiteAsyncConnection GetOldDbConnection()
        {
            if (_oldDbConnection != null)
            {
                return _oldDbConnection;
            }
            // The old file is opened without a key or FullMutex. It is treated as a plain SQLite
            // file that is used only for the one-time migration.
            return _oldDbConnection = new SQLiteAsyncConnection(GetOldDbUrl(), SQLiteOpenFlags.ReadWrite | SQLiteOpenFlags.Create | SQLiteOpenFlags.SharedCache, true);
        }

        /// <summary>
        /// Method that moves all data from old database to new one
        /// </summary>
        /// <returns></returns>
        public async Task MigrateOldDataIfAny()
        {
            try
            {
                if (File.Exists(GetOldDbUrl()))
                {
                    await MigrateOldDbCountryDataAsync();
                    await MigrateOldDbBhIdAsync();

                    // Both migration steps catch their own exceptions. So the old file is deleted
                    // even when copying a row failed, and the data that was not copied is lost.
                    File.Delete(GetOldDbUrl());
                }
            }
            catch(Exception ex)
            {
                _logger.LogException(ex);
            }
        }

        /// <summary>
        /// To transfer AppCountries data to token based db if any idexists
        /// </summary>
        /// <returns></returns>
        private async Task MigrateOldDbCountryDataAsync()
        {
            try
            {
                // Only the first row of the old table is moved. Any other rows are dropped when
                // the file is deleted.
                var data = await GetOldDbConnection().Table<AppCountries>().FirstOrDefaultAsync();
                if (data != null)
                {
                    await SaveCountryDataAsync(data);
                }
            }
            catch (Exception ex)
            {
                _logger.LogException(ex);
            }
        }

        /// <summary>
        /// To transfer BhId data to token based db if any idexists
        /// </summary>
        /// <returns></returns>
        private async Task MigrateOldDbBhIdAsync()
        {
            try
            {
                // Only the first old BhId row is copied into the encrypted database.
                var data = await GetOldDbConnection().Table<BhIdSqlData>().FirstOrDefaultAsync();
                if (data != null)
                {
                    await SaveBullhornIdAsync(data);
                }
            }
            catch (Exception ex)
            {
                _logger.LogException(ex);
            }
        }

        #region ForceLogout

        /// <summary>
        /// To save the Force logout config row to database
        /// </summary>
        /// <param name="data">data row</param>
        /// <returns>int</returns>
        Task<int> IDataBaseService.SaveForceLogoutConfigDataAsync(ForceLogoutConfigModel data)
        {
            return CheckAndGetAsyncConnection().InsertAsync(data);
        }

        /// <summary>
        /// To Delete Force Logout Config Table Values
        /// </summary>
        /// <returns>int</returns>
        async Task<int> IDataBaseService.DeleteForceLogoutConfigDataAsync()
        {
            if (CheckForceLogoutConfigTableExist())
            {
                return await CheckAndGetAsyncConnection().DeleteAllAsync<ForceLogoutConfigModel>();
            }
            return 0;
        }

        /// <summary>
        /// To Get the Force Logout Config  Details.
        /// </summary>
        /// <returns>ForceLogoutConfigDetails</returns>
        async Task<ForceLogoutConfigModel> IDataBaseService.GetForceLogoutConfigDataAsync()
        {
            try
            {
                if (CheckForceLogoutConfigTableExist())
                {
                    return await CheckAndGetAsyncConnection().Table<ForceLogoutConfigModel>().FirstOrDefaultAsync();
                }
                return null;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// To check ForceLogoutConfigModel table
        /// </summary>
        /// <returns>bool</returns>
        public bool CheckForceLogoutConfigTableExist()
        {
            try
            {
                if (CheckAndGetConnection().GetTableInfo("ForceLogoutConfigModel").Count == 0)
                {
                    return false;
                }
                return true;
            }
            catch (Exception ex)
            {
                _logger.LogException(ex);
                return false;
            }
        }

        /// <summary>
        /// To Create ForceLogoutConfigModel table
        /// </summary>
        /// <returns>success/failure</returns>
        public async Task<bool> CreateForceLogoutConfigTable()
        {
            if (!CheckForceLogoutConfigTableExist())
            {
                await CheckAndGetAsyncConnection().CreateTableAsync<ForceLogoutConfigModel>();
                _logger.Log("ForceLogoutConfigModel table create success", "CreateForceLogoutConfigTable");
                return true;
            }
            _logger.Log("ForceLogoutConfigModel table  Already exists", "CreateForceLogoutConfigTable");
            return false;
        }
        #endregion

        /// <summary>
        /// Create SiteCoreUserDetails Table Exist
        /// </summary>
        /// <returns>bool</returns>
        public async Task<bool> CreateSiteCoreUserDetailsTable()
        {
            if (!CheckSiteCoreUserDetailsTableExist())
            {
                await CheckAndGetAsyncConnection().CreateTableAsync<SiteCoreUserSqlData>();
                _logger.Log("SiteCoreUserSqlData table create success", "CreateSiteCoreUserDetailsTable");
                return true;
            }
            _logger.Log("SiteCoreUserSqlData table create success Already exists", "CreateSiteCoreUserDetailsTable");
            return false;
        }

        /// <summary>
        /// Get SiteCoreUserDetails Table Exist
        /// </summary>
        /// <returns> bool </returns>
        public bool CheckSiteCoreUserDetailsTableExist()
        {
            try
            {
                if (CheckAndGetAsyncConnection().GetTableInfoAsync("SiteCoreUserSqlData").Result.Count == 0)
                {
                    return false;
                }
                return true;
            }
            catch (Exception ex)
            {
                _logger.Log("CheckConsentsVersionTableExist_Execption" + ex?.ToString(), "CheckSiteCoreUserDetailsTableExist");
                return false;
            }
        }

        /// <summary>
        /// To Get Single Row SiteCoreUser
        /// </summary>
        /// <returns>List<SiteCoreUserSqlData></returns>
        public async Task<List<SiteCoreUserSqlData>> GetSiteCoreUserDetailsAsync()
        {
            try
            {
                if (CheckSiteCoreUserDetailsTableExist())
                {
                    return await CheckAndGetAsyncConnection().Table<SiteCoreUserSqlData>().ToListAsync();
                }
                return null;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// To save the row to SiteCoreUserDetails
        /// </summary>
        /// <param name="data">data row</param>
        /// <returns ></returns>
        public async Task<int> SaveSiteCoreUserDetailsAsync(SiteCoreUserSqlData data)
        {
            return await CheckAndGetAsyncConnection().InsertAsync(data);
        }

        /// <summary>
        /// To  Delete SiteCoreUserDetails
        /// </summary>
        /// <returns></returns>
        public async Task<int> DeleteSiteCoreUserDetailsAsync()
        {
            if (CheckSiteCoreUserDetailsTableExist())
            {
                return await CheckAndGetAsyncConnection().DeleteAllAsync<SiteCoreUserSqlData>();
            }
            return 0;
        }

        /// <summary>
        /// To delete the row
        /// </summary>
        /// <param name="siteCoreUserSqlData">data row</param>
        /// <returns>int</returns>
        public Task<int> DeleteSiteCoreUserDetail(SiteCoreUserSqlData siteCoreUserSqlData)
        {
            return CheckAndGetAsyncConnection().DeleteAsync<SiteCoreUserSqlData>(siteCoreUserSqlData);
        }

        /// <summary>
        /// To Update SiteCoreUser Details
        /// </summary>
        /// <param name="siteCoreUserSqlData">SiteCoreUserSqlData</param>
        /// <returns>int</returns>
        public async Task<int> UpdateSiteCoreUserDetailsAsync(SiteCoreUserSqlData siteCoreUserSqlData)
        {
            if (CheckSiteCoreUserDetailsTableExist())
            {
                // Null or a missing table returns 0, and nothing is written.
                return siteCoreUserSqlData != null ? await CheckAndGetAsyncConnection().UpdateAsync(siteCoreUserSqlData) : 0;
            }
            else { return 0; }
        }

        /// <summary>
        /// Create UserPinDetails Table Exist
        /// </summary>
        /// <returns>bool</returns>
        public async Task<bool> CreateUserPinDetailsTable()
        {
            if (!CheckUserPinDetailsTableExist())
            {
                await CheckAndGetAsyncConnection().CreateTableAsync<UserPinDetails>();
                _logger.Log("UserPinDetails table create success", "CreateUserPinDetailsTable");
                return true;
            }
            _logger.Log("UserPinDetails table create success Already exists", "CreateUserPinDetailsTable");
            return false;
        }

        /// <summary>
        /// Get UserPinDetails Table Exist
        /// </summary>
        /// <returns> bool </returns>
        public bool CheckUserPinDetailsTableExist()
        {
            try
            {
                if (CheckAndGetAsyncConnection().GetTableInfoAsync("UserPinDetails").Result.Count == 0)
                {
                    return false;
                }
                return true;
            }
            catch (Exception ex)
            {
                _logger.Log("UserPinDetails" + ex?.ToString(), "CheckUserPinDetailsTableExist");
                return false;
            }
        }

        /// <summary>
        /// To Get Single Row UserPinDetails
        /// </summary>
        /// <returns>List<UserPinDetails></returns>
        public async Task<List<UserPinDetails>> GetUserPinDetailsAsync()
        {
            try
            {
                if (CheckUserPinDetailsTableExist())
                {
                    return await CheckAndGetAsyncConnection().Table<UserPinDetails>().ToListAsync();
                }
                return null;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// To save the row to UserPinDetails
        /// </summary>
        /// <param name="data">data row</param>
        /// <returns ></returns>
        public async Task<int> SaveUserPinDetailsAsync(UserPinDetails data)
        {
            return await CheckAndGetAsyncConnection().InsertAsync(data);
        }

        /// <summary>
        /// To Delete all UserPinDetails Table Values
        /// </summary>
        /// <returns>int</returns>
        public async Task<int> DeleteAllUserPinDetailsAsync()
        {
            if (CheckUserPinDetailsTableExist())
            {
                return await CheckAndGetAsyncConnection().DeleteAllAsync<UserPinDetails>();
            }
            return 0;
        }

        /// <summary>
        /// To Update User Pin Details
        /// </summary>
        /// <param name="data">UserPinDetails</param>
        /// <returns>int</returns>
        public async Task<int> UpdateUserPinDetailsAsync(UserPinDetails data)
        {
            if (CheckUserPinDetailsTableExist())
            {
                // Null or a missing table returns 0, and nothing is written.
                return data != null ? await CheckAndGetAsyncConnection().UpdateAsync(data) : 0;
            }
            else { return 0; }
        }

        #region background process work
        /// <summary>
        /// Create Background process table if not exist
        /// </summary>
        /// <returns>success/failure</returns>
        public async Task<bool> CreateBackgroundProcessTable()
        {
            if (!CheckBackgroundProcessTableExist())
            {
                await CheckAndGetAsyncConnection().CreateTableAsync<BackgroundProcessDetails>();
                _logger.Log("BackgroundProcessDetails table create success", "CreateBackgroundProcessTable");
                return true;
            }
            _logger.Log("BackgroundProcessDetails table create success Already exists", "CreateBackgroundProcessTable");
            return false;
        }

        /// <summary>
        /// Check Background process table Exist 
        /// </summary>
        /// <returns>bool </returns>
        public bool CheckBackgroundProcessTableExist()
        {
            try
            {
                if (CheckAndGetAsyncConnection().GetTableInfoAsync("BackgroundProcessDetails").Result.Count == 0)
                {
                    return false;
                }
                return true;
            }
            catch (Exception ex)
            {
                _logger.Log("BackgroundProcessDetails" + ex?.ToString(), "CheckBackgroundProcessTableExist");
                return false;
            }
        }

        /// <summary>
        /// Get all Background process items
        /// </summary>
        /// <returns>List of all Background process</returns>
        public async Task<List<BackgroundProcessDetails>> GetBackgroundProcessListAsync()
        {
            try
            {
                if (CheckBackgroundProcessTableExist())
                {
                    return await CheckAndGetAsyncConnection().Table<BackgroundProcessDetails>().ToListAsync();
                }
                return null;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Save the Background process to database
        /// </summary>
        /// <param name="data">Data needs to save</param>
        /// <returns>count</returns>
        public async Task<int> SaveBackgroundProcessAsync(BackgroundProcessDetails data)
        {
            return await CheckAndGetAsyncConnection().InsertAsync(data);
        }

        /// <summary>
        /// Delete all Background process
        /// </summary>
        /// <returns></returns>
        public async Task<int> DeleteAllBackgroundProcessAsync()
        {
            if (CheckBackgroundProcessTableExist())
            {
                return await CheckAndGetAsyncConnection().DeleteAllAsync<BackgroundProcessDetails>();
            }
            return 0;
        }

        /// <summary>
        /// Delete particular data in Background process table
        /// </summary>
        /// <param name="data">Data</param>
        /// <returns>count</returns>
        public async Task<int> DeleteBackgroundProcessAsync(BackgroundProcessDetails data)
        {
            if (CheckBackgroundProcessTableExist())
            {
                // A missing table returns 0. Otherwise the row is deleted by its primary key.
                return await CheckAndGetAsyncConnection().DeleteAsync(data);
            }
            return 0;
        }

        /// <summary>
        /// Update particular data in Background process table
        /// </summary>
        /// <param name="data">Data</param>
        /// <returns>count</returns>
        public async Task<int> UpdateBackgroundProcessAsync(BackgroundProcessDetails data)
        {
            if (CheckBackgroundProcessTableExist())
            {
                // Null or a missing table returns 0, and nothing is written.
                return data != null ? await CheckAndGetAsyncConnection().UpdateAsync(data) : 0;
            }
            else { return 0; }
        }
        #endregion

        /// <summary>
        /// To Create Cache Config Table
        /// </summary>
        /// <returns>bool</returns>
        public async Task<bool> CreateCacheconfigTable()
        {
            if (!CheckCacheconfigTableExist())
            {
                await CheckAndGetAsyncConnection().CreateTableAsync<CacheConfigSqlData>();
                _logger.Log("CacheConfigSqlData table create success", "CreateCacheconfigTable");
                return true;
            }
            _logger.Log("CacheConfigSqlData table Already exists", "CreateCacheconfigTable");
            return false;
        }

        /// <summary>
        /// To check CacheConfigSqlData table
        /// </summary>
        /// <returns>bool</returns>
        public bool CheckCacheconfigTableExist()
        {
            try
            {
                if (CheckAndGetAsyncConnection().GetTableInfoAsync("CacheConfigSqlData").Result.Count == 0)
                {
                    return false;
                }
                return true;
            }
            catch (Exception ex)
            {
                _logger.Log("CheckConsentsVersionTableExist_Execption" + ex?.ToString(), "CheckCacheconfigTableExist");
                return false;
            }
        }

        /// <summary>
        /// To Get Cache Config
        /// </summary>
        /// <returns>List<CacheConfigSqlData></returns>
        public async Task<List<CacheConfigSqlData>> GetCacheconfigDataAsync()
        {
            try
            {
                if (CheckCacheconfigTableExist())
                {
                    return await CheckAndGetAsyncConnection().Table<CacheConfigSqlData>().ToListAsync();
                }
                return null;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// To save the row to Cache Config
        /// </summary>
        /// <param name="data">data row</param>
        /// <returns ></returns>
        public async Task<int> SaveCacheconfigsync(CacheConfigSqlData data)
        {
            return await CheckAndGetAsyncConnection().InsertAsync(data);
        }

        /// <summary>
        /// To Clear Cache Config
        /// </summary>
        /// <returns></returns>
        public async Task<int> ClearCacheconfigAsync()
        {
            if (CheckCacheconfigTableExist())
            {
                return await CheckAndGetAsyncConnection().DeleteAllAsync<CacheConfigSqlData>();
            }
            return 0;
        }

        /// <summary>
        /// Update CacheConfig Data
        /// </summary>
        /// <param name="data">CacheConfigSqlData</param>
        /// <returns>int</returns>
        public async Task<int> UpdateCacheconfigData(CacheConfigSqlData data)
        {
            if (CheckCacheconfigTableExist())
            {
                // Null or a missing table returns 0, and nothing is written.
                return data != null ? await CheckAndGetAsyncConnection().UpdateAsync(data) : 0;
            }
            else { return 0; }
        }
    }
}
