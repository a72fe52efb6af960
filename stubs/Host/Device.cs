// Stands in for the phone's operating system: what MAUI Essentials asks of the device. It is put in
// place through Essentials' own hooks (their SetDefault/SetCurrent, which a platform calls), and
// keeps what a phone would keep in a folder of its own.
using System.Reflection;
using System.Text.Json;
using HarmonyLib;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.ApplicationModel.Communication;
using Microsoft.Maui.ApplicationModel.DataTransfer;
using Microsoft.Maui.Devices;
using Microsoft.Maui.Devices.Sensors;
using Microsoft.Maui.Dispatching;
using Microsoft.Maui.Media;
using Microsoft.Maui.Networking;
using Microsoft.Maui.Storage;

namespace CalreTix.Stubs.Host;

public static class Device
{
    /// <summary>
    /// Files the user named with the "file" command, handed to the next file or photo picker.
    /// </summary>
    public static Queue<string> PickedFiles { get; } = new();

    public static Action<string> Show { get; set; } = Console.WriteLine;

    public static void Install(string folder)
    {
        Directory.CreateDirectory(folder);
        // The app's local application data (its database) is the phone's too.
        Environment.SetEnvironmentVariable("XDG_DATA_HOME", folder);
        Hook(typeof(Preferences), new KeyValueStore(Path.Combine(folder, "preferences.json")));
        Hook(typeof(SecureStorage), new KeyValueStore(Path.Combine(folder, "securestorage.json")));
        Hook(typeof(FileSystem), new DeviceFileSystem(folder));
        Hook(typeof(Connectivity), new Online());
        Hook(typeof(DeviceInfo), new Phone());
        Hook(typeof(AppInfo), new App());
        Hook(typeof(VersionTracking), new Versions());
        Hook(typeof(Launcher), new Opener());
        Hook(typeof(Browser), new Opener());
        Hook(typeof(Share), new Opener());
        Hook(typeof(Email), new Opener());
        Hook(typeof(Map), new Opener());
        Hook(typeof(FilePicker), new Picker());
        Hook(typeof(MediaPicker), new Picker());
        Hook(typeof(Geolocation), new Position());
        Hook(typeof(Geocoding), new Position());
        typeof(MainThread).GetMethod("SetCustomImplementation", BindingFlags.NonPublic | BindingFlags.Static)!
            .Invoke(null, [(Func<bool>)(() => !DispatcherProvider.Current.GetForCurrentThread().IsDispatchRequired), (Action<Action>)(action => DispatcherProvider.Current.GetForCurrentThread().Dispatch(action))]);
    }

    private static void Hook(Type essential, object implementation)
    {
        var hook = essential.GetMethods(BindingFlags.NonPublic | BindingFlags.Static)
            .Single(m => m.Name is "SetDefault" or "SetCurrent" && m.GetParameters()[0].ParameterType.IsInstanceOfType(implementation));
        hook.Invoke(null, [implementation]);
    }

    /// <summary>
    /// Preferences and secure storage: text values in a JSON file.
    /// </summary>
    private class KeyValueStore(string file) : IPreferences, ISecureStorage
    {
        private readonly Dictionary<string, string> _values = File.Exists(file) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(file)) : new();

        private void Save()
        {
            lock (_values)
            {
                File.WriteAllText(file, JsonSerializer.Serialize(_values));
            }
        }

        /// <summary>
        /// The shared name is ignored in this stub, so every shared name uses one file, unlike MAUI
        /// on a phone, which keeps a separate store per shared name.
        /// </summary>
        public bool ContainsKey(string key, string sharedName = null) => _values.ContainsKey(key);

        public void Remove(string key, string sharedName = null)
        {
            _values.Remove(key);
            Save();
        }

        public void Clear(string sharedName = null)
        {
            _values.Clear();
            Save();
        }

        public void Set<T>(string key, T value, string sharedName = null)
        {
            // A null value is kept as an empty string in this stub, unlike MAUI's Preferences,
            // which removes the key when set to null.
            _values[key] = Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture);
            Save();
        }

        public T Get<T>(string key, T defaultValue, string sharedName = null)
            => _values.TryGetValue(key, out var value) ? (T)Convert.ChangeType(value, typeof(T), System.Globalization.CultureInfo.InvariantCulture) : defaultValue;

        /// <summary>
        /// Values sit as plain text in the JSON file here, where the phone's secure storage
        /// encrypts them.
        /// </summary>
        public Task<string> GetAsync(string key) => Task.FromResult(_values.GetValueOrDefault(key));

        public Task SetAsync(string key, string value)
        {
            // A null value is stored as an empty string here, where MAUI's SecureStorage.SetAsync
            // throws ArgumentNullException.
            Set(key, value);
            return Task.CompletedTask;
        }

        public bool Remove(string key)
        {
            var removed = _values.Remove(key);
            Save();
            return removed;
        }

        public void RemoveAll() => Clear();
    }

    private class DeviceFileSystem(string folder) : IFileSystem
    {
        public string CacheDirectory { get; } = Directory.CreateDirectory(Path.Combine(folder, "cache")).FullName;

        public string AppDataDirectory { get; } = Directory.CreateDirectory(Path.Combine(folder, "data")).FullName;

        /// <summary>
        /// No file is packaged with the app in this stub: the call throws FileNotFoundException at
        /// once, where MAUI opens the bundled file.
        /// </summary>
        public Task<Stream> OpenAppPackageFileAsync(string filename) => throw new FileNotFoundException(filename);

        public Task<bool> AppPackageFileExistsAsync(string filename) => Task.FromResult(false);
    }

    private class Online : IConnectivity
    {
        public IEnumerable<ConnectionProfile> ConnectionProfiles => [ConnectionProfile.WiFi];

        public NetworkAccess NetworkAccess => NetworkAccess.Internet;

        /// <summary>
        /// Handlers are dropped and never called in this stub, while MAUI raises this event when
        /// the network changes.
        /// </summary>
        public event EventHandler<ConnectivityChangedEventArgs> ConnectivityChanged { add { } remove { } }
    }

    private class Phone : IDeviceInfo
    {
        public string Model => "Host";
        public string Manufacturer => "CalreTix";
        public string Name => "Host phone";
        public string VersionString => "14";
        public Version Version => new(14, 0);
        public DevicePlatform Platform => DevicePlatform.Android;
        public DeviceIdiom Idiom => DeviceIdiom.Phone;
        public DeviceType DeviceType => DeviceType.Virtual;
    }

    private class App : IAppInfo
    {
        public string PackageName => "com.example.calretix";
        public string Name => "CalreTix";
        public string VersionString => "6.0.0";
        public Version Version => new(6, 0, 0);
        public string BuildString => "1";
        public AppTheme RequestedTheme => AppTheme.Light;
        public AppPackagingModel PackagingModel => AppPackagingModel.Packaged;
        public LayoutDirection RequestedLayoutDirection => LayoutDirection.LeftToRight;

        public void ShowSettingsUI() => Show("[opens the app's settings]");
    }

    private class Versions : IVersionTracking
    {
        /// <summary>
        /// Nothing is recorded in this stub, so every launch reads as a later launch of 6.0.0,
        /// whereas MAUI's Track keeps version and build history across launches.
        /// </summary>
        public void Track() { }
        public bool IsFirstLaunchEver => false;
        public bool IsFirstLaunchForCurrentVersion => false;
        public bool IsFirstLaunchForCurrentBuild => false;
        public string CurrentVersion => "6.0.0";
        public string CurrentBuild => "1";
        public string PreviousVersion => null;
        public string PreviousBuild => null;
        public string FirstInstalledVersion => "6.0.0";
        public string FirstInstalledBuild => "1";
        public IReadOnlyList<string> VersionHistory => ["6.0.0"];
        public IReadOnlyList<string> BuildHistory => ["1"];
        public bool IsFirstLaunchForVersion(string version) => false;
        public bool IsFirstLaunchForBuild(string build) => false;
    }

    /// <summary>
    /// Links, the browser, sharing, e-mail and maps: the phone would open them; here they are shown.
    /// </summary>
    private class Opener : ILauncher, IBrowser, IShare, IEmail, IMap
    {
        private static Task<bool> Opened(string what)
        {
            Show($"[opens {what}]");
            return Task.FromResult(true);
        }

        public Task<bool> CanOpenAsync(Uri uri) => Task.FromResult(true);
        public Task<bool> OpenAsync(Uri uri) => Opened(uri.ToString());
        public Task<bool> OpenAsync(OpenFileRequest request) => Opened(request.File.FullPath);
        public Task<bool> TryOpenAsync(Uri uri) => Opened(uri.ToString());
        public Task<bool> OpenAsync(Uri uri, BrowserLaunchOptions options) => Opened(uri.ToString());
        public Task RequestAsync(ShareTextRequest request) => Opened($"sharing of {request.Text ?? request.Uri}");
        public Task RequestAsync(ShareFileRequest request) => Opened($"sharing of {request.File.FullPath}");
        public Task RequestAsync(ShareMultipleFilesRequest request) => Opened($"sharing of {request.Files.Count} files");
        public bool IsComposeSupported => true;
        public Task ComposeAsync(EmailMessage message) => Opened($"an e-mail to {string.Join(", ", message?.To ?? [])}: {message?.Subject}");
        public Task OpenAsync(double latitude, double longitude, MapLaunchOptions options) => Opened($"a map at {latitude}, {longitude}");
        public Task OpenAsync(Placemark placemark, MapLaunchOptions options) => Opened($"a map of {placemark}");
        public Task<bool> TryOpenAsync(double latitude, double longitude, MapLaunchOptions options) => Opened($"a map at {latitude}, {longitude}");
        public Task<bool> TryOpenAsync(Placemark placemark, MapLaunchOptions options) => Opened($"a map of {placemark}");
    }

    /// <summary>
    /// Files and photos: the file the user named with the "file" command, or none (cancelled). As on
    /// a phone, it opens from disk and has its extension's content type; off a platform MAUI's file
    /// result can't open a file, so that is patched (Lib.Harmony).
    /// </summary>
    private class Picker : IFilePicker, IMediaPicker
    {
        static Picker() => new Harmony("CalreTix.Stubs.Host.Files").Patch(AccessTools.Method(typeof(FileBase), "PlatformOpenReadAsync"), prefix: new HarmonyMethod(typeof(Picker), nameof(OpenRead)));

        private static bool OpenRead(FileBase __instance, ref Task<Stream> __result)
        {
            __result = Task.FromResult<Stream>(File.OpenRead(__instance.FullPath));
            return false;
        }

        private static FileResult Next() => PickedFiles.TryDequeue(out var file) ? new FileResult(Path.GetFullPath(file), ContentType(file)) : null;

        private static string ContentType(string file) => Path.GetExtension(file).ToLowerInvariant() switch
        {
            ".pdf" => "application/pdf",
            ".jpg" or ".jpeg" => "image/jpeg",
            ".png" => "image/png",
            ".txt" => "text/plain",
            _ => "application/octet-stream"
        };

        public Task<FileResult> PickAsync(PickOptions options = null) => Task.FromResult(Next());
        /// <summary>
        /// At most one queued file comes back in this stub, where MAUI lets the user choose
        /// several.
        /// </summary>
        public Task<IEnumerable<FileResult>> PickMultipleAsync(PickOptions options = null) => Task.FromResult<IEnumerable<FileResult>>(Next() is { } file ? [file] : []);
        public bool IsCaptureSupported => true;
        public Task<FileResult> PickPhotoAsync(MediaPickerOptions options = null) => Task.FromResult(Next());
        public Task<List<FileResult>> PickPhotosAsync(MediaPickerOptions options = null) => Task.FromResult(Next() is { } file ? new List<FileResult> { file } : new List<FileResult>());
        public Task<FileResult> CapturePhotoAsync(MediaPickerOptions options = null) => Task.FromResult(Next());
        public Task<FileResult> PickVideoAsync(MediaPickerOptions options = null) => Task.FromResult(Next());
        public Task<List<FileResult>> PickVideosAsync(MediaPickerOptions options = null) => Task.FromResult(Next() is { } file ? new List<FileResult> { file } : new List<FileResult>());
        public Task<FileResult> CaptureVideoAsync(MediaPickerOptions options = null) => Task.FromResult(Next());
    }

    /// <summary>
    /// Where the phone is: the setting CALRETIX_LOCATION ("latitude,longitude;postal code,city,region,country code,country").
    /// </summary>
    private class Position : IGeolocation, IGeocoding
    {
        private static string[] Setting => (Environment.GetEnvironmentVariable("CALRETIX_LOCATION") ?? string.Empty).Split(';');

        private static Location Here => Setting[0].Split(',') is [var latitude, var longitude]
            ? new Location(double.Parse(latitude, System.Globalization.CultureInfo.InvariantCulture), double.Parse(longitude, System.Globalization.CultureInfo.InvariantCulture))
            : null;

        public Task<Location> GetLastKnownLocationAsync() => Task.FromResult(Here);
        public Task<Location> GetLocationAsync(GeolocationRequest request, CancellationToken cancelToken) => Task.FromResult(Here);
        public bool IsListeningForeground => false;
        public bool IsEnabled => Here is not null;
        public event EventHandler<GeolocationLocationChangedEventArgs> LocationChanged { add { } remove { } }
        public event EventHandler<GeolocationListeningFailedEventArgs> ListeningFailed { add { } remove { } }
        public Task<bool> StartListeningForegroundAsync(GeolocationListeningRequest request) => Task.FromResult(false);
        public void StopListeningForeground() { }

        public Task<IEnumerable<Placemark>> GetPlacemarksAsync(double latitude, double longitude)
            => Task.FromResult<IEnumerable<Placemark>>(Setting.Length > 1 && Setting[1].Split(',') is [var postalCode, var locality, var adminArea, var countryCode, var countryName]
                ? [new Placemark { Location = new Location(latitude, longitude), PostalCode = postalCode, Locality = locality, AdminArea = adminArea, CountryCode = countryCode, CountryName = countryName }]
                : []);

        /// <summary>
        /// The address is ignored in this stub, which returns the phone's own position from the
        /// setting, where MAUI geocodes the given address.
        /// </summary>
        public Task<IEnumerable<Location>> GetLocationsAsync(string address) => Task.FromResult<IEnumerable<Location>>(Here is { } here ? [here] : []);
    }
}
