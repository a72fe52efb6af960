/*
 * Ties each onboarding view model to a page, so BasePage runs its Prepare, Initialize and
 * lifecycle hooks and sends back to its CloseCommand.
 */
using CalreTix.Core.ViewModels.Onboarding;

namespace CalreTix.Core.Views.Onboading;

// The page of each routed view model; BasePage does the work.

public class OnboardingFormPage(OnboardingFormViewModel viewModel) : BasePage(viewModel);

public class OnboardingPopupConfirmPage(OnboardingPopupConfirmViewModel viewModel) : BasePage(viewModel);

public class OnboardingStepFragmentPage(OnboardingStepFragmentViewModel viewModel) : BasePage(viewModel);

public class OnboardingStepPage(OnboardingStepViewModel viewModel) : BasePage(viewModel);

/// <summary>
/// This is a page, apart from the PhotoCompressionPopup view of the same view model, which answers
/// the chosen compression.
/// </summary>
public class PhotoCompressionPopupPage(PhotoCompressionPopupViewModel viewModel) : BasePage(viewModel);

