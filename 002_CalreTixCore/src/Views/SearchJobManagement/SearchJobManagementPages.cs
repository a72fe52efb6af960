using CalreTix.Core.ViewModels.SearchJobManagement;

namespace CalreTix.Core.Views.SearchJobManagement;

// The page of each routed view model; BasePage does the work.

public class JobAlertsPage(JobAlertsViewModel viewModel) : BasePage(viewModel);

public class QuickApplyPage(QuickApplyViewModel viewModel) : BasePage(viewModel);

public class SavedJobPage(SavedJobViewModel viewModel) : BasePage(viewModel);

public class ScreenQuestionsPage(ScreenQuestionsViewModel viewModel) : BasePage(viewModel);

public class SearchJobDetailFilterPage(SearchJobDetailFilterViewModel viewModel) : BasePage(viewModel);

public class SearchJobDetailPage(SearchJobDetailViewModel viewModel) : BasePage(viewModel);

public class SearchJobSetPage(SearchJobSetViewModel viewModel) : BasePage(viewModel);

