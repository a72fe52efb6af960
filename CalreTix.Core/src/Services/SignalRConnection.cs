/*
 * Manages one SignalR hub connection used for background expense processing and starts fetches of
 * unprocessed events for pending items. HandleUnProcessedSignalREvents runs on a worker task. For
 * NL users with the feature enabled, it purges expired and mocked rows from the SQLite
 * background-process table. If any pending rows remain, it connects, stores them in PendingDetails
 * and requests unprocessed events for the first pending token; if none remain, it disconnects.
 * ConnectSignalR and DisconnectSignalR also record the connection state in secure storage under
 * "IsSignalRConnected", and set that key before they act. Each "broadcast" message from the hub is
 * passed as-is to OnMessageReceived subscribers.
 */
using System.Net;
using System.Text;
using static CalreTix.BusinessLogic.Constants;
using CalreTix.BusinessLogic.Exceptions;
using CalreTix.BusinessLogic.Helpers;
using CalreTix.BusinessLogic.Models.Configuration;
using CalreTix.BusinessLogic.Models.Expenses;
using CalreTix.BusinessLogic.Models.Profile;
using CalreTix.BusinessLogic.Services;
using CalreTix.BusinessLogic.Services.Interfaces;
using CalreTix.Core.Models;
using CalreTix.Core.Services.Interfaces;
using Microsoft.AspNetCore.SignalR.Client;
using Microsoft.Maui.Storage;
using Newtonsoft.Json;
using System.IO;
using ILogger = CalreTix.BusinessLogic.Services.Interfaces.ILogger;

namespace CalreTix.Core.Services
{
    /// <summary>
    /// SignalR connection service
    /// </summary>
    public class SignalRConnection : BaseApiService, ISignalRConnection
    {
        /// <summary>
        /// Invoked from the hub's "broadcast" handler with the received payload as an object.
        /// </summary>
        public event Action<object>? OnMessageReceived;
        /// <summary>
        /// Null while no connection exists; ConnectAsync builds one only when null, and failures
        /// and disconnects set it back to null.
        /// </summary>
        private HubConnection? _connection;
        private readonly string? _hubUrl;
        readonly IGetUserDetailSql _getUserDetailSql;
        private readonly IConfigurationService? _configurationService;
        private readonly ISecureStorage? _secureStorageService;
        private readonly ISqLiteService _sqLiteService;
        private readonly ICacheService _cacheService;
        private readonly IAppConfigService _appConfigService;
        private readonly IAnalyticsService _analytics;
        private readonly ILogger _logger;
        private readonly IExpensesService _expensesService;
        /// <summary>
        /// Holds the pending BackgroundProcessDetails rows as objects; it is replaced each time
        /// HandleUnProcessedSignalREvents finds pending rows.
        /// </summary>
        private List<object>? _pendingDetails;
        public List<object>? PendingDetails
        {
            get { return _pendingDetails; }
            set { _pendingDetails = value; }
        }

        /// <summary>
        /// new instance of SignalRService
        /// </summary>
        public SignalRConnection(IRestApiClient restApiClient, IConfigurationService configurationService,
            IGetUserDetailSql getUserDetailSql, ISecureStorage secureStorageService, ISqLiteService sqLiteService,
            ICacheService cacheService, IAppConfigService appConfigService, IAnalyticsService analytics,
            ILogger logger, IExpensesService expensesService) : base(restApiClient, configurationService)
        {
            _configurationService = configurationService;
            _secureStorageService = secureStorageService;
            _sqLiteService = sqLiteService;
            _cacheService = cacheService;
            _appConfigService = appConfigService;
            _hubUrl = _configurationService?.Configuration?.SignalRHubUrl;
            _getUserDetailSql = getUserDetailSql;
            _analytics = analytics;
            _logger = logger;
            _expensesService = expensesService;
        }

        /// <summary>
        /// Get user info
        /// </summary>
        private async Task<UserInfo?> GetUserInfo(string correlationid)
        {
            // Values that are missing or empty in the database leave the matching UserInfo
            // properties at their defaults.
            var userInfoHeader = new UserInfo();
            var countrycode = await _getUserDetailSql.GetCountryCodeAsync();
            if (!string.IsNullOrEmpty(countrycode))
            {
                userInfoHeader.CountryCode = countrycode;
            }
            var bullhornId = await _getUserDetailSql.GetBullhornId();
            if (!string.IsNullOrEmpty(bullhornId))
            {
                // The ID is encoded with the configured Salt and the correlation id; ConnectAsync
                // passes the device id as that correlation id.
                bullhornId = new DecodeEncode(_configurationService?.Configuration?.Salt).Encode(bullhornId, correlationid);
                userInfoHeader.BhId = bullhornId;
            }
            return userInfoHeader;
        }

        /// <summary>
        /// Connect to signalR hub
        /// </summary>
        public async Task ConnectAsync()
        {
            try
            {
                // Calls are no-ops while a connection object exists.
                if (_connection == null)
                {
                    var userInfo = await GetUserInfoEncoded(CalreTix.BusinessLogic.Services.RestApiClient.DeviceId);
                    var userId = userInfo;
                    var baseUrl = await RestApiClient.GetBaseUrlData() ?? string.Empty;
                    // The hub address is the base URL from RestApiClient joined with the
                    // SignalRConnect path.
                    var _hubUrl = Path.Combine(baseUrl, ApiConstants.SignalRConnect);

                    _connection = new HubConnectionBuilder()
                        .WithUrl(_hubUrl, options =>
                        {
                            // The base64 user-info string goes in the BhId header on every request
                            // the client makes to the hub.
                            options.Headers["BhId"] = userId;
                        })
                        .Build();

                    // The handler is registered before StartAsync, so it is in place for the first
                    // message.
                    _connection.On<object>("broadcast", (message) =>
                    {
                        OnMessageReceived?.Invoke(message);
                    });

                    await _connection.StartAsync();
                }
            }
            catch
            {
                // Clearing the field lets a later call build a new connection; every failure
                // reaches callers as a ServiceUnavailable CustomHttpRequestException.
                _connection = null;
                throw new CustomHttpRequestException(HttpStatusCode.ServiceUnavailable);
            }
        }

        /// <summary>
        /// Base64 encode to the userInfo
        /// </summary>
        private string Base64Encodeuserinfo(string text)
        {
            return Convert.ToBase64String(Encoding.UTF8.GetBytes(text));
        }

        /// <summary>
        /// Encoding the UserInfo
        /// </summary>
        private async Task<string> GetUserInfoEncoded(string correlationid)
        {
            // UserInfo is serialized to JSON, turned into UTF-8 bytes and then base64 encoded.
            var userinfojson = JsonConvert.SerializeObject(await GetUserInfo(correlationid));
            return Base64Encodeuserinfo(userinfojson);
        }

        /// <summary>
        /// Disconnect SignalR connection
        /// </summary>
        public async Task DisconnectAsync()
        {
            try
            {
                if (_connection != null)
                {
                    // The connection is stopped, then disposed; any exception is swallowed and the
                    // field is still cleared.
                    await _connection.StopAsync();
                    await _connection.DisposeAsync();
                    _connection = null;
                }
            }
            catch
            {
                _connection = null;
            }
        }

        /// <summary>
        /// FetchUnprocessedEvents API call method
        /// </summary>
        /// <param name="AckID"></param>
        /// <returns>JSON values</returns>
        public async Task<string?> FetchUnprocessedEvents(string AckID)
        {
            // The ack id is sent as the AckId query parameter of a GET request, and the response
            // body is returned as a string.
            var FetchUnprocessedEventsPath = ApiConstants.GetUnProcessedEvents + "?AckId=" + AckID;
            return await RestApiClient.GetResponseAsync(FetchUnprocessedEventsPath, HttpMethod.Get, null, String.Empty);
        }

        /// <summary>
        /// Handling of signalR events.
        /// </summary>
        public void HandleUnProcessedSignalREvents()
        {
            // The work is fire-and-forget: the method returns at once, and exceptions are logged,
            // not passed to the caller.
            Task.Run(async () =>
            {
                try
                {
                    // "IsAppStarted" must hold bool text; if it is missing or holds other text,
                    // bool.Parse throws and the catch below logs the error.
                    var appStarted = bool.Parse(await _secureStorageService?.GetAsync("IsAppStarted"));

                    // Nothing runs when the backgroundProcessing module or its
                    // FetchUnprocessedEvent feature is blocked in the app config.
                    if (appStarted && !_appConfigService.IsModuleBlocked(_appConfigService.AppConfigModel, "backgroundProcessing")
                        && !_appConfigService.IsFeatureBlocked(_appConfigService.AppConfigModel, "backgroundProcessing", "FetchUnprocessedEvent"))
                    {
                        // Only the country code "NL" continues; all other codes end the task with
                        // no action.
                        var isNL = (await _sqLiteService.GetCountryDataFromDb())?.CountryCode == "NL";
                        if (isNL)
                        {
                            #region Pending detail clearing
                            // Getting background data from db
                            var dbData = await _sqLiteService.GetBackgroundProcessDetailsList();
                            await ClearBackgroundProcessCache(dbData);
                            await ClearMockedItems(dbData);
                            #endregion

                            #region Background processing events
                            // Validating db data and pending items
                            if (dbData != null && dbData.Exists(x => x.Status == "Pending"))
                            {
                                // Copies the pending rows; the check above guarantees at least
                                // one.
                                var pendingItem = dbData.Where<BackgroundProcessDetails>(x => x.Status == "Pending").ToList<BackgroundProcessDetails>();
                                if (pendingItem != null && pendingItem.Count > 0)
                                {
                                    await ConnectSignalR();
                                    var backgroundDetails = new List<object>();
                                    for (int i = 0; i < pendingItem.Count; i++)
                                    {
                                        backgroundDetails.Add(pendingItem[i]);
                                    }
                                    PendingDetails = backgroundDetails;
                                    // Only the first pending row's TokenId is sent to the server.
                                    await FetchUnprocessedEvents(pendingItem[0].TokenId);
                                }
                                // Returns whenever a pending row exists, so the disconnect below
                                // runs only when none are pending.
                                return;
                            }
                            #endregion

                            #region Disconnect SignalR
                            if (bool.Parse(await _secureStorageService?.GetAsync("IsSignalRConnected")))
                            {
                                await DisconnectSignalR();
                            }
                            #endregion
                        }
                    }
                }
                catch (Exception ex)
                {
                    _logger.Log(ex);
                }
            });
        }

        /// <summary>
        /// On a worker task, submits the declaration, then deletes the row and saves it again with
        /// the returned token and IsMockedItem false. If submission throws, the row stays mocked
        /// and is logged; ClearMockedItems later deletes it.
        /// </summary>
        public void ProcessExpenseBackgroundProcess(DeclarationUploadModel declarationUploadModel, BackgroundProcessDetails backgroundProcessDetails)
        {
            Task.Run(async () =>
            {
                string ackToken = string.Empty;
                try
                {
                    ackToken = await _expensesService.ProcessExpenseSubmitAndSave(declarationUploadModel);
                    await _sqLiteService.DeleteBackgroundProcessDetail(backgroundProcessDetails);

                    //Assigning actual TokenId
                    backgroundProcessDetails.TokenId = ackToken;
                    backgroundProcessDetails.IsMockedItem = false;
                    await _sqLiteService.SaveBackgroundProcessDetailsAsync(backgroundProcessDetails);
                }
                catch (Exception ex)
                {
                    _logger.Log(ex);
                }
                return;
            });
        }

        /// <summary>
        /// Connecting signalr in background process
        /// </summary>
        private async Task<bool> ConnectSignalR()
        {
            // A missing "IsSignalRConnected" key is read as "False".
            var isConnected = bool.Parse(await _secureStorageService?.GetAsync("IsSignalRConnected") ?? bool.FalseString);

            var signalRBlocked = _appConfigService.IsModuleBlocked(_appConfigService.AppConfigModel, "backgroundProcessing");

            try
            {
                if (!isConnected && !signalRBlocked)
                {
                    try
                    {
                        // The flag is set to true before connecting and set back to false on
                        // failure, after which the method waits 500 ms.
                        await _secureStorageService?.SetAsync("IsSignalRConnected", true.ToString());
                        await ConnectAsync();

                        _analytics.LogAnalytics("signalr_connected");
                    }
                    catch (Exception ex)
                    {
                        await _secureStorageService?.SetAsync("IsSignalRConnected", false.ToString());
                        _logger.Log(ex);
                        await Task.Delay(500);
                    }
                    // A 100 ms pause after every attempt, successful or not.
                    await Task.Delay(100);

                    // Secure return value
                    isConnected = bool.Parse(await _secureStorageService?.GetAsync("IsSignalRConnected"));
                }
                // If already connected or blocked, the stored value is returned without trying to
                // connect.
                return isConnected;
            }
            catch (Exception ex)
            {
                _logger.Log(ex);
                return false;
            }
        }

        /// <summary>
        /// Disconnect signalr service
        /// </summary>
        private async Task DisconnectSignalR()
        {
            try
            {
                if (bool.Parse(await _secureStorageService?.GetAsync("IsSignalRConnected")))
                {
                    // The flag is cleared before the hub is stopped, so it reads false even if
                    // DisconnectAsync fails.
                    await _secureStorageService?.SetAsync("IsSignalRConnected", false.ToString());
                    await DisconnectAsync();

                    _analytics.LogAnalytics("signalr_disconnected");
                }
            }
            catch (Exception ex)
            {
                _logger.Log(ex);
            }

        }

        /// <summary>
        /// Clear old cached data
        /// </summary>
        private async Task ClearBackgroundProcessCache(List<BackgroundProcessDetails> dbData)
        {
            try
            {
                if (dbData != null)
                {
                    var countryCode = (await _sqLiteService.GetCountryDataFromDb())?.CountryCode;

                    // Retention rules are looked up per country under "Retain"; only a day-based
                    // period ("D") leads to deletion.
                    var cacheDetails = await _cacheService.GetBackgroundProcessCacheDetails("Retain", countryCode);
                    if (cacheDetails?.periodType == "D")
                    {
                        foreach (var item in dbData)
                        {
                            // Parsed with current-culture rules; for example, a row stamped 10
                            // days ago with a period of 7 expires 3 days ago, so it is deleted.
                            var lastCheckedDate = DateTime.Parse(item.TimeStamp);
                            var cacheExpiredDate = lastCheckedDate.AddDays(Convert.ToDouble(cacheDetails?.period));
                            if (cacheExpiredDate < DateTime.Now)
                            {
                                await _sqLiteService.DeleteBackgroundProcessDetail(item);
                            }
                        }
                    }
                }
                return;
            }
            catch (Exception ex)
            {
                _logger.Log(ex);
            }
        }

        private async Task ClearMockedItems(List<BackgroundProcessDetails> dbData)
        {
            try
            {
                if (dbData != null && dbData.Count > 0)
                {
                    foreach (var item in dbData)
                    {
                        // Deletes rows still marked mocked, which are rows that
                        // ProcessExpenseBackgroundProcess has not saved again with a real token.
                        if (item.IsMockedItem)
                        {
                            await _sqLiteService.DeleteBackgroundProcessDetail(item);
                        }
                    }
                }
                return;
            }
            catch (Exception ex)
            {
                _logger.Log(ex);
            }
        }
    }
}
