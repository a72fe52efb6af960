/*
 * Onboarding screen that asks the user to allow push notifications. The enable command stores
 * DelayedRegistration as "false" and, if the device permission is missing, asks the OS for it and
 * sets _permissionRequested. After a two-second wait, it registers the notification hub and
 * navigates to SetupDoneViewModel. If the page reappears after the system dialog, ViewAppearing
 * may finish the flow first; the shared _permissionRequested flag makes sure only one of the two
 * paths navigates. The later command stores DelayedRegistration as "true", unregisters and moves
 * on.
 */
using CalreTix.BusinessLogic.Models.Configuration;
using CalreTix.BusinessLogic.Services.Interfaces;
using CalreTix.Core.Resources;
using CalreTix.Core.Services.Interfaces;
using CalreTix.Core.ViewModels.Base;
using System.Windows.Input;

namespace CalreTix.Core.ViewModels.Notifications;
public class NotificationPermissionViewModel : BaseViewModel
{
    private readonly IConfigurationService _configurationService;
    private readonly IEssentialsService _essentialsService;
    private readonly ISqLiteService _sqLiteService;
    /// <summary>
    /// True between asking the OS for permission and whichever of the enable command or
    /// ViewAppearing finishes the flow; the one that finishes clears it.
    /// </summary>
    private bool _permissionRequested;

    public NotificationPermissionViewModel(IColors colors, IConfigurationService configurationService, IEssentialsService essentialsService, ISqLiteService sqLiteService, IServiceProvider serviceProvider) : base(colors, serviceProvider)
    {
        _colors = colors;
        _configurationService = configurationService;
        _essentialsService = essentialsService;
        _sqLiteService = sqLiteService;
        NotificationPermissionHeader = AppResources.NotificationPermissionHeader;
        NotificationPermissionMessage = AppResources.NotificationPermissionMessage;
        EnableNotifications = AppResources.EnableNotifications;
        MaybeLater = AppResources.MaybeLater;
        IsAovidDeeplinking = true;
    }
    #region Observable Properties

    private readonly IColors _colors;
    private string _notificationPermissionHeader;
    public string NotificationPermissionHeader
    {
        get => _notificationPermissionHeader;
        private set => SetProperty(ref _notificationPermissionHeader, value);
    }

    private string _notificationPermissionMessage;
    public string NotificationPermissionMessage
    {
        get => _notificationPermissionMessage;
        private set => SetProperty(ref _notificationPermissionMessage, value);
    }

    private string _enableNotifications;
    public string EnableNotifications
    {
        get => _enableNotifications;
        private set => SetProperty(ref _enableNotifications, value);
    }

    private string _maybeLater;
    public string MaybeLater
    {
        get => _maybeLater;
        private set => SetProperty(ref _maybeLater, value);
    }
    private string _enableNotificationsButtonAutomationId;
    public string EnableNotificationsButtonAutomationId
    {
        get => _enableNotificationsButtonAutomationId;
        private set => SetProperty(ref _enableNotificationsButtonAutomationId, value);
    }

    private string _maybeLaterAutomationId;
    public string MaybeLaterAutomationId
    {
        get => _maybeLaterAutomationId;
        private set => SetProperty(ref _maybeLaterAutomationId, value);
    }

    private string _notificationsHeaderAutomationId;
    public string NotificationsHeaderAutomationId
    {
        get => _notificationsHeaderAutomationId;
        private set => SetProperty(ref _notificationsHeaderAutomationId, value);
    }

    private string _notificationsMessageAutomationId;
    public string NotificationsMessageAutomationId
    {
        get => _notificationsMessageAutomationId;
        private set => SetProperty(ref _notificationsMessageAutomationId, value);
    }
    #endregion

    #region Commands
    private ICommand _enableNotificationPermissionCommand;
    /// <summary>
    /// Cached command. When permission is already granted, no request is made and the flag stays
    /// false, so after the wait the command always registers and navigates itself.
    /// </summary>
    public ICommand EnableNotificationPermissionCommand => _enableNotificationPermissionCommand ??= new Command(async () =>
    {
        await SecureStorageService.SetAsync("DelayedRegistration", "false");
        if (!NotificationService.IsNotificationEnabledOnDevice())
        {
            try
            {
                NotificationService.RequestNotificationPermission();
                _permissionRequested = true;
                await SecureStorageService.SetAsync("NewPasswordUpdated", "true");
            }
            catch (Exception ex)
            {
                await ShowAlert(LocalizationService.GetLocalizedString("Error"), LocalizationService.GetLocalizedString("ErrorHeader"), ex);
            }
        }
        // Copy taken before the wait, so a change made to the field during the delay can be
        // detected afterwards.
        var permissionRequested = _permissionRequested;
        await Task.Delay(2000);
        // If ViewAppearing has already finished the flow after the system dialog, stop here;
        // otherwise finish it and clear the flag, so ViewAppearing does not navigate again.
        if (permissionRequested && !_permissionRequested)
            return;
        _permissionRequested = false;
        SetupNotificationHub();
        await NavigationService.Navigate<SetupDoneViewModel>();
    });

    /// <summary>
    /// Async void, so callers continue at once and navigation can happen before registration
    /// finishes. The hub is created only if not already enabled, while email tags are updated and
    /// NotificationStatus is stored on every successful call. Any failure, including a missing
    /// country row, is shown as an alert.
    /// </summary>
    private async void SetupNotificationHub()
    {
        try
        {
            Analytics.LogAnalytics("notifications_enable");
            var country = await _sqLiteService.GetCountryDataFromDb();
            if (!NotificationService.IsNotificationHubEnabled())
                await NotificationService.SetupNotificationHub(country.CountryCode);
            await NotificationService.UpdateEmailTags();
            await SecureStorageService.SetAsync("NotificationStatus", "true");
        }
        catch (Exception ex)
        {
            await ShowAlert(LocalizationService.GetLocalizedString("Error"), LocalizationService.GetLocalizedString("ErrorHeader"), ex);
        }
    }

    private Command _setNotificationPermissionLaterCommand;
    /// <summary>
    /// Skipping stores the delayed choice, then starts unregistering and navigation without
    /// awaiting either.
    /// </summary>
    public Command SetNotificationPermissionLaterCommand => _setNotificationPermissionLaterCommand ??= new Command(async () =>
    {
        Analytics.LogAnalytics("notifications_skip");
        await SecureStorageService.SetAsync("DelayedRegistration", "true");
        NotificationService.Unregister();
        NavigationService.Navigate<SetupDoneViewModel>();
    });
    #endregion

    #region Lifecycle events

    /// <summary>
    /// Finishes the flow only when a permission request is pending. It clears the flag first so the
    /// waiting command stops, registers the hub only if permission is now granted, and navigates to
    /// SetupDoneViewModel whether or not permission was granted.
    /// </summary>
    public override async void ViewAppearing()
    {
        base.ViewAppearing();
        if (_permissionRequested)
        {
            _permissionRequested = false;
            if (NotificationService.IsNotificationEnabledOnDevice())
            {
                SetupNotificationHub();
            }

            await NavigationService.Navigate<SetupDoneViewModel, bool>(true);
        }
    }
    #endregion

    /// <summary>
    /// Reloading re-runs the base Initialize.
    /// </summary>
    protected override async Task ReloadAsync()
    {
        await Initialize();
    }
}
