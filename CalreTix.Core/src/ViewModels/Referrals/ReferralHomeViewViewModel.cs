/*
 * Shows the user's referrals. LoadReferralsDdata fetches them into ReferralsList, formats each
 * date, and copies them into the observable Referrals collection that the view binds to.
 * ReferralsList keeps the full set while Referrals holds what is shown, so DoSearch, triggered by
 * each SearchText change, filters ReferralsList into Referrals. After each load or search,
 * UpdateLayout derives the count text and the empty, search-bar and no-result visibility flags
 * from Referrals.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CalreTix.BusinessLogic.Models.Referrals;
using CalreTix.BusinessLogic.Services.Interfaces;
using CalreTix.Core.Services.Interfaces;
using CalreTix.Core.ViewModels.Base;
using System.Collections.ObjectModel;
using AsyncAwaitBestPractices;
using Microsoft.Maui.ApplicationModel;

namespace CalreTix.Core.ViewModels.Referrals
{
    public class ReferralHomeViewViewModel : BaseViewModel
    {
        // Properties
        public string Header => LocalizationService.GetLocalizedString("Referrals");

        private ObservableCollection<ReferralModel> _referrals = new();
        public ObservableCollection<ReferralModel> Referrals
        {
            get => _referrals;
            private set => SetProperty(ref _referrals, value);
        }

        /// <summary>
        /// Holds the full result of the last load. Searches filter from this list, so clearing a
        /// search restores every item without refetching.
        /// </summary>
        public List<ReferralModel> ReferralsList = new List<ReferralModel>();

        IReferelService _referelService;

        private string _referralsCount;
        public string ReferralsCount
        {
            get => _referralsCount;
            private set => SetProperty(ref _referralsCount, value);
        }
        private bool _emptyViewVisibility;
        public bool EmptyViewVisibility
        {
            get => _emptyViewVisibility;
            private set => SetProperty(ref _emptyViewVisibility, value);
        }

        private bool _nosearchResultVisibility;
        public bool NosearchResultVisibility
        {
            get => _nosearchResultVisibility;
            private set => SetProperty(ref _nosearchResultVisibility, value);
        }

        private bool _searchBarVisibility;
        public bool SearchBarVisibility
        {
            get => _searchBarVisibility;
            private set => SetProperty(ref _searchBarVisibility, value);
        }

        private string _searchText;
        public string SearchText
        {
            get => _searchText;
            set
            {
                // DoSearch receives the new value directly and is not awaited, so it does not
                // depend on the field being updated first. Its errors are logged.
                DoSearch(value).SafeFireAndForget(ex => Logger.LogException(ex));
                SetProperty(ref _searchText, value);
            }
        }
        private readonly IColors _colors;

        // Constructor
        public ReferralHomeViewViewModel(IColors colors, IServiceProvider serviceProvider, IReferelService referelService) : base(colors, serviceProvider)
        {
            _referelService = referelService;
        }

        // Methods
        public override async Task Initialize()
        {
            await base.Initialize();
            ModuleName = "Referrals";
            IsBusy = true;
            await LoadReferralsDdata();
            IsBusy = false;
        }

        /// <summary>
        /// A null result from the service leaves Referrals as it was, but the layout is still
        /// updated and the analytics event is still logged.
        /// </summary>
        public async Task LoadReferralsDdata()
        {
            try
            {
                IsBusy = true;

                ReferralsList = await _referelService.GetReferrals();
                if (ReferralsList != null)
                {
                    Referrals.Clear();
                    foreach (var item in ReferralsList)
                    {
                        // ReferredDate must be day-month-year with dashes, a two-digit day and
                        // month, and a four-digit year. It is rendered as the full month name, a
                        // two-digit day, a comma and the year, with no space after the comma. A
                        // date in any other format throws; the catch then shows an alert unless
                        // token handling deals with it, and the items before it have already been
                        // added.
                        var dateTime = DateTime.ParseExact(item.ReferredDate, "dd-MM-yyyy", System.Globalization.CultureInfo.InvariantCulture);
                        item.FormatedDateText = dateTime.ToString("MMMM dd,yyyy");
                        item.DateToDisplay = LocalizationService.GetLocalizedString("ReferredOn") + " " + item.FormatedDateText;
                        Referrals.Add(item);
                    }
                }

                UpdateLayout();

                Analytics.LogAnalytics("referrals_list_view", null);
                IsBusy = false;
            }
            catch (Exception ex)
            {
                // HandleTokenRequiredException gets the first chance; the generic error alert
                // appears only when it returns false.
                if (!await HandleTokenRequiredException(ex))
                {
                    await ShowAlert(LocalizationService.GetLocalizedString("AlertError"), LocalizationService.GetLocalizedString("AlertErrorDescription"));
                }
                IsBusy = false;
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// The count comes from Referrals, which is what is shown. After a load, an empty list
        /// shows the empty view and hides the search bar. During a search, the bar stays visible
        /// and zero matches show the no-result view instead, so an empty search never hides the bar
        /// the user is typing in.
        /// </summary>
        public void UpdateLayout(bool search = false)
        {
            int? count = this.Referrals?.Count;
            ReferralsCount = count.ToString();
            if (!search)
            {
                EmptyViewVisibility = count <= 0;
                SearchBarVisibility = !EmptyViewVisibility;
            }
            else
            {
                SearchBarVisibility = true;
                NosearchResultVisibility = count <= 0;
            }
        }

        public async Task DoSearch(string searchText = "")
        {
            try
            {
                // Matching is a case-insensitive substring test on each item's Data, done by
                // lower-casing both sides. An empty search text matches every item.
                var filteredList = ReferralsList.Where(x => x.Data.ToLower().Contains(searchText.ToLower())).ToList();
                Referrals.Clear();

                foreach (var recentSearch in filteredList)
                {
                    Referrals.Add(recentSearch);
                }

                UpdateLayout(true);
            }
            catch (Exception ex)
            {
                if (!await HandleTokenRequiredException(ex))
                {
                    await ShowAlert(LocalizationService.GetLocalizedString("AlertError"), LocalizationService.GetLocalizedString("AlertErrorDescription"));
                }

                IsBusy = false;
            }
            finally
            {
                UpdateLayout(true);
                IsBusy = false;
            }
        }

        // Commands
        private Command _navigateToReferralsFormCommand;
        public Command NavigateToReferralsFormCommand => _navigateToReferralsFormCommand ??= new(async () =>
        {
            await NavigationService.Navigate<ReferralFormViewViewModel>();
        });

        private Command _learMoreLinkCommand;
        public Command LearMoreLinkCommand => _learMoreLinkCommand ??= new(async () =>
        {
            // Opens the configured learn-more address in the browser only when it is set.
            if (!string.IsNullOrEmpty(AppConfigService.AppConfigModel.ReferralLearnmoreUrl))
            {
                await Browser.OpenAsync(AppConfigService.AppConfigModel.ReferralLearnmoreUrl);
            }
        });
    }
}
