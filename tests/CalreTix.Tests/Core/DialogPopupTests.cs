using System.Windows.Input;
using CalreTix.BusinessLogic.Exceptions;
using CalreTix.BusinessLogic.Services.Interfaces.Azure;
using CalreTix.Core;
using CalreTix.Core.Models.Parameters;
using CalreTix.Core.Services.Interfaces;
using CalreTix.Core.ViewModels;
using CalreTix.Core.Views.Popup;
using CommunityToolkit.Maui;
using Microsoft.Extensions.DependencyInjection;
using static CalreTix.BusinessLogic.Constants;

namespace CalreTix.Tests.Core;

[CollectionDefinition(nameof(DialogPopupTests), DisableParallelization = true)]
[Collection(nameof(DialogPopupTests))]
public class DialogPopupTests
{
    [Fact]
    public async Task A_dialog_answers_what_its_callers_check_for_the_button_that_closed_it()
    {
        var services = MauiProgram.CreateMauiApp(platform => platform
            .AddSingleton<IKeyboardService, Keyboard>()
            .AddSingleton<IAnalyticsService, Analytics>()
            .AddSingleton<IAlertService, Alerts>()
            .AddSingleton<IJailBreakService, NotRooted>()
            .AddSingleton<IAzureB2CPublicClientService, SignedOut>()).Services;
        IPlatformApplication.Current = new Platform(services);
        var navigation = services.GetRequiredService<INavigationService>();

        // The onboarding submit confirmation: submit, leave without submitting, or a close that records no button.
        async Task<object> Answer(Func<DialogViewModel, ICommand> button)
        {
            var shown = navigation.ShowPopupAsync<DialogViewModel>(
                viewModel => viewModel.Prepare(new DialogViewParameterModel(null, TypeButton.TwoButtonCloseRight, string.Empty, "OnboardingSubmitConfirmation")),
                new PopupClear { ReturnData = ReturnButton.Cancel });
            var popup = PopupService.OpenPopups.OfType<DialogPopup>().Single();
            button((DialogViewModel)popup.BindingContext).Execute(null);
            return await shown.WaitAsync(TimeSpan.FromSeconds(5));
        }

        Assert.Equal(ReturnButton.Confirm, await Answer(dialog => dialog.SubmitMoreCommand));
        Assert.Equal(ReturnButton.Ok, await Answer(dialog => dialog.CloseBtnCommand));
        Assert.Equal(ReturnButton.Cancel, await Answer(dialog => dialog.UploadMoreCommand));
    }

    private sealed class Platform(IServiceProvider services) : IPlatformApplication
    {
        public IServiceProvider Services => services;

        public IApplication Application => null;
    }

    private sealed class Keyboard : IKeyboardService
    {
        public void HideKeyboard()
        {
        }
    }

    private sealed class SignedOut : IAzureB2CPublicClientService
    {
        public Task AcquireTokenAsync(string authority, string twoLetterISOLanguageName, bool isSocialLogin = false) => Task.CompletedTask;

        public Task<Microsoft.Identity.Client.AuthenticationResult> AcquireTokenSilentAsync() => Task.FromResult<Microsoft.Identity.Client.AuthenticationResult>(null);

        public Task AcquireTokenWhileLoginAsync(string authority, string twoLetterISOLanguageName, bool isSocialLogin = false, string domain = "") => Task.CompletedTask;

        public Task ClearCacheAsync() => Task.CompletedTask;

        public void StartLogin()
        {
        }

        public Task SetPublicClientApplication(string countryCode) => Task.CompletedTask;
    }

    private sealed class NotRooted : IJailBreakService
    {
        public bool IsDeviceRooted() => false;
    }

    private sealed class Alerts : IAlertService
    {
        public Task ShowAlert(string title, string message) => Task.CompletedTask;

        public void ShowToastAlert(string message)
        {
        }

        public Task<bool> ShowConfirmationDialog(string message, string title, string buttonText, string cancelbuttonText) => Task.FromResult(false);

        public void CloseDialog()
        {
        }

        public Task<bool> ShowInformationDialog(string message, string title, string okButtonText) => Task.FromResult(false);
    }

    private sealed class Analytics : IAnalyticsService
    {
        public string ModuleName { get; set; }

        public string UserRegion { get; set; }

        public string UserStatus { get; set; }

        public string LoginUser_type { get; set; }

        public void LogAnalytics(string name, Dictionary<string, object> value = null)
        {
        }

        public void LogUserProperties(string userType)
        {
        }

        public void LogException(string name, CustomHttpRequestException ex)
        {
        }

        public void SetUserId(string userId)
        {
        }

        public void Init()
        {
        }

        public void Start()
        {
        }

        public void Stop()
        {
        }
    }
}
