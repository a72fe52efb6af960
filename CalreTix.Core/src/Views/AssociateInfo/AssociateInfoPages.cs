using CalreTix.Core.ViewModels.AssociateInfo;

namespace CalreTix.Core.Views.AssociateInfo;

// The page of each routed view model; BasePage does the work.

public class AssociateInfoDetailPagePage(AssociateInfoDetailPageViewModel viewModel) : BasePage(viewModel);

