/*
 * Loads the user's remaining holiday balance from the payslip service and exposes it through
 * generated observable properties. Initialize runs base initialization and logs an analytics view.
 * It then copies vacation days, hours and the parsed month into the bound properties and may show
 * the app-rating prompt. IsHolidayDetailsAvailable switches the view between the balance and the
 * no-holidays error texts.
 */
using System.Net;
using CommunityToolkit.Mvvm.ComponentModel;
using CalreTix.BusinessLogic.Exceptions;
using CalreTix.BusinessLogic.Models.Holidays;
using CalreTix.BusinessLogic.Services.Interfaces;
using CalreTix.Core.Services.Interfaces;
using CalreTix.Core.ViewModels.Base;

namespace CalreTix.Core.ViewModels.Holidays;

public partial class HolidaysViewModel : BaseViewModel
{
    private readonly IPayslipService _payslipService;
    private readonly IAppRatingService _appRatingService;
    private readonly IColors _colors;

    [ObservableProperty]
    private string _remainingVacationDaysCount;

    [ObservableProperty]
    private string _remainingVacationHoursCount;

    [ObservableProperty]
    private DateTime _remainingLeavesDate;

    [ObservableProperty]
    private bool _isHolidayDetailsAvailable;
    public HolidaysViewModel(IColors colors, IServiceProvider serviceProvider, IPayslipService payslipService, IAppRatingService appRatingService) : base(colors, serviceProvider)
    {
        _colors = colors;
        _payslipService = payslipService;
        _appRatingService = appRatingService;
        Header = LocalizationService.GetLocalizedString("Holidays");
        ModuleName = "Holidays";
    }
    public string ErrorHeader => LocalizationService.GetLocalizedString("NoHolidaysHeader");
    public string ErrorDescription => LocalizationService.GetLocalizedString("NoHolidaysDescription");

    public override async Task Initialize()
    {
        await base.Initialize();
        IsBusy = true;
        try
        {
            Analytics.LogAnalytics("holidays_info_view");
            HolidayModel retrieveHolidayDetails = await _payslipService.GetHolidaysAsync();
            if (retrieveHolidayDetails != null)
            {
                IsHolidayDetailsAvailable = true;
                RemainingVacationDaysCount = retrieveHolidayDetails.VacationDays;
                RemainingVacationHoursCount = retrieveHolidayDetails.VacationHours;
                // The TryParse result is discarded: when Month does not parse, remainingLeavesDate
                // holds default(DateTime), which is DateTime.MinValue, and that value is what gets
                // shown.
                _ = DateTime.TryParse(retrieveHolidayDetails.Month, out DateTime remainingLeavesDate);
                RemainingLeavesDate = remainingLeavesDate;
                // The rating prompt is only considered when holiday details arrived, and it is
                // passed the current user's type from the profile service.
                await _appRatingService.ShowAppRating(AppConfigModel, "HolidayTabViewed", UserProfileService.UserProfile.UserType);
            }
            else
            {
                IsHolidayDetailsAvailable = false;
            }
        }
        catch (Exception exception)
        {
            // A 404 from the HTTP layer is treated as having no holiday data and shows the error
            // texts instead of an alert; every other failure alerts, and both cases are logged.
            if (exception is CustomHttpRequestException httpException && httpException.HttpCode == HttpStatusCode.NotFound)
            {
                IsHolidayDetailsAvailable = false;
            }
            else
            {
                await ShowAlert(
                    LocalizationService.GetLocalizedString("AlertError"),
                    LocalizationService.GetLocalizedString("AlertErrorDescription"),
                    exception);
            }
            Logger.LogException(exception);
        }
        IsBusy = false;
    }
    
}
