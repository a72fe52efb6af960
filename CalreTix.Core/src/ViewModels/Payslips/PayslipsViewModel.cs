/*
 * Loads the user's payslip overview into month groups for binding, turns on at most one of two
 * advance-related buttons based on the overview's payslip type, and sends taps on a payslip either
 * to a direct download or to a details page, depending on app-config feature blocks. Initialize
 * clears and refills PayslipsList, formats each payslip's amount and name text, logs whether any
 * data came back, and then raises HasPayslips. ReloadAsync simply runs Initialize again. Both
 * commands are created on first access and reused after that.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.Maui.Controls;
using CalreTix.BusinessLogic.Services.Interfaces;
using CalreTix.Core.Models.Bindable;
using CalreTix.Core.Services.Interfaces;
using CalreTix.Core.ViewModels.Base;
using CalreTix.BusinessLogic.Exceptions;
using CalreTix.Core.Helpers;

namespace CalreTix.Core.ViewModels.Payslips
{
	public class PayslipsViewModel : BaseViewModel
	{
		//1: Advance Payment Request, 2: Accrued Reservation
		private readonly IPayslipService _payslipService;
		private readonly IAppRatingService _appRatingService;
		private readonly IEssentialsService _essentialsService;
		private readonly IFileService _fileService;
		private readonly IColors _colors;

		/// <summary>
		/// The same collection instance is cleared and refilled on each load rather than replaced,
		/// so views bound to it keep tracking one object.
		/// </summary>
		private ObservableCollection<PayslipMonthBindableModel> _payslipsList = new ObservableCollection<PayslipMonthBindableModel>(); 
		private bool _hasPayslips = true;
		private bool _isDownloadVisible;
		private bool _isAdvancePaymentRequestEnabled;
		private bool _isAccruedReservationEnabled;

		private Command _advancePaymentsCommand;
		private Command<PayslipItemBindableModel> _selectedPayslipCommand;

		public PayslipsViewModel(
			IColors colors,
			IPayslipService payslipService,
			IEssentialsService essentialsService,
			IFileService fileService,
			IServiceProvider serviceProvider, 
			IAppRatingService appRatingService
		) : base(colors, serviceProvider)
		{
			_colors = colors;
			_payslipService = payslipService;
			_essentialsService = essentialsService;
			_fileService = fileService;
			ModuleName = "Payslips";
			Header = LocalizationService.GetLocalizedString("Payslips");
			_appRatingService = appRatingService;
		}

		public ObservableCollection<PayslipMonthBindableModel> PayslipsList
		{
			get => _payslipsList;
			set => SetProperty(ref _payslipsList, value);
		}

		/// <summary>
		/// Both feature checks are read again from AppConfigModel on every access.
		/// </summary>
		private bool PayslipDetailIsBlocked =>
		 AppConfigService.IsFeatureBlocked(AppConfigModel, "payslips", "payslipsDetails");

		private bool PayslipDownloadIsBlocked =>
			AppConfigService.IsFeatureBlocked(AppConfigModel, "payslips", "payslipsDownload");

		public bool HasPayslips
		{
			// The getter ignores the backing field and is derived from the list count, so the
			// setter only serves to raise change notification.
			get => PayslipsList.Count > 0;
			set => SetProperty(ref _hasPayslips, value);
		}

		public bool IsDownloadVisible
		{
			get => _isDownloadVisible;
			set => SetProperty(ref _isDownloadVisible, value);
		}

		public bool IsAdvancePaymentRequestEnabled
		{
			get => _isAdvancePaymentRequestEnabled;
			set => SetProperty(ref _isAdvancePaymentRequestEnabled, value);
		}

		public bool IsAccruedReservationEnabled
		{
			get => _isAccruedReservationEnabled;
			set => SetProperty(ref _isAccruedReservationEnabled, value);
		}

		/// <summary>
		/// Accrued reservation is checked first. Initialize never enables both flags, and when
		/// neither flag is set the command does nothing.
		/// </summary>
		public Command AdvancePaymentsCommand => _advancePaymentsCommand ??= new Command(async () =>
		{
			if (IsAccruedReservationEnabled)
			{
				Analytics.LogAnalytics("view_reservation_button_click", null);
				await NavigationService.Navigate<PayslipReservationViewModel>();

			}
			else if (IsAdvancePaymentRequestEnabled)
			{
				Analytics.LogAnalytics("advance_payments_click", null);
				await NavigationService.Navigate<AdvancePaymentsViewModel>();

			}
		});

		public string ErrorHeader => LocalizationService.GetLocalizedString("NoPayslipsHeader");

		public string ErrorDescription => LocalizationService.GetLocalizedString("NoPayslipsDescription");


		public Command<PayslipItemBindableModel> SelectedPayslipCommand => _selectedPayslipCommand ??=
			 new Command<PayslipItemBindableModel>(async payslip =>
			 {
				 try
				 {
					 // A direct download happens only when details are blocked and downloads are
					 // allowed. Every other combination, including both being blocked, opens the
					 // details page.
					 if (PayslipDetailIsBlocked && !PayslipDownloadIsBlocked)
					 {
						 IsBusy = true;
						 bool hasError = false;

						 // Only CustomHttpRequestException is caught here and shown as a generic
						 // error. Any other exception reaches the outer catch, which first offers
						 // it to token handling.
						 try
						 {
							 Analytics.LogAnalytics("payslips_download", null);
							 await _payslipService.DownloadPayslipAsync(payslip.PayslipItem.PayslipId, payslip.PayslipDate);
							 IsBusy = false;
							 // The rating prompt runs only after a download completes without an
							 // exception.
							 await _appRatingService.ShowAppRating(AppConfigModel,"PaySlipViewed", UserProfileService.UserProfile.UserType);
						 }
						 catch (CustomHttpRequestException)
						 {
							 hasError = true;
						 }

						 if (hasError)
						 {
							 IsBusy = false;
							 await ShowAlert(LocalizationService.GetLocalizedString("AlertError"),
								 LocalizationService.GetLocalizedString("AlertErrorDescription"));
						 }
					 }
					 else
					 {
						 Analytics.LogAnalytics("payslips_details_view", null);
						 // The tapped item is looked up by PayslipId across all months, and the
						 // last match wins. If nothing matches, a new empty model is what gets
						 // passed to the details page.
						 var selectedItem = new PayslipItemBindableModel();

						 foreach (var monthItem in PayslipsList)
						 {
							 if (monthItem.Payslips != null && monthItem.Payslips.Count > 0)
							 {
								foreach (var item in monthItem.Payslips)
								 {

									 if (item.PayslipItem.PayslipId == payslip.PayslipItem.PayslipId)
									 {
										 selectedItem = item;
									 }
								 }
							 }
						 }
						 await NavigationService.Navigate<PayslipDetailsViewModel, PayslipItemBindableModel>(selectedItem);
						 await _appRatingService.ShowAppRating(AppConfigModel,"PaySlipViewed", UserProfileService.UserProfile.UserType);
					 }
				 }
				 catch (System.Exception ex)
				 {
					 // When token handling takes the exception, the method returns without
					 // clearing IsBusy or showing an alert.
					 if (await HandleTokenRequiredException(ex)) return;

					 IsBusy = false;
					 await ShowAlert(LocalizationService.GetLocalizedString("AlertError"),
						 LocalizationService.GetLocalizedString("AlertErrorDescription"));

				 }

			 });


		public override async Task Initialize()
		{
			await base.Initialize();
			IsBusy = true;
			try
			{
				// Clearing first makes a reload replace the list instead of appending to it.
				PayslipsList.Clear();

				var payslips = await _payslipService.GetPayslipsOverviewAsync();

				// If the overview is null, both flags keep whatever values they held from an
				// earlier load.
				if (payslips != null)
				{
					// Type 1 enables advance payment requests, type 2 enables accrued reservation,
					// and any other value disables both.
					if (payslips.PayslipType.Value == 1)
					{
						IsAdvancePaymentRequestEnabled = true;
						IsAccruedReservationEnabled = false;
					}
					else if (payslips.PayslipType.Value == 2)
					{
						IsAdvancePaymentRequestEnabled = false;
						IsAccruedReservationEnabled = true;
					}
					else
					{
						IsAdvancePaymentRequestEnabled = false;
						IsAccruedReservationEnabled = false;
					}
				}

				// Sorting descending on a bool puts annual statements first. OrderByDescending is
				// stable, so months otherwise stay in service order. A null overview yields no
				// months.
				foreach (var monthItem in payslips?.TimePeriod.OrderByDescending(a => a.IsAnnualStatement) ?? Enumerable.Empty<CalreTix.BusinessLogic.Models.Payslips.PayslipsOverview.PayslipMonthModel>())
				{
					var bindableMonth = new PayslipMonthBindableModel
					{
						MonthItem = monthItem
					};
					for (int i = 0; i < bindableMonth.MonthItem.Payslips.ToList().Count(); i++)
					{
						if (bindableMonth.Payslips != null && bindableMonth.Payslips.Count() > 0)
						{
							foreach (var payslip in bindableMonth.MonthItem.Payslips)
							{
								// The localized "AmountPaid" text, converted currency and value
								// are joined with spaces and end in a space. For example, a
								// currency that converts to "€" with value 1500 gives "<AmountPaid
								// text> € 1500 ".
								payslip.AmountWithCurrency = $"{LocalizationService.GetLocalizedString("AmountPaid")} {Currency.GetConvertedCurrency(payslip.NetAmount.Currency)} {payslip.NetAmount.Value} ";
							}

							foreach (var payslip in bindableMonth.Payslips)
							{
								payslip.PayslipAmount = payslip.IsDisplayAmount ? $"{LocalizationService.GetLocalizedString("AmountPaid")} {Currency.GetConvertedCurrency(payslip.PayslipItem.NetAmount.Currency)} {payslip.PayslipItem.NetAmount.Value} " : "";
								// Amount items get their DisplayName, or their date as
								// day-month-year when the name is empty. Non-amount items get the
								// localized annual label, or an empty string if the lookup returns
								// null.
								payslip.PayslipDisplayName = payslip.IsDisplayAmount ? (!string.IsNullOrEmpty(payslip.PayslipItem.DisplayName)  ? payslip.PayslipItem.DisplayName : payslip.PayslipItem.Date.ToString("dd-MM-yyyy") ) : (LocalizationService.GetLocalizedString("AnnualPayspill") ?? "");
							}
						}
					}

					PayslipsList.Add(bindableMonth);
				}

				var noListParam = new Dictionary<string, object>();

				if (PayslipsList.Count > 0)
				{
					// Assigning true only raises notification, because the getter still reads the
					// count.
					HasPayslips = true;
					noListParam.Add("category", "List Data Present");
					Analytics.LogAnalytics("payslips_list_view", noListParam);
				}
				else
				{
					noListParam.Add("category", "List Data Not Present");
					Analytics.LogAnalytics("payslips_list_view", noListParam);
				}
			}
			catch (Exception e)
			{
				// After the error view is shown, execution continues past the catch, so
				// HasPayslips is still raised and IsBusy is cleared.
				IsBusy = false;
				ShowErrorView(e);
			}
			// This is raised unconditionally because the list can become empty through Clear
			// without the setter ever running.
			await RaisePropertyChanged(nameof(HasPayslips));
			IsBusy = false;

		}

		protected override async Task ReloadAsync()
		{
			await Initialize();
		}

		public override void ViewAppearing()
		{
			base.ViewAppearing();
			// The LoadingMessage binding is refreshed each time the view appears. The call is not
			// awaited.
			RaisePropertyChanged(nameof(LoadingMessage));
		}
	}
}
