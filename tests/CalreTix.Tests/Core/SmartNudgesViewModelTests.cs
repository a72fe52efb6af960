/*
 * Opens SmartNudgesViewModel with a SmartNudgeEssential and records every navigation call as text.
 * Each test then moves through the steps with the commands and checks the step shown and which
 * buttons are visible. It also checks where leaving the tour navigates and that the tour is turned
 * off in secure storage.
 */
using System.ComponentModel;
using CalreTix.BusinessLogic.Models.SmartNudges;
using CalreTix.BusinessLogic.Services;
using CalreTix.BusinessLogic.Services.Interfaces;
using CalreTix.Core.Services.Interfaces;
using CalreTix.Core.ViewModels.Base;
using CalreTix.Core.ViewModels.SmartNudges;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Storage;

namespace CalreTix.Tests.Core;

public class SmartNudgesViewModelTests
{
    /// <summary>
    /// Navigation calls are recorded as "Close", "Close:&lt;result&gt;" or "NavigateClear:&lt;view
    /// model&gt;". Each test gets a fresh list because xUnit makes a new instance per test.
    /// </summary>
    private readonly RecordingNavigation _navigation = new();
    private readonly MemorySecureStorage _secureStorage = new();

    [Fact]
    public void The_tour_shows_the_steps_by_display_order_with_the_buttons_each_step_names()
    {
        // Tour(128, 124, 14) is listed in reverse. The step with code 14 has display order 1 and
        // the greeting, 124 is "Step 2", and 128 is "Step 3".
        var viewModel = Open(new SmartNudgeEssential { FirstName = "Ana", SmartNudgeData = Tour(128, 124, 14) });

        // The header's "{0}" is filled with FirstName.
        Assert.Equal("Hi Ana, see what is new", viewModel.CurrentStep.Header);
        Assert.Equal(("1/3", true, false, true, false), Shown(viewModel));
        // Only the step being shown is marked as selected.
        Assert.Equal(new[] { true, false, false }, viewModel.NudgeSteps.Select(step => step.IsSelectedNudge));

        viewModel.NextCommand.Execute(null);
        Assert.Equal("Step 2", viewModel.CurrentStep.Header);
        Assert.Equal(("2/3", true, true, true, false), Shown(viewModel));

        viewModel.NextCommand.Execute(null);
        Assert.Equal(("3/3", true, true, false, true), Shown(viewModel));
        Assert.True(viewModel.NudgeSteps[2].IsSelectedNudge);

        viewModel.BackCommand.Execute(null);
        Assert.Equal("Step 2", viewModel.CurrentStep.Header);
        // Moving between steps navigates nowhere.
        Assert.Empty(_navigation.Calls);
    }

    /// <summary>
    /// A caller from SelmeTec is closed plainly, and the unauthenticated flow closes with true for
    /// Done and false for Close. Otherwise the app clears to the dashboard, including after Next on
    /// the last of two steps.
    /// </summary>
    [Theory]
    [InlineData(true, false, "Done", "Close")]
    [InlineData(false, true, "Done", "Close:True")]
    [InlineData(false, true, "Close", "Close:False")]
    [InlineData(false, false, "Close", "NavigateClear:DashboardViewModel")]
    [InlineData(false, false, "NextOnLastStep", "NavigateClear:DashboardViewModel")]
    public void Leaving_the_tour_turns_the_nudges_off_and_goes_where_the_caller_said(bool fromSelmeTec, bool unAuth, string action, string expected)
    {
        var viewModel = Open(new SmartNudgeEssential { IsNavigatedFromSelmeTec = fromSelmeTec, IsUnAuthFlow = unAuth, SmartNudgeData = Tour(124, 14) });

        switch (action)
        {
            case "Done":
                viewModel.DoneCommand.Execute(null);
                break;
            case "Close":
                viewModel.CloseCommand.Execute(null);
                break;
            default:
                viewModel.NextCommand.Execute(null);
                Assert.Empty(_navigation.Calls);
                viewModel.NextCommand.Execute(null);
                break;
        }

        Assert.Equal(new[] { expected }, _navigation.Calls);
        // Every way out stores "False" under "SmartNudgeShow".
        Assert.Equal(bool.FalseString, _secureStorage.Values["SmartNudgeShow"]);
    }

    [Fact]
    public void An_empty_list_shows_no_step_and_only_the_close_button()
    {
        var viewModel = Open(new SmartNudgeEssential { IsNavigatedFromSelmeTec = true, IsEmptySmartNudgeList = true, SmartNudgeData = Tour(14) });

        Assert.True(viewModel.IsNudgeListEmpty);
        Assert.Null(viewModel.CurrentStep);
        // Even with one step in the data, the empty-list flag leaves no current step, an empty
        // position and only Close visible.
        Assert.Equal((string.Empty, true, false, false, false), Shown(viewModel));
    }

    private SmartNudgesViewModel Open(SmartNudgeEssential essential)
    {
        // Only these four services are registered, so anything else the view model asks the
        // provider for is absent.
        var services = new ServiceCollection()
            .AddSingleton<INavigationService>(_navigation)
            .AddSingleton<ISecureStorage>(_secureStorage)
            .AddSingleton<ILocalizationService, KeyLocalization>()
            .AddSingleton<ILogger, Logger>()
            .BuildServiceProvider();
        var viewModel = new SmartNudgesViewModel(new CalreTix.Core.Services.Colors(new LightTheme()), services);
        // The essential is passed under its type name, the key the view model reads.
        viewModel.ApplyQueryAttributes(new Dictionary<string, object> { { nameof(SmartNudgeEssential), essential } });
        return viewModel;
    }

    /// <summary>
    /// One nudge whose steps have these ButtonsDisplay codes; the list order is the reverse of the
    /// display order, and the step shown first greets the user by name.
    /// </summary>
    private static SmartNudgesRootModel Tour(params int[] buttonsDisplay)
    {
        // Step i gets display order Length - i, so the last listed step is shown first and carries
        // the greeting.
        var steps = buttonsDisplay.Select((code, i) => new SmartNudgeStep
        {
            DisplayOrder = buttonsDisplay.Length - i,
            ButtonsDisplay = code,
            Header = i == buttonsDisplay.Length - 1 ? "Hi {0}, see what is new" : $"Step {buttonsDisplay.Length - i}",
        });
        return new SmartNudgesRootModel { SmartNudges = new List<SmartNudge> { new SmartNudge { Steps = steps.ToList() } } };
    }

    /// <summary>
    /// Returned in the order position, Close, Back, Next, Done, matching the tuples the tests
    /// expect.
    /// </summary>
    private static (string, bool, bool, bool, bool) Shown(SmartNudgesViewModel viewModel) =>
        (viewModel.StepPosition, viewModel.IsCloseVisible, viewModel.IsBackVisible, viewModel.IsNextVisible, viewModel.IsDoneVisible);

    /// <summary>
    /// Records only Close and NavigateClear. Every other member throws, so an unexpected navigation
    /// fails the test.
    /// </summary>
    private sealed class RecordingNavigation : INavigationService
    {
        public List<string> Calls { get; } = new();
        public PopupClear? PopupCancelToken { get; set; }

        public Task<bool> Close(IViewModel viewModel, CancellationToken cancellationToken = default)
        {
            Calls.Add("Close");
            return Task.FromResult(true);
        }

        public Task<bool> Close<TResult>(IViewModelResult<TResult> viewModel, TResult result, CancellationToken cancellationToken = default)
        {
            Calls.Add($"Close:{result}");
            return Task.FromResult(true);
        }

        public Task<bool> NavigateClear<TViewModel>() where TViewModel : class
        {
            Calls.Add($"NavigateClear:{typeof(TViewModel).Name}");
            // Returns false.
            return Task.FromResult(false);
        }

        public Task Navigate<TViewModel>() where TViewModel : class => throw new NotSupportedException();
        public Task<TResult> Navigate<TViewModel, TParameter, TResult>(TParameter parameter) where TViewModel : class => throw new NotSupportedException();
        public Task Navigate<TViewMode, TParameter>(TParameter parameter) where TViewMode : class => throw new NotSupportedException();
        public Task<TResult> Navigate<TViewModel, TResult>() where TViewModel : class => throw new NotSupportedException();
        public Task<bool> NavigateClearWithReload<TViewModel>() where TViewModel : class => throw new NotSupportedException();
        public Task<TResult> CloseModelPage<TResult>(IViewModelResult<TResult> viewModel, TResult result, CancellationToken cancellationToken = default) => throw new NotSupportedException();
        public Task<bool> CloseToRoot<TViewModel>() where TViewModel : class => throw new NotSupportedException();
        public Task<bool> CloseCurrentPage(CancellationToken cancellationToken = default) => throw new NotSupportedException();
        public Page CurrentPage() => throw new NotSupportedException();
        public Page[] GetNavigationStack() => throw new NotSupportedException();
        public Task<object> ShowPopupAsync<TViewModel>(Action<TViewModel> onPresenting, PopupClear popupClear, CancellationToken token = default) where TViewModel : INotifyPropertyChanged => throw new NotSupportedException();
    }

    /// <summary>
    /// Private copies used by this class in place of the shared doubles. This KeyLocalization
    /// reports "en" rather than "es".
    /// </summary>
    private sealed class MemorySecureStorage : ISecureStorage
    {
        public Dictionary<string, string> Values { get; } = new();
        public Task<string?> GetAsync(string key) => Task.FromResult(Values.TryGetValue(key, out var value) ? value : null);
        public Task SetAsync(string key, string value)
        {
            Values[key] = value;
            return Task.CompletedTask;
        }
        public bool Remove(string key) => Values.Remove(key);
        public void RemoveAll() => Values.Clear();
    }

    private sealed class KeyLocalization : ILocalizationService
    {
        public string GetLocalizedString(string key) => key;
        public Task<string> GetLanguageCodeSelectedCountry(CalreTix.BusinessLogic.Models.Configuration.AppCountries appCountries = null) => Task.FromResult("en");
    }

    private sealed class LightTheme : IThemes
    {
        /// <summary>
        /// Always reports the light theme to the Colors service.
        /// </summary>
        public AppTheme GetAppTheme() => AppTheme.Light;
    }
}
