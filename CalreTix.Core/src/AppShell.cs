using CalreTix.Core.Views;

namespace CalreTix.Core;

/// <summary>
/// The app's navigation: it starts on the start-up screen, and every other screen is pushed on it
/// by its route (see MauiProgram).
/// </summary>
public class AppShell : Shell
{
    public AppShell(AppConfigurationPage startPage)
    {
        FlyoutBehavior = FlyoutBehavior.Disabled;
        Items.Add(new ShellContent { Content = startPage });
    }
}
