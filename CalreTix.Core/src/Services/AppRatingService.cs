using System.Globalization;
using CalreTix.BusinessLogic.Models.Configuration;
using CalreTix.BusinessLogic.Services.Interfaces;
using CalreTix.Core.Services.Interfaces;
using Plugin.StoreReview;

namespace CalreTix.Core.Services
{
    public class AppRatingService : IAppRatingService
    {
        private readonly ISqLiteService _sqLiteService;
        private readonly ISecureStorage _secureStorageService;
        private readonly IConfigurationService _configurationService;
        private readonly IAlertService _alertService;
        private readonly ILogger _logger;

        public AppRatingService(ISqLiteService sqLiteService, IConfigurationService configurationService, IAlertService alertService, ISecureStorage secureStorage, ILogger logger)
        {
            _sqLiteService = sqLiteService;
            _secureStorageService = secureStorage;
            _configurationService = configurationService;
            _alertService = alertService;
            _logger = logger;
        }

        /// <summary>
        /// Add the event, first count starts from here.
        /// </summary>
        public async Task AddEvent(string eventName)
        {
            _logger.Log("Enter", nameof(AddEvent));
            await _sqLiteService.SaveEventToSqlLiteDb(eventName);
            _logger.Log("Exit", nameof(AddEvent));
        }

        /// <summary>
        /// Get The Event details from SQLLite DB which we have added.
        /// </summary>
        public EventSqlData GetEvent(string eventName)
        {
            _logger.Log("Enter", nameof(GetEvent));
            var eventFromSql = _sqLiteService.GetEventFromSqlLiteDb(eventName);
            _logger.Log("Exit", nameof(GetEvent));
            return eventFromSql;
        }

        /// <summary>
        /// Check the User Type which was define in API.
        /// </summary>
        public Dictionary<int, int> RatingExist(AppConfigModel appConfigModel, string eventName, string userType)
        {
            var eventCollection = new Dictionary<int, int>();
            var appRatingObj = appConfigModel.AppRating;
            // A cool-off of zero or less disables rating entirely, even on first use.
            if (appRatingObj != null && appRatingObj.Cop > 0)
            {
                if (appRatingObj.Events?.Count > 0)
                {
                    var eventObj = appRatingObj.Events.Find(x => x.EventName == eventName);
                    if (eventObj != null)
                    {
                        // UserType is a comma-separated list matched case-insensitively; entries
                        // are not trimmed, so "a, b" will not match "b".
                        var eventType = eventObj.UserType.ToLower().Split(",");
                        if (eventType.Contains(userType.ToLower()))
                        {
                            // Single-entry map of cool-off days to required hit count; an empty
                            // map means this event does not qualify for this user type.
                            eventCollection.Add(appRatingObj.Cop, eventObj.SuccessHit);
                        }
                    }
                }
            }
            return eventCollection;
        }

        /// <summary>
        /// If As Per API, BuildType = Prod then Rating will appear else service will not execute.
        /// This method will reset the SQLLiteDB for Hit of Event.
        /// </summary>
        public async Task ShowAndResetEventAsync(EventSqlData eventSqlData)
        {
            // Comparison is case-insensitive; any other build type gets the test alert instead of
            // the store prompt.
            if (_configurationService.Configuration.BuildType.ToUpper() == "PROD")
            {
                var result = await CrossStoreReview.Current.RequestReview(false);
                _logger.Log(result.ToString(), nameof(ShowAndResetEventAsync));
            }
            else
            {
                await _alertService.ShowAlert("App Rating", "Here app rating popup should come. As you are not in production version you are seeing this alert. Thanks....");
            }
            // Counts are cleared and the timestamp stored after every prompt, so the next prompt
            // needs a full cool-off plus a fresh run of hits.
            await _sqLiteService.DeleteEventAsync(null);
            // Stored in the fixed invariant format that ShowAppRating parses back; a value that does
            // not parse counts as a finished cool-off.
            await _secureStorageService.SetAsync("CoolOfPeriod", DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss", CultureInfo.InvariantCulture));
            await _secureStorageService.SetAsync("RatingShown", true.ToString());
        }

        /// <summary>
        /// Main method for calling in all classes depend in on count after cool period.
        /// First checking the count get from API.
        /// IF its Prod then the rating will appear.
        /// Otherwise, if testing version, only alert will popup.
        /// </summary>
        public async Task ShowAppRating(AppConfigModel appConfigModel, string eventName, string userType)
        {
            try
            {
                var appRatingObj = RatingExist(appConfigModel, eventName, userType);
                if (appRatingObj.Count > 0)
                {
                    var coolOfPeriodFromApi = appRatingObj.Keys.ElementAt(0);
                    var successHitFromApi = appRatingObj.Values.ElementAt(0);

                    var ratingShown = await _secureStorageService.GetAsync("RatingShown");
                    // No "RatingShown" flag means the prompt has never appeared, so counting
                    // starts without any cool-off wait.
                    if (ratingShown == null)
                    {
                        await AddEvent(eventName);
                        var eventSqlData = GetEvent(eventName);
                        // A null event record makes the comparison false, so no prompt is shown.
                        if (eventSqlData?.SuccessHit >= successHitFromApi)
                        {
                            await ShowAndResetEventAsync(eventSqlData);
                        }
                    }
                    else
                    {
                        DateTime.TryParseExact(await _secureStorageService.GetAsync("CoolOfPeriod"), "yyyy-MM-ddTHH:mm:ss", CultureInfo.InvariantCulture, DateTimeStyles.None, out var coolOfPeriodFrmApp);
                        // Cool-off is measured in whole days since the last prompt, e.g. Cop 30
                        // means no counting resumes until 30 days have passed; events before then
                        // are not recorded at all.
                        if ((DateTime.Now - coolOfPeriodFrmApp).TotalDays >= coolOfPeriodFromApi)
                        {
                            await AddEvent(eventName);
                            var eventSqlData = GetEvent(eventName);
                            if (eventSqlData?.SuccessHit >= successHitFromApi)
                            {
                                await ShowAndResetEventAsync(eventSqlData);
                            }
                        }
                    }
                }
            }
            catch
            {
            }
        }
    }
}
