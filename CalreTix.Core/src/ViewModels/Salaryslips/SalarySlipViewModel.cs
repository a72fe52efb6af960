/*
 * Loads the user's salary slip overview for display and, when one is picked, builds a read-only
 * step form for that slip and navigates to the step view. Prepare fetches the overview list,
 * rewrites each Month into month-and-year text and logs whether any entries came back.
 * SelectedSalaryslipCommand runs LoadMetadata, which picks a cached field layout from the SQLite
 * store by payslip template, turns it into Steps of label blocks, then fills each label from the
 * slip's JSON by its mapping field. Steps is rebuilt on every selection and handed to the next
 * view as its navigation parameters.
 */
using CalreTix.BusinessLogic.Models.Payslips.SalarySlips;
using CalreTix.BusinessLogic.Services.Interfaces;
using CalreTix.Core.BlockModels;
using CalreTix.Core.Enums;
using CalreTix.Core.Models;
using CalreTix.Core.Models.Bindable;
using CalreTix.Core.Services.Interfaces;
using CalreTix.BusinessLogic;
using CalreTix.BusinessLogic.Models.Onboarding;
using Newtonsoft.Json.Linq;
using System.Collections.ObjectModel;
using CalreTix.Core.ViewModels.Base;
using CalreTix.Core.Models.Parameters;
using CalreTix.Core.ViewModels.Onboarding;

namespace CalreTix.Core.ViewModels.Salaryslips
{
    /// <summary>
    /// Receives OnboardingStepsParamenterModel as its navigation parameter, of which only Country
    /// is read, in Prepare.
    /// </summary>
    public class SalarySlipViewModel : BaseViewModel<OnboardingStepsParamenterModel>
    {
        private readonly IPayslipService _salaryslipService;
        private readonly IOnboardingService _onboardingService;
        private readonly ISqLiteService _sqLiteService;
        private readonly IAppRatingService _appRatingService;
        private OnboardingModel _onboardingFormModels;
        private string _countryIso;
        private readonly IColors _colors;
        /// <summary>
        /// Starts as an empty collection so HasPayslips can read Count before Prepare has loaded
        /// anything.
        /// </summary>
        private ObservableCollection<SalarySlipModel> _salaryslipsList = new();
        private string _salaryMonth;
        private string _paidTitle;
        private bool _hasPayslips = true;
        private bool _isDownloadVisible;
        private Command<Contract> _selectedsalaryslipCommand;
        private ObservableCollection<OnboardingStepBindableModel> _steps = new();
        public SalarySlipViewModel(
            IColors colors,
            IPayslipService salaryslipService,
            IOnboardingService onboardingService,
            ISqLiteService sqLiteService,
            IServiceProvider serviceProvider,
            IAppRatingService appRatingService) : base(colors, serviceProvider)
        {
            _colors = colors;
            _salaryslipService = salaryslipService;
            _onboardingService = onboardingService;
            _appRatingService = appRatingService;
            _sqLiteService = sqLiteService;
            Header = LocalizationService.GetLocalizedString("Salaryslips");
            ModuleName = "Payslips";
        }
        public ObservableCollection<SalarySlipModel> SalaryslipsList
        {
            get => _salaryslipsList;
            set => SetProperty(ref _salaryslipsList, value);
        }

        public bool HasPayslips
        {
            // Computed from the list rather than the backing field, so it follows SalaryslipsList
            // directly; bindings still need an explicit HasPayslips notification, which Prepare
            // raises.
            get => SalaryslipsList.Count > 0;
            set => SetProperty(ref _hasPayslips, value);
        }
        public string SalaryMonth
        {
            get => _salaryMonth;
            set => SetProperty(ref _salaryMonth, value);
        }

        public string PaidTitle
        {
            get => _paidTitle;
            set => SetProperty(ref _paidTitle, value);
        }
        public bool IsDownloadVisible
        {
            get => _isDownloadVisible;
            set => SetProperty(ref _isDownloadVisible, value);
        }
        public string ErrorHeader => LocalizationService.GetLocalizedString("NoPayslipsHeader");

        public string ErrorDescription => LocalizationService.GetLocalizedString("NoPayslipsDescription");

        #region Commands

        /// <summary>
        /// Created on first access and then reused; the argument is the contract of the tapped
        /// payslip.
        /// </summary>
        public Command<Contract> SelectedSalaryslipCommand => _selectedsalaryslipCommand ??= new(async(payslip) => await LoadMetadata(payslip));

        #endregion
        public override async Task Initialize()
        {
            await base.Initialize();
        }
        protected override async Task ReloadAsync()
        {
           await Initialize();
        }
        /// <summary>
        /// A query with ReturnValue and ReturnFrom from OnboardingStepViewModel sets IsAvoidReload
        /// and stops; with both keys but another ReturnFrom nothing happens; only a query lacking
        /// either key reaches the base handling. A null or empty query does nothing.
        /// </summary>
        public override void ApplyQueryAttributes(IDictionary<string, object> query)
        {
            if (query != null && query.Count > 0)
            {
                if (query.ContainsKey("ReturnValue") && query.ContainsKey("ReturnFrom"))
                { 
                    var returnFrom = query["ReturnFrom"] as string;
                    if (returnFrom != null && returnFrom == "OnboardingStepViewModel")
                    {
                        IsAvoidReload = true;
                        return;
                    }
                }
                else
                {
                    base.ApplyQueryAttributes(query);
                }
            }
        }
        public override void ViewAppearing()
        {
            base.ViewAppearing();
            // Re-reads the header on each appearance so it follows the current localization.
            Header = LocalizationService.GetLocalizedString("Salaryslips");
            RaisePropertyChanged("LoadingMessage");
        }
        /// <summary>
        /// async void, so callers cannot await it; IsBusy stays true until the list load and the
        /// analytics call have finished.
        /// </summary>
        public override async void Prepare(OnboardingStepsParamenterModel parameter)
        {
            if (parameter != null)
            {
                _countryIso = parameter.Country;
            }

            IsBusy = true;

            try
            {
                PaidTitle = LocalizationService.GetLocalizedString("AmountPaid");
                var salaryslipList = await _salaryslipService.GetSalaryslipsOverviewAsync();
                if (salaryslipList != null)
                {
                    foreach (var p in salaryslipList)
                    {
                        // Turns a yyyy-MM-dd value into the full month name and four-digit year,
                        // using the current culture since no format provider is passed; any other
                        // format throws and ends in the general catch below.
                        p.Month = DateTime.ParseExact(p.Month, "yyyy-MM-dd", null).ToString("MMMM yyyy");
                    }
                    // The whole collection is replaced through the property setter so bindings to
                    // SalaryslipsList are notified.
                    SalaryslipsList = new ObservableCollection<SalarySlipModel>(salaryslipList);
                }
            }
            catch (HttpRequestException httpex)
            {
                // Network failures show the empty state instead of the error view; resetting the
                // list makes HasPayslips read false.
                SalaryslipsList = new ObservableCollection<SalarySlipModel>();
                Logger.LogException(httpex);
            }
            catch (Exception ex)
            {
                // Any other failure keeps whatever list was there and shows the error view.
                Logger.LogException(ex);
                ShowErrorView(ex);
            }
            // Both are raised here because HasPayslips is derived from the list and gets no
            // notification of its own.
            await RaisePropertyChanged("SalaryslipsList");
            await RaisePropertyChanged("HasPayslips");
            var properties = new Dictionary<string, object>();
            // The analytics category records whether the list came back with entries.
            if (HasPayslips)
            {
                properties.Add("category", "List Data Present");
                Analytics.LogAnalytics("payslips_list_view", properties);
            }
            else
            {
                properties.Add("category", "List Data Not Present");
                Analytics.LogAnalytics("payslips_list_view", properties);
            }
            IsBusy = false;
        }
        public ObservableCollection<OnboardingStepBindableModel> Steps
        {
            get => _steps;
            set
            {
                SetProperty(ref _steps, value);
                RaisePropertyChanged("Steps");
            }
        }
        /// <summary>
        /// Makes one DynamicLabelBlockModel per field definition of the step, labelled by the
        /// localized ResId with a colon separator, and returns them sorted by DisplayOrder; fields
        /// whose ResId equals Constants.BtnAddMore, or that the definition marks invisible, start
        /// hidden.
        /// </summary>
        private List<BaseBlockModel> GetBindableFieldModelsSalarySlip(StepModel stepItem)
        {
            var fields = new List<BaseBlockModel>();

            foreach (var item in stepItem.FieldDef)
            {
                fields.Add(new DynamicLabelBlockModel(_colors, LocalizationService, Logger)
                {
                    Item = item,
                    StartLabelText = LocalizationService.GetLocalizedString(item.ResId),
                    SeparatorCharacter = ":",
                    WindowType = stepItem.WindowType,
                    IsVisible = item.ResId != Constants.BtnAddMore && item.IsVisible,
                    IsSalarySlipScenario = true
                });
            }

            return fields.OrderBy(a => a.DisplayOrder).ToList();
        }
        /// <summary>
        /// Sequence: choose the layout from the cache, build Steps, fetch the slip JSON, fill the
        /// labels, navigate. IsBusy is cleared on every exit except when
        /// HandleTokenRequiredException handles the error.
        /// </summary>
        private async Task LoadMetadata(Contract payslip)
        {
            IsBusy = true;
            var fieldsData = string.Empty;

            try
            {
                var sqlDataList = await _sqLiteService.GetDataFromDb();
                if (sqlDataList != null && sqlDataList.Count > 0)
                {
                    // Template matching ignores case; for any template other than uz or uop,
                    // fieldsData stays empty and the layout is built from an empty string.
                    switch (payslip.Paysliptemplate.ToLower())
                    {
                        case "uz":
                            fieldsData = sqlDataList.Where(a => a.MethodName == "salaryuz").FirstOrDefault().ResponseData;
                            break;
                        case "uop":
                            fieldsData = sqlDataList.Where(a => a.MethodName == "salaryuop2").FirstOrDefault().ResponseData;
                            break;
                        default:
                            break;
                    }
                }
                else
                {
                    Logger.Log("Sql data missing");
                    // This early return clears IsBusy first.
                    IsBusy = false;
                    return;
                }
                // Finds the overview entry holding this contract, compared with ==, so its
                // formatted Month becomes every step header; without a match the localized Header
                // text is used.
                var selectedSalaryItem = SalaryslipsList.FirstOrDefault(s => s.Contract.Exists(c => c == payslip));

                _onboardingFormModels = _onboardingService.GetOnboardingDetails(fieldsData);
                // Cleared first so steps from an earlier selection are not carried over.
                Steps.Clear();

                // Flattens the grouped StepObjects: every step in every group becomes one bindable
                // step, in the dictionary's enumeration order.
                var steps = _onboardingFormModels?.StepObjects.Values.ToList();

                foreach (var stepGroup in steps)
                {
                    foreach (var stepItem in stepGroup)
                    {
                        Steps.Add(new OnboardingStepBindableModel
                        {
                            Item = stepItem,
                            WindowType = stepItem.WindowType,
                            Header = selectedSalaryItem != null ? selectedSalaryItem.Month : LocalizationService.GetLocalizedString("Header"),
                            Fields = GetBindableFieldModelsSalarySlip(stepItem),
                        });
                    }
                }
                var salarySlipdata = await _salaryslipService.GetSalarySlipsAsync(payslip.Paysliptemplate, payslip.Id);
                Logger.Log("salary data received");

                // The slip is a JSON object whose property names match each field's MappingField.
                JObject jsonObject = JObject.Parse(salarySlipdata);

                foreach (var step in Steps)
                {
                    foreach (var item in step.Fields)
                    {
                        // Each field was built as a DynamicLabelBlockModel by
                        // GetBindableFieldModelsSalarySlip, so the cast yields a model for every
                        // item.
                        var model = item as DynamicLabelBlockModel;
                       
                        Logger.Log("salary field names = " + model.Name + "  mapping field = " + model.MappingField);

                        var data = jsonObject[model.Item.MappingField];
                        // A present property fills the value side and switches the label to the
                        // separator layout with a dark grey name.
                        if (data != null)
                        {
                            model.EndLabelText = (string)data;
                            Logger.Log("salary filed values =" + model.Text);
                            if (model.ResInterfaceList != null && model.ResInterfaceList.Count > 0)
                            {
                                // With HideWhenNoData, a present but empty value hides the field;
                                // otherwise visibility follows the field definition.
                                if (model.ResInterfaceList.Exists(hide => hide.Type == "HideWhenNoData")) { model.IsVisible = model.Item.IsVisible && !string.IsNullOrEmpty(model.EndLabelText); }
                            }
                            model.LabelType = MivarexLabelType.SeparatorLabel;
                            model.StartLabelTextColor = _colors.DarkGrey;
                        }
                        else
                        {
                            // A missing property leaves the value empty; HideWhenNoData then hides
                            // the field.
                            model.EndLabelText = string.Empty;
                            
                            if (model.ResInterfaceList != null && model.ResInterfaceList.Count > 0)
                            {
                                if (model.ResInterfaceList.Exists(hide => hide.Type == "HideWhenNoData")) { model.IsVisible = model.Item.IsVisible && !string.IsNullOrEmpty(model.EndLabelText); }
                            }
                            else if (model.ResInterfaceList == null)
                            {
                                model.SeparatorCharacter = string.Empty;
                                model.LabelType = MivarexLabelType.SingleLineLabel;
                                model.StartLabelText = LocalizationService.GetLocalizedString(model.ResId);
                            }
                        }
                    }
                }

                // The first step's WindowNo sets the starting window, and the Steps collection
                // itself is passed on to the next view.
                var parameters = new OnboardingStepsParamenterModel(Steps, Steps[0].WindowNo, string.Empty, -1, _countryIso);
                await NavigationService.Navigate<OnboardingStepViewModel, OnboardingStepsParamenterModel>(parameters);
                // Keeps the busy indicator for 750 ms after navigation returns, then clears it
                // before the rating prompt.
                await Task.Delay(750);
                IsBusy = false;
                await _appRatingService.ShowAppRating(AppConfigModel, "SalarySlipViewed", UserProfileService.UserProfile.UserType);
                Analytics.LogAnalytics("payslips_details_view", null);
                fieldsData = null;
            }
            catch (Exception ex)
            {
                // If the token handler deals with the exception, this returns without clearing
                // IsBusy or showing the alert.
                if (await HandleTokenRequiredException(ex))
                    return;
                IsBusy = false;
                await ShowAlert(LocalizationService.GetLocalizedString("AlertError"), LocalizationService.GetLocalizedString("AlertErrorDescription"));
            }

        }
    }
}
