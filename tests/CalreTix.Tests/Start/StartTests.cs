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
    /// Waits for the app to reach a state, as a user would look at the screen until it does.
    /// </summary>
    public static async Task Until(Func<bool> condition, int seconds = 30)
    {
        for (var waited = 0; !condition() && waited < seconds * 10; waited++)
        {
            await Task.Delay(100);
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
}

[CollectionDefinition(nameof(PhoneCollection))]
public class PhoneCollection : ICollectionFixture<ApiServer>;
