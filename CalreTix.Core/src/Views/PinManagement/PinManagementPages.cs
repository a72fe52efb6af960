/*
 * Gives each of these view models a page. On first appearing, BasePage calls Prepare once. On each
 * appearing it calls Initialize unless IsAvoidReload was set, and it routes the back button to the
 * view model's CloseCommand.
 */
using CalreTix.Core.ViewModels.PinManagement;

namespace CalreTix.Core.Views.PinManagement;

// The page of each routed view model; BasePage does the work.

public class BiometricLoginPage(BiometricLoginViewModel viewModel) : BasePage(viewModel);

public class BiometricSetPage(BiometricSetViewModel viewModel) : BasePage(viewModel);

public class CountrySelectionPage(CountrySelectionViewModel viewModel) : BasePage(viewModel);

public class PinForgottenPage(PinForgottenViewModel viewModel) : BasePage(viewModel);

public class PinLockPage(PinLockViewModel viewModel) : BasePage(viewModel);

public class PinLoginPage(PinLoginViewModel viewModel) : BasePage(viewModel);

public class PinSetPage(PinSetViewModel viewModel) : BasePage(viewModel);

