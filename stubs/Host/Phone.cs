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
    /// Starts the app on a phone whose storage is the given folder, and opens its window. Other
    /// hardware (a test's stand-in for a device service) comes in through services, registered
    /// after the platform's.
    /// </summary>
    public static Phone Start(string folder, Action<IServiceCollection> services = null)
    {
        // A new phone starts in the device's language, not in the one the last app chose.
        System.Globalization.CultureInfo.DefaultThreadCurrentCulture = System.Globalization.CultureInfo.DefaultThreadCurrentUICulture = null;
        var ui = new UiThread();
        DispatcherProvider.SetCurrent(new PhoneDispatcherProvider(ui));
        CommunityToolkit.Maui.PopupService.OpenPopups.Clear();
        // The app that ran before in this process is gone, and so are its subscriptions.
        CommunityToolkit.Mvvm.Messaging.WeakReferenceMessenger.Default.Reset();
        Device.Install(folder);
        PermissionPrompts.Install();
        MapsHosts.Install();
        Phone phone = null;
        ui.Send(_ =>
        {
            phone = new Phone(MauiProgram.CreateMauiApp(platform =>
            {
                AddPlatformServices(platform, folder);
                services?.Invoke(platform);
            }).Services) { _ui = ui };
            IPlatformApplication.Current = phone;
            var context = new MauiContext(phone.Services);
            phone.Window = (Window)phone.Application.CreateWindow(new ActivationState(context));
            ((IElement)phone.Window).Handler = new WindowHandler(context);
            ((IWindow)phone.Window).Created();
            ((IWindow)phone.Window).Activated();
        }, null);
        return phone;
    }

    private UiThread _ui;

    /// <summary>
    /// Runs what the user does on the phone's UI thread, as a tap does, and waits until the
    /// app hands the thread back.
    /// </summary>
    public void OnUiThread(Action action) => _ui.Send(_ => action(), null);

    public static void AddPlatformServices(IServiceCollection services, string folder)
    {
        services.AddSingleton<IAlertService, AlertService>();
        services.AddSingleton<IAnalyticsService, AnalyticsService>();
        services.AddSingleton<IFileService>(new FileService(folder));
        services.AddSingleton<IImageResizeService, ImageResizeService>();
        services.AddSingleton<IJailBreakService, JailBreakService>();
        services.AddSingleton<IKeyboardService, KeyboardService>();
        services.AddSingleton<INotificationService, NotificationService>();
        services.AddSingleton<IFaceAndBiometric>(new FaceAndBiometric(Environment.GetEnvironmentVariable("CALRETIX_BIOMETRIC") switch
        {
            "face" => FaceBiometricType.FaceRecognition,
            "fingerprint" => FaceBiometricType.Fingerprint,
            _ => FaceBiometricType.None,
        }));
        services.AddSingleton<IAzureB2CParentWindowService, ParentWindowService>();
        services.AddSingleton<IAzureB2CPublicClientService>(new SignIn(folder));
    }

    /// <summary>
    /// The user leaves the app, and comes back to it.
    /// </summary>
    public void Sleep() => OnUiThread(() =>
    {
        ((IWindow)Window).Deactivated();
        ((IWindow)Window).Stopped();
    });

    public void Resume() => OnUiThread(() =>
    {
        ((IWindow)Window).Resumed();
        ((IWindow)Window).Activated();
    });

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
    /// The phone's one UI thread: the app's work sent to it, and what resumes after an await
    /// begun on it, run there one after another.
    /// </summary>
    private class UiThread : SynchronizationContext
    {
        private readonly System.Collections.Concurrent.BlockingCollection<(SendOrPostCallback Callback, object State)> _work = new();
        private readonly Thread _thread;

        public UiThread()
        {
            _thread = new Thread(() =>
            {
                SetSynchronizationContext(this);
                foreach (var (callback, state) in _work.GetConsumingEnumerable())
                {
                    callback(state);
                }
            }) { IsBackground = true, Name = "UI" };
            // The UI thread is the phone's own: it takes nothing, such as a culture, from the
            // thread that started the phone.
            using (ExecutionContext.SuppressFlow())
            {
                _thread.Start();
            }
        }

        public bool IsCurrent => Thread.CurrentThread == _thread;

        public override void Post(SendOrPostCallback d, object state) => _work.Add((d, state));

        public override void Send(SendOrPostCallback d, object state)
        {
            if (IsCurrent)
            {
                d(state);
                return;
            }
            var done = new TaskCompletionSource();
            Post(_ =>
            {
                try
                {
                    d(state);
                    done.SetResult();
                }
                catch (Exception ex)
                {
                    done.SetException(ex);
                }
            }, null);
            done.Task.GetAwaiter().GetResult();
        }
    }

    private class PhoneDispatcherProvider(UiThread ui) : IDispatcherProvider
    {
        private readonly PhoneDispatcher _dispatcher = new(ui);

        public IDispatcher GetForCurrentThread() => _dispatcher;
    }

    private class PhoneDispatcher(UiThread ui) : IDispatcher
    {
        public bool IsDispatchRequired => !ui.IsCurrent;

        public bool Dispatch(Action action)
        {
            ui.Post(_ => action(), null);
            return true;
        }

        public bool DispatchDelayed(TimeSpan delay, Action action)
        {
            Task.Delay(delay).ContinueWith(_ => Dispatch(action));
            return true;
        }

        public IDispatcherTimer CreateTimer() => new PhoneTimer(this);
    }

    private class PhoneTimer(PhoneDispatcher dispatcher) : IDispatcherTimer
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
                dispatcher.Dispatch(() => Tick?.Invoke(this, EventArgs.Empty));
            }, null, Interval, IsRepeating ? Interval : Timeout.InfiniteTimeSpan);
        }

        public void Stop()
        {
            _timer?.Dispose();
            _timer = null;
        }
    }
}
