using CalreTix.Core.ViewModels.PayRoll;

namespace CalreTix.Core.Views.PayRoll;

// The page of each routed view model; BasePage does the work.

public class PayrollTaxAddPage(PayrollTaxAddViewModel viewModel) : BasePage(viewModel);

