using System.Windows.Input;
using CalreTix.BusinessLogic.Models.SmartNudges;
using CalreTix.Core.Services.Interfaces;
using CalreTix.Core.ViewModels.Base;

namespace CalreTix.Core.ViewModels.SmartNudges;

/// <summary>
/// The smart nudges: a tour of the app's features, one step at a time. The steps come in the
/// parameter; leaving the tour turns the nudges off until the next nudge version and goes where
/// the caller's flags say: back to the account menu, back to the guest sign-in screen with a
/// result (true opens the job search, false stays there), or on to the dashboard.
/// </summary>
public partial class SmartNudgesViewModel : BaseViewModel<SmartNudgeEssential, bool>
{
    /// <summary>
    /// The buttons a step shows are the decimal digits of its ButtonsDisplay: 1 close, 2 back,
    /// 4 next, 8 done. So 14 shows close and next, 124 close, back and next, 128 close, back and
    /// done.
    /// </summary>
    private const char CloseButton = '1';
    private const char BackButton = '2';
    private const char NextButton = '4';
    private const char DoneButton = '8';

    private SmartNudgeEssential _smartNudgeEssential;
    private List<SmartNudgeStep> _nudgeSteps = new List<SmartNudgeStep>();
    private SmartNudgeStep _currentStep;
    private int _currentIndex;
    private ICommand _nextCommand;
    private ICommand _backCommand;
    private ICommand _doneCommand;

    public SmartNudgesViewModel(IColors colors, IServiceProvider serviceProvider) : base(colors, serviceProvider)
    {
        NextText = LocalizationService.GetLocalizedString("Next");
        BackText = LocalizationService.GetLocalizedString("Back");
        DoneText = LocalizationService.GetLocalizedString("Done");
        // Closing leaves the tour the same way from the close button and from the page's back.
        CloseCommand = new Command(async () => await LeaveTour(false));
    }

    /// <summary>
    /// Takes the steps of every nudge, each nudge's steps by DisplayOrder, and puts the user's
    /// first name where a header has "{0}".
    /// </summary>
    public override void Prepare(SmartNudgeEssential parameter)
    {
        _smartNudgeEssential = parameter;
        var nudges = parameter.IsEmptySmartNudgeList ? null : parameter.SmartNudgeData?.SmartNudges;
        NudgeSteps = nudges == null
            ? new List<SmartNudgeStep>()
            : nudges.Where(nudge => nudge.Steps != null)
                .SelectMany(nudge => nudge.Steps.OrderBy(step => step.DisplayOrder))
                .ToList();
        foreach (var step in NudgeSteps)
        {
            step.Header = step.Header?.Replace("{0}", parameter.FirstName);
        }
        ShowStep(0);
    }

    /// <summary>
    /// The steps in the order they are shown; the shown one has IsSelectedNudge set.
    /// </summary>
    public List<SmartNudgeStep> NudgeSteps
    {
        get => _nudgeSteps;
        private set
        {
            SetProperty(ref _nudgeSteps, value);
            RaisePropertyChanged(nameof(IsNudgeListEmpty));
        }
    }

    /// <summary>
    /// The step on screen: its Image, Header, Description and layout flags. Null when there are no
    /// steps.
    /// </summary>
    public SmartNudgeStep CurrentStep
    {
        get => _currentStep;
        private set
        {
            SetProperty(ref _currentStep, value);
            RaisePropertyChanged(nameof(StepPosition));
            RaisePropertyChanged(nameof(IsCloseVisible));
            RaisePropertyChanged(nameof(IsBackVisible));
            RaisePropertyChanged(nameof(IsNextVisible));
            RaisePropertyChanged(nameof(IsDoneVisible));
        }
    }

    public bool IsNudgeListEmpty => NudgeSteps.Count == 0;

    /// <summary>
    /// The shown step's place in the tour, as "2/7".
    /// </summary>
    public string StepPosition => CurrentStep == null ? string.Empty : $"{_currentIndex + 1}/{NudgeSteps.Count}";

    /// <summary>
    /// Close also shows when there are no steps, so the user can leave the empty screen.
    /// </summary>
    public bool IsCloseVisible => CurrentStep == null || ShowsButton(CloseButton);

    public bool IsBackVisible => ShowsButton(BackButton);

    public bool IsNextVisible => ShowsButton(NextButton);

    public bool IsDoneVisible => ShowsButton(DoneButton);

    public string NextText { get; }

    public string BackText { get; }

    public string DoneText { get; }

    /// <summary>
    /// Next on the last step ends the tour as done does, since a last step may show next only.
    /// </summary>
    public ICommand NextCommand => _nextCommand ??= new Command(async () =>
    {
        if (_currentIndex < NudgeSteps.Count - 1)
        {
            ShowStep(_currentIndex + 1);
        }
        else
        {
            await LeaveTour(true);
        }
    });

    public ICommand BackCommand => _backCommand ??= new Command(() =>
    {
        if (_currentIndex > 0)
        {
            ShowStep(_currentIndex - 1);
        }
    });

    public ICommand DoneCommand => _doneCommand ??= new Command(async () => await LeaveTour(true));

    private bool ShowsButton(char button)
    {
        return CurrentStep != null && CurrentStep.ButtonsDisplay.ToString().Contains(button);
    }

    private void ShowStep(int index)
    {
        _currentIndex = index;
        for (int i = 0; i < NudgeSteps.Count; i++)
        {
            NudgeSteps[i].IsSelectedNudge = i == index;
        }
        CurrentStep = index < NudgeSteps.Count ? NudgeSteps[index] : null;
    }

    /// <summary>
    /// The result only matters to the guest sign-in screen, which awaits it: true (done) opens
    /// the job search there, false (close) leaves the guest on that screen.
    /// </summary>
    private async Task LeaveTour(bool isDone)
    {
        try
        {
            await SecureStorageService.SetAsync(ServiceConstants.SmartNudgeShow, bool.FalseString);
            if (_smartNudgeEssential.IsNavigatedFromSelmeTec)
            {
                await NavigationService.Close(this);
            }
            else if (_smartNudgeEssential.IsUnAuthFlow)
            {
                await NavigationService.Close(this, isDone);
            }
            else
            {
                await NavigationService.NavigateClear<DashboardViewModel>();
            }
        }
        catch (Exception exception)
        {
            Logger.LogException(exception);
        }
    }
}
