/*
 * Drives the search job filter screen by turning the parent search view model's available filters
 * and saved choices into bindable filter groups, recording the user's clicks and sending the
 * combined choice back to the parent for a new search. Prepare stores the parent in Tuple1 and
 * builds FilterGroups: the sort group first, then distance, then the filters in a per-country
 * configured order. Each radio or checkbox click updates the shared list _returnFilterDetails, and
 * RefreshResults turns it into a Filters request, awaits the parent's search, then calls Prepare
 * again. So every click rebuilds the whole list, and Prepare must run before ViewAppearing.
 */
using static CalreTix.BusinessLogic.Constants;
using CalreTix.BusinessLogic.Exceptions;
using CalreTix.BusinessLogic.Models.Configuration;
using CalreTix.BusinessLogic.Models.SearchJob;
using CalreTix.BusinessLogic.Services.Interfaces;
using CalreTix.Core.Models.Bindable;
using CalreTix.Core.Models.Parameters;
using CalreTix.Core.Services.Interfaces;
using CalreTix.Core.ViewModels.Base;
using System.Collections;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows.Input;

namespace CalreTix.Core.ViewModels.SearchJobManagement
{
    /// <summary>
    /// The generic argument is what Prepare receives: Item1 is the parent view model that owns the
    /// search and its results, and Item2 is the current sort value, used to preselect a sort
    /// option.
    /// </summary>
    public class SearchJobDetailFilterViewModel : BaseViewModel<Tuple<SearchJobSetViewModel, string>>
    {
        /// <summary>
        /// Working list of chosen groups, each entry holding only that group's chosen categories.
        /// The click paths keep at most one entry per group name: checkbox clicks replace an
        /// existing entry, and radio clicks remove it before adding a new one. After the first
        /// click SelectedFilterGroups refers to this same list, so clearing either one clears both.
        /// </summary>
        List<FilterGroupBindableModel> _returnFilterDetails = new List<FilterGroupBindableModel>();
        /// <summary>
        /// Input read by RefreshResults. It starts as its own empty list and is later set to refer
        /// to _returnFilterDetails itself, not to a copy of it.
        /// </summary>
        List<FilterGroupBindableModel> _selectedFilterGroups = new List<FilterGroupBindableModel>();
        /// <summary>
        /// Supplies the per-country filter order that Prepare reads from FilterConfigurations.
        /// </summary>
        private readonly IConfigurationService _configurationService;

        #region Properties

        /// <summary>
        /// Localized title, looked up again on every read.
        /// </summary>
        public string Header => LocalizationService.GetLocalizedString("filter");

        private bool _isSubmitVisible;
        /// <summary>
        /// Turned on by either click handler; nothing in this class turns it off again.
        /// </summary>
        public bool IsSubmitVisible
        {
            get { return _isSubmitVisible; }
            set
            {
                SetProperty(ref _isSubmitVisible, value);
            }
        }

        private bool _isResetVisible;
        /// <summary>
        /// Shown after any accepted click and when ViewAppearing finds a saved selection;
        /// RestCommand hides it again.
        /// </summary>
        public bool IsResetVisible
        {
            get { return _isResetVisible; }
            set
            {
                SetProperty(ref _isResetVisible, value);
            }
        }

        private Filters _filters;
        /// <summary>
        /// Available options for each filter, taken from the parent's SearchJobsModel in Prepare.
        /// PopulateFilterGroup uses these same category lists as group Categories and writes
        /// display flags onto them, so those flags also show through this object.
        /// </summary>
        public Filters Filters
        {
            get { return _filters; }
            set
            {
                SetProperty(ref _filters, value);
            }
        }

        private Filters _selectedFilters;
        /// <summary>
        /// Saved selection from the parent's SearchJobsModel. PopulateFilterGroup marks categories
        /// from it and SetupAlreadySelectedFilters seeds the working list from it. When it is null,
        /// PopulateFilterGroup skips both restoring choices and marking default keys.
        /// </summary>
        public Filters SelectedFilters
        {
            get { return _selectedFilters; }
            set
            {
                SetProperty(ref _selectedFilters, value);
            }
        }

        public List<FilterGroupBindableModel> SelectedFilterGroups
        {
            get => _selectedFilterGroups;
            set => SetProperty(ref _selectedFilterGroups, value);
        }

        private ObservableCollection<FilterGroupBindableModel> _filtergroups = new();
        /// <summary>
        /// Groups bound to the view, in display order. The click handlers find a group here by
        /// matching its FilterName to the clicked category's CategoryType.
        /// </summary>
        public ObservableCollection<FilterGroupBindableModel> FilterGroups
        {
            get => _filtergroups;
            set => SetProperty(ref _filtergroups, value);
        }

        /// <summary>
        /// Holds the last Prepare argument. Item1, the parent, is read by the reset, search and
        /// rebuild code, and Item2 is read when the sort group is built.
        /// </summary>
        public Tuple<SearchJobSetViewModel, string> Tuple1;
        #endregion Properties

        #region Commands

        public string DisabilityInfoIconText
        {
            get => LocalizationService.GetLocalizedString("disabilityinfo");
        }

        public ICommand DisabilityIconClickCommand
        {
            get
            {
                // Unlike the cached commands below, this getter creates a new Command on every
                // read. Running it shows a tooltip popup with the localized disability text.
                return new Command(async () =>
                {
                    string toolTipText = DisabilityInfoIconText;
                    var toolTipViewParameterModel = new ToolTipViewParameterModel(toolTipText, false, true, false);
                    await NavigationService.ShowPopupAsync<ToolTipPageViewModel>(viewModel =>
                    {
                        viewModel.Prepare(toolTipViewParameterModel);
                    }, new PopupClear { ReturnData = ReturnButton.Clear });
                });
            }
        }

        /// <summary>
        /// FilterName of the group most recently changed by a click. It decides which section stays
        /// open after a rebuild, which entry CheckRadioState deselects, and it is passed to the
        /// parent. It is null until the first click, and RestCommand sets it to empty, which
        /// RefreshResults treats differently from null.
        /// </summary>
        public string LastSelectedFilter { get; set; }
        private ICommand _closeCommand;
        /// <summary>
        /// Created once on first read. It closes this view model and returns nothing to the caller.
        /// </summary>
        public ICommand CloseCommand => _closeCommand ??= new Command(() => NavigationService.Close(this));

        private ICommand _navigateToSearchCommand;
        /// <summary>
        /// Does the same as CloseCommand, because each click has already run the search.
        /// </summary>
        public ICommand NavigateToSearchCommand => _navigateToSearchCommand ??= new Command(() => NavigationService.Close(this));

        private ICommand _restCommand;
        /// <summary>
        /// Reset clears the visible groups, the working selection and the parent's saved selection,
        /// then runs a search with no filter groups. Because LastSelectedFilter is then empty,
        /// RefreshResults falls back to the parent's default radius when the parent has a location.
        /// RefreshResults rebuilds FilterGroups through Prepare, so clearing it here only empties
        /// the view while the search runs.
        /// </summary>
        public ICommand RestCommand => _restCommand ??= new Command(async () =>
        {
            // IsBusy covers the whole reset, including the search and the rebuild.
            IsBusy = true;
            FilterGroups.Clear();
            SelectedFilterGroups.Clear();
            _returnFilterDetails.Clear();
            this.LastSelectedFilter = string.Empty;
            Tuple1.Item1.SearchJobsModel.SelectedFilters = null;
            await RefreshResults();
            await Task.CompletedTask;
            // Hidden only after the awaited search returns.
            this.IsResetVisible = false;
            IsBusy = false;
        });

        private Command? _radioButtonClickEvent;
        /// <summary>
        /// Declared as Command but built as Command&lt;Category&gt;, so the view must pass the
        /// clicked Category as the command parameter.
        /// </summary>
        public Command RadioButtonClickEvent => _radioButtonClickEvent ??= new Command<Category>(RadioButtonClickEventAction);

        private Command? _checkboxButtonClickEvent;
        /// <summary>
        /// Same pattern for checkbox groups: the parameter is the toggled Category.
        /// </summary>
        public Command CheckBoxButtonClickEvent => _checkboxButtonClickEvent ??= new Command<Category>(CheckButtonClickEventAction);

        /// <summary>
        /// Converts the working selection into a Filters request, asks the parent to search with
        /// it, then rebuilds this screen from the parent's updated filters. A group missing from
        /// SelectedFilterGroups leaves its property null. A group whose boxes were all unticked
        /// passes an empty list instead.
        /// </summary>
        public async Task RefreshResults()
        {
            Logger.Log(StringConstants.Enter, nameof(RefreshResults));
            // Each lookup takes the first entry with that exact name, which must match the nameof
            // names PopulateFilterGroup assigns. The distance group is stored under the name
            // LocationDistance but is sent as SelectedDistance.
            var filter = new Filters
            {
                Cities = SelectedFilterGroups.Find(a => a.FilterName == "Cities")?.Categories,
                Municipality = SelectedFilterGroups.Find(a => a.FilterName == "Municipality")?.Categories,
                Company = SelectedFilterGroups.Find(a => a.FilterName == "Company")?.Categories,
                ContractType = SelectedFilterGroups.Find(a => a.FilterName == "ContractType")?.Categories,
                County = SelectedFilterGroups.Find(a => a.FilterName == "County")?.Categories,
                Education = SelectedFilterGroups.Find(a => a.FilterName == "Education")?.Categories,
                EmploymentType = SelectedFilterGroups.Find(a => a.FilterName == "EmploymentType")?.Categories,
                ExperienceLevel = SelectedFilterGroups.Find(a => a.FilterName == "ExperienceLevel")?.Categories,
                Industries = SelectedFilterGroups.Find(a => a.FilterName == "Industries")?.Categories,
                ShowDisabilityIcon = SelectedFilterGroups.Find(a => a.FilterName == "ShowDisabilityIcon")?.Categories,
                JobOfferType = SelectedFilterGroups.Find(a => a.FilterName == "JobOfferType")?.Categories,
                JobTypes = SelectedFilterGroups.Find(a => a.FilterName == "JobTypes")?.Categories,
                ManagementLevel = SelectedFilterGroups.Find(a => a.FilterName == "ManagementLevel")?.Categories,
                SalaryRangeLevels = SelectedFilterGroups.Find(a => a.FilterName == "SalaryRangeLevels")?.Categories,
                Specialization = SelectedFilterGroups.Find(a => a.FilterName == "Specialization")?.Categories,
                ScheduleType = SelectedFilterGroups.Find(a => a.FilterName == "ScheduleType")?.Categories,
                WorkingHours = SelectedFilterGroups.Find(a => a.FilterName == "WorkingHours")?.Categories,
                RemoteJobs = SelectedFilterGroups.Find(a => a.FilterName == "RemoteJobs")?.Categories,
                Sectors = SelectedFilterGroups.Find(a => a.FilterName == "Sectors")?.Categories,
                PublicationDates = SelectedFilterGroups.Find(a => a.FilterName == "PublicationDates")?.Categories,
                SelectedDistance = SelectedFilterGroups.Find(a => a.FilterName == "LocationDistance")?.Categories,
            };

            // Radius comes from the first chosen distance category's Value. For example, a Value
            // of "25" gives Radius 25, while a non-numeric Value leaves Radius at its default.
            if (filter.SelectedDistance != null && filter.SelectedDistance.Count > 0)
            {
                if (int.TryParse(filter.SelectedDistance.FirstOrDefault().Value, out int radius))
                {
                    filter.Radius = radius;
                }
            }
            else if (this.LastSelectedFilter == string.Empty && Tuple1.Item1.Filters != null && Tuple1.Item1.Filters.HasLocation)
            {
                // Reached only when no distance is chosen, LastSelectedFilter is exactly empty and
                // the parent reports a location. In this class only RestCommand sets it to empty;
                // a null value, as before any click, does not match.
                filter.Radius = Tuple1.Item1.GetDefaultRadius();
            }

            // The sort group's FilterName is the localized sort-order text set in PouploateSortBy,
            // so it is looked up by that same localized string, not by a fixed name.
            var sortorderselction = SelectedFilterGroups.Find(a => a.FilterName == LocalizationService.GetLocalizedString(StringConstants.SortOrder))?.Categories;
            if (sortorderselction != null && sortorderselction.Count > 0)
            {
                // Only the first chosen sort option is sent, as a one-element list.
                filter.SortOrder = new()
                    {
                        new SortOption()
                        {
                            Key = sortorderselction[0].Key,
                            Value = sortorderselction[0].Value
                        }
                    };

                // When no sort option is chosen, SortOptions keeps its earlier value, and that
                // value is still sent below.
                this.SortOptions = sortorderselction.FirstOrDefault().Value;
            }

            // The parent receives the filters, the sort value and the name of the group that
            // changed last.
            var result = new Tuple<Filters, string, string>(filter, this.SortOptions, LastSelectedFilter);
            Logger.Log(StringConstants.Exit, nameof(RefreshResults));
            // The search must finish before the rebuild so that Prepare reads the parent's updated
            // filters.
            await Tuple1.Item1.RefreshResults(result);
            FilterGroups.Clear();
            // Prepare is async void and is not awaited, but its try block contains no await. So
            // FilterGroups is fully rebuilt before this method returns, unless Prepare throws.
            Prepare(Tuple1.Item1.UpdateFilters);
        }
        #endregion
        /// <summary>
        /// Colour service handed to the base class and also kept here.
        /// </summary>
        readonly IColors _colors;
        /// <summary>
        /// Dependencies come from the container; no filter state exists until Prepare runs.
        /// </summary>
        public SearchJobDetailFilterViewModel
        (
            IColors colors,
            IServiceProvider serviceProvider,
            IConfigurationService configuration
        ) : base(colors, serviceProvider)
        {
            _colors = colors;
            _configurationService = configuration;
        }

        /// <summary>
        /// A query containing the ReturnValue key only sets IsAvoidReload and is not passed to the
        /// base. Any other non-empty query goes to the base, and a null or empty query does
        /// nothing.
        /// </summary>
        public override void ApplyQueryAttributes(IDictionary<string, object> query)
        {
            if (query != null && query.Count > 0)
            {
                if (query.ContainsKey("ReturnValue"))
                {
                    IsAvoidReload = true;
                }
                else
                    base.ApplyQueryAttributes(query);
            }
        }

        bool _isCollapse;
        /// <summary>
        /// Button caption that holds either the localized ExpandAll or CollapseAll text.
        /// CollapseCommand reads it to decide the next state.
        /// </summary>
        public string CollapseText
        {
            get { return _collapseText; }
            set
            {
                SetProperty(ref _collapseText, value);
            }
        }

        /// <summary>
        /// Sort value sent to the parent. RefreshResults updates it only when the sort group has a
        /// chosen option.
        /// </summary>
        public string SortOptions
        {
            get { return _sortOptions; }
            set
            {
                SetProperty(ref _sortOptions, value);
            }
        }

        /// <summary>
        /// True when sections are collapsed; each section's IsSectionSelected receives the inverse.
        /// </summary>
        public bool IsCollapse
        {
            get { return _isCollapse; }
            set
            {
                SetProperty(ref _isCollapse, value);
            }
        }

        /// <summary>
        /// False while Prepare rebuilds FilterGroups and set to true at its end. Both click
        /// handlers ignore clicks while it is false, so a click cannot act on a half-built list. It
        /// stays false if Prepare throws.
        /// </summary>
        public bool IsListBinded
        {
            get { return _isListBinded; }
            set { SetProperty(ref _isListBinded, value); }
        }

        public bool IsListExpanded
        {
            get { return _isListExpanded; }
            set { SetProperty(ref _isListExpanded, value); }
        }

        string _collapseText; string? _sortOptions; bool _isListBinded; bool _isListExpanded;

        /// <summary>
        /// Reseeds the working selection from the saved selection each time the view appears,
        /// dropping entries from earlier clicks.
        /// </summary>
        public override void ViewAppearing()
        {
            IsBusy = true;
            Logger.Log(StringConstants.Enter, nameof(ViewAppearing));
            base.ViewAppearing();
            // Depends on SelectedFilters having been set by an earlier Prepare.
            SetupAlreadySelectedFilters();
            Logger.Log(StringConstants.Exit, nameof(ViewAppearing));
            IsBusy = false;
        }

        /// <summary>
        /// Adds only logging around the base call.
        /// </summary>
        public override void ViewAppeared()
        {
            Logger.Log(StringConstants.Enter, nameof(ViewAppeared));
            base.ViewAppeared();
            Logger.Log(StringConstants.Exit, nameof(ViewAppeared));
        }
        /// <summary>
        /// Handles a tap in a single-choice group. Taps on disabled categories, such as sort
        /// options flagged IsDisabled, are ignored, as are taps during a rebuild.
        /// </summary>
        private void RadioButtonClickEventAction(Category categoryitem)
        {
            if (IsListBinded && categoryitem.IsEnabled)
            {
                Logger.Log(StringConstants.Enter, nameof(RadioButtonClickEventAction));
                // Both buttons appear as soon as a click is accepted, before the search runs.
                IsResetVisible = true;
                IsSubmitVisible = true;
                // The category's CategoryType is its group's FilterName, set in
                // PopulateFilterGroup and PouploateSortBy, and that is how the group is found.
                var clickedSection = FilterGroups.FirstOrDefault(m => m.FilterName == categoryitem.CategoryType);
                var clickedGroupIndex = FilterGroups.IndexOf(clickedSection);
                var clickedCatIndex = clickedSection.Categories.IndexOf(categoryitem);
                // Both indices come from the same lists they are used on below, so they resolve
                // back to the clicked group and category.
                Tuple<int, int> indexPath = Tuple.Create(clickedGroupIndex, clickedCatIndex);

                int getCurrentFilterIndex = indexPath.Item1;
                var getcurrentFilter = FilterGroups[getCurrentFilterIndex];
                var getcurrentcategorylist = FilterGroups[getCurrentFilterIndex].Categories;

                UpdateRadioButtonCell(indexPath, getcurrentFilter, getcurrentcategorylist);
                Logger.Log(StringConstants.Exit, nameof(RadioButtonClickEventAction));
            }
        }

        /// <summary>
        /// Replaces the group's entry in the working list: it drops any old entry for the group,
        /// then adds one holding only the clicked category and runs the search. Any exception
        /// thrown here is swallowed, leaving only the exit log.
        /// </summary>
        void UpdateRadioButtonCell(Tuple<int, int> indexPath, FilterGroupBindableModel filterGroupBindableModel, List<Category> getcurrentcategorylist)
        {
            Logger.Log(StringConstants.Enter, nameof(UpdateRadioButtonCell));
            try
            {
                int catPath = indexPath.Item2;

                // Removing first keeps a radio group to a single entry. Without it every click
                // would add another entry, and RefreshResults' Find would keep returning the
                // oldest one.
                CheckAlredaySelected(filterGroupBindableModel, getcurrentcategorylist[catPath]);
                CheckRadioState(filterGroupBindableModel.Categories[catPath], filterGroupBindableModel);
                return;
            }
            catch (Exception)
            {
            }
            finally
            {
                Logger.Log(StringConstants.Exit, nameof(UpdateRadioButtonCell));
            }
        }


        /// <summary>
        /// Handles a tap in a multi-choice group: it flips the tapped category's IsSelected, then
        /// rebuilds the group's entry from all ticked categories.
        /// </summary>
        private void CheckButtonClickEventAction(Category item)
        {
            if (IsListBinded)
            {
                Logger.Log(StringConstants.Enter, nameof(CheckButtonClickEventAction));
                IsResetVisible = true;
                IsSubmitVisible = true;
                FilterGroupBindableModel clickedGroup = FilterGroups.Where(m => m.FilterName == item.CategoryType).FirstOrDefault();
                int clickedGroupIndex = FilterGroups.IndexOf(clickedGroup);
                int clickedCatIndex = clickedGroup.Categories.IndexOf(item);
                Tuple<int, int> indexPath = Tuple.Create(clickedGroupIndex, clickedCatIndex);

                int getCurrentFilterIndex = indexPath.Item1;
                var getCurrentFilter = FilterGroups[getCurrentFilterIndex];

                // Toggling before CheckBoxSelectedItem reads IsSelected makes the clicked box
                // count in the new entry; tapping a ticked box unticks it.
                getCurrentFilter.Categories[indexPath.Item2].IsSelected = !getCurrentFilter.Categories[indexPath.Item2].IsSelected;

                CheckBoxSelectedItem(getCurrentFilter);
                Logger.Log(StringConstants.Exit, nameof(CheckButtonClickEventAction));
            }
        }

        /// <summary>
        /// Replaces or adds the group's working entry with its ticked categories, records the group
        /// as last changed and runs the search. Example: ticking A and B in JobTypes gives the
        /// entry JobTypes: [A, B]. Unticking every box leaves an entry with an empty list, not no
        /// entry.
        /// </summary>
        public async void CheckBoxSelectedItem(FilterGroupBindableModel item)
        {
            Logger.Log(StringConstants.Enter, nameof(CheckBoxSelectedItem));

            // The group's entry in the working list, which is a separate object from the visible
            // group passed in.
            FilterGroupBindableModel otherFilter = _returnFilterDetails.Find(a => a.FilterName == item.FilterName);
            // Keeps only ticked categories, in the group's own order.
            var selectedItem = item.Categories.Where(s => s.IsSelected == true).ToList();

            if (otherFilter == null)
            {
                FilterGroupBindableModel newItem = new FilterGroupBindableModel();
                newItem.Categories = selectedItem;
                newItem.FilterName = item.FilterName;
                _returnFilterDetails.Add(newItem);
            }
            else
            {
                otherFilter.Categories = selectedItem;
            }

            // SelectedFilterGroups now refers to the working list itself, so later changes to
            // _returnFilterDetails show there without another assignment.
            SelectedFilterGroups = _returnFilterDetails;
            LastSelectedFilter = item.FilterName;

            // Busy only while the search and rebuild run.
            IsBusy = true;
            await RefreshResults();

            IsBusy = false;
            Logger.Log(StringConstants.Exit, nameof(CheckBoxSelectedItem));
        }

        private ICommand _collapseCommand;
        /// <summary>
        /// Toggles every section together. Trace from the state Prepare leaves: CollapseText is
        /// ExpandAll, so IsCollapse becomes false, every section's IsSectionSelected becomes true
        /// and the caption changes to CollapseAll. The next tap reverses each step.
        /// </summary>
        public ICommand CollapseCommand => _collapseCommand ??= new Command(() =>
        {
            IsCollapse = CollapseText == LocalizationService.GetLocalizedString(StringConstants.CollapseAll);
            RaisePropertyChanged(nameof(IsCollapse));
            UpdateFilterIsCollapse(!IsCollapse);
            CollapseText = IsCollapse ? LocalizationService.GetLocalizedString(StringConstants.ExpandAll) : LocalizationService.GetLocalizedString(StringConstants.CollapseAll);
        });

        /// <summary>
        /// Writes the value to IsSectionSelected on every current group. Callers pass the inverse
        /// of IsCollapse, so true opens the sections.
        /// </summary>
        public void UpdateFilterIsCollapse(bool isSelectedFilter)
        {
            foreach (var filterGroupBindableModel in FilterGroups)
            {
                filterGroupBindableModel.IsSectionSelected = isSelectedFilter;
            }
        }

        /// <summary>
        /// Initialize the ViewModel
        /// </summary>
        /// <param name="tuple">Parameters required for the intialization</param>
        public override async void Prepare(Tuple<SearchJobSetViewModel, string> tuple)
        {
            // Runs both on first display and after every search, because RefreshResults calls it
            // with the parent's updated filters. Nothing in the try block awaits, so the whole
            // build finishes before the method returns to its caller.
            try
            {
                IsBusy = true;
                Logger.Log(StringConstants.Enter, nameof(Prepare));
                // Other members read Item1 from here, so it is stored before anything else.
                Tuple1 = tuple;

                IsCollapse = true;

                // Blocks click handlers until the list below is complete.
                IsListBinded = false;

                this.CollapseText = LocalizationService.GetLocalizedString(StringConstants.ExpandAll);

                // At this point FilterGroups still holds the previous collection, which is
                // replaced two lines below. The new groups get their IsSectionSelected from
                // SetSelectedCategoriesInFilter instead.
                UpdateFilterIsCollapse(!IsCollapse);

                //Filters from API response
                Filters = Tuple1.Item1.SearchJobsModel.Filters;
                // Saved choices, used while each group is built below.
                SelectedFilters = Tuple1.Item1.SearchJobsModel.SelectedFilters;
                // A new collection on each run, so groups from the previous run are dropped rather
                // than merged.
                FilterGroups = new ObservableCollection<FilterGroupBindableModel>();

                // The sort group goes first, and only when the response lists at least one sort
                // option.
                if (Filters?.SortOrder != null)
                {
                    if (Filters?.SortOrder.Count > 0)
                        PouploateSortBy();
                }
                // Distance always comes second, ahead of the configured order. PopulateFilterGroup
                // skips it when there are no distance options.
                PopulateFilterGroup(Filters?.LocationDistance, nameof(Filters.LocationDistance));

                // The order is a comma-separated list of filter names for the parent's Country. A
                // missing or empty entry falls back to the configuration whose Country is Default.
                var filterOrder = _configurationService.Configuration.FilterConfigurations.
                    Find(m => m.Country == Tuple1.Item1.Country)?.FilterOrder ?? string.Empty;

                if (string.IsNullOrEmpty(filterOrder))
                {
                    filterOrder = _configurationService.Configuration.FilterConfigurations.
                    Find(m => m.Country == "Default")?.FilterOrder.ToString() ?? string.Empty;
                }

                // Names are compared exactly, so an unknown name, or one with surrounding spaces,
                // adds no group. An empty order string splits into one empty name, leaving only
                // the sort and distance groups. A name listed twice adds two groups that share one
                // category list.
                var filters = filterOrder.Split(',').ToList();
                foreach (var filter in filters)
                {
                    switch (filter)
                    {
                        case nameof(Filters.RemoteJobs):
                            {
                                PopulateFilterGroup(Filters?.RemoteJobs, nameof(Filters.RemoteJobs));
                                break;
                            }
                        case nameof(Filters.Industries):
                            {
                                PopulateFilterGroup(Filters?.Industries, nameof(Filters.Industries));
                                break;
                            }
                        case nameof(Filters.JobTypes):
                            {
                                PopulateFilterGroup(Filters?.JobTypes, nameof(Filters.JobTypes));
                                break;
                            }
                        case nameof(Filters.WorkingHours):
                            {
                                PopulateFilterGroup(Filters?.WorkingHours, nameof(Filters.WorkingHours));
                                break;
                            }
                        case nameof(Filters.ShowDisabilityIcon):
                            {
                                PopulateFilterGroup(Filters?.ShowDisabilityIcon, nameof(Filters.ShowDisabilityIcon));
                                break;
                            }
                        case nameof(Filters.SalaryRangeLevels):
                            {
                                PopulateFilterGroup(Filters?.SalaryRangeLevels, nameof(Filters.SalaryRangeLevels));
                                break;
                            }
                        case nameof(Filters.Specialization):
                            {
                                PopulateFilterGroup(Filters?.Specialization, nameof(Filters.Specialization));
                                break;
                            }
                        case nameof(Filters.ScheduleType):
                            {
                                PopulateFilterGroup(Filters?.ScheduleType, nameof(Filters.ScheduleType));
                                break;
                            }
                        case nameof(Filters.ExperienceLevel):
                            {
                                PopulateFilterGroup(Filters?.ExperienceLevel, nameof(Filters.ExperienceLevel));
                                break;
                            }
                        case nameof(Filters.Education):
                            {
                                PopulateFilterGroup(Filters?.Education, nameof(Filters.Education));
                                break;
                            }
                        case nameof(Filters.ManagementLevel):
                            {
                                PopulateFilterGroup(Filters?.ManagementLevel, nameof(Filters.ManagementLevel));
                                break;
                            }
                        case nameof(Filters.Municipality):
                            {
                                PopulateFilterGroup(Filters?.Municipality, nameof(Filters.Municipality));
                                break;
                            }
                        case nameof(Filters.County):
                            {
                                PopulateFilterGroup(Filters?.County, nameof(Filters.County));
                                break;
                            }
                        case nameof(Filters.Company):
                            {
                                PopulateFilterGroup(Filters?.Company, nameof(Filters.Company));
                                break;
                            }
                        case nameof(Filters.Cities):
                            {
                                PopulateFilterGroup(Filters?.Cities, nameof(Filters.Cities));
                                break;
                            }
                        case nameof(Filters.ContractType):
                            {
                                PopulateFilterGroup(Filters?.ContractType, nameof(Filters.ContractType));
                                break;
                            }
                        case nameof(Filters.EmploymentType):
                            {
                                PopulateFilterGroup(Filters?.EmploymentType, nameof(Filters.EmploymentType));
                                break;
                            }
                        case nameof(Filters.JobOfferType):
                            {
                                PopulateFilterGroup(Filters?.JobOfferType, nameof(Filters.JobOfferType));
                                break;
                            }
                        case nameof(Filters.Sectors):
                            {
                                PopulateFilterGroup(Filters?.Sectors, nameof(Filters.Sectors));
                                break;
                            }
                        case nameof(Filters.PublicationDates):
                            {
                                PopulateFilterGroup(Filters?.PublicationDates, nameof(Filters.PublicationDates));
                                break;
                            }
                    }
                }
                // Clicks are enabled only once every group is in place.
                IsListBinded = true;
                IsBusy = false;
                Logger.Log(StringConstants.Exit, nameof(Prepare));
                IsBusy = false;
            }
            catch (CustomHttpRequestException customHttpRequestException)
            {
                // A token problem is handled by the base class and ends the method here; otherwise
                // the error is logged and an error view is shown.
                if (await HandleTokenRequiredException(customHttpRequestException))
                {
                    return;
                }
                Logger.LogException(customHttpRequestException);
                ShowErrorView(customHttpRequestException);
            }
            catch (Exception ex)
            {
                // Other failures, including a non-numeric distance Value in PopulateFilterGroup,
                // are only logged after the same token check. The screen keeps whatever groups
                // were added before the failure, and clicks stay disabled.
                IsBusy = false;
                if (await HandleTokenRequiredException(ex))
                {
                    return;
                }
                Logger.Log(ex);
            }
        }

        /// <summary>
        /// Builds the toggle-style sort group from Filters.SortOrder. Its FilterName and each
        /// category's CategoryType are the localized sort-order text, which RefreshResults and the
        /// radio handler use to find it. An option is preselected when Tuple1.Item2 equals its
        /// Value or its Name. Disabled options are still added but marked as not enabled, so the
        /// radio handler ignores them.
        /// </summary>
        private void PouploateSortBy()
        {
            Logger.Log(StringConstants.Enter, nameof(PouploateSortBy));
            FilterGroupBindableModel sortBy = new FilterGroupBindableModel()
            {
                FilterType = FilterType.Toggle,
                SelectedValues = Tuple1.Item2,
                IsSectionSelectedValues = !string.IsNullOrEmpty(Tuple1.Item2),
                FilterName = LocalizationService.GetLocalizedString(StringConstants.SortOrder),
                FilterNameDisplayText = LocalizationService.GetLocalizedString(StringConstants.SortOrder),
                Categories = new()
            };
            // Prepare calls this only after checking that SortOrder is non-null and non-empty.
            foreach (var sortOption in Filters.SortOrder)
            {
                sortBy.Categories.Add(new Category()
                {
                    Key = sortOption.Key,
                    Value = sortOption.Value,
                    IsSelected = Tuple1.Item2 == sortOption.Value || (Tuple1.Item2 == sortOption.Name),
                    CategoryType = sortBy.FilterName,
                    IsEnabled = !sortOption.IsDisabled
                });
            }
            FilterGroups.Add(sortBy);
            Logger.Log(StringConstants.Exit, nameof(PouploateSortBy));
        }

        /// <summary>
        /// Adds one group for a filter that has at least one option and marks its saved or default
        /// choices; a null or empty option list adds nothing. The option list itself becomes the
        /// group's Categories, so the flags written below land on the same Category objects held by
        /// Filters.
        /// </summary>
        private void PopulateFilterGroup(List<Category> categories, string filterName)
        {
            Logger.Log(StringConstants.Enter, nameof(PopulateFilterGroup));
            if (categories != null && categories.Count > 0)
            {
                var filterObj = new FilterGroupBindableModel
                {
                    FilterName = filterName,
                    FilterNameDisplayText = GetFilterNameText(filterName),
                    IsSectionSelectedValues = false,
                };

                // Only the disability group gets this flag.
                if (filterName == nameof(Filters.ShowDisabilityIcon))
                    filterObj.IsDisableAtWork = true;
                // The first option's Count decides the layout of the whole group: 0 gives a text
                // group, any other value a checkbox group.
                filterObj.FilterType = (categories.FirstOrDefault().Count == 0) ? FilterType.Text : FilterType.Checkbox;
                filterObj.Categories = categories;

                foreach (var cat in filterObj.Categories)
                {
                    // CategoryType links each option back to this group for the click handlers.
                    // IsEnabled is reset to true on every rebuild.
                    cat.CategoryType = filterName;
                    cat.IsEnabled = true;
                    cat.IsKeyDisplayValue = false;
                    // Only distance options display their key instead of their value.
                    if (filterName == nameof(Filters.LocationDistance))
                        cat.IsKeyDisplayValue = true;
                }

                // Restores saved choices by matching Key. When nothing is saved, Industries,
                // Specialization, RemoteJobs and PublicationDates mark a fixed default key
                // instead, without setting IsFilterSelected. The other groups stay unmarked.
                if (SelectedFilters is not null)
                {
                    switch (filterName)
                    {
                        case nameof(Filters.Industries):
                            {
                                if (SelectedFilters.Industries != null && SelectedFilters.Industries.Count > 0)
                                {
                                    filterObj.IsFilterSelected = true;
                                    SetSelectedCategoriesInFilter(filterObj, SelectedFilters.Industries);
                                }
                                else
                                {
                                    SetSelectedCategoriesInFilter(filterObj, new List<Category> { new Category { Key = StringConstants.DefaultIndustry } });
                                }
                                break;
                            }


                        case nameof(Filters.ShowDisabilityIcon):
                            {
                                if (SelectedFilters.ShowDisabilityIcon != null && SelectedFilters.ShowDisabilityIcon.Count > 0)
                                {
                                    filterObj.IsFilterSelected = true;
                                    SetSelectedCategoriesInFilter(filterObj, SelectedFilters.ShowDisabilityIcon);
                                }
                                break;
                            }

                        case nameof(Filters.SalaryRangeLevels):
                            {
                                if (SelectedFilters.SalaryRangeLevels != null && SelectedFilters.SalaryRangeLevels.Count > 0)
                                {
                                    filterObj.IsFilterSelected = true;
                                    SetSelectedCategoriesInFilter(filterObj, SelectedFilters.SalaryRangeLevels);
                                }
                                break;
                            }

                        case nameof(Filters.JobTypes):
                            {
                                if (SelectedFilters.JobTypes != null && SelectedFilters.JobTypes.Count > 0)
                                {
                                    filterObj.IsFilterSelected = true;
                                    SetSelectedCategoriesInFilter(filterObj, SelectedFilters.JobTypes);
                                }
                                break;
                            }
                        case nameof(Filters.Specialization):
                            {
                                if (SelectedFilters.Specialization != null && SelectedFilters.Specialization.Count > 0)
                                {
                                    filterObj.IsFilterSelected = true;
                                    SetSelectedCategoriesInFilter(filterObj, SelectedFilters.Specialization);
                                }
                                else
                                {
                                    SetSelectedCategoriesInFilter(filterObj, new List<Category> { new Category { Key = StringConstants.DefaultSpecialization } });
                                }
                                break;
                            }


                        case nameof(Filters.ScheduleType):
                            {
                                if (SelectedFilters.ScheduleType != null && SelectedFilters.ScheduleType.Count > 0)
                                {
                                    filterObj.IsFilterSelected = true;
                                    SetSelectedCategoriesInFilter(filterObj, SelectedFilters.ScheduleType);
                                }
                                break;
                            }

                        case nameof(Filters.ExperienceLevel):
                            {
                                if (SelectedFilters.ExperienceLevel != null && SelectedFilters.ExperienceLevel.Count > 0)
                                {
                                    filterObj.IsFilterSelected = true;
                                    SetSelectedCategoriesInFilter(filterObj, SelectedFilters.ExperienceLevel);
                                }
                                break;
                            }

                        case nameof(Filters.Education):
                            {
                                if (SelectedFilters.Education != null && SelectedFilters.Education.Count > 0)
                                {
                                    filterObj.IsFilterSelected = true;
                                    SetSelectedCategoriesInFilter(filterObj, SelectedFilters.Education);
                                }
                                break;
                            }
                        case nameof(Filters.WorkingHours):
                            {
                                if (SelectedFilters.WorkingHours != null && SelectedFilters.WorkingHours.Count > 0)
                                {
                                    filterObj.IsFilterSelected = true;
                                    SetSelectedCategoriesInFilter(filterObj, SelectedFilters.WorkingHours);
                                }
                                break;
                            }
                        case nameof(Filters.ManagementLevel):
                            {
                                if (SelectedFilters.ManagementLevel != null && SelectedFilters.ManagementLevel.Count > 0)
                                {
                                    filterObj.IsFilterSelected = true;
                                    SetSelectedCategoriesInFilter(filterObj, SelectedFilters.ManagementLevel);
                                }
                                break;
                            }

                        case nameof(Filters.Municipality):
                            {
                                if (SelectedFilters.Municipality != null && SelectedFilters.Municipality.Count > 0)
                                {
                                    filterObj.IsFilterSelected = true;
                                    SetSelectedCategoriesInFilter(filterObj, SelectedFilters.Municipality);
                                }
                                break;
                            }

                        case nameof(Filters.County):
                            {
                                if (SelectedFilters.County != null && SelectedFilters.County.Count > 0)
                                {
                                    filterObj.IsFilterSelected = true;
                                    SetSelectedCategoriesInFilter(filterObj, SelectedFilters.County);
                                }
                                break;
                            }

                        case nameof(Filters.Company):
                            {
                                if (SelectedFilters.Company != null && SelectedFilters.Company.Count > 0)
                                {
                                    filterObj.IsFilterSelected = true;
                                    SetSelectedCategoriesInFilter(filterObj, SelectedFilters.Company);
                                }
                                break;
                            }

                        case nameof(Filters.Cities):
                            {
                                if (SelectedFilters.Cities != null && SelectedFilters.Cities.Count > 0)
                                {
                                    filterObj.IsFilterSelected = true;
                                    SetSelectedCategoriesInFilter(filterObj, SelectedFilters.Cities);
                                }
                                break;
                            }

                        case nameof(Filters.ContractType):
                            {
                                if (SelectedFilters.ContractType != null && SelectedFilters.ContractType.Count > 0)
                                {
                                    filterObj.IsFilterSelected = true;
                                    SetSelectedCategoriesInFilter(filterObj, SelectedFilters.ContractType);
                                }
                                break;
                            }

                        case nameof(Filters.EmploymentType):
                            {
                                if (SelectedFilters.EmploymentType != null && SelectedFilters.EmploymentType.Count > 0)
                                {
                                    filterObj.IsFilterSelected = true;
                                    SetSelectedCategoriesInFilter(filterObj, SelectedFilters.EmploymentType);
                                }
                                break;
                            }

                        case nameof(Filters.JobOfferType):
                            {
                                if (SelectedFilters.JobOfferType != null && SelectedFilters.JobOfferType.Count > 0)
                                {
                                    filterObj.IsFilterSelected = true;
                                    SetSelectedCategoriesInFilter(filterObj, SelectedFilters.JobOfferType);
                                }
                                break;
                            }
                        case nameof(Filters.LocationDistance):
                            {
                                if (SelectedFilters.SelectedDistance != null && SelectedFilters.SelectedDistance.Count > 0)
                                {
                                    filterObj.IsFilterSelected = true;
                                    SetSelectedCategoriesInFilter(filterObj, SelectedFilters.SelectedDistance);
                                }
                                else
                                {
                                    // With no saved distance and a positive radius in the
                                    // response, the first option whose numeric Value is at least
                                    // the parent's DefaultRadius is marked. Example: with Values
                                    // "5", "10" and "25" and a DefaultRadius of 8, "10" is marked.
                                    // A non-numeric Value throws out to Prepare's catch.
                                    if (Filters.Radius > 0)
                                    {
                                        // Convert radius to case categories
                                        Category caseData = new();
                                        foreach (var item in filterObj.Categories)
                                        {
                                            if (int.Parse(item.Value) >= Tuple1.Item1.DefaultRadius)
                                            {
                                                caseData = item;
                                                break;
                                            }
                                        }
                                        if (caseData is not null)
                                            SetSelectedCategoriesInFilter(filterObj, new List<Category> { caseData });
                                    }
                                }
                                break;
                            }
                        case nameof(Filters.RemoteJobs):
                            {
                                if (SelectedFilters.RemoteJobs != null && SelectedFilters.RemoteJobs.Count > 0)
                                {
                                    filterObj.IsFilterSelected = true;
                                    SetSelectedCategoriesInFilter(filterObj, SelectedFilters.RemoteJobs);
                                }
                                else
                                {
                                    SetSelectedCategoriesInFilter(filterObj, new List<Category> { new Category { Key = "RemoteJobs" } });
                                }
                                break;
                            }

                        case nameof(Filters.Sectors):
                            {
                                if (SelectedFilters.Sectors != null && SelectedFilters.Sectors.Count > 0)
                                {
                                    filterObj.IsFilterSelected = true;
                                    SetSelectedCategoriesInFilter(filterObj, SelectedFilters.Sectors);
                                }
                                break;
                            }

                        case nameof(Filters.PublicationDates):
                            {
                                if (SelectedFilters.PublicationDates != null && SelectedFilters.PublicationDates.Count > 0)
                                {
                                    filterObj.IsFilterSelected = true;
                                    SetSelectedCategoriesInFilter(filterObj, SelectedFilters.PublicationDates);
                                }
                                else
                                {
                                    SetSelectedCategoriesInFilter(filterObj, new List<Category> {new Category { Key = "publicationDates"}});
                                }
                                break;
                            }
                    }
                }
                // The group is added after its choices are restored, so it appears already marked.
                FilterGroups.Add(filterObj);
            }
            Logger.Log(StringConstants.Exit, nameof(PopulateFilterGroup));
        }

        /// <summary>
        /// Seeds _returnFilterDetails afresh from the parent's saved selection. This way a later
        /// click sends the earlier choices along with the new one, each group once. SelectedFilters
        /// must not be null here.
        /// </summary>
        private void SetupAlreadySelectedFilters()
        {
            // Each non-empty saved list becomes one entry, named exactly as RefreshResults looks
            // it up, and holds the saved list itself rather than a copy. No entry is seeded for
            // the sort group.
            this.IsBusy = true;
            Logger.Log(StringConstants.Enter, nameof(SetupAlreadySelectedFilters));
            // Clearing first means a reappearing view starts from the saved selection alone.
            _returnFilterDetails.Clear();

            if (SelectedFilters.Industries != null && SelectedFilters.Industries.Count > 0)
            {
                FilterGroupBindableModel item = new();
                item.FilterName = "Industries";
                item.Categories = SelectedFilters.Industries;
                _returnFilterDetails.Add(item);
                // Any seeded group makes Reset available.
                this.IsResetVisible = true;
            }
            if (SelectedFilters.ShowDisabilityIcon != null && SelectedFilters.ShowDisabilityIcon.Count > 0)
            {
                FilterGroupBindableModel item = new();
                item.FilterName = "ShowDisabilityIcon";
                item.Categories = SelectedFilters.ShowDisabilityIcon;
                _returnFilterDetails.Add(item);
                this.IsResetVisible = true;
            }
            if (SelectedFilters.SalaryRangeLevels != null && SelectedFilters.SalaryRangeLevels.Count > 0)
            {
                FilterGroupBindableModel item = new();
                item.FilterName = "SalaryRangeLevels";
                item.Categories = SelectedFilters.SalaryRangeLevels;
                _returnFilterDetails.Add(item);
                this.IsResetVisible = true;
            }
            if (SelectedFilters.JobTypes != null && SelectedFilters.JobTypes.Count > 0)
            {
                FilterGroupBindableModel item = new();
                item.FilterName = "JobTypes";
                item.Categories = SelectedFilters.JobTypes;
                _returnFilterDetails.Add(item);
                this.IsResetVisible = true;
            }
            if (SelectedFilters.Specialization != null && SelectedFilters.Specialization.Count > 0)
            {
                FilterGroupBindableModel item = new();
                item.FilterName = "Specialization";
                item.Categories = SelectedFilters.Specialization;
                _returnFilterDetails.Add(item);
                this.IsResetVisible = true;
            }
            if (SelectedFilters.ScheduleType != null && SelectedFilters.ScheduleType.Count > 0)
            {
                FilterGroupBindableModel item = new();
                item.FilterName = "ScheduleType";
                item.Categories = SelectedFilters.ScheduleType;
                _returnFilterDetails.Add(item);
                this.IsResetVisible = true;
            }
            if (SelectedFilters.ExperienceLevel != null && SelectedFilters.ExperienceLevel.Count > 0)
            {
                FilterGroupBindableModel item = new();
                item.FilterName = "ExperienceLevel";
                item.Categories = SelectedFilters.ExperienceLevel;
                _returnFilterDetails.Add(item);
                this.IsResetVisible = true;
            }
            if (SelectedFilters.Education != null && SelectedFilters.Education.Count > 0)
            {
                FilterGroupBindableModel item = new();
                item.FilterName = "Education";
                item.Categories = SelectedFilters.Education;
                _returnFilterDetails.Add(item);
                this.IsResetVisible = true;
            }
            // WorkingHours is seeded like the other groups but leaves IsResetVisible unchanged.
            if (SelectedFilters.WorkingHours != null && SelectedFilters.WorkingHours.Count > 0)
            {
                FilterGroupBindableModel item = new();
                item.FilterName = "WorkingHours";
                item.Categories = SelectedFilters.WorkingHours;
                _returnFilterDetails.Add(item);
            }
            if (SelectedFilters.ManagementLevel != null && SelectedFilters.ManagementLevel.Count > 0)
            {
                FilterGroupBindableModel item = new();
                item.FilterName = "ManagementLevel";
                item.Categories = SelectedFilters.ManagementLevel;
                _returnFilterDetails.Add(item);
                this.IsResetVisible = true;
            }
            if (SelectedFilters.Municipality != null && SelectedFilters.Municipality.Count > 0)
            {
                FilterGroupBindableModel item = new();
                item.FilterName = "Municipality";
                item.Categories = SelectedFilters.Municipality;
                _returnFilterDetails.Add(item);
                this.IsResetVisible = true;
            }
            if (SelectedFilters.County != null && SelectedFilters.County.Count > 0)
            {
                FilterGroupBindableModel item = new();
                item.FilterName = "County";
                item.Categories = SelectedFilters.County;
                _returnFilterDetails.Add(item);
                this.IsResetVisible = true;
            }
            if (SelectedFilters.Company != null && SelectedFilters.Company.Count > 0)
            {
                FilterGroupBindableModel item = new();
                item.FilterName = "Company";
                item.Categories = SelectedFilters.Company;
                _returnFilterDetails.Add(item);
                this.IsResetVisible = true;
            }
            if (SelectedFilters.Cities != null && SelectedFilters.Cities.Count > 0)
            {
                FilterGroupBindableModel item = new();
                item.FilterName = "Cities";
                item.Categories = SelectedFilters.Cities;
                _returnFilterDetails.Add(item);
                this.IsResetVisible = true;
            }
            if (SelectedFilters.ContractType != null && SelectedFilters.ContractType.Count > 0)
            {
                FilterGroupBindableModel item = new();
                item.FilterName = "ContractType";
                item.Categories = SelectedFilters.ContractType;
                _returnFilterDetails.Add(item);
                this.IsResetVisible = true;
            }
            if (SelectedFilters.EmploymentType != null && SelectedFilters.EmploymentType.Count > 0)
            {
                FilterGroupBindableModel item = new();
                item.FilterName = "EmploymentType";
                item.Categories = SelectedFilters.EmploymentType;
                _returnFilterDetails.Add(item);
                this.IsResetVisible = true;
            }
            if (SelectedFilters.JobOfferType != null && SelectedFilters.JobOfferType.Count > 0)
            {
                FilterGroupBindableModel item = new();
                item.FilterName = "JobOfferType";
                item.Categories = SelectedFilters.JobOfferType;
                _returnFilterDetails.Add(item);
                this.IsResetVisible = true;
            }
            if (SelectedFilters.SelectedDistance != null && SelectedFilters.SelectedDistance.Count > 0)
            {
                FilterGroupBindableModel item = new();
                // Saved under SelectedDistance but named LocationDistance, the name RefreshResults
                // reads the radius from.
                item.FilterName = "LocationDistance";
                item.Categories = SelectedFilters.SelectedDistance;
                _returnFilterDetails.Add(item);
                this.IsResetVisible = true;
            }
            if (SelectedFilters.Sectors != null && SelectedFilters.Sectors.Count > 0)
            {
                FilterGroupBindableModel item = new();
                item.FilterName = "Sectors";
                item.Categories = SelectedFilters.Sectors;
                _returnFilterDetails.Add(item);
                this.IsResetVisible = true;
            }
            if (SelectedFilters.RemoteJobs != null && SelectedFilters.RemoteJobs.Count > 0)
            {
                FilterGroupBindableModel item = new();
                item.FilterName = "RemoteJobs";
                item.Categories = SelectedFilters.RemoteJobs;
                _returnFilterDetails.Add(item);
                this.IsResetVisible = true;
            }

            if(SelectedFilters.PublicationDates != null && SelectedFilters.PublicationDates.Count > 0)
            {
                FilterGroupBindableModel item = new();
                item.FilterName = "PublicationDates";
                item.Categories = SelectedFilters.PublicationDates;
                _returnFilterDetails.Add(item);
                this.IsResetVisible = true;
            }
            Logger.Log(StringConstants.Exit, nameof(SetupAlreadySelectedFilters));
            IsBusy = false;
        }

        /// <summary>
        /// Drops the first working entry whose name matches the group; with no match the list is
        /// unchanged. Removing one entry is enough while the click paths keep names unique.
        /// </summary>
        public void CheckAlredaySelected(FilterGroupBindableModel filterGroupBindableModel, Category category)
        {
            Logger.Log(StringConstants.Enter, nameof(CheckAlredaySelected));
            var selectedCategory = _returnFilterDetails.Find(s => s.FilterName == filterGroupBindableModel.FilterName);
            if (selectedCategory != null)
            {
                _returnFilterDetails.Remove(selectedCategory);
            }
            Logger.Log(StringConstants.Exit, nameof(CheckAlredaySelected));
        }

        /// <summary>
        /// Marks the clicked option, adds it as the group's single entry and runs the search. Any
        /// exception is logged and clears IsBusy.
        /// </summary>
        public async void CheckRadioState(Category categories, FilterGroupBindableModel item)
        {
            try
            {
                Logger.Log(StringConstants.Enter, nameof(CheckRadioState));
                // Reset Previous selected item
                if (!string.IsNullOrEmpty(LastSelectedFilter))
                {
                    // Clears IsSelected in the entry of the group that changed last, which may not
                    // be the group just clicked. When the same radio group is clicked twice,
                    // CheckAlredaySelected has already removed its entry, so nothing is found
                    // here. A found entry stays in the list and is still sent.
                    var lastselectedfilter = _returnFilterDetails.FirstOrDefault(filter => filter.FilterName == LastSelectedFilter);
                    if (lastselectedfilter != null)
                        lastselectedfilter.Categories.ForEach(category => category.IsSelected = false);
                }

                // Update Current selected Item
                categories.IsSelected = true;

                // Example: tapping the "10" distance option gives the entry LocationDistance:
                // [10], which RefreshResults turns into Radius 10.
                FilterGroupBindableModel newItem = new();
                List<Category> listOfCategories = new();
                listOfCategories.Add(categories);
                newItem.Categories = listOfCategories;
                newItem.FilterName = item.FilterName;
                _returnFilterDetails.Add(newItem);

                // Same aliasing as in the other handler: SelectedFilterGroups and the working list
                // become one list.
                SelectedFilterGroups = _returnFilterDetails;
                LastSelectedFilter = newItem.FilterName;

                IsBusy = true;
                await RefreshResults();

                IsBusy = false;
                Logger.Log(StringConstants.Exit, nameof(CheckRadioState));

            }
            catch (Exception ex)
            {
                IsBusy = false;
                Logger.LogException(ex);
                Logger.Log(StringConstants.Exit, nameof(CheckRadioState));
            }
        }

        /// <summary>
        /// Variant taking a single category. It looks the group up in FilterGroups, not in the
        /// working list. When found, it narrows that visible group's Categories to its ticked
        /// options without touching _returnFilterDetails, then searches with the working list as it
        /// stands.
        /// </summary>
        public async void CheckBoxSelectedItem(Category item)
        {
            Logger.Log(StringConstants.Enter, nameof(CheckBoxSelectedItem));
            if (IsListBinded)
            {
                FilterGroupBindableModel otherFilter = FilterGroups.Where(m => m.FilterName == item.CategoryType)
                    .FirstOrDefault();
                var selectedItem = otherFilter.Categories.Where(s => s.IsSelected == true).ToList();

                if (otherFilter == null)
                {
                    FilterGroupBindableModel newItem = new()
                    {
                        Categories = selectedItem,
                        FilterName = otherFilter.FilterName
                    };
                    _returnFilterDetails.Add(newItem);
                }
                else
                {
                    otherFilter.Categories = selectedItem;
                }

                SelectedFilterGroups = _returnFilterDetails;
                LastSelectedFilter = otherFilter.FilterName;

                IsBusy = true;
                await RefreshResults();
                await Task.CompletedTask;
                IsBusy = false;
            }
            Logger.Log(StringConstants.Exit, nameof(CheckBoxSelectedItem));
        }

        /// <summary>
        /// Marks the group's options whose Key matches one of the given categories; keys not
        /// present in the group are ignored. IsSectionSelected is set only when the list is
        /// non-empty, to whether this group changed last, so after a rebuild the group just used is
        /// the one left open.
        /// </summary>
        private void SetSelectedCategoriesInFilter(FilterGroupBindableModel filter, List<Category> selectedCategories)
        {
            Logger.Log(StringConstants.Enter, nameof(SetSelectedCategoriesInFilter));
            foreach (var cat in selectedCategories)
            {
                try
                {
                    filter.IsSectionSelected = LastSelectedFilter == filter.FilterName;
                    // Matching is by Key only, and only the first option with that key is marked.
                    var categoryFilter = filter.Categories.Find(c => c.Key == cat.Key);
                    if (categoryFilter != null)
                    {
                        categoryFilter.IsSelected = true;
                        categoryFilter.CategoryType = filter.FilterName;
                    }
                }
                catch (Exception ex)
                {
                    // A failure on one category is logged and the loop continues with the next.
                    Logger.Log(ex);
                }
            }
            Logger.Log(StringConstants.Exit, nameof(SetSelectedCategoriesInFilter));
        }

        /// <summary>
        /// The filter's internal name also serves as its localization key.
        /// </summary>
        public string GetFilterNameText(string filterName)
        {
            Logger.Log(StringConstants.Enter, nameof(GetFilterNameText));
            Logger.Log(StringConstants.Exit, nameof(GetFilterNameText));
            return LocalizationService.GetLocalizedString(filterName);
        }

        /// <summary>
        /// Only reruns the base initialization; the filter groups are rebuilt by Prepare, not here.
        /// </summary>
        protected override async Task ReloadAsync()
        {
            Logger.Log(StringConstants.Enter, nameof(ReloadAsync));
            await base.Initialize();
            Logger.Log(StringConstants.Exit, nameof(ReloadAsync));
        }
    }
}
