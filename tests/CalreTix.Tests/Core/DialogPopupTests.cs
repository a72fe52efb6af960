/*
 * Opens the onboarding submit confirmation dialog on a started phone three times, pressing a
 * different button each time. It checks the value each press returns to the awaiting caller of
 * ShowPopupAsync.
 */
using CalreTix.Core.Models.Parameters;
using CalreTix.Core.Services.Interfaces;
using CalreTix.Core.ViewModels;
using CalreTix.Stubs.Host;
using CalreTix.Tests.Start;
using Microsoft.Extensions.DependencyInjection;
using static CalreTix.BusinessLogic.Constants;

namespace CalreTix.Tests.Core;

/// <summary>
/// Tests in one xUnit collection share the ApiServer fixture and do not run in parallel with each
/// other.
/// </summary>
[Collection(nameof(PhoneCollection))]
public class DialogPopupTests(ApiServer api)
{
    [Fact]
    public async Task A_dialog_answers_what_its_callers_check_for_the_button_that_closed_it()
    {
        var phone = Phone.Start(Directory.CreateTempSubdirectory("phone").FullName);
        var screen = new Screen(phone);
        // The first screen must settle before a popup is shown over it.
        await screen.SettleAsync();
        var navigation = phone.Services.GetRequiredService<INavigationService>();

        // The onboarding submit confirmation: submit, leave without submitting, or a close that records no button.
        async Task<object> Answer(string button)
        {
            var shown = navigation.ShowPopupAsync<DialogViewModel>(
                viewModel => viewModel.Prepare(new DialogViewParameterModel(null, TypeButton.TwoButtonCloseRight, string.Empty, "OnboardingSubmitConfirmation")),
                new PopupClear { ReturnData = ReturnButton.Cancel });
            // The command is run before the result is awaited. WaitAsync makes a dialog that never
            // closes fail after five seconds instead of hanging the run.
            screen.Run(button, null);
            return await shown.WaitAsync(TimeSpan.FromSeconds(5));
        }

        Assert.Equal(ReturnButton.Confirm, await Answer("SubmitMoreCommand"));
        Assert.Equal(ReturnButton.Ok, await Answer("CloseBtnCommand"));
        Assert.Equal(ReturnButton.Cancel, await Answer("UploadMoreCommand"));
    }
}
