using CalreTix.Core.ViewModels;

namespace CalreTix.Core.Views;

// The page of each routed view model; BasePage does the work.

public class AppConfigurationPage(AppConfigurationViewModel viewModel) : BasePage(viewModel);

public class DashboardPage(DashboardViewModel viewModel) : BasePage(viewModel);

public class FeedbackPage(FeedbackViewModel viewModel) : BasePage(viewModel);

public class LoginPage(LoginViewModel viewModel) : BasePage(viewModel);

/// <summary>
/// Logging out signs the user out of the web session too: the view opens the logout address the
/// view model hands it, if any, then lets the view model finish the logout.
/// </summary>
public class LogoutPage : BasePage
{
    public LogoutPage(LogoutViewModel viewModel) : base(viewModel)
    {
        viewModel.ExecuteLogoutUrl += async logoutUrl =>
        {
            if (!string.IsNullOrEmpty(logoutUrl))
            {
                await Browser.Default.OpenAsync(logoutUrl);
            }
            await viewModel.SetLogoutCompletedAsync();
            await viewModel.ProcessLogout(viewModel.IsFromAppConfig);
        };
    }
}

public class SelmeTecPage(SelmeTecViewModel viewModel) : BasePage(viewModel);

public class SettingsPage(SettingsViewModel viewModel) : BasePage(viewModel);

public class UserProfilePage(UserProfileViewModel viewModel) : BasePage(viewModel);

