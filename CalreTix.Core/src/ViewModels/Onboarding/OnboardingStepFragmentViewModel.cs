/*
 * Holds one onboarding step for display and tracks whether any field's array data has changed.
 * Prepare keeps the step and wires its refresh command and each field's ArrayData collection
 * events so that they set IsFieldCollectionChanged. On Android it also runs the step's LoadData
 * action through the load handler service while marking the view busy. Failures are logged, and
 * failures from the load request are also shown in an error view.
 */
using static CalreTix.BusinessLogic.Constants;
using CalreTix.BusinessLogic.Models.Onboarding;
using CalreTix.Core.BlockModels;
using CalreTix.Core.Models.Bindable;
using CalreTix.Core.Models.Parameters;
using CalreTix.Core.Services.Interfaces;
using CalreTix.Core.ViewModels.Base;
using System.Collections.Specialized;

namespace CalreTix.Core.ViewModels.Onboarding;
public class OnboardingStepFragmentViewModel : BaseViewModel<OnboardingStepBindableModel>
{
    private ILoadHandlerService _loadHandlerService;
    private OnboardingStepBindableModel _stepObject;
    public OnboardingStepBindableModel StepObject => _stepObject;
	private readonly IColors _colors;
    private bool _isFieldCollectionChanged;


    public OnboardingStepFragmentViewModel(IColors colors, ILoadHandlerService loadHandlerService, IServiceProvider serviceProvider) : base(colors, serviceProvider)
    {
        _colors = colors;
        _loadHandlerService = loadHandlerService;
    }

    public bool IsFieldCollectionChanged
    {
        get { return _isFieldCollectionChanged; }
        set
        {
            SetProperty(ref _isFieldCollectionChanged, value);
        }
    }


    /// <summary>
    /// There is nothing to reload, so this completes at once.
    /// </summary>
    protected override Task ReloadAsync()
    {
        return Task.CompletedTask;
    }

    public override async void Prepare(OnboardingStepBindableModel parameter)
    {
        Logger.Log("Enter", "Prepare");
        try
        {
            _stepObject = parameter;

            // Refreshing calls the change handler directly with null arguments. This marks the
            // fields changed just as a real collection edit would.
            _stepObject.RefreshDataCommand = new Command(async () =>
            {
                ArrayData_CollectionChanged(null, null);
                await Task.CompletedTask;
            });

            foreach (var item in _stepObject.Fields)
            {
                item.ArrayData.CollectionChanged += ArrayData_CollectionChanged;
            }

			// The LoadData action runs only on Android. On other platforms Prepare only wires the
			// events.
			if (DeviceInfo.Platform == DevicePlatform.Android)
			{
				if (_stepObject.SetupInterfaceList != null)
				{
					if ((_stepObject.SetupInterfaceList.Exists(a => a.Type == "LoadData")) == true)
					{
						try
						{
							// Find returns the first entry whose type is LoadData. The Exists
							// check above guarantees that such an entry exists.
							var request = _stepObject.SetupInterfaceList.Find(a => a.Type == "LoadData").Action;

							var onboardingHandelModelParameter = new OnboardingHandelModelParameter()
							{
								BaseWindowSteps = _stepObject
							};

							IsBusy = true;

							var retn = await _loadHandlerService.OnboardingLoadHandler()
							 .HandleRequestAsync(request, onboardingHandelModelParameter);

							// An unsuccessful result is rethrown as its Error, so the inner catch
							// shows it and logs it.
							if (!retn.Success)
							{
								throw retn.Error;
							}

							IsBusy = false;
						}
						catch (Exception ex)
						{
							ShowErrorView(ex);
							Logger.LogException(ex, ex.Message);
						}
					}
				}
			}
		}
        catch (Exception ex)
        {
            Logger.LogException(ex, ex.Message);
        }

        Logger.Log("Exit", "Prepare");
    }

    private void ArrayData_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
    {
        IsFieldCollectionChanged = true;
    }

    /// <summary>
    /// Lets other code set the busy state shown for this step.
    /// </summary>
    public void ShowIndicator(bool isBusy)
    {
        IsBusy = isBusy;
    }
}
