/*
 * Shows the signed-in user's push notifications as a list split into a "today" section and an
 * "older" section. UpdateNotificationList fetches the server list, saves rows not yet stored into
 * SQLite through DataBaseUpdateFromServer, reads all stored rows back and keeps only those for the
 * current email. It then adds relative or dated time text and groups the rows into
 * NotificationDataList. Commands open linked notifications, delete one or all rows and reload,
 * close the page returning the loaded rows, or open the OS notification settings. When the app
 * returns to the foreground, ToggleNotification matches the hub registration to the device
 * permission and clears the `excuting` flag that the settings command set.
 */
using AsyncAwaitBestPractices;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Messaging;
using CalreTix.BusinessLogic.Models.AzureB2C;
using CalreTix.BusinessLogic.Models.Configuration;
using CalreTix.BusinessLogic.Models.Notifications;
using CalreTix.BusinessLogic.Services.Interfaces;
using CalreTix.Core.Models;
using CalreTix.Core.Models.Parameters;
using CalreTix.Core.Services.Interfaces;
using CalreTix.Core.ViewModels.Base;
using CalreTix.Core.ViewModels.Profile;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Windows.Input;

namespace CalreTix.Core.ViewModels.Notifications
{
    public partial class NotificationPageViewModel : BaseViewModel<bool, NotificationParamModel>
    {
        #region DataMembers
        private readonly INavigationService _navigationService;
        private readonly ISqLiteService _sqlLiteService;
        private readonly IDataBaseService _dataBaseService;
        private readonly IAzurePushService _azurePushService;
        private readonly IAppLinkService _appLinkService;
        private readonly IColors _colors;
        private bool _logNotificationEnabled;
        [ObservableProperty]
        private bool notificationEnabled;
        private bool _isNotificationNotEnable;
        private bool _isDataLoaded;
        private Command _goToSettingsCommand;
        /// <summary>
        /// Rows for the current user from the last load; it is cleared at the start of every reload
        /// and handed back to the caller by CloseCommand. It stays null until a database read first
        /// returns rows.
        /// </summary>
        private List<NotificationSqlData> _notifications;
        /// <summary>
        /// Set by GoToSettingsCommand to ignore repeat taps; only ToggleNotification clears it,
        /// after the app comes back to the foreground.
        /// </summary>
        private bool excuting;
        #endregion

        #region Properties
        /// <summary>
        /// Holds at most two groups: today first, then older.
        /// </summary>
        private ObservableCollection<NotificationDataModel> _notificationDataList = new();
        private NotificationDataModel _notificationGroupedData = new();

        #region Public Properties
        public bool IsNotificationNotEnable
        {
            get => _isNotificationNotEnable;
            set
            {
                _ = SetProperty(ref _isNotificationNotEnable, value);
                _ = RaisePropertyChanged(nameof(IsNotificationNotEnable));
            }
        }

        public bool IsDataLoaded
        {
            get => _isDataLoaded;
            set
            {
                _ = SetProperty(ref _isDataLoaded, value);
                _ = RaisePropertyChanged(nameof(IsDataLoaded));
            }
        }

        /// <summary>
        /// True when the current user has no stored notifications; DeleteAllClickCommand also sets
        /// it directly before reloading.
        /// </summary>
        public bool IsEptyViewVisible { get => _isEptyViewVisible; private set => SetProperty(ref _isEptyViewVisible, value); }

        public ObservableCollection<NotificationDataModel> NotificationDataList { get => _notificationDataList; private set => SetProperty(ref _notificationDataList, value); }

        public NotificationDataModel NotificationGroupedData { get => _notificationGroupedData; private set => SetProperty(ref _notificationGroupedData, value); }

        private bool _isEptyViewVisible;
        #endregion

        #endregion

        #region Constructor
        public NotificationPageViewModel(IColors colors, IServiceProvider serviceProvider, ISqLiteService sqlLiteService, IDataBaseService dataBaseService, INavigationService navigationService, IAzurePushService azurePushService, IAppLinkService appLinkService)
            : base(colors, serviceProvider)
        {
            _navigationService = navigationService;
            _sqlLiteService = sqlLiteService;
            _dataBaseService = dataBaseService;
            _azurePushService = azurePushService;
            _appLinkService = appLinkService;
            Header = LocalizationService.GetLocalizedString("NotificationHeader");
            IsDeleteIconVisible = true;
        }
        #endregion

        #region Initialization Method

        /// <summary>
        /// Runs on navigation back to this page. It reloads the list in the background only when
        /// returning from one of the three named view models, and SafeFireAndForget routes any
        /// exception to the logger. A ReturnValue key sets IsAvoidReload instead of passing the
        /// query to the base class. The hub-disabled flag is refreshed even for a null or empty
        /// query.
        /// </summary>
        public override void ApplyQueryAttributes(IDictionary<string, object> query)
        {
            if (query != null && query.Count > 0)
            {
                if (query.ContainsKey("ReturnFrom"))
                {
                    var returnFrom = query["ReturnFrom"];
                    if (returnFrom != null && ((string)returnFrom == "SearchJobDetailViewModel" || (string)returnFrom == "SavedJobViewModel" || (string)returnFrom == "ProfileViewModel"))
                    {
                        UpdateNotificationList().SafeFireAndForget(ex => Logger.LogException(ex));
                    }
                }
                if (query.ContainsKey("ReturnValue"))
                {
                    IsAvoidReload = true;
                }
                else
                {
                    base.ApplyQueryAttributes(query);
                }
            }

            IsNotificationNotEnable = !NotificationService.IsNotificationHubEnabled();
        }

        /// <summary>
        /// Loads the list only on the first call, while IsDataLoaded is false. Later calls only
        /// refresh the hub flag and log the view. UpdateNotificationList handles its own
        /// exceptions, so this catch covers the hub check and analytics.
        /// </summary>
        public override async void Prepare(bool value)
        {
            base.Prepare();
            ModuleName = "Notification";
            IsBusy = true;
            try
            {
                IsNotificationNotEnable = !NotificationService.IsNotificationHubEnabled();
                await RaisePropertyChanged(nameof(IsNotificationNotEnable));
                if (!IsDataLoaded)
                    await UpdateNotificationList();

                Analytics.LogAnalytics("notifications_list_view");
            }
            catch (Exception ex)
            {
                ShowErrorView(ex);
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// The displayed list and cached rows are cleared first, so the page shows nothing while
        /// the server call runs. Exceptions go to HandleTokenRequiredException. Because the catch
        /// swallows them, IsBusy and IsDataLoaded are still reset afterwards.
        /// </summary>
        public async Task UpdateNotificationList()
        {
            IsBusy = true;
            NotificationDataList?.Clear();
            _notifications?.Clear();
            try
            {
                var userContext = await AuthenticationService.GetUserContextAsync();

                // When no registration id has been stored, an empty string is sent to the server.
                string registrationId = Preferences.Get("RegistrationId", string.Empty);

                NotificationMessageList notificationList = await _azurePushService.Notificaitons(userContext.Email, registrationId);
                // Emails are stored lowercased here and filtered lowercased below; both sides must
                // stay lowercased or rows stop matching.
                await DataBaseUpdateFromServer(notificationList, userContext.Email.ToLower());
                var result = await _sqlLiteService.GetNotificationDataFromDb();
                if (result is { Count: > 0 })
                {
                    _notifications = result.Where(a => a.EmailId == userContext.Email.ToLower()).ToList();
                }
                if (_notifications is not { Count: > 0 })
                {
                    IsEptyViewVisible = true;
                }
                else
                {
                    IsEptyViewVisible = false;
                }

                // Reached only when no read has ever returned rows, so the grouping is skipped and
                // the list stays empty. After an earlier load, an empty result leaves the cleared,
                // non-null list and falls through with two empty groups.
                if (_notifications is null)
                {
                    IsBusy = false;
                    IsDataLoaded = true;
                    return;
                }

                NotificationDataModel today = new();
                NotificationDataModel old = new();
                foreach (NotificationSqlData notification in _notifications)
                {
                    // Adds ", " to the title when both title and body have visible text, e.g. "New
                    // job" with body "Apply now" becomes "New job, ". The Contains check keeps an
                    // already suffixed title from getting a second one, and it also skips any
                    // title that already contains ", ".
                    if (!string.IsNullOrEmpty(notification.Title) &&
                        !string.IsNullOrWhiteSpace(notification.Title) &&
                        !notification.Title.Contains(", ", StringComparison.OrdinalIgnoreCase) &&
                         !string.IsNullOrEmpty(notification.Body) &&
                        !string.IsNullOrWhiteSpace(notification.Body))
                    {
                        notification.Title += ", ";
                    }
                    // The format must match what DataBaseUpdateFromServer writes. A row whose time
                    // does not parse is left out of both groups and is not shown.
                    if (DateTime.TryParseExact(notification.NotificationDateTime, "yyyy-MM-ddTHH:mm:ss.fff", CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime notificationDateTime))
                    {
                        // Only rows with an ActionId count as links; LinkNavigateCommand ignores
                        // taps on the others.
                        notification.IsLink = notification.ActionId != null;
                        // DayOfYear with Day, Month and Year matches only messages from today's
                        // date.
                        if (notificationDateTime.Year == DateTime.Now.Year && notificationDateTime.DayOfYear == DateTime.Now.DayOfYear &&
                        notificationDateTime.Day == DateTime.Now.Day && notificationDateTime.Month == DateTime.Now.Month)//Today's
                        {
                            // Relative text for today's rows: 10 minutes or less gives JustNow, 11
                            // to 59 gives rounded minutes, and 60 or more gives rounded hours.
                            // Math.Round rounds halves to even, so 90 minutes (1.5 h) shows 2 and
                            // 150 minutes (2.5 h) also shows 2. A time later than now gives
                            // negative minutes and shows JustNow.
                            var totalMinutes = (DateTime.Now - notificationDateTime).TotalMinutes;
                            if (totalMinutes >= 60)
                            {
                                var totalHours = (DateTime.Now - notificationDateTime).TotalHours;
                                notification.DisplayDateTimeText = string.Format(LocalizationService.GetLocalizedString("HoursAgo"), Math.Round(totalHours));
                            }
                            else if (totalMinutes <= 10)
                            {
                                notification.DisplayDateTimeText = LocalizationService.GetLocalizedString("JustNow");
                            }
                            else
                            {
                                notification.DisplayDateTimeText = string.Format(LocalizationService.GetLocalizedString("MinutesAgo"), Math.Round(totalMinutes));
                            }
                            today.Add(notification);
                        }
                        else
                        {
                            // Older rows show the full month name in the current culture, a
                            // two-digit day, a comma and the year, with no space after the comma.
                            notification.DisplayDateTimeText = notificationDateTime.ToString("MMMM dd,yyyy");
                            old.Add(notification);
                        }
                    }
                }
                // The older header is hidden when no today group exists, so a list with only older
                // rows appears without a section header. Its header text is still set.
                if (today.Count > 0)
                {
                    today.IsHeaderVisible = true;
                    today.Header = LocalizationService.GetLocalizedString("Today");
                    NotificationDataList.Add(today);
                }
                if (old.Count > 0)
                {
                    if (today.Count == 0)
                    {
                        old.IsHeaderVisible = false;

                    }
                    else
                    {
                        old.IsHeaderVisible = true;
                    }
                    old.Header = LocalizationService.GetLocalizedString("Older");
                    NotificationDataList.Add(old);
                }
            }
            catch (Exception ex)
            {
                await HandleTokenRequiredException(ex);
            }
            IsBusy = false;
            IsDataLoaded = true;
        }
        /// <summary>
        /// Does nothing for a null or empty server list. Existing rows are read once before the
        /// loop, and a server row is inserted only when its NotificationId matches no stored
        /// UniqueId. That check covers stored rows for every email, not just the current one.
        /// </summary>
        private async Task DataBaseUpdateFromServer(NotificationMessageList? notificationMessageList, string emailId)
        {
            if (notificationMessageList is not null && notificationMessageList.NotificationMessages.Count > 0)
            {
                var currentNotificationList = await _sqlLiteService.GetNotificationDataFromDb();
                foreach (GetNotificationMessage row in notificationMessageList.NotificationMessages)
                {
                    // Accepts two or three fractional digits; rows in any other format are
                    // skipped. AssumeUniversal without AdjustToUniversal converts the server's UTC
                    // time to local time, so the stored string is local and compares directly with
                    // DateTime.Now in UpdateNotificationList.
                    if (DateTime.TryParseExact(row.CreatedDate, new[] { "yyyy-MM-ddTHH:mm:ss.fff", "yyyy-MM-ddTHH:mm:ss.ff" }, CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal, out var dateTime))
                    {

                        // New rows start unread. The time is re-serialized with three fractional
                        // digits, the single format UpdateNotificationList parses.
                        var newNotification = new NotificationSqlData
                        {
                            IsNotificationRead = bool.Parse("false"),
                            NotificationDateTime = dateTime.ToString("yyyy-MM-ddTHH:mm:ss.fff", CultureInfo.InvariantCulture),
                            Title = row.Title,
                            Body = row.Body,
                            Refid = row.RefId,
                            CountryCode = row.CountryCode,
                            ActionId = row.FeatureId,
                            ActionType = row.Feature,
                            UniqueId = row.NotificationId,
                            EmailId = emailId
                        };
                        var result = currentNotificationList?.Where(x => x.UniqueId.Equals(row.NotificationId))?.FirstOrDefault();
                        if (result is null)
                        {
                            await _sqlLiteService.SaveNotificationDataToSqlLiteDb(newNotification);
                            // One message is sent for each inserted row, so a batch of three new
                            // rows produces three messages.
                            WeakReferenceMessenger.Default.Send("New-NotificationSaved-Android");
                        }

                    }

                }
            }
        }
        #endregion

        #region Close Button Command
        /// <summary>
        /// Builds a new Command on each read. Closing always asks the caller to refresh and passes
        /// back the currently loaded rows, which may be null.
        /// </summary>
        public ICommand CloseCommand
            => new Command(() =>
            {
                _navigationService.CloseModelPage<NotificationParamModel>(this, new NotificationParamModel { IsRefreshNotification = true, ReadNotifications = _notifications });
            });
        #endregion

        #region Go To Notification Page Command
        /// <summary>
        /// The tap is logged with the row's ActionType even when the row is not a link or the item
        /// is not a NotificationSqlData. For a link, the row is marked read and saved before
        /// AppLinkService resolves the target page.
        /// </summary>
        public ICommand LinkNavigateCommand
            => new Command<object>(async (selectedItem) =>
            {
                IsBusy = true;
                NotificationSqlData? notificationData = selectedItem as NotificationSqlData;
                Dictionary<string, object> events = new()
                {
                    { "category", notificationData?.ActionType }
                };
                Analytics.LogAnalytics("notifications_click", events);

                if (notificationData is not null && notificationData.IsLink)
                {
                    notificationData.IsNotificationRead = bool.Parse("true");
                    await _dataBaseService.UpdateNotificationData(notificationData);
                    AppLinkService.SetNotification(notificationData.CountryCode, notificationData.ActionId, notificationData.ActionType);
                    string navigationPage = await AppLinkService.PushNotification_PageNavigation();
                    // Only the "ExpireDate" result is handled here: it opens ProfileViewModel with
                    // true, then UserProfileViewModel if that navigation returns true. IsBusy is
                    // cleared before navigating so the busy state does not remain on this page.
                    if (navigationPage == "ExpireDate")
                    {
                        IsBusy = false;
                        if (await NavigationService.Navigate<ProfileViewModel, bool, bool>(true))
                        {
                            await NavigationService.Navigate<UserProfileViewModel>();
                        }
                    }
                }
                IsBusy = false;
                return;
            });
        #endregion

        #region Delete Clicked Button Event
        /// <summary>
        /// Asks for confirmation first. Dismissing the popup returns SilentCancel, which does
        /// nothing, and deletion runs only on ReturnButton.Cancel. After a one-second pause the
        /// empty view is shown and a toast appears. The list is reloaded only if the toast returns
        /// ReturnButton.Ok.
        /// </summary>
        public ICommand DeleteAllClickCommand
            => new Command(async () =>
            {
                DialogViewParameterModel dialogViewParameterModel = new(
                null,
                BusinessLogic.Constants.TypeButton.SuccessFail,
                LocalizationService.GetLocalizedString("NotificationsDeleteAll"),
                LocalizationService.GetLocalizedString("NotificationDeleteMessge"),
                "");
                var result = (BusinessLogic.Constants.ReturnButton)await NavigationService.ShowPopupAsync<DialogViewModel>(viewModel =>
                    viewModel.Prepare(dialogViewParameterModel), new PopupClear { ReturnData = BusinessLogic.Constants.ReturnButton.SilentCancel }, default);
                if (result == BusinessLogic.Constants.ReturnButton.Cancel)
                {
                    await _dataBaseService.DeleteNotificationData();
                    Analytics.LogAnalytics("notifications_delete_all");
                    await Task.Delay(1000);
                    DialogViewParameterModel dialogViewSuccessParameterModel = new(
                        null,
                        BusinessLogic.Constants.TypeButton.SingleButton,
                        LocalizationService.GetLocalizedString("Success"),
                        LocalizationService.GetLocalizedString("NotificationDelSuccess"),
                        "");
                    IsEptyViewVisible = true;
                    var returnAction = (BusinessLogic.Constants.ReturnButton)await NavigationService.ShowPopupAsync<ToastPopupViewModel>(viewModel =>
                        viewModel.Prepare(dialogViewSuccessParameterModel), new PopupClear { ReturnData = BusinessLogic.Constants.ReturnButton.OK }, default);
                    if (returnAction == BusinessLogic.Constants.ReturnButton.Ok)
                    {
                        await UpdateNotificationList();
                    }
                }
                return;
            });
        #endregion

        #region Delete Single Notification Clicked Button Event
        /// <summary>
        /// Same confirmation flow as delete-all, but for the tapped row only. The list is reloaded
        /// right after the delete, then again if the success toast returns ReturnButton.Ok.
        /// </summary>
        public ICommand DeleteNotificationClickCommand
            => new Command<object>(async (selectedItem) =>
            {
                NotificationSqlData? notificationData = selectedItem as NotificationSqlData;
                DialogViewParameterModel dialogViewParameterModel = new(
                null,
                BusinessLogic.Constants.TypeButton.SuccessFail,
                LocalizationService.GetLocalizedString("NotificationsDelete"),
                LocalizationService.GetLocalizedString("DeleteNotificationMessge"),
                "");
                var result = (BusinessLogic.Constants.ReturnButton)await NavigationService.ShowPopupAsync<DialogViewModel>(viewModel =>
                    viewModel.Prepare(dialogViewParameterModel), new PopupClear { ReturnData = BusinessLogic.Constants.ReturnButton.SilentCancel }, default);
                if (result == BusinessLogic.Constants.ReturnButton.Cancel)
                {
                    await _dataBaseService.DeleteNotificationData(notificationData);
                    Dictionary<string, object> events = new()
                    {
                        { "category", notificationData?.ActionType }
                    };
                    Analytics.LogAnalytics("notifications_delete", events);
                    await UpdateNotificationList();
                    await Task.Delay(500);
                    DialogViewParameterModel dialogViewSuccessParameterModel = new(
                        null,
                        BusinessLogic.Constants.TypeButton.SingleButton,
                        LocalizationService.GetLocalizedString("Success"),
                        LocalizationService.GetLocalizedString("NotificationDelSuccessSingle"),
                        "");
                    var returnAction = (BusinessLogic.Constants.ReturnButton)await NavigationService.ShowPopupAsync<ToastPopupViewModel>(viewModel =>
                        viewModel.Prepare(dialogViewSuccessParameterModel), new PopupClear { ReturnData = BusinessLogic.Constants.ReturnButton.OK }, default);
                    if (returnAction == BusinessLogic.Constants.ReturnButton.Ok)
                    {
                        await UpdateNotificationList();
                    }
                }
                return;
            });
        #endregion

        #region Navigate to Push Notification Settings Page
        /// <summary>
        /// Created once and cached. While `excuting` is true, repeat taps return at once;
        /// ToggleNotification resets it on return to the foreground.
        /// </summary>
        public Microsoft.Maui.Controls.Command GoToSettingsCommand => _goToSettingsCommand ??= new Microsoft.Maui.Controls.Command(async () =>
        {
            if (excuting)
            {
                return;
            }

            excuting = true;
            NotificationService.GoToNotificationSetting();
            return;
        });
        #endregion

        #region Other Methods
        /// <summary>
        /// Matches the hub registration to the device permission. Permission granted with no hub
        /// registers the hub for the stored country and updates the email tags. Permission removed
        /// unregisters. Both enabled changes nothing. The page flag and the settings-command guard
        /// are then refreshed in every case.
        /// </summary>
        async Task ToggleNotification()
        {
            var notificationEnabledOnDevice = NotificationService.IsNotificationEnabledOnDevice();
            var notificationHubEnabled = NotificationService.IsNotificationHubEnabled();
            if (notificationEnabledOnDevice && !notificationHubEnabled)
            {
                AppCountries country = await _sqlLiteService.GetCountryDataFromDb();
                await NotificationService.SetupNotificationHub(country.CountryCode);
                await NotificationService.UpdateEmailTags();
            }
            else if (!notificationEnabledOnDevice)
            {
                await NotificationService.Unregister();
            }

            IsNotificationNotEnable = !NotificationService.IsNotificationHubEnabled();
            _logNotificationEnabled = true;
            excuting = false;
        }
        /// <summary>
        /// Starts ToggleNotification without awaiting it, so a change made in system settings is
        /// applied after the user returns.
        /// </summary>
        public override void BackGroundToForground()
        {
            base.BackGroundToForground();
            ToggleNotification();
        }
        #endregion

    }
    /// <summary>
    /// One section of the grouped list: the rows plus the header text and whether the header is
    /// shown.
    /// </summary>
    public class NotificationDataModel : ObservableCollection<NotificationSqlData>
    {
        public bool IsHeaderVisible { get; set; }

        public string Header { get; set; }

    }

    /// <summary>
    /// Result handed back when the page closes; ReadNotifications is the page's loaded rows.
    /// </summary>
    public class NotificationParamModel
    {
        public bool IsRefreshNotification { get; set; }
        public List<NotificationSqlData> ReadNotifications { get; set; }
    }
}
