using CalreTix.Core.ViewModels.BackgroundProcess;

namespace CalreTix.Core.Views.BackgroundProcess;

// The page of each routed view model; BasePage does the work.

public class PendindActionsPage(PendindActionsViewModel viewModel) : BasePage(viewModel);

