/*
 * Backs a user profile screen. It loads the cached profile, avatar and country code, fills linked
 * country, province and city pickers, and turns the address into display lines in AddressList. It
 * also lets the user edit and save that address. Prepare sets the country code and the address
 * header. Initialize reloads everything and runs again from ReloadAsync, after a successful save,
 * and after a return from the detail page. The three placeholders carry a null Id (UnselectIndex)
 * and sit at index 0 of their lists to mean "nothing chosen". Choosing a country reloads provinces
 * and clears cities, while choosing a province loads cities or, on OPERATION_NOT_SUPPORTED,
 * switches to a typed city in EnteredCity.
 */
using System.Collections.ObjectModel;
using CommunityToolkit.Mvvm.ComponentModel;
using CalreTix.BusinessLogic;
using CalreTix.BusinessLogic.Exceptions;
using CalreTix.BusinessLogic.Models.Configuration;
using CalreTix.BusinessLogic.Models.Profile;
using CalreTix.BusinessLogic.Services.Interfaces;
using CalreTix.Core.Models.Parameters;
using CalreTix.Core.Services.Interfaces;
using CalreTix.Core.ViewModels.AssociateInfo;
using CalreTix.Core.ViewModels.Base;
using Microsoft.Maui.Controls;

namespace CalreTix.Core.ViewModels
{
    public partial class UserProfileViewModel : BaseViewModel<OnboardingStepsParamenterModel>
    {
        /// <summary>
        /// Each placeholder instance is built once and reused on every refill, so it is always the
        /// same object at index 0. Code detects it by comparing its Id with UnselectIndex.
        /// </summary>
        private readonly CountryModel _countryPlaceholder;
        private readonly ProvinceModel _provincePlaceholder;
        private readonly CityModel _cityPlaceholder;
        private readonly IUserProfileService _userProfileService;
        private readonly ILocalizationService _localizationService;
        private readonly ISqLiteService _sqLiteService;
        private readonly IAppConfigService _appConfigService;
        /// <summary>
        /// UnselectIndex is null, so every "!= UnselectIndex" test is really a null check on Id.
        /// Any item whose Id is null counts as unselected, not only the placeholders.
        /// </summary>
        private const string UnselectIndex = null;
        /// <summary>
        /// Set from the service's UserProfile in Initialize. The getters read from it, and the
        /// selection commands and SaveCommand write address parts back into it.
        /// </summary>
        private ProfileModel _profile;
        private readonly IColors _colors;
        /// <summary>
        /// Filled in Initialize only while empty, so the first address built is kept across later
        /// Initialize runs.
        /// </summary>
        public string ProfileManageUrl;
        /// <summary>
        /// The three collections are get-only and never replaced. They are cleared and refilled in
        /// place, so any bound picker keeps the same instance.
        /// </summary>
        public ObservableCollection<CountryModel> Countries { get; } = new ObservableCollection<CountryModel>();
        public ObservableCollection<ProvinceModel> Provinces { get; } = new ObservableCollection<ProvinceModel>();
        public ObservableCollection<CityModel> Cities { get; } = new ObservableCollection<CityModel>();

        /// <summary>
        /// The colors and service provider are also passed to the base class. The placeholders are
        /// created here once for the life of the view model.
        /// </summary>
        public UserProfileViewModel(
            IColors colors,
            IUserProfileService userProfileService,
            ISqLiteService sqLiteService,
            IServiceProvider serviceProvider,
            ILocalizationService localizationService,
            IAppConfigService appConfigService)
            : base(colors, serviceProvider)
        {
            _colors = colors;
            _localizationService = localizationService;
            _userProfileService = userProfileService;
            _sqLiteService = sqLiteService;
            _appConfigService = appConfigService;

            // Assigning a placeholder to SelectedCountry or SelectedProvince rewrites its empty
            // Name to "-" in place, because those setters change the passed object. From then on
            // the shared placeholder shows "-" in its list as well.
            _countryPlaceholder = new CountryModel { Id = UnselectIndex, Name = string.Empty };
            _provincePlaceholder = new ProvinceModel { Id = UnselectIndex, Name = string.Empty };
            _cityPlaceholder = new CityModel { Id = UnselectIndex, Name = string.Empty };
        }

        private bool _editMode;
        /// <summary>
        /// Set true by EditCommand and set false after a save attempt that does not throw.
        /// </summary>
        public bool EditMode
        {
            get
            {
                return _editMode;
            }
            private set
            {
                SetProperty(ref _editMode, value);
            }
        }

        /// <summary>
        /// Read fresh from the feature configuration on each access, so HideEdit follows the
        /// current configuration.
        /// </summary>
        private bool ProfileUpdateBlocked
        {
            get
            {
                return AppConfigService.IsFeatureBlocked(AppConfigModel, "profile", "updateProfile");
            }
        }

        /// <summary>
        /// HideEdit is true when profile updates are blocked or the screen is already in edit mode.
        /// EditMode's setter does not notify it, so EditCommand and SaveCommand raise it by name.
        /// </summary>
        public bool HideEdit
        {
            get
            {
                if (this.ProfileUpdateBlocked) return true;

                return this.EditMode;
            }
        }

        /// <summary>
        /// False when SelectedCountry is null or has a null Id, because the null-conditional yields
        /// null, which equals UnselectIndex.
        /// </summary>
        public bool IsCountrySelected
        {
            get
            {
                return SelectedCountry?.Id != UnselectIndex;
            }
        }

        public bool IsProvinceSelected
        {
            get
            {
                return SelectedProvince?.Id != UnselectIndex;
            }
        }

        /// <summary>
        /// The toolkit generates public properties with change notification from these fields
        /// (IsDobVisible, IsBranchDetails, BranchDetails), and the code sets values through those
        /// generated properties.
        /// </summary>
        [ObservableProperty]
        private bool isDobVisible;
        [ObservableProperty]
        private bool isBranchDetails;
        [ObservableProperty]
        private string branchDetails;

        private string _enteredCity;
        public string EnteredCity
        {
            get
            {
                return _enteredCity;
            }
            set
            {
                SetProperty(ref _enteredCity, value);
            }
        }

        /// <summary>
        /// When this flag is false, no lists are loaded. The selections are taken directly from the
        /// profile's address objects instead.
        /// </summary>
        [ObservableProperty]
        private bool isGetCountriesEnabled;
        /// <summary>
        /// Becomes true when the city lookup fails with OPERATION_NOT_SUPPORTED. From then on,
        /// validation and saving use the typed EnteredCity instead of a picked SelectedCity. It is
        /// reset to false before each new city lookup.
        /// </summary>
        private bool _isOperationNotSupported;
        public bool IsOperationNotSupported
        {
            get
            {
                return _isOperationNotSupported;
            }
            private set
            {
                SetProperty(ref _isOperationNotSupported, value);
            }
        }

        /// <summary>
        /// UserAvatarAvailable is derived from this field, so the setter raises it too.
        /// </summary>
        private byte[] _imageSource;
        private byte[] ImageSource
        {
            get
            {
                return _imageSource;
            }
            set
            {
                SetProperty(ref _imageSource, value);
                RaisePropertyChanged(nameof(UserAvatarAvailable));
            }
        }
        /// <summary>
        /// Null and zero-length byte arrays both count as no avatar.
        /// </summary>
        public bool UserAvatarAvailable
        {
            get
            {
                return ImageSource != null && ImageSource.Length > 0;
            }
        }

        public string FirstName
        {
            get
            {
                return _profile?.FirstName;
            }
        }

        /// <summary>
        /// With a null affix the result still starts with the space. For example, affix null and
        /// LastName "Smit" gives " Smit", and a null profile gives " ".
        /// </summary>
        public string LastNameWithPrefix
        {
            get
            {
                return _profile?.LastNameAffix + " " + _profile?.LastName;
            }
        }

        /// <summary>
        /// Returns only the first character of FirstName, so "Anna" gives "A".
        /// </summary>
        public string NameInitials
        {
            get
            {
                // A null profile or a null or empty FirstName gives that FirstName (null or empty).
                return string.IsNullOrEmpty(_profile?.FirstName) ? _profile?.FirstName : _profile.FirstName.Substring(0, 1);
            }
        }

        public string Email
        {
            get
            {
                return _profile?.Email;
            }
        }

        public string Phone
        {
            get
            {
                return _profile?.Phone;
            }
        }

        /// <summary>
        /// Comes from the Prepare parameter or, failing that, from the local database. It picks the
        /// extra fields shown for "IT", the combined address line for "US", the header text, and
        /// the language used in the manage-profile address.
        /// </summary>
        private string _countryIso;
        private CountryModel _selectedCountry;
        /// <summary>
        /// Before storing, a null-free value whose Name is empty or reads "null" in any case is
        /// renamed to "-" on the object itself. The setter then raises SelectedCountryString, which
        /// derives from this property.
        /// </summary>
        public CountryModel SelectedCountry
        {
            get
            {
                return _selectedCountry;
            }
            set
            {
                if (value != null)
                {
                    if (string.IsNullOrEmpty(value.Name) || value.Name.ToLower() == "null")
                    {
                        value.Name = "-";
                    }
                }
                SetProperty(ref _selectedCountry, value);
                RaisePropertyChanged(nameof(SelectedCountryString));
            }
        }

        public string SelectedCountryString
        {
            get
            {
                return SelectedCountry?.Name;
            }
        }
        /// <summary>
        /// Returns null when no province is set, so the province line in AddressList can be null.
        /// </summary>
        public string SelectedProvinceString
        {
            get
            {
                return SelectedProvince?.Name;
            }
        }
        public string SelectedCityString
        {
            get
            {
                return SelectedCity?.Name;
            }
        }

        private ProvinceModel _selectedProvince;
        /// <summary>
        /// Follows the same "-" rewrite as SelectedCountry and then raises SelectedProvinceString.
        /// </summary>
        public ProvinceModel SelectedProvince
        {
            get
            {
                return _selectedProvince;
            }
            set
            {
                if (value != null)
                {
                    if (string.IsNullOrEmpty(value.Name) || value.Name.ToLower() == "null")
                    {
                        value.Name = "-";
                    }
                }
                SetProperty(ref _selectedProvince, value);
                RaisePropertyChanged(nameof(SelectedProvinceString));
            }
        }

        private CityModel _selectedCity;
        /// <summary>
        /// Unlike the country and province setters, this one does no "-" rewrite. Only the commands
        /// and initialization in this class can set it.
        /// </summary>
        public CityModel SelectedCity
        {
            get
            {
                return _selectedCity;
            }
            private set
            {
                SetProperty(ref _selectedCity, value);
                RaisePropertyChanged(nameof(SelectedCityString));
            }
        }

        private string _addressLine1;
        public string AddressLine1
        {
            get
            {
                return _addressLine1;
            }
            set
            {
                SetProperty(ref _addressLine1, value);
            }
        }

        private string _docTitle;
        public string DocTitle
        {
            get
            {
                return _docTitle;
            }
            set
            {
                SetProperty(ref _docTitle, value);
            }
        }

        private bool _isVisibleImage;
        public bool IsVisibleImage
        {
            get
            {
                return _isVisibleImage;
            }
            set
            {
                SetProperty(ref _isVisibleImage, value);
            }
        }

        /// <summary>
        /// Filled at the end of Initialize from GetCityWithZipcode, after the city and zip fields
        /// have been normalized.
        /// </summary>
        private string _selectedCityWithZipcode;
        public string SelectedCityWithZipcode
        {
            get { return _selectedCityWithZipcode; }
            set
            {
                SetProperty(ref _selectedCityWithZipcode, value);
            }
        }

        /// <summary>
        /// The toolkit generates ProtectedCategory, WorkingStatus and IncomeSupport from these
        /// fields. LoadProfileDataAsync fills them only when the country code is "IT".
        /// </summary>
        [ObservableProperty]
        private string protectedCategory;
        [ObservableProperty]
        private string workingStatus;
        [ObservableProperty]
        private string incomeSupport;

        private string _addressLine2;
        public string AddressLine2
        {
            get
            {
                return _addressLine2;
            }
            set
            {
                SetProperty(ref _addressLine2, value);
            }
        }

        private string _zipCode;
        public string ZipCode
        {
            get
            {
                return _zipCode;
            }
            set
            {
                SetProperty(ref _zipCode, value);
            }
        }

        /// <summary>
        /// Initialize replaces this collection with a new instance on each run, and
        /// PopulateAddressDetails then fills it.
        /// </summary>
        private ObservableCollection<AddressModel> _addressList;
        public ObservableCollection<AddressModel> AddressList
        {
            get
            {
                return _addressList;
            }
            set
            {
                SetProperty(ref _addressList, value);
            }
        }

        /// <summary>
        /// Set once per Prepare call according to the country code.
        /// </summary>
        private string _addressHeader;
        public string AddressHeader
        {
            get { return _addressHeader; }
            set
            {
                SetProperty(ref _addressHeader, value);
                RaisePropertyChanged(nameof(AddressHeader));
            }
        }

        /// <summary>
        /// A year with fewer than two digits (1–9, for example the default date's year 1) shows as
        /// empty; otherwise the format is dd-MM-yyyy, so 3 March 1990 gives "03-03-1990". With a
        /// null profile the comparison on a null int is false, so the second branch runs and
        /// returns null.
        /// </summary>
        public string DateOfBirth
        {
            get
            {
                return _profile?.DateOfBirth.Year.ToString().Length < 2 ? string.Empty : _profile?.DateOfBirth.ToString("dd-MM-yyyy");
            }
        }

        /// <summary>
        /// Formats the date without the short-year check, so a default date shows as "01-01-0001".
        /// </summary>
        public string DateOfBirthEdit
        {
            get
            {
                return _profile?.DateOfBirth.ToString("dd-MM-yyyy");
            }
        }

        /// <summary>
        /// Set in Prepare, and true only for the "IT" country code.
        /// </summary>
        [ObservableProperty]
        private bool personalDetailVisibility;

        /// <summary>
        /// Neither property raises change notification on its own. Callers raise both by name after
        /// changing them.
        /// </summary>
        public bool IsValidationPassed { get; private set; }
        public string ValidationError { get; set; }

        /// <summary>
        /// Resets the screen to a passing state and shows the image. Initialize calls this first,
        /// so a later OfficeData check can hide the image again.
        /// </summary>
        private void ClearValidation()
        {
            IsValidationPassed = true;
            IsVisibleImage = true;
            ValidationError = string.Empty;
            RaisePropertyChanged(nameof(IsValidationPassed));
            RaisePropertyChanged(nameof(ValidationError));
        }

        /// <summary>
        /// Fails when the country or province has a null Id (placeholder or none). It also fails
        /// when, in picker mode, the city Id is null, or when, in typed-city mode, EnteredCity is
        /// empty. It writes ValidationError only on failure and leaves it unchanged on success.
        /// </summary>
        private bool ValidateCountryProvinceCity()
        {
            if (SelectedCountry?.Id == null || SelectedProvince?.Id == null || (SelectedCity?.Id == null && !IsOperationNotSupported) || (IsOperationNotSupported && String.IsNullOrEmpty(EnteredCity)))
            {
                ValidationError = LocalizationService.GetLocalizedString("CountryProvinceCityAddressAreRequired");
                return false;
            }

            return true;
        }

        /// <summary>
        /// All three fields must be non-empty. LoadProfileDataAsync turns missing address lines
        /// into "-", which satisfies this check.
        /// </summary>
        private bool ValidateResidentialInformation()
        {
            if (string.IsNullOrEmpty(AddressLine1) || string.IsNullOrEmpty(AddressLine2) || string.IsNullOrEmpty(ZipCode))
            {
                LocalizationService.GetLocalizedString("CountryProvinceCityAddressAreRequired");
                ValidationError = LocalizationService.GetLocalizedString("CountryProvinceCityAddressAreRequired");
                return false;
            }
            return true;
        }

        /// <summary>
        /// Loads countries, then matches the profile's stored country, province and city by Id
        /// against freshly loaded list items, so each selection is an instance from its list. If
        /// the country result is null, the lists and selections stay as they were. Any exception
        /// goes to HandleTokenRequiredException.
        /// </summary>
        private async Task InitializeCountryProvinceCity()
        {
            try
            {
                var countries = await _userProfileService.GetCountriesAsync();
                if (countries != null)
                {
                    // Initialize runs again after a save or a return, so the lists are refilled.
                    Countries.Clear();
                    Provinces.Clear();
                    Cities.Clear();
                    foreach (var country in countries)
                    {
                        Countries.Add(country);
                    }
                    Countries.Insert(0, _countryPlaceholder);

                    // A profile without an address selects all three placeholders and loads no
                    // provinces or cities.
                    if (_profile?.Address == null)
                    {
                        SelectedCountry = _countryPlaceholder;
                        SelectedProvince = _provincePlaceholder;
                        SelectedCity = _cityPlaceholder;
                        return;
                    }

                    // These assignments first take the profile's own objects. The block below
                    // swaps each one for the equal-Id instance from its list.
                    SelectedCountry = _profile.Address.Country ?? _countryPlaceholder;
                    SelectedProvince = _profile.Address.Province ?? _provincePlaceholder;
                    SelectedCity = _profile.Address.City ?? _cityPlaceholder;

                    // If no country in the list has the profile's country Id, SelectedCountry
                    // stays as the profile's object and no provinces are loaded.
                    if (SelectedCountry?.Id != UnselectIndex)
                    {
                        var selectedCountry = Countries.FirstOrDefault(country => country.Id == SelectedCountry?.Id);

                        if (selectedCountry != null)
                        {
                            SelectedCountry = selectedCountry;
                            var provinces = await _userProfileService.GetProvincesAsync(selectedCountry.Id);
                            if (provinces != null)
                            {
                                AddProvinces(provinces);
                                // SelectedProvince is matched against the list just loaded. If no
                                // province has the same Id, it becomes null and no cities are
                                // loaded.
                                if (SelectedProvince?.Id != UnselectIndex)
                                {
                                    var selectedProvince = Provinces?.FirstOrDefault(province => province.Id == SelectedProvince?.Id);
                                    SelectedProvince = selectedProvince;
                                    IsOperationNotSupported = false;
                                    if (selectedProvince != null)
                                    {
                                        await GetCities(selectedProvince.Id);
                                        // If GetCities switched to typed-city mode, Cities is
                                        // still empty from the clear above. The match then yields
                                        // null, and the typed city comes from EnteredCity instead.
                                        SelectedCity = Cities?.FirstOrDefault(cities => cities.Id == SelectedCity?.Id);
                                    }

                                    // Raised only on this fully matched path. The setters above
                                    // already raised the string properties.
                                    await RaisePropertyChanged(nameof(IsCountrySelected));
                                    await RaisePropertyChanged(nameof(IsProvinceSelected));
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                await HandleTokenRequiredException(e);
            }
        }

        /// <summary>
        /// Appends the fetched cities plus the placeholder. When the call throws, AddCities is
        /// skipped, so Cities keeps whatever it held, with no placeholder. A
        /// CustomHttpRequestException that HandleTokenRequiredException does not report as handled
        /// is checked for OPERATION_NOT_SUPPORTED. Any other error only passes through token
        /// handling.
        /// </summary>
        private async Task GetCities(string provinceId)
        {
            try
            {
                AddCities(await _userProfileService.GetCitiesAsync(provinceId));
            }
            catch (CustomHttpRequestException e)
            {
                // execute when token required
                if (await HandleTokenRequiredException(e)) return;

                if (e.Type == "OPERATION_NOT_SUPPORTED")
                {
                    IsOperationNotSupported = true;
                }
            }
            catch (Exception e)
            {
                // execute when token required
                if (await HandleTokenRequiredException(e)) return;
            }
        }

        /// <summary>
        /// Copies the address into the editable fields, then normalizes them. Empty or "null" (any
        /// case) address lines become "-", while empty or "null" city and zip values become an
        /// empty string. With a null profile, only the two lines are set to "-"; EnteredCity and
        /// ZipCode keep their previous values before normalization.
        /// </summary>
        private async Task LoadProfileDataAsync()
        {
            if (_profile != null)
            {
                AddressLine1 = _profile.Address != null ? _profile.Address.Address1 : "-";
                AddressLine2 = _profile.Address != null ? _profile.Address.Address2 : "-";
                EnteredCity = _profile.Address != null ? _profile.Address.City != null ? _profile.Address.City.Name : string.Empty : string.Empty;
                ZipCode = _profile.Address != null ? _profile.Address.ZipCode : string.Empty;

                // These three fields are filled only for the "IT" country code, with "-" for each
                // missing value.
                if (_countryIso == "IT")
                {
                    ProtectedCategory = _profile.ProtectedCategory != null ? _profile.ProtectedCategory : "-";
                    WorkingStatus = _profile.WorkingStatus != null ? _profile.WorkingStatus : "-";
                    IncomeSupport = _profile.IncomeSupport!= null ? _profile.IncomeSupport : "-";
                }
            }
            else
            {
                AddressLine1 = "-";
                AddressLine2 = "-";
            }

            if (string.IsNullOrEmpty(AddressLine1) || AddressLine1.ToLower().Equals("null"))
            {
                AddressLine1 = "-";
            }

            if (string.IsNullOrEmpty(AddressLine2) || AddressLine2.ToLower().Equals("null"))
            {
                AddressLine2 = "-";
            }           

            if (string.IsNullOrEmpty(EnteredCity) || EnteredCity.ToLower().Equals("null"))
            {
                EnteredCity = string.Empty;
            }

            if (string.IsNullOrEmpty(ZipCode) || ZipCode.ToLower().Equals("null"))
            {
                ZipCode = string.Empty;
            }

            await RaisePropertyChanged(nameof(AddressLine1));
            await RaisePropertyChanged(nameof(AddressLine2));
            await RaisePropertyChanged(nameof(EnteredCity));
            await RaisePropertyChanged(nameof(ZipCode));

        }

        /// <summary>
        /// Appends without clearing, so callers clear Provinces first. The placeholder is inserted
        /// at index 0 even when no provinces come back, leaving a list with only the placeholder.
        /// </summary>
        private void AddProvinces(IEnumerable<ProvinceModel> provinces)
        {
            if (provinces != null && provinces.Count() > 0)
            {
                foreach (var province in provinces)
                {
                    Provinces.Add(province);
                }
            }
            Provinces?.Insert(0, _provincePlaceholder);
        }

        /// <summary>
        /// Follows the same rule as AddProvinces: callers clear first, and the placeholder goes to
        /// index 0 even for an empty result.
        /// </summary>
        private void AddCities(IEnumerable<CityModel> cities)
        {
            if (cities != null && cities.Count() > 0)
            {
                foreach (var city in cities)
                {
                    Cities.Add(city);
                }
            }
            Cities?.Insert(0, _cityPlaceholder);
        }

        /// <summary>
        /// Constructing the Uri throws for a string that is not an absolute URI, so a malformed
        /// address stops here before any navigation.
        /// </summary>
        public async Task OpenBrowser(string htmlUrl)
        {
            Uri uri = new Uri(htmlUrl);

            // Navigation goes to the detail page with this item. When that page returns,
            // ApplyQueryAttributes sees ReturnFrom and reloads.
            var fieldsConfiguration = new AssociateInfoMenuItem
            {
                Header = LocalizationService.GetLocalizedString("ManageProfile"),
                NavigationUrl = htmlUrl,
                LinkType = LinkTypes.Normal,
                WebViewType = WebViewTypes.Normal
            };
            await NavigationService.Navigate<AssociateInfoDetailPageViewModel, AssociateInfoMenuItem>(fieldsConfiguration);
        }

        /// <summary>
        /// Builds the city and zip line. For example, "Town" and "12345" gives "Town, 12345", an
        /// empty city with "12345" gives "12345", a city with no zip gives "Town", and both empty
        /// gives "-".
        /// </summary>
        private string GetCityWithZipcode()
        {
            string city = string.Empty;
            if (!String.IsNullOrEmpty(EnteredCity))
            {
                city = city + EnteredCity;
                if (!string.IsNullOrEmpty(ZipCode))
                {
                    city = city + ", " + ZipCode;
                }
            }
            else if (string.IsNullOrEmpty(EnteredCity) && !string.IsNullOrEmpty(ZipCode))
            {
                city = city + ZipCode;
            }
            else
            {
                city = "-";
            }

            return city;
        }

        /// <summary>
        /// Reloading repeats the full Initialize, including the profile fetch and list refill.
        /// </summary>
        protected override async Task ReloadAsync()
        {
            await Initialize();
        }

        /// <summary>
        /// Because this method is async void, the caller cannot observe failures, so everything is
        /// caught here. It reloads only when both ReturnValue and ReturnFrom are present and
        /// ReturnFrom equals "AssociateInfoDetailPageViewModel". A non-string ReturnFrom makes the
        /// cast throw into the catch.
        /// </summary>
        public override async void ApplyQueryAttributes(IDictionary<string, object> query)
        {
            try
            {
                base.ApplyQueryAttributes(query);

                if (query != null && query.Count > 0 && query.ContainsKey("ReturnValue") && query.ContainsKey("ReturnFrom"))
                {
                    object returnFrom = query["ReturnFrom"];
                    if (returnFrom != null && (string)returnFrom is "AssociateInfoDetailPageViewModel")
                    {
                        // Initialize sets IsBusy itself. This pair only covers the profile fetch
                        // that comes before it.
                        IsBusy = true;
                        await _userProfileService.GetUserProfileAsync("Reload");
                        IsBusy = false;
                        await Initialize();
                    }
                }
            }
            catch (Exception e)
            {
                // IsBusy is cleared first so that a failed fetch does not leave the busy state on.
                IsBusy = false;
                // execute when token required
                if (await HandleTokenRequiredException(e)) return;

                Logger.Log(e.Message, nameof(ApplyQueryAttributes));
            }
        }

        /// <summary>
        /// The order matters. The profile must be fetched before UserProfile is read, and the
        /// country code must be set before the "IT" fields and the manage-profile address.
        /// LoadProfileDataAsync must run before GetCityWithZipcode and PopulateAddressDetails,
        /// which read its normalized fields. After a caught error that is not token-related,
        /// ShowErrorView runs and the address list and notifications below still run.
        /// </summary>
        public override async Task Initialize()
        {
            IsBusy = true;
            // A new instance per run, so AddressList raises a change even when the contents end up
            // the same.
            AddressList = new ObservableCollection<AddressModel>();

            await base.Initialize();

            ClearValidation();
            try
            {
                await _userProfileService.GetUserProfileAsync("Retain");
                DocTitle = LocalizationService.GetLocalizedString("MyInfo");

                ImageSource = await _userProfileService.GetUserAvatarAsync();
                // Read only after GetUserProfileAsync has completed.
                _profile = _userProfileService.UserProfile;

                // OfficeData switches the title and hides the image, overriding the IsVisibleImage
                // value that ClearValidation set.
                if(_profile?.OfficeData != null)
                {
                    DocTitle = LocalizationService.GetLocalizedString("hdrRecuritmentInfo");
                    IsVisibleImage = false;
                }               

                // This fallback covers runs where Prepare set no country code.
                if (string.IsNullOrEmpty(_countryIso))
                {
                    var country = await _sqLiteService.GetCountryDataFromDb();
                    _countryIso = country?.CountryCode;
                }

                IsGetCountriesEnabled = !AppConfigService.IsFeatureBlocked(AppConfigModel, "profile", "IsGetCountriesEnabled");
                if (IsGetCountriesEnabled)
                {
                    await InitializeCountryProvinceCity();
                }
                else
                {
                    // Without list loading, the selections are the profile's own objects. The
                    // pickers keep whatever lists they held, which are empty on a first run.
                    SelectedCountry = _profile?.Address?.Country ?? _countryPlaceholder;
                    SelectedProvince = _profile?.Address?.Province ?? _provincePlaceholder;
                    SelectedCity = _profile?.Address?.City ?? _cityPlaceholder;

                    await RaisePropertyChanged(nameof(SelectedCountry));
                    await RaisePropertyChanged(nameof(SelectedProvince));
                    await RaisePropertyChanged(nameof(SelectedCity));
                    
                }

                IsDobVisible = !AppConfigService.IsFeatureBlocked(AppConfigModel, "profile", "dobVisible");
                IsBranchDetails = !AppConfigService.IsFeatureBlocked(AppConfigModel, "profile", "branchDetails");


                await LoadProfileDataAsync();

                // This must come after IsBranchDetails is read from configuration, because
                // LoadBranchDetails checks that flag first.
                LoadBranchDetails();

                // The address is built only once. A fixed default is set first and replaced only
                // when the country code appears in the app's country list. string.Format puts the
                // language code into the configured template's {0} slot.
                if (string.IsNullOrEmpty(ProfileManageUrl))
                {
                    ProfileManageUrl = "https://staffing-portal.example/";
                    var allCountry = await _appConfigService.GetAppCountriesAsync(AppVersion, "Retain");
                    if (allCountry != null && allCountry.Count > 0 && allCountry.Exists(a => a.CountryCode == _countryIso))
                    {
                        var countryData = allCountry.Where(countryData => countryData.CountryCode == _countryIso).FirstOrDefault();
                        var language = await LocalizationService.GetLanguageCodeSelectedCountry(countryData);
                        ProfileManageUrl = string.Format(AppConfigModel?.ManageProfileUrl, language);
                    }
                }
            }
            catch (Exception e)
            {
                if (await HandleTokenRequiredException(e)) return;
                ShowErrorView(e);
            }

            // Runs even after a caught error, so AddressList reflects whichever fields were
            // loaded.
            SelectedCityWithZipcode = GetCityWithZipcode();
            PopulateAddressDetails();

            await RaisePropertyChanged(nameof(ProfileManageUrl));
            await RaisePropertyChanged(nameof(FirstName));
            await RaisePropertyChanged(nameof(LastNameWithPrefix));
            await RaisePropertyChanged(nameof(Email));
            await RaisePropertyChanged(nameof(Phone));
            await RaisePropertyChanged(nameof(DateOfBirth));
            await RaisePropertyChanged(nameof(NameInitials));
            await RaisePropertyChanged(nameof(SelectedProvinceString));
            await RaisePropertyChanged(nameof(SelectedCityString));
            await RaisePropertyChanged(nameof(IsDobVisible));
            await RaisePropertyChanged(nameof(SelectedCityWithZipcode));
            await RaisePropertyChanged(nameof(AddressList));

            IsBusy = false;
        }

        /// <summary>
        /// For "US", the address lines are added only when they are not "-", followed by one
        /// combined line. For example, city "Town", province "ST" and zip "12345" give "Town, ST
        /// 12345". Every other country gets five entries with keys 1–5, always including "-" lines
        /// and possibly null province or country names.
        /// </summary>
        private void PopulateAddressDetails()
        {
            AddressList.Clear();

            var Address = new AddressModel { Key = 1, Name = AddressLine1 };
            var Address2 = new AddressModel { Key = 2, Name = AddressLine2 };
            var FullAddress = new AddressModel();
            var suburbAddress = new AddressModel();
            var provinceName = new AddressModel();
            var countryName = new AddressModel();

            // The entry objects are created up front. Only those given a Key in this branch are
            // added below.
            if (_countryIso == "US")
            {
                FullAddress.Key = 3;
                FullAddress.Name = EnteredCity + ", " + SelectedProvinceString + " " + ZipCode;
            }
            else
            {
                suburbAddress.Key = 3;
                suburbAddress.Name = SelectedCityWithZipcode;
                provinceName.Key = 4;
                provinceName.Name = SelectedProvinceString;
                countryName.Key = 5;
                countryName.Name = SelectedCountryString;
            }          

            if (_countryIso == "US")
            {
                if (Address.Name != "-")
                {
                    AddressList.Add(Address);
                }
                if (Address2.Name != "-")
                {
                    AddressList.Add(Address2);
                }
                AddressList.Add(FullAddress);
            }
            else
            {
                AddressList.Add(Address);
                AddressList.Add(Address2);
                AddressList.Add(suburbAddress);
                AddressList.Add(provinceName);
                AddressList.Add(countryName);
            }
        }

        /// <summary>
        /// The flag stays true only when the details contain visible text, so blank details hide
        /// the section even when configuration allows it.
        /// </summary>
        private void LoadBranchDetails()
        {
            if (IsBranchDetails)
            {
                BranchDetails = _profile.Branchdetails;
                IsBranchDetails = !string.IsNullOrWhiteSpace(BranchDetails);
            }
        }

        /// <summary>
        /// Async void: the caller does not wait on it. The page's appearing runs Initialize, which
        /// keeps a country code set here. The address header depends on the country code.
        /// </summary>
        public override async void Prepare(OnboardingStepsParamenterModel parameter)
        {
            // A parameter's country code overrides any earlier value, even when that code is null
            // or empty. In that case the database fallback below runs.
            if (parameter != null)
            {
                _countryIso = parameter.Country;
            }

            if (string.IsNullOrEmpty(_countryIso))
            {
                var country = await _sqLiteService.GetCountryDataFromDb();
                _countryIso = country?.CountryCode;
            }

            // Reset first so that only the "IT" branch shows the personal details section.
            PersonalDetailVisibility = false;

            // The header key is chosen by code: "PL" uses "Address", "IT" uses "PersonalDetails",
            // and every other value, including null, uses "txtResidenceAddress".
            if (_countryIso == "PL")
            {
                AddressHeader = LocalizationService.GetLocalizedString("Address");
            }
            else if (_countryIso == "IT")
            {
                AddressHeader = LocalizationService.GetLocalizedString("PersonalDetails");

                PersonalDetailVisibility = true;
            }
            else
            {
                AddressHeader = LocalizationService.GetLocalizedString("txtResidenceAddress");
            }
        }

        /// <summary>
        /// Unlike the other commands, this getter creates a new Command on every read instead of
        /// caching one.
        /// </summary>
        public System.Windows.Input.ICommand ManageProfileCommand
        {
            get
            {
                return new Command(async () =>
                {
                    // The tap is logged before the address check, so it is counted even when
                    // nothing opens.
                    LogAnalytics("Manage Profile");
                    // A profile load that failed before the address was set leaves none to open.
                    if (string.IsNullOrEmpty(ProfileManageUrl))
                    {
                        return;
                    }

                    await OpenBrowser(ProfileManageUrl);
                });
            }
        }

        /// <summary>
        /// Each tap is recorded as a single event, with the button label stored under
        /// "button_text".
        /// </summary>
        private void LogAnalytics(string text)
        {
            var attribute = new Dictionary<string, object>();
            attribute.Add("button_text", text);
            Analytics.LogAnalytics("userprofilescreen_button_click", attribute);
        }

        private Command _editCommand;
        /// <summary>
        /// Created lazily once and reused. HideEdit is raised by name because EditMode's setter
        /// does not notify it.
        /// </summary>
        public Command EditCommand
        {
            get
            {
                return _editCommand ??
                       (_editCommand =
                           new Command(
                               () =>
                               {
                                   EditMode = true;
                                   RaisePropertyChanged(nameof(HideEdit));
                               }));
            }
        }

        private Command _saveCommand;
        /// <summary>
        /// Runs both validators, then either reports failure or sends the update. On success, it
        /// writes the saved values into the cached profile, reloads, and reinitializes before
        /// showing the alert. A CustomHttpRequestException that is not token-handled shows the
        /// PROFILE_NOT_UPDATED error, while other errors only pass through token handling.
        /// </summary>
        public Command SaveCommand
        {
            get
            {
                return _saveCommand ??
                    (_saveCommand = new Command(
                    async () =>
                    {
                        ClearValidation();
                        // Both validators run before the combined test, so ValidationError holds
                        // the message from the last one that failed.
                        var validateCPC = ValidateCountryProvinceCity();
                        var isResidentialInfoValidated = ValidateResidentialInformation();

                        if (!validateCPC || !isResidentialInfoValidated)
                        {
                            IsValidationPassed = false;
                            await RaisePropertyChanged(nameof(IsValidationPassed));
                            await RaisePropertyChanged(nameof(ValidationError));
                        }
                        else
                        {
                            IsBusy = true;
                            try
                            {
                                // In typed-city mode the new city carries only EnteredCity as its
                                // name, with no Id. In picker mode the Id and Name are copied from
                                // the current selection. SelectedCity is then replaced with this
                                // copy.
                                var city = IsOperationNotSupported ? new CityModel
                                {
                                    Name = EnteredCity
                                } : new CityModel
                                {
                                    Id = SelectedCity.Id,
                                    Name = SelectedCity.Name
                                };

                                SelectedCity = city;
                                var isProfileUpdated = await _userProfileService.UpdateProfileAsync(new ProfileUpdateRequestModel
                                {
                                    Address = new ProfileAddressUpdateModel
                                    {
                                        Country = new AddressRequestModel
                                        {
                                            Id = SelectedCountry.Id,
                                            Name = SelectedCountry.Name
                                        },
                                        Province = new AddressRequestModel
                                        {
                                            Id = SelectedProvince.Id,
                                            Name = SelectedProvince.Name
                                        },
                                        City = new AddressRequestModel
                                        {
                                            Id = SelectedCity.Id,
                                            Name = SelectedCity.Name
                                        },
                                        Address1 = AddressLine1,
                                        Address2 = AddressLine2,
                                        ZipCode = ZipCode
                                    }
                                });

                                // The cached profile is updated before the reload, so Initialize
                                // shows the new address even if the fetched profile is unchanged.
                                if (isProfileUpdated == true)
                                {
                                    _profile.Address.Country = SelectedCountry;
                                    _profile.Address.Province = SelectedProvince;
                                    _profile.Address.City = SelectedCity;
                                    _profile.Address.ZipCode = ZipCode;
                                    _profile.Address.Address1 = AddressLine1;
                                    _profile.Address.Address2 = AddressLine2;
                                    _userProfileService.UserProfile = _profile;
                                    await _userProfileService.GetUserProfileAsync("Reload");
                                    await Initialize();

                                    await ShowAlert(string.Empty, LocalizationService.GetLocalizedString("ProfileUpdated"));
                                }
                                // Reached whether the update returned true or not, but skipped
                                // when an exception is thrown.
                                EditMode = false;
                                await RaisePropertyChanged(nameof(HideEdit));
                            }
                            catch (CustomHttpRequestException e)
                            {
                                if (await HandleTokenRequiredException(e)) return;
                                await HandleAllErrorCodes("PROFILE_NOT_UPDATED");
                            }
                            catch (Exception e)
                            {
                                // execute when token required
                                if (await HandleTokenRequiredException(e))
                                    return;
                            }

                            IsBusy = false;
                        }
                    }));
            }
        }

        private Command<CountryModel> _selectedCountryCommand;
        /// <summary>
        /// Selecting the current country (same Id) does nothing. A real country is written into the
        /// profile's address, which is created if missing; provinces are then reloaded with the
        /// placeholder selected. The placeholder empties the provinces and sets SelectedProvince to
        /// null, with no placeholder left in that list. Both paths clear the city state.
        /// </summary>
        public Command<CountryModel> SelectedCountryCommand
        {
            get
            {
                return _selectedCountryCommand ?? (
                    _selectedCountryCommand = new Command<CountryModel>(
                        async country =>
                        {
                            try
                            {
                                if (country.Id == SelectedCountry?.Id) return;
                                if (country.Id != UnselectIndex)
                                {
                                    _profile.Address = _profile.Address ?? new ProfileAddressModel();
                                    _profile.Address.Country = country;

                                    SelectedCountry = country;
                                    Provinces.Clear();
                                    SelectedProvince = _provincePlaceholder;
                                    var provinces = await _userProfileService.GetProvincesAsync(country.Id);
                                    AddProvinces(provinces);
                                }
                                else if (country.Id == UnselectIndex)
                                {
                                    SelectedCountry = country;
                                    Provinces.Clear();
                                    SelectedProvince = null;
                                }
                                // Cities are cleared on every country change, because a city
                                // belongs to the previous country's province.
                                Cities.Clear();
                                SelectedCity = null;
                                EnteredCity = string.Empty;
                                // After a country change this always returns false. SelectedCity
                                // is null and EnteredCity is empty, so the check fails in both
                                // picker and typed-city mode.
                                IsValidationPassed = ValidateCountryProvinceCity();
                                await RaisePropertyChanged(nameof(IsCountrySelected));
                                await RaisePropertyChanged(nameof(IsProvinceSelected));
                                await RaisePropertyChanged(nameof(SelectedCountry));
                                await RaisePropertyChanged(nameof(SelectedProvince));
                                await RaisePropertyChanged(nameof(SelectedCity));
                            }
                            catch (Exception e)
                            {
                                // execute when token required
                                await HandleTokenRequiredException(e);
                            }
                        }));
            }
        }

        private Command<CityModel> _selectedCityCommand;
        /// <summary>
        /// This command is synchronous. A real city is written into the profile's address.
        /// Validation is cleared before rechecking, so ValidationError shows only the current
        /// failure.
        /// </summary>
        public Command<CityModel> SelectedCityCommand
        {
            get
            {
                return _selectedCityCommand ?? (
                    _selectedCityCommand = new Command<CityModel>(
                        city =>
                        {
                            if (city.Id == SelectedCity?.Id) return;
                            if (city.Id != UnselectIndex)
                            {
                                _profile.Address.City = city;
                                SelectedCity = city;
                            }
                            else if (city.Id == UnselectIndex)
                            {
                                SelectedCity = city;
                            }
                            ClearValidation();
                            IsValidationPassed = ValidateCountryProvinceCity();
                        }));
            }
        }

        private Command<ProvinceModel> _selectedProvinceCommand;
        /// <summary>
        /// A real province is stored and the city reset to the placeholder, then cities are fetched
        /// after the typed-city flag is cleared, because GetCities may set that flag again. The
        /// placeholder province empties the cities, clears EnteredCity and sets SelectedCity to
        /// null.
        /// </summary>
        public Command<ProvinceModel> SelectedProvinceCommand
        {
            get
            {
                return _selectedProvinceCommand ?? (
                    _selectedProvinceCommand = new Command<ProvinceModel>(
                        async province =>
                        {
                            if (province.Id == SelectedProvince?.Id) return;
                            if (province.Id != UnselectIndex)
                            {
                                _profile.Address.Province = province;
                                SelectedProvince = province;
                                Cities.Clear();
                                // The city placeholder is set before the fetch, so the selection
                                // never points at a city from the previous province while cities
                                // are loading.
                                SelectedCity = _cityPlaceholder; 
                                IsOperationNotSupported = false;
                                await GetCities(province.Id);
                            }
                            else if (province.Id == UnselectIndex)
                            {
                                SelectedProvince = province;
                                Cities.Clear();
                                EnteredCity = string.Empty;
                                SelectedCity = null;
                            }
                            // After a real province in picker mode, this fails until a city is
                            // picked, because the placeholder city has a null Id. In typed-city
                            // mode the result depends on EnteredCity, which this path leaves
                            // unchanged.
                            IsValidationPassed = ValidateCountryProvinceCity();
                            await RaisePropertyChanged(nameof(IsProvinceSelected));
                            await RaisePropertyChanged(nameof(SelectedProvince));
                            await RaisePropertyChanged(nameof(SelectedCity));

                        }));
            }
        }
    }
}
