/*
 * Drives the app's metadata-built forms on a simulated phone: the sign-in's additional-information
 * popup, the onboarding form, and the My information steps. Each test starts its own phone in a
 * fresh temporary folder, walks it to the right screen through the helpers at the bottom, then
 * sets field values and runs commands by name the way a user would. It waits with Until for the
 * view model each action leads to. Fields are found by their metadata number through Field, across
 * every window of a step. Onboarding and My information answers are checked by leaving and
 * reopening the form.
 */
using CalreTix.BusinessLogic.Services.Interfaces;
using CalreTix.Core.BlockModels;
using CalreTix.Core.Models.Bindable;
using CalreTix.Core.ViewModels;
using CalreTix.Core.ViewModels.Notifications;
using CalreTix.Core.ViewModels.Onboarding;
using CalreTix.Core.ViewModels.Payslips;
using CalreTix.Core.ViewModels.PinManagement;
using CalreTix.Core.ViewModels.Profile;
using CalreTix.Stubs.Host;
using CalreTix.Tests.Start;
using Microsoft.Extensions.DependencyInjection;
using static CalreTix.Tests.Start.StartTests;
using Device = CalreTix.Stubs.Host.Device;

namespace CalreTix.Tests.Forms;

/// <summary>
/// The forms the app builds from the API's metadata, filled in as the user types and taps on the
/// phone (a field's value is what its view binds).
/// </summary>
[Collection(nameof(PhoneCollection))]
public class FormsTests(ApiServer api)
{
    /// <summary>
    /// Country codes that pick both the entry on the country selection screen and, through
    /// StartTests.Dashboard, the default worker named after them.
    /// </summary>
    private const string Netherlands = "NL", Poland = "PL", Spain = "ES";

    /// <summary>
    /// Runs for the Netherlands and Spain, whose sign-in asks for additional information because
    /// this local sign-in path saves no consents version beforehand.
    /// </summary>
    [Theory]
    [InlineData(Netherlands)]
    [InlineData(Spain)]
    public async Task Signing_in_asks_the_additional_information_and_goes_on_to_the_pin(string country)
    {
        // SignIn waits for either the popup or the PIN screen, so the type assertion below is what
        // proves the popup appeared.
        var (_, screen) = await SignIn(country);

        var popup = Assert.IsType<DefaultPopupViewModel>(screen.ViewModel);
        Assert.Contains(popup.PopupStepData.Fields, field => field is MivarexTextboxBlockModel);
        await AnswerAdditionalInformation(screen);
        Assert.IsType<PinSetViewModel>(screen.ViewModel);
    }

    [Fact]
    public async Task The_spanish_onboarding_is_filled_window_by_window_with_a_child_submitted_and_comes_back_on_reopening()
    {
        // This local Dashboard answers the additional-information popup when it comes, unlike
        // StartTests.Dashboard, which skips it by saving the consents first.
        var (_, screen) = await Dashboard(Spain);
        // Leaving the form by its back button brings back a dashboard that is not busy.
        screen.Run("NavigateToOnboardingCommand", null);
        // Steps.Count > 0 and IsBusy false mean the form has loaded, so the back button acts on a
        // finished screen.
        await Until(() => screen.ViewModel is OnboardingFormViewModel { Steps.Count: > 0, IsBusy: false });
        screen.Run(nameof(OnboardingFormViewModel.BackButtonCommand), null);
        await Until(() => screen.ViewModel is DashboardViewModel);
        await screen.SettleAsync();
        Assert.False(((DashboardViewModel)screen.ViewModel).IsBusy);
        var steps = await Onboarding(screen);

        // Field 111 is the upload control of the first window; it is kept so its SelectedFileData
        // can be watched after the popup closes.
        var upload = (MivarexButtonControlBlockModel)Field(steps, 111);
        screen.Tap(upload.UploadButton_TappedCommand);
        await Until(() => screen.ViewModel is DefaultPopupViewModel { IsUploadPopup: true });
        // The phone stub hands out queued paths when the app picks a file, so the file must be
        // queued before the attach command runs.
        Device.PickedFiles.Enqueue(NewFile("dni-front.pdf"));
        screen.Run(nameof(DefaultPopupViewModel.AttachDocumentCommand), null);
        await Until(() => ((DefaultPopupViewModel)screen.ViewModel).DocumentData?.FileName != null);
        screen.Run(nameof(DefaultPopupViewModel.SubmitCommand), null);
        // Submitting the popup is what puts the picked file into the form's upload control.
        await Until(() => upload.SelectedFileData?.FileName == "dni-front.pdf");
        // Windows count from 1, as the failed Next in the upload test shows, so this moves from
        // window 1 to 2.
        await Next(screen, steps, 2);
        // These values are read back after reopening; the date 1990-12-25 comes back as the text
        // "25/12/1990".
        Field(steps, 91).Text = "281234567840";
        Field(steps, 92).Text = "ES9121000418450200051332";
        ((MivarexDatePickerBlockModel)Field(steps, 93)).SelectedDate = new DateTime(1990, 12, 25);
        await Next(screen, steps, 3);
        Field(steps, 101).Text = "Calle Mayor 1";
        Field(steps, 103).Text = "28013";
        await Next(screen, steps, 4);
        var children = (AutoSuggestionBlockModel)Field(steps, 132);
        // The second suggestion is tapped, passing the suggestion item itself as the command's
        // argument.
        screen.Tap(children.SuggetionTappedCommand, children.DataSource[1]);
        var descendants = (MivarexButtonListBlockModel)Field(steps, 129);
        // The dashed-border button of the list's first entry opens a popup numbered 1 for adding a
        // child.
        screen.Tap(((MivarexButtonControlBlockModel)descendants.MivarexButtonBlockModelList[0]).DashedBorderButton_TappedCommand);
        await Until(() => screen.ViewModel is DefaultPopupViewModel { Number: 1, IsBusy: false });
        ((DefaultPopupViewModel)screen.ViewModel).PopupStepData.Fields[0].Text = "2019";
        screen.Run(nameof(DefaultPopupViewModel.SubmitCommand), null);
        // After the popup's submit, the first list entry is replaced by a card, whose SubText1 is
        // checked as "2019" after reopening.
        await Until(() => descendants.MivarexButtonBlockModelList[0] is DynamicCardViewBlockModel);
        await Next(screen, steps, 5);
        var familySituation = (MivarexRadioButtonGroupBlockModel)Field(steps, 121);
        // Selecting the first radio option is read back after reopening as the text "Single", with
        // that option selected.
        screen.Tap(familySituation.RadioButtonClickCommand, familySituation.StaticData[0]);
        screen.Tap(((MivarexCheckboxBlockModel)Field(steps, 122)).CheckBoxSelectedCommand);
        // Closing the submit confirmation leaves the last window ready to go on.
        screen.Run(nameof(steps.NextButtonClickedCommand), null);
        // The first submit is deliberately abandoned at the confirmation dialog, so the second
        // round below checks that the form can still be submitted.
        await Until(() => screen.ViewModel is DefaultPopupViewModel);
        screen.Run(nameof(DefaultPopupViewModel.SubmitCommand), null);
        await Until(() => screen.ViewModel is DialogViewModel { MessageDetails: "OnboardingSubmitConfirmation" });
        screen.Run(nameof(DialogViewModel.CloseBtnCommand), null);
        // Waits for the same step instance to come back with its continue flag cleared, since a
        // set flag would block the next attempt.
        await Until(() => screen.ViewModel == steps && !steps.IsContinueButtonClicked);
        Assert.False(steps.IsContinueButtonClicked);
        screen.Run(nameof(steps.NextButtonClickedCommand), null);
        await Until(() => screen.ViewModel is DefaultPopupViewModel);
        screen.Run(nameof(DefaultPopupViewModel.SubmitCommand), null);
        // This time both dialogs are confirmed, which sends the form.
        await Submitted(screen);

        await Until(() => screen.ViewModel is DashboardViewModel);
        await screen.SettleAsync();
        var reopened = await Onboarding(screen);
        // The reopened upload shows "onboarding-1.pdf", not the picked "dni-front.pdf", so the
        // name is the one the form reloads rather than the local file name.
        Assert.Equal("onboarding-1.pdf", Field(reopened, 111).SelectedFileData.FileName);
        // Fields 91 to 121 are checked as their displayed texts, so the date and radio group come
        // back in their text form.
        Assert.Equal(["281234567840", "ES9121000418450200051332", "25/12/1990", "Single"], new[] { 91, 92, 93, 121 }.Select(number => Field(reopened, number).Text));
        Assert.True(Field(reopened, 122).IsChecked);
        Assert.True(Field(reopened, 121).StaticData[0].IsSelected);
        Assert.Equal("2019", ((DynamicCardViewBlockModel)((MivarexButtonListBlockModel)Field(reopened, 129)).MivarexButtonBlockModelList[0]).SubText1);
    }

    /// <summary>
    /// While the server below lives, it points CALRETIX_API_URL at itself; disposing it at the end
    /// of the test restores the shared server's URL.
    /// </summary>
    [Fact]
    public async Task A_document_and_a_photo_are_attached_in_the_upload_popup_and_the_step_goes_on_with_the_file()
    {
        // A server of its own, so that no document is on file before this test.
        using var server = ApiServer.WithData(_ => { });
        // StartTests.Dashboard is called by its full name because the local Dashboard hides it; it
        // also returns the phone folder that Downloads is checked under.
        var (_, folder, screen) = await StartTests.Dashboard("ES");
        var steps = await Onboarding(screen);
        var upload = (MivarexButtonControlBlockModel)Field(steps, 111);
        // Moving on before a file is chosen must set the upload control's error and leave the step
        // on window 1.
        screen.Run(nameof(steps.NextButtonClickedCommand), null);
        await Until(() => !string.IsNullOrEmpty(upload.Error));
        Assert.Equal(1, steps.CurrentIndex);

        screen.Tap(upload.UploadButton_TappedCommand);
        await Until(() => screen.ViewModel is DefaultPopupViewModel { IsUploadPopup: true });
        var popup = (DefaultPopupViewModel)screen.ViewModel;
        Device.PickedFiles.Enqueue(NewFile("dni-front.pdf"));
        screen.Run(nameof(popup.AttachDocumentCommand), null);
        await Until(() => popup.DocumentData?.FileName == "dni-front.pdf");
        screen.Run(nameof(popup.PreviewDocumentCommand), null);
        // Previewing writes the attached document to the Downloads folder inside the phone's
        // folder.
        await Until(() => File.Exists(Path.Combine(folder, "Downloads", "dni-front.pdf")));
        // The attachment is cleared before the photo, and the photo is also taken from the
        // picked-files queue.
        screen.Run(nameof(popup.ClearAttachmentCommand), null);
        Device.PickedFiles.Enqueue(NewFile("dni-photo.png"));
        screen.Run(nameof(popup.TakePhotoCommand), null);
        await Until(() => popup.DocumentData?.FileName == "dni-photo.png");
        screen.Run(nameof(popup.SubmitCommand), null);

        await Until(() => upload.SelectedFileData?.FileName == "dni-photo.png");
        await Next(screen, steps, 2);
    }

    /// <summary>
    /// The expected value is the first field of My information's first step for that country's
    /// worker.
    /// </summary>
    [Theory]
    [InlineData(Netherlands, "Daan")]
    [InlineData(Poland, "+48 600 100 200")]
    public async Task My_information_shows_the_fields_of_a_window(string country, string firstValue)
    {
        var (_, screen) = await Dashboard(country);
        // Commands named as strings are run on the current view model; this one opens the account
        // menu that My information is reached from.
        screen.Run("GotoSelmeTecCommand", null);
        await Until(() => screen.ViewModel is SelmeTecViewModel);
        screen.Run("NavigateToUserProfileCommand", null);
        await Until(() => screen.ViewModel is ProfileViewModel { Steps.Count: > 0, IsBusy: false });

        screen.Tap(((ProfileViewModel)screen.ViewModel).Steps[0].ItemTappedCommand);
        await Until(() => screen.ViewModel is OnboardingStepViewModel { IsBusy: false });
        var fields = ((OnboardingStepViewModel)screen.ViewModel).BaseWindowItemSource[0].Fields;
        Assert.Equal(firstValue, fields[0].Text);
        // Every field must be built as a specific block type; a plain BaseBlockModel would mean
        // the metadata type was not mapped.
        Assert.All(fields, field => Assert.NotEqual(typeof(BaseBlockModel), field.GetType()));
    }

    [Fact]
    public async Task The_polish_worker_s_tax_and_other_details_show_the_office_data_read_only()
    {
        var (_, screen) = await Dashboard(Poland);
        screen.Run("GotoSelmeTecCommand", null);
        await Until(() => screen.ViewModel is SelmeTecViewModel);
        screen.Run("NavigateToUserProfileCommand", null);
        await Until(() => screen.ViewModel is ProfileViewModel { Steps.Count: > 0, IsBusy: false });

        // Steps[2] is the tax window; the test waits for IsProfileDataUpdatedToModel so the office
        // data is already in the fields.
        screen.Tap(((ProfileViewModel)screen.ViewModel).Steps[2].ItemTappedCommand);
        await Until(() => screen.ViewModel is OnboardingStepViewModel { IsProfileDataUpdatedToModel: true, IsBusy: false });
        var tax = (OnboardingStepViewModel)screen.ViewModel;
        var fields = tax.BaseWindowItemSource[0].Fields;
        // Fields 0, 1 and 3 hold texts, while field 2 is hidden; IsBottomPresent false means the
        // step has no bottom buttons.
        Assert.Equal(["1/ 12 kwoty zmniejszającej podatek", "Normalny", "01.01.2024   to   31.12.2026"], new[] { 0, 1, 3 }.Select(i => fields[i].Text));
        Assert.False(fields[2].IsVisible);
        Assert.False(tax.IsBottomPresent);

        screen.Back();
        await Until(() => screen.ViewModel is ProfileViewModel);
        screen.Tap(((ProfileViewModel)screen.ViewModel).Steps[1].ItemTappedCommand);
        await Until(() => screen.ViewModel is OnboardingStepViewModel { IsProfileDataUpdatedToModel: true, IsBusy: false });
        var account = ((OnboardingStepViewModel)screen.ViewModel).BaseWindowItemSource[0].Fields[0];
        // The account number is checked in its spaced form after the eye button is tapped.
        screen.Tap(((DynamicLabelBlockModel)account).EyeButtonCommand);
        Assert.Equal("61 1090 1014 0000 0712 1981 2874", account.Text);
        Assert.False(((OnboardingStepViewModel)screen.ViewModel).IsBottomPresent);
    }

    [Fact]
    public async Task A_birth_date_picked_in_my_information_is_saved_and_shown_on_reopening()
    {
        var (_, _, screen) = await StartTests.Dashboard("NL");
        screen.Run("GotoSelmeTecCommand", null);
        var personal = await MyInformation(screen, 0);
        // The date is passed as the command argument, as the picker would pass it, and is shown
        // back as "23/11/1991".
        screen.Tap(((MivarexDatePickerBlockModel)Field(personal, 14)).DatePickerControl_DateSelectedCommand, new DateTime(1991, 11, 23));
        screen.Run(nameof(personal.NextButtonClickedCommand), null);
        await Submitted(screen);

        await Until(() => screen.ViewModel is ProfileViewModel);
        // Closing the profile returns to the account menu, which MyInformation accepts as a
        // starting point.
        screen.Run("CloseCommand", null);
        Assert.Equal("23/11/1991", Field(await MyInformation(screen, 0), 14).Text);
    }

    [Fact]
    public async Task An_address_change_requested_in_my_information_becomes_the_address_and_the_old_one_its_history()
    {
        var (_, _, screen) = await StartTests.Dashboard("NL");
        screen.Run("GotoSelmeTecCommand", null);
        var address = await MyInformation(screen, 2);
        screen.Run(nameof(address.ButtonClickedCommand), null);
        await Until(() => screen.ViewModel is DefaultPopupViewModel { IsAddAddressPopup: true, IsBusy: false });
        var change = (DefaultPopupViewModel)screen.ViewModel;
        (change.PopupStepData.Fields[0].Text, change.PopupStepData.Fields[1].Text, change.PopupStepData.Fields[2].Text) = ("Damrak 1", "1012 LG", "Amsterdam");
        screen.Tap(((MivarexDatePickerBlockModel)change.PopupStepData.Fields[3]).DatePickerControl_DateSelectedCommand, DateTime.Today);
        screen.Run(nameof(change.SubmitCommand), null);
        await Until(() => screen.ViewModel is DialogViewModel);
        screen.Run(nameof(DialogViewModel.CloseBtnCommand), null);
        await Until(() => screen.ViewModel == address);
        // Going back from the changed address asks through a dialog, which SubmitMoreCommand
        // confirms.
        screen.Back();
        await Until(() => screen.ViewModel is DialogViewModel);
        screen.Run(nameof(DialogViewModel.SubmitMoreCommand), null);

        var reopened = await MyInformation(screen, 2);
        var history = reopened.BaseWindowItemSource[0].Fields[2];
        // The history button, field 2, only becomes visible once an earlier address exists.
        await Until(() => history.IsVisible);
        Assert.Equal(["Damrak 1"], Cards(reopened.BaseWindowItemSource[0].Fields[0]));
        screen.Tap(((MivarexButtonControlBlockModel)history).PrimaryButton_TappedCommand);
        await Until(() => screen.ViewModel is DefaultPopupViewModel { IsAddAddressHistory: true, IsBusy: false });
        // The history popup lists the address that was current before the change.
        Assert.Equal(["Prinsengracht 100"], Cards(((DefaultPopupViewModel)screen.ViewModel).PopupStepData.Fields[0]));
    }

    [Fact]
    public async Task An_emergency_contact_added_in_my_information_comes_back_on_reopening()
    {
        var (_, _, screen) = await StartTests.Dashboard("NL");
        screen.Run("GotoSelmeTecCommand", null);
        var contacts = await MyInformation(screen, 3);
        // Field 2 of the contacts window is the button that opens the new-contact popup.
        screen.Tap(((MivarexButtonControlBlockModel)contacts.BaseWindowItemSource[0].Fields[2]).PrimaryButton_TappedCommand);
        await Until(() => screen.ViewModel is DefaultPopupViewModel { IsBusy: false, PopupStepData: not null });
        var contact = (DefaultPopupViewModel)screen.ViewModel;
        (contact.PopupStepData.Fields[1].Text, contact.PopupStepData.Fields[2].Text) = ("Jan de Vries", "+31 6 11122233");
        screen.Run(nameof(contact.SubmitCommand), null);
        // A toast is shown after the submit before the screen returns to the same contacts step.
        await Until(() => screen.ViewModel is ToastPopupViewModel);
        await Until(() => screen.ViewModel == contacts);

        screen.Back();
        await Until(() => screen.ViewModel is ProfileViewModel);
        screen.Run("CloseCommand", null);
        // The reopened list holds the worker's existing contact followed by the new one.
        Assert.Equal(["Eva de Vries", "Jan de Vries"], Cards((await MyInformation(screen, 3)).BaseWindowItemSource[0].Fields[0]));
    }

    /// <summary>
    /// Each call starts a new phone in a new temporary folder, so no consents or PIN from another
    /// test are on it.
    /// </summary>
    private static async Task<(Phone, Screen)> SignIn(string country)
    {
        var phone = Phone.Start(Directory.CreateTempSubdirectory("phone").FullName);
        var screen = await Login(phone, country);
        screen.Run("SignInCommand", null);
        // Ends either on a loaded additional-information popup or on the PIN screen, whichever the
        // sign-in leads to.
        await Until(() => screen.ViewModel is DefaultPopupViewModel { IsBusy: false, PopupStepData: not null } or PinSetViewModel);
        await screen.SettleAsync();
        return (phone, screen);
    }

    /// <summary>
    /// Types into the sign-in popup's text fields, ticks its consents and submits it.
    /// </summary>
    private static async Task AnswerAdditionalInformation(Screen screen)
    {
        foreach (var field in ((DefaultPopupViewModel)screen.ViewModel).PopupStepData.Fields)
        {
            // Every text box gets the same value, and every consent is ticked by passing true to
            // its command.
            if (field is MivarexTextboxBlockModel text) text.Text = "1015EA";
            if (field is SearchConsentBlockModel consent) screen.Tap(consent.CheckedChangedCommand, true);
        }
        screen.Run(nameof(DefaultPopupViewModel.SubmitCommand), null);
        await Until(() => screen.ViewModel is PinSetViewModel);
    }

    private static async Task<(Phone, Screen)> Dashboard(string country)
    {
        var (phone, screen) = await SignIn(country);
        // Only answers the popup when the sign-in showed one, so countries whose sign-in goes
        // straight to the PIN screen also work.
        if (screen.ViewModel is DefaultPopupViewModel)
        {
            await AnswerAdditionalInformation(screen);
        }
        // The PIN is typed, confirmed with the same value, and then the confirm button is pressed,
        // in that order.
        screen.Set(nameof(PinSetViewModel.PinCode), "12345");
        screen.Run(nameof(PinSetViewModel.ConfirmCommand), "12345");
        screen.Run(nameof(PinSetViewModel.ConfirmButtonCommand), null);
        await Until(() => screen.ViewModel is SetupDoneViewModel);
        await GetStarted(screen);
        return (phone, screen);
    }

    /// <summary>
    /// Opens the onboarding form from the dashboard and taps its first step.
    /// </summary>
    private static async Task<OnboardingStepViewModel> Onboarding(Screen screen)
    {
        screen.Run("NavigateToOnboardingCommand", null);
        // Steps[0] can only be tapped once the step list has loaded and the form is not busy.
        await Until(() => screen.ViewModel is OnboardingFormViewModel { Steps.Count: > 0, IsBusy: false });
        screen.Tap(((OnboardingFormViewModel)screen.ViewModel).Steps[0].ItemTappedCommand);
        await Until(() => screen.ViewModel is OnboardingStepViewModel);
        await screen.SettleAsync();
        return (OnboardingStepViewModel)screen.ViewModel;
    }

    /// <summary>
    /// Opens My information from the account menu, or from itself, and taps a step.
    /// </summary>
    private static async Task<OnboardingStepViewModel> MyInformation(Screen screen, int step)
    {
        // After a submit or close, the app may land on either the account menu or the profile, so
        // both are accepted.
        await Until(() => screen.ViewModel is SelmeTecViewModel or ProfileViewModel);
        if (screen.ViewModel is SelmeTecViewModel)
        {
            screen.Run("NavigateToUserProfileCommand", null);
        }
        await Until(() => screen.ViewModel is ProfileViewModel { Steps.Count: > 0, IsBusy: false });
        // The step index is the position in the profile's list, so 0, 2 and 3 select different
        // windows.
        screen.Tap(((ProfileViewModel)screen.ViewModel).Steps[step].ItemTappedCommand);
        await Until(() => screen.ViewModel is OnboardingStepViewModel);
        await screen.SettleAsync();
        return (OnboardingStepViewModel)screen.ViewModel;
    }

    /// <summary>
    /// Confirms the submit of a form and closes the message that it was submitted.
    /// </summary>
    private static async Task Submitted(Screen screen)
    {
        // The two dialogs come in this order, and each is confirmed before the next is awaited.
        foreach (var message in new[] { "OnboardingSubmitConfirmation", "OnboardingSubmissionMessage" })
        {
            // Until returns silently after 30 seconds, so if a dialog never appears, the test
            // fails later on a wrong screen.
            await Until(() => screen.ViewModel is DialogViewModel dialog && dialog.MessageDetails == message);
            screen.Run(nameof(DialogViewModel.SubmitMoreCommand), null);
        }
    }

    private static IEnumerable<string> Cards(BaseBlockModel cardView)
        => ((DynamicCardViewListBlockModel)cardView).DynamicCardViewBlockModels?.Select(card => card.Title) ?? [];

    private static string NewFile(string name)
    {
        // Each file gets its own new temporary folder, so the same name can be made twice; its
        // content is its own name.
        var file = Path.Combine(Directory.CreateTempSubdirectory("files").FullName, name);
        File.WriteAllText(file, name);
        return file;
    }

    private static BaseBlockModel Field(OnboardingStepViewModel steps, int number)
        => steps.BaseWindowItemSource.SelectMany(step => step.Fields).Single(field => field.No == number);

    private static async Task Next(Screen screen, OnboardingStepViewModel steps, int window)
    {
        screen.Run(nameof(steps.NextButtonClickedCommand), null);
        // Also waits for the next flag to clear, so a following Next is not ignored; for example,
        // from window 1, Next(screen, steps, 2) returns once CurrentIndex is 2.
        await Until(() => steps.CurrentIndex == window && !steps.IsNextButtonClicked);
    }
}
