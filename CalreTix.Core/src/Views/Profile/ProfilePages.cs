using CalreTix.Core.ViewModels.Profile;

namespace CalreTix.Core.Views.Profile;

// The page of each routed view model; BasePage does the work.

public class ProfilePage(ProfileViewModel viewModel) : BasePage(viewModel);

