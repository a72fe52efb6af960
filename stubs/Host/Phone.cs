// Stands in for the phone that runs the app (there is no Android or iOS device here): it does the
// platform's part of starting a MAUI app and no more. It gives MAUI a dispatcher, puts the device
// stand-ins in place (Device.cs), hands the platform services to MauiProgram.CreateMauiApp, and
// creates the app's window as a platform does.
using CalreTix.BusinessLogic.Services.Interfaces;
using CalreTix.BusinessLogic.Services.Interfaces.Azure;
using CalreTix.Core;
using CalreTix.Core.Services.Interfaces;
using Manpower.Biometric;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Maui.Dispatching;

namespace CalreTix.Stubs.Host;

public class Phone : IPlatformApplication
{
    private Phone(IServiceProvider services)
    {
        Services = services;
        Application = services.GetRequiredService<IApplication>();
    }

    public IServiceProvider Services { get; }

    public IApplication Application { get; }

    public Window Window { get; private set; }

    /// <summary>
    /// Starts the app on a phone whose storage is the given folder, and opens its window.
    /// </summary>
    static readonly System.Globalization.CultureInfo DeviceCulture = System.Globalization.CultureInfo.CurrentCulture;

    public static Phone Start(string folder)
    {
        // A new phone starts in the device's language, not in the one the last app chose.
        System.Globalization.CultureInfo.DefaultThreadCurrentCulture = System.Globalization.CultureInfo.DefaultThreadCurrentUICulture = null;
        System.Globalization.CultureInfo.CurrentCulture = System.Globalization.CultureInfo.CurrentUICulture = DeviceCulture;
        DispatcherProvider.SetCurrent(new PhoneDispatcherProvider());
        CommunityToolkit.Maui.PopupService.OpenPopups.Clear();
        Device.Install(folder);
        PermissionPrompts.Install();
        var phone = new Phone(MauiProgram.CreateMauiApp(services => AddPlatformServices(services, folder)).Services);
        IPlatformApplication.Current = phone;
        var context = new MauiContext(phone.Services);
        phone.Window = (Window)phone.Application.CreateWindow(new ActivationState(context));
        ((IElement)phone.Window).Handler = new WindowHandler(context);
        ((IWindow)phone.Window).Created();
        ((IWindow)phone.Window).Activated();
        return phone;
    }

    public static void AddPlatformServices(IServiceCollection services, string folder)
    {
        services.AddSingleton<IAlertService, AlertService>();
        services.AddSingleton<IAnalyticsService, AnalyticsService>();
        services.AddSingleton<IFileService>(new FileService(folder));
        services.AddSingleton<IImageResizeService, ImageResizeService>();
        services.AddSingleton<IJailBreakService, JailBreakService>();
        services.AddSingleton<IKeyboardService, KeyboardService>();
        services.AddSingleton<INotificationService, NotificationService>();
        services.AddSingleton<IFaceAndBiometric, FaceAndBiometric>();
        services.AddSingleton<IAzureB2CParentWindowService, ParentWindowService>();
        services.AddSingleton<IAzureB2CPublicClientService>(new SignIn(folder));
    }

    /// <summary>
    /// The user leaves the app, and comes back to it.
    /// </summary>
    public void Sleep()
    {
        ((IWindow)Window).Deactivated();
        ((IWindow)Window).Stopped();
    }

    public void Resume()
    {
        ((IWindow)Window).Resumed();
        ((IWindow)Window).Activated();
    }

    /// <summary>
    /// The platform's side of the window: what the app's pages find their services through.
    /// </summary>
    private class WindowHandler(IMauiContext context) : IElementHandler
    {
        public IMauiContext MauiContext => context;

        public object PlatformView => null;

        public IElement VirtualView { get; private set; }

        public void SetMauiContext(IMauiContext mauiContext) { }

        public void SetVirtualView(IElement view) => VirtualView = view;

        public void UpdateValue(string property) { }

        public void Invoke(string command, object args = null) { }

        public void DisconnectHandler() { }
    }

    /// <summary>
    /// The phone's one UI thread is whichever runs the app's code: work sent to it runs at once.
    /// </summary>
    private class PhoneDispatcherProvider : IDispatcherProvider
    {
        private readonly PhoneDispatcher _dispatcher = new();

        public IDispatcher GetForCurrentThread() => _dispatcher;
    }

    private class PhoneDispatcher : IDispatcher
    {
        public bool IsDispatchRequired => false;

        public bool Dispatch(Action action)
        {
            action();
            return true;
        }

        public bool DispatchDelayed(TimeSpan delay, Action action)
        {
            Task.Delay(delay).ContinueWith(_ => action());
            return true;
        }

        public IDispatcherTimer CreateTimer() => new PhoneTimer();
    }

    private class PhoneTimer : IDispatcherTimer
    {
        private Timer _timer;

        public TimeSpan Interval { get; set; }

        public bool IsRepeating { get; set; } = true;

        public bool IsRunning => _timer is not null;

        public event EventHandler Tick;

        public void Start()
        {
            _timer = new Timer(_ =>
            {
                if (!IsRepeating)
                {
                    Stop();
                }
                Tick?.Invoke(this, EventArgs.Empty);
            }, null, Interval, IsRepeating ? Interval : Timeout.InfiniteTimeSpan);
        }

        public void Stop()
        {
            _timer?.Dispose();
            _timer = null;
        }
    }
}
