/*
 * Builds the profile screen's state from the signed-in user's profile, avatar and a cached
 * onboarding definition. Initialize loads the name and avatar, then LoadMetadata reads the stored
 * "profile" response and parses it into steps. Each step's fields become block models through
 * GetBindableFieldModels. The load handler receives the full step list, but only base-window steps
 * are exposed through Steps. Tapping a step opens either the user-profile view or the onboarding
 * step view, passing the whole step list and the country code from the user context.
 */
using static CalreTix.BusinessLogic.Constants;
using CalreTix.BusinessLogic.Exceptions;
using CalreTix.BusinessLogic.Models.AzureB2C;
using CalreTix.BusinessLogic.Models.Onboarding;
using CalreTix.BusinessLogic.Models.Profile;
using CalreTix.BusinessLogic.Services.Interfaces;
using CalreTix.Core.BlockModels;
using CalreTix.Core.Models;
using CalreTix.Core.Models.Bindable;
using CalreTix.Core.Models.Parameters;
using CalreTix.Core.Services;
using CalreTix.Core.Services.Interfaces;
using CalreTix.Core.ViewModels.Base;
using CalreTix.Core.ViewModels.Onboarding;
using CalreTix.Core.ViewModels.Onboarding.Handler;
using CalreTix.Core.ViewModels.Onboarding.Handler.LoadHandler;
using System.Collections.ObjectModel;
using System.Windows.Input;

namespace CalreTix.Core.ViewModels.Profile;

public class ProfileViewModel : BaseViewModel<bool, bool>
{
    private readonly IColors _colors;
    private OnboardingModel? _onboardingFormModels;
    /// <summary>
    /// Holds only the steps shown on the profile; LoadMetadata clears it and refills it with
    /// base-window steps on each load.
    /// </summary>
    private ObservableCollection<OnboardingStepBindableModel> _steps = new();

    public string ProfileManageUrl;
    private readonly ILoadHandlerService _loadHandlerService;
    private readonly IUserProfileService _userProfileService;
    private readonly IOnboardingService _onboardingService;
    private IAuthenticationService _authenticationService;
    private readonly ISqLiteService _sqLiteService;
    private readonly OnboardingStepViewModel _onboardingStepViewModel;
    private readonly OnboardingFormViewModel _onboardingformViewModel;
    /// <summary>
    /// Set by LoadMetadata from the country code and the registered SpainData status; the view
    /// reads it through SubmitNewInformation.
    /// </summary>
    private bool _submitNewInformation;
    private byte[]? _imageSource;
    private string? _firstName;
    private string? _lastNameWithPrefix;
    private ICommand? _submitNewInfoCommand;

    public ProfileViewModel(IColors colors,
        IUserProfileService userProfileService,
        IOnboardingService onboardingService,
        ILoadHandlerService loadHandlerService,
        IAuthenticationService authenticationService,
        ISqLiteService sqLiteService,
        OnboardingStepViewModel onboardingStepViewModel,
        OnboardingFormViewModel onboardingFormViewModel,
        IServiceProvider serviceProvider)
        : base(colors, serviceProvider)
    {
        _colors = colors;
        _userProfileService = userProfileService;
        _onboardingService = onboardingService;
        _loadHandlerService = loadHandlerService;
        _authenticationService = authenticationService;
        _onboardingStepViewModel = onboardingStepViewModel;
        _onboardingformViewModel = onboardingFormViewModel;

        ProfileManageUrl = "https://portal.example/";
        _sqLiteService = sqLiteService;
        // The header text comes from localization once, at construction, not on each Initialize.
        Header = LocalizationService.GetLocalizedString("MyInfo");  
    }

    #region Properties

    public bool SubmitNewInformation
    {
        get => _submitNewInformation;
        private set => SetProperty(ref _submitNewInformation, value);
    }

    /// <summary>
    /// Both properties notify together so a binding to UserAvatarAvailable updates whenever the
    /// image bytes change.
    /// </summary>
    public byte[]? ImageSource
    {
        get => _imageSource;
        set
        {
            SetProperty(ref _imageSource, value);
            RaisePropertyChanged(nameof(UserAvatarAvailable));
        }
    }

    public string? FirstName
    {
        get => _firstName;
        set
        {
            SetProperty(ref _firstName, value);
            if (_firstName != null)
            {
                RaisePropertyChanged(nameof(NameInitials));
            }
        }
    }

    public string? LastNameWithPrefix
    {
        get => _lastNameWithPrefix;
        private set => SetProperty(ref _lastNameWithPrefix, value);
    }

    /// <summary>
    /// A null or empty FirstName gives an empty string. Otherwise this is the first character of the first
    /// name.
    /// </summary>
    public string? NameInitials => string.IsNullOrEmpty(FirstName) ? "" : FirstName[..1];

    public LoadHandler LoadHander { get; set; }

    /// <summary>
    /// A null array and an empty array both give false, because a null length compares as false
    /// against zero.
    /// </summary>
    public bool UserAvatarAvailable => ImageSource?.Length > 0;

    public string SubmitNewInfo => LocalizationService.GetLocalizedString("SubmitNewInformation");

    /// <summary>
    /// Filled by GetUserContext and stays null if that call fails or returns no user. It feeds the
    /// load handler, every step's navigation parameter and the "ES" check for SubmitNewInformation.
    /// </summary>
    private string? _countryIso;

    public ObservableCollection<OnboardingStepBindableModel> Steps
    {
        get => _steps;
        set
        {
            SetProperty(ref _steps, value);
            RaisePropertyChanged(nameof(Steps));
        }
    }
    #endregion

    #region private methods
    private async Task GetUserContext()
    {
        try
        {
            AzureB2CUserContext? data = await _authenticationService.GetUserContextAsync();
            // If the user context is null, the country stays null instead of throwing.
            _countryIso = data?.Country;
        }
        catch (Exception)
        {
            // The error only raises an alert, so LoadMetadata goes on loading with whatever
            // country value was already set.
            await ShowAlert(LocalizationService.GetLocalizedString("AlertError"), LocalizationService.GetLocalizedString("AlertErrorDescription"));
        }
    }

    /// <summary>
    /// Turns a step's FieldDef entries into block models chosen by each entry's Type string. The
    /// list is sorted by DisplayOrder, and OrderBy keeps FieldDef order among ties.
    /// </summary>
    private List<BaseBlockModel> GetBindableFieldModels(StepModel stepItem)
    {
        List<BaseBlockModel> fieldModels = new();
        foreach (FieldModel item in stepItem.FieldDef)
        {
            BaseBlockModel? step = null;
            // Enum.Parse throws for a Type string that names no ControlTypes member, so one
            // unknown field aborts the whole load and ends in LoadMetadata's general catch.
            switch ((ControlTypes)Enum.Parse(typeof(ControlTypes), item.Type))
            {
                case ControlTypes.LABEL:
                    step = new MivarexTextboxBlockModel(_colors, LocalizationService, Logger);
                    break;
                case ControlTypes.DECIMAL:
                    step = new MivarexTextboxBlockModel(_colors, LocalizationService, Logger);
                    break;
                case ControlTypes.HORIZONTALLABEL:
                    step = new DynamicLabelBlockModel(_colors, LocalizationService, Logger);
                    break;
                case ControlTypes.DATEPICKER:
                    step = new MivarexDatePickerBlockModel(LocalizationService, Logger);
                    break;
                case ControlTypes.CHECKBOX:
                    step = new MivarexCheckboxBlockModel(null, NavigationService, LocalizationService, Logger);
                    break;
                case ControlTypes.AUTOSUGGESTIONS:
                    step = new AutoSuggestionBlockModel(_colors, _onboardingformViewModel, LocalizationService, Logger, NavigationService);
                    break;
                case ControlTypes.BUTTON:
                    // A "hdrDescendents" button becomes a card view when it carries at least one
                    // ArrayData entry, and a button list when ArrayData is null or empty. Any
                    // other button becomes a single button control.
                    if (item.MappingField == "hdrDescendents")
                    {
                        if (item.ArrayData != null && item.ArrayData.Count > 0)
                        {
                            step = new DynamicCardViewBlockModel(_colors, LocalizationService, Logger);
                        }
                        else
                        {
                            step = new MivarexButtonListBlockModel(_colors, LocalizationService, Logger);
                        }
                    }
                    else
                    {
                        step = new MivarexButtonControlBlockModel(_colors, null, LocalizationService, Logger);
                    }

                    break;
                case ControlTypes.RADIOBUTTON:
                    step = new MivarexRadioButtonGroupBlockModel(_colors, _onboardingformViewModel, NavigationService, LocalizationService, Logger);
                    break;
                case ControlTypes.TITLE:
                    step = new DynamicLabelBlockModel(_colors, LocalizationService, Logger);
                    break;
                case ControlTypes.REPEATER:
                    step = new DynamicCardViewListBlockModel(_colors, _onboardingStepViewModel, LocalizationService, Logger);
                    break;
                case ControlTypes.CONTACTPICKER:
                    step = new ContactPickerBlockModel(_colors, EssentialLocalService, NavigationService, LocalizationService, Logger);
                    break;
                case ControlTypes.DIVIDER:
                    step = new DividerBlockModel(LocalizationService, Logger);
                    break;
                default:
                    step = new BaseBlockModel(LocalizationService, Logger)
                    {
                        Item = item,
                        WindowType = stepItem.WindowType,
                        IsVisible = !(item.ResId == BaseConstants.BtnAddMore) && item.IsVisible,
                        IsEditable = item.IsEditable
                    };
                    break;
            }

            // Runs for every branch, including default, so these properties are always taken from
            // the field and step before UpdateProperies is called.
            UpdateBlockProperties(step, item, stepItem);
            if (step != null)
            {
                fieldModels.Add(step);
            }
        }

        return fieldModels.OrderBy(a => a.DisplayOrder).ToList();
    }

    private void UpdateBlockProperties(BaseBlockModel block, FieldModel item, StepModel stepItem)
    {
        block.Item = item;
        block.WindowType = stepItem?.WindowType;
        // The add-more button is always hidden. A field whose ResId equals BtnAddMore gets
        // IsVisible false even when its own IsVisible is true.
        block.IsVisible = !(item?.ResId == BaseConstants.BtnAddMore) && item.IsVisible;
        block.IsEditable = item.IsEditable;
        block.UpdateProperies();
    }

    /// <summary>
    /// Loads steps from the SQLite cache instead of the network. When no row has MethodName
    /// "profile", nothing is parsed, Steps keeps its old contents and Initialize clears IsBusy
    /// afterwards.
    /// </summary>
    private async Task LoadMetadata()
    {
        try
        {
            IsBusy = true;
            // The country must be known before the step commands and the load handler parameter
            // are built below.
            await GetUserContext();

            LoadHander = _loadHandlerService.OnboardingLoadHandler();
            List<SqlData>? sqlDatas = await _sqLiteService.GetDataFromDb();
            if (sqlDatas != null && sqlDatas.Count > 0 && sqlDatas.Exists(a => a.MethodName == "profile"))
            {
                // If several cached rows match, only the first one is used.
                string? data = sqlDatas.Where(a => a.MethodName == "profile").FirstOrDefault()!.ResponseData;
                _onboardingFormModels = _onboardingService.GetOnboardingDetails(data);
                var stepCollection = new ObservableCollection<OnboardingStepBindableModel>();

                // If the parsed model or its StepObjects is null, the foreach throws and the
                // general catch shows the error view.
                foreach (List<StepModel> stepModels in _onboardingFormModels?.StepObjects?.Values.ToList()!)
                {
                    foreach (StepModel stepModel in stepModels)
                    {
                        // The lambda captures stepCollection, so at tap time it sees the full list
                        // of steps, including those filtered out of Steps.
                        var command = new Microsoft.Maui.Controls.Command(async () =>
                        {
                            OnboardingStepsParamenterModel parameter = new(stepCollection, stepModel.WindowNo, string.Empty, -1, _countryIso);
                            // First throws if no step matches CurrentWindowId. A match whose
                            // SetupInterfaceList has a "NavigateToView" entry opens the
                            // user-profile view, and any other step opens the onboarding step
                            // view.
                            if (stepCollection.First(a => a.WindowNo == parameter.CurrentWindowId).SetupInterfaceList.Exists(a => a.Type == "NavigateToView"))
                            {
                                await NavigationService.Navigate<UserProfileViewModel, OnboardingStepsParamenterModel>(parameter);
                            }
                            else
                            {
                                await NavigationService.Navigate<OnboardingStepViewModel, OnboardingStepsParamenterModel>(parameter);
                            }
                        });

                        stepCollection.Add(new OnboardingStepBindableModel()
                        {
                            Item = stepModel,
                            WindowType = stepModel.WindowType,
                            Header = LocalizationService.GetLocalizedString(stepModel.Header),
                            Fields = GetBindableFieldModels(stepModel),
                            ItemTappedCommand = command
                        });
                    }
                }

                OnboardingHandelModelParameter value = new()
                {
                    Itemsource = stepCollection,
                    Country = _countryIso
                };
                // The handler gets every step, not just the base-window ones. A failed response
                // rethrows its stored exception so the catch blocks below handle it.
                GenericReturn response = await LoadHander.HandleRequestAsync("LoadData", value);
                if (!response.Success)
                {
                    throw response.Error.Exception;
                }

                var spainData = MauiServiceProvider.GetService<SpainData>();

                // Example: with country "ES" and a registered SpainData whose status allows
                // rectification, this is true. A different country, a missing SpainData service or
                // a null OnboardingStatus all give false.
                SubmitNewInformation = _countryIso == "ES" && spainData is { OnboardingStatus: { RectificationAllowed: true } };

                Steps?.Clear();

                // Filter out the specific window types to display on profile
                foreach (OnboardingStepBindableModel item in stepCollection)
                {
                    // Fields were already built for every step. This filter only decides which
                    // steps the profile list shows.
                    if (item.WindowType == BaseConstants.BaseWindow)
                    {
                        Steps.Add(item);
                    }
                }

                await RaisePropertyChanged(nameof(Steps));
                IsBusy = false;
            }
        }
        catch (CustomHttpRequestException ex)
        {
            // Type code 3002 closes this modal page and returns true to the caller. Other
            // CustomHttpRequestException codes are logged and shown in the error view.
            if (ex.TypeCode == BaseConstants.TypeCode3002)
            {
                Logger.LogException(ex);
                IsBusy = false;
                _ = await NavigationService.CloseModelPage<bool>(this, true);
            }
            else
            {
                Logger.LogException(ex);
                IsBusy = false;
                ShowErrorView(ex);
            }
        }
        catch (Exception ex)
        {
            Logger.LogException(ex);
            IsBusy = false;
            ShowErrorView(ex);
            Logger.LogException(ex);
        }
    }

    /// <summary>
    /// A reload runs the full Initialize again, which re-fetches the profile, the avatar and the
    /// cached metadata.
    /// </summary>
    protected override async Task ReloadAsync() => await Initialize();
    #endregion
    /// <summary>
    /// Order matters: base initialization first, then the profile and avatar, then the metadata.
    /// Most exceptions from LoadMetadata are caught inside it, so this catch mainly covers the
    /// profile and avatar calls.
    /// </summary>
    public override async Task Initialize()
    {
        IsBusy = true;
        await base.Initialize();

        try
        {
            // A null profile leaves both name properties null, and NameInitials then gives an
            // empty string.
            ProfileModel? userContext = await _userProfileService.GetUserProfileAsync("Retain", false, false);
            ImageSource = await _userProfileService.GetUserAvatarAsync();
            FirstName = userContext?.FirstName;
            LastNameWithPrefix = userContext?.LastName;
            await LoadMetadata();
        }
        catch (Exception ex)
        {
            // When HandleTokenRequiredException returns true, the method returns at once and skips
            // both the error view and the IsBusy reset below.
            if (await HandleTokenRequiredException(ex)) return;
            ShowErrorView(ex);
        }

        IsBusy = false;
    }

    public override void Prepare(bool isFromSelmeTecScreen)
    {
        // Is not used
    }

    /// <summary>
    /// The command is created on first access and reused afterwards. It navigates only while the
    /// profile service holds a non-null UserProfile, and otherwise does nothing.
    /// </summary>
    public ICommand SubmitNewInfoCommand => _submitNewInfoCommand ??= new Command(async () =>
    {
        if (_userProfileService.UserProfile != null)
        {
            await NavigationService.Navigate<OnboardingFormViewModel>();
        }
    });
}
