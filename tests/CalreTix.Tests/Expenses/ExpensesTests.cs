/*
 * Drives the expenses screens as the NL worker sees them: each test signs in and opens the list
 * through Expenses, then runs commands or taps on the current screen's view model, waits with
 * Until for the next screen or state, and calls SettleAsync before reading results. Assertions
 * compare declarations by entry number or description, and entry numbers are gathered as sets. The
 * tests share the phone collection's ApiServer, and the stubbed Device is process-wide, so a test
 * that replaces Device.Show restores it in a finally block.
 */
using CalreTix.Core.BlockModels;
using CalreTix.Core.ViewModels;
using CalreTix.Core.Services.Interfaces;
using CalreTix.Core.ViewModels.Expenses;
using CalreTix.Core.ViewModels.Notifications;
using CalreTix.Stubs.Host;
using CalreTix.Tests.Start;
using static CalreTix.Tests.Start.StartTests;
using Device = CalreTix.Stubs.Host.Device;

namespace CalreTix.Tests.Expenses;

/// <summary>
/// Expenses as the NL worker (worker-nl in stubs/Api/data) uses them on the phone: the list, its
/// search and filter, declaring an expense, and a declaration's details.
/// </summary>
[Collection(nameof(PhoneCollection))]
public class ExpensesTests(ApiServer api)
{
    /// <summary>
    /// Assert.Subset takes the expected superset first, so this asserts that 1301 to 1304 are all
    /// in the list, which may also hold other declarations.
    /// </summary>
    [Fact]
    public async Task The_list_holds_this_and_last_months_declarations_and_a_search_matches_the_expense_type_in_any_case()
    {
        var (_, screen) = await Expenses();
        var home = (ExpensesHomeViewModel)screen.ViewModel;
        Assert.Subset(EntryNumbers(home), new HashSet<int> { 1301, 1302, 1303, 1304 });

        // The search is typed in capitals, yet 1303 and 1304 still match. The exact equality below
        // also shows that 1301, 1302 and any other declarations drop out.
        screen.Set(nameof(ExpensesHomeViewModel.SearchText), "MEAL");

        Assert.Equal(new HashSet<int> { 1303, 1304 }, EntryNumbers(home));
    }

    [Fact]
    public async Task The_filter_keeps_the_chosen_statuses_within_a_custom_date_range()
    {
        var (_, screen) = await Expenses();
        // The command only starts navigation, so the filter's view model is read only once the
        // screen shows it.
        screen.Run(nameof(ExpensesHomeViewModel.NavigateToExpenseFilterViewCommand), null);
        await Until(() => screen.ViewModel is ExpenseFilterViewModel);
        var filter = (ExpenseFilterViewModel)screen.ViewModel;

        // FilterItems[0] holds the statuses and FilterItems[1] the date ranges. Tapping Submitted
        // turns it off, which is why 1302 is missing from the result.
        screen.Tap(filter.CheckboxButtonClicCommand, filter.FilterItems[0].FilterItems.Single(status => status.FilterItemName == "Submitted"));
        // The range already chosen is tapped first, then the last entry, the custom range.
        screen.Tap(filter.RadioButtonCommand, filter.FilterItems[1].FilterItems.Single(range => range.IsFilterItemSelected));
        screen.Tap(filter.RadioButtonCommand, filter.FilterItems[1].FilterItems.Last());
        // The custom range runs from day -13 to day -4. That takes in 1301 and day -12 (1302) and
        // leaves out the older 1303 and 1304.
        screen.Tap(filter.MivarexStartDatePickerVm.DatePickerControl_DateSelectedCommand, DateTime.Today.AddDays(-13));
        screen.Tap(filter.MivarexEndDatePickerVm.DatePickerControl_DateSelectedCommand, DateTime.Today.AddDays(-4));
        screen.Run(nameof(ExpenseFilterViewModel.DoneButtonCommand), null);
        // Done returns to the list, which reloads; the list is read only after it is no longer
        // busy and the screen has settled.
        await Until(() => screen.ViewModel is ExpensesHomeViewModel { IsBusy: false });
        await screen.SettleAsync();

        // 1302 (day -12) is submitted; 1303 and 1304 are older.
        Assert.Equal(new HashSet<int> { 1301 }, EntryNumbers((ExpensesHomeViewModel)screen.ViewModel));

        // Back to this and last month: the statuses that had no declaration in the custom range are
        // still chosen, so the approved and disapproved 1303 and 1304 list again.
        screen.Run(nameof(ExpensesHomeViewModel.NavigateToExpenseFilterViewCommand), null);
        await Until(() => screen.ViewModel is ExpenseFilterViewModel);
        filter = (ExpenseFilterViewModel)screen.ViewModel;
        // Same order as before: tap the chosen range, then pick the new one by name.
        screen.Tap(filter.RadioButtonCommand, filter.FilterItems[1].FilterItems.Single(range => range.IsFilterItemSelected));
        screen.Tap(filter.RadioButtonCommand, filter.FilterItems[1].FilterItems.Single(range => range.FilterItemName == "ThisAndLastMonth"));
        screen.Run(nameof(ExpenseFilterViewModel.DoneButtonCommand), null);
        await Until(() => screen.ViewModel is ExpensesHomeViewModel { IsBusy: false });
        await screen.SettleAsync();
        // This is a subset check, so it asserts only that 1301, 1303 and 1304 list again, not that
        // 1302 stays out.
        Assert.Subset(EntryNumbers((ExpensesHomeViewModel)screen.ViewModel), new HashSet<int> { 1301, 1303, 1304 });
    }

    [Fact]
    public async Task A_declaration_saved_with_its_receipt_and_then_submitted_lists_once_among_the_expenses()
    {
        // Signing in through NL lets the hub deliver this worker's background save, which the save
        // below waits for.
        var (_, screen) = await Expenses("NL");
        screen.Run(nameof(ExpensesHomeViewModel.NavigateToExpensesAddViewCommand), null);
        // Waiting for two projects ensures the pickers have their lists before any is opened.
        await Until(() => screen.ViewModel is ExpenseAddViewModel { IsBusy: false, ProjectList.Count: 2 });
        var add = (ExpenseAddViewModel)screen.ViewModel;

        // Entries 0, 1 and 1 give the project, WBS-2 and PARK asserted at the end.
        await Pick(screen, add.ProjectListAutoSuggestionbox, 0);
        await Pick(screen, add.WbsListAutoSuggestionbox, 1);
        await Pick(screen, add.WorkTypesAutoSuggestionbox, 1);
        // The amount's plus and minus buttons step it by one.
        add.MivarexSpinnerVmAmount.SpinnerText = "11";
        screen.Tap(add.MivarexSpinnerVmAmount.OnIncrementIconButton);
        Assert.Equal(12m, add.Amount);
        screen.Tap(add.MivarexSpinnerVmAmount.OnDecrementIconButton);
        screen.Tap(add.MivarexSpinnerVmAmount.OnDecrementIconButton);
        Assert.Equal(10m, add.Amount);
        // The amount typed with a decimal comma is asserted as 12.75 at the end.
        add.MivarexSpinnerVmAmount.SpinnerText = "12,75";
        add.Description = "Parking at the station";
        // The receipt goes in a fresh temporary folder. Queuing it in Device.PickedFiles makes it
        // the file the upload tap receives.
        var receipt = Path.Combine(Directory.CreateTempSubdirectory("receipt").FullName, "receipt.pdf");
        File.WriteAllText(receipt, "%PDF-1.4 parking");
        Device.PickedFiles.Enqueue(receipt);
        screen.Tap(add.MivarexUploadBlockVm.SelectFile_TappedCommand);
        // FileName keeps only the file's name, not its folder.
        await Until(() => add.FileName == "receipt.pdf");

        // A new declaration is saved in the background: the hub's result reloads the list, then a toast tells.
        screen.Run(nameof(ExpenseAddViewModel.SaveCommand), null);
        // The toast shows first, then the list reloads once the hub's result arrives.
        await Until(() => screen.ViewModel is ToastPopupViewModel);
        await Until(() => screen.ViewModel is ExpensesHomeViewModel { IsBusy: false });
        await screen.SettleAsync();
        screen.Tap(((ExpensesHomeViewModel)screen.ViewModel).Declarations.Single(d => d.Description == "Parking at the station").NavigateToExpenseDetailsViewCommand);
        await Until(() => screen.ViewModel is ExpenseDetailsViewModel { IsBusy: false, Declaration: not null });
        screen.Run(nameof(ExpenseDetailsViewModel.EditExpenseCommand), null);
        // Waiting for FileName shows that the saved declaration kept its receipt.
        await Until(() => screen.ViewModel is ExpenseAddViewModel { IsBusy: false, FileName: "receipt.pdf" });
        await screen.SettleAsync();
        screen.Run(nameof(ExpenseAddViewModel.SubmitCommand), null);
        // Submitting shows a dialog, and closing it returns to the list.
        await Until(() => screen.ViewModel is DialogViewModel);
        screen.Run(nameof(DialogViewModel.CloseBtnCommand), null);
        await Until(() => screen.ViewModel is ExpensesHomeViewModel { IsBusy: false });
        await screen.SettleAsync();

        // Assert.Single with a predicate fails on a duplicate, so a declaration saved and then
        // submitted must list exactly once.
        var declaration = Assert.Single(((ExpensesHomeViewModel)screen.ViewModel).Declarations, d => d.Description == "Parking at the station");
        Assert.Equal(("Submitted", "WBS-2", "PARK", 12.75m), (declaration.ApprovalStatus, declaration.Wbs, declaration.WorkType, declaration.TotalAmount));
        Assert.Equal("receipt.pdf", Assert.Single(declaration.Documents).Name);
        // The background save is recorded once on the phone and ends as Completed.
        Assert.Equal("Completed", Assert.Single(await IPlatformApplication.Current.Services.GetRequiredService<ISqLiteService>().GetBackgroundProcessDetailsList()).Status);
    }

    [Fact]
    public async Task The_details_download_the_attachment_and_an_edit_from_them_keeps_the_declarations_date()
    {
        // The folder is the phone's folder; a downloaded attachment lands in its Downloads
        // subfolder.
        var (folder, screen) = await Expenses();
        var home = (ExpensesHomeViewModel)screen.ViewModel;
        screen.Tap(home.Declarations.Single(d => d.EntryNo == 1302).NavigateToExpenseDetailsViewCommand);
        await Until(() => screen.ViewModel is ExpenseDetailsViewModel { IsBusy: false, IsAttachmentDisplay: true });
        screen.Run(nameof(ExpenseDetailsViewModel.DownloadDocumentCommand), null);
        var download = Path.Combine(folder, "Downloads", "parking-receipt.txt");
        // The download runs in the background, so the test polls for the file.
        await Until(() => File.Exists(download));
        Assert.Equal("Parking receipt: EUR 12.50", File.ReadAllText(download));
        screen.Run(nameof(ExpenseDetailsViewModel.DetailsViewCloseCommand), null);
        await Until(() => screen.ViewModel is ExpensesHomeViewModel);

        var shown = new List<string>();
        // Device.Show is captured to prove that this edit shows no toast.
        Device.Show = shown.Add;
        try
        {
            // The date is read before the edit so that it can be compared after the save.
            var date = home.Declarations.Single(d => d.EntryNo == 1301).Date;
            screen.Tap(home.Declarations.Single(d => d.EntryNo == 1301).NavigateToExpenseDetailsViewCommand);
            await Until(() => screen.ViewModel is ExpenseDetailsViewModel { IsBusy: false, Declaration: not null });
            screen.Run(nameof(ExpenseDetailsViewModel.EditExpenseCommand), null);
            // Quantity 42 marks the edit form as loaded with 1301's values.
            await Until(() => screen.ViewModel is ExpenseAddViewModel { IsBusy: false, Quantity: 42 });
            await screen.SettleAsync();
            var edit = (ExpenseAddViewModel)screen.ViewModel;
            // The quantity cleared counts as none, then 43 typed.
            edit.MivarexSpinnerVmQuantity.SpinnerText = "";
            Assert.Equal(0, edit.Quantity);
            edit.MivarexSpinnerVmQuantity.SpinnerText = "43";
            edit.Description = "Client visit in Utrecht";
            screen.Run(nameof(ExpenseAddViewModel.SaveCommand), null);
            // Saving an existing declaration shows a dialog and stays on the edit screen, which is
            // then closed by hand.
            await Until(() => screen.ViewModel is DialogViewModel);
            screen.Run(nameof(DialogViewModel.CloseBtnCommand), null);
            await Until(() => screen.ViewModel is ExpenseAddViewModel);
            screen.Run(nameof(ExpenseAddViewModel.CloseExpenseEditScreenCommand), null);
            await Until(() => screen.ViewModel is ExpensesHomeViewModel { IsBusy: false });
            await screen.SettleAsync();

            var edited = ((ExpensesHomeViewModel)screen.ViewModel).Declarations.Single(d => d.EntryNo == 1301);
            // The list shows the quantity as text, so 43 appears as "43.0".
            Assert.Equal(("Client visit in Utrecht", date, "43.0"), (edited.Description, edited.Date, edited.Quantity));
            // Unlike a new declaration's save, this edit shows no toast.
            Assert.DoesNotContain(shown, line => line.StartsWith("[toast]"));
        }
        finally
        {
            // Device.Show is shared by every test, so the default printer is put back even when an
            // assertion fails.
            Device.Show = Console.WriteLine;
        }
    }

    [Fact]
    public async Task A_declaration_deleted_from_its_details_leaves_the_list_with_a_toast()
    {
        // A server of its own, so the declaration is deleted for this test alone.
        using var server = ApiServer.WithData(_ => { });
        var (_, screen) = await Expenses();
        var home = (ExpensesHomeViewModel)screen.ViewModel;
        screen.Tap(home.Declarations.Single(d => d.EntryNo == 1301).NavigateToExpenseDetailsViewCommand);
        await Until(() => screen.ViewModel is ExpenseDetailsViewModel { IsBusy: false, Declaration: not null });
        screen.Run(nameof(ExpenseDetailsViewModel.DeleteExpenseCommand), null);
        await Until(() => screen.ViewModel is DialogViewModel);
        // The delete dialog asks for confirmation, and SubmitMore gives it.
        Assert.True(((DialogViewModel)screen.ViewModel).ShowSubmitButton);
        screen.Run(nameof(DialogViewModel.SubmitMoreCommand), null);

        await Until(() => screen.ViewModel is ToastPopupViewModel);
        Assert.IsType<ToastPopupViewModel>(screen.ViewModel);
        await Until(() => screen.ViewModel is ExpensesHomeViewModel { IsBusy: false });
        await screen.SettleAsync();
        Assert.DoesNotContain(1301, EntryNumbers((ExpensesHomeViewModel)screen.ViewModel));
    }

    /// <summary>
    /// A signed-in NL worker on the expenses screen. The NL sign-in asks for additional
    /// information first, a form of its own job; so the worker signs in through the US sign-in,
    /// which doesn't ask it of this worker. Through the NL sign-in, the hub (which places a phone
    /// by its country) brings this worker's background saves.
    /// </summary>
    private static async Task<(string Folder, Screen Screen)> Expenses(string country = "US")
    {
        // Dashboard signs in the named worker through the given country's sign-in. Its first value
        // is not used here.
        var (_, folder, screen) = await Dashboard(country, "worker-nl");
        screen.Run(nameof(DashboardViewModel.NavigateToExpensesCommand), null);
        // HasDeclarations ensures the list has loaded before a test reads it.
        await Until(() => screen.ViewModel is ExpensesHomeViewModel { IsBusy: false, HasDeclarations: true });
        await screen.SettleAsync();
        return (folder, screen);
    }

    /// <summary>
    /// Opens a picker's list and taps one of its entries.
    /// </summary>
    private static async Task Pick(Screen screen, AutoSuggestionBlockModel picker, int entry)
    {
        // Focusing the picker opens its suggestion popup.
        screen.Tap(picker.FocusChangedCommand);
        await Until(() => screen.ViewModel is AutoCompletePopupViewModel);
        screen.Run(nameof(AutoCompletePopupViewModel.SuggetionTappedCommand), $"@SortedList[{entry}]");
        // Waiting for the popup to close keeps the next Pick from acting on this popup.
        await Until(() => screen.ViewModel is not AutoCompletePopupViewModel);
    }

    /// <summary>
    /// A set makes the comparisons ignore order and duplicates.
    /// </summary>
    private static HashSet<int> EntryNumbers(ExpensesHomeViewModel home) => home.Declarations.Select(d => d.EntryNo).ToHashSet();
}
