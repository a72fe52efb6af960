/*
 * Loads the timesheet contracts overview and shows it as two sections, current and previous, in
 * ContractsList. Initialize fetches the overview from ITimesheetService and turns each contract
 * into a ContractItemBindableModel with a Duration text. Each list is sorted by end date, newest
 * first. It then rebuilds both section models around those lists. ReloadAsync simply runs
 * Initialize again, so every step clears its list before refilling it. Choosing a contract
 * navigates to TimesheetsViewModel with that item. On a load error, HandleTokenRequiredException
 * gets the first chance to deal with it; otherwise an error view is shown.
 */
using CalreTix.BusinessLogic.Exceptions;
using CalreTix.BusinessLogic.Models.Timesheets.ContractsOverview;
using CalreTix.BusinessLogic.Services.Interfaces;
using CalreTix.Core.Models.Bindable;
using CalreTix.Core.Resources;
using CalreTix.Core.Services.Interfaces;
using CalreTix.Core.ViewModels.Base;
using System.Collections.ObjectModel;

namespace CalreTix.Core.ViewModels.Timesheets
{
    /// <summary>
    /// Contracts tab view model
    /// </summary>
    public class ContractsViewModel : BaseViewModel
    {
        private readonly IColors _colors;
        private readonly ITimesheetService _timesheetService;

        private ObservableCollection<ContractsBindableModel> _contractsList = new ObservableCollection<ContractsBindableModel>();
        private List<ContractItemBindableModel> _currentContractsList = new List<ContractItemBindableModel>();
        /// <summary>
        /// Both flags start as true until the first load sets them from the actual list counts.
        /// </summary>
        private bool _hasCurrentContracts = true;
        private List<ContractItemBindableModel> _previousContractsList = new List<ContractItemBindableModel>();
        private bool _hasPreviousContracts = true;
        private Command<ContractItemBindableModel> _selectedContractCommand;
        /// <summary>
        /// Initializes a new instance of the <see cref="ContractsViewModel"/> class.
        /// </summary>
        /// <param name="colors"></param>
        /// <param name="timesheetService"></param>
        /// <param name="serviceProvider"></param>
        public ContractsViewModel(IColors colors, ITimesheetService timesheetService, IServiceProvider serviceProvider)
            : base(colors, serviceProvider)
        {
            _colors = colors;
            _timesheetService = timesheetService;
            ModuleName = "Timesheets";
        }

        /// <summary>
        /// Gets the header.
        /// </summary>
        /// <value>
        /// The header.
        /// </value>
        public string Header => LocalizationService.GetLocalizedString("Timesheets");

        /// <summary>
        /// Gets or sets the contracts list.
        /// </summary>
        /// <value>
        /// The contracts list.
        /// </value>
        public ObservableCollection<ContractsBindableModel> ContractsList
        {
            get { return _contractsList; }
            set { SetProperty(ref _contractsList, value); }
        }

        /// <summary>
        /// Current contracts list
        /// </summary>
        public List<ContractItemBindableModel> CurrentContractsList
        {
            get { return _currentContractsList; }
            set { SetProperty(ref _currentContractsList, value); }
        }

        /// <summary>
        /// Current contracts exist or not
        /// </summary>
        public bool HasCurrentContracts
        {
            get { return _hasCurrentContracts; }
            set { SetProperty(ref _hasCurrentContracts, value); }
        }

        /// <summary>
        /// Previous Contracts List
        /// </summary>
        public List<ContractItemBindableModel> PreviousContractsList
        {
            get { return _previousContractsList; }
            set { SetProperty(ref _previousContractsList, value); }
        }

        /// <summary>
        /// Exists or not
        /// </summary>
        public bool HasPreviousContracts
        {
            get { return _hasPreviousContracts; }
            set { SetProperty(ref _hasPreviousContracts, value); }
        }


        /// <summary>
        /// Gets the selected contract command.
        /// </summary>
        /// <value>
        /// The selected contract command.
        /// </value>
        public Command<ContractItemBindableModel> SelectedContractCommand
        {
            get
            {
                // The command is created on first access and then cached, so bindings get the same
                // instance on every read.
                return _selectedContractCommand ?? (_selectedContractCommand = new Command<ContractItemBindableModel>(async (contract) =>
                {
                    await NavigationService.Navigate<TimesheetsViewModel, ContractItemBindableModel>(contract);
                }));
            }
        }

        /// <summary>
        /// Initializes this instance.
        /// </summary>
        /// <returns></returns>
        public override async Task Initialize()
        {
            // IsBusy is set back to false only at the end of the success path; neither catch block
            // resets it here.
            IsBusy = true;
            await base.Initialize();
            try
            {
                ContractsOverviewModel contractsModel = await _timesheetService.GetContractsOverviewAsync();
                // ReloadAsync calls Initialize again, so the lists are cleared before they are
                // filled to keep a single copy of each contract and section.
                CurrentContractsList.Clear();
                CurrentContractsList.AddRange(PrepareCurrentContractsDataSource(contractsModel.CurrentContracts));

                HasCurrentContracts = CurrentContractsList.Count > 0;
                await RaisePropertyChanged(nameof(HasCurrentContracts));
                if (HasCurrentContracts)
                {
                    // The analytics event is logged only when at least one current contract
                    // exists.
                    Analytics.LogAnalytics(" timesheets_contracts_list_view");
                }
                PreviousContractsList.Clear();
                PreviousContractsList.AddRange(PrepareContractsDataSource(contractsModel.PreviousContracts));

                HasPreviousContracts = PreviousContractsList.Count > 0;
                await RaisePropertyChanged(nameof(HasPreviousContracts));

                // CurrentContractsList and PreviousContractsList are plain List instances, so the
                // Clear and AddRange calls above raise no collection change. Rebuilding both
                // sections here is what puts the refreshed lists into ContractsList, which is
                // observable.
                ContractsList.Clear();
                // The current section is the one marked as selected. Its ContractsDetailsList is
                // the same list instance as CurrentContractsList.
                ContractsList.Add(new ContractsBindableModel
                {
                    IsSectionSelected = true,
                    CategoryType = LocalizationService.GetLocalizedString("CurrentContracts"),
                    ContractsDetailsList = CurrentContractsList,
                    NoContractsMessage = LocalizationService.GetLocalizedString("NoCurrentContracts")
                });

                ContractsList.Add(new ContractsBindableModel
                {
                    CategoryType = LocalizationService.GetLocalizedString("PreviousContracts"),
                    ContractsDetailsList = PreviousContractsList,
                    NoContractsMessage = LocalizationService.GetLocalizedString("NoPreviousContracts")
                });
                IsBusy = false;
            }
            catch (Exception e) when (e is CustomHttpRequestException)
            {
                if (await HandleTokenRequiredException(e))
                {
                    return;
                }
                ShowErrorView((CustomHttpRequestException)e);
            }
            catch (Exception ex)
            {
                if (await HandleTokenRequiredException(ex))
                {
                    return;
                }
                ShowErrorView(ex);
            }
        }


        /// <summary>
        /// For a current contract, Duration is the start date as "dd MMMM yyyy" (two-digit day,
        /// full month name, year) followed by " - " and the ActiveContract resource text. If
        /// StartDate is null, the text starts with " - ". A null input list gives an empty result.
        /// </summary>
        private IEnumerable<ContractItemBindableModel> PrepareCurrentContractsDataSource(IEnumerable<ContractOverviewModel> contractsList)
        {
            var sourceList = new List<ContractItemBindableModel>();
            foreach (var item in contractsList ?? Enumerable.Empty<ContractOverviewModel>())
            {
                var data = new ContractItemBindableModel
                {
                    Item = item,
                };
                data.Duration = data.StartDate?.ToString("dd MMMM yyyy") + " - " + AppResources.ActiveContract;
                sourceList.Add(data);
            }

            // Contracts are ordered by EndDate, latest first. OrderByDescending is stable, so
            // contracts with equal end dates keep their service order.
            return sourceList.OrderByDescending(s => s.EndDate).ToList();
        }

        private IEnumerable<ContractItemBindableModel> PrepareContractsDataSource(IEnumerable<ContractOverviewModel> contractsList)
        {
            var sourceList = new List<ContractItemBindableModel>();
            foreach (var item in contractsList ?? Enumerable.Empty<ContractOverviewModel>())
            {
                var data = new ContractItemBindableModel
                {
                    Item = item,
                };
                // Previous contracts show both ends in "dd MMMM yyyy" format. A null StartDate
                // leaves only " - " followed by the end date.
                data.Duration = data.StartDate?.ToString("dd MMMM yyyy") + " - " + data.EndDate.ToString("dd MMMM yyyy");
                sourceList.Add(data);
            }

            return sourceList.OrderByDescending(s => s.EndDate).ToList();
        }

        /// <summary>
        /// reload at screen level
        /// </summary>
        /// <returns></returns>
        protected override async Task ReloadAsync()
        {
            // This works only because Initialize clears each list before refilling it. Otherwise
            // every reload would duplicate the contracts and the sections.
            await Initialize();
        }

    }
}
