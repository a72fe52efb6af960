using CalreTix.Core.ViewModels.Timesheets;

namespace CalreTix.Core.Views.Timesheets;

// The page of each routed view model; BasePage does the work.

public class ContractsPage(ContractsViewModel viewModel) : BasePage(viewModel);

public class TimesheetDayPage(TimesheetDayViewModel viewModel) : BasePage(viewModel);

public class TimesheetDetailsPage(TimesheetDetailsViewModel viewModel) : BasePage(viewModel);

public class TimesheetsPage(TimesheetsViewModel viewModel) : BasePage(viewModel);

public class TimesheetUploadAttachmentPage(TimesheetUploadAttachmentViewModel viewModel) : BasePage(viewModel);
