using CalreTix.Core.ViewModels.Faq;

namespace CalreTix.Core.Views.Faq;

// The page of each routed view model; BasePage does the work.

public class FaqCategoryDetailPage(FaqCategoryDetailViewModel viewModel) : BasePage(viewModel);

public class FaqCategoryPage(FaqCategoryViewModel viewModel) : BasePage(viewModel);

public class FaqPage(FaqViewModel viewModel) : BasePage(viewModel);

