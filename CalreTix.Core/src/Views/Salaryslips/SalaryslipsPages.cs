using CalreTix.Core.ViewModels.Salaryslips;

namespace CalreTix.Core.Views.Salaryslips;

// The page of each routed view model; BasePage does the work.

public class SalarySlipPage(SalarySlipViewModel viewModel) : BasePage(viewModel);

