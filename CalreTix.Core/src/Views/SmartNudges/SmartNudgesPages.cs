using CalreTix.Core.ViewModels.SmartNudges;

namespace CalreTix.Core.Views.SmartNudges;

// The page of each routed view model; BasePage does the work.

public class SmartNudgesPage(SmartNudgesViewModel viewModel) : BasePage(viewModel);

