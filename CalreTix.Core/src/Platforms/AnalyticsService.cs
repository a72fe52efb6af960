/*
 * Sends Firebase Analytics events on Android behind an _isStarted flag, which Start sets from
 * configuration and Stop clears. Init must run after Start, because it does nothing while the flag
 * is false. Once started, Init gets the Firebase instance for the current activity, sets the user
 * id from the app instance id and attaches a listener that receives the secure storage service.
 * LogAnalytics and LogException each build a Bundle that always includes user_region and send one
 * event. Exceptions raised while building or sending go to the logger instead of the caller.
 */
using Firebase.Analytics;
using Manpower.Biometric.Platforms.Shared;
using CalreTix.BusinessLogic.Exceptions;
using CalreTix.BusinessLogic.Services.Interfaces;

namespace CalreTix.Core.Platforms;

public class AnalyticsService : IAnalyticsService
{
    private FirebaseAnalytics _firebaseAnalytics;
    private readonly IConfigurationService _configurationService;
    /// <summary>
    /// True only between Start, when configuration enables analytics, and Stop. The logging methods
    /// check it before touching the Firebase instance.
    /// </summary>
    private bool _isStarted;
    public string ModuleName { get; set; }
    public string UserRegion { get; set; }
    public string UserState { get; set; }
    public string UserStatus { get; set; }
    public string LoginUser_type { get; set; }

    private readonly ISecureStorage _secureStorageService;
    readonly BusinessLogic.Services.Interfaces.ILogger _logger;

    public AnalyticsService(IConfigurationService configurationService, ISecureStorage secureStorageService, BusinessLogic.Services.Interfaces.ILogger logger)
    {
        _configurationService = configurationService;
        _secureStorageService = secureStorageService;
        _logger = logger;
    }

    public void Init()
    {
        try
        {
            if (!_isStarted)
            {
                return;
            }

            var activity = Platform.CurrentActivity;
            // The Firebase instance is assigned only here, so logging, SetUserId and
            // LogUserProperties all depend on Init having reached this line.
            _firebaseAnalytics = FirebaseAnalytics.GetInstance(activity);
            var dd = _firebaseAnalytics.GetAppInstanceId();
            _firebaseAnalytics.SetUserId(dd.ToString());
            dd?.AddOnCompleteListener(activity,
                new AppInstanceIdOnCompleteListener(_secureStorageService));
        }
        catch (Exception e)
        {
            _logger.LogException(e);
        }
    }

    public void LogException(string name, CustomHttpRequestException ex)
    {
        if (!_isStarted)
        {
            return;
        }

        try
        {
            var EventParam = new Bundle();
            EventParam.PutString("user_region", !String.IsNullOrEmpty(UserRegion) ? UserRegion : "na");
            Bundle[] bundles = new Bundle[1];
            // Nothing is sent unless both a non-empty name and an exception are given.
            if (!string.IsNullOrEmpty(name) && ex != null)
            {
                var exceptionBundle = new Bundle();
                // The single entry is keyed by the exception type and holds "TypeCode:Message". It
                // is copied into a bundle carrying index 1 and stored as a one-element array under
                // that same type key.
                exceptionBundle.PutString(ex.Type, ex.TypeCode + ":" + ex.Message);
                var bundle = new Bundle(exceptionBundle);
                bundle.PutLong("index", 1);
                bundles[0] = bundle;

                EventParam.PutParcelableArray(ex.Type, bundles);
                _firebaseAnalytics.LogEvent(name, EventParam);
            }
        }
        catch (Exception e)
        {
            _logger.LogException(e);
        }
    }

    public void LogAnalytics(string name, Dictionary<string, object> value)
    {
        if (!_isStarted)
        {
            return;
        }

        try
        {
            var EventParam = new Bundle();
            EventParam.PutString("user_region", !String.IsNullOrEmpty(UserRegion) ? UserRegion : "na");
            if (ModuleName != null)
            {
                EventParam.PutString("module_name", ModuleName);
            }

            // A missing status falls back to "not logged in" and a missing user type falls back to
            // "Prospect". Status falls back only on null, but user type also falls back on an
            // empty string.
            if (UserStatus != null)
            {
                EventParam.PutString("user_status", UserStatus);
            }
            else
            {
                EventParam.PutString("user_status", "not logged in");
            }

            if (!string.IsNullOrEmpty(LoginUser_type))
            {
                EventParam.PutString("user_type", LoginUser_type);
            }
            else
            {
                EventParam.PutString("user_type", "Prospect");
            }

            if (value != null)
            {
                foreach (var item in value)
                {
                    // A list of dictionaries becomes an array of bundles, one per dictionary. For
                    // example, "items" holding [{price: 9.5, sku: "A"}, {price: 2.0, sku: "B"}]
                    // yields two bundles, each with price as a double, sku as a string and an
                    // index of 0 or 1.
                    if (item.Value is List<Dictionary<string, object>>)
                    {
                        var data = item.Value as List<Dictionary<string, object>>;
                        Bundle[] bundles = new Bundle[data.Count];
                        for (int i = 0; i < data.Count; i++)
                        {
                            var dataItem = data[i];

                            Bundle itemBundle = new Bundle();
                            foreach (var eachItem in dataItem)
                            {
                                if (eachItem.Value is double)
                                {
                                    itemBundle.PutDouble(eachItem.Key, (double)eachItem.Value);
                                }
                                else
                                {
                                    // Values that are not doubles are stored through ToString, so
                                    // an int 3 arrives as the string "3". A null value throws,
                                    // which drops the whole event and sends the exception to the
                                    // logger.
                                    itemBundle.PutString(eachItem.Key, eachItem.Value.ToString());
                                }
                            }

                            var bundle = new Bundle(itemBundle);
                            bundle.PutLong("index", i);
                            bundles[i] = bundle;
                        }

                        EventParam.PutParcelableArray(item.Key, bundles);
                    }
                    else if (item.Value is double)
                    {
                        EventParam.PutDouble(item.Key, (double)item.Value);
                    }
                    else
                    {
                        EventParam.PutString(item.Key, item.Value.ToString());
                    }
                }
            }

            _firebaseAnalytics.LogEvent(name, EventParam);
        }
        catch (Exception e)
        {
            _logger.LogException(e);
        }
    }

    public void Start()
    {
        // Start copies AnalyticsEnable from configuration, and Stop always disables logging.
        _isStarted = _configurationService.Configuration.AnalyticsEnable;
    }

    public void Stop()
    {
        _isStarted = false;
    }

    public void SetUserId(string userId)
    {
        // Unlike the logging methods, this method and LogUserProperties do not check _isStarted.
        _firebaseAnalytics.SetUserId(userId);
    }

    public void LogUserProperties(string userType)
    {
        _firebaseAnalytics.SetUserProperty("user_type", userType);
    }
}
