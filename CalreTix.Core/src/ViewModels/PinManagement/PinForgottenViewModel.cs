/*
 * Backs the forgotten-PIN screen. Its forget command clears the stored user PIN details from the
 * local database and then runs the inherited logout command. Its cancel command closes this screen
 * through the navigation service. A failure while clearing is logged and does not stop the logout.
 */
using System.Windows.Input;
using CalreTix.BusinessLogic.Models.AzureB2C;
using CalreTix.BusinessLogic.Services.Interfaces;
using CalreTix.Core.Services.Interfaces;
using CalreTix.Core.ViewModels.Base;
using CalreTix.Core.ViewModels.Notifications;
using Microsoft.Maui.Controls;

namespace CalreTix.Core.ViewModels.PinManagement;

public class PinForgottenViewModel : BaseViewModel
{
    private readonly IPinCodeService _pinCodeService;
    private readonly IUserProfileService _userProfileService;
    private readonly ISqLiteService _sqLiteService;
    private readonly IColors _colors;

    public PinForgottenViewModel(IColors colors,
        IPinCodeService pinCodeService,
        IUserProfileService userProfileService,
        IServiceProvider serviceProvider, 
        ISqLiteService sqLiteService)
        : base(colors, serviceProvider)
    {
        _colors = colors;
        _pinCodeService = pinCodeService;
        _userProfileService = userProfileService;
        _sqLiteService = sqLiteService;
        // Flag kept by the base view model; the other PIN screens in this document set it the same
        // way.
        IsAovidDeeplinking = true;
    }

    public ICommand ForgotPinCommand =>
        new Microsoft.Maui.Controls.Command(() => { ForgotPinButtonPressed(); });

    public ICommand CancelCommand => new Command(async () => { await BackNavigation(); });

    /// <summary>
    /// Returns void, so the command cannot await it. The try/catch keeps a database exception from
    /// escaping and lets the logout below still run.
    /// </summary>
    private async void ForgotPinButtonPressed()
    {
        try
        {
            // Clear all user pin details from the database
           await SqLiteService.ClearAllUserPinDetailDetails();
        }
        catch (Exception ex)
        {
            Logger.LogException(ex);
        }
        // Runs whether or not clearing succeeded, passing false to the inherited logout command.
        LogoutCommand.Execute(false);
    }

    private async Task BackNavigation()
    {
        await NavigationService.Close(this);
    }

    /// <summary>
    /// Reloading reruns the inherited Initialize and adds no steps of its own.
    /// </summary>
    protected override async Task ReloadAsync()
    {
        await Initialize();
    }
}
