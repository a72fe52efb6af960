/*
 * Backs the advance-payments page. It loads the form's step definitions from the onboarding
 * service and the request history from the payslip service, groups the history into year and month
 * rows for display, and lets the user submit a new request or delete one. Prepare must run first,
 * because the add command reads Steps[0] and relies on the limit and pending state that the two
 * loads fill in. After a successful submit or delete, the list is loaded again; that refreshes
 * both values and releases the two flags that block repeated delete taps.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using CalreTix.Core.BlockModels;
using CalreTix.Core.ViewModels.Base;
using CalreTix.BusinessLogic.Services.Interfaces;
using CalreTix.Core.Services.Interfaces;
using System.Windows.Input;
using CalreTix.Core.Models.Parameters;
using static CalreTix.BusinessLogic.Constants;
using CalreTix.Core.Models.Bindable;
using System.Linq;
using System.Collections.ObjectModel;
using CalreTix.BusinessLogic.Models.Payslips.AdvancePayments;
using CalreTix.Core.Helpers;
using CommunityToolkit.Mvvm.ComponentModel;
using System.Globalization;
using CalreTix.BusinessLogic.Exceptions;

namespace CalreTix.Core.ViewModels.Payslips;

public partial class AdvancePaymentsViewModel : BaseViewModel
{
    /// <summary>
    /// Supplies the status colors used for approved, pending and rejected request rows.
    /// </summary>
    private readonly IColors _colors;
    private readonly IPayslipService _payslipService;
    private readonly IOnboardingService _onboardingService;

    /// <summary>
    /// The toolkit generates the IsRespondDeleteClicked property from this field. Once the user has
    /// confirmed a delete it blocks a second delete call, and it is released when the list reloads
    /// or the delete fails.
    /// </summary>
    [ObservableProperty]
    private bool isRespondDeleteClicked;

    /// <summary>
    /// Generated as IsDeleteButtonClicked. It stops a second confirmation dialog from opening while
    /// a delete is already in progress.
    /// </summary>
    [ObservableProperty]
    private bool isDeleteButtonClicked;

    private double _maximumAdvanceRequestAmount;
    private bool _isAnyPending;    
    private bool _isDownloadVisible;

    private Command? _navigateToAddRequestCommand;
    private Command<AdvancePaymentRequestItemBindableModel>? _deleteRequestCommand;

    private ObservableCollection<YearlWiseRequestsBindableModel> _yearWiseAdvancePaymentList = new();

    public AdvancePaymentsViewModel(IColors colors, IPayslipService payslipService, IOnboardingService onboardingService, IServiceProvider serviceProvider) : base(colors, serviceProvider)
    {
        _colors = colors;
        _payslipService = payslipService;
        _onboardingService = onboardingService;
        // The header is set once from the localized resource. ShowRequestButton starts true, and
        // no other code in this class assigns it.
        Header = LocalizationService.GetLocalizedString(nameof(TextResources.LblAdvancePayments));
        ShowRequestButton = true;
    }

    /// <summary>
    /// A plain auto-property with no change notification, so GetAdvancePaymentList raises the event
    /// for it explicitly once it has been set.
    /// </summary>
    public bool HasRow { get; set; }

    public bool ShowRequestButton { get; set; }

    #region Public properties

    /// <summary>
    /// Filled from the service list. If it is zero or less, the add command refuses to open the
    /// form, and a typed amount above it is rejected.
    /// </summary>
    public double MaximumAdvanceRequestAmount
    {
        get => _maximumAdvanceRequestAmount;
        set
        {
            SetProperty(ref _maximumAdvanceRequestAmount, value);
        }
    }

    public ObservableCollection<YearlWiseRequestsBindableModel> YearWiseAdvancePaymentList
    {
        get => _yearWiseAdvancePaymentList;
        set => SetProperty(ref _yearWiseAdvancePaymentList, value);
    }

    /// <summary>
    /// True when any loaded request has status 2. GetAdvancePaymentList resets it before each
    /// fetch, and the add command refuses new requests while it is set.
    /// </summary>
    public bool IsAnyPending
    {
        get => _isAnyPending;
        set
        {
            SetProperty(ref _isAnyPending, value);
        }
    }

    public bool IsDownloadVisible
    {
        get => _isDownloadVisible;
        set
        {
            SetProperty(ref _isDownloadVisible, value);
        }
    }

    #endregion

    #region Overridden methods

    /// <summary>
    /// Loads the popup step definitions, then the request list. Both are awaited, so busy stays
    /// set until they end and a failure of either is caught by this try block.
    /// </summary>
    public override async void Prepare()
    {
        base.Prepare();
        try
        {
            IsBusy = true;
            ModuleName = nameof(TextResources.Payslips);
            await GetAdvancePaymentMetaData();
            await GetAdvancePaymentList();
            IsBusy = false;
        }
        catch (Exception ex)
        {
            // When the handler reports the exception handled, the method returns before the busy
            // reset and the alert.
            if (await HandleTokenRequiredException(ex)) return;
            IsBusy = false;
            await ShowAlert(LocalizationService.GetLocalizedString(nameof(TextResources.AlertError)), LocalizationService.GetLocalizedString(nameof(TextResources.AlertErrorDescription)));
        }
    }

    #endregion

    #region Private methods

    /// <summary>
    /// Rebuilds Steps from the advance-payment field definitions; each step becomes a bindable
    /// model with a localized header and its bindable fields.
    /// </summary>
    public async Task GetAdvancePaymentMetaData()
    {     
      // Requests the definitions for the current app version and the selected country code; the
      // code is null when no country is selected.
      var advancePaymentsData = await _onboardingService.GetAdditionalInfoFieldsData("advancepayment", AppVersion, SelectedAppCountryData?.CountryCode, "Retain");
      // Steps is cleared first so that a repeat call replaces the steps rather than appending
      // duplicates.
      Steps.Clear();

      // Each StepObjects value is a list of steps. They are flattened into Steps in the
      // dictionary's enumeration order, and the add command later uses only the first entry.
      foreach (var steps in advancePaymentsData?.StepObjects.Values.ToList())
      {
          foreach (var step in steps)
          {
              Steps.Add(new OnboardingStepBindableModel
              {
                  Item = step,
                  WindowType = step.WindowType,
                  Header = LocalizationService.GetLocalizedString(step.Header),
                  Fields = GetBindableFieldModels(step, null)
              });
          }
      }
      // The amount box starts empty, as after each close of the form, so that an amount never
      // typed gets the field's message.
      ClearRequestAmountTextField(Steps.FirstOrDefault()?.Fields, new KeyValuePair<string, string>());
    }

    /// <summary>
    /// Fetches the request history and rebuilds YearWiseAdvancePaymentList as years, then months,
    /// then request rows. It also updates the limit, the pending flag and HasRow, and releases both
    /// delete flags.
    /// </summary>
    public async Task GetAdvancePaymentList()
    {
        try
        {
            // Cleared up front so a reload after a submit or delete replaces the rows instead of
            // appending to them.
            YearWiseAdvancePaymentList.Clear();

            // Dispatch queues the assignment on the UI thread rather than running it inline.
            Application.Current.Dispatcher.Dispatch(() =>
            {
                IsBusy = true;
            });

            // Reset before the fetch so the flag reflects only the list about to be loaded.
            IsAnyPending = false;

            AdvancePaymentListModel? AdvancePaymentList = await _payslipService.GetAdvancePaymentRequestDataList();

            if (AdvancePaymentList is not null)
            {
                MaximumAdvanceRequestAmount = AdvancePaymentList.MaximumRequestAmount;

                // A null or empty Year list takes the else branch: HasRow becomes false and the
                // "not present" analytics event is logged.
                if (AdvancePaymentList.Year is not null && AdvancePaymentList.Year.Count > 0)
                {
                    HasRow = true;

                    foreach (var year in AdvancePaymentList.Year)
                    {
                        var yearWiseItem = new YearlWiseRequestsBindableModel()
                        {
                            YearItem = year,
                            Year = year.Year
                        };

                        yearWiseItem.Months = new List<MonthRequestsBindableModel>();

                        foreach (var month in year.Month)
                        {
                            var monthWiseItem = new MonthRequestsBindableModel()
                            {
                                MonthItem = month
                            };

                            var culture = CultureInfo.CurrentCulture;
                            // MonthNo is passed to the current culture's calendar; for example, 3
                            // gives "March" under en-US.
                            monthWiseItem.Month = culture.DateTimeFormat.GetMonthName(month.MonthNo);

                            // A month counts as multiple only with two or more requests; a single
                            // request leaves the flag false.
                            if (month.Requests.Count > 1)
                            {
                                monthWiseItem.IsMultipleRequestsInSingleMonth = true;
                            }
							else
							{
                                monthWiseItem.IsMultipleRequestsInSingleMonth = false;
                            }

                            foreach (var request in month.Requests)
                            {
                                // The month total accumulates as requests are read, and the total
                                // message is rebuilt after each one. With requests of 100 and
                                // 250.5, the final message shows 350.50 in the currency of the
                                // last request.
                                monthWiseItem.TotalAdvanceAmount += request.AdvancePaymentAmount;
                                // Formatted below with "n2": two decimals with the current
                                // culture's group separator, so 1234.5 shows as 1,234.50 under
                                // en-US.
                                decimal amount = Convert.ToDecimal(request.AdvancePaymentAmount);

                                var requestItem = new AdvancePaymentRequestItemBindableModel()
                                {
                                    PaymentRequestItem = request,
                                    PaymentRequestAmount = $"{LocalizationService.GetLocalizedString(nameof(TextResources.LblAmountRequested))} : {Currency.GetConvertedCurrency(request.Currency)} {amount.ToString("n2")} ",
                                };

                                // Status 1 is approved, 2 pending and 3 rejected. Any other value
                                // leaves the status text and color unset.
                                if (requestItem.PaymentRequestItem.RequestStatus == 1)
                                {
                                    requestItem.PaymentRequestStatus = LocalizationService.GetLocalizedString(nameof(TextResources.Approved));
                                    requestItem.PaymentRequestStatusColor = _colors.ApprovedCell;
                                }
                                else if (requestItem.PaymentRequestItem.RequestStatus == 2)
                                {
                                    requestItem.PaymentRequestStatus = LocalizationService.GetLocalizedString(nameof(TextResources.Pending));
                                    requestItem.PaymentRequestStatusColor = _colors.PrimaryOrange;
                                    // Any single pending request in any month blocks new requests
                                    // through NavigateToAddRequestCommand.
                                    IsAnyPending = true;
                                }
                                else if (requestItem.PaymentRequestItem.RequestStatus == 3)
                                {
                                    requestItem.PaymentRequestStatus = LocalizationService.GetLocalizedString(nameof(TextResources.Rejected));
                                    requestItem.PaymentRequestStatusColor = _colors.LightError;
                                }

                                // Every row gets a divider first; after the loop only the month's
                                // last row has it turned off, so dividers appear between rows
                                // only.
                                requestItem.IsBottomLineVisible = true;
                                monthWiseItem.Requests.Add(requestItem);

                                decimal amountConvert = Convert.ToDecimal(monthWiseItem.TotalAdvanceAmount);
                                monthWiseItem.TotalAmountMessage = $"{LocalizationService.GetLocalizedString(nameof(TextResources.LblTotalAmountRequested))} : {Currency.GetConvertedCurrency(request.Currency)} {amountConvert.ToString("n2")} ";
                            }

                            monthWiseItem.Requests.Last().IsBottomLineVisible = false;
                            yearWiseItem.Months.Add(monthWiseItem);
                        }

                        YearWiseAdvancePaymentList.Add(yearWiseItem);
                    }

                    // Both branches log the same event name and differ only in category; no event
                    // is logged when the service returns null.
                    var eventProperties = new Dictionary<string, object>()
                    {
                        { "category", "List Data Present" }
                    };

                    Analytics.LogAnalytics("payslips_advpayments_list_view", eventProperties);
                }
                else
                {
                    HasRow = false;

                    var events = new Dictionary<string, object>()
                    {
                        { "category", "List Data Not Present" }
                    };

                    Analytics.LogAnalytics("payslips_advpayments_list_view", events);
                }
            }
            else
            {
                HasRow = false;
                // When the service returns null, the collection itself is replaced with an empty
                // one.
                YearWiseAdvancePaymentList = new();
            }

            // HasRow raises no event of its own, so the view learns its new value only through
            // this call.
            await RaisePropertyChanged(nameof(HasRow));
            // Reaching the end of a reload releases both delete flags, including after a
            // successful delete, which relies on this reload to free them.
            IsRespondDeleteClicked = false;
            IsDeleteButtonClicked = false;

            Application.Current.Dispatcher.Dispatch(() =>
            {
                IsBusy = false;
            });
        }
        catch (Exception ex)
        {
            // The flags are released before the token check, so they are cleared even when that
            // handler takes over.
            HasRow = false;
            IsRespondDeleteClicked = false;
            IsDeleteButtonClicked = false;
            Logger.LogException(ex);
            if (await HandleTokenRequiredException(ex)) return;

            Application.Current.Dispatcher.Dispatch(() =>
            {
                IsBusy = false;
            });
            await ShowAlert(LocalizationService.GetLocalizedString(nameof(TextResources.AlertError)), LocalizationService.GetLocalizedString(nameof(TextResources.AlertErrorDescription)));
        }
    }

    /// <summary>
    /// Empties one field's text. A non-default pair clears the field whose MappingField matches the
    /// pair's key; the default pair clears the "AdvancePaymentAmount" field. A null or empty list
    /// does nothing.
    /// </summary>
    public void ClearRequestAmountTextField(List<BaseBlockModel> fieldBindableModelList,
                                            KeyValuePair<string, string> valuePair)
    {
        if (fieldBindableModelList is not null && fieldBindableModelList.Count > 0)
        {
            // The default pair has a null key and a null value, so only a pair built from real
            // data passes this test.
            if (!valuePair.Equals(new KeyValuePair<string, string>()))
            {
                fieldBindableModelList.Where(x => x.MappingField == valuePair.Key).FirstOrDefault().Text = string.Empty;
                return;
            }
        }

        if (fieldBindableModelList is not null && fieldBindableModelList.Count > 0)
        {
            fieldBindableModelList.Where(x => x.MappingField == "AdvancePaymentAmount").FirstOrDefault().Text = string.Empty;
        }
    }

    /// <summary>
    /// Under a Spanish UI language, every comma becomes a period, so "12,50" becomes "12.50". Other
    /// languages return the input unchanged.
    /// </summary>
    public string ConvertSpanishString(string input)
    {
        string result = input;

        if (CultureInfo.CurrentCulture.TwoLetterISOLanguageName.ToLower() == "es")
        {
            result = input.Replace(',', '.');
        }

        return result;
    }

	#region Private Methods

	/// <summary>
	/// Shows the denial dialog. The default return value is Close; only GoBack waits 750 ms and
	/// then closes this page.
	/// </summary>
	private async Task ShowError()
    {
        var dialogViewParameterModel = new DialogViewParameterModel(null,
                                                                    TypeButton.OkGoBack,
                                                                    LocalizationService.GetLocalizedString(nameof(TextResources.AdvancePaymentDenyMessageHeader)),
                                                                    LocalizationService.GetLocalizedString(nameof(TextResources.AdvancePaymentDenyMessageDescription)),
                                                                    "");

        var returnData = (ReturnButton)await NavigationService.ShowPopupAsync<DialogViewModel>(viewModel =>
        {
            viewModel.Prepare(dialogViewParameterModel);
        }, new PopupClear() { ReturnData = ReturnButton.Close });

        if (returnData == ReturnButton.GoBack)
        {
            await Task.Delay(750);
            await NavigationService.Close(this);
        }
    }

	#endregion

	#endregion

	#region Commands

	/// <summary>
	/// Created on first access and reused afterwards.
	/// </summary>
	public Command NavigateToAddRequestCommand => _navigateToAddRequestCommand ??= new(async () =>
    {
        try
        {
            // Blocks the form when the limit is zero or below, or when a request is still pending.
            if (MaximumAdvanceRequestAmount <= 0 || IsAnyPending)
            {
                await ShowError();
                return;
            }

            IsBusy = true;

            // Steps[0] is the first step loaded by GetAdvancePaymentMetaData, so this command
            // depends on Prepare having completed.
            var parameter = new DefaultPopupParameterModel(Steps[0],
                                                           null,
                                                           true,
                                                           true,
                                                           true,
                                                           LocalizationService.GetLocalizedString(nameof(TextResources.LblRequestAdvancePayment)),
                                                           false,
                                                           string.Empty,
                                                           0,
                                                           0,
                                                           0,
                                                           string.Empty,
                                                           false,
                                                           WindowInterfaceType.RequestAdvancePayment,
                                                           null,
                                                           true,
                                                           true);

            KeyboardService.HideKeyboard();
            IsBusy = false;

            // If the popup is cleared without a result, the preset return carries
            // ReturnButton.Close and takes the close path below.
            var returnData = (DialogReturnParameterModel)await NavigationService.ShowPopupAsync<DefaultPopupViewModel>(viewModel =>
            {
                viewModel.Prepare(parameter);
            }, new PopupClear() { ReturnData = new DialogReturnParameterModel(null, null, null, 0, 0, ReturnButton.Close) });

            if (returnData.ReturnButton == ReturnButton.Close)
            {
                // Empties the amount box so the next opening of the form starts blank.
                ClearRequestAmountTextField(Steps[0].Fields, new KeyValuePair<string, string>());
                return;
            }

            if (returnData.ReturnButton == ReturnButton.OK && returnData.DataReturn is not null && returnData.DataReturn.Count > 0)
            {
                var data = returnData.DataReturn.FirstOrDefault();

                // Only a first pair keyed "AdvancePaymentAmount" is acted on; any other OK result
                // falls through with no request sent.
                if (!data.Equals(new KeyValuePair<string, string>()) && data.Key == "AdvancePaymentAmount")
                {
                    IsBusy = true;

                    // Clearing happens before the limit check, so the box is empty on the next
                    // opening whether the amount is accepted or rejected.
                    ClearRequestAmountTextField(Steps[0].Fields, data);

                    if (Convert.ToDouble(data.Value) > MaximumAdvanceRequestAmount)
                    {
                        IsBusy = false;
                        await ShowError();
                        return;
                    }

                    // The amount is sent as text, with commas already turned into periods under a
                    // Spanish UI language.
                    var requestData = new AdvancePaymentRequestModel()
                    {
                        AdvancePaymentAmount = ConvertSpanishString(data.Value),
                    };

                    var responseData = await _payslipService.SubmitAdvancePaymentRequest(requestData);
                    IsBusy = false;

                    // A positive RequestId counts as success; a null response or a non-positive id
                    // shows the error view after the delay.
                    if (responseData is not null && responseData.RequestId > 0)
                    {
                        var dialogViewSuccessParameterModel = new DialogViewParameterModel(null,
                                                                                           TypeButton.Ok,
                                                                                           LocalizationService.GetLocalizedString(nameof(TextResources.Success)),
                                                                                           LocalizationService.GetLocalizedString(nameof(TextResources.AdvancePaymentRequestSuccessMessage)),
                                                                                           "");

                        Analytics.LogAnalytics("payslips_advpayments_request_add", null);
                        await Task.Delay(750);

                        await NavigationService.ShowPopupAsync<ToastPopupViewModel>(viewModel =>
                        {
                            viewModel.Prepare(dialogViewSuccessParameterModel);
                        }, new PopupClear() { ReturnData = ReturnButton.Close });

                        // Reloading refreshes IsAnyPending, so the new pending request blocks a
                        // further one until it changes status.
                        await GetAdvancePaymentList();
                        return;
                    }

                    await Task.Delay(750);
                    ShowErrorView(null);
                }
            }
        }
        catch (Exception ex)
        {
            if (await HandleTokenRequiredException(ex)) return;
            IsBusy = false;
            Logger.LogException(ex);
            await ShowAlert(LocalizationService.GetLocalizedString(nameof(TextResources.AlertError)), LocalizationService.GetLocalizedString(nameof(TextResources.AlertErrorDescription)));
        }
    });

    /// <summary>
    /// Created on first access; each tap forwards the tapped row to DeleteRequestDetails.
    /// </summary>
    public Command<AdvancePaymentRequestItemBindableModel> DeleteRequestCommand => _deleteRequestCommand ??= new(async (selectedItem) =>
    {
        await DeleteRequestDetails(selectedItem);
    });

    /// <summary>
    /// Confirms with the user and then deletes the pending request. On a 200 status it shows a
    /// toast and reloads the list. A null row does nothing beyond the log calls.
    /// </summary>
    public async Task DeleteRequestDetails(AdvancePaymentRequestItemBindableModel requestData)
    {
        Logger.Log("Enter", "DeleteRequestDetails");

        if (requestData is not null)
        {
            try
            {
                // A second tap while a delete is underway returns here without opening another
                // dialog.
                if (IsDeleteButtonClicked)
                    return;

                IsDeleteButtonClicked = true;

                var dialogViewParameterModel = new DialogViewParameterModel(null,
                                                                            TypeButton.DeleteCancel,
                                                                            LocalizationService.GetLocalizedString(nameof(TextResources.DeleteAdvancePaymentHeadLine)),
                                                                            string.Format(LocalizationService.GetLocalizedString(nameof(TextResources.DeleteAdvancePaymentDescription)), requestData.PaymentRequestItem.AdvancePaymentAmount, requestData.RequestDate),
                                                                            "");

				var returnData = (ReturnButton)await NavigationService.ShowPopupAsync<DialogViewModel>(viewModel =>
                {
                    viewModel.Prepare(dialogViewParameterModel);
                }, new PopupClear() { ReturnData = ReturnButton.Close });

				// Only the Delete button proceeds; Close, including the preset value when the
				// popup is cleared, goes to the else branch.
				if (returnData == ReturnButton.Delete)
                {
                    IsBusy = true;

                    // Guards the server call once a delete has been confirmed.
                    if (IsRespondDeleteClicked)
                        return;

                    IsRespondDeleteClicked = true;

                    var deleteModel = new DeleteAdvancePaymentRequestModel() { RequestId = requestData.PaymentRequestItem.RequestId };
                    var deleteResponse = await _payslipService.DeletePendingPaymentRequest(deleteModel);
                    IsBusy = false;

                    // On success the flags stay set until GetAdvancePaymentList resets them at the
                    // end of the reload.
                    if (deleteResponse.StatusCode == 200)
                    {
                        var dialogViewSuccessParameterModel = new DialogViewParameterModel(null,
                                                                                           TypeButton.Ok,
                                                                                           LocalizationService.GetLocalizedString(nameof(TextResources.Success)),
                                                                                           string.Format(LocalizationService.GetLocalizedString(nameof(TextResources.AdvancePaymentRequestDeleteSuccessMessage)), requestData.RequestDate),
                                                                                           "");

                        Analytics.LogAnalytics("payslips_advpayments_request_delete", null);
                        await Task.Delay(750);

                        await NavigationService.ShowPopupAsync<ToastPopupViewModel>(viewModel =>
                        {
                            viewModel.Prepare(dialogViewSuccessParameterModel);
                        }, new PopupClear() { ReturnData = ReturnButton.Close });

                        await GetAdvancePaymentList();
                    }
                    else
                    {
                        // When the status is not 200, both guards are released so the delete
                        // can be tried again.
                        IsRespondDeleteClicked = false;
                        IsDeleteButtonClicked = false;
                    }
                }
                else
                {
                    // Cancelling releases only the dialog flag; the delete-call flag was never set
                    // on this path.
                    IsDeleteButtonClicked = false;
                }
            }
            catch (CustomHttpRequestException ex)
            {
                // For this exception type the token check is skipped and the generic alert is
                // shown directly after both flags are released.
                IsBusy = false;
                IsRespondDeleteClicked = false;
                IsDeleteButtonClicked = false;
                Logger.LogException(ex);
                await ShowAlert(LocalizationService.GetLocalizedString(nameof(TextResources.AlertError)), LocalizationService.GetLocalizedString(nameof(TextResources.AlertErrorDescription)));
                return;
            }
            catch (Exception ex)
            {
                IsBusy = false;
                IsRespondDeleteClicked = false;
                IsDeleteButtonClicked = false;
                Logger.LogException(ex);
                // Flags and busy are released before the token check, so they are cleared even
                // when the handler takes over.
                if (await HandleTokenRequiredException(ex)) return;
                await ShowAlert(LocalizationService.GetLocalizedString(nameof(TextResources.AlertError)), LocalizationService.GetLocalizedString(nameof(TextResources.AlertErrorDescription)));
            }
            finally
            {
                Logger.Log("Enter", "DeleteRequestDetails");
            }
        }
    }

    #endregion
}
