using CalreTix.BusinessLogic.Services.Interfaces;
using CalreTix.Core.ViewModels;
using CalreTix.Core.Services.Interfaces;
using Microsoft.Extensions.DependencyInjection;
using CalreTix.Core.ViewModels.Notifications;
using CalreTix.Core.ViewModels.PinManagement;
using CalreTix.Core.ViewModels.SmartNudges;
using CalreTix.Stubs.Host;

namespace CalreTix.Tests.Start;

/// <summary>
/// The program as the phone starts it (MauiProgram.CreateMauiApp with the phone's stand-ins),
/// against the API stand-in.
/// </summary>
[Collection(nameof(PhoneCollection))]
public class StartTests(ApiServer api)
{
    [Fact]
    public async Task The_first_start_creates_the_database_and_goes_on_to_the_country_selection()
    {
        var folder = Directory.CreateTempSubdirectory("phone").FullName;
        var screen = new Screen(Phone.Start(folder));

        await Until(() => screen.ViewModel is CountrySelectionViewModel { CountryList.Count: > 0 });

        var countrySelection = Assert.IsType<CountrySelectionViewModel>(screen.ViewModel);
        Assert.True(File.Exists(Path.Combine(folder, "data_encrypted.db3")));
        Assert.Contains(countrySelection.CountryList, country => country.CountryCode == "NL");
    }

    [Fact]
    public async Task The_country_list_opens_again_after_it_was_closed()
    {
        var screen = new Screen(Phone.Start(Directory.CreateTempSubdirectory("phone").FullName));
        await Until(() => screen.ViewModel is CountrySelectionViewModel { CountryList.Count: > 0 });
        var countrySelection = screen.ViewModel;

        for (var time = 0; time < 2; time++)
        {
            screen.Run(nameof(CountrySelectionViewModel.CountrySelectionPopupCommand), null);
            await Until(() => screen.ViewModel is CountrySelectionPopupViewModel);
            Assert.IsType<CountrySelectionPopupViewModel>(screen.ViewModel);
            screen.Run(nameof(CountrySelectionPopupViewModel.CloseCommand), null);
            await Until(() => screen.ViewModel == countrySelection);
        }
    }

    [Fact]
    public async Task A_popup_hands_its_result_to_the_caller_that_awaits_it()
    {
        var phone = Phone.Start(Directory.CreateTempSubdirectory("phone").FullName);
        var screen = new Screen(phone);
        await screen.SettleAsync();
        var page = screen.ViewModel;

        var answer = phone.Services.GetRequiredService<INavigationService>().ShowPopupAsync<AlertPopUpViewModel>(viewModel => viewModel.Prepare(new AlertParameterModel { Title = "Title", Message = "Message", OkText = "OK", CancelText = "Cancel" }), new PopupClear { ReturnData = "dismissed" });
        await screen.SettleAsync();
        Assert.IsType<AlertPopUpViewModel>(screen.ViewModel);
        screen.Run("CancelCommand", null);

        Assert.Equal("dismissed", await answer.WaitAsync(TimeSpan.FromSeconds(10)));
        Assert.Same(page, screen.ViewModel);
    }

    /// <summary>
    /// Waits for the app to reach a state, as a user would look at the screen until it does. A list
    /// that the app changes while it is read is looked at again.
    /// </summary>
    public static async Task Until(Func<bool> condition, int seconds = 30)
    {
        for (var waited = 0; !Holds(condition) && waited < seconds * 10; waited++)
        {
            await Task.Delay(100);
        }
    }

    private static bool Holds(Func<bool> condition)
    {
        try
        {
            return condition();
        }
        catch (InvalidOperationException)
        {
            return false;
        }
    }

    /// <summary>
    /// The end of the set-up: the tour of the app opens over the dashboard where the country
    /// shows it, and the user closes it.
    /// </summary>
    public static async Task GetStarted(Screen screen)
    {
        screen.Run(nameof(SetupDoneViewModel.GetStartedCommand), null);
        await Until(() => screen.ViewModel is SmartNudgesViewModel or DashboardViewModel { IsBusy: false });
        await screen.SettleAsync();
        if (screen.ViewModel is SmartNudgesViewModel)
        {
            screen.Run(nameof(SmartNudgesViewModel.CloseCommand), null);
        }
        await Until(() => screen.ViewModel is DashboardViewModel { IsBusy: false });
        await screen.SettleAsync();
    }

    /// <summary>
    /// A first start of the phone to the sign-in screen: the country chosen by its code, and Continue.
    /// </summary>
    public static async Task<Screen> Login(Phone phone, string country)
    {
        var screen = new Screen(phone);
        await Until(() => screen.ViewModel is CountrySelectionViewModel { CountryList.Count: > 0 });
        var index = ((CountrySelectionViewModel)screen.ViewModel).CountryList.ToList().FindIndex(c => c.CountryCode == country);
        screen.Run(nameof(CountrySelectionViewModel.CountrySelectionCommand), $"@CountryList[{index}]");
        screen.Run(nameof(CountrySelectionViewModel.ContinueCommand), null);
        await Until(() => screen.ViewModel is LoginViewModel);
        await screen.SettleAsync();
        return screen;
    }

    /// <summary>
    /// A worker signed in on a new phone, at the dashboard: the worker of the country, or the one
    /// named. The worker accepted the current consents on this phone before, so the sign-in asks
    /// for no additional information (a form of its own job).
    /// </summary>
    public static async Task<(Phone Phone, string Folder, Screen Screen)> Dashboard(string country, string worker = null)
    {
        var folder = Directory.CreateTempSubdirectory("phone").FullName;
        var phone = Phone.Start(folder);
        var screen = await Login(phone, country);
        worker ??= "worker-" + country.ToLowerInvariant();
        var consents = phone.Services.GetRequiredService<IAppConfigService>().AppConfigModel.ConsentsVersion;
        await phone.Services.GetRequiredService<ISqLiteService>().SaveConsentsVersionAsync(worker, consents);
        Environment.SetEnvironmentVariable("CALRETIX_WORKER", worker);
        try
        {
            screen.Run(nameof(LoginViewModel.SignInCommand), null);
            await Until(() => screen.ViewModel is PinSetViewModel);
        }
        finally
        {
            Environment.SetEnvironmentVariable("CALRETIX_WORKER", null);
        }
        screen.Set(nameof(PinSetViewModel.PinCode), "12345");
        screen.Run(nameof(PinSetViewModel.ConfirmCommand), "12345");
        screen.Run(nameof(PinSetViewModel.ConfirmButtonCommand), null);
        await Until(() => screen.ViewModel is SetupDoneViewModel);
        await GetStarted(screen);
        return (phone, folder, screen);
    }
}

[CollectionDefinition(nameof(PhoneCollection))]
public class PhoneCollection : ICollectionFixture<ApiServer>;
