// Stands in for the app's platform services that the phone provides (on Android the classes in
// CalreTix.Core's Platforms/ folder): they show what the phone would show, and keep files in the
// phone's folder.
using CalreTix.BusinessLogic.Exceptions;
using CalreTix.BusinessLogic.Services.Interfaces;
using CalreTix.BusinessLogic.Services.Interfaces.Azure;
using CalreTix.Core.Models;
using CalreTix.Core.Services.Interfaces;

namespace CalreTix.Stubs.Host;

/// <summary>
/// Alerts and toasts are shown; an alert that asks a question is answered with its first button.
/// </summary>
public class AlertService : IAlertService
{
    public Task ShowAlert(string title, string message)
    {
        Device.Show($"[alert] {title}: {message}");
        return Task.CompletedTask;
    }

    public void ShowToastAlert(string message) => Device.Show($"[toast] {message}");

    public Task<bool> ShowConfirmationDialog(string message, string title, string buttonText, string cancelbuttonText)
    {
        Device.Show($"[alert] {title}: {message} [{buttonText}]");
        return Task.FromResult(true);
    }

    public Task<bool> ShowInformationDialog(string message, string title, string okButtonText)
        => ShowConfirmationDialog(message, title, okButtonText, null);

    public void CloseDialog()
    {
    }
}

/// <summary>
/// There is no analytics service here: events go nowhere.
/// </summary>
public class AnalyticsService : IAnalyticsService
{
    public string ModuleName { get; set; }
    public string UserRegion { get; set; }
    public string UserStatus { get; set; }
    public string LoginUser_type { get; set; }
    public void LogAnalytics(string name, Dictionary<string, object> value = null) { }
    public void LogUserProperties(string userType) { }
    public void LogException(string name, CustomHttpRequestException ex) { }
    public void SetUserId(string userId) { }
    public void Init() { }
    public void Start() { }
    public void Stop() { }
}

/// <summary>
/// Files the app saves go to the phone's Downloads folder, and opening one is shown. The
/// language resource file lives in the app's data folder.
/// </summary>
public class FileService(string folder) : IFileService
{
    private readonly string _downloads = Directory.CreateDirectory(Path.Combine(folder, "Downloads")).FullName;

    private string ResFile => Path.Combine(Microsoft.Maui.Storage.FileSystem.AppDataDirectory, "resources.json");

    public Task SaveOpenPdfAsync(byte[] fileData, string fileName) => SaveAndOpenFileAsync(fileData, fileName);

    public async Task SaveAndOpenFileAsync(byte[] fileData, string fileName)
    {
        var file = Path.Combine(_downloads, Path.GetFileName(fileName));
        await File.WriteAllBytesAsync(file, fileData);
        Device.Show($"[opens {file}]");
    }

    public async Task<string> GetResText(string key)
        => File.Exists(ResFile) ? Newtonsoft.Json.Linq.JObject.Parse(await File.ReadAllTextAsync(ResFile))[key]?.ToString() : null;

    public bool WriteResFile(string json)
    {
        File.WriteAllText(ResFile, json);
        return true;
    }

    public bool RemoveResFile()
    {
        File.Delete(ResFile);
        return true;
    }
}

/// <summary>
/// No image library is at hand here: an image keeps its size.
/// </summary>
public class ImageResizeService : IImageResizeService
{
    public byte[] ResizeImage(byte[] imageData, float width, float height, string extension) => imageData;

    public SizeModel GetDimensionsFrom(byte[] bytes) => new(0, 0);

    public byte[] CompressImage(byte[] byteArray, int maxFileSizeInKb) => byteArray;
}

public class JailBreakService : IJailBreakService
{
    public bool IsDeviceRooted() => false;
}

public class KeyboardService : IKeyboardService
{
    public void HideKeyboard() { }
}

/// <summary>
/// Push notifications: the phone allows them, and registrations are kept but nothing is pushed.
/// The phone's registration has an id (the preference RegistrationId, which the app sends when it
/// fetches its messages).
/// </summary>
public class NotificationService : INotificationService
{
    private string _hubCountry;
    private bool _emailRegistered;

    public Task SetupNotificationHub(string country)
    {
        _hubCountry = country;
        if (!Preferences.Default.ContainsKey("RegistrationId"))
        {
            Preferences.Default.Set("RegistrationId", Guid.NewGuid().ToString());
        }
        return Task.CompletedTask;
    }

    public bool IsNotificationHubEnabled() => _hubCountry is not null;
    public bool GetAndUpdateNotificationPermissionStatus() => true;
    public void GoToNotificationSetting() => Device.Show("[opens the notification settings]");

    public Task<bool> UpdateEmailTags()
    {
        _emailRegistered = true;
        return Task.FromResult(true);
    }

    public Task Unregister()
    {
        _hubCountry = null;
        return Task.CompletedTask;
    }

    public void RequestNotificationPermission() { }
    public bool IsNotificationEnabledOnDevice() => true;

    public Task UnregisterEmail()
    {
        _emailRegistered = false;
        return Task.CompletedTask;
    }

    public bool IsEmailRegistered() => _emailRegistered;
}

/// <summary>
/// The sign-in library asks for the window it shows its page over; there is none here.
/// </summary>
public class ParentWindowService : IAzureB2CParentWindowService
{
    public object GetCurrent() => null;
}
