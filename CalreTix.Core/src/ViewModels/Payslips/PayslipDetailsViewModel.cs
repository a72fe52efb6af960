/*
 * Shows one payslip's amounts in four expandable sections (incoming, withheld, totals, bases) and
 * lets the user download the payslip. Navigation passes a PayslipItemBindableModel to Prepare,
 * which stores it and sets the header. Initialize then fetches the details by that payslip's id
 * and rebuilds all four lists, so Prepare has to run before Initialize or DownloadCommand. Section
 * commands flip one expanded flag each, while the item commands collapse any other open row in the
 * same list before toggling the tapped one. Failures go to HandleTokenRequiredException first,
 * then to an alert or the error view.
 */
using System.Collections.ObjectModel;
using CalreTix.BusinessLogic.Exceptions;
using CalreTix.BusinessLogic.Services.Interfaces;
using CalreTix.Core.Models.Bindable;
using CalreTix.Core.Services.Interfaces;
using CalreTix.Core.ViewModels.Base;

namespace CalreTix.Core.ViewModels.Payslips;

public class PayslipDetailsViewModel : BaseViewModel<PayslipItemBindableModel>
{
    private readonly IPayslipService _payslipService;
    private readonly IEssentialsService _essentialsService;
    private readonly IFileService _fileService;
    private readonly IColors _colors;

    /// <summary>
    /// Set only by Prepare; Initialize and DownloadCommand both read the payslip id from it, and
    /// DownloadCommand also reads the date.
    /// </summary>
    private PayslipItemBindableModel _payslipItem;
    private bool _isIncomingExpanded;
    private bool _isWithheldExpanded;
    private bool _isTotalsExpanded;
    private Command<PayslipAmountDetailsItemBindableModel> _toggleIncomingItemDescriptionCommand;
    private Command<PayslipAmountDetailsItemBindableModel> _toggleWithHeldItemDescriptionCommand;
    private Command<PayslipAmountDetailsItemBindableModel> _toggleTotalItemDescriptionCommand;
    private Command<PayslipAmountDetailsItemBindableModel> _toggleBasesItemDescriptionCommand;
    private Command _downloadCommand;
    
    /// <summary>
    /// Each list starts empty so the view has a collection to bind before Initialize runs;
    /// Initialize later swaps in whole new collections through the setters, which raises the
    /// change.
    /// </summary>
    private ObservableCollection<PayslipAmountDetailsItemBindableModel> _incomingList = new ();
    private ObservableCollection<PayslipAmountDetailsItemBindableModel> _withheldList = new ();
    private ObservableCollection<PayslipAmountDetailsItemBindableModel> _totalList = new ();
    private ObservableCollection<PayslipAmountDetailsItemBindableModel> _basesList = new ();

    /// <summary>
    /// Starts true; only its setter changes it.
    /// </summary>
    private bool _isDownloadVisible = true;

    public PayslipDetailsViewModel(IColors colors, IPayslipService payslipService, 
        IEssentialsService essentialsService, IFileService fileService,
        IServiceProvider serviceProvider) : base(colors, serviceProvider)
    {
        _colors = colors;
        _payslipService = payslipService;
        _essentialsService = essentialsService;
        _fileService = fileService;
        
        // Empty until Prepare replaces it with the payslip date.
        Header = string.Empty;
    }

    public ObservableCollection<PayslipAmountDetailsItemBindableModel> IncomingList {
        get => _incomingList;
        set => SetProperty(ref _incomingList, value);
    }

    public ObservableCollection<PayslipAmountDetailsItemBindableModel> WithheldList {
        get => _withheldList;
        set => SetProperty(ref _withheldList, value);
    }

    public ObservableCollection<PayslipAmountDetailsItemBindableModel> TotalList {
        get => _totalList;
        set => SetProperty(ref _totalList, value);
    }

    public ObservableCollection<PayslipAmountDetailsItemBindableModel> BasesList {
        get => _basesList;
        set => SetProperty(ref _basesList, value);
    }

    public bool IsIncomingExpanded {
        get => _isIncomingExpanded;
        set => SetProperty(ref _isIncomingExpanded, value);
    }
    /// <summary>
    /// Builds a new Command on every read; the lambda reads the current flag each time, so the
    /// command itself holds no state.
    /// </summary>
    public Command ToggleIncoming => new Command(() => { IsIncomingExpanded = !IsIncomingExpanded; });

    public bool IsWithheldExpanded {
        get => _isWithheldExpanded;
        set => SetProperty(ref _isWithheldExpanded, value);
    }
    public Command ToggleWithheld => new Command(() => { IsWithheldExpanded = !IsWithheldExpanded; });
    
    public bool IsTotalsExpanded {
        get => _isTotalsExpanded;
        set => SetProperty(ref _isTotalsExpanded, value);
    }
    
    public bool IsDownloadVisible {
        get => _isDownloadVisible;
        set => SetProperty(ref _isDownloadVisible, value);
    }
    
    public Command ToggleTotals => new Command(() => { IsTotalsExpanded = !IsTotalsExpanded; });
    
    /// <summary>
    /// Finds the first row other than the tapped one that is open, closes it, then flips the tapped
    /// row. Example: A open, tap B gives A closed and B open; tap B again finds no other open row
    /// and closes B. Only the first other open row is closed.
    /// </summary>
    private void ExpandCollapseView(ObservableCollection<PayslipAmountDetailsItemBindableModel> itemList, PayslipAmountDetailsItemBindableModel payslipDetailItem)
    {
        var expandedItem = itemList
            .Where(x => x.IsExpanded && x != payslipDetailItem)
            .FirstOrDefault();

        if (expandedItem != null)
        {
            expandedItem.IsExpanded = false;
        }

        payslipDetailItem.IsExpanded = !payslipDetailItem.IsExpanded;
    }

    /// <summary>
    /// Cached with ??= so each read returns the same instance; the tapped row arrives as the
    /// command parameter.
    /// </summary>
    public Command<PayslipAmountDetailsItemBindableModel> ToggleIncomingItemDescriptionCommand =>
        _toggleIncomingItemDescriptionCommand ??= new Command<PayslipAmountDetailsItemBindableModel>(payslipDetails =>
        {
            ExpandCollapseView(IncomingList, payslipDetails);
        });

    public Command<PayslipAmountDetailsItemBindableModel> ToggleWithHeldItemDescriptionCommand =>
        _toggleWithHeldItemDescriptionCommand ??= new Command<PayslipAmountDetailsItemBindableModel>(payslipDetails =>
        {
            ExpandCollapseView(WithheldList, payslipDetails);
        });
    
    public Command<PayslipAmountDetailsItemBindableModel> ToggleTotalItemDescriptionCommand =>
        _toggleTotalItemDescriptionCommand ??= new Command<PayslipAmountDetailsItemBindableModel>(payslipDetails =>
        {
            ExpandCollapseView(TotalList, payslipDetails);
        });
    
    public Command<PayslipAmountDetailsItemBindableModel> ToggleBasesItemDescriptionCommand =>
        _toggleBasesItemDescriptionCommand ??= new Command<PayslipAmountDetailsItemBindableModel>(payslipDetails =>
        {
            ExpandCollapseView(BasesList, payslipDetails);
        });

    /// <summary>
    /// IsBusy covers the whole download, and the finally block clears it on every exit, including
    /// the early returns.
    /// </summary>
    public Command DownloadCommand => _downloadCommand ??= new Command(async () =>
    {
        IsBusy = true;
        try
        {
            Analytics.LogAnalytics("payslips_download");
            // The id and the date both come from the item stored by Prepare.
            await _payslipService.DownloadPayslipAsync(_payslipItem.PayslipItem.PayslipId, _payslipItem.PayslipDate);
            IsBusy = false;
        }
        catch (CustomHttpRequestException httpException)
        {
            // Returning here skips the generic alert when token handling dealt with the error;
            // finally still clears IsBusy.
            if (await HandleTokenRequiredException(httpException))
            {
                return;
            }
            await ShowAlert(LocalizationService.GetLocalizedString("AlertError"), LocalizationService.GetLocalizedString("AlertErrorDescription"));
        }
        catch (Exception e)
        {
            if (await HandleTokenRequiredException(e))
            {
                return;
            }
        }
        finally
        {
            IsBusy = false;
        }
    });
  

    #region overrides
    
    public override void Prepare(PayslipItemBindableModel parameter)
    {
        _payslipItem = parameter;
        Header = _payslipItem.PayslipDate;
    }

    /// <summary>
    /// Reloading reruns the full Initialize, so all four lists are fetched again and replaced.
    /// </summary>
    protected override async Task ReloadAsync()
    {
        await Initialize();
    }

    public override async Task Initialize()
    {
        await base.Initialize();
        
        IsBusy = true;
        try
        {
            // The result may be null. Through ?. each list then gets null, which
            // PrepareDetailsDataSource turns into an empty list.
            var payslipDetails = await _payslipService.GetPayslipsDetailsAsync(_payslipItem.PayslipItem.PayslipId);
            
            IncomingList = new ObservableCollection<PayslipAmountDetailsItemBindableModel>(PrepareDetailsDataSource(payslipDetails?.Incoming));
            // Runs after the collection is built so the last row has no bottom separator.
            RemoveLastBorder(IncomingList);
            
            WithheldList = new ObservableCollection<PayslipAmountDetailsItemBindableModel>(PrepareDetailsDataSource(payslipDetails?.Withheld));
            RemoveLastBorder(WithheldList);
            
            TotalList = new ObservableCollection<PayslipAmountDetailsItemBindableModel>(PrepareDetailsDataSource(payslipDetails?.Total));
            RemoveLastBorder(TotalList);
            
            BasesList = new ObservableCollection<PayslipAmountDetailsItemBindableModel>(PrepareDetailsDataSource(payslipDetails?.Bases));
            RemoveLastBorder(BasesList);
            IsBusy = false;
        }
        catch(CustomHttpRequestException e)
        {
            // Only NotFound shows the server message. Other HTTP codes go through token handling and
            // then the error view.
            if (e is { HttpCode: System.Net.HttpStatusCode.NotFound })
            {
                // Shows the server's message and stops; token handling and the error view are
                // skipped, and finally clears IsBusy.
                await ShowAlert(LocalizationService.GetLocalizedString("AlertError"), e.Message, null);
                return;
            }
            if (await HandleTokenRequiredException(e))
            {
                return;
            }
            ShowErrorView(e);
        }
        catch (Exception ex)
        {
            if(await HandleTokenRequiredException(ex))
            {
                return;
            }
            ShowErrorView(ex);
        }
        finally
        {
            IsBusy = false;
        }
    }

    public override void ViewAppearing()
    {
        base.ViewAppearing();
        // Raises LoadingMessage again so the view picks up its current value each time the page
        // appears.
        RaisePropertyChanged(nameof(LoadingMessage));
    }

    #endregion
    
    /// <summary>
    /// A null or empty list is left alone. Otherwise only the last row loses its border: with three
    /// rows, index 2.
    /// </summary>
    private void RemoveLastBorder(ObservableCollection<PayslipAmountDetailsItemBindableModel> list)
    {
        if (list != null && list.Count > 0)
        {
            list[list.Count - 1].IsBorderVisible = false;
        }
    }

    /// <summary>
    /// Wraps each model in a bindable item built with the shared colors and keeps the input order.
    /// A null input gives an empty list, so callers never receive null.
    /// </summary>
    private IEnumerable<PayslipAmountDetailsItemBindableModel> PrepareDetailsDataSource(IEnumerable<BusinessLogic.Models.Payslips.PayslipDetails.PayslipAmountDetailsModel> itemList)
    {
        List<PayslipAmountDetailsItemBindableModel> payslipDetailsList = new();

        foreach (var payslipItem in itemList ?? Enumerable.Empty<BusinessLogic.Models.Payslips.PayslipDetails.PayslipAmountDetailsModel>())
        {
            var bindableItem = new PayslipAmountDetailsItemBindableModel(_colors)
            {
                DetailsItem = payslipItem
            };
            
            payslipDetailsList.Add(bindableItem);
        }

        return payslipDetailsList;
    }
}
