using CalreTix.Core.ViewModels.Payslips;

namespace CalreTix.Core.Views.Incentives;

// The page of each routed view model; BasePage does the work.

public class AdvancePaymentsPage(AdvancePaymentsViewModel viewModel) : BasePage(viewModel);

public class PayslipDetailsPage(PayslipDetailsViewModel viewModel) : BasePage(viewModel);

public class PayslipReservationPage(PayslipReservationViewModel viewModel) : BasePage(viewModel);

public class PayslipsPage(PayslipsViewModel viewModel) : BasePage(viewModel);

