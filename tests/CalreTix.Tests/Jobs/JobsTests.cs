/*
 * The tests drive the phone screen by command names and property paths and poll with Until, as in
 * the other phone tests. Search gives a guest at the job search, skipping the tour if it shows,
 * and Open selects a job by title and waits for its details. Filter, Toast, Pick, Fill and Apply
 * each wrap a common sequence of taps and waits. Some state is shared across the process: the
 * static Device.Show delegate, the Device.PickedFiles queue consumed by file pickers, and the
 * CALRETIX_LOCATION environment variable. Tests that change Show or the variable restore them in
 * finally blocks.
 */
using CalreTix.Core.BlockModels;
using CalreTix.Core.Enums;
using CalreTix.Core.Models.Parameters;
using CalreTix.Core.ViewModels;
using CalreTix.Core.ViewModels.Notifications;
using CalreTix.Core.ViewModels.PinManagement;
using CalreTix.Core.ViewModels.SearchJobManagement;
using CalreTix.Core.ViewModels.SmartNudges;
using CalreTix.Stubs.Host;
using CalreTix.Tests.Start;
using static CalreTix.BusinessLogic.Constants;
using static CalreTix.Tests.Start.StartTests;
using Device = CalreTix.Stubs.Host.Device;

namespace CalreTix.Tests.Jobs;

/// <summary>
/// The jobs of stubs/Api/data on the phone: a guest's search and applications (ES, PL), and the US
/// worker's job pages, my jobs, application with screening questions, job alerts and smart nudges.
/// </summary>
[Collection(nameof(PhoneCollection))]
public class JobsTests(ApiServer api)
{
    [Fact]
    public async Task A_guest_search_narrows_to_the_jobs_near_the_phone_and_keeps_a_chosen_distance_when_another_filter_is_chosen()
    {
        var screen = await Search("US");
        var search = (SearchJobSetViewModel)screen.ViewModel;
        // Before any location is known, the guest search lists four jobs.
        await Until(() => search.SearchJobList.Count == 4);

        // The variable carries coordinates plus a postal code, city, state and country. It is set
        // only around the icon tap and cleared in finally, because the environment is shared by
        // the whole process.
        Environment.SetEnvironmentVariable("CALRETIX_LOCATION", "41.88,-87.63;60601,Chicago,IL,US,United States");
        try
        {
            // Tapping the icon of the location text box takes the phone's current place.
            screen.Run("LocationBlockVm.TextBlockModel.IconTappedCommand", null);
            // The wait ends when the postal code becomes the location text and the list narrows to
            // the two nearby jobs.
            await Until(() => search.LocationText == "60601" && search.SearchJobList.Count == 2);
        }
        finally
        {
            Environment.SetEnvironmentVariable("CALRETIX_LOCATION", null);
        }
        Assert.Equal(["Forklift Operator", "Assembler"], search.SearchJobList.Select(job => job.JobTitle));

        // Choosing the 150 km radio button widens the list from two jobs to three.
        await Filter(screen, "LocationDistance", "150 km", nameof(SearchJobDetailFilterViewModel.RadioButtonClickEvent));
        await Until(() => search.SearchJobList.Count == 3);
        screen.Run(nameof(SearchJobDetailFilterViewModel.CloseCommand), null);
        await Until(() => screen.ViewModel == search);

        // The filters are reopened for an industry. The assertion below checks that DefaultRadius
        // is still 150 after this second filter, which means the chosen distance was kept.
        await Filter(screen, "Industries", "Administration", nameof(SearchJobDetailFilterViewModel.CheckBoxButtonClickEvent));
        await Until(() => search.SearchJobList.Count == 1);
        Assert.Equal(("Administrative Assistant", 150), (search.SearchJobList[0].JobTitle, search.DefaultRadius));
    }

    [Fact]
    public async Task A_guest_search_near_a_typed_city_lists_the_jobs_near_it_and_shows_a_place_the_maps_do_not_know_as_invalid()
    {
        var screen = await Search("US");
        var search = (SearchJobSetViewModel)screen.ViewModel;
        screen.Set("LocationBlockVm.TextBlockModel.Text", "Milwaukee");
        screen.Run(nameof(SearchJobSetViewModel.SearchJobCommand), null);
        // A typed city is resolved on search; the location text becomes its full form, "Milwaukee,
        // WI, USA".
        await Until(() => search is { IsBusy: false, SearchJobList.Count: 1 });
        Assert.Equal(("Milwaukee, WI, USA", "Administrative Assistant"), (search.LocationText, search.SearchJobList[0].JobTitle));

        // A place the maps do not resolve shows the invalid text.
        screen.Set("LocationBlockVm.TextBlockModel.Text", "Springfield");
        screen.Run(nameof(SearchJobSetViewModel.SearchJobCommand), null);
        await Until(() => search.LocationBlockVm.InvalidTextIsVisible);
        // SettleAsync runs before the checks, so any late update would show up. HasLocation is
        // false, and the list still holds the one job from the Milwaukee search.
        await screen.SettleAsync();
        Assert.Equal((true, false, 1), (search.LocationBlockVm.InvalidTextIsVisible, search.HasLocation, search.SearchJobList.Count));
    }

    [Fact]
    public async Task A_job_alert_with_a_place_shows_only_the_jobs_near_it()
    {
        var (_, _, screen) = await Dashboard("US");
        // The footer's menu command is reached by a dotted path through MivarexFooterBlockVm.
        screen.Run("MivarexFooterBlockVm.SelmeTecCommand", null);
        await Until(() => screen.ViewModel is SelmeTecViewModel);
        screen.Run(nameof(SelmeTecViewModel.NavigateToJobAlertsCommand), null);
        await Until(() => screen.ViewModel is JobAlertsViewModel { IsBusy: false, AlertJobList.Count: 1 });
        screen.Run(nameof(JobAlertsViewModel.ViewJobsCommand), "@AlertJobList[0]");
        await Until(() => screen.ViewModel is SearchJobSetViewModel { IsBusy: false, SearchJobList.Count: > 0 });
        await screen.SettleAsync();
        // The alert's place limits the search to the same two jobs the Chicago location gave in
        // the first test.
        Assert.Equal(["Forklift Operator", "Assembler"], ((SearchJobSetViewModel)screen.ViewModel).SearchJobList.Select(job => job.JobTitle));
    }

    [Fact]
    public async Task A_job_page_shares_calls_shows_the_map_saves_opens_the_application_and_applies_outside()
    {
        var (_, _, screen) = await Dashboard("US");
        screen.Run(nameof(DashboardViewModel.NavigateToSearchCommand), null);
        var opened = new List<string>();
        // Device.Show is static, so it is saved, replaced with a recorder of what the page opens,
        // and restored in finally.
        var show = Device.Show;
        Device.Show = opened.Add;
        try
        {
            var job = await Open(screen, "Administrative Assistant");
            screen.Run(nameof(SearchJobDetailViewModel.ShareCommand), null);
            screen.Run(nameof(SearchJobDetailViewModel.LaunchDialpadCommand), "@BranchMobileNumber");
            screen.Run(nameof(SearchJobDetailViewModel.OpenLocationOnMapCommand), null);
            // Share, call and map each open something, and the test waits for all three before
            // comparing the recorded texts.
            await Until(() => opened.Count == 3);
            Assert.Equal(["[opens sharing of https://jobs.example/us/us-job-2]", "[opens tel:+00 600 000 000]", "[opens a map at 43.0389, -87.9065]"], opened);

            // This job starts saved. Toast runs unsave and then save, and IsSaved is checked after
            // each.
            Assert.True(job.IsSaved);
            await Toast(screen, nameof(SearchJobDetailViewModel.UnsaveJobCommand));
            Assert.False(job.IsSaved);
            await Toast(screen, nameof(SearchJobDetailViewModel.SaveJobCommand));
            Assert.True(job.IsSaved);

            screen.Back();
            var applied = await Open(screen, "Customer Service Representative");
            // An applied job shows as applied and can no longer be applied for.
            Assert.Equal((true, false), (applied.IsJobApplied, applied.CanJobApply));
            screen.Run(nameof(SearchJobDetailViewModel.NavigateToSavedJobsCommand), null);
            await Until(() => screen.ViewModel is SavedJobViewModel { IsBusy: false, JobList.Count: > 0 });
            // Reaching saved jobs from an applied job's page opens the Applied tab.
            Assert.Equal(JobCommandType.Applied, ((SavedJobViewModel)screen.ViewModel).SelectedTab);

            // The first Back returns to the same applied-job page instance; the second returns to
            // the search.
            screen.Back();
            await Until(() => screen.ViewModel == applied);
            screen.Back();
            var external = await Open(screen, "Assembler");
            Assert.True(external.IsExternalApply);
            // The recorder is cleared so the count of one covers only the external apply link.
            opened.Clear();
            screen.Run(nameof(SearchJobDetailViewModel.ApplyExternalCommand), null);
            await Until(() => opened.Count == 1);
            Assert.Equal("[opens https://jobs.example/us/us-job-3/apply]", opened[0]);
        }
        finally
        {
            Device.Show = show;
        }
    }

    [Fact]
    public async Task My_jobs_lists_the_saved_applied_and_recommended_jobs_and_keeps_the_saved_list_in_step_with_the_job_pages()
    {
        var (_, _, screen) = await Dashboard("US");
        screen.Run(nameof(DashboardViewModel.NavigateToSavedJobsCommand), null);
        await Until(() => screen.ViewModel is SavedJobViewModel { IsBusy: false, JobList.Count: > 0 });
        var myJobs = (SavedJobViewModel)screen.ViewModel;
        // The saved tab lists two jobs, in this order.
        Assert.Equal(["Administrative Assistant", "Assembler"], myJobs.JobList.Select(job => job.JobTitle));

        // Unsaved and saved again on its page: the saved list follows both.
        screen.Run(nameof(SavedJobViewModel.JobSelectedCommand), "@JobList[0]");
        await Until(() => screen.ViewModel is SearchJobDetailViewModel { IsBusy: false, JobDetails: not null });
        await Toast(screen, nameof(SearchJobDetailViewModel.UnsaveJobCommand));
        // myJobs stays the list behind the job page. Its count drops to one on unsave and returns
        // to two on save, without going back first.
        await Until(() => myJobs.JobList.Count == 1);
        await Toast(screen, nameof(SearchJobDetailViewModel.SaveJobCommand));
        await Until(() => myJobs.JobList.Count == 2);
        Assert.Equal(2, myJobs.JobList.Count);
        screen.Back();
        await Until(() => screen.ViewModel == myJobs);

        screen.Run(nameof(SavedJobViewModel.RemoveSavedJobCommand), "@JobList[1]");
        await Until(() => screen.ViewModel == myJobs && myJobs.JobList.Count == 1);
        // TotalJobCount follows the removal from two jobs to one.
        Assert.Equal(1, myJobs.TotalJobCount);

        screen.Run(nameof(SavedJobViewModel.AppliedTabCommand), null);
        await Until(() => myJobs is { IsBusy: false, IsAppliedTabSelected: true } && myJobs.JobList.Any(job => job.JobTitle == "Customer Service Representative"));
        Assert.Contains(myJobs.JobList, job => job.JobTitle == "Customer Service Representative");
        screen.Run(nameof(SavedJobViewModel.RecommendedTabCommand), null);
        // The recommended tab is checked for count and order.
        await Until(() => myJobs is { IsBusy: false, IsRecommendedTabSelected: true } && myJobs.JobList.Count == 2);
        Assert.Equal(["Forklift Operator", "Assembler"], myJobs.JobList.Select(job => job.JobTitle));
    }

    [Fact]
    public async Task The_US_worker_answers_the_screening_questions_and_applies_with_the_CV_on_file()
    {
        var (_, _, screen) = await Dashboard("US");
        screen.Run(nameof(DashboardViewModel.NavigateToSearchCommand), null);
        await Open(screen, "Forklift Operator");
        screen.Run(nameof(SearchJobDetailViewModel.ApplyCommand), null);
        await Until(() => screen.ViewModel is ScreenQuestionsViewModel { IsBusy: false, ScreenQuestions.Count: 2 });
        var questions = (ScreenQuestionsViewModel)screen.ViewModel;
        // Save & next starts disabled.
        Assert.Equal(ButtonType.DisabledButton, questions.MivarexButtonControlBlockModelVm.ButtonType);

        // "Yes" chosen for the mandatory question enables Save & next; the optional one is typed.
        screen.Set("ScreenQuestions[0].ListOfAnswers[0].IsSelected", "True");
        Assert.Equal(ButtonType.PrimaryOrangeButton, questions.MivarexButtonControlBlockModelVm.ButtonType);
        screen.Set("ScreenQuestions[1].ListOfAnswers[0].Answer", "Next Monday");
        screen.Run(nameof(ScreenQuestionsViewModel.SaveAndNextCommand), null);
        // The screening step leads to the quick-apply form, with the CV on file already named
        // there.
        await Until(() => screen.ViewModel is QuickApplyViewModel { IsBusy: false, ResumeDocumentName: "Resume Jordan Miller.txt" });
        // Both answers carry over to the form, in question order.
        Assert.Equal([("Do you have a work permit?", "Yes"), ("When can you start?", "Next Monday")], ((QuickApplyViewModel)screen.ViewModel).QuestionAnswers.Select(a => (a.Question, a.Answer)));

        await Apply(screen, "Jordan");
        // Apply ends at the search, so the job is opened from there again and must now show as
        // applied.
        Assert.True((await Open(screen, "Forklift Operator")).IsJobApplied);
    }

    [Fact]
    public async Task A_guest_applies_in_Spain_with_a_picked_CV_and_cover_letter_and_the_consent_to_be_offered_jobs()
    {
        var screen = await Search("ES");
        await Open(screen, "Customer Service Agent");
        screen.Run(nameof(SearchJobDetailViewModel.ApplyCommand), null);
        // The form is used only after EducationDegrees has loaded, because a degree is picked from
        // it later.
        await Until(() => screen.ViewModel is QuickApplyViewModel { IsBusy: false, EducationDegrees.Count: > 0 });
        var form = (QuickApplyViewModel)screen.ViewModel;

        await Fill(screen, "Ana", "Ruiz", "ana.ruiz@example.com", "+34600000000");
        // The consent command is tapped with its parameter directly; no consent control is walked.
        screen.Tap(form.ConsentSelectionChangeCommand, new ConsentSelectionParameter("EmploymentOpportunities", true, null));
        screen.Run(nameof(QuickApplyViewModel.IdTypeSelectedCommand), "@IdTypes[0]");
        screen.Set("NieNifIdBlockVM.Text", "12345678Z");
        screen.Set("PostalCodeBlockVM.Text", "28001");
        screen.Run(nameof(QuickApplyViewModel.IdDegreeSelectedCommand), "@EducationDegrees[0]");
        // One file serves as both CV and cover letter. Each attach command takes one entry from
        // PickedFiles, so the file is queued once per command.
        var file = Path.Combine(Directory.CreateTempSubdirectory("files").FullName, "cv.pdf");
        File.WriteAllText(file, "%PDF-1.4");
        Device.PickedFiles.Enqueue(file);
        screen.Run(nameof(QuickApplyViewModel.AttachResumeCommand), null);
        // Each attach is awaited by its displayed name before the next file is queued.
        await Until(() => form.ResumeDocumentName == "cv.pdf");
        Device.PickedFiles.Enqueue(file);
        screen.Run(nameof(QuickApplyViewModel.AttachCoverLetterCommand), null);
        await Until(() => form.CoverLetterName == "cv.pdf");
        Assert.Equal(("cv.pdf", "cv.pdf"), (form.ResumeDocumentName, form.CoverLetterName));

        await Apply(screen, "Ana");
    }

    [Fact]
    public async Task A_guest_in_Poland_adds_a_language_with_its_level_and_applies_with_it()
    {
        var screen = await Search("PL");
        await Open(screen, "Warehouse Worker");
        screen.Run(nameof(SearchJobDetailViewModel.ApplyCommand), null);
        // The null-conditional Count makes a missing data source read as not loaded, so the wait
        // continues.
        await Until(() => screen.ViewModel is QuickApplyViewModel { IsBusy: false } quickApply && quickApply.SelectJobTypeLevelBlockVm.DataSource?.Count > 0);
        var form = (QuickApplyViewModel)screen.ViewModel;

        screen.Run(nameof(QuickApplyViewModel.AddLanugageCommand), null);
        await Until(() => screen.ViewModel is AddLanguageViewModel { IsBusy: false, SelectLanugagelevels.Count: > 0 });
        // The second language entry and the fourth level are expected to appear on the form as
        // "Angielski" and "B2".
        await Pick(screen, "Selectlanugage", 1);
        screen.Run(nameof(AddLanguageViewModel.LevelButtonTappedCommand), "@SelectLanugagelevels[3]");
        screen.Run(nameof(AddLanguageViewModel.SaveCommand), null);
        // Saving returns to the same form instance, now with exactly one language.
        await Until(() => screen.ViewModel == form && form.SelectedLanugageSource?.Count == 1);
        Assert.Equal(("Angielski", "B2"), (form.SelectedLanugageSource[0].SelectedLanguageName, form.SelectedLanugageSource[0].SelectedLanguageLevelName));

        await Fill(screen, "Jan", "Nowak", "jan.nowak@example.com", "+48600000000");
        screen.Tap(form.ConsentSelectionChangeCommand, new ConsentSelectionParameter("Recruiting", true, null));
        // The first job type level is chosen through the same picker helper as the language.
        await Pick(screen, "SelectJobTypeLevelBlockVm", 0);
        screen.Set("MivarexZipcodeControlBlockVM.ZipCode", "00-001");
        await Apply(screen, "Jan");
    }

    [Fact]
    public async Task Job_alerts_are_created_from_a_search_edited_shown_as_a_search_and_deleted()
    {
        var (_, _, screen) = await Dashboard("US");
        screen.Run(nameof(DashboardViewModel.NavigateToSearchCommand), null);
        await Until(() => screen.ViewModel is SearchJobSetViewModel { IsBusy: false, SearchJobList.Count: > 0 });
        screen.Set(nameof(SearchJobSetViewModel.SearchKeyword), "assembler");
        screen.Run(nameof(SearchJobSetViewModel.SearchJobCommand), null);
        // The list pattern requires exactly one result, titled "Assembler".
        await Until(() => screen.ViewModel is SearchJobSetViewModel { IsBusy: false, SearchJobList: [{ JobTitle: "Assembler" }] });
        screen.Run(nameof(SearchJobSetViewModel.CreateJobAlertCommand), null);
        await Until(() => screen.ViewModel is JobAlertPopupViewModel);
        screen.Set(nameof(JobAlertPopupViewModel.EditorText), "Assembly jobs");
        // Mail alert type 1 is stored as FrequencyType "7"; after the edit, type 0 shows as "1".
        screen.Run(nameof(JobAlertPopupViewModel.MailAlertCommand), "@MailAlertTypes[1]");
        screen.Run(nameof(JobAlertPopupViewModel.AlertSaveCommand), null);
        await Until(() => screen.ViewModel is ToastPopupViewModel);
        await Until(() => screen.ViewModel is SearchJobSetViewModel);
        // A different keyword is searched after the alert is saved. Viewing the alert later must
        // then restore "assembler" rather than keep the last search.
        screen.Set(nameof(SearchJobSetViewModel.SearchKeyword), "forklift");
        screen.Run(nameof(SearchJobSetViewModel.SearchJobCommand), null);
        await Until(() => screen.ViewModel is SearchJobSetViewModel { IsBusy: false, SearchJobList: [{ JobTitle: "Forklift Operator" }] });

        screen.Run("MivarexFooterBlockVm.SelmeTecCommand", null);
        await Until(() => screen.ViewModel is SelmeTecViewModel);
        screen.Run(nameof(SelmeTecViewModel.NavigateToJobAlertsCommand), null);
        // The new alert is listed first, ahead of the one already in the data.
        await Until(() => screen.ViewModel is JobAlertsViewModel { IsBusy: false, AlertJobList.Count: 2 });
        var alerts = (JobAlertsViewModel)screen.ViewModel;
        Assert.Equal(("Assembly jobs", "7"), (alerts.AlertJobList[0].JobAlertName, alerts.AlertJobList[0].FrequencyType));

        screen.Run(nameof(JobAlertsViewModel.EditCommand), "@AlertJobList[0]");
        await Until(() => screen.ViewModel is JobAlertPopupViewModel);
        screen.Run(nameof(JobAlertPopupViewModel.MailAlertCommand), "@MailAlertTypes[0]");
        screen.Run(nameof(JobAlertPopupViewModel.AlertSaveCommand), null);
        // The edit returns to the same alerts instance. The wait also requires the toast to be
        // gone and the new frequency to be shown.
        await Until(() => screen.ViewModel == alerts && alerts is { IsBusy: false, DisplayToast: false } && alerts.AlertJobList[0].FrequencyType == "1");
        Assert.Equal(("Assembly jobs", "1"), (alerts.AlertJobList[0].JobAlertName, alerts.AlertJobList[0].FrequencyType));

        screen.Run(nameof(JobAlertsViewModel.ViewJobsCommand), "@AlertJobList[0]");
        await Until(() => screen.ViewModel is SearchJobSetViewModel { IsBusy: false, SearchJobList.Count: > 0 });
        await screen.SettleAsync();
        Assert.Equal(("assembler", "Assembler"), (((SearchJobSetViewModel)screen.ViewModel).SearchKeyword, Assert.Single(((SearchJobSetViewModel)screen.ViewModel).SearchJobList).JobTitle));
        screen.Back();
        await Until(() => screen.ViewModel == alerts);

        screen.Run(nameof(JobAlertsViewModel.DeleteCommand), "@AlertJobList[0]");
        await Until(() => screen.ViewModel is DialogViewModel);
        screen.Run(nameof(DialogViewModel.SubmitMoreCommand), null);
        // Confirming the delete leaves only the alert from the data.
        await Until(() => screen.ViewModel == alerts && alerts is { IsBusy: false, DisplayToast: false } && alerts.AlertJobList.Count == 1);
        Assert.Equal("Jobs near Chicago", alerts.AlertJobList[0].JobAlertName);
    }

    [Fact]
    public async Task The_smart_nudges_of_the_account_menu_go_step_by_step_and_lead_back_to_it()
    {
        var (_, _, screen) = await Dashboard("US");
        screen.Run("MivarexFooterBlockVm.SelmeTecCommand", null);
        // The menu is captured only once its first name is loaded and the screen has settled, so
        // the identity check at the end compares settled instances.
        await Until(() => screen.ViewModel is SelmeTecViewModel { IsBusy: false, FirstName: not null });
        await screen.SettleAsync();
        var menu = screen.ViewModel;
        screen.Run(nameof(SelmeTecViewModel.NavigateToSmartNudgesCommand), null);
        await Until(() => screen.ViewModel is SmartNudgesViewModel { NudgeSteps.Count: > 1 });
        var nudges = (SmartNudgesViewModel)screen.ViewModel;

        screen.Run(nameof(SmartNudgesViewModel.NextCommand), null);
        // One Next moves to step 2 and shows Back. This needs more than one step, which the wait
        // above ensures.
        Assert.Equal(($"2/{nudges.NudgeSteps.Count}", true), (nudges.StepPosition, nudges.IsBackVisible));
        screen.Run(nameof(SmartNudgesViewModel.DoneCommand), null);
        await Until(() => screen.ViewModel == menu);
        Assert.Same(menu, screen.ViewModel);
    }

    /// <summary>
    /// A guest of the country on a new phone at the job search, after the tour the app offers
    /// before it.
    /// </summary>
    private static async Task<Screen> Search(string country)
    {
        // Each call uses a new phone in its own temporary folder.
        var screen = await Login(Phone.Start(Directory.CreateTempSubdirectory("phone").FullName), country);
        screen.Run(nameof(LoginViewModel.SearchJobCommand), null);
        // The tour may or may not come before the search; either one ends the wait.
        await Until(() => screen.ViewModel is SmartNudgesViewModel or SearchJobSetViewModel);
        if (screen.ViewModel is SmartNudgesViewModel)
        {
            screen.Run(nameof(SmartNudgesViewModel.DoneCommand), null);
        }
        await Until(() => screen.ViewModel is SearchJobSetViewModel { IsBusy: false, SearchJobList.Count: > 0 });
        return screen;
    }

    /// <summary>
    /// Opens a job of the search on screen and waits for its details.
    /// </summary>
    private static async Task<SearchJobDetailViewModel> Open(Screen screen, string title)
    {
        await Until(() => screen.ViewModel is SearchJobSetViewModel { IsBusy: false } search && search.SearchJobList.Any(job => job.JobTitle == title));
        // FindIndex takes the first job with the title, and its index is passed as the list path.
        // With duplicate titles, the first one is opened.
        var index = ((SearchJobSetViewModel)screen.ViewModel).SearchJobList.ToList().FindIndex(job => job.JobTitle == title);
        screen.Run(nameof(SearchJobSetViewModel.JobSelectedCommand), $"@SearchJobList[{index}]");
        await Until(() => screen.ViewModel is SearchJobDetailViewModel { IsBusy: false, JobDetails: not null });
        return (SearchJobDetailViewModel)screen.ViewModel;
    }

    /// <summary>
    /// Opens the filters and taps an item of a section; the search refreshes behind them.
    /// </summary>
    private static async Task Filter(Screen screen, string section, string item, string tap)
    {
        screen.Run(nameof(SearchJobSetViewModel.FilterCommand), null);
        // FilterGroups is read only once IsListBinded is true.
        await Until(() => screen.ViewModel is SearchJobDetailFilterViewModel { IsListBinded: true });
        var groups = ((SearchJobDetailFilterViewModel)screen.ViewModel).FilterGroups.ToList();
        // A missing section gives -1, and groups[-1] throws, which fails the test before any tap.
        var group = groups.FindIndex(g => g.FilterName == section);
        // The item is matched by category Key and passed as a nested path of group index and
        // category index.
        screen.Run(tap, $"@FilterGroups[{group}].Categories[{groups[group].Categories.FindIndex(c => c.Key == item)}]");
    }

    /// <summary>
    /// Taps a button of the job page that answers with a toast, and waits for the toast to go.
    /// </summary>
    private static async Task Toast(Screen screen, string command)
    {
        // The page is captured so the final wait ends only when this same instance is back on
        // screen, not any page.
        var page = screen.ViewModel;
        screen.Run(command, null);
        await Until(() => screen.ViewModel is ToastPopupViewModel);
        await Until(() => screen.ViewModel == page);
    }

    /// <summary>
    /// Opens a picker of the screen and taps one of its entries.
    /// </summary>
    private static async Task Pick(Screen screen, string picker, int entry)
    {
        var owner = screen.ViewModel;
        // The picker is opened through its expand icon command, named by the picker's property
        // path.
        screen.Run(picker + "." + nameof(AutoSuggestionBlockModel.Expand_moreIconClickCommand), null);
        await Until(() => screen.ViewModel is AutoCompletePopupViewModel);
        screen.Run(nameof(AutoCompletePopupViewModel.SuggetionTappedCommand), $"@DisplayList[{entry}]");
        // The wait for the owner instance ensures the pick has closed the popup and returned to
        // the form.
        await Until(() => screen.ViewModel == owner);
    }

    private static async Task Fill(Screen screen, string firstName, string lastName, string email, string phone)
    {
        screen.Set("FirstNameBlockVM.Text", firstName);
        screen.Set("LastNameBlockVM.Text", lastName);
        screen.Set("EmailBlockVM.Text", email);
        // The email is typed twice, once for the field and once for its confirmation.
        screen.Set("ReEmailBlockVM.Text", email);
        screen.Set("PhoneBlockVM.Text", phone);
        await screen.SettleAsync();
    }

    /// <summary>
    /// Applies with the form on screen: the confirmation greets the applicant, and its button
    /// leads back to the search.
    /// </summary>
    private static async Task Apply(Screen screen, string firstName)
    {
        screen.Run(nameof(QuickApplyViewModel.ApplyCommand), null);
        await Until(() => screen.ViewModel is DialogViewModel);
        // The confirmation header must contain the applicant's first name.
        Assert.Contains(firstName, ((DialogViewModel)screen.ViewModel).HeaderDetails);
        screen.Run(nameof(DialogViewModel.CloseBtnCommand), null);
        // Closing the dialog must land on the search once it is no longer busy.
        await Until(() => screen.ViewModel is SearchJobSetViewModel { IsBusy: false });
        Assert.IsType<SearchJobSetViewModel>(screen.ViewModel);
    }
}
