/*
 * Drives the expenses list screen. It fetches declarations for a date range from the expenses
 * service, narrows them by approval status and then by search text, and exposes the result and the
 * empty-state texts for binding. Data passes through three collections in order:
 * _dateRangeDeclarations holds everything fetched, _statusDeclarations holds the status-filtered
 * subset, and Declarations holds what the view shows after search; two of them can point at the
 * same ObservableCollection instance. FetchData runs PrepareFilterData before ApplyStatusFilters,
 * because the status step reads the filter sections that PrepareFilterData builds. Returning from
 * the add, edit, details or filter page, or confirming the delete dialog, can lead to a refetch, a
 * local update of the lists, or a placeholder row for a save still running in the background.
 */
using static CalreTix.BusinessLogic.Constants;
using CalreTix.BusinessLogic.Exceptions;
using CalreTix.BusinessLogic.Models.Expenses;
using CalreTix.BusinessLogic.Services.Interfaces;
using CalreTix.Core.Helpers;
using CalreTix.Core.Models;
using CalreTix.Core.Models.Bindable;
using CalreTix.Core.Models.Parameters;
using CalreTix.Core.Services.Interfaces;
using CalreTix.Core.ViewModels.Base;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Storage;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;

namespace CalreTix.Core.ViewModels.Expenses
{
    /// <summary>
    /// Filter state is kept in _filters as two sections: status at index 0 and date range at index
    /// 1. Every method here that reads the sections reaches them by those positions and not by
    /// name.
    /// </summary>
    public class ExpensesHomeViewModel : BaseViewModel
    {
        private readonly IExpensesService _expensesService;
        private readonly IAlertService _alertService;
        /// <summary>
        /// Starts true, so the header is visible before the first fetch has decided whether any
        /// declarations exist.
        /// </summary>
        private bool _showHeader = true;
        /// <summary>
        /// The range FetchData sends to the service. It starts as this month plus last month and is
        /// replaced by the date-range item chosen on the filter page.
        /// </summary>
        private ExpenseFilterItemModel _selectedDateRange;
        /// <summary>
        /// Once the filter page has returned true, PrepareFilterData keeps the user's status
        /// choices instead of rebuilding all-selected defaults. Nothing in this class sets it back
        /// to false.
        /// </summary>
        private bool _isFilterApplied = false;
        /// <summary>
        /// Set before opening the details page so that ApplyQueryAttributes can tell that a true
        /// result returned from there means a deletion and show the toast.
        /// </summary>
        private bool _isFromDetailsPage = false;
        /// <summary>
        /// While true, Initialize does nothing. The add and filter commands set it for as long as
        /// their pages are open and refresh the list themselves once they get a result.
        /// </summary>
        private bool _restrictExpensesCall = false;
        private bool _hasDeclarations;
        private bool _addButtonVisible;
        private bool _isClearButtonVisible;
        private readonly IColors _colors;
        /// <summary>
        /// Everything returned for the current date range, sorted newest first; the base that the
        /// status filter and the filter counts work from.
        /// </summary>
        private ObservableCollection<ExpenseDeclarationBindableModel> _dateRangeDeclarations;
        /// <summary>
        /// Subset of _dateRangeDeclarations whose status is selected; ApplySearch filters from this
        /// collection.
        /// </summary>
        private ObservableCollection<ExpenseDeclarationBindableModel> _statusDeclarations;
        /// <summary>
        /// Backing field of Declarations, the list the view binds to.
        /// </summary>
        private ObservableCollection<ExpenseDeclarationBindableModel> _declarations;
        private string _noResultsTitle = string.Empty;
        private string _noResultsMessage = string.Empty;
        private string _searchText = string.Empty;
        /// <summary>
        /// The two filter sections passed to the filter page by reference, so that page works on
        /// the same ExpenseFilterModel objects this class reads afterwards.
        /// </summary>
        private ObservableCollection<ExpenseFilterModel> _filters;

        #region "Public Properties"

        public string Header => LocalizationService.GetLocalizedString("Expenses");

        /// <summary>
        /// Every set, even with an unchanged value, rebuilds the empty-state title, message and
        /// add-button visibility through ReloadNoResultsData.
        /// </summary>
        public bool HasDeclarations
        {
            get => _hasDeclarations;
            set
            {
                SetProperty(ref _hasDeclarations, value);
                RaisePropertyChanged(nameof(HasDeclarations));
                ReloadNoResultsData();
            }
        }

        public bool AddButtonVisible
        {
            get => _addButtonVisible;
            set
            {
                SetProperty(ref _addButtonVisible, value);
                RaisePropertyChanged(nameof(AddButtonVisible));
            }
        }

        public bool IsClearButtonVisible
        {
            get => _isClearButtonVisible;
            set
            {
                SetProperty(ref _isClearButtonVisible, value);
                RaisePropertyChanged(nameof(IsClearButtonVisible));
            }
        }

        public bool ShowHeader
        {
            get => _showHeader;
            set
            {
                SetProperty(ref _showHeader, value);
            }
        }

        public string NoResultsTitle
        {
            get => _noResultsTitle;
            set
            {
                SetProperty(ref _noResultsTitle, value);
            }
        }

        public string NoResultsMessage
        {
            get => _noResultsMessage;
            set
            {
                SetProperty(ref _noResultsMessage, value);
            }
        }

        /// <summary>
        /// Each change updates the clear-button visibility and immediately reruns ApplySearch
        /// against _statusDeclarations.
        /// </summary>
        public string SearchText
        {
            get => _searchText;
            set
            {
                SetProperty(ref _searchText, value);

                if (!string.IsNullOrEmpty(value))
                {
                    IsClearButtonVisible = true;
                }
                else
                {
                    IsClearButtonVisible = false;
                }

                ApplySearch();
            }
        }

        /// <summary>
        /// Computed on every read from the current filter selections. Bindings only learn of a
        /// change when ApplyStatusFilters raises PropertyChanged for it.
        /// </summary>
        public bool IsFilterApplied
        {
            get => CheckIfAnyFilterApplied();
        }

        public ObservableCollection<ExpenseDeclarationBindableModel> Declarations
        {
            get => _declarations;
            set
            {
                SetProperty(ref _declarations, value);
                RaisePropertyChanged(nameof(Declarations));
            }
        }

        /// <summary>
        /// PrepareFilterData replaces _filters through the field, so that replacement raises no
        /// PropertyChanged for Filters.
        /// </summary>
        public ObservableCollection<ExpenseFilterModel> Filters
        {
            get => _filters;
            set => SetProperty(ref _filters, value);
        }

        /// <summary>
        /// A new Command is created on each read of this property. It passes 0 where the edit path
        /// passes an existing entry number.
        /// </summary>
        public ICommand NavigateToExpensesAddViewCommand => new Command(async () =>
        {
            try
            {
                // Keeps Initialize from refetching while the add page is open; this command
                // handles the refresh itself after the page returns.
                _restrictExpensesCall = true;

                // A true result from the add page triggers the refresh below; false leaves the
                // list as it is.
                if (await NavigationService.Navigate<ExpenseAddViewModel, int, bool>(0))
                {
                    // When the save runs in the background, a placeholder is shown instead of
                    // reloading, since the new claim may not exist on the server yet. A missing
                    // stored value counts as not connected.
                    if (Boolean.TryParse(await SecureStorageService.GetAsync("IsSignalRConnected"), out bool isSignalRConnected) && isSignalRConnected
                        && !AppConfigService.IsFeatureBlocked(AppConfigService.AppConfigModel, "backgroundProcessing", "ProcessSaveDeclaration"))
                    {
                        // The placeholder row shows a progress bar until a later fetch replaces
                        // the list.
                        AddExpenseProgressingItems();
                    }
                    else
                    {
                        // IsAvoidReload is raised only for the duration of this reload and lowered
                        // again afterwards.
                        IsAvoidReload = true;
                        await ReloadAsync();
                        IsAvoidReload = false;
                    }
                }

                // Cleared only after the navigation and the refresh have finished, so a
                // reappearing page cannot start a second fetch in the meantime.
                _restrictExpensesCall = false;
            }
            catch (Exception)
            {
            }
        });

        /// <summary>
        /// A new Command is created on each read. On a true result the filter choices are marked as
        /// user-applied, and the data is refetched for the chosen date range.
        /// </summary>
        public ICommand NavigateToExpenseFilterViewCommand => new Command(async () =>
        {
            _restrictExpensesCall = true;

            if (await NavigationService.Navigate<ExpenseFilterViewModel, ObservableCollection<ExpenseFilterModel>, bool>(_filters))
            {
                _isFilterApplied = true;
                await ApplyFiltersAsync();
            }

            _restrictExpensesCall = false;
        });

        /// <summary>
        /// Created once and cached, unlike the two navigation commands. Clearing the text through
        /// the setter also hides the clear button and restores the unsearched list.
        /// </summary>
        public ICommand ClearTextCommand => _clearTextCommand ?? (_clearTextCommand = new Command(() =>
        {
            SearchText = string.Empty;
        }));

        /// <summary>
        /// Queues ApplySearch on the UI thread. Nothing happens while Application.Current is null.
        /// </summary>
        public ICommand SearchCommand => _searchCommand ?? (_searchCommand = new Command(() =>
        {
            if (Application.Current != null)
            {
                Application.Current.Dispatcher.Dispatch(() =>
                {
                    ApplySearch();
                });
            }
        }));

        #endregion

        private ICommand _clearTextCommand;
        private ICommand _searchCommand;

        /// <summary>
        /// The default range runs from the first day of last month to today at midnight. In
        /// January, AddMonths(-1) yields December of the previous year, so the range crosses the
        /// year boundary.
        /// </summary>
        public ExpensesHomeViewModel(IColors colors, IExpensesService expensesService, IAlertService alertService, IServiceProvider serviceProvider) : base(colors, serviceProvider)
        {
            _colors = colors;
            _expensesService = expensesService;
            _alertService = alertService;
            _declarations = new ObservableCollection<ExpenseDeclarationBindableModel>();
            _dateRangeDeclarations = new ObservableCollection<ExpenseDeclarationBindableModel>();
            _statusDeclarations = new ObservableCollection<ExpenseDeclarationBindableModel>();
            // Captured once so that both dates derive from the same instant.
            var now = DateTime.Now;
            _selectedDateRange = new ExpenseFilterItemModel() 
            { 
                FilterItemName = LocalizationService.GetLocalizedString("ThisAndLastMonth"), 
                StartDate = new DateTime(now.AddMonths(-1).Year, now.AddMonths(-1).Month, 1),
                EndDate = new DateTime(now.Year, now.Month, now.Day),
            };
            ModuleName = "Expenses";
        }

        /// <summary>
        /// Skipped entirely while the add or filter page is open, so returning from those pages
        /// does not cause a second fetch.
        /// </summary>
        public override async Task Initialize()
        {
            if (!_restrictExpensesCall)
            {
                Logger.Log("Enter", "Initialize", null);

                await base.Initialize();
                // Resetting the search first hides the clear button and points Declarations back
                // at the unsearched list before new data arrives.
                SearchText = string.Empty;

                await FetchData();

                Logger.Log("Exit", "Initialize", null);
            }
        }

        /// <summary>
        /// Refetches with the current _selectedDateRange; the edit, details and add paths reach the
        /// service through this method.
        /// </summary>
        protected override async Task ReloadAsync()
        {
            Logger.Log("Enter", "ReloadAsync", null);

            await FetchData();

            Logger.Log("Exit", "ReloadAsync", null);
        }

        /// <summary>
        /// Chooses between two empty states. With no search text it shows the "no expenses" texts
        /// and keeps the add button. With search text it shows the "no results" texts and hides the
        /// add button.
        /// </summary>
        private void ReloadNoResultsData()
        {
            AddButtonVisible = true;

            // Text made only of whitespace counts as no search, so the "no expenses" state
            // applies.
            if (string.IsNullOrEmpty(SearchText) || string.IsNullOrWhiteSpace(SearchText))
            {
                NoResultsTitle = LocalizationService.GetLocalizedString("NoExpenseTitle");
                NoResultsMessage = LocalizationService.GetLocalizedString("NoExpenseMessage");
            }
            else
            {
                AddButtonVisible = false;
                NoResultsTitle = LocalizationService.GetLocalizedString("SorryNoResultsFound");
                NoResultsMessage = LocalizationService.GetLocalizedString("PleaseAdjustYourKeywordAndSearchAgain");
            }
        }

        /// <summary>
        /// Sends the list-view analytics event with the search keywords and a filter summary. Any
        /// failure is only logged, so analytics never interrupts the fetch that calls it.
        /// </summary>
        private void LogAnalytics()
        {
            try
            {
                Dictionary<string, object> paremeters = new Dictionary<string, object>();

                if (!string.IsNullOrEmpty(SearchText))
                {
                    paremeters.Add("search_keywords", SearchText);
                }

                // The filter summary is built only when both sections exist.
                if (_filters != null && _filters.Count == 2)
                {
                    //Status filter data
                    string filterData = string.Empty;
                    // The status part lists the statuses the user has turned off, not the ones
                    // shown. With Approved deselected and This week picked, the summary reads like
                    // "Status=Approved&Date range=This week", using the localized names.
                    List<ExpenseFilterItemModel> statusFilterData = _filters[0].FilterItems.Where(filterItem => filterItem.IsFilterItemSelected == false)?.ToList();

                    if (statusFilterData != null && statusFilterData.Count > 0)
                    {
                        // The status section name and "=" are written only when at least one
                        // status is deselected.
                        filterData = _filters[0].FilterSectionName + "=";
                        string statusFilterValueData = string.Empty;

                        foreach (ExpenseFilterItemModel filterItemModel in statusFilterData)
                        {
                            if (!string.IsNullOrEmpty(statusFilterValueData))
                            {
                                statusFilterValueData = statusFilterValueData + ",";
                            }

                            statusFilterValueData = statusFilterValueData + filterItemModel.FilterItemName;
                        }

                        filterData = filterData + statusFilterValueData;
                    }

                    //Date filter data
                    List<ExpenseFilterItemModel> dateRangeFilterItemModel = _filters[1].FilterItems.Where(filterItem => filterItem.IsFilterItemSelected == true)?.ToList();

                    // The date part lists the selected date-range item, which is normally just
                    // one.
                    if (dateRangeFilterItemModel != null && dateRangeFilterItemModel.Count > 0)
                    {
                        // The "&" separator is added only when a status part already exists.
                        filterData = filterData + (!string.IsNullOrEmpty(filterData) ? "&" : string.Empty) + _filters[1].FilterSectionName + "=";
                        string dateRangeFilterValueData = string.Empty;

                        foreach (ExpenseFilterItemModel filterItemModel in dateRangeFilterItemModel)
                        {
                            if (!string.IsNullOrEmpty(dateRangeFilterValueData))
                            {
                                dateRangeFilterValueData = dateRangeFilterValueData + ",";
                            }

                            dateRangeFilterValueData = dateRangeFilterValueData + filterItemModel.FilterItemName;
                        }

                        filterData = filterData + dateRangeFilterValueData;
                    }

                    // The key is left out when the user has neither deselected a status nor picked
                    // a date range.
                    if (!string.IsNullOrEmpty(filterData))
                    {
                        paremeters.Add("search_filters", filterData);
                    }
                }

                Analytics.LogAnalytics("expences_list_view", paremeters);
            }
            catch (Exception ex)
            {
                Logger.LogException(ex);
            }
        }

        /// <summary>
        /// Handles the values a page passes back on return. Only a query with ReturnValue, Boolean
        /// and ReturnFrom, and without ReturnButton, is treated as a returning result; any other
        /// non-empty query goes to the base and is then cleared.
        /// </summary>
        public override async void ApplyQueryAttributes(IDictionary<string, object> query)
        {
            if (query != null && query.Count > 0)
            {
                if (query.ContainsKey("ReturnValue") && query.ContainsKey("Boolean") && !query.ContainsKey("ReturnButton") && query.ContainsKey("ReturnFrom"))
                {
                    bool isTrue = (bool)query["Boolean"];
                    // A true result leaves IsAvoidReload off; a false result turns it on.
                    IsAvoidReload = !isTrue;
                    string returnedFrom = (string)query["ReturnFrom"];

                    // A true result from the details page is taken to mean the declaration was
                    // deleted there, so the flag is consumed and the deletion toast is shown.
                    if (_isFromDetailsPage && isTrue && returnedFrom.Equals("ExpenseDetailsViewModel")) //After delete, it will comes here
                    {
                        _isFromDetailsPage = false;
                        // Waits one second before showing the toast.
                        await Task.Delay(1000);

                        DialogViewParameterModel dialogViewParameterModel = new DialogViewParameterModel(null, TypeButton.Alert,
                                                null, LocalizationService.GetLocalizedString("DeclarationDeleted"), string.Empty);

                        await NavigationService.ShowPopupAsync<ToastPopupViewModel>(viewModel =>
                        {
                            viewModel.Prepare(dialogViewParameterModel);
                        }, new PopupClear() { ReturnData = ReturnButton.Alert });
                    }
                    else if (isTrue && returnedFrom.Equals("ExpenseFilterViewModel")) //After filter, it will comes here
                    {
                        // Only the status filter is reapplied here, on the already fetched data;
                        // date-range changes are fetched by the filter command's own
                        // ApplyFiltersAsync call.
                        ApplyStatusFilters();
                    }

                    // Removing "Boolean" stops the same dictionary from matching this branch again
                    // if it is delivered a second time.
                    query.Remove("Boolean");
                }
                else
                {
                    base.ApplyQueryAttributes(query);
                    // Clearing after the base call keeps stale keys from being processed on the
                    // next return.
                    query.Clear();
                }
            }
        }

        /// <summary>
        /// Opens the edit page for an existing entry and refetches when that page returns true.
        /// </summary>
        public async Task NavigateToExpenseEditView(int entryNo)
        {
            Logger.Log("Enter", "NavigateToExpenseEditView", null);

            bool _reload = await NavigationService.Navigate<ExpenseAddViewModel, int, bool>(entryNo);
            await LoadDeclarations(_reload);

            Logger.Log("Exit", "NavigateToExpenseEditView", null);
        }

        /// <summary>
        /// Sets _isFromDetailsPage before navigating so that the return query can show the deletion
        /// toast, then refetches when the details page returns true.
        /// </summary>
        public async Task NavigateToExpenseDetailsView(int entryNo)
        {
            Logger.Log("Enter", "NavigateToExpenseDetailsView", null);
            Analytics.LogAnalytics("expences_details_view", null);
            _isFromDetailsPage = true;

            bool _reload = await NavigationService.Navigate<ExpenseDetailsViewModel, int, bool>(entryNo);
            await LoadDeclarations(_reload);
        }

        /// <summary>
        /// Asks for confirmation, deletes on the server, then removes the row locally without
        /// refetching. Errors reset the busy flags, give token handling the first chance, and
        /// otherwise show the error view.
        /// </summary>
        public async Task NavigateToExpenseDeleteView(int entryNo)
        {
            Logger.Log("Enter", "NavigateToExpenseDeleteView", null);

            try
            {
                // Raised for the time the dialog is open and the deletion runs, and lowered again
                // on both the success path and the error path.
                IsAvoidReload = true;

                DialogViewParameterModel dialogViewParameterModel = new DialogViewParameterModel(null, TypeButton.Action,
                                                                        LocalizationService.GetLocalizedString("ExpenseDeleteHeader"),
                                                                        LocalizationService.GetLocalizedString("ExpenseDelete"), string.Empty);

                // The popup result is cast to ReturnButton; only Action, the confirm button,
                // proceeds with the deletion.
                if ((ReturnButton)await NavigationService.ShowPopupAsync<DialogViewModel>(viewModel =>
                {
                    viewModel.Prepare(dialogViewParameterModel);
                }, new PopupClear() { ReturnData = ReturnButton.Alert }) == ReturnButton.Action)
                {
                    IsBusy = true;
                    // The server call comes first, so an exception here skips the local removal
                    // and the toast.
                    await _expensesService.DeleteDeclaration(entryNo);

                    // The row is removed locally only when exactly one row has this EntryNo.
                    var deletedItemList = _declarations.Where(item => item.EntryNo == entryNo).ToList();

                    if (deletedItemList != null && deletedItemList.Count == 1)
                    {
                        Analytics.LogAnalytics("expences_delete", null);

                        // Collection.Remove does nothing when the item is absent, so calling it on
                        // all three collections is harmless whether or not they share an instance.
                        _declarations.Remove(deletedItemList[0]);
                        _statusDeclarations.Remove(deletedItemList[0]);
                        _dateRangeDeclarations.Remove(deletedItemList[0]);

                        // Raises the change notification and rebuilds the status counts on the
                        // main thread, since the filter page shows those counts.
                        MainThread.BeginInvokeOnMainThread(() =>
                        {
                            RaisePropertyChanged(nameof(Declarations));
                            PrepareFilterData();
                        });
                    }

                    // An emptied list switches to the "no expenses" state through the
                    // HasDeclarations setter.
                    if (Declarations == null || (Declarations != null && Declarations.Count == 0))
                    {
                        HasDeclarations = false;
                    }

                    IsBusy = false;
                    IsAvoidReload = false;
                    // Waits one second before the toast, matching the delay in the details-page
                    // path.
                    await Task.Delay(1000);

                    DialogViewParameterModel _dialogViewParameterModel = new DialogViewParameterModel(null, TypeButton.Alert,
                                 null, LocalizationService.GetLocalizedString("DeclarationDeleted"), string.Empty);

                    await NavigationService.ShowPopupAsync<ToastPopupViewModel>(viewModel =>
                    {
                        viewModel.Prepare(_dialogViewParameterModel);
                    }, new PopupClear() { ReturnData = ReturnButton.Alert });
                }
            }
            catch (Exception ex)
            {
                IsBusy = false;
                IsAvoidReload = false;

                // When the exception means a token is required, that handler takes over and no
                // error view is shown.
                if (await HandleTokenRequiredException(ex))
                {
                    return;
                }

                ShowErrorView(ex);
            }
            finally
            {
                Logger.Log("Exit", "NavigateToExpenseDeleteView", null);
            }
        }

        /// <summary>
        /// Refetches under IsBusy only when the returning page reported true; otherwise the list is
        /// left as it is.
        /// </summary>
        private async Task LoadDeclarations(bool reload)
        {
            Logger.Log("Enter", "LoadDeclarations", null);

            if (reload)
            {
                IsBusy = true;
                await ReloadAsync();
                IsBusy = false;
            }

            Logger.Log("Exit", "LoadDeclarations", null);
        }

        /// <summary>
        /// Filters _statusDeclarations by the search text into Declarations. Errors go to the error
        /// view.
        /// </summary>
        private void ApplySearch()
        {
            Logger.Log("Enter", "ApplySearch", null);

            try
            {
                // With no status-filtered rows, Declarations and HasDeclarations are left
                // unchanged.
                if (_statusDeclarations != null && _statusDeclarations.Count > 0)
                {
                    if ((!string.IsNullOrEmpty(_searchText) && !string.IsNullOrWhiteSpace(SearchText)))
                    {
                        // A row matches when its project-code or work-type description contains
                        // the text, ignoring case. "taxi" matches "Taxi costs", for example.
                        List<ExpenseDeclarationBindableModel> FilteredDeclaration = _statusDeclarations
                            .Where(declaration => declaration.ProjectCodeDescription.ToLower().Contains(_searchText.ToLower(), StringComparison.CurrentCultureIgnoreCase)
                                        || declaration.WorkTypeCodeDescription.ToLower().Contains(_searchText.ToLower(), StringComparison.CurrentCultureIgnoreCase))
                            .ToList();

                        // A search builds a new collection, so removing rows from it does not
                        // affect _statusDeclarations.
                        Declarations = new ObservableCollection<ExpenseDeclarationBindableModel>(FilteredDeclaration);
                    }
                    else
                    {
                        // An empty search shows the status-filtered collection itself and does not
                        // copy it.
                        Declarations = _statusDeclarations;
                    }

                    HasDeclarations = Declarations != null && Declarations.Count > 0;
                }
            }
            catch (Exception ex)
            {
                ShowErrorView(ex);
            }
            finally
            {
                Logger.Log("Exit", "ApplySearch", null);
            }
        }

        /// <summary>
        /// Reports whether the selection differs from the defaults. That happens when any status is
        /// deselected, or when the selected date range is something other than this and last month.
        /// Exceptions are logged, and the method then returns false.
        /// </summary>
        private bool CheckIfAnyFilterApplied()
        {
            Logger.Log("Enter", "CheckIfAnyFilterApplied", null);

            bool isFilterApplied = false;
            try
            {
                if (_filters != null && _filters.Count == 2)
                {
                    //Verify status filters
                    List<ExpenseFilterItemModel> statusFilterData = _filters[0].FilterItems.Where(filterItem => filterItem.IsFilterItemSelected == false)?.ToList();

                    // Any deselected status counts as an applied filter.
                    if (statusFilterData != null && statusFilterData.Count > 0)
                    {
                        isFilterApplied = true;
                    }

                    //Verify date range filters
                    List<ExpenseFilterItemModel> dateRangeFilterItemModel = _filters[1].FilterItems.Where(filterItem => filterItem.IsFilterItemSelected == true)?.ToList();

                    // Only the first selected date item is compared, and the comparison is with
                    // the localized name of the default range.
                    if (dateRangeFilterItemModel != null && dateRangeFilterItemModel.Count > 0 
                        && !(dateRangeFilterItemModel[0].FilterItemName == LocalizationService.GetLocalizedString("ThisAndLastMonth")))
                    {
                        isFilterApplied = true;
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.LogException(ex);
            }
            finally
            {
                Logger.Log("Exit", "CheckIfAnyFilterApplied", null);
            }

            return isFilterApplied;
        }

        /// <summary>
        /// Rebuilds the status-filtered list from _dateRangeDeclarations using the statuses
        /// selected in _filters[0]. It then updates HasDeclarations and notifies bindings of
        /// IsFilterApplied.
        /// </summary>
        private void ApplyStatusFilters()
        {
            Logger.Log("Enter", "ApplyStatusFilters", null);

            try
            {
                // Requires _filters to have been built by PrepareFilterData; otherwise the
                // indexing throws and the catch shows the error view.
                List<ExpenseFilterItemModel> statusFilterItemModel = _filters[0].FilterItems.Where(filterItem => filterItem.IsFilterItemSelected == true).ToList();

                if (statusFilterItemModel != null && statusFilterItemModel.Count > 0)
                {
                    List<ExpenseDeclarationBindableModel> expenseDeclarations = new List<ExpenseDeclarationBindableModel>();

                    foreach (var item in statusFilterItemModel)
                    {
                        // StatusText is compared with the localized filter name, so a row is kept
                        // only if its status text equals that label exactly. With Approved
                        // selected and Rejected deselected, only rows whose StatusText reads as
                        // the Approved label remain.
                        List<ExpenseDeclarationBindableModel> filteredDeclarations = _dateRangeDeclarations.Where(declaration => declaration.StatusText == item.FilterItemName).ToList();
                        expenseDeclarations.AddRange(filteredDeclarations);
                    }

                    // The rows are gathered one status after another, which breaks date order, so
                    // they are sorted newest first again.
                    Declarations = new ObservableCollection<ExpenseDeclarationBindableModel>(expenseDeclarations.OrderByDescending(s => s.DateTime));

                    // From here on, Declarations and _statusDeclarations are the same instance
                    // until a search or a fetch replaces Declarations.
                    _statusDeclarations = Declarations;
                }
                else
                {
                    // With no status selected, the current collections are emptied in place rather
                    // than replaced.
                    if (Declarations != null)
                    {
                        Declarations.Clear();
                    }

                    if (_statusDeclarations != null)
                    {
                        _statusDeclarations.Clear();
                    }
                }

                // This set also refreshes the empty-state texts through the HasDeclarations
                // setter.
                HasDeclarations = Declarations != null && Declarations.Count > 0;

                RaisePropertyChanged(nameof(IsFilterApplied));
            }
            catch (Exception ex)
            {
                ShowErrorView(ex);
            }
            finally
            {
                Logger.Log("Exit", "ApplyStatusFilters", null);
            }
        }

        /// <summary>
        /// Takes the date-range item chosen on the filter page as the new query range and
        /// refetches. FetchData then reapplies the status selections.
        /// </summary>
        private async Task ApplyFiltersAsync()
        {
            Logger.Log("Enter", "ApplyFiltersAsync", null);

            try
            {
                if (_filters != null && _filters.Count > 0)
                {
                    // Reads section index 1 even though the guard above only requires one section;
                    // a shorter list throws into the catch below.
                    List<ExpenseFilterItemModel> dateRangeFilterItemModel = _filters[1].FilterItems.Where(filterItem => filterItem.IsFilterItemSelected == true).ToList();

                    if (dateRangeFilterItemModel != null && dateRangeFilterItemModel.Count > 0)
                    {
                        // Storing the item itself means a custom range keeps whatever dates the
                        // filter page put on it.
                        _selectedDateRange = dateRangeFilterItemModel[0];
                        await FetchData();
                    }
                }
            }
            catch (Exception ex)
            {
                ShowErrorView(ex);
            }
            finally
            {
                Logger.Log("Exit", "ApplyFiltersAsync", null);
            }
        }

        /// <summary>
        /// Counts the fetched declarations per approval status and builds or refreshes the filter
        /// sections. It either creates defaults with every status selected or keeps the user's
        /// earlier deselections.
        /// </summary>
        private void PrepareFilterData()
        {
            Logger.Log("Enter", "PrepareFilterData", null);

            // Counting uses the raw ApprovalStatus values, ignoring case. Rows with "Disapproved"
            // are counted under the Rejected label.
            var openCount = _dateRangeDeclarations.ToList().Where(declaration => declaration.ApprovalStatus.ToLower() == "Initial".ToLower()).ToList();
            var submittedCount = _dateRangeDeclarations.ToList().Where(declaration => declaration.ApprovalStatus.ToLower() == "Submitted".ToLower()).ToList();
            var approvedCount = _dateRangeDeclarations.ToList().Where(declaration => declaration.ApprovalStatus.ToLower() == "Approved".ToLower()).ToList();
            var rejectedCount = _dateRangeDeclarations.ToList().Where(declaration => declaration.ApprovalStatus.ToLower() == "Disapproved".ToLower()).ToList();

            // Each count falls back to 0 when there are no fetched rows.
            int open = _dateRangeDeclarations != null && _dateRangeDeclarations.Count > 0 ? openCount.Count : 0;
            int submited = _dateRangeDeclarations != null && _dateRangeDeclarations.Count > 0 ? submittedCount.Count : 0;
            int approved = _dateRangeDeclarations != null && _dateRangeDeclarations.Count > 0 ? approvedCount.Count : 0;
            int rejected = _dateRangeDeclarations != null && _dateRangeDeclarations.Count > 0 ? rejectedCount.Count : 0;

            // Default sections are built when none exist yet or when the filter page has never
            // returned true, so every status starts selected.
            if (_filters == null || !_isFilterApplied)
            {
                _filters = new ObservableCollection<ExpenseFilterModel>();

                List<ExpenseFilterItemModel> expenseStatusFilterItemList = new List<ExpenseFilterItemModel>()
                {
                    new ExpenseFilterItemModel()
                    {
                        FilterItemName = LocalizationService.GetLocalizedString("Initial"),
                        FilterItemvalue = open.ToString(),
                        IsFilterItemSelected = true
                    },
                    new ExpenseFilterItemModel()
                    {
                        FilterItemName = LocalizationService.GetLocalizedString("Submitted"),
                        FilterItemvalue = submited.ToString(),
                        IsFilterItemSelected = true
                    },
                    new ExpenseFilterItemModel()
                    {
                        FilterItemName = LocalizationService.GetLocalizedString("Approved"),
                        FilterItemvalue = approved.ToString(),
                        IsFilterItemSelected = true
                    },
                    new ExpenseFilterItemModel()
                    {
                        FilterItemName = LocalizationService.GetLocalizedString("Rejected"),
                        FilterItemvalue = rejected.ToString(),
                        IsFilterItemSelected = true
                    },
                };

                // Add default Date Range filter value
                List<ExpenseFilterItemModel> expenseDateRangeFilterItemList = GetDateRangeFilterItems(LocalizationService.GetLocalizedString("ThisAndLastMonth"));

                // Statuses with a count of 0 are dropped from the section. With counts 3, 0, 2 and
                // 0, only Initial and Approved are offered.
                _filters.Add(new ExpenseFilterModel()
                {
                    FilterSectionName = LocalizationService.GetLocalizedString("Status"),
                    FilterItems = expenseStatusFilterItemList.Where(filterItems => int.Parse(filterItems.FilterItemvalue) > 0).ToList()
                });

                // The date-range section starts with this and last month selected.
                _filters.Add(new ExpenseFilterModel()
                {
                    FilterSectionName = LocalizationService.GetLocalizedString("DateRange"),
                    FilterItems = expenseDateRangeFilterItemList
                });
            }
            else
            {
                // Statuses absent from the previous section start selected.
                bool openStatus = true;
                // These flags start true and are cleared only for statuses the user had deselected
                // in the previous section.
                bool submittedStatus = true;
                bool approvedStatus = true;
                bool rejectedStatus = true;

                // Deselections are matched by localized name, so they carry over into the new
                // items, whose counts are recomputed.
                foreach (var item in _filters[0].FilterItems)
                {
                    if (!item.IsFilterItemSelected)
                    {
                        if (item.FilterItemName == LocalizationService.GetLocalizedString("Initial"))
                        {
                            openStatus = false;
                        }
                        else if (item.FilterItemName == LocalizationService.GetLocalizedString("Submitted"))
                        {
                            submittedStatus = false;
                        }
                        else if (item.FilterItemName == LocalizationService.GetLocalizedString("Approved"))
                        {
                            approvedStatus = false;
                        }
                        else if (item.FilterItemName == LocalizationService.GetLocalizedString("Rejected"))
                        {
                            rejectedStatus = false;
                        }
                    }
                }

                List<ExpenseFilterItemModel> expenseStatusFilterItemList = new List<ExpenseFilterItemModel>()
                {
                    new ExpenseFilterItemModel()
                    {
                        FilterItemName = LocalizationService.GetLocalizedString("Initial"),
                        FilterItemvalue = open.ToString(),
                        IsFilterItemSelected = openStatus
                    },
                    new ExpenseFilterItemModel()
                    {
                        FilterItemName = LocalizationService.GetLocalizedString("Submitted"),
                        FilterItemvalue = submited.ToString(),
                        IsFilterItemSelected = submittedStatus
                    },
                    new ExpenseFilterItemModel()
                    {
                        FilterItemName = LocalizationService.GetLocalizedString("Approved"),
                        FilterItemvalue = approved.ToString(),
                        IsFilterItemSelected = approvedStatus
                    },
                    new ExpenseFilterItemModel()
                    {
                        FilterItemName = LocalizationService.GetLocalizedString("Rejected"),
                        FilterItemvalue = rejected.ToString(),
                        IsFilterItemSelected = rejectedStatus
                    },
                };

                // The new items replace the old status items, again without zero-count statuses.
                // The date-range section keeps its existing items and selection.
                _filters[0].FilterItems = expenseStatusFilterItemList.Where(filterItems => int.Parse(filterItems.FilterItemvalue) > 0).ToList();
                // Both sections are reset to not selected each time the counts are refreshed.
                _filters[0].IsSectionSelected = false;
                _filters[1].IsSectionSelected = false;
            }

            Logger.Log("Exit", "PrepareFilterData", null);
        }

        /// <summary>
        /// Builds every date-range choice relative to now and marks the one whose name equals
        /// filterItemName as selected. End dates that run to today use today at midnight, while the
        /// week-based start dates keep the current time of day.
        /// </summary>
        private List<ExpenseFilterItemModel> GetDateRangeFilterItems(string filterItemName)
        {
            Logger.Log("Enter", "GetDateRangeFilterItems", null);

            var now = DateTime.Now;
            var curDate = new DateTime(now.Year, now.Month, now.Day);

            // DayOfWeek numbers Sunday as 0, so weeks here start on Sunday.
            int currentWeekday = (int)now.DayOfWeek;
            // The offset is minus the weekday number. On a Wednesday (3) it is -3, so ThisWeek
            // starts on Sunday, LastWeek spans -10 to -4 days, and TwoWeeksAgo spans -17 to -11
            // days. On a Sunday the offset is 0.
            double currentWeekdayValue = currentWeekday == 0 ? 0 : double.Parse(currentWeekday.ToString()) * -1;

            List<ExpenseFilterItemModel> expenseDateRangeFilterItemList = new List<ExpenseFilterItemModel>()
            {
                new ExpenseFilterItemModel()
                {
                    FilterItemName = LocalizationService.GetLocalizedString("ThisWeek"),
                    IsFilterItemSelected = false,
                    StartDate = now.AddDays(currentWeekdayValue),
                    EndDate = curDate
                },
                new ExpenseFilterItemModel()
                {
                    FilterItemName = LocalizationService.GetLocalizedString("LastWeek"),
                    IsFilterItemSelected = false,
                    StartDate = now.AddDays(currentWeekdayValue - 7),
                    EndDate = now.AddDays(currentWeekdayValue - 1),
                },
                new ExpenseFilterItemModel()
                {
                    FilterItemName = LocalizationService.GetLocalizedString("TwoWeeksAgo"),
                    IsFilterItemSelected = false,
                    StartDate = now.AddDays(currentWeekdayValue - 14),
                    EndDate = now.AddDays(currentWeekdayValue - 8)
                },
                new ExpenseFilterItemModel()
                {
                    FilterItemName = LocalizationService.GetLocalizedString("ThisAndLastWeek"),
                    IsFilterItemSelected = false,
                    StartDate = now.AddDays(currentWeekdayValue - 7),
                    EndDate = curDate
                },
                new ExpenseFilterItemModel()
                {
                    FilterItemName = LocalizationService.GetLocalizedString("ThisAndLast2Weeks"),
                    IsFilterItemSelected = false,
                    StartDate = now.AddDays(currentWeekdayValue - 14),
                    EndDate = curDate
                },
                new ExpenseFilterItemModel()
                {
                    FilterItemName = LocalizationService.GetLocalizedString("ThisMonth"),
                    IsFilterItemSelected = false,
                    StartDate = new DateTime(now.Year, now.Month, 1),
                    EndDate = curDate
                },
                new ExpenseFilterItemModel()
                {
                    FilterItemName = LocalizationService.GetLocalizedString("LastMonth"),
                    IsFilterItemSelected = false,
                    StartDate = new DateTime(now.AddMonths(-1).Year, now.AddMonths(-1).Month, 1),
                    EndDate = new DateTime(now.AddMonths(-1).Year, now.AddMonths(-1).Month, DateTime.DaysInMonth(now.AddMonths(-1).Year, now.AddMonths(-1).Month))
                },
                new ExpenseFilterItemModel()
                {
                    FilterItemName = LocalizationService.GetLocalizedString("ThisAndLastMonth"),
                    IsFilterItemSelected = false,
                    StartDate = new DateTime(now.AddMonths(-1).Year, now.AddMonths(-1).Month, 1),
                    EndDate = curDate
                },
                new ExpenseFilterItemModel()
                {
                    FilterItemName = LocalizationService.GetLocalizedString("ThisQuarter"),
                    IsFilterItemSelected = false,
                    StartDate = DateTimeHelper.GetFirstDayOfQuarter(now),
                    EndDate = curDate
                },
                new ExpenseFilterItemModel()
                {
                    FilterItemName = LocalizationService.GetLocalizedString("LastQuarter"),
                    IsFilterItemSelected = false,
                    StartDate = DateTimeHelper.GetFirstDayOfLastQuarter(now),
                    EndDate = DateTimeHelper.GetLastDayOfLastQuarter(now)
                },
                new ExpenseFilterItemModel()
                {
                    FilterItemName = LocalizationService.GetLocalizedString("ThisAndLastQuarter"),
                    IsFilterItemSelected = false,
                    StartDate = DateTimeHelper.GetFirstDayOfLastQuarter(now),
                    EndDate = curDate
                },
                new ExpenseFilterItemModel()
                {
                    FilterItemName = LocalizationService.GetLocalizedString("ThisYear"),
                    IsFilterItemSelected = false,
                    StartDate = new DateTime(now.Year, 1, 1),
                    EndDate = curDate
                },
                new ExpenseFilterItemModel()
                {
                    FilterItemName = LocalizationService.GetLocalizedString("LastYear"),
                    IsFilterItemSelected = false,
                    StartDate = new DateTime(now.Year - 1, 1, 1),
                    EndDate = new DateTime(now.Year - 1, 12, 31)
                },
                new ExpenseFilterItemModel()
                {
                    FilterItemName = LocalizationService.GetLocalizedString("ThisAndLastYear"),
                    IsFilterItemSelected = false,
                    StartDate = new DateTime(now.Year - 1, 1, 1),
                    EndDate = curDate
                },

                new ExpenseFilterItemModel()
                {
                    FilterItemName = LocalizationService.GetLocalizedString("Custom"),
                    IsFilterItemSelected = false
                }
            };

            // The name must equal one of the localized labels above; otherwise indexing the empty
            // list throws.
            var selectedExpense = expenseDateRangeFilterItemList.Where(filterItem => filterItem.FilterItemName == filterItemName).ToList()[0];
            selectedExpense.IsFilterItemSelected = true;

            Logger.Log("Exit", "GetDateRangeFilterItems", null);

            return expenseDateRangeFilterItemList;
        }

        /// <summary>
        /// Loads declarations for _selectedDateRange and wraps each one with its navigation
        /// commands. It then builds the filters, applies the status filter, and adds placeholders
        /// for saves that are still pending. "Not found" responses become an empty state; other
        /// failures show a toast or the error view.
        /// </summary>
        private async Task FetchData()
        {
            Logger.Log("Enter", "FetchData", null);

            // The busy flag is queued on the UI thread and not set directly, so it may take effect
            // after the fetch has started.
            if (Application.Current != null)
            {
                Application.Current.Dispatcher.Dispatch(() =>
                {
                    IsBusy = true;
                });
            }

            try
            {
                // A range without both dates is rebuilt from its name using a freshly computed
                // list, which also replaces the items of the date-range section. A missing name
                // falls back to this and last month.
                if (!_selectedDateRange.StartDate.HasValue || !_selectedDateRange.EndDate.HasValue)
                {
                    if (string.IsNullOrEmpty(_selectedDateRange.FilterItemName))
                    {
                        _selectedDateRange.FilterItemName = LocalizationService.GetLocalizedString("ThisAndLastMonth");
                    }

                    var dateRangeFilterItemList = GetDateRangeFilterItems(_selectedDateRange.FilterItemName);
                    // This branch requires _filters to exist already.
                    _filters[1].FilterItems = dateRangeFilterItemList;
                    _filters[1].IsSectionSelected = false;

                    _selectedDateRange = dateRangeFilterItemList.Where(declaration => declaration.FilterItemName == _selectedDateRange.FilterItemName).ToList()[0];
                }

                DateTime startDate = _selectedDateRange.StartDate.GetValueOrDefault();
                DateTime endDate = _selectedDateRange.EndDate.GetValueOrDefault();
                // Both dates are passed through as they are; the range is exactly what the
                // selected item holds.
                DeclarationsModel expenseDeclaration = await _expensesService.GetDeclarationListAsync(startDate, endDate);

                if (expenseDeclaration != null)
                {
                    List<ExpenseDeclarationBindableModel> _declarationResult = new List<ExpenseDeclarationBindableModel>();
                    var declarationList = expenseDeclaration.Declarations.ToList();

                    if (declarationList.Count > 0)
                    {
                        foreach (var item in declarationList)
                        {
                            // Each row's commands capture that row's EntryNo, so tapping a row
                            // opens or deletes that declaration.
                            _declarationResult.Add(new ExpenseDeclarationBindableModel(LocalizationService)
                            {
                                Item = item,
                                NavigateToExpenseDetailsViewCommand = new Command(async () =>
                                {
                                    await NavigateToExpenseDetailsView(item.EntryNo);
                                }),
                                NavigateToExpenseEditViewCommand = new Command(async () =>
                                {
                                    await NavigateToExpenseEditView(item.EntryNo);
                                }),
                                NavigateToExpensesDeleteViewCommand = new Command(async () =>
                                {
                                    await NavigateToExpenseDeleteView(item.EntryNo);
                                })
                            });
                        }
                    }

                    // Rows are sorted newest first by their DateTime.
                    Declarations = new ObservableCollection<ExpenseDeclarationBindableModel>(_declarationResult.OrderByDescending(s => s.DateTime));
                    // _dateRangeDeclarations becomes the same instance as Declarations until
                    // ApplyStatusFilters assigns a new collection.
                    _dateRangeDeclarations = Declarations;

                    // The filter sections must exist before ApplyStatusFilters reads _filters[0].
                    PrepareFilterData();
                    ApplyStatusFilters();

                    // A non-empty status-filtered list turns the header on.
                    if (Declarations != null && Declarations.Count > 0)
                    {
                        HasDeclarations = true;
                        ShowHeader = true;
                    }

                    if (Declarations == null || (Declarations != null && Declarations.Count == 0))
                    {

                        // The header stays visible when the server returned rows but the status
                        // filter hid them all, so the filters remain reachable. It is hidden only
                        // when the server returned none.
                        if (declarationList.Count > 0)
                        {
                            ShowHeader = true;
                        }
                        else
                        {
                            ShowHeader = false;
                        }
                    }

                    // One placeholder row is inserted for each pending "processsavedeclaration"
                    // entry in the local background-process store.
                    List<BackgroundProcessDetails> progressedItemDetailsList = await SqLiteService.GetBackgroundProcessDetailsList();

                    if (progressedItemDetailsList != null)
                    {
                        var isContainSaveExpenseItem = progressedItemDetailsList.Exists(x => x.MethodName == "processsavedeclaration" && x.Status == "Pending");

                        if (isContainSaveExpenseItem)
                        {
                            var justAddedExpenseItemList = progressedItemDetailsList.Where(x => x.MethodName == "processsavedeclaration" && x.Status == "Pending").ToList();

                            if (justAddedExpenseItemList != null && justAddedExpenseItemList.Count > 0)
                            {
                                foreach (var item in justAddedExpenseItemList)
                                {
                                    AddExpenseProgressingItems();
                                }
                            }
                        }
                    }

                    // Analytics is logged only when there is something to show.
                    if (HasDeclarations)
                    {
                        LogAnalytics();
                    }
                }
            }
            catch (CustomHttpRequestException exception)
            {
                if (await HandleTokenRequiredException(exception))
                {
                    return;
                }

                // The service reports an empty range with this type. Filter counts are rebuilt
                // from the previous data, and the "no expenses" state is shown.
                if (exception.Type == "DECLARATIONS_NOT_FOUND")
                {
                    PrepareFilterData();
                    HasDeclarations = false;
                }
                else
                {
                    // Any other HTTP error is shown as a toast, not as the error view.
                    _alertService.ShowToastAlert(exception.Message);
                }

                IsBusy = false;
            }
            catch (Exception exception)
            {
                // Errors that are not HTTP errors go to the error view unless token handling takes
                // them.
                if (await HandleTokenRequiredException(exception))
                {
                    return;
                }

                ShowErrorView(exception);
            }
            finally
            {
                Logger.Log("Exit", "FetchData", null);
            }

            // This is queued on the UI thread like the busy flag at the start, so the reset is
            // ordered after that earlier dispatch.
            if (Application.Current != null)
            {
                Application.Current.Dispatcher.Dispatch(() =>
                {
                    IsBusy = false;
                });
            }
        }

        /// <summary>
        /// Puts a progress-bar row at the top of the list for a save that is still running in the
        /// background, and switches the view out of its empty state. Any exception is swallowed.
        /// </summary>
        private void AddExpenseProgressingItems()
        {
            try
            {
                if (Declarations != null)
                {
                    // The placeholder carries only today's date in dd/MM/yyyy form and has no
                    // EntryNo or commands.
                    Declarations.Insert(0, new ExpenseDeclarationBindableModel(LocalizationService)
                    {
                        ShowProgressBar = true,
                        Item = new DeclarationModel() { Date = DateTime.Now.ToString("dd/MM/yyyy") }
                    });

                    if (!HasDeclarations)
                    {
                        HasDeclarations = true;
                    }
                }
                else
                {
                    // With no list yet, a new one is created holding just the placeholder.
                    Declarations = new ObservableCollection<ExpenseDeclarationBindableModel>()
                    {
                        new ExpenseDeclarationBindableModel(LocalizationService)
                        {
                            ShowProgressBar = true,
                            Item = new DeclarationModel() { Date = DateTime.Now.ToString("dd/MM/yyyy") }
                        }
                    };

                    HasDeclarations = true;
                }
            }
            catch
            {
            }
        }
    }
}
