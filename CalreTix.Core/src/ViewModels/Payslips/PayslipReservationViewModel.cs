/*
 * Shows a project's earned-leave reservations, with two tabs that switch between an hours list and
 * a balance list. Prepare loads the reservation model once, formats the totals, stores both lists
 * and opens on the hours tab. BalanceCommand and HoursCommand then only swap the tab colors,
 * ShowBalanceSheet and IsDataAvailable, without fetching again. NoReservations becomes true when
 * the service returns null or the load fails.
 */
using System.Windows.Input;
using CalreTix.BusinessLogic.Services.Interfaces;
using CalreTix.Core.Services.Interfaces;
using CalreTix.Core.ViewModels.Base;

namespace CalreTix.Core.ViewModels.Payslips;

public class PayslipReservationViewModel : BaseViewModel
{
    private readonly IPayslipService _payslipService;
    private readonly IColors _colors;
    private string _header;
    private bool _showBalanceSheet;
    private bool _isDataAvailable;
    private bool _noReservations;

    public PayslipReservationViewModel(IColors colors, IPayslipService payslipService,
        IServiceProvider serviceProvider) : base(colors, serviceProvider)
    {
        _colors = colors;
        _payslipService = payslipService;
    }
    
    public string Header
    {
        get => _header;
        set => SetProperty(ref _header, value);
    }

    public bool ShowBalanceSheet
    {
        get => _showBalanceSheet;
        set => SetProperty(ref _showBalanceSheet, value);
    }

    public bool IsDataAvailable
    {
        get => _isDataAvailable;
        set => SetProperty(ref _isDataAvailable, value);
    }

    public bool NoReservations
    {
        get => _noReservations;
        set => SetProperty(ref _noReservations, value);
    }

    /// <summary>
    /// The selected tab gets a filled color with white text, and the other tab takes the grey
    /// HoursBackgroundColor with dark text. IsDataAvailable is false when Balance is null or empty.
    /// A new Command is built on every read.
    /// </summary>
    public ICommand BalanceCommand => new Command(() =>
    {
        BalanceColor = Color.FromArgb("#386097");
        BalanceTextColor = Color.FromArgb("#ffffff");
        HoursColor = HoursBackgroundColor; 
        HoursTextColor = Color.FromArgb("#282A32"); 
        ShowBalanceSheet = true;
        if (Balance is { Count: > 0 })
        {
            IsDataAvailable = true;
        }
        else
        {
            IsDataAvailable = false;
        }
        Analytics.LogAnalytics("payslips_reservations_list_view", new Dictionary<string, object>{{"category", "Balance"}});
    });

    /// <summary>
    /// Mirror of BalanceCommand. Hours becomes the filled tab, Balance goes grey, and availability
    /// follows the Hours list.
    /// </summary>
    public ICommand HoursCommand => new Command(() =>
    {
        HoursColor = Color.FromArgb("#5C7D70");
        HoursTextColor = Color.FromArgb("#ffffff");
        BalanceColor = HoursBackgroundColor;
        BalanceTextColor = Color.FromArgb("#282A32");
        ShowBalanceSheet = false;
        if (Hours is { Count: > 0 })
        {
            IsDataAvailable = true;
        }
        else
        {
            IsDataAvailable = false;
        }
        Analytics.LogAnalytics("payslips_reservations_list_view", new Dictionary<string, object>{{"category", "Hours"}});
    });

    /// <summary>
    /// These starting values match the hours tab being selected, which is the tab Prepare opens on:
    /// #5C7D70 with white text for hours, grey #C9CACC with dark text for balance.
    /// </summary>
    private Color _hoursBackgroundColor = Color.FromArgb("#C9CACC");
    private Color _hoursColor = Color.FromArgb("#5C7D70");
    private Color _hoursTextColor = Color.FromArgb("#ffffff");
    private Color _balanceColor = Color.FromArgb("#C9CACC");
    private Color _balanceTextColor = Color.FromArgb("#282A32");
    
    private string _projectName;
    private string _totalHours;
    private string _totalBalance;
    private List<BusinessLogic.Models.Payslips.Reservation.PayslipReservationItemModel> _balance;
    private List<BusinessLogic.Models.Payslips.Reservation.PayslipReservationItemModel> _hours;

    public Color HoursBackgroundColor
    {
        get => _hoursBackgroundColor;
        set => SetProperty(ref _hoursBackgroundColor, value);
    }
    public Color HoursColor { 
        get => _hoursColor;
        set => SetProperty(ref _hoursColor, value);
    }
    public Color HoursTextColor
    {
        get => _hoursTextColor;
        set => SetProperty(ref _hoursTextColor, value);
    }
    public Color BalanceColor
    {
        get => _balanceColor;
        set => SetProperty(ref _balanceColor, value);
    }
    public Color BalanceTextColor
    {
        get => _balanceTextColor;
        set => SetProperty(ref _balanceTextColor, value);
    }

    public string ProjectName
    {
        get => _projectName;
        set => SetProperty(ref _projectName, value);
    }

    public string TotalHours
    {
        get => _totalHours;
        set => SetProperty(ref _totalHours, value);
    }

    public string TotalBalance
    {
        get => _totalBalance;
        set => SetProperty(ref _totalBalance, value);
    }

    public List<BusinessLogic.Models.Payslips.Reservation.PayslipReservationItemModel> Balance
    {
        get => _balance;
        set => SetProperty(ref _balance, value);
    }

    public List<BusinessLogic.Models.Payslips.Reservation.PayslipReservationItemModel> Hours
    {
        get => _hours;
        set => SetProperty(ref _hours, value);
    }

    /// <summary>
    /// Because this is async void, the caller does not wait for the load. This try/catch is the
    /// only handling for its failures.
    /// </summary>
    public override async void Prepare()
    {
        base.Prepare();

        try
        {
            ModuleName = "Payslips";
            IsBusy = true;
            Header = LocalizationService.GetLocalizedString("EarnedLeave");
            
            // A null model sets NoReservations and stops early, so the name, totals and lists keep
            // their earlier values.
            var reservationModel = await _payslipService.GetReservationsAsync();
            
            if (reservationModel == null)
            {
                NoReservations = true;
                IsBusy = false;
                return;
            }
            
            NoReservations = false;
            
            ProjectName = reservationModel.ProjectName;
            
            // Zero shows as "0" and any other value gets two decimals, so 12.5 shows as "12.50".
            TotalHours = reservationModel.TotalHours == 0 ? "0" : reservationModel.TotalHours.ToString("0.00");
            TotalBalance = reservationModel.TotalBalance == 0 ? "0" : reservationModel.TotalBalance.ToString("0.00");

            // Explicit casts. A null collection stays null, which later counts as no data. A
            // collection that is not a List throws InvalidCastException, which the catch below
            // handles.
            Balance = (List<BusinessLogic.Models.Payslips.Reservation.PayslipReservationItemModel>)reservationModel.Balance;
            Hours = (List<BusinessLogic.Models.Payslips.Reservation.PayslipReservationItemModel>)reservationModel.Hours;

            // The page opens on the hours tab, so availability follows Hours here, the same as in
            // HoursCommand.
            if (Hours is { Count: > 0 })
            {
                IsDataAvailable = true;
            }
            else
            {
                IsDataAvailable = false;
            }
            Analytics.LogAnalytics("payslips_reservations_list_view", new Dictionary<string, object>{{"category", "Hours"}});
            IsBusy = false;
        }
        catch (Exception e)
        {
            // Any failure is shown as no reservations plus the error view, and the message is
            // logged under this method's name.
            IsBusy = false;
            NoReservations = true;
            ShowErrorView(e);
            Logger.Log(e.Message, nameof(Prepare));
        }
    }
}
