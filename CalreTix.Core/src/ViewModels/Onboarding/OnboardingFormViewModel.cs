/*
 * Loads an onboarding form definition cached in SQLite, turns each step's field definitions into
 * bindable block models, and exposes the base-window steps to the view as an ordered list tagged
 * with a status. Initialize first reads the user's country and profile, because the load handler,
 * the step-tap command and the ES checks all use _countryIso and ProfileDetails. After the load
 * handler runs, BindStepFields restores saved selections and shows or hides dependent fields in
 * other steps, and SetStepStatus then marks each step Completed, Selected or Pending. When the
 * step page returns, ApplyQueryAttributes either runs binding and status again on Steps or closes
 * this page with a result. The back command clears the SQLite data and closes with a failure
 * result.
 */
using CalreTix.BusinessLogic;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using System.Windows.Input;
using static CalreTix.BusinessLogic.Constants;
using CalreTix.BusinessLogic.Exceptions;
using CalreTix.BusinessLogic.Models.Onboarding;
using CalreTix.BusinessLogic.Models.Profile;
using CalreTix.BusinessLogic.Services.Interfaces;
using CalreTix.Core.BlockModels;
using CalreTix.Core.Models;
using CalreTix.Core.Models.Bindable;
using CalreTix.Core.Models.Onboarding;
using CalreTix.Core.Models.Parameters;
using CalreTix.Core.Services.Interfaces;
using CalreTix.Core.ViewModels.Base;
using CalreTix.Core.ViewModels.Onboarding.Handler.LoadHandler;
using Microsoft.Maui.Controls;

namespace CalreTix.Core.ViewModels.Onboarding
{
    /// <summary>
    /// Acts as a page that closes with an OnboardingSubmissionReturnParameterModel, whose flag and
    /// message report to the caller whether onboarding was submitted.
    /// </summary>
    public class OnboardingFormViewModel : BaseViewModelResult<OnboardingSubmissionReturnParameterModel>
    {
        /// <summary>
        /// Looked up through LocalizationService on every read, so it follows the current language
        /// without being stored.
        /// </summary>
        public string DocTitle => LocalizationService.GetLocalizedString("Onboarding");
        private readonly IOnboardingService _onboardingService;
        private readonly IColors _colors;
        private readonly Microsoft.Maui.Storage.ISecureStorage _secureStorage;
        private readonly Services.Interfaces.IAlertService _alertService;
        private readonly ISqLiteService _sqLiteService;
        /// <summary>
        /// Holds the onboarding definition parsed from the cached JSON. It stays null until
        /// Initialize finds an "onboarding" row.
        /// </summary>
        private OnboardingModel _onboardingFormModels;
        private readonly IAuthenticationService _authenticationService;
        private readonly IUserProfileService _userProfileService;
        private readonly OnboardingStepViewModel _onboardingStepViewModel;
        private readonly DefaultPopupViewModel _defaultPopupViewModel;
        /// <summary>
        /// Filled by GetUserContext and null when the context is missing or the call fails. It is
        /// compared with "ES" to decide the registered-info close and the profile status error, and
        /// it is passed to the load handler and the step page.
        /// </summary>
        private string _countryIso;
        private List<StepModel> _stepModelList = new List<StepModel>();
        /// <summary>
        /// GetBindableFieldModels adds one record per step built, holding only WindowNo, WindowType
        /// and the same FieldDef reference.
        /// </summary>
        public List<StepModel> StepModelList { get => _stepModelList; set => SetProperty(ref _stepModelList, value); }
        private ObservableCollection<OnboardingStepBindableModel> _steps = new ObservableCollection<OnboardingStepBindableModel>();
        /// <summary>
        /// Holds only the base-window steps, in the order they appear in the cached definition,
        /// each numbered through OrderNo starting at 1.
        /// </summary>
        public ObservableCollection<OnboardingStepBindableModel> Steps { get => _steps; set => SetProperty(ref _steps, value); }
        /// <summary>
        /// Set by LoadProfileData. Its Email goes to the step page when a step is tapped, and an
        /// empty string is sent when the profile could not be loaded.
        /// </summary>
        private ProfileModel ProfileDetails { get; set; }

        /// <summary>
        /// Replaced on each Initialize with the onboarding handler from _loadHandlerService, and
        /// then invoked with the "LoadData" request.
        /// </summary>
        private LoadHandler LoadHander { get; set; }
        private readonly Services.Interfaces.ILoadHandlerService _loadHandlerService;
        private bool _isRefreshed;
        public bool IsRefreshed { get => _isRefreshed; set => SetProperty(ref _isRefreshed, value); }
        private bool _isErrorVisibility;

        /// <summary>
        /// Set at the end of LoadProfileData, and true only when the profile produced at least one
        /// status error.
        /// </summary>
        public bool IsErrorVisibility { get => _isErrorVisibility; set { SetProperty(ref _isErrorVisibility, value); RaisePropertyChanged(nameof(IsErrorVisibility)); } }
        private ObservableCollection<ErrorModel> _errorList;
        public ObservableCollection<ErrorModel> ErrorList { get => _errorList; set => SetProperty(ref _errorList, value); }
        private bool _isPopupDataUpdatedToModel;
        public bool IsPopupDataUpdatedToModel { get => _isPopupDataUpdatedToModel; set => SetProperty(ref _isPopupDataUpdatedToModel, value); }

        /// <summary>
        /// Only stores the injected services. No data is loaded until Initialize runs.
        /// </summary>
        public OnboardingFormViewModel(IColors colors,
            IOnboardingService onboardingService,
            ISqLiteService sqLiteService,
            Microsoft.Maui.Storage.ISecureStorage secureStorage,
            Services.Interfaces.IAlertService alertService,
            ILoadHandlerService loadHandlerService,
            IAuthenticationService authenticationService,
            IUserProfileService userProfileService,
            OnboardingStepViewModel onboardingStepViewModel,
            DefaultPopupViewModel defaultPopupViewModel,
          IServiceProvider serviceProvider) : base(colors, serviceProvider)
        {
            _colors = colors;
            _onboardingService = onboardingService;
            _sqLiteService = sqLiteService;
            _loadHandlerService = loadHandlerService;
            _authenticationService = authenticationService;
            _userProfileService = userProfileService;
            _secureStorage = secureStorage;
            _alertService = alertService;
            _onboardingStepViewModel = onboardingStepViewModel;
            _defaultPopupViewModel = defaultPopupViewModel;
            // Header text is resolved once at construction, unlike DocTitle, which is resolved on
            // every read.
            Header = LocalizationService.GetLocalizedString("Onboarding");
        }
        /// <summary>
        /// A reload repeats the whole Initialize, so Steps is rebuilt from the cached definition
        /// and any unsaved field state on the block models is replaced.
        /// </summary>
        protected override async Task ReloadAsync()
        {
            await Initialize();
        }
        /// <summary>
        /// The steps run in a fixed order: user context, then profile, then the load handler, then
        /// parsing the cached definition, building the step models, running the handler, checking
        /// the ES flags, binding, setting status and filling Steps. Errors are split into an HTTP
        /// field-validation case, which closes the page, and everything else, which shows the error
        /// view.
        /// </summary>
        public override async Task Initialize()
        {
            Logger.Log("Enter", "Initialize");
            try
            {
                IsBusy = true;
                // Starts from an empty collection so that a reload does not add the base steps a
                // second time.
                Steps = new ObservableCollection<OnboardingStepBindableModel>();
                // Get UserContext
                await GetUserContext();
                // Must come after GetUserContext, because the profile error check compares
                // _countryIso with "ES".
                await LoadProfileData();
                LoadHander = _loadHandlerService.OnboardingLoadHandler();

                // Read the onboarding response data from sqlite
                var dataTable = await _sqLiteService.GetDataFromDb();
                // Everything below runs only when the SQLite data holds a row whose MethodName is
                // "onboarding". Otherwise Steps stays empty and no status is set.
                if (dataTable != null && dataTable.Count > 0 && dataTable.Exists(a => a.MethodName == "onboarding"))
                {
                    // When several rows match, only the first row's ResponseData is parsed.
                    var json = dataTable.Where(a => a.MethodName == "onboarding").FirstOrDefault().ResponseData;
                    _onboardingFormModels = _onboardingService.GetOnboardingDetails(json);

                    //// Build the step collection
                    var stepCollection = new ObservableCollection<OnboardingStepBindableModel>();

                    // iterate enumerable object
                    foreach (var stepItem in _onboardingFormModels?.StepObjects.Values.ToList())
                    {
                        // Each StepModel becomes one bindable step, and its FieldDef entries are
                        // converted to block models by GetBindableFieldModels.
                        foreach (var stepModel in stepItem)
                        {
                            // loop step collection and create model and add to steps collection
                            stepCollection.Add(new OnboardingStepBindableModel
                            {
                                Item = stepModel,
                                WindowType = stepModel.WindowType,
                                Header = LocalizationService.GetLocalizedString(stepModel.Header),
                                Fields = GetBindableFieldModels(stepModel),
                                ItemTappedCommand = new Command(async () =>
                                {
                                    // on onboardingstep redirected to OnboardingStep page when step status is selected or completed
                                    if (stepModel.Status == OnBoardingStepStatus.Selected || stepModel.Status == OnBoardingStepStatus.Completed)
                                    {
                                        // total number of onboard steps
                                        var baseSteps = stepCollection.Where(x => x.WindowType == Constants.BaseWindow).ToList();
                                        // current index
                                        var index = baseSteps.IndexOf(baseSteps.Where(a => a.WindowNo == stepModel.WindowNo).FirstOrDefault()) + 1;

                                        // parameter for onboardstep page
                                        OnboardingStepsParamenterModel onboardingFormParamenterModel = new OnboardingStepsParamenterModel(stepCollection, -1, ProfileDetails != null ? ProfileDetails.Email : string.Empty, index, _countryIso);
                                        // redirected to onboardstep page
                                        await NavigationService.Navigate<OnboardingStepViewModel, OnboardingStepsParamenterModel, OnboardingFormReturnParameterModel>(onboardingFormParamenterModel);
                                    }
                                })
                            });
                        }
                    }

                    // The load handler receives the same stepCollection instance that is bound and
                    // filled into Steps afterwards, so any changes it makes to the steps carry
                    // through.
                    OnboardingHandelModelParameter parameterModel = new OnboardingHandelModelParameter
                    {
                        Itemsource = stepCollection,
                        Country = _countryIso
                    };

                    // The handler is called with the request name "LoadData". A failed result
                    // rethrows its stored exception, so an HTTP error from the handler reaches the
                    // CustomHttpRequestException catch below and other errors reach the general
                    // catch.
                    var genericReturn = await LoadHander.HandleRequestAsync("LoadData", parameterModel);
                    if (!genericReturn.Success)
                    {
                        throw genericReturn.Error.Exception;
                    }


                    // A missing or unparsable value makes TryParse leave the flag false, so it
                    // counts as not allowed.
                    bool.TryParse(await _onboardingService.GetValue("OnboardingStatus", "onboardingAllowed"), out bool isOnboardingAllowed);
                    bool.TryParse(await _onboardingService.GetValue("OnboardingStatus",
                        "rectificationAllowed"), out bool isRectificationAllowed);
                    // Only ES users with both flags false are closed with the registered-info
                    // message. Close is awaited, and the method then carries on to bind the steps
                    // and fill Steps.
                    if (!isOnboardingAllowed && !isRectificationAllowed && _countryIso == "ES")
                    {
                        // already registered  information
                        IsBusy = false;
                        OnboardingSubmissionReturnParameterModel onboardingSubSuccessModel = new OnboardingSubmissionReturnParameterModel(false,
                            LocalizationService.GetLocalizedString("RegisteredInfoErrorMessage"));

                        await NavigationService.Close(this, onboardingSubSuccessModel);
                    }

                    // Binding has to come before SetStepStatus. It restores selections and sets
                    // visibility and editability on dependent fields, and the required-field check
                    // reads exactly those values.
                    BindStepFields(stepCollection);

                    // currentIndex keeps its default of 0 here, so the status pass walks every
                    // step in stepCollection and not only the base windows.
                    SetStepStatus(stepCollection);

                    // collect all steps whose windowtype equals base window and load into steps collection
                    var cnt = 0;
                    foreach (var item in stepCollection)
                    {
                        if (item.WindowType == Constants.BaseWindow)
                        {
                            cnt++;
                            item.OrderNo = cnt;
                            Steps.Add(item);
                        }
                    }

                    IsRefreshed = true;

                    // Raises a change notification for Steps after all items are added and the
                    // statuses are set.
                    await RaisePropertyChanged("Steps");
                    IsBusy = false;
                }
            }
            catch (CustomHttpRequestException httpEx)
            {
                Logger.LogException(httpEx);
                IsBusy = false;
                // Only a FIELD_VALIDATION_ERROR with HTTP 400 is reported to analytics and closes
                // the modal with the registered-info message. Any other CustomHttpRequestException
                // is logged and the page stays open without the error view.
                if (httpEx.Type == "FIELD_VALIDATION_ERROR" && httpEx.HttpCode == HttpStatusCode.BadRequest)
                {
                    Analytics.LogException("getregisteredinfo_failed", httpEx);

                    OnboardingSubmissionReturnParameterModel onboardingSubErrorModel = new OnboardingSubmissionReturnParameterModel(false, LocalizationService.GetLocalizedString("RegisteredInfoErrorMessage"));
                    await NavigationService.CloseModelPage(this, onboardingSubErrorModel);
                }
            }
            catch (Exception ex)
            {
                Logger.LogException(ex);
                IsBusy = false;
                // Every other exception, including parse and cast failures from binding, is logged
                // and shown through the shared error view.
                ShowErrorView(ex);
            }
            Logger.Log("Exit", "Initialize");
        }

        /// <summary>
        /// Handles the result returned by the step page. IsAvoidReload is set before anything else.
        /// The flags are checked in a fixed order: IsUpdateUi, then IsTypeCode3002, then
        /// IsExitSubmission, and otherwise success. The first true flag decides the outcome.
        /// </summary>
        public override async void ApplyQueryAttributes(IDictionary<string, object> query)
        {
            if (query != null && query.Count > 0)
            {
                // register dependent onboard step, set step status and show add photo
                if (query.ContainsKey(nameof(OnboardingFormReturnParameterModel)))
                {
                    IsAvoidReload = true;
                    var onboardingStepParameterModel = (OnboardingFormReturnParameterModel)query[nameof(OnboardingFormReturnParameterModel)];
                    // register dependent onboard step, set step status and show add photo
                    if (onboardingStepParameterModel.IsUpdateUi)
                    {
                        // Binding and status run again on Steps, which holds only base windows.
                        // The dependent-field lookups by WindowNo therefore only find steps that
                        // are base windows.
                        BindStepFields(Steps);
                        SetStepStatus(Steps, onboardingStepParameterModel.CurrentIndex);
                    }
                    else if (onboardingStepParameterModel.IsTypeCode3002)
                    {
                        // Waits one second before closing the modal with the registered-info
                        // message and a false result.
                        await Task.Delay(1000);
                        // already registered  information
                        OnboardingSubmissionReturnParameterModel onboardingSubSuccessModel = new OnboardingSubmissionReturnParameterModel(false,
                            LocalizationService.GetLocalizedString("RegisteredInfoErrorMessage"));
                        await NavigationService.CloseModelPage(this, onboardingSubSuccessModel);
                    }
                    else if (onboardingStepParameterModel.IsExitSubmission)
                    {
                        BindStepFields(Steps);
                        // This path refreshes the bindings and statuses in the same way as
                        // IsUpdateUi. currentIndex is passed, so SetStepStatus walks only the base
                        // windows.
                        SetStepStatus(Steps, onboardingStepParameterModel.CurrentIndex);
                    }
                    else
                    {
                        // When no flag is set, the submission counts as successful. After one
                        // second the modal closes with a true result and no message.
                        await Task.Delay(1000);
                        OnboardingSubmissionReturnParameterModel onboardingSubSuccessModel = new OnboardingSubmissionReturnParameterModel(true, string.Empty);
                        await NavigationService.CloseModelPage(this, onboardingSubSuccessModel);
                    }
                }
                else
                {
                    // Any query without an OnboardingFormReturnParameterModel key is passed to the
                    // base class unchanged.
                    base.ApplyQueryAttributes(query);
                }
            }
        }

        /// <summary>
        /// Walks every field of every base-window step and restores its UI state from the loaded
        /// values. It also shows or hides fields in other steps that depend on a selection. The
        /// field's Type string is parsed into ControlTypes, and an unknown name throws. Only
        /// ButtonListBox, CheckBox, Calender and DynamicCardView fields are changed here.
        /// </summary>
        public void BindStepFields(ObservableCollection<OnboardingStepBindableModel> stepCollection)
        {
            foreach (var steps in stepCollection)
            {
                if (steps.WindowType == Constants.BaseWindow)
                {
                    foreach (var item in steps.Fields)
                    {
                        switch ((ControlTypes)Enum.Parse(typeof(ControlTypes), item.Type))
                        {
                            case ControlTypes.ButtonListBox:
                                // The cast relies on GetBindableFieldModels having created a
                                // MivarexRadioButtonGroupBlockModel for every ButtonListBox field.
                                MivarexRadioButtonGroupBlockModel radioButtonGroupBlockModel = (MivarexRadioButtonGroupBlockModel)item;
                                radioButtonGroupBlockModel.IsInfoIconVisible = false;
                                if (radioButtonGroupBlockModel.MappingField == "familySituationId")
                                {
                                    if (radioButtonGroupBlockModel.StaticData != null)
                                    {
                                        // DataSource is filled and the dependent field toggled
                                        // only when some option is already selected. With no
                                        // selection, this group is left unchanged.
                                        if (radioButtonGroupBlockModel.StaticData.Find(x => x.IsSelected) != null)
                                        {
                                            radioButtonGroupBlockModel.DataSource = new ObservableCollection<StaticData>(radioButtonGroupBlockModel.StaticData);
                                            radioButtonGroupBlockModel.GroupName = radioButtonGroupBlockModel.MappingField;
                                            var selctedmodel = radioButtonGroupBlockModel.StaticData.Where(x => x.IsSelected).FirstOrDefault();
                                            EnableFamilySituationDependField(item, stepCollection);
                                        }
                                    }
                                }
                                else if (radioButtonGroupBlockModel.MappingField == "disabilitydegree")
                                {
                                    // The disabilitydegree options are bound whenever any exist,
                                    // whether or not one is selected.
                                    if (radioButtonGroupBlockModel.StaticData != null && radioButtonGroupBlockModel.StaticData.Count > 0)
                                    {
                                        radioButtonGroupBlockModel.DataSource = new ObservableCollection<StaticData>(radioButtonGroupBlockModel.StaticData);
                                        radioButtonGroupBlockModel.GroupName = radioButtonGroupBlockModel.MappingField;
                                    }
                                }
                                break;
                            case ControlTypes.CheckBox:
                                MivarexCheckboxBlockModel checkboxBlockModel = (MivarexCheckboxBlockModel)item;
                                // The info icon is hidden for every checkbox first. The
                                // RequiredTransfer branch turns it back on.
                                checkboxBlockModel.IsInfoIconVisible = false;
                                if (checkboxBlockModel.MappingField == "descendants")
                                {
                                    // IsCheckboxSelected is only ever raised to true here. A false
                                    // IsChecked leaves whatever value it already had.
                                    if (checkboxBlockModel.IsChecked)
                                    {
                                        checkboxBlockModel.IsCheckboxSelected = true;
                                    }
                                }
                                else if (checkboxBlockModel.MappingField == "RequiredTransfer")
                                {
                                    if (checkboxBlockModel.IsChecked)
                                    {
                                        checkboxBlockModel.IsCheckboxSelected = true;
                                        // Reached only when the box is checked, so the dependent
                                        // field is only ever shown from this path.
                                        EnableRequiredTransferDependField(item, stepCollection);
                                    }

                                    checkboxBlockModel.IsInfoIconVisible = true;
                                    if (checkboxBlockModel.ResInterfaceList != null && checkboxBlockModel.ResInterfaceList.Count > 0)
                                    {
                                        if (checkboxBlockModel.ResInterfaceList.Exists(x => x.Type == "Tooltip"))
                                        {
                                            // Uses the Action of the first Tooltip entry as a
                                            // localization key for the popup text.
                                            checkboxBlockModel.InfoPopupMessage = LocalizationService.GetLocalizedString(checkboxBlockModel.ResInterfaceList.Find(x => x.Type == "Tooltip").Action);
                                        }
                                    }
                                }
                                else if (checkboxBlockModel.MappingField == "hasDisability")
                                {
                                    if (checkboxBlockModel.IsChecked)
                                    {
                                        checkboxBlockModel.IsCheckboxSelected = true;
                                        // Reached only when the box is checked, so
                                        // EnableHasDisabilityDependField shows its two dependent
                                        // fields here.
                                        EnableHasDisabilityDependField(item, stepCollection);
                                    }
                                }
                                break;
                            case ControlTypes.Calender:
                                MivarexDatePickerBlockModel datePickerBlockModel = (MivarexDatePickerBlockModel)item;
                                if (datePickerBlockModel.MappingField == "dateGeographicalMobility")
                                {
                                    // Only dates from tomorrow onwards can be picked, with no
                                    // upper limit.
                                    datePickerBlockModel.MinDate = DateTime.Today.AddDays(1);
                                    datePickerBlockModel.MaxDate = null;
                                }
                                else if (datePickerBlockModel.MappingField == "EntryDateCountry")
                                {
                                    // Only dates up to yesterday can be picked.
                                    datePickerBlockModel.MaxDate = DateTime.Today.AddDays(-1);
                                }
                                //// set maximum date - eighteen years old
                                else if (datePickerBlockModel.MappingField == "BirthDate")
                                {
                                    // Uses DateTime.Now and not Today, so the upper limit keeps
                                    // the current time of day when it is set 18 years back.
                                    datePickerBlockModel.MaxDate = DateTime.Now.AddYears(-18);
                                }
                                if (!string.IsNullOrEmpty(datePickerBlockModel.Text))
                                {
                                    // Formats are tried against the stored text with the invariant
                                    // culture. Text that matches none of them makes ParseExact
                                    // throw a FormatException, which ends the binding.
                                    string[] dateFormats = { "MM/dd/yyyy hh:mm:ss tt", "dd/MM/yyyy", "M/dd/yyyy hh:mm:ss tt", "M/d/yyyy hh:mm:ss tt", "yyyy-MM-ddTHH:mm:ss", "dd-MM-yyyy", "dddd, MMM dd", "dd MMM yyyy", "dd MMMM yyyy", "MMMM", "MMMM yyyy", "MMMM yyyy", "MMM yyyy", "HH:mm", "HH:mm:ss", "yyyy-MM-dd", "MM-yyyy", "yyyy-MM-ddTHH:mm:ss.fff", "yyyy-MM-ddTHH:mm:ss", "yyyy-MM-ddTHH:mm:ss.ff", "MM/dd/yyyy", "MM/d/yyyy", "M/dd/yyyy", "M/d/yyyy", "dd/MM/yyyy hh:mm:sstt", "dd/MM/yyyy hh:mm:ss tt", "dd/MM/yyyy h:mm:sstt", "MM/dd/yyyy h:mm:sstt", "MM/dd/yyyy h:mm:ss tt", "MM/dd/yyyy hh:mm:ss", "MM/dd/yyyy h:mm:ss", "dd/MM/yyyy hh:mm:ss", "dd/MM/yyyy h:mm:ss" };
                                    var selectedDate = DateTime.ParseExact(datePickerBlockModel.Text, dateFormats, System.Globalization.CultureInfo.InvariantCulture);
                                    datePickerBlockModel.DefaultDate = selectedDate;
                                    // Whatever the input format, the displayed text is always
                                    // day/month/year. For example, stored text in yyyy-MM-dd form
                                    // is shown as dd/MM/yyyy.
                                    datePickerBlockModel.SelectedDateText = selectedDate.ToString("dd/MM/yyyy");
                                }
                                break;
                            case ControlTypes.DynamicCardView:
                                DynamicCardViewListBlockModel dynamicCardViewListBlockModel = (DynamicCardViewListBlockModel)item;
                                if (dynamicCardViewListBlockModel.MappingField == "childDetails")
                                {
                                    if (dynamicCardViewListBlockModel.ArrayData != null && dynamicCardViewListBlockModel.ArrayData.Count > 0)
                                    {
                                        // Child cards are bound only when childDetails already
                                        // holds saved rows.
                                        BindChildrenCardViewData(item, stepCollection, dynamicCardViewListBlockModel.ArrayData);
                                    }
                                }
                                else if (dynamicCardViewListBlockModel.MappingField == "ancestorsDetails")
                                {
                                    if (dynamicCardViewListBlockModel.ArrayData != null && dynamicCardViewListBlockModel.ArrayData.Count > 0)
                                    {
                                        // Ancestor cards are bound only when ancestorsDetails
                                        // already holds saved rows.
                                        BindAnscestorCardViewData(item, stepCollection, dynamicCardViewListBlockModel.ArrayData);
                                    }
                                }
                                break;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Shows and makes editable the dependent field only while the option with Id "2" is
        /// selected. Otherwise it hides the field and makes it read-only. The dependent field is
        /// looked up in the first step with WindowNo 12, under the mapping name held in the Action
        /// of the first EnableField entry. The caller ensures StaticData is not null.
        /// </summary>
        public void EnableFamilySituationDependField(BaseBlockModel bindableModel, ObservableCollection<OnboardingStepBindableModel> stepCollection)
        {
            var onboardingStepBindableModel = stepCollection.Where(x => x.WindowNo == 12).FirstOrDefault();
            // Nothing changes when no step has WindowNo 12, when that step has no fields, or when
            // the model is not the familySituationId group.
            if (onboardingStepBindableModel != null && onboardingStepBindableModel.Fields != null && onboardingStepBindableModel.Fields.Count > 0 && bindableModel.MappingField == "familySituationId")
            {
                var isSelectedId = bindableModel.StaticData.Exists(x => x.IsSelected && x.Id == "2");
                if (bindableModel.ResInterfaceList != null && bindableModel.ResInterfaceList.Count > 0)
                {
                    if (bindableModel.ResInterfaceList.Exists(x => x.Type == "EnableField"))
                    {
                        var dependentFieldMappingId = bindableModel.ResInterfaceList.Find(x => x.Type == "EnableField").Action;
                        if (!string.IsNullOrEmpty(dependentFieldMappingId))
                        {
                            var dependentField = onboardingStepBindableModel.Fields.Where(x => x.MappingField == dependentFieldMappingId).FirstOrDefault();
                            if (dependentField != null)
                            {
                                dependentField.IsVisible = isSelectedId;
                                dependentField.IsEditable = isSelectedId;
                            }
                        }
                    }
                }
            }

        }

        /// <summary>
        /// Rebuilds the child buttons and card view on the hdrDescendents field of the first step
        /// with WindowNo 13. One button is built for each child, counted from the numberOfChildren
        /// field in that same step.
        /// </summary>
        public void BindChildrenCardViewData(BaseBlockModel bindableModel, ObservableCollection<OnboardingStepBindableModel> stepCollection, ObservableCollection<Dictionary<string, string>> arrayDataList)
        {
            var onboardingStepBindableModel = stepCollection.Where(x => x.WindowNo == 13).FirstOrDefault();

            if (onboardingStepBindableModel != null && onboardingStepBindableModel.Fields != null && onboardingStepBindableModel.Fields.Count > 0 && arrayDataList != null && arrayDataList.Count > 0)
            {
                var noOfChildren = string.Empty;
                var no_of_children = onboardingStepBindableModel.Fields.Where(x => x.MappingField == "numberOfChildren").FirstOrDefault();
                if (no_of_children != null)
                {
                    // The count comes from the field's Text. It is parsed with int.Parse on every
                    // loop check, so it must hold an integer string, and empty or non-numeric text
                    // throws.
                    noOfChildren = no_of_children.Text;
                }
                var dynamicCardView = onboardingStepBindableModel.Fields.Where(x => x.MappingField == "hdrDescendents").FirstOrDefault();
                if (dynamicCardView != null)
                {
                    // The cast requires hdrDescendents to be a MivarexButtonListBlockModel. The
                    // button list is cleared before the buttons are rebuilt.
                    MivarexButtonListBlockModel buttonListBlockModel = (MivarexButtonListBlockModel)dynamicCardView;
                    buttonListBlockModel.MivarexButtonBlockModelList = new ObservableCollection<BaseBlockModel>();
                    for (int i = 0; i < int.Parse(noOfChildren); i++)
                    {
                        // Each pass replaces ChildrenItemSource with a single entry before binding
                        // button i. For example, a count of "2" binds Id "0" with Description "1"
                        // and then Id "1" with Description "2".
                        buttonListBlockModel.ChildrenItemSource = new List<StaticData>
                        {
                            new StaticData
                            {
                                Id = i.ToString(),
                                Description = (i+1).ToString()
                            }
                        };
                        buttonListBlockModel.BindDataToButtonControl(i);
                    }
                    // The field is shown, and the saved rows are bound to the card view only after
                    // all buttons exist.
                    buttonListBlockModel.IsVisible = true;
                    buttonListBlockModel.ArrayData = arrayDataList;
                    buttonListBlockModel.BindDataToCardView();
                }
            }
        }

        /// <summary>
        /// For the first step with WindowNo 14, each saved ancestor row points to a button field
        /// through DependentFieldId. A button that already holds data is switched to the ancestor
        /// card view, and a button without data becomes a dashed-border button. The error is
        /// cleared in both cases.
        /// </summary>
        public void BindAnscestorCardViewData(BaseBlockModel bindableModel, ObservableCollection<OnboardingStepBindableModel> stepCollection, ObservableCollection<Dictionary<string, string>> arrayDataList)
        {
            var onboardingStepBindableModel = stepCollection.Where(x => x.WindowNo == 14).FirstOrDefault();
            if (onboardingStepBindableModel != null && onboardingStepBindableModel.Fields != null && onboardingStepBindableModel.Fields.Count > 0 && arrayDataList != null && arrayDataList.Count > 0)
            {
                foreach (var arrayData in arrayDataList)
                {
                    // Rows without a DependentFieldId key return null and are skipped.
                    var dependentFieldId = arrayData.GetValueOrDefault("DependentFieldId");
                    if (!string.IsNullOrEmpty(dependentFieldId))
                    {
                        // Matches on the string form of the field number. For example, No 5
                        // matches "5".
                        var ascedant = onboardingStepBindableModel.Fields.Where(x => x.No.ToString() == dependentFieldId).FirstOrDefault();
                        if (ascedant != null && ascedant.ArrayData != null && ascedant.ArrayData.Count > 0)
                        {
                            MivarexButtonControlBlockModel mivarexButtonControlBlockModel = (MivarexButtonControlBlockModel)ascedant;
                            mivarexButtonControlBlockModel.Error = string.Empty;
                            mivarexButtonControlBlockModel.ButtonType = Core.Enums.ButtonType.AnscestorCardView;
                            mivarexButtonControlBlockModel.BindAnscestorDataToCardView();
                        }
                        else if (ascedant != null)
                        {
                            MivarexButtonControlBlockModel mivarexButtonControlBlockModel = (MivarexButtonControlBlockModel)ascedant;
                            mivarexButtonControlBlockModel.Error = string.Empty;
                            mivarexButtonControlBlockModel.ButtonType = Core.Enums.ButtonType.DashedBorderButton;
                        }
                    }
                }
                var AddAncestorControl = onboardingStepBindableModel.Fields.Where(x => x.ResId == "btnAddAscedant1").FirstOrDefault();
                if (AddAncestorControl != null)
                {
                    MivarexButtonControlBlockModel AddAncestorControlBlockModel = (MivarexButtonControlBlockModel)AddAncestorControl;
                }
            }
        }

        /// <summary>
        /// The Action of the first EnableField entry holds mapping names separated by commas. Only
        /// the first two names are used, and both fields get IsVisible and IsEditable from the
        /// checkbox state. The Action must contain at least two names, because the second is read
        /// by index.
        /// </summary>
        public void EnableHasDisabilityDependField(BaseBlockModel bindableModel, ObservableCollection<OnboardingStepBindableModel> stepCollection)
        {
            var onboardingStepBindableModel = stepCollection.Where(x => x.WindowNo == 12).FirstOrDefault();
            if (onboardingStepBindableModel != null && onboardingStepBindableModel.Fields != null && onboardingStepBindableModel.Fields.Count > 0 && bindableModel.MappingField == "hasDisability")
            {
                if (bindableModel.ResInterfaceList != null && bindableModel.ResInterfaceList.Count > 0)
                {
                    if (bindableModel.ResInterfaceList.Exists(x => x.Type == "EnableField"))
                    {
                        var fieldId = bindableModel.ResInterfaceList.Find(x => x.Type == "EnableField").Action;
                        if (!string.IsNullOrEmpty(fieldId))
                        {
                            // Split does not trim, so "a, b" yields " b", which matches no
                            // MappingField.
                            string[] dependentFields = fieldId.Split(',');
                            var dependentField1 = onboardingStepBindableModel.Fields.Where(x => x.MappingField == dependentFields[0]).FirstOrDefault();
                            if (dependentField1 != null)
                            {
                                dependentField1.IsVisible = bindableModel.IsChecked;
                                dependentField1.IsEditable = bindableModel.IsChecked;
                                if (dependentField1.StaticData != null && dependentField1.StaticData.Count > 0)
                                {
                                    // Only a radio-group dependent that has options gets its
                                    // DataSource and GroupName bound.
                                    if (dependentField1 is MivarexRadioButtonGroupBlockModel radioButtonGroupBlockModel)
                                    {
                                        radioButtonGroupBlockModel.DataSource = new
                                        ObservableCollection<StaticData>(radioButtonGroupBlockModel.StaticData);
                                        radioButtonGroupBlockModel.GroupName = radioButtonGroupBlockModel.MappingField;
                                    }
                                }
                            }
                            var dependentField2 = onboardingStepBindableModel.Fields.Where(x => x.MappingField == dependentFields[1]).FirstOrDefault();
                            if (dependentField2 != null)
                            {
                                dependentField2.IsVisible = bindableModel.IsChecked;
                                dependentField2.IsEditable = bindableModel.IsChecked;
                                // The source checkbox's visual selection is synced to IsChecked
                                // only when the second dependent field exists.
                                if (bindableModel is MivarexCheckboxBlockModel IsCheckboxSelectedmodel)
                                {
                                    IsCheckboxSelectedmodel.IsCheckboxSelected = IsCheckboxSelectedmodel.IsChecked;
                                }
                            }
                        }
                    }
                }
            }

        }

        /// <summary>
        /// Unlike the other two Enable methods, this one only ever shows and enables the dependent
        /// field and never hides it. It looks in the first step with WindowNo 12 and uses the
        /// mapping name from the first EnableField entry.
        /// </summary>
        public void EnableRequiredTransferDependField(BaseBlockModel bindableModel, ObservableCollection<OnboardingStepBindableModel> stepCollection)
        {
            var onboardingStepBindableModel = stepCollection.Where(x => x.WindowNo == 12).FirstOrDefault();
            if (onboardingStepBindableModel != null && onboardingStepBindableModel.Fields != null && onboardingStepBindableModel.Fields.Count > 0 && bindableModel.MappingField == "RequiredTransfer")
            {
                if (bindableModel.ResInterfaceList != null && bindableModel.ResInterfaceList.Count > 0)
                {
                    if (bindableModel.ResInterfaceList.Exists(x => x.Type == "EnableField"))
                    {
                        var dependentFieldMappingId = bindableModel.ResInterfaceList.Find(x => x.Type == "EnableField").Action;
                        if (!string.IsNullOrEmpty(dependentFieldMappingId))
                        {
                            var dependentField = onboardingStepBindableModel.Fields.Where(x => x.MappingField == dependentFieldMappingId).FirstOrDefault();
                            if (dependentField != null)
                            {
                                dependentField.IsVisible = true;
                                dependentField.IsEditable = true;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Records a lightweight copy of the step in StepModelList, then creates one block model
        /// for each field definition based on its Type. An unknown Type name makes Enum.Parse
        /// throw. Every block then goes through UpdateBlockProperties.
        /// </summary>
        private List<BaseBlockModel> GetBindableFieldModels(StepModel stepItem)
        {
            var fieldList = new List<BaseBlockModel>();
            StepModelList.Add(new StepModel()
            {
                WindowNo = stepItem.WindowNo,
                WindowType = stepItem.WindowType,
                FieldDef = stepItem.FieldDef
            });
            // Iterate field definitions
            foreach (var item in stepItem.FieldDef)
            {
                // Create Bindable models based on field definition
                BaseBlockModel fieldItem = null;
                // Enum.Parse is case-sensitive here. Type names with a different case, or names
                // that are not in ControlTypes, throw an ArgumentException.
                switch ((ControlTypes)Enum.Parse(typeof(ControlTypes), item.Type))
                {
                    case ControlTypes.InputText:
                        fieldItem = new MivarexTextboxBlockModel(_colors, LocalizationService, Logger);
                        break;
                    case ControlTypes.InputFocus:
                        fieldItem = new MivarexTextboxBlockModel(_colors, LocalizationService, Logger);
                        break;
                    case ControlTypes.LabelText:
                        fieldItem = new DynamicLabelBlockModel(_colors, LocalizationService, Logger);
                        break;
                    case ControlTypes.Calender:
                        fieldItem = new MivarexDatePickerBlockModel(LocalizationService, Logger);
                        break;
                    case ControlTypes.CheckBox:
                        fieldItem = new MivarexCheckboxBlockModel(this, NavigationService, LocalizationService, Logger);
                        break;
                    case ControlTypes.Autocomplete:
                        fieldItem = new AutoSuggestionBlockModel(_colors, this, LocalizationService, Logger, NavigationService);
                        break;
                    case ControlTypes.InputButton:
                        // hdrDescendents becomes a card view when saved rows exist and a button
                        // list when they do not. Every other InputButton becomes a single button
                        // control.
                        if (item.MappingField == "hdrDescendents")
                        {
                            if (item.ArrayData != null && item.ArrayData.Count > 0)
                            {
                                fieldItem = new DynamicCardViewBlockModel(_colors, LocalizationService, Logger);
                            }
                            else
                            {
                                fieldItem = new MivarexButtonListBlockModel(_colors, LocalizationService, Logger);
                            }
                        }
                        else
                        {
                            // All such buttons share the single injected OnboardingStepViewModel
                            // instance.
                            fieldItem = new MivarexButtonControlBlockModel(_colors, _onboardingStepViewModel, LocalizationService, Logger);
                        }
                        break;
                    case ControlTypes.ButtonListBox:
                        fieldItem = new MivarexRadioButtonGroupBlockModel(_colors, this, NavigationService, LocalizationService, Logger);
                        break;
                    case ControlTypes.LabelDetail:
                        fieldItem = new DynamicLabelBlockModel(_colors, LocalizationService, Logger);
                        break;
                    case ControlTypes.UploadButton:
                        fieldItem = new MivarexUploadControlBlockModel(EssentialLocalService, _colors, _alertService, _secureStorage, NavigationService, _defaultPopupViewModel, LocalizationService, Logger);
                        break;
                    case ControlTypes.DynamicCardView:
                        fieldItem = new DynamicCardViewListBlockModel(_colors, _onboardingStepViewModel, LocalizationService, Logger);
                        break;
                    case ControlTypes.ContactListBox:
                        fieldItem = new ContactPickerBlockModel(_colors, EssentialLocalService, NavigationService, LocalizationService, Logger);
                        break;
                    case ControlTypes.ProgressLine:
                        fieldItem = new DividerBlockModel(LocalizationService, Logger);
                        break;
                    default:
                        // ControlTypes values not listed above get a plain BaseBlockModel. The
                        // values set in its initializer are assigned again by
                        // UpdateBlockProperties.
                        fieldItem = new BaseBlockModel(LocalizationService, Logger)
                        {
                            Item = item,
                            WindowType = stepItem.WindowType,
                            IsVisible = !(item.ResId == Constants.BtnAddMore) && item.IsVisible,
                            IsEditable = item.IsEditable,
                        };
                        break;
                }
                UpdateBlockProperties(fieldItem, item, stepItem);

                // Add Bindable field to field list
                if (fieldItem != null)
                {
                    fieldList.Add(fieldItem);
                }
            }

            // Return the ordered (by DisplayOrder property) collection of Bindable fields
            return fieldList.OrderBy(a => a.DisplayOrder).ToList();
        }

        /// <summary>
        ///  Update onboarding step models
        /// </summary>
        private void UpdateBlockProperties(BaseBlockModel block, FieldModel item, StepModel stepItem)
        {
            // Every block gets the same base setup. UpdateProperies is called last, after Item and
            // the flags are assigned.
            block.Item = item;
            block.WindowType = stepItem.WindowType;
            // A field whose ResId equals BtnAddMore always starts hidden, whatever its definition
            // says.
            block.IsVisible = !(item.ResId == Constants.BtnAddMore) && item.IsVisible;
            block.IsEditable = item.IsEditable;
            block.UpdateProperies();
        }

        /// <summary>
        ///  Set the status of the onboarding steps
        /// </summary>
        private void SetStepStatus(ObservableCollection<OnboardingStepBindableModel> stepParameter, int currentIndex = 0)
        {
            //  hasPendingStep ensures only the first incomplete step is marked as selected
            bool hasPendingStep = false;
            // Holds the steps that this pass will walk.
            ObservableCollection<OnboardingStepBindableModel> stepCollection = new ObservableCollection<OnboardingStepBindableModel>();

            //Added for step item click in onboarding form
            if (currentIndex > 0)
            {
                // When a positive index is given, only base-window steps are walked and every base
                // step is copied. When the index is 0, the passed collection is walked as it is.
                var baseSteps = stepParameter.Where(x => x.WindowType == Constants.BaseWindow).ToList();

                // Clamps the index to the last base-step position. For example, with 5 base steps
                // an index of 7 becomes 4.
                if (currentIndex > baseSteps.Count - 1)
                {
                    currentIndex = baseSteps.Count - 1;
                }
                for (var i = 0; i <= baseSteps.Count - 1; i++)
                {
                    stepCollection.Add(baseSteps[i]);
                }
            }
            else
            {
                stepCollection = stepParameter;
            }

            // Steps are walked in order. Each step is Completed until the first one with a missing
            // required value, which becomes Selected, and every step after it is Pending even if
            // it is filled. For example, complete, incomplete, complete gives Completed, Selected,
            // Pending.
            foreach (var step in stepCollection)
            {
                // check step status has no pending steps
                if (!hasPendingStep)
                {
                    // get all the required fields and check for null and empty /error values
                    var requiredFields = step.Fields.Where(f => f.IsRequired && f.WindowType == Constants.BaseWindow).ToList();
                    // primary field validation flag
                    bool hasAllRequired = true;
                    foreach (var field in requiredFields)
                    {

                        if (!IsValuePresent(field))
                        {
                            // if the one of the field is not having value set it to false
                            hasAllRequired = false;
                            break;
                        }
                    }

                    // if primary field validation is true then set the step status as completed
                    if (hasAllRequired)
                    {
                        // The status is written onto the StepModel in Item, which is the same
                        // object the tap command reads.
                        step.Item.Status = OnBoardingStepStatus.Completed;
                    }
                    else
                    {
                        // show selected status if it has no pending steps
                        step.Item.Status = OnBoardingStepStatus.Selected;
                        hasPendingStep = true;
                    }
                }
                else
                {
                    step.Item.Status = OnBoardingStepStatus.Pending;
                }

            }

            var steps = new ObservableCollection<OnboardingStepBindableModel>();
            //on save or item-click update the status of the model (Steps) and trigger the update to the UI
            steps = Steps;
            // Setting Steps to null and then back raises change notifications, so bound views read
            // the new step statuses again.
            Steps = null;
            Steps = steps;
            RaisePropertyChanged("Steps");
        }

        // check the required fields has value or not
        private bool IsValuePresent(BaseBlockModel field)
        {
            // Any exception while checking, such as an unknown Type or a null ArrayData,
            // StaticData or SelectedFileData, counts as a missing value. The step then stays
            // Selected.
            try
            {
                switch ((ControlTypes)Enum.Parse(typeof(ControlTypes), field.Type))
                {
                    case ControlTypes.DynamicCardView:
                        if (IsRequiredField(field))
                        {
                            // A required card view needs no error and at least one saved row.
                            return !IsFieldWithError(field) && field.ArrayData.Count > 0;
                        }
                        else
                        {
                            return true;
                        }
                    case ControlTypes.CheckBox:
                        if (IsRequiredField(field))
                        {
                            // A required checkbox counts as filled only when it is checked and has
                            // no error.
                            return !IsFieldWithError(field) && field.IsChecked;
                        }
                        else
                        {
                            return true;
                        }
                    case ControlTypes.Autocomplete:
                        if (IsRequiredField(field))
                        {
                            // A required autocomplete needs some text and no error.
                            return !IsFieldWithError(field) && !string.IsNullOrEmpty(field.Text);
                        }
                        else
                        {
                            return true;
                        }
                    case ControlTypes.ButtonListBox:
                        if (IsRequiredField(field))
                        {
                            // A required radio group needs at least one selected option and no
                            // error.
                            return !IsFieldWithError(field) && field.StaticData.Find(x => x.IsSelected) != null;
                        }
                        else
                        {
                            return true;
                        }
                    // A required button is checked in this order: an error means missing, an
                    // UploadButton entry needs a file name, DashedBorderButton together with
                    // CardViewFillData needs saved rows, and otherwise text is required.
                    case ControlTypes.InputButton:
                        {
                            if (IsRequiredField(field))
                            {
                                if (IsFieldWithError(field))
                                {
                                    return false;
                                }

                                //for UploadButton
                                if (field.ResInterfaceList != null && field.ResInterfaceList.Count > 0)
                                {
                                    if (field.ResInterfaceList.Exists(x => x.Type == "UploadButton"))
                                    {
                                        return !string.IsNullOrEmpty(field.SelectedFileData.FileName);
                                    }
                                }

                                //for DynamicCardView
                                if (field.ResInterfaceList != null && field.ResInterfaceList.Count > 0)
                                {
                                    if (field.ResInterfaceList.Exists(x => x.Type == "DashedBorderButton"))
                                    {
                                        if (field.ResInterfaceList.Exists(x => x.Type == "CardViewFillData"))
                                        {
                                            return field.ArrayData.Count > 0;
                                        }

                                    }
                                }
                                return !string.IsNullOrEmpty(field.Text);
                            }
                            else
                            {
                                return true;
                            }
                        }
                    default:
                        if (IsRequiredField(field))
                        {
                            // All other types, such as text inputs and date pickers, count as
                            // filled when they have text and no error.
                            return !IsFieldWithError(field) && !string.IsNullOrEmpty(field.Text);
                        }
                        else
                        {
                            return true;
                        }
                }
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// A field counts as required only when it is visible, marked required and editable all at
        /// once.
        /// </summary>
        public bool IsRequiredField(BaseBlockModel field)
        {
            return field.IsVisible && field.IsRequired && field.IsEditable;
        }

        /// <summary>
        /// Any non-empty Error text marks the field as invalid.
        /// </summary>
        public bool IsFieldWithError(BaseBlockModel field)
        {
            return !string.IsNullOrEmpty(field.Error);
        }

        // Get UserContext
        private async Task GetUserContext()
        {
            Logger.Log("Enter", "GetUserContext");
            try
            {
                var userContext = await _authenticationService.GetUserContextAsync();
                // A null user context leaves the country null, so none of the ES checks match.
                _countryIso = userContext?.Country;
            }
            catch (Exception ex)
            {
                // A failed context call shows an alert and returns normally, so Initialize
                // continues with whatever value _countryIso already held.
                await ShowAlert(LocalizationService.GetLocalizedString("AlertError"), LocalizationService.GetLocalizedString("AlertErrorDescription"), ex);
            }
            Logger.Log("Exit", "GetUserContext");
        }

        private async Task LoadProfileData()
        {
            Logger.Log("Enter", "LoadProfileData");
            // The error list is recreated on every load, so errors from an earlier load do not
            // carry over.
            ErrorList = new ObservableCollection<ErrorModel>();
            try
            {
                ProfileDetails = await _userProfileService.GetUserProfileAsync("Retain");
                // An error is added only for ES users whose onboarding StatusId is "3", and it
                // shows the status description taken from the profile.
                if (ProfileDetails != null && ProfileDetails.OnboardingStatus != null && _countryIso == "ES" && ProfileDetails.OnboardingStatus.StatusId == "3")
                {
                    ErrorList.Add(new ErrorModel
                    {
                        Error = ProfileDetails.OnboardingStatus.Description
                    });
                }
            }
            catch (Exception ex)
            {
                IsBusy = false;
                // When the token handler deals with the exception, the method returns at once,
                // without updating IsErrorVisibility or writing the exit log.
                if (await HandleTokenRequiredException(ex)) return;
                await ShowAlert(LocalizationService.GetLocalizedString("AlertError"), LocalizationService.GetLocalizedString("AlertErrorDescription"), ex);
                Logger.LogException(ex);
            }
            // The flag is recomputed from the list that was just rebuilt.
            IsErrorVisibility = ErrorList.Count > 0;
            Logger.Log("Exit", "LoadProfileData");
        }
        private ICommand _backButtonCommand;
        /// <summary>
        /// The command is created once on first access. It clears the SQLite data before closing
        /// with a false result and an empty message.
        /// </summary>
        public ICommand BackButtonCommand => _backButtonCommand ??=
               new Command(async () =>
               {
                   _sqLiteService.ClearAllData();
                   OnboardingSubmissionReturnParameterModel onboardingSubErrorModel = new OnboardingSubmissionReturnParameterModel(false, string.Empty);
                   await NavigationService.Close(this, onboardingSubErrorModel);
               });

    }
}
