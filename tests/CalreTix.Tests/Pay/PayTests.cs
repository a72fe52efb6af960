/*
 * Walks the phone app through its pay screens for the ES, NL and PL workers, each test starting
 * from its own new phone at the dashboard through Dashboard. Steps run view-model commands on the
 * Screen, sometimes with an "@" path into the current view model as the argument. Until then polls
 * for the next state. Until gives up without throwing after its time, so a state that never comes
 * shows up in the assertions that follow. SettleAsync is awaited after a screen loads and before
 * it is read or acted on further.
 */
using System.Globalization;
using CalreTix.BusinessLogic.Services.Interfaces;
using CalreTix.Core.BlockModels;
using CalreTix.Core.Models.Bindable;
using CalreTix.Core.ViewModels;
using CalreTix.Core.ViewModels.Holidays;
using CalreTix.Core.ViewModels.Notifications;
using CalreTix.Core.ViewModels.Onboarding;
using CalreTix.Core.ViewModels.PayRoll;
using CalreTix.Core.ViewModels.Payslips;
using CalreTix.Core.ViewModels.Salaryslips;
using CalreTix.Stubs.Host;
using CalreTix.Tests.Start;
using Newtonsoft.Json.Linq;
using static CalreTix.Tests.Start.StartTests;
using Device = CalreTix.Stubs.Host.Device;

namespace CalreTix.Tests.Pay;

/// <summary>
/// Pay as the workers of stubs/Api/data see it on the phone: the ES worker's payslips and advance
/// payments, the NL worker's reservations and payroll tax, the PL worker's salary slips and
/// holidays.
/// </summary>
[Collection(nameof(PhoneCollection))]
public class PayTests(ApiServer api)
{
    [Fact]
    public async Task A_payslip_opens_with_its_details_and_downloads_as_a_pdf_named_by_its_date()
    {
        var (_, folder, screen) = await Dashboard("ES");
        await OpenPayslips(screen);
        // The payslip is captured before the details open, because screen.ViewModel then changes
        // and its date is still needed for the download's file name.
        var payslip = ((PayslipsViewModel)screen.ViewModel).PayslipsList[0].Payslips[0];

        // The path names the same payslip that was captured above.
        screen.Run(nameof(PayslipsViewModel.SelectedPayslipCommand), "@PayslipsList[0].Payslips[0]");
        await Until(() => screen.ViewModel is PayslipDetailsViewModel { IsBusy: false, IncomingList.Count: > 0 });
        var details = (PayslipDetailsViewModel)screen.ViewModel;
        // Assert.Equal compares sequences in order, so the details must list Salary before Holiday
        // allowance.
        Assert.Equal(["Salary", "Holiday allowance"], details.IncomingList.Select(item => item.DetailsItem.Name));
        screen.Run(nameof(PayslipDetailsViewModel.DownloadCommand), null);

        // The download is looked for under the phone's own temporary folder, so files from other
        // tests cannot match.
        var download = Path.Combine(folder, "Downloads", $"{payslip.PayslipDate}-es-ps-1.pdf");
        await Until(() => File.Exists(download));
        // Reading the file as text is enough to check that it starts with the PDF header.
        Assert.StartsWith("%PDF", File.ReadAllText(download));
    }

    [Fact]
    public async Task A_pending_advance_payment_blocks_a_new_request_until_it_is_cancelled_and_then_the_request_form_sends_a_new_one()
    {
        var (_, _, screen) = await Dashboard("ES");
        await OpenPayslips(screen);
        screen.Run(nameof(PayslipsViewModel.AdvancePaymentsCommand), null);
        await Until(() => screen.ViewModel is AdvancePaymentsViewModel { IsBusy: false, IsAnyPending: true });
        await screen.SettleAsync();
        var advancePayments = (AdvancePaymentsViewModel)screen.ViewModel;

        // While a request is pending, the add action opens a dialog instead of the form, and Back
        // returns to the same view-model instance.
        screen.Run(nameof(AdvancePaymentsViewModel.NavigateToAddRequestCommand), null);
        await Until(() => screen.ViewModel is DialogViewModel);
        screen.Back();
        await Until(() => screen.ViewModel == advancePayments);
        // Single throws unless exactly one request has status 2, so this also checks that there is
        // only one such request.
        screen.Tap(advancePayments.DeleteRequestCommand, Requests(advancePayments).Single(request => request.PaymentRequestItem.RequestStatus == 2));
        await Until(() => screen.ViewModel is DialogViewModel);
        screen.Run(nameof(DialogViewModel.SubmitMoreCommand), null);
        // The list is only known to have reloaded once IsAnyPending turns false after the
        // cancellation is confirmed.
        await Until(() => screen.ViewModel == advancePayments && !advancePayments.IsAnyPending);
        await screen.SettleAsync();

        // Order() makes the check independent of how requests are spread over the year and month
        // groups.
        Assert.Equal([2101, 2102], Requests(advancePayments).Select(request => request.PaymentRequestItem.RequestId).Order());
        screen.Run(nameof(AdvancePaymentsViewModel.NavigateToAddRequestCommand), null);
        // Amount is null until the popup has built its fields, and the pattern then does not
        // match, so this waits for the form to be filled in.
        await Until(() => screen.ViewModel is DefaultPopupViewModel form && Amount(form) is { IsDecimal: true });
        var form = Assert.IsType<DefaultPopupViewModel>(screen.ViewModel);
        Assert.True(Amount(form) is { IsDecimal: true, IsReadOnlyy: false });
        // An amount never typed gets the field's message, and the form stays open with nothing sent.
        screen.Run(nameof(DefaultPopupViewModel.SubmitCommand), null);
        await Until(() => !string.IsNullOrEmpty(Amount(form).ValidationLabelText));
        // The tuple checks both that the form is still on screen and that the label shows the
        // field's own Error text.
        Assert.Equal((form, Amount(form).Error), (screen.ViewModel, Amount(form).ValidationLabelText));
        Assert.False(advancePayments.IsAnyPending);
        // Setting Text directly on the field model is what typing into the box would do.
        Amount(form).Text = "100";
        screen.Run(nameof(DefaultPopupViewModel.SubmitCommand), null);
        await Until(() => screen.ViewModel == advancePayments && advancePayments.IsAnyPending);
        Assert.True(advancePayments.IsAnyPending);
    }

    [Fact]
    public async Task The_reservations_show_the_hours_and_the_balance_accrued()
    {
        var (_, _, screen) = await Dashboard("NL");
        await OpenPayslips(screen);
        screen.Run(nameof(PayslipsViewModel.AdvancePaymentsCommand), null);
        await Until(() => screen.ViewModel is PayslipReservationViewModel { IsBusy: false, IsDataAvailable: true });
        var reservations = (PayslipReservationViewModel)screen.ViewModel;
        Assert.Equal(("Fabriek Oost", "64,50", "820,35"), (reservations.ProjectName, reservations.TotalHours, reservations.TotalBalance));

        // No wait follows BalanceCommand, so the balance sheet must be filled by the time the
        // command returns.
        screen.Run(nameof(PayslipReservationViewModel.BalanceCommand), null);

        Assert.True(reservations.ShowBalanceSheet && reservations.IsDataAvailable);
        Assert.Equal(["Holiday allowance", "Holiday hours"], reservations.Balance.Select(item => item.Description));
    }

    [Fact]
    public async Task Payroll_tax_data_submitted_after_the_document_is_reviewed_is_recorded_and_the_dashboard_no_longer_asks_for_it()
    {
        var (phone, folder, screen) = await Dashboard("NL");
        // Before the submission, the dashboard offers the payroll entry.
        Assert.True(((DashboardViewModel)screen.ViewModel).IsOnPayrollVisible);
        screen.Run(nameof(DashboardViewModel.NavigateToPayrollCommand), null);
        await Until(() => screen.ViewModel is PayrollTaxAddViewModel);
        var payrollTax = (PayrollTaxAddViewModel)screen.ViewModel;

        screen.Run(nameof(PayrollTaxAddViewModel.SelectedTopicCommand), "@ListSource[1]");
        screen.Run(nameof(PayrollTaxAddViewModel.ApplyCommand), null);
        // Apply leads to the review state. Review then downloads the document and enables the
        // checkbox, which must be ticked before SubmitCommand.
        await Until(() => payrollTax is { IsBusy: false, IsReviewDocument: true });
        screen.Run(nameof(PayrollTaxAddViewModel.ReviewCommand), null);
        await Until(() => payrollTax is { IsBusy: false, IsCheckboxEnabled: true });
        // Exactly one payrolltax-*.pdf is expected, which is the document that Review downloaded.
        Assert.Single(Directory.GetFiles(Path.Combine(folder, "Downloads"), "payrolltax-*.pdf"));
        screen.Set(nameof(PayrollTaxAddViewModel.CheckbocChecked), "True");
        screen.Run(nameof(PayrollTaxAddViewModel.SubmitCommand), null);
        await Until(() => screen.ViewModel is DialogViewModel);
        screen.Run(nameof(DialogViewModel.CloseBtnCommand), null);
        await Until(() => screen.ViewModel is DashboardViewModel { IsBusy: false } && screen.ViewModel != payrollTax);
        await screen.SettleAsync();

        Assert.False(((DashboardViewModel)screen.ViewModel).IsOnPayrollVisible);
        var salaryData = await phone.Services.GetRequiredService<IOnboardingService>().GetSalaryData();
        // The Type check comes before the cast because casting a token to bool throws for other
        // types. A missing key gives null and so never matches.
        Assert.Contains(salaryData.Values(), row => row["100"]?.Type == JTokenType.Boolean && !(bool)row["100"]);
    }

    [Fact]
    public async Task A_salary_slip_shows_the_values_of_its_contract_and_hides_the_empty_ones_that_may_be_hidden()
    {
        var (_, _, screen) = await Dashboard("PL");
        await OpenMenu(screen, 13);
        await Until(() => screen.ViewModel is SalarySlipViewModel { IsBusy: false, SalaryslipsList.Count: > 0 });
        // The expected header depends on today's date, formatted with Polish month names: the
        // newest slip is last month's.
        var month = DateTime.Today.AddMonths(-1).ToString("MMMM yyyy", CultureInfo.GetCultureInfo("pl"));
        Assert.Equal(month, ((SalarySlipViewModel)screen.ViewModel).SalaryslipsList[0].Month);

        screen.Run(nameof(SalarySlipViewModel.SelectedSalaryslipCommand), "@SalaryslipsList[0].Contract[0]");
        await Until(() => screen.ViewModel is OnboardingStepViewModel { BaseWindowItemSource.Count: > 0, IsProfileDataUpdatedToModel: true });

        var step = ((OnboardingStepViewModel)screen.ViewModel).BaseWindowItemSource[0];
        // Cast throws if any field is not a label, and ToDictionary throws if two fields share a
        // MappingField.
        var fields = step.Fields.Cast<DynamicLabelBlockModel>().ToDictionary(field => field.Item.MappingField);
        Assert.Equal(month, step.Header);
        Assert.Equal(("Anna Kowalska", "3 250,00 PLN"), (fields["EMPLOYEE"].EndLabelText, fields["PAY_NET_VALUE"].EndLabelText));
        Assert.True(fields["COMPANY"].IsVisible);
        Assert.False(fields["TAX_PREPAYMENT"].IsVisible);
        Assert.False(((OnboardingStepViewModel)screen.ViewModel).IsBottomPresent);
    }

    [Fact]
    public async Task Holidays_show_the_days_left_and_a_worker_without_holiday_details_gets_the_empty_state()
    {
        var (_, _, screen) = await Dashboard("PL");
        await OpenMenu(screen, 23);
        await Until(() => screen.ViewModel is HolidaysViewModel { IsBusy: false, IsHolidayDetailsAvailable: true });
        var holidays = (HolidaysViewModel)screen.ViewModel;
        // RemainingLeavesDate is expected to be the first day of the current month.
        Assert.Equal(("14", "112", new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1)), (holidays.RemainingVacationDaysCount, holidays.RemainingVacationHoursCount, holidays.RemainingLeavesDate));

        // The holiday service answers 404 for the NL worker, who has no holiday details.
        (_, _, screen) = await Dashboard("PL", "worker-nl");
        var shown = new List<string>();
        // Device.Show is static, so every message the app shows is captured here. The finally
        // block sets it back to Console.WriteLine even if the waits fail.
        Device.Show = shown.Add;
        try
        {
            await OpenMenu(screen, 23);
            await Until(() => screen.ViewModel is HolidaysViewModel { IsBusy: false });
            await screen.SettleAsync();
        }
        finally
        {
            Device.Show = Console.WriteLine;
        }

        Assert.False(((HolidaysViewModel)screen.ViewModel).IsHolidayDetailsAvailable);
        // The 404 must lead to the empty state without any alert being shown to the user.
        Assert.DoesNotContain(shown, line => line.StartsWith("[alert]"));
    }

    /// <summary>
    /// Taps the dashboard's tile of a menu type.
    /// </summary>
    private static async Task OpenMenu(Screen screen, int menuType)
    {
        var dashboard = (DashboardViewModel)screen.ViewModel;
        // The == true comparison keeps the wait false while AppModuleList is still null.
        await Until(() => dashboard.AppModuleList?.Any(item => item.MenuType == menuType) == true);
        // The tile is chosen by its index in the list as it is at this moment, which is turned
        // into an "@" path.
        screen.Run(nameof(DashboardViewModel.SelectedFeatureCommand), $"@AppModuleList[{dashboard.AppModuleList.ToList().FindIndex(item => item.MenuType == menuType)}]");
    }

    private static async Task OpenPayslips(Screen screen)
    {
        await OpenMenu(screen, 4);
        // Waiting for a non-empty list before settling makes sure that the callers can index
        // PayslipsList[0].
        await Until(() => screen.ViewModel is PayslipsViewModel { IsBusy: false, PayslipsList.Count: > 0 });
        await screen.SettleAsync();
    }

    /// <summary>
    /// The amount box of the advance payment request form.
    /// </summary>
    private static MivarexTextboxBlockModel Amount(DefaultPopupViewModel form)
        => form.PopupWindowItemSource?.FirstOrDefault()?.Fields?.OfType<MivarexTextboxBlockModel>().FirstOrDefault(field => field.MappingField == "AdvancePaymentAmount");

    /// <summary>
    /// Flattens the requests from every year and month group into a single sequence, in list order.
    /// </summary>
    private static IEnumerable<AdvancePaymentRequestItemBindableModel> Requests(AdvancePaymentsViewModel advancePayments)
        => advancePayments.YearWiseAdvancePaymentList.SelectMany(year => year.Months).SelectMany(month => month.Requests);
}
