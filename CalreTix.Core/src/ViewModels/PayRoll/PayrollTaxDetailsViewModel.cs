/*
 * Lists the user's payroll tax entries from the onboarding service and opens the add screen.
 * Initialize turns each returned JSON item into a PayrollDataModel with a formatted start date and
 * a localized Yes/No consent. It then assigns the whole list at once, which recomputes the
 * empty-state flag. The add command reloads the list only when the add screen closes with true.
 */
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using CalreTix.BusinessLogic.Services.Interfaces;
using CalreTix.Core.Models.Payroll;
using CalreTix.Core.Services.Interfaces;
using CalreTix.Core.ViewModels.Base;
using Microsoft.Maui.Controls;
using Newtonsoft.Json.Linq;

namespace CalreTix.Core.ViewModels.PayRoll;

public class PayrollTaxDetailsViewModel : BaseViewModel
{
    private readonly IColors _colors;
    private readonly IOnboardingService _onboardingService;
    private Command _closelbtnCommand;
    private bool _isAddPayrollVisibile;
    private Command _navigateAddPayrollTaxCommand;
    private ObservableCollection<PayrollDataModel> _payrollTaxDataList = new();
    /// <summary>
    /// Starts true, so the empty state shows until a non-empty list is assigned.
    /// </summary>
    private bool _isErrorVisibile = true;

    #region Constructor

    public PayrollTaxDetailsViewModel(IColors colors,
        IOnboardingService onboardingService, IServiceProvider serviceProvider) : base(colors, serviceProvider)
    {
        _colors = colors;
        _onboardingService = onboardingService;
    }

    #endregion

    #region Method
    protected async override Task ReloadAsync()
    {
        await Initialize();
    }

    #endregion
    #region Property
    public bool IsErrorVisibile
    {
        get => _isErrorVisibile;
        private set => SetProperty(ref _isErrorVisibile, value);
    }

    #endregion
    #region Command

    public Command CloseBtnCommand
    {
        get =>
            _closelbtnCommand ??= new Command(async () =>
                await NavigationService.Close(this));
    }
        
    public ObservableCollection<PayrollDataModel> PayrollTaxDataList
    {
        get => _payrollTaxDataList;
        set
        {
            SetProperty(ref _payrollTaxDataList, value);
            // Recomputed only when a new collection is assigned, not when items are added to the
            // current one. An empty list shows the error state.
            IsErrorVisibile = (_payrollTaxDataList.Count  <= 0);
        }
    }

    public bool IsAddPayrollVisibile
    {
        get => _isAddPayrollVisibile;
        set => SetProperty(ref _isAddPayrollVisibile, value);
    }
    public Command NavigateAddPayrollTaxCommand
    {
        get =>
            _navigateAddPayrollTaxCommand ??= new Command(async () =>
            {
                // Passes true into the add screen and reloads only when that screen returns true.
                if (await NavigationService.Navigate<PayrollTaxAddViewModel, bool,bool>(true))
                {
                    await Initialize();
                }
                
            });
    }

        #endregion

        #region Method

        public override async Task Initialize()
    {
        // The add option stays visible unless a result with values arrives. A null, empty or
        // failed fetch leaves it visible and the list unchanged.
        IsAddPayrollVisibile = true;
        IsBusy = true;
        try
        {
            var salaryDataResult = await _onboardingService.GetSalaryData();
            if (salaryDataResult != null && salaryDataResult.HasValues)
            {
                var payrollDataList = new ObservableCollection<PayrollDataModel>();
                foreach (var parsedItem in salaryDataResult.Values())
                {
                    var payrollTaxData = new PayrollDataModel();
                    // A missing key or a value that fails TryParse leaves StartDate unset. A
                    // parsed date is always written as day/month/year with a four-digit year.
                    if (parsedItem["40"] != null && DateTime.TryParse(parsedItem["40"].Value<string>(), out var dt1))
                    {
                        payrollTaxData.StartDate = dt1.ToString("dd/MM/yyyy");
                    }

                    if (parsedItem["100"] != null)
                    {
                        // The value is read as a bool and shown as the localized Yes or No.
                        var consent = parsedItem["100"].Value<bool>();
                        payrollTaxData.IsAddPayrollTax = LocalizationService.GetLocalizedString(consent ? "Yes" : "No");
                    }

                    payrollDataList.Add(payrollTaxData);
                }

                // The list is built separately and assigned whole, so the setter recomputes
                // IsErrorVisibile once.
                PayrollTaxDataList = payrollDataList;
                IsAddPayrollVisibile = false;

            }
        }
        catch (Exception e)
        {
            Logger.LogException(e);
        }
        finally
        {
            IsBusy = false;
        }
    }
    #endregion
}
