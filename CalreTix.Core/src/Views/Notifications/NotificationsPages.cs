using CalreTix.Core.ViewModels.Notifications;

namespace CalreTix.Core.Views.Notifications;

// The page of each routed view model; BasePage does the work.

public class NotificationPagePage(NotificationPageViewModel viewModel) : BasePage(viewModel);

public class SetupDonePage(SetupDoneViewModel viewModel) : BasePage(viewModel);

