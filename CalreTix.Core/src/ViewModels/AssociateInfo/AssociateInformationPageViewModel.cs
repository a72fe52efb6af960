/*
 * Builds the associate information menu from locally cached metadata and sends a tapped entry to
 * the detail page. Initialize first resolves a language code from the stored country and the app's
 * country list. It then loads the "associateInformation" response from the SQLite cache,
 * refetching metadata once when it is missing, and turns every field of the parsed onboarding
 * model into one menu item. The language code must be known before the items are built, because it
 * is substituted into each link URL. Prepare separately reads the user profile to fill the
 * greeting text.
 */
using Acr.UserDialogs;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using CalreTix.BusinessLogic;
using CalreTix.BusinessLogic.Models.Configuration;
using CalreTix.Core.Services.Interfaces;
using CalreTix.Core.ViewModels.Base;
using System.ComponentModel.DataAnnotations;
using CalreTix.BusinessLogic.Models.Profile;
using CalreTix.Core.ViewModels.Profile;
using System.Resources;
using CalreTix.BusinessLogic.Services;
using CalreTix.BusinessLogic.Services.Interfaces;

namespace CalreTix.Core.ViewModels.AssociateInfo
{
    public class AssociateInformationPageViewModel : BaseViewModel
    {
        private ISqLiteService _sqlLiteService;
        private readonly IOnboardingService _onboardingService;
        /// <summary>
        /// Parsed model from the most recent load; each call to LoadAssociateMetadata replaces it.
        /// </summary>
        private CalreTix.BusinessLogic.Models.Onboarding.OnboardingModel? _onboardingFormModels;
        private readonly IAuthenticationService _authenticationService;
        private readonly IUserProfileService _userProfileService;
        private readonly IAppConfigService _appConfigService;
        private readonly IColors _colors;
        private string? _wishText;
        /// <summary>
        /// Kept between calls, so the country is read from the database only while this is still
        /// empty.
        /// </summary>
        private string? _countryIso;

        public string? Header => LocalizationService.GetLocalizedString("AssociateInformation");

        /// <summary>
        /// Replaced with a fresh collection on every load rather than cleared, so repeated loads
        /// never append duplicates.
        /// </summary>
        public ObservableCollection<AssociateInfoMenuItem> AssociateInfoMenuItems
        {
            get => _associateInfoMenuItems;
            private set => SetProperty(ref _associateInfoMenuItems, value);
        }

        private ObservableCollection<AssociateInfoMenuItem> _associateInfoMenuItems = new ObservableCollection<AssociateInfoMenuItem>();

        public AssociateInformationPageViewModel(IColors colors,
            IAuthenticationService authenticationService,
            IUserProfileService userProfileService,
            IServiceProvider serviceProvider,
            ISqLiteService sqlLiteService,
            IOnboardingService onboardingService,
            IAppConfigService appConfigService) : base(colors, serviceProvider)
        {
            _colors = colors;
            _onboardingService = onboardingService;
            _sqlLiteService = sqlLiteService;
            _userProfileService = userProfileService;
            _authenticationService = authenticationService;
            _appConfigService = appConfigService;
        }

        public string? WishText
        {
            get => _wishText;
            private set => SetProperty(ref _wishText, value);
        }

        public string? LanguageCode { get; set; }

        Command? _selectedFeatureCommand;
        public Command SelectedFeatureCommand
        {
            get
            {
                // Created on first access and reused afterwards. The parameter is expected to be
                // the tapped menu item: its title is logged as the analytics category, and the
                // whole item becomes the detail page's navigation parameter.
                return _selectedFeatureCommand ??= new Command(async (selecteditem) =>
                {
                    var item = selecteditem as AssociateInfoMenuItem;
                    Analytics.LogAnalytics("associateinfo_click", new Dictionary<string, object>
                    {
                        {"category", item!.Title!},
                    });
                    await NavigationService.Navigate<AssociateInfoDetailPageViewModel, AssociateInfoMenuItem>(item!);
                });
            }
        }
        /// <summary>
        /// async void cannot be awaited by the caller, so every failure has to be handled inside
        /// this try block.
        /// </summary>
        public override async void Prepare()
        {
            try
            {
                base.Prepare();
                ModuleName = "Associate Information";
                var profileModel = await _userProfileService.GetUserProfileAsync("Retain");
                // The profile's first name fills the localized greeting template; if the profile
                // is null, string.Format inserts an empty string for the null argument.
                WishText = string.Format(LocalizationService.GetLocalizedString("AssociateInfo_wish"), profileModel?.FirstName);
            }
            catch (Exception ex)
            {
                // The busy flag is cleared before the token check; whether or not the token
                // handler takes over, the exception is not rethrown.
                IsBusy = false;
                if (await HandleTokenRequiredException(ex))
                {
                    return;
                }
            }
        }

        public override async Task Initialize()
        {
            // The busy flag is also set and cleared inside LoadAssociateMetadata; its finally
            // block resets the flag even when loading fails.
            IsBusy = true;
            await base.Initialize();            
            // Must finish before the metadata load, because each link's URL is formatted with
            // LanguageCode.
            await InitializeLanguage();
            await LoadAssociateMetadata();
            IsBusy = false;
        }

        public async Task InitializeLanguage()
        {
            try
            {
                if (string.IsNullOrEmpty(_countryIso))
                {
                    // Runs only on the first call, or after an earlier lookup returned an empty
                    // code.
                    var result = await _sqlLiteService.GetCountryDataFromDb();
                    _countryIso = result.CountryCode;
                }

                var countriesData = await _appConfigService.GetAppCountriesAsync(AppVersion, "Retain");
                if (countriesData is { Count: > 0 })
                {
                    // Exists guarantees that the lookup below finds an entry, so selectedCountry
                    // is not null when it is passed on. If the list is empty or has no matching
                    // code, LanguageCode keeps its previous value.
                    if (countriesData is { Count: > 0 } && countriesData.Exists(a => a.CountryCode == _countryIso))
                    {
                        var selectedCountry = countriesData.Where(countryData => countryData.CountryCode == _countryIso)
                                                           .FirstOrDefault();
                        LanguageCode = await LocalizationService.GetLanguageCodeSelectedCountry(selectedCountry);
                    }
                }
            }
            catch (Exception ex)
            {
                // Failures are only logged; the metadata load still runs, with whatever
                // LanguageCode already holds.
                Logger.Log(ex);
            }
        }

        private async Task LoadAssociateMetadata()
        {
            try
            {
                IsBusy = true;           

                //to fetch language code if not fetched
                if (string.IsNullOrEmpty(LanguageCode)) await InitializeLanguage();

                string _associateInformationsql = "";

                // Cached rows are keyed by MethodName, and each row carries the stored response
                // text in ResponseData.
                var data = await _sqlLiteService.GetDataFromDb();

                if (data != null && data.Count > 0)
                {
                    // When no row matches "associateInformation", the null-conditional chain
                    // yields null, which triggers the refresh below.
                    _associateInformationsql = data.Where(a => a.MethodName == "associateInformation")?.FirstOrDefault()?.ResponseData!;
                }
                else
                {
                    Logger.Log("Sql data missing");
                    // An empty cache shows the error alert but does not stop the method; execution
                    // continues into the refresh path.
                    await ShowAlert(LocalizationService.GetLocalizedString("AlertError"), LocalizationService.GetLocalizedString("AlertErrorDescription"));
                }

                //update metadata
                if (string.IsNullOrEmpty(_associateInformationsql))
                {
                    string? appVersion = EssentialLocalService.GetAppVersion();
                    
                    // GetSelectedCountrycode and SelectedAppCountryData belong to the base view
                    // model; both are filled from the stored selection only when no code is set
                    // yet.
                    if (string.IsNullOrEmpty(GetSelectedCountrycode))
                    {
                        var data1 = await _sqlLiteService.GetSelectedAppCountry();
                        if (data1 is not null)
                        {
                            SelectedAppCountryData = data1;
                            GetSelectedCountrycode = data1?.CountryCode;
                        }
                    }

                    // Stores freshly fetched metadata for the country and app version, then the
                    // cache is read again.
                    await _sqlLiteService.SaveMetadataToDb(GetSelectedCountrycode, appVersion);

                    data = await _sqlLiteService.GetDataFromDb();
                    if (data != null && data.Count > 0)
                    {
                        // If the refreshed rows still have no matching entry, dereferencing the
                        // null result throws, and control goes to the catch block and its error
                        // alert.
                        _associateInformationsql = data.Where(a => a.MethodName == "associateInformation").FirstOrDefault()!.ResponseData!;
                    }
                    appVersion = null;
                }

                AssociateInfoMenuItems = new ObservableCollection<AssociateInfoMenuItem>();
                // Each step holds forms and each form holds field definitions. Every field becomes
                // exactly one menu item, even one without a ResId, whose Title then stays null.
                this._onboardingFormModels = _onboardingService.GetOnboardingDetails(_associateInformationsql);
                foreach (var step in _onboardingFormModels?.StepObjects.Values.ToList()!)
                {
                    foreach (var form in step)
                    {
                        foreach (var field in form.FieldDef)
                        {
                            var chatMenuItem = new AssociateInfoMenuItem();
                            if (!string.IsNullOrEmpty(field.ResId))
                            {
                                chatMenuItem.Title = this.LocalizationService.GetLocalizedString(field.ResId);
                            }
                            // Entries are applied in order, so a later entry of the same type
                            // overwrites an earlier one. Types other than the three handled here
                            // are ignored.
                            foreach (var resInterface in field.ResInterfaceList)
                            {
                                if (resInterface.Type == "Link")
                                {
                                    if (!string.IsNullOrEmpty(resInterface.Action))
                                    {
                                        // The language code fills the {0} placeholder. For
                                        // example, the Action "help/{0}" with LanguageCode "en"
                                        // gives "help/en"; a null code leaves the placeholder
                                        // empty.
                                        chatMenuItem.NavigationUrl = string.Format(resInterface.Action, this.LanguageCode);
                                    }
                                }
                                else if (resInterface.Type == "LinkType")
                                {
                                    // Only the exact action "SSO" makes the link External; any
                                    // other action sets Internal.
                                    if (resInterface.Action == "SSO")
                                    {
                                        chatMenuItem.LinkType = LinkTypes.External;
                                    }
                                    else
                                    {
                                        chatMenuItem.LinkType = LinkTypes.Internal;
                                    }
                                }
                                else if (resInterface.Type == "Icon" && !string.IsNullOrEmpty(resInterface.Action))
                                {
                                    chatMenuItem.Image = resInterface.Action;
                                }
                            }

                            AssociateInfoMenuItems.Add(chatMenuItem);
                        }
                    }
                }                
                IsBusy = false;
                Analytics.LogAnalytics("associateinfo_list_view");
                // The cached response text is dropped once the items are built.
                _associateInformationsql = null!;
            }
            catch (Exception ex)
            {
                // Errors raised while handling the failure, such as from the token check or the
                // alert, are only logged, so nothing escapes this method.
                try
                {
                    bool tokenHandled = await HandleTokenRequiredException(ex);
                    // When the token handler takes over, no alert is shown; the finally block
                    // still clears the busy flag.
                    if (tokenHandled) return;
                    await ShowAlert(LocalizationService.GetLocalizedString("AlertError"), LocalizationService.GetLocalizedString("AlertErrorDescription"));
                    IsBusy = false;
                }
                catch (Exception ex1)
                {
                    Logger.Log(ex1);
                }
            }
            finally
            {
                // Runs on every path, including the early return after token handling, so the page
                // never stays in the busy state.
                IsBusy = false;
            }
        }
    }
}
