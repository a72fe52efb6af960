/*
 * These tests drive the program's contract and timesheet screens end to end on a Phone and Screen
 * test host, for the NL worker. Each step taps a command on the current view model and then waits
 * for the next screen's view model before asserting on it. TimesheetsAsync and OpenAsync chain
 * those taps from the dashboard to a contract's list and then to one sheet. AddHours and
 * PickWarehouseNormalHours fill in the add-hours screen through its pickers. On<T> is the single
 * waiting point after every tap: it returns only once the top view model has type T, isn't busy
 * and meets the given predicate.
 */
using CalreTix.BusinessLogic.Models.Timesheets.ContractTimesheets;
using CalreTix.Core.Services.Interfaces;
using CalreTix.Core.ViewModels;
using CalreTix.Core.ViewModels.BackgroundProcess;
using CalreTix.Core.ViewModels.Base;
using CalreTix.Core.ViewModels.Notifications;
using CalreTix.Core.ViewModels.Timesheets;
using CalreTix.Stubs.Host;
using CalreTix.Tests.Start;
using static CalreTix.Tests.Start.StartTests;
using Device = CalreTix.Stubs.Host.Device;

namespace CalreTix.Tests.Timesheets;

/// <summary>
/// Contracts and timesheets as the Dutch worker of the API stand-in uses them (weekly contract
/// nl-c-1, monthly contract nl-c-2), through the program on the phone's stand-in.
/// </summary>
[Collection(nameof(PhoneCollection))]
public class TimesheetTests(ApiServer api)
{
    [Fact]
    public async Task The_contracts_list_current_and_previous_contracts_and_one_opens_to_its_timesheets()
    {
        // Dashboard returns (phone, folder, screen), and only the screen is used here; note that
        // TimesheetsAsync returns its tuple in a different order, (phone, screen, folder).
        var (_, _, screen) = await Dashboard("NL");
        screen.Tap(((DashboardViewModel)screen.ViewModel).NavigateToContractsCommand);
        // The predicate keeps the assertions below from running against a contract list that
        // hasn't loaded yet and is still empty.
        var contracts = await On<ContractsViewModel>(screen, c => c.CurrentContractsList.Count > 0);

        // Newest end date first.
        Assert.Equal(["nl-c-2", "nl-c-1"], contracts.CurrentContractsList.Select(c => c.ContractId));
        Assert.Equal(["nl-c-0"], contracts.PreviousContractsList.Select(c => c.ContractId));

        // Tap with a second argument passes the contract item as the command parameter; Single
        // throws if nl-c-1 is missing or appears twice.
        screen.Tap(contracts.SelectedContractCommand, contracts.CurrentContractsList.Single(c => c.ContractId == "nl-c-1"));
        var timesheets = await On<TimesheetsViewModel>(screen, t => t.HasTimesheets);
        // Timesheets are grouped by year, so the groups are flattened into their items before
        // checking.
        var sheets = timesheets.YearsList.SelectMany(y => y.Timesheets).Select(t => t.TimesheetItem).ToList();
        Assert.All(sheets, sheet => Assert.Equal("nl-c-1", sheet.ContractId));
        // Superset only requires these three ids to be among the listed ones, so further sheets on
        // the contract don't fail the test.
        Assert.Superset(new HashSet<string> { "nl-ts-1", "nl-ts-2", "nl-ts-3" }, sheets.Select(s => s.TimesheetId).ToHashSet());
        Assert.True(timesheets.IsCreateTimesheetVisible);
    }

    [Fact]
    public async Task A_created_week_opens_and_once_submitted_shows_submitted_in_the_list()
    {
        var (_, screen, _) = await TimesheetsAsync("nl-c-1");
        screen.Tap(((TimesheetsViewModel)screen.ViewModel).HeaderButtonCommand);
        // Waits for the week list before reading CurrentWeekPeriod and SelectedDate from the
        // create screen.
        var create = await On<CreateTimesheetViewModel>(screen, c => c.WeeksList.Count > 0);
        var week = create.CurrentWeekPeriod;
        // A yyyyMMdd start day is the form of the details screen's day ids and the key that Sheet
        // matches on.
        var startDay = create.SelectedDate.ToString("yyyyMMdd");
        screen.Tap(create.CreateTimesheetCommand);

        // A weekly sheet has seven day rows, and the first row's id must be the chosen start date.
        var details = await On<TimesheetDetailsViewModel>(screen, d => d.Days.Count == 7);
        Assert.Equal(startDay, details.Days[0].Id);
        Assert.StartsWith(week + " - ", details.HeaderTitle);
        // On the details screen the header button leads to the submission screen, and its submit
        // command is tapped right away.
        screen.Tap(details.HeaderButtonCommand);
        screen.Tap((await On<TimesheetSubmissionViewModel>(screen)).SubmitTimesheetCommand);

        // Sheet returns null until the new week shows up in the refreshed list, hence the
        // null-conditional inside the wait.
        var timesheets = await On<TimesheetsViewModel>(screen, t => Sheet(t, startDay)?.Status == "submitted");
        Assert.Equal("submitted", Sheet(timesheets, startDay).Status);
    }

    [Fact]
    public async Task A_submitted_week_opens_with_its_hours_and_reopens_to_pending()
    {
        var (phone, screen, _) = await TimesheetsAsync("nl-c-1");
        var details = await OpenAsync(screen, "nl-ts-2");

        // Days run from the start day onwards, so five 8-hour days followed by two zero days.
        Assert.Equal(new int?[] { 8, 8, 8, 8, 8, 0, 0 }, details.Days.Select(d => d.Hours));
        Assert.True(details.IsEditVisible);
        // A submitted sheet opens read-only but still offers the edit button.
        Assert.False(details.IsEditable);

        screen.Tap(details.EditButtonCommand);
        // Waits until edit mode is on and the view model is no longer busy, because the edit
        // doesn't finish within the tap.
        await StartTests.Until(() => details.IsEditable && !details.IsBusy);
        Assert.True(details.IsEditable);
        Assert.False(details.IsEditVisible);
        // The state label is compared with the localized string from the phone's own services, so
        // the test holds in any language.
        Assert.Equal(phone.Services.GetRequiredService<ILocalizationService>().GetLocalizedString("TimesheetPending"), details.TimesheetStateLabel);
    }

    [Fact]
    public async Task Hours_entered_for_a_day_with_their_notes_read_back_on_that_day()
    {
        var (phone, screen, _) = await TimesheetsAsync("nl-c-2");
        var details = await OpenAsync(screen, "nl-ts-5");
        // Dated days are picked by Id because a monthly sheet's Days can hold entries without an
        // Id; Single requires exactly one dated day with DayNumber 3.
        var day = details.Days.Single(d => d.Id != null && d.DayNumber == 3);

        screen.Tap(details.SelectDayCommand, day);
        // Waits for the hour types because AddHours picks one of them from the suggestion popup.
        var dayView = await On<TimesheetDayViewModel>(screen, d => d.TypeofHoursList?.Count > 0);
        await AddHours(screen, dayView, "Overtime", "2", "15");
        screen.Tap(dayView.ConfirmHoursCommand);

        // The returned details view is waited on until that day shows the 2 hours, since the
        // earlier details instance may still hold old values.
        details = await On<TimesheetDetailsViewModel>(screen, d => d.Days.Any(d => d.Id == day.Id && d.Hours == 2));
        Assert.Equal(15, details.Days.Single(d => d.Id == day.Id).Minutes);
        screen.Tap(details.SelectDayCommand, details.Days.Single(d => d.Id == day.Id));
        dayView = await On<TimesheetDayViewModel>(screen, d => d.HoursEntries?.Count > 0);
        var entry = Assert.Single(dayView.HoursEntries);
        // The hour type is stored as its id, "Overtime" as h-over, and the notes set in AddHours
        // come back with the entry.
        Assert.Equal(("h-over", 2, 15, "Stock count"), (entry.HourTypeId, entry.Hours, entry.Minutes, entry.Notes));
        Assert.Equal(phone.Services.GetRequiredService<IColors>().PrimaryGreen, entry.ColourBarColour);
    }

    [Fact]
    public async Task Normal_hours_added_after_switching_days_in_the_day_screen_are_the_planned_hours_of_that_day()
    {
        var (_, screen, _) = await TimesheetsAsync("nl-c-2");
        var details = await OpenAsync(screen, "nl-ts-5");
        // The month's second Saturday (no planned hours), and the Wednesday before it (4:00 planned),
        // three days back on the day screen's strip.
        var saturday = details.Days.Where(d => d.Id != null).Select(d => DateTime.ParseExact(d.Id, "yyyyMMdd", null)).Where(date => date.DayOfWeek == DayOfWeek.Saturday).ElementAt(1);
        screen.Tap(details.SelectDayCommand, details.Days.Single(d => d.Id == saturday.ToString("yyyyMMdd")));
        var dayView = await On<TimesheetDayViewModel>(screen, d => d.TypeofHoursList?.Count > 0);
        await AddHours(screen, dayView, "Overtime", "1", "0");
        // Strip days are matched on Date.Date, so a time part on a strip entry doesn't stop the
        // match.
        screen.Tap(dayView.SelectDayCommand, dayView.Days.Single(d => d.Date.Date == saturday.AddDays(-3)));
        // An empty HoursEntries tells the switched-to day apart from the Saturday, which already
        // holds the overtime entry.
        dayView = await On<TimesheetDayViewModel>(screen, d => d.TypeofHoursList?.Count > 0 && d.HoursEntries?.Count == 0);
        await AddHours(screen, dayView, "Normal hours", "1", "0");

        var normal = Assert.Single(dayView.HoursEntries);
        // Although 1:00 was typed, the normal-hours entry comes back as 4:00, the Wednesday's
        // planned hours.
        Assert.Equal(("h-norm", 4, 0), (normal.HourTypeId, normal.Hours, normal.Minutes));
    }

    /// <summary>
    /// Adds an entry of an hour type on the day screen, with notes, and comes back to it.
    /// </summary>
    private static async Task AddHours(Screen screen, TimesheetDayViewModel dayView, string hourType, string hours, string minutes)
    {
        // After each tap the helper waits for the screen the tap leads to, so taps never reach a
        // view model that is being replaced.
        screen.Tap(dayView.AddHoursCommand);
        await On<TimesheetAddHoursViewModel>(screen);
        // Run invokes a command by its path on the named picker control, which opens the
        // suggestion popup.
        screen.Run("TypeofHoursAutoSuggestionbox.Expand_moreIconClickCommand", null);
        var choice = await On<AutoCompletePopupViewModel>(screen);
        // Single on the display text throws if the hour type isn't offered or is offered twice.
        screen.Tap(choice.SuggetionTappedCommand, choice.DisplayList.Single(i => i.DisplayText == hourType));
        var addHours = await On<TimesheetAddHoursViewModel>(screen);
        (addHours.InputHours, addHours.InputMinutes, addHours.Notes) = (hours, minutes, "Stock count");
        screen.Tap(addHours.SaveHoursCommand);
        // Saving returns to the day screen.
        await On<TimesheetDayViewModel>(screen);
    }

    [Fact]
    public async Task A_document_attached_on_a_day_is_among_the_timesheets_attachments_and_downloads()
    {
        var (phone, screen, folder) = await TimesheetsAsync("nl-c-2");
        var details = await OpenAsync(screen, "nl-ts-5");
        // The file goes in a fresh temporary subdirectory so its name matches the attachment name
        // checked later.
        var file = Path.Combine(Directory.CreateTempSubdirectory("files").FullName, "overtime-approval.txt");
        await File.WriteAllTextAsync(file, "Approved by the line manager");

        screen.Tap(details.SelectDayCommand, details.Days.First(d => d.Id != null));
        var dayView = await On<TimesheetDayViewModel>(screen);
        // A file that can't be read is an error on the day screen.
        Device.PickedFiles.Enqueue(file + ".missing");
        screen.Tap(dayView.AttachDocumentCommand);
        await StartTests.Until(() => dayView.ShowDayError);
        // The failed read shows the localized "Error" string as the day screen's validation error.
        Assert.Equal(phone.Services.GetRequiredService<ILocalizationService>().GetLocalizedString("Error"), dayView.ValidationError);
        Device.PickedFiles.Enqueue(file);
        screen.Tap(dayView.AttachDocumentCommand);
        // Attaching a readable file opens the upload screen, which shows only the file's name.
        var upload = await On<TimesheetUploadAttachmentViewModel>(screen);
        Assert.Equal("overtime-approval.txt", upload.FileName);
        upload.Description = "Overtime approval";
        screen.Tap(upload.UploadAttachmentCommand);
        // Waits until the same day view instance is back on top and marks the upload as done.
        await StartTests.Until(() => screen.ViewModel == dayView && dayView.IsUploaded);
        Assert.True(dayView.IsUploaded);

        // Open the timesheet again, as its attachments are loaded with it.
        screen.Tap(dayView.CloseDayCommand);
        // Closes the day and then the details so that the sheet is loaded again from the list.
        screen.Tap((await On<TimesheetDetailsViewModel>(screen)).CloseButtonCommand);
        await On<TimesheetsViewModel>(screen, t => t.HasTimesheets);
        details = await OpenAsync(screen, "nl-ts-5");
        screen.Tap(details.HideShowAttachmentListCommand);
        var attachments = await On<TimesheetsDocumentListViewModel>(screen);
        // The attachment count shown has to match the listed documents.
        Assert.Equal(attachments.DocumentAttachments.Count, attachments.NumberOfAttachment);
        // Selecting a document downloads it into the Downloads folder under the phone's folder
        // from TimesheetsAsync.
        screen.Tap(attachments.SelectedTimesheetCommand, attachments.DocumentAttachments.Single(d => d.Name == "overtime-approval.txt"));

        var downloaded = Path.Combine(folder, "Downloads", "overtime-approval.txt");
        // The download finishes after the tap returns, so the test waits for the file to exist
        // before reading it.
        await StartTests.Until(() => File.Exists(downloaded));
        Assert.Equal("Approved by the line manager", await File.ReadAllTextAsync(downloaded));
        screen.Tap(attachments.CloseBtnCommand);
        // Closing the list returns to the details screen.
        await On<TimesheetDetailsViewModel>(screen);
    }

    [Fact]
    public async Task A_week_created_as_a_copy_of_a_previous_week_gets_its_hours()
    {
        var (_, screen, _) = await TimesheetsAsync("nl-c-1");
        screen.Tap(((TimesheetsViewModel)screen.ViewModel).HeaderButtonCommand);
        var create = await On<CreateTimesheetViewModel>(screen, c => c.WeeksList.Count > 0);
        Assert.True(create.IsCopyCheckBoxEnabled);
        // The copy source defaults to the previous week, nl-ts-2.
        Assert.Equal("nl-ts-2", create.PreviousSelectedWeekId);
        var startDay = create.SelectedDate.ToString("yyyyMMdd");
        // Ticking the checkbox turns the new week into a copy of the chosen previous week.
        screen.Tap(create.CheckboxClickCommand);
        screen.Tap(create.CreateTimesheetCommand);

        // The server copies in the background; its result on the hub turns the new week submitted.
        var timesheets = await On<TimesheetsViewModel>(screen, t => Sheet(t, startDay)?.Status == "submitted");
        var details = await OpenAsync(screen, Sheet(timesheets, startDay).TimesheetId);
        // The new week shows the copied week's hours, the same as those checked for nl-ts-2.
        Assert.Equal(new int?[] { 8, 8, 8, 8, 8, 0, 0 }, details.Days.Select(d => d.Hours));
    }

    [Fact]
    public async Task A_days_hours_copied_to_two_other_days_are_on_those_days_and_the_copy_is_done_among_the_pending_actions()
    {
        var (phone, screen, _) = await TimesheetsAsync("nl-c-1");
        var details = await OpenAsync(screen, "nl-ts-3");
        Assert.True(details.IsCopyVisible);

        // Monday (the popup's first day) to Saturday and Sunday.
        screen.Tap(details.CopyTimesheetHoursCommand);
        // Waits for the popup's six days; FromDate must be the sheet's first day.
        var copy = await On<CopyTimesheetViewModel>(screen, c => c.WeekDays?.Count == 6);
        Assert.Equal(details.Days[0].Id, copy.FromDate?.ToString("yyyyMMdd"));
        // Index-from-end picks the popup's last two days.
        copy.WeekDays[^2].IsSelected = copy.WeekDays[^1].IsSelected = true;
        screen.Tap(copy.SubmitCommand);
        var copied = phone.Services.GetRequiredService<ILocalizationService>().GetLocalizedString("TimesheetCopied");
        // The toast sits on top of the screen, so On<T> can't be used here; Until checks the toast
        // and its message directly.
        await StartTests.Until(() => screen.ViewModel is ToastPopupViewModel toast && toast.MessageDetails == copied);
        Assert.Equal(copied, Assert.IsType<ToastPopupViewModel>(screen.ViewModel).MessageDetails);
        // The details view is read only once its progress bar is hidden, after the copy.
        details = await On<TimesheetDetailsViewModel>(screen, d => !d.ShowProgressBar);
        Assert.Equal(new int?[] { 8, 8 }, details.Days.TakeLast(2).Select(d => d.Hours));

        // Goes back to the dashboard by closing the details and pressing back twice.
        screen.Tap(details.CloseButtonCommand);
        await On<TimesheetsViewModel>(screen, t => t.HasTimesheets);
        screen.Back();
        await On<ContractsViewModel>(screen);
        screen.Back();
        screen.Tap((await On<DashboardViewModel>(screen)).NavigateToPendingActionsCommand);
        // PendindActionsViewModel is waited on until at least one background process is listed.
        var pending = await On<PendindActionsViewModel>(screen, p => p.BackgroundProcessData.Count > 0);
        var action = Assert.Single(pending.BackgroundProcessData).BackgroundProcessDetail;
        // The copy is recorded as a single completed process whose module id is the source sheet.
        Assert.Equal(("processcopydaytimesheet", "Completed", "nl-ts-3"), (action.MethodName, action.Status, action.ProcessModuleId));
        // The record's navigation leads back to the timesheet list.
        screen.Tap(pending.BackgroundProcessData[0].NavigateToPage);
        await On<TimesheetsViewModel>(screen, t => t.HasTimesheets);
    }

    [Fact]
    public async Task The_day_screen_adds_the_hours_and_minutes_entered_to_the_weeks_total()
    {
        var (_, screen, _) = await TimesheetsAsync("nl-c-1");
        var details = await OpenAsync(screen, "nl-ts-3");
        // The week's total is kept in minutes, built from the details screen's hours and minutes
        // strings.
        var total = int.Parse(details.TotalFilledHours) * 60 + int.Parse(details.TotalFilledMinutes);

        // 7:45 on Thursday, confirmed, then 8:30 on Friday, the hours typed as 8.5, of which the whole hours count.
        foreach (var (day, hours, minutes) in new[] { (3, "7", "45"), (4, "8.5", "30") })
        {
            // Days[3] and Days[4] are Thursday and Friday, counted from Monday at index 0.
            screen.Tap(details.SelectDayCommand, details.Days[day]);
            // Waits for the projects because PickWarehouseNormalHours picks a project first.
            var dayView = await On<TimesheetDayViewModel>(screen, d => d.Projects?.Count > 0);
            screen.Tap(dayView.AddHoursCommand);
            var addHours = await On<TimesheetAddHoursViewModel>(screen);
            await PickWarehouseNormalHours(screen);
            (addHours.InputHours, addHours.InputMinutes) = (hours, minutes);
            screen.Tap(addHours.SaveHoursCommand);
            await On<TimesheetDayViewModel>(screen);
            // Only the whole hours before the dot count, so "8.5" adds 8 hours.
            var wholeHours = int.Parse(hours.Split('.')[0]);
            // For example, from 960 minutes Thursday adds 7·60+45 = 465, giving 1425, and Friday
            // adds 8·60+30 = 510, giving 1935.
            total += wholeHours * 60 + int.Parse(minutes);
            // Integer division and modulo give unpadded strings: 1935 minutes are expected as "32"
            // and "15", and a whole hour as "0" minutes.
            Assert.Equal(($"{total / 60}", $"{total % 60}"), (dayView.TotalFilledHours, dayView.TotalFilledMinutes));
            screen.Tap(dayView.ConfirmHoursCommand);
            // After confirming, the details view is waited on until that day shows the whole hours
            // entered.
            details = await On<TimesheetDetailsViewModel>(screen, d => d.Days[day].Hours == wholeHours);
        }
    }

    [Fact]
    public async Task Hours_added_after_switching_days_on_the_weekly_day_screen_count_on_that_day()
    {
        var (_, screen, _) = await TimesheetsAsync("nl-c-1");
        var details = await OpenAsync(screen, "nl-ts-3");
        // Wednesday (8:00), then Thursday on the day screen's strip.
        screen.Tap(details.SelectDayCommand, details.Days[2]);
        var dayView = await On<TimesheetDayViewModel>(screen, d => d.Projects?.Count > 0);
        // The day ids are kept before switching days because the day screen's view model is
        // replaced when another day is selected.
        var (wednesday, thursday) = (dayView.Days[2].DayId, dayView.Days[3].DayId);
        screen.Tap(dayView.SelectDayCommand, dayView.Days[3]);
        // Waits until Thursday is the selected day and its projects have loaded.
        dayView = await On<TimesheetDayViewModel>(screen, d => d.SelectedDay?.DayId == thursday && d.Projects?.Count > 0);
        screen.Tap(dayView.AddHoursCommand);
        var addHours = await On<TimesheetAddHoursViewModel>(screen);
        await PickWarehouseNormalHours(screen);
        (addHours.InputHours, addHours.InputMinutes) = ("6", "15");
        screen.Tap(addHours.SaveHoursCommand);
        await On<TimesheetDayViewModel>(screen);

        var totals = dayView.Days.Where(d => d.DayId == wednesday || d.DayId == thursday).Select(d => (d.TotalFilledHours.Hours, d.TotalFilledHours.Minutes));
        // Wednesday keeps its 8:00 and only Thursday gains the 6:15, listed in strip order.
        Assert.Equal([(8, 0), (6, 15)], totals);
    }

    /// <summary>
    /// On the weekly add-hours screen, picks the Warehouse project, then normal hours.
    /// </summary>
    private static async Task PickWarehouseNormalHours(Screen screen)
    {
        // The project is picked at list index 1 and normal hours at index 0; each pair is the
        // picker control's name and the index of the suggestion to tap.
        foreach (var (picker, choice) in new[] { ("ProjectListAutoSuggestionbox", 1), ("TypeofHoursAutoSuggestionbox", 0) })
        {
            screen.Run(picker + ".Expand_moreIconClickCommand", null);
            var list = await On<AutoCompletePopupViewModel>(screen);
            screen.Tap(list.SuggetionTappedCommand, list.DisplayList[choice]);
            // Each choice closes the popup and returns to the add-hours screen before the next
            // picker opens.
            await On<TimesheetAddHoursViewModel>(screen);
        }
    }

    private static async Task<(Phone Phone, Screen Screen, string Folder)> TimesheetsAsync(string contractId)
    {
        var (phone, folder, screen) = await Dashboard("NL");
        screen.Tap(((DashboardViewModel)screen.ViewModel).NavigateToContractsCommand);
        var contracts = await On<ContractsViewModel>(screen, c => c.CurrentContractsList.Count > 0);
        screen.Tap(contracts.SelectedContractCommand, contracts.CurrentContractsList.Single(c => c.ContractId == contractId));
        // Returns only once the contract's timesheets are listed, which OpenAsync and Sheet rely
        // on.
        await On<TimesheetsViewModel>(screen, t => t.HasTimesheets);
        return (phone, screen, folder);
    }

    private static async Task<TimesheetDetailsViewModel> OpenAsync(Screen screen, string timesheetId)
    {
        // The cast requires the timesheet list to be on top; any other screen throws here.
        var timesheets = (TimesheetsViewModel)screen.ViewModel;
        // Single throws if the id isn't listed or is listed twice.
        screen.Tap(timesheets.SelectedTimesheetCommand, timesheets.YearsList.SelectMany(y => y.Timesheets).Single(t => t.TimesheetItem.TimesheetId == timesheetId));
        // Waits for the day rows so that callers can index Days right away.
        return await On<TimesheetDetailsViewModel>(screen, d => d.Days.Count > 0);
    }

    /// <summary>
    /// The listed timesheet that starts on a day (its id, yyyyMMdd).
    /// </summary>
    private static TimesheetsYearTimesheetModel Sheet(TimesheetsViewModel timesheets, string startDay)
        => timesheets.YearsList.SelectMany(y => y.Timesheets).Select(t => t.TimesheetItem).SingleOrDefault(t => DateTime.ParseExact(t.StartDate, "dd-MM-yyyy", null).ToString("yyyyMMdd") == startDay);

    /// <summary>
    /// The screen once it shows T, done loading, and no popup (such as a toast) has come over it.
    /// </summary>
    private static async Task<T> On<T>(Screen screen, Func<T, bool> ready = null) where T : class
    {
        // Only view models derived from BaseViewModel are checked for IsBusy; the predicate runs
        // only on a view model of type T.
        bool Shown() => screen.ViewModel is T top && top is not BaseViewModel { IsBusy: true } && (ready == null || ready(top));
        await StartTests.Until(Shown);
        // Lets pending screen work finish; the second wait then checks that T is still on top, as
        // settling can bring up a popup or another screen.
        await screen.SettleAsync();
        await StartTests.Until(Shown);
        // IsType fails the test if another view model is on top, and otherwise returns the typed
        // view model.
        return Assert.IsType<T>(screen.ViewModel);
    }
}
