/*
 * Backs a submit popup whose two commands close it through NavigationService, returning either
 * ReturnButton.Submit or ReturnButton.Close to the caller.
 */
using static CalreTix.BusinessLogic.Constants;
using CalreTix.Core.Services.Interfaces;
using CalreTix.Core.ViewModels.Base;
using System.Windows.Input;

namespace CalreTix.Core.ViewModels.Onboarding;
public class OnboardingPopupSubmitViewModel : BaseViewModelResult<ReturnButton>
{
	private readonly IColors _colors;
	public OnboardingPopupSubmitViewModel(IColors colors, IServiceProvider serviceProvider) : base(colors, serviceProvider)
	{
		_colors = colors;
	}

	/// <summary>
	/// A new Command is created on every read of these properties rather than cached.
	/// </summary>
	public ICommand SubmitCommand => new Command(() => NavigationService.Close(this, ReturnButton.Submit));
	public ICommand CloseButtonCommand => new Command(() => NavigationService.Close(this, ReturnButton.Close));

	protected override async Task ReloadAsync()
	{
		await Initialize();
	}
}
