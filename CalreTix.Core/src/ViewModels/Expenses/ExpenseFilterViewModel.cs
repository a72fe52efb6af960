using System.Collections.ObjectModel;
using System.Windows.Input;
using CommunityToolkit.Mvvm.ComponentModel;
using CalreTix.BusinessLogic.Models.Expenses;
using CalreTix.Core.BlockModels;
using CalreTix.Core.Services.Interfaces;
using CalreTix.Core.ViewModels.Base;
using Microsoft.Maui.Controls;

namespace CalreTix.Core.ViewModels.Expenses;

/// <summary>
/// Represents the view model for filtering expenses with selection-based UI logic.
/// </summary>
public partial class ExpenseFilterViewModel : BaseViewModel<ObservableCollection<ExpenseFilterModel>, bool>
{
    /// <summary>
    /// Represents the zero-based index of the "Custom" date range filter option
    /// within the filter items collection.
    /// </summary>
    private const int CustomDateRangeIndex = 14;

    /// <summary>
    /// Gets the header text for the filter dialog.
    /// </summary>
    public string Header => LocalizationService.GetLocalizedString("filter");

    /// <summary>
    /// The _is submitted
    /// </summary>
    private bool _isSubmitted;
    private readonly IColors _colors;

    /// <summary>
    /// The _is reset visible
    /// </summary>
    private bool _isResetVisible;

    /// <summary>
    /// Gets or sets a value indicating whether  is reset visible.
    /// </summary>
    public bool IsResetVisible
    {
        get => _isResetVisible;
        set
        {
            SetProperty(ref _isResetVisible, value);
            RaisePropertyChanged();
        }
    }

    /// <summary>
    /// The _filter items copy
    /// </summary>
    private ObservableCollection<ExpenseFilterModel> _filterItemsCopy;

    /// <summary>
    /// The _filter items
    /// </summary>
    private ObservableCollection<ExpenseFilterModel> _filterItems;

    /// <summary>
    /// Gets or sets the filter items.
    /// </summary>
    public ObservableCollection<ExpenseFilterModel> FilterItems
    {
        get => _filterItems;
        set
        {
            _filterItems = value;
            RaisePropertyChanged();
        }
    }

    /// <summary>
    /// The _is collapse
    /// </summary>
    private bool _isCollapse = true;

    /// <summary>
    /// Gets or sets a value indicating whether  is collapse.
    /// </summary>
    public bool IsCollapse
    {
        get => _isCollapse;
        set
        {
            SetProperty(ref _isCollapse, value);
        }
    }

    /// <summary>
    /// The _collapse text
    /// </summary>
    private string _collapseText;

    /// <summary>
    /// Gets or sets the collapse text.
    /// </summary>
    public string CollapseText
    {
        get => _collapseText;
        set
        {
            SetProperty(ref _collapseText, value);
        }
    }

    /// <summary>
    /// The _is custom date stack visible
    /// </summary>
    private bool _isCustomDateStatckVisible;

    /// <summary>
    /// Gets or sets a value indicating whether  is custom date stack visible.
    /// </summary>
    public bool IsCustomDateStatckVisible
    {
        get => _isCustomDateStatckVisible;
        set
        {
            SetProperty(ref _isCustomDateStatckVisible, value);
            RaisePropertyChanged();
        }
    }

    /// <summary>
    /// Gets or sets the mivarex end date picker vm.
    /// </summary>
    [ObservableProperty]
    private MivarexDatePickerBlockModel mivarexEndDatePickerVm;

    /// <summary>
    /// Gets or sets the mivarex start date picker vm.
    /// </summary>
    [ObservableProperty]
    private MivarexDatePickerBlockModel mivarexStartDatePickerVm;

    /// <summary>
    /// The _done button command
    /// </summary>
    private ICommand _doneButtonCommand;

    /// <summary>
    /// Gets the done button command.
    /// </summary>
    public ICommand DoneButtonCommand => _doneButtonCommand ??= new Command(() =>
    {
        try
        {
            // This flag is what stops RemoveTempSelection from rolling the edits back once the
            // dialog closes after a confirm.
            _isSubmitted = true;
            // Custom dates are kept only when the reset link is showing and the Custom item is
            // selected. Otherwise they are cleared, so a date range that is no longer selected is
            // not handed back with the confirmed filters.
            if (!IsResetVisible || !FilterItems[1].FilterItems[CustomDateRangeIndex].IsFilterItemSelected)
            {
                FilterItems[1].FilterItems[CustomDateRangeIndex].EndDate = null;
                FilterItems[1].FilterItems[CustomDateRangeIndex].StartDate = null;
            }
            // Passing true tells the caller that the filters were confirmed. Close below passes
            // false.
            NavigationService.CloseModelPage(this, true);
        }
        catch (Exception ex)
        {
            Logger.Log(ex.Message, "DoneButtonCommand");
        }
    });

    /// <summary>
    /// The _close command
    /// </summary>
    private ICommand _closeCommand;

    /// <summary>
    /// Gets the close command.
    /// </summary>
    public ICommand CloseCommand => _closeCommand ??= new Command(() =>
    {
        NavigationService.Close(this, false);
    });

    /// <summary>
    /// The _remove temp selection
    /// </summary>
    private ICommand _removeTempSelection;

    /// <summary>
    /// Gets the remove temp selection command.
    /// </summary>
    public ICommand RemoveTempSelection => _removeTempSelection ??= new Command(() =>
    {
        try
        {
            // Only a close without confirming reaches the restore. After Done, the edits made in
            // the dialog stay in FilterItems.
            if (!_isSubmitted)
            {
                // The same collection is cleared and refilled rather than replaced. FilterItems is
                // the instance passed to Prepare, so whoever holds it sees the restored selection.
                // The restored entries are new objects, and all their sections come back
                // collapsed.
                FilterItems.Clear();
                CopyFilterData(_filterItemsCopy, FilterItems);
            }
        }
        catch (Exception ex)
        {
            Logger.Log(ex);
        }
    });

    /// <summary>
    /// The _reset command
    /// </summary>
    private ICommand _resetCommand;

    /// <summary>
    /// Gets the rest command.
    /// </summary>
    public ICommand RestCommand => _resetCommand ??= new Command(ResetFilterData);

    /// <summary>
    /// The _collapse command
    /// </summary>
    private ICommand _collapseCommand;

    /// <summary>
    /// Gets the collapse command.
    /// </summary>
    public ICommand CollapseCommand => _collapseCommand ??= new Command(async () =>
    {
        // Toggle the collapse state based on the current collapse text
        IsCollapse = CollapseText == LocalizationService.GetLocalizedString("CollapseAll");

        // Notify that the collapse property has changed
        await RaisePropertyChanged(nameof(IsCollapse));

        // Update the collapse state of list items
        UpdateListItemIsCollapse(!IsCollapse);

        // Update the text to either "Expand All" or "Collapse All" based on the current state
        CollapseText = IsCollapse
            ? LocalizationService.GetLocalizedString("ExpandAll")
            : LocalizationService.GetLocalizedString("CollapseAll");
    });

    /// <summary>
    /// The _radio button click event
    /// </summary>
    private Command _radioButtonClickEvent;

    /// <summary>
    /// Gets the radio button command.
    /// </summary>
    public Command RadioButtonCommand => _radioButtonClickEvent ??= new Command<ExpenseFilterItemModel>(RadioButtonClickAction);

    /// <summary>
    /// The _checkbox button click event
    /// </summary>
    private Command _checkboxButtonClickEvent;

    /// <summary>
    /// Gets the checkbox button clic command.
    /// </summary>
    public Command CheckboxButtonClicCommand => _checkboxButtonClickEvent ??= new Command<ExpenseFilterItemModel>(CheckboxButtonClickAction);

    /// <summary>
    /// Radio buttons the click action using the specified selected item
    /// </summary>
    /// <param name="selectedItem">The selected item</param>
    private void RadioButtonClickAction(ExpenseFilterItemModel selectedItem)
    {
        try
        {
            foreach (var item in FilterItems[1].FilterItems)
            {
                if (item.FilterItemName == selectedItem.FilterItemName)
                {
                    // The item is matched by its display name, and its state is flipped rather
                    // than forced on. The other date ranges are not cleared here.
                    item.IsFilterItemSelected = !item.IsFilterItemSelected;
                }
            }

            // Any tap in the date range section marks it as changed, even when the result equals
            // the default.
            FilterItems[1].IsSelectionChanged = true;
            IsResetVisible = true;

            // Check if the selected item is "Custom" and update visibility accordingly
            if (selectedItem.FilterItemName == LocalizationService.GetLocalizedString("Custom"))
            {
                IsCustomDateStatckVisible = true;
            }
            else
            {
                IsCustomDateStatckVisible = false;
            }

        }
        catch (Exception ex)
        {
            Logger.Log(ex);
        }
    }

    /// <summary>
    /// Checkboxes the button click action using the specified category item
    /// </summary>
    /// <param name="categoryItem">The category item</param>
    private void CheckboxButtonClickAction(ExpenseFilterItemModel categoryItem)
    {
        try
        {
            var unSelectedFlag = false;
            foreach (var item in FilterItems[0].FilterItems)
            {
                if (item.FilterItemName == categoryItem.FilterItemName)
                {
                    item.IsFilterItemSelected = !item.IsFilterItemSelected;
                    if (!item.IsFilterItemSelected)
                        unSelectedFlag = true;
                }
            }
            // The category section counts as changed only when this toggle left the item
            // unselected. Re-ticking an item clears the flag, even if other categories are still
            // unticked.
            FilterItems[0].IsSelectionChanged = unSelectedFlag;
            // Reset stays visible while either section is marked as changed.
            IsResetVisible = unSelectedFlag || FilterItems[1].IsSelectionChanged;
        }
        catch (Exception ex)
        {
            Logger.Log(ex);
        }
    }

    /// <summary>
    /// Gets the start date selected command.
    /// </summary>
    public Command StartDateSelectedCommand
    {
        get
        {
            // A new command is built on each read. The command parameter must be a DateTime, or
            // the cast throws.
            return new Command((selectedDate) =>
            {
                SetStartDate((DateTime)selectedDate);
            });
        }
    }

    /// <summary>
    /// Gets the end date selected command.
    /// </summary>
    public Command EndDateSelectedCommand
    {
        get
        {
            return new Command((selectedDate) =>
            {
                SetEndDate((DateTime)selectedDate);
            });
        }
    }

    /// <summary>
    /// Updates the list item is collapse using the specified is section selected
    /// </summary>
    /// <param name="isSectionSelected">The is section selected</param>
    public async void UpdateListItemIsCollapse(bool isSectionSelected)
    {
        // Loop through each item in the collection and toggle its collapse state
        foreach (var item in new List<ExpenseFilterModel>(FilterItems))
        {
            item.IsSectionSelected = isSectionSelected;
            // Each section changes 300 ms after the previous one, giving a staggered animation.
            // For two sections, the second one changes about 300 ms after the first.
            await Task.Delay(300);
        }
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="ExpenseFilterViewModel"/> class.
    /// </summary>
    /// <param name="colors">The colors</param>
    /// <param name="serviceProvider">The service provider</param>
    public ExpenseFilterViewModel(IColors colors, IServiceProvider serviceProvider)
        : base(colors, serviceProvider)
    {
    }

    /// <summary>
    /// Asynchronously reloads data for the filter view.
    /// </summary>
    protected override async Task ReloadAsync()
    {
        Logger.Log("Enter");
        await Initialize();
        Logger.Log("Exit");
    }

    /// <summary>
    /// Prepares the _ implementation using the specified filters
    /// </summary>
    /// <param name="filters">The filters</param>
    public override void Prepare(ObservableCollection<ExpenseFilterModel> filters)
    {
        Logger.Log("Enter");
        // The snapshot is taken before the dialog changes anything. It is the state
        // RemoveTempSelection restores when the dialog is closed without Done.
        _filterItemsCopy = new ObservableCollection<ExpenseFilterModel>();
        CopyFilterData(filters, _filterItemsCopy);

        CollapseText = LocalizationService.GetLocalizedString("ExpandAll");
        // This runs before _filterItems is assigned, so FilterItems is not yet the passed
        // collection here. The same applies to the date pickers, which are only created by
        // InitializeBlockModels below.
        InitializeFilterGroup(filters);
        _filterItems = filters;
        RaisePropertyChanged(nameof(FilterItems));
        // The pickers start from the Custom item's stored dates. Setting FilterItems first is what
        // makes that item reachable.
        InitializeBlockModels();

        // When a filter arrives already changed from its defaults, the reset link stays offered
        // when the dialog reopens.
        if (filters[0].IsSelectionChanged || filters[1].IsSelectionChanged)
        {
            IsResetVisible = true;
        }
        Logger.Log("Exit");
    }

    /// <summary>
    /// Copies the filter data using the specified source
    /// </summary>
    /// <param name="source">The source</param>
    /// <param name="dest">The dest</param>
    private void CopyFilterData(ObservableCollection<ExpenseFilterModel> source, ObservableCollection<ExpenseFilterModel> dest)
    {
        Logger.Log("Enter");
        foreach (var item in source)
        {
            var tmpList = new List<ExpenseFilterItemModel>();
            foreach (var item2 in item.FilterItems)
            {
                tmpList.Add(new ExpenseFilterItemModel()
                {
                    FilterItemName = item2.FilterItemName,
                    FilterItemvalue = item2.FilterItemvalue,
                    IsFilterItemSelected = item2.IsFilterItemSelected,
                    StartDate = item2.StartDate,
                    EndDate = item2.EndDate
                });
            }
            // Only names, values, selection and dates are copied. Template type and group name are
            // not carried into the copy.
            dest.Add(new ExpenseFilterModel()
            {
                FilterSectionName = item.FilterSectionName,
                FilterItems = tmpList,
                IsSectionSelected = false,
                IsSelectionChanged = item.IsSelectionChanged
            });
        }
        Logger.Log("Exit");
    }

    /// <summary>
    /// Resets the filter data
    /// </summary>
    private void ResetFilterData()
    {
        Logger.Log("Enter");
        for (int i = 0; i < FilterItems.Count; i++)
        {
            FilterItems[i].IsSelectionChanged = false;
            // Iterate through the filters for each section
            for (int j = 0; j < FilterItems[i].FilterItems.Count; j++)
            {
                // Reset selects every category in section 0. In the date ranges, only "This and
                // last month" is selected.
                if (i == 0)
                {
                    FilterItems[i].FilterItems[j].IsFilterItemSelected = true;
                }
                else if (FilterItems[i].FilterItems[j].FilterItemName == LocalizationService.GetLocalizedString("ThisAndLastMonth"))
                {
                    FilterItems[i].FilterItems[j].IsFilterItemSelected = true;
                    IsCustomDateStatckVisible = false;
                    // Clearing the picker text together with hiding the custom stack makes the
                    // custom range look empty after a reset.
                    MivarexStartDatePickerVm.SelectedDateText = null;
                    MivarexEndDatePickerVm.SelectedDateText = null;
                }
                else
                {
                    FilterItems[i].FilterItems[j].IsFilterItemSelected = false;
                }
            }
        }
        RaisePropertyChanged(nameof(FilterItems));
        // After a reset the filters match the defaults, so the link is hidden until the next
        // change.
        IsResetVisible = false;
        Logger.Log("Exit");
    }

    /// <summary>
    /// Initializes the filter group using the specified filter data
    /// </summary>
    /// <param name="filterData">The filter data</param>
    private void InitializeFilterGroup(ObservableCollection<ExpenseFilterModel> filterData)
    {
        try
        {
            // This assumes section 0 holds the categories and section 1 holds the date ranges. The
            // templates and later indexes rely on that order.
            if (filterData?.Count > 0)
            {
                // Set the template type for the first group
                filterData[0].TemplateType = MivarexDataTemplate.CircularCategories;
                // Set the template type for the second group (date range selection)
                filterData[1].TemplateType = MivarexDataTemplate.RadioGroup;

                // Iterate over the filter items in the second group (e.g., "Today", "Custom")
                foreach (var item in filterData[1]?.FilterItems)
                {
                    // Giving every date item the section name as its group lets the radio group
                    // treat them as one set.
                    item.FilterGroup = filterData[1].FilterSectionName; // Set the group name

                    // The visibility is rewritten for every item in the group, so the value left
                    // at the end comes from the last item.
                    if (item.FilterItemName == LocalizationService.GetLocalizedString("Custom") && item.IsFilterItemSelected)
                    {
                        IsCustomDateStatckVisible = true; // Show custom date picker section
                    }
                    else
                    {
                        IsCustomDateStatckVisible = false;
                    }

                    // For the "Custom" filter item, set the start and end date based on available data
                    if (item.FilterItemName == LocalizationService.GetLocalizedString("Custom"))
                    {
                        if(item.StartDate.HasValue)
                            SetStartDate(item.StartDate);
                        if (item.EndDate.HasValue)
                            SetEndDate(item.EndDate);
                    }
                }
            }
        }
        catch (Exception ex)
        {
            Logger.LogException(ex);
        }
    }

    /// <summary>
    /// Sets the end date using the specified date value
    /// </summary>
    /// <param name="dateValue">The date value</param>
    public void SetEndDate(DateTime? dateValue)
    {

        MivarexEndDatePickerVm.SelectedDate = dateValue;
        // Without at least two sections there is no date range list to store into, so only the
        // picker is updated.
        if (FilterItems != null && FilterItems.Count > 1)
        {
            FilterItems[1].FilterItems[CustomDateRangeIndex].EndDate = dateValue;
        }
    }

    /// <summary>
    /// Sets the start date using the specified date value
    /// </summary>
    /// <param name="dateValue">The date value</param>
    public void SetStartDate(DateTime? dateValue)
    {
        MivarexStartDatePickerVm.SelectedDate = dateValue;
        if (FilterItems != null && FilterItems.Count > 1)
        {
            FilterItems[1].FilterItems[CustomDateRangeIndex].StartDate = dateValue;
        }
    }

    /// <summary>
    /// Initializes the block models
    /// </summary>
    public void InitializeBlockModels()
    {
        MivarexStartDatePickerVm = new MivarexDatePickerBlockModel(LocalizationService, Logger)
        {
            PlaceholderText = LocalizationService.GetLocalizedString("From"),
            DateChangedCommand = StartDateSelectedCommand,
            SelectedDate = (DateTime?)FilterItems[1].FilterItems[CustomDateRangeIndex].StartDate
        };

        MivarexEndDatePickerVm = new MivarexDatePickerBlockModel(LocalizationService, Logger)
        {
            PlaceholderText = LocalizationService.GetLocalizedString("To"),
            DateChangedCommand = EndDateSelectedCommand,
            SelectedDate = (DateTime?)FilterItems[1].FilterItems[CustomDateRangeIndex].EndDate
        };
    }
}
