using CalreTix.BusinessLogic.Models.BackgroundProcess;
using CalreTix.Core.Services.Interfaces;
using CalreTix.Core.ViewModels.Base;
using CalreTix.Core.ViewModels.PinManagement;
using Microsoft.Extensions.DependencyInjection;
using Newtonsoft.Json;

namespace CalreTix.Core;

/// <summary>
/// The application: its resources, its window and what its lifecycle tells the screens.
/// </summary>
public class App : Application
{
    private readonly IServiceProvider _services;

    public App(IServiceProvider services, IColors colors)
    {
        _services = services;
        Resources = new ResourceDictionary
        {
            { "Black", colors.Black },
            { "Black100", colors.Black100 },
            { "Gray75", colors.Gray75 },
            { "Gray75Border", colors.TextFieldBorderGray },
            { "Gray700", colors.MediumGrey },
            { "LightError", colors.LightError },
            { "SelectedCell", colors.TintsLightBlue },
            { "White", colors.White },
            { "SelectedLanugageLevel", colors.PrimaryBlue },
            { "SelectedLanugageTextColor", colors.White },
            { "PasswordOn", EyeButtonStyle("password_on") },
            { "PasswordOff", EyeButtonStyle("password_off") },
        };
    }

    private static BaseViewModel CurrentViewModel => Shell.Current?.CurrentPage?.BindingContext as BaseViewModel;

    protected override Window CreateWindow(IActivationState activationState) => new(_services.GetRequiredService<AppShell>());

    /// <summary>
    /// A new run has no hub connection yet; results of background actions that the hub sends go to
    /// the handlers of their kind, with the screen that is open.
    /// </summary>
    protected override async void OnStart()
    {
        var secureStorage = _services.GetRequiredService<ISecureStorage>();
        await secureStorage.SetAsync("IsAppStarted", bool.TrueString);
        await secureStorage.SetAsync("IsSignalRConnected", bool.FalseString);
        _services.GetRequiredService<ISignalRConnection>().OnMessageReceived += async message =>
        {
            var response = JsonConvert.DeserializeObject<BackgroundProcessResponse>(message.ToString());
            await _services.GetRequiredService<ILoadHandlerService>().BackgroundProcessHandler().HandleRequestAsync(response, CurrentViewModel);
        };
    }

    /// <summary>
    /// Leaving the app asks for the PIN again when it comes back (PinCodeService), and the time it
    /// left is kept for the web pages' timeout.
    /// </summary>
    protected override async void OnSleep()
    {
        await _services.GetRequiredService<IPinCodeService>().SaveSentToBackgroundOrLockedFlagAsync(true);
        await _services.GetRequiredService<ISecureStorage>().SetAsync("OnSleepDateTime", DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss"));
    }

    /// <summary>
    /// Coming back, the PIN screen opens over the screen that was open when the PIN is due
    /// (PinCodeService), unless that screen is one of the unlock's own; the unlock closes it back
    /// to that screen, or goes on to the dashboard.
    /// </summary>
    protected override async void OnResume()
    {
        CurrentViewModel?.AppRestarted();
        CurrentViewModel?.BackGroundToForground();
        if (CurrentViewModel is not (AppLoginBaseViewmodel or PinLockViewModel or PinForgottenViewModel) && await _services.GetRequiredService<IPinCodeService>().ShouldUserEnterPinAsync())
        {
            await _services.GetRequiredService<INavigationService>().Navigate<PinLoginViewModel>();
        }
    }

    private static Style EyeButtonStyle(string icon) => new(typeof(ImageButton))
    {
        Setters = { new Setter { Property = ImageButton.SourceProperty, Value = icon } }
    };
}
