using CalreTix.Core.ViewModels.Referrals;

namespace CalreTix.Core.Views.Referrals;

// The page of each routed view model; BasePage does the work.

public class ReferralFormViewPage(ReferralFormViewViewModel viewModel) : BasePage(viewModel);

public class ReferralHomeViewPage(ReferralHomeViewViewModel viewModel) : BasePage(viewModel);

