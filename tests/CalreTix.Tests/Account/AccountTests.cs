using System.Text.Json.Nodes;
using CalreTix.BusinessLogic.Services.Interfaces;
using CalreTix.Core.ViewModels;
using CalreTix.Core.ViewModels.AssociateInfo;
using CalreTix.Core.ViewModels.Base;
using CalreTix.Core.ViewModels.DocumentManagement;
using CalreTix.Core.ViewModels.Faq;
using CalreTix.Core.ViewModels.Notifications;
using CalreTix.Core.ViewModels.PinManagement;
using CalreTix.Core.ViewModels.SearchJobManagement;
using CalreTix.Core.ViewModels.SmartNudges;
using CalreTix.Stubs.Host;
using CalreTix.Tests.Start;
using Manpower.Biometric;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using static CalreTix.Tests.Start.StartTests;

namespace CalreTix.Tests.Account;

/// <summary>
/// The worker's account on the phone: set-up, unlocking, the dashboard and its account menu, the
/// inbox and the settings, as the US worker (no additional-information popup) uses them.
/// </summary>
[Collection(nameof(PhoneCollection))]
public class AccountTests(ApiServer api)
{
    [Fact]
    public async Task Signing_in_and_setting_a_pin_confirmed_alike_finishes_the_set_up_with_the_tour()
    {
        var (_, screen) = await SignIn();
        // The PIN is typed first; ConfirmCommand then takes the confirmation as its argument, and
        // "97531" differs from "13579", so the view model must report a mismatch.
        screen.Set(nameof(PinSetViewModel.PinCode), "13579");
        screen.Run(nameof(PinSetViewModel.ConfirmCommand), "97531");
        Assert.True(screen.ViewModel is PinSetViewModel { IsPinMatch: false, IsPinNotMatch: true });
        screen.Run(nameof(PinSetViewModel.ConfirmCommand), "13579");
        // A null argument reaches the command as null, or as the default value when the command's
        // type argument is a value type.
        screen.Run(nameof(PinSetViewModel.ConfirmButtonCommand), null);
        await Until(() => screen.ViewModel is SetupDoneViewModel);

        Assert.IsType<SetupDoneViewModel>(screen.ViewModel);
        screen.Run(nameof(SetupDoneViewModel.GetStartedCommand), null);
        // Checks the whole navigation stack, not just the top page, because the tour only has to
        // have been opened.
        await Until(() => Stack().Any(page => page is SmartNudgesViewModel));
        Assert.Contains(Stack(), page => page is SmartNudgesViewModel);
    }

    [Fact]
    public async Task Signing_in_for_italy_goes_on_to_the_pin()
    {
        var (_, screen) = await SignIn(country: "IT");

        Assert.IsType<PinSetViewModel>(screen.ViewModel);
    }

    [Fact]
    public async Task A_guest_searches_jobs_from_the_country_selection_and_is_shown_the_tour_from_the_sign_in()
    {
        // A new temporary folder has no saved session, so the app starts as on a fresh install.
        var screen = new Screen(Phone.Start(Directory.CreateTempSubdirectory("phone").FullName));
        // Waits for the list to fill, because Country looks the code up by its index in
        // CountryList.
        await Until(() => screen.ViewModel is CountrySelectionViewModel { CountryList.Count: > 0 });
        screen.Run(nameof(CountrySelectionViewModel.CountrySelectionCommand), Country(screen, "US"));
        screen.Run(nameof(CountrySelectionViewModel.NewSearchCommand), null);
        await Until(() => screen.ViewModel is SearchJobSetViewModel { IsBusy: false });
        Assert.IsType<SearchJobSetViewModel>(screen.ViewModel);

        // Lets the search page finish loading before Back; with no popup open, Back goes to
        // Shell's back button.
        await screen.SettleAsync();
        screen.Back();
        await Until(() => screen.ViewModel is CountrySelectionViewModel);
        screen.Run(nameof(CountrySelectionViewModel.ContinueCommand), null);
        await Until(() => screen.ViewModel is LoginViewModel);
        screen.Run(nameof(LoginViewModel.SearchJobCommand), null);
        await Until(() => screen.ViewModel is SmartNudgesViewModel { IsNudgeListEmpty: false });
        Assert.IsType<SmartNudgesViewModel>(screen.ViewModel);
    }

    [Fact]
    public async Task Three_wrong_pins_lock_the_app_and_a_forgotten_pin_signs_out()
    {
        // Reuses the folder of a finished set-up, so the new start finds the session and the PIN
        // and asks for the PIN.
        var (folder, _) = await SignUp();
        var screen = new Screen(Phone.Start(folder));
        await Until(() => screen.ViewModel is PinLoginViewModel);

        // Three different wrong PINs; after each one the wait accepts either the error message or
        // the lock, since the third leads to the lock screen.
        foreach (var pin in new[] { "11111", "22222", "33333" })
        {
            screen.Set(nameof(PinLoginViewModel.PinCode), pin);
            await Until(() => screen.ViewModel is PinLoginViewModel { ShowPinErrorMessage: true } or PinLockViewModel);
        }
        await Until(() => screen.ViewModel is PinLockViewModel);
        screen.Run(nameof(PinLockViewModel.ForgotPinCommand), null);
        await Until(() => screen.ViewModel is PinForgottenViewModel);
        screen.Run(nameof(PinForgottenViewModel.ForgotPinCommand), null);
        await Until(() => screen.ViewModel is LoginViewModel);
        await screen.SettleAsync();
        // Signing out from a forgotten PIN must leave the sign-in page alone in the navigation
        // stack.
        Assert.Equal([typeof(LoginViewModel)], Stack().Select(page => page.GetType()));
    }

    [Fact]
    public async Task Biometric_unlock_turned_on_at_the_set_up_unlocks_the_next_start()
    {
        // EnrolledFace registers a device with a face enrolled, so after the PIN the set-up offers
        // biometric unlock before finishing.
        var (folder, screen) = await SignUp(EnrolledFace);

        Assert.IsType<BiometricSetViewModel>(screen.ViewModel);
        screen.Run(nameof(BiometricSetViewModel.ConfirmButtonCommand), null);
        await Until(() => screen.ViewModel is SetupDoneViewModel);
        screen = new Screen(Phone.Start(folder, EnrolledFace));
        await Until(() => screen.ViewModel is DashboardViewModel);
        Assert.Contains(Stack(), page => page is BiometricLoginViewModel);
    }

    [Fact]
    public async Task Biometric_unlock_turned_on_in_the_settings_unlocks_the_next_start()
    {
        var (folder, screen) = await SignUp(EnrolledFace);
        // Declines biometric unlock at set-up so that it gets turned on from the settings instead.
        screen.Run(nameof(BiometricSetViewModel.MaybeLaterCommand), null);
        await Until(() => screen.ViewModel is SetupDoneViewModel);
        screen = await Unlock(folder, EnrolledFace);

        await OpenSettings(screen);
        // "true" is turned into a bool by Convert.ChangeType, since BiometricEnabled is not a
        // string.
        screen.Set(nameof(SettingsViewModel.BiometricEnabled), "true");
        screen.Run(nameof(SettingsViewModel.TurnOnScreenLockCommand), null);
        // The flag keeps its lower-case name; it and IsBusy both being false is taken as the end
        // of the turn-on.
        await Until(() => screen.ViewModel is SettingsViewModel { isTurnOnScreenLockButtonTapped: false, IsBusy: false });
        screen = new Screen(Phone.Start(folder, EnrolledFace));
        await Until(() => screen.ViewModel is DashboardViewModel);
        Assert.Contains(Stack(), page => page is BiometricLoginViewModel);
    }

    [Fact]
    public async Task Coming_back_asks_for_the_pin_over_the_dashboard_and_signing_out_then_returns_to_the_sign_in()
    {
        // Sleep then Resume on the running phone, as when leaving the app and coming back, and
        // this must bring up the PIN page over the dashboard.
        var screen = await Unlock((await SignUp()).Folder);
        ((Phone)IPlatformApplication.Current).Sleep();
        ((Phone)IPlatformApplication.Current).Resume();
        await Until(() => screen.ViewModel is PinLoginViewModel);
        screen.Set(nameof(PinLoginViewModel.PinCode), "12345");
        await Until(() => screen.ViewModel is DashboardViewModel { IsBusy: false });
        // After unlocking, the PIN page stays under the dashboard rather than replacing it.
        Assert.Equal([typeof(PinLoginViewModel), typeof(DashboardViewModel)], Stack().Select(page => page.GetType()));

        await screen.SettleAsync();
        screen.Run(nameof(DashboardViewModel.DashboardLogoutCommand), null);
        await Until(() => screen.ViewModel is DialogViewModel);
        // SubmitMoreCommand is the dialog's confirming button; here it confirms the sign-out.
        screen.Run(nameof(DialogViewModel.SubmitMoreCommand), null);
        await Until(() => screen.ViewModel is LoginViewModel);
        await screen.SettleAsync();
        Assert.Equal([typeof(LoginViewModel)], Stack().Select(page => page.GetType()));
    }

    [Fact]
    public async Task A_deleted_account_is_signed_out()
    {
        // A server of its own, so the deleted worker is deleted for this test alone.
        using var server = ApiServer.WithData(_ => { });
        // The server made by WithData is disposed when the test ends, through the using
        // declaration.
        var screen = await Unlock((await SignUp()).Folder);
        await OpenSettings(screen);

        screen.Run(nameof(SettingsViewModel.DeleteAccountCommand), null);
        await Until(() => screen.ViewModel is DialogViewModel);
        screen.Run(nameof(DialogViewModel.SubmitMoreCommand), null);
        await Until(() => screen.ViewModel is LoginViewModel);
        Assert.IsType<LoginViewModel>(screen.ViewModel);
    }

    [Fact]
    public async Task The_inbox_reads_a_notification_for_the_badge_and_deletes_one_and_all()
    {
        var screen = await Unlock((await SignUp()).Folder);
        // The test expects two unread notifications on the badge once the dashboard has loaded.
        await Until(() => screen.ViewModel is DashboardViewModel { NotificationCount: 2 });

        screen.Run(nameof(DashboardViewModel.NavigateToNotificationCommand), null);
        await Until(() => screen.ViewModel is NotificationPageViewModel { IsDataLoaded: true, IsBusy: false });
        var inbox = (NotificationPageViewModel)screen.ViewModel;
        // The "@" argument is resolved as a path on the screen, so the command receives the first
        // notification of the first group, not the text.
        screen.Run(nameof(NotificationPageViewModel.LinkNavigateCommand), "@NotificationDataList[0][0]");
        await Until(() => screen.ViewModel is SavedJobViewModel);
        screen.Back();
        await Until(() => screen.ViewModel is NotificationPageViewModel);
        screen.Back();
        // Opening one notification lowers the badge from 2 to 1.
        await Until(() => screen.ViewModel is DashboardViewModel { NotificationCount: 1 });
        Assert.Equal(1, ((DashboardViewModel)screen.ViewModel).NotificationCount);

        screen.Run(nameof(DashboardViewModel.NavigateToNotificationCommand), null);
        await Until(() => screen.ViewModel is NotificationPageViewModel { IsDataLoaded: true, IsBusy: false });
        inbox = (NotificationPageViewModel)screen.ViewModel;
        screen.Run(nameof(NotificationPageViewModel.DeleteNotificationClickCommand), "@NotificationDataList[0][0]");
        await Until(() => screen.ViewModel is DialogViewModel);
        screen.Run(nameof(DialogViewModel.SubmitMoreCommand), null);
        // Counts notifications across all groups: of the two, one remains after deleting one.
        await Until(() => inbox.NotificationDataList.Sum(group => group.Count) == 1);
        // Runs the command held by the inbox reference taken when the page opened, with a null
        // argument.
        screen.Tap(inbox.DeleteAllClickCommand);
        await Until(() => screen.ViewModel is DialogViewModel);
        screen.Run(nameof(DialogViewModel.SubmitMoreCommand), null);
        // Waits both for the empty view and for the confirm dialog to have closed, so the inbox is
        // on top again.
        await Until(() => inbox.IsEptyViewVisible && screen.ViewModel is NotificationPageViewModel);
        await screen.SettleAsync();

        screen.Back();
        await Until(() => screen.ViewModel is DashboardViewModel { NotificationCount: 0, IsBusy: false });
        await screen.SettleAsync();
        screen.Run(nameof(DashboardViewModel.NavigateToNotificationCommand), null);
        await Until(() => screen.ViewModel is NotificationPageViewModel { IsEptyViewVisible: true, IsBusy: false });
        // Reopened after deleting all, the inbox must have no groups and show its empty view.
        Assert.Equal((0, true), (((NotificationPageViewModel)screen.ViewModel).NotificationDataList.Count, ((NotificationPageViewModel)screen.ViewModel).IsEptyViewVisible));
    }

    [Fact]
    public async Task Returns_from_the_inbox_keep_the_dashboard_tiles_and_a_job_notification_opens_its_job()
    {
        var screen = await Unlock((await SignUp()).Folder);
        // Tile headers captured before the visits, to compare after three trips to the inbox and
        // back.
        var titles = ((DashboardViewModel)screen.ViewModel).AppModuleList.Select(tile => tile.CellHeader).ToList();
        var shown = new List<string>();
        // Collects everything the device would show; the visits must show nothing.
        CalreTix.Stubs.Host.Device.Show = shown.Add;
        try
        {
            for (var visit = 0; visit < 3; visit++)
            {
                screen.Run(nameof(DashboardViewModel.NavigateToNotificationCommand), null);
                await Until(() => screen.ViewModel is NotificationPageViewModel { IsDataLoaded: true, IsBusy: false });
                screen.Back();
                await Until(() => screen.ViewModel is DashboardViewModel);
                await screen.SettleAsync();
            }
        }
        finally
        {
            CalreTix.Stubs.Host.Device.Show = Console.WriteLine;
        }
        // The tiles must come back with the same headers in the same order.
        Assert.Equal(titles, ((DashboardViewModel)screen.ViewModel).AppModuleList.Select(tile => tile.CellHeader));
        Assert.Empty(shown);

        screen.Run(nameof(DashboardViewModel.NavigateToNotificationCommand), null);
        await Until(() => screen.ViewModel is NotificationPageViewModel { IsDataLoaded: true, IsBusy: false });
        // The second item of the first group is expected to be a job notification, which opens the
        // detail page of job US1001.
        screen.Run(nameof(NotificationPageViewModel.LinkNavigateCommand), "@NotificationDataList[0][1]");
        await Until(() => screen.ViewModel is SearchJobDetailViewModel { JobReference: "US1001" });
        Assert.Equal("US1001", (screen.ViewModel as SearchJobDetailViewModel)?.JobReference);
    }

    [Fact]
    public async Task The_account_menu_entries_open_their_screens()
    {
        var screen = await Unlock((await SignUp()).Folder);
        await OpenAccountMenu(screen);
        // Keys are the menu items' MenuType numbers; values are the view model each item must
        // open.
        var expected = new Dictionary<int, Type>
        {
            [5] = typeof(UserProfileViewModel),
            [15] = typeof(SavedJobViewModel),
            [12] = typeof(JobAlertsViewModel),
            [11] = typeof(DocumentCategoryViewModel),
            [6] = typeof(SettingsViewModel),
            [7] = typeof(FaqViewModel),
            [8] = typeof(FeedbackViewModel),
            [14] = typeof(SmartNudgesViewModel),
        };

        foreach (var (menuType, screenType) in expected)
        {
            var menu = (SelmeTecViewModel)screen.ViewModel;
            // Single throws unless exactly one menu item has that MenuType.
            screen.Tap(menu.SelectedFeatureCommand, menu.FeaturesList.Single(item => item.MenuType == menuType));
            // Looks through the whole stack, so the screen only has to have been opened, even with
            // something above it.
            await Until(() => Stack().Any(page => page.GetType() == screenType));
            Assert.Contains(Stack(), page => page.GetType() == screenType);
            await screen.SettleAsync();
            screen.Back();
            await Until(() => screen.ViewModel is SelmeTecViewModel);
        }

        // Headers taken after every entry has been opened and closed, to check that reopening the
        // menu builds the same list.
        var titles = ((SelmeTecViewModel)screen.ViewModel).FeaturesList.Select(item => item.CellHeader).ToList();
        screen.Back();
        await Until(() => screen.ViewModel is DashboardViewModel);
        await screen.SettleAsync();
        await OpenAccountMenu(screen);
        Assert.Equal(titles, ((SelmeTecViewModel)screen.ViewModel).FeaturesList.Select(item => item.CellHeader));
    }

    [Fact]
    public async Task Changing_the_language_restarts_the_configuration_in_that_language()
    {
        var screen = await Unlock((await SignUp(country: "PL")).Folder);
        await OpenSettings(screen);
        var shown = new List<string>();
        CalreTix.Stubs.Host.Device.Show = shown.Add;
        try
        {
            screen.Run(nameof(SettingsViewModel.TermsAndConditionCommand), null);
            screen.Run(nameof(SettingsViewModel.PrivacyPolicyCommand), null);
            // The two links may report in either order; the wait ends once both have.
            await Until(() => shown.Count == 2);
        }
        finally
        {
            CalreTix.Stubs.Host.Device.Show = Console.WriteLine;
        }
        // Order sorts the messages, so "privacy" comes before "terms" whichever was shown first.
        Assert.Equal(["[opens https://help.example/privacy]", "[opens https://help.example/terms]"], shown.Order());

        var settings = (SettingsViewModel)screen.ViewModel;
        // Any language other than the current one, chosen by comparing each entry's Data to
        // LanguageCode.
        var other = settings.Languages.First(language => (string)language.Data != settings.LanguageCode);
        screen.Tap(settings.ApplyLanguageChanged, other);
        // The configuration page appearing in the stack shows that the configuration ran again;
        // the dashboard must then carry the new language code.
        await Until(() => Stack().Any(page => page is AppConfigurationViewModel) && screen.ViewModel is DashboardViewModel { IsBusy: false });
        Assert.Equal(other.Data, ((DashboardViewModel)screen.ViewModel).LanguageCode);
    }

    [Fact]
    public async Task The_address_is_saved_to_the_profile_and_shown_on_reopening_with_each_country_listed_once()
    {
        var screen = await Unlock((await SignUp()).Folder);
        await OpenAccountMenu(screen);
        screen.Tap(((SelmeTecViewModel)screen.ViewModel).NavigateToUserProfileCommand);
        await Until(() => screen.ViewModel is UserProfileViewModel { IsBusy: false, SelectedCity: not null });
        await screen.SettleAsync();
        var countries = ((UserProfileViewModel)screen.ViewModel).Countries;
        // A country listed twice would make the count larger than the count of distinct Ids.
        Assert.Equal(countries.Count, countries.DistinctBy(country => country.Id).Count());
        var shown = new List<string>();
        CalreTix.Stubs.Host.Device.Show = shown.Add;
        try
        {
            // Edit mode is needed before the address fields are set; SaveCommand then stores them.
            screen.Run(nameof(UserProfileViewModel.EditCommand), null);
            screen.Set(nameof(UserProfileViewModel.AddressLine1), "1 Main St");
            screen.Set(nameof(UserProfileViewModel.AddressLine2), "Apt 2");
            screen.Set(nameof(UserProfileViewModel.ZipCode), "60601");
            screen.Run(nameof(UserProfileViewModel.SaveCommand), null);
            // Saving is taken as done once edit mode has ended and the page is no longer busy.
            await Until(() => screen.ViewModel is UserProfileViewModel { EditMode: false, IsBusy: false });
        }
        finally
        {
            CalreTix.Stubs.Host.Device.Show = Console.WriteLine;
        }

        // The device is expected to show a message containing "ProfileUpdated" after saving.
        Assert.Contains(shown, text => text.Contains("ProfileUpdated"));
        // The third line combines the profile's city and state with the new zip code.
        Assert.Equal(["1 Main St", "Apt 2", "Chicago, Illinois 60601"], ((UserProfileViewModel)screen.ViewModel).AddressList.Select(line => line.Name));
        screen.Back();
        await Until(() => screen.ViewModel is SelmeTecViewModel);
        screen.Tap(((SelmeTecViewModel)screen.ViewModel).NavigateToUserProfileCommand);
        await Until(() => screen.ViewModel is UserProfileViewModel { IsBusy: false, SelectedCity: not null });
        // Reopened from the menu, the profile must show the saved address again, as loaded back
        // from the profile.
        Assert.Equal(["1 Main St", "Apt 2", "Chicago, Illinois 60601"], ((UserProfileViewModel)screen.ViewModel).AddressList.Select(line => line.Name));
    }

    [Fact]
    public async Task An_outdated_app_is_asked_to_update_from_the_store()
    {
        // A server of its own whose version rule gives 99.0 as the latest version, so the
        // installed app counts as outdated.
        using var outdated = ApiServer.WithData(data =>
        {
            var rule = JsonNode.Parse(File.ReadAllText(Path.Combine(data, "appversion.json")))!;
            rule["LatestVersion"] = "99.0";
            File.WriteAllText(Path.Combine(data, "appversion.json"), rule.ToJsonString());
        });
        var screen = new Screen(Phone.Start(Directory.CreateTempSubdirectory("phone").FullName));
        await Until(() => screen.ViewModel is AppUpdateViewModel);

        var prompt = Assert.IsType<AppUpdateViewModel>(screen.ViewModel);
        // With a cancel button the update is optional, which lets the test close it and go on to
        // the country selection.
        Assert.True(prompt.ShowCancelButton);
        var shown = new List<string>();
        CalreTix.Stubs.Host.Device.Show = shown.Add;
        try
        {
            screen.Run(nameof(AppUpdateViewModel.OpenStoreCommand), null);
            await Until(() => shown.Count > 0);
        }
        finally
        {
            CalreTix.Stubs.Host.Device.Show = Console.WriteLine;
        }
        // The store link is expected to lead to the Google Play store.
        Assert.StartsWith("[opens https://play.google.com/", shown[0]);
        screen.Run(nameof(AppUpdateViewModel.CloseAppUpdateViewCommand), null);
        await Until(() => screen.ViewModel is CountrySelectionViewModel);
    }

    [Fact]
    public async Task The_associate_information_opens_its_web_page()
    {
        var screen = await Unlock((await SignUp()).Folder);
        var dashboard = (DashboardViewModel)screen.ViewModel;

        // The dashboard tile with MenuType 19 is the associate information.
        screen.Tap(dashboard.SelectedFeatureCommand, dashboard.AppModuleList.Single(item => item.MenuType == 19));
        await Until(() => screen.ViewModel is AssociateInfoDetailPageViewModel { IsBusy: false, WebNavigationUrl: not null });
        Assert.Equal("https://portal.example/associate", ((AssociateInfoDetailPageViewModel)screen.ViewModel).WebNavigationUrl);
    }

    /// <summary>
    /// A first start to the end of the PIN set-up: the country (the US unless told), the sign-in and
    /// the PIN 12345.
    /// </summary>
    private static async Task<(string Folder, Screen Screen)> SignUp(Action<IServiceCollection> services = null, string country = "US")
    {
        var (folder, screen) = await SignIn(services, country);
        screen.Set(nameof(PinSetViewModel.PinCode), "12345");
        screen.Run(nameof(PinSetViewModel.ConfirmCommand), "12345");
        screen.Run(nameof(PinSetViewModel.ConfirmButtonCommand), null);
        // Either screen can follow the PIN: the biometric set-up appears before the end when the
        // device has something enrolled.
        await Until(() => screen.ViewModel is SetupDoneViewModel or BiometricSetViewModel);
        await screen.SettleAsync();
        return (folder, screen);
    }

    /// <summary>
    /// A first start to the PIN set-up: the country and the sign-in.
    /// </summary>
    private static async Task<(string Folder, Screen Screen)> SignIn(Action<IServiceCollection> services = null, string country = "US")
    {
        var folder = Directory.CreateTempSubdirectory("phone").FullName;
        // Login is given the started phone and the country to choose before the sign-in is tapped.
        var screen = await Login(Phone.Start(folder, services), country);
        screen.Run(nameof(LoginViewModel.SignInCommand), null);
        await Until(() => screen.ViewModel is PinSetViewModel);
        return (folder, screen);
    }

    /// <summary>
    /// The next start of the phone, unlocked with the PIN: the dashboard.
    /// </summary>
    private static async Task<Screen> Unlock(string folder, Action<IServiceCollection> services = null)
    {
        // The same folder as the set-up, so the app asks for the PIN instead of starting over.
        var screen = new Screen(Phone.Start(folder, services));
        await Until(() => screen.ViewModel is PinLoginViewModel);
        screen.Set(nameof(PinLoginViewModel.PinCode), "12345");
        // A non-empty FirstName shows that the worker's profile has reached the dashboard.
        await Until(() => screen.ViewModel is DashboardViewModel { IsBusy: false, FirstName.Length: > 0 });
        await screen.SettleAsync();
        return screen;
    }

    private static async Task OpenAccountMenu(Screen screen)
    {
        // The footer block's command reached from the view model on top, which must derive from
        // BaseViewModel.
        screen.Tap(((BaseViewModel)screen.ViewModel).MivarexFooterBlockVm.SelmeTecCommand);
        await Until(() => screen.ViewModel is SelmeTecViewModel { IsBusy: false, FeaturesList.Count: > 0 });
    }

    private static async Task OpenSettings(Screen screen)
    {
        await OpenAccountMenu(screen);
        screen.Tap(((SelmeTecViewModel)screen.ViewModel).NavigateToSettingsCommand);
        await Until(() => screen.ViewModel is SettingsViewModel { IsBusy: false, LanguageCode.Length: > 0 });
        await screen.SettleAsync();
    }

    private static string Country(Screen screen, string code)
        => $"@CountryList[{((CountrySelectionViewModel)screen.ViewModel).CountryList.ToList().FindIndex(country => country.CountryCode == code)}]";

    /// <summary>
    /// The view models of the pages the app has opened, the first at the bottom.
    /// </summary>
    private static object[] Stack() => Shell.Current.Navigation.NavigationStack.Select(page => page?.BindingContext).OfType<object>().ToArray();

    /// <summary>
    /// The phone's device with a face enrolled (CALRETIX_BIOMETRIC=face).
    /// </summary>
    private static void EnrolledFace(IServiceCollection services) => services.AddSingleton<IFaceAndBiometric>(new FaceAndBiometric(FaceBiometricType.FaceRecognition));
}
