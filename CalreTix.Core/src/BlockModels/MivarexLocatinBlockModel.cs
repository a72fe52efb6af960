/*
 * Backs a postal-code entry with Google Places lookups. Each change to the wrapped textbox's Text
 * queries Places Autocomplete for the current Country, refills LocationSuggestions, and toggles
 * the suggestion-list and invalid-text flags. A suggestion the user picks, or the device location
 * found through the location icon, is resolved through Place Details into a LocationRoot, which is
 * handed to the ZipCodeSelected command. The ZipCodeUpdated command fires on edits and on
 * visibility changes. SelectedText holds the last resolved postal code, so the text written back
 * after a selection is recognised and not looked up again. Every request path reads Country to
 * choose the query form and the Accept-Language header.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using CalreTix.BusinessLogic;
using CalreTix.BusinessLogic.Services.Interfaces;
using CalreTix.Core.Models;
using CalreTix.Core.Services;
using CalreTix.Core.Services.Interfaces;
using CalreTix.Core.ViewModels.SearchJobManagement;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.Net.Http.Headers;
using System.Net.Mail;
using System.Runtime.CompilerServices;
using System.Text.Json;
using System.Windows.Input;

namespace CalreTix.Core.BlockModels
{
    public partial class MivarexLocatinBlockModel : BaseBlockModel
    {
        private string country;
        public string Country
        {
            get => country;
            set
            {
                SetProperty(ref country, value);
                // CA gets the text keyboard and every other country gets the numeric one. The
                // comparison upper-cases the value, so the lower-case code that GetCurrentLocation
                // writes still matches "CA".
                TextBlockModel.Keyboard = Country.ToUpper() == "CA" ? Keyboard.Text : Keyboard.Numeric;
            }
        }

        /// <summary>
        /// Appended to every Places request URL. A blank key makes OnLocationTextChanged close the
        /// suggestion list.
        /// </summary>
        private string _googlePlacesApiKey;
        public string GooglePlacesApiKey
        {
            get => _googlePlacesApiKey;
            set => SetProperty(ref _googlePlacesApiKey, value);
        }

        /// <summary>
        /// The toolkit generates the TextBlockModel property from this field. The constructor
        /// creates the textbox, and its Text is the input that drives every autocomplete lookup.
        /// </summary>
        [ObservableProperty]
        private MivarexTextboxBlockModel textBlockModel;

        /// <summary>
        /// Cleared and refilled on each accepted autocomplete response, so it holds only the latest
        /// result set and never accumulates across queries.
        /// </summary>
        private ObservableCollection<Place> _locationSuggestions = new ObservableCollection<Place>();
        public ObservableCollection<Place> LocationSuggestions
        {
            get => _locationSuggestions;
            set => SetProperty(ref _locationSuggestions, value);
        }

        private string _selectedText;
        public string SelectedText
        {
            get { return _selectedText; }
            set
            {
                // A non-empty value shows the clear icon and hides the location icon. Null or
                // empty does the reverse, so the icons follow the resolved code as well as the
                // typed text.
                SetProperty(ref _selectedText, value);
                TextBlockModel.IsCloseIcon = !string.IsNullOrEmpty(value);
                TextBlockModel.IsGenericIconVisible = string.IsNullOrEmpty(value) ? true : false;
            }
        }

        private readonly IColors _colors;
        /// <summary>
        /// Both commands are assigned by the owner and always called through Execute, so a null
        /// command is skipped. ZipCodeSelected receives null when the text is cleared and a
        /// LocationRoot when a place is resolved.
        /// </summary>
        public ICommand ZipCodeUpdated { get; set; }
        public ICommand ZipCodeSelected { get; set; }

        public bool IsInitialLoadCompleted { get; set; }

        private bool _suggestionsFrameIsVisible;
        private bool _invalidTextIsVisible;
        /// <summary>
        /// Incremented on every text change. A response is applied only while the id captured for
        /// its request still equals this value.
        /// </summary>
        private int _suggestionRequestId;

        public MivarexLocatinBlockModel(IColors colors, ILocalizationService localizationService, ILogger logger) : base(localizationService, logger)
        {
            _colors = colors;
            InvalidTextIsVisible = false;
            // The placeholder is the localized "ZipCode" string plus " *". The two command
            // properties are expression-bodied, so reading them here builds the Command instances
            // the textbox keeps from now on.
            TextBlockModel = new MivarexTextboxBlockModel(_colors, LocalizationService, Logger)
            {
                Placeholder = LocalizationService.GetLocalizedString("ZipCode") + " *",
                IsGenericIconVisible = true,
                GenericIconImageSource = "location_icon",
                Keyboard = Keyboard.Numeric,
                IsCloseIcon = false,
                ClearTextCommand = ClearTextIconTappedCommand,
                GenericIconCommand = LocationIconTappedCommand,
            };
            // Only changes to Text are routed to the lookup; other textbox property changes are
            // ignored.
            TextBlockModel.PropertyChanged += TextBlockModel_PropertyChanged;
        }
        public ICommand ClearTextIconTappedCommand => new Command(() =>
        {
            // SelectedText is cleared before Text, so the emptied text is not mistaken for a
            // selection echo. The text handler then reports ZipCodeSelected with null, and the
            // command reports it once more.
            SelectedText = null;
            TextBlockModel.Text = null;
            IsInvalidLocation = false;
            Execute(ZipCodeSelected, null);
        });
        public ICommand LocationIconTappedCommand => new Command(() =>
        {
            // The invalid-location flag is cleared before the lookup starts. GetCurrentLocation is
            // async void, so the tap returns immediately.
            IsInvalidLocation = false;
            GetCurrentLocation();
        });

        private void TextBlockModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(TextBlockModel.Text))
            {
                OnLocationTextChanged(TextBlockModel.Text);
            }
        }

        public bool SuggestionsFrameIsVisible
        {
            get
            {
                return _suggestionsFrameIsVisible;
            }
            set
            {
                // Side effects run only on an actual change. Showing the list fires ZipCodeUpdated
                // and broadcasts a SkillsActionModel with Removed; hiding it broadcasts Added.
                // Setting false while already false sends nothing.
                if (_suggestionsFrameIsVisible != value)
                {
                    if (value)
                    {
                        Execute(ZipCodeUpdated, null);
                    }
                    if (value)
                        WeakReferenceMessenger.Default.Send(new SkillsActionModel()
                        {
                            ActionType = ListOperations.Removed
                        });
                    else
                        WeakReferenceMessenger.Default.Send(new SkillsActionModel()
                        {
                            ActionType = ListOperations.Added
                        });
                }
                // The field is stored after the command and the messages, so anything that runs
                // during them still reads the old visibility.
                SetProperty(ref _suggestionsFrameIsVisible, value);
            }
        }

        public bool InvalidTextIsVisible
        {
            get
            {
                return _invalidTextIsVisible;
            }
            set
            {
                // Only the change from hidden to shown fires ZipCodeUpdated. Hiding the invalid
                // text fires nothing.
                if (_invalidTextIsVisible != value)
                {
                    if (value)
                    {
                        Execute(ZipCodeUpdated, null);
                    }
                }
                SetProperty(ref _invalidTextIsVisible, value);
            }
        }

        /// <summary>
        /// A plain auto-property that raises no change notification. It is set to true only when
        /// the device location's country differs from Country.
        /// </summary>
        public bool IsInvalidLocation
        {
            get;
            set;
        }

        /// <summary>
        /// This is async void and is started on every keystroke. Several requests can overlap; only
        /// the latest one updates the list. Any exception is logged and, for the latest request,
        /// the list is closed instead of being thrown.
        /// </summary>
        private async void OnLocationTextChanged(string newText)
        {
            // The id is captured before any await, so a later keystroke that increments the
            // counter marks this request as stale.
            var requestId = ++_suggestionRequestId;
            try
            {
                Error = string.Empty;
                IsInvalidLocation = false;
                TextBlockModel.IsCloseIcon = !string.IsNullOrEmpty(newText);
                TextBlockModel.IsGenericIconVisible = string.IsNullOrEmpty(newText) ? true : false;
                // Text equal to the resolved code is treated as an echo. For example, after
                // GetLocationRoot writes "12345" into both SelectedText and Text, the list is
                // closed and no request is sent.
                if (!string.IsNullOrEmpty(SelectedText) && !string.IsNullOrEmpty(newText) && SelectedText?.Equals(newText) == true)
                {
                    LocationSuggestions.Clear();
                    SuggestionsFrameIsVisible = false;
                    InvalidTextIsVisible = false;
                    return;
                }

                // Emptying the field reports that no postal code is selected.
                if (string.IsNullOrEmpty(newText))
                {
                    Execute(ZipCodeSelected, null);
                }

                // Any edit after a selection discards that selection and notifies the owner
                // through ZipCodeUpdated.
                if (SelectedText != null)
                {
                    SelectedText = null;
                    Execute(ZipCodeUpdated, null);
                }

                if (string.IsNullOrWhiteSpace(GooglePlacesApiKey))
                {
                    LocationSuggestions.Clear();
                    SuggestionsFrameIsVisible = false;
                }
                if (string.IsNullOrEmpty(newText))
                {
                    LocationSuggestions.Clear();
                    SuggestionsFrameIsVisible = false;
                }

                string apiUrl = string.Empty;
                // The components filter comes from GetCountryCodes(Country).
                string countryCode = GetCountryCodes(Country);
                string baseUrl = $"https://maps.googleapis.com/maps/api/place/autocomplete/json";
                // For CA the query also asks for postal_code types; other countries are limited to
                // regions only.
                if (Country.ToUpper() == "CA")
                {
                    apiUrl = $"{baseUrl}?input={Uri.EscapeDataString(newText)}&types=postal_code&key={GooglePlacesApiKey}&components={countryCode}&types=(regions)";
                }
                else
                {
                    apiUrl = $"{baseUrl}?input={Uri.EscapeDataString(newText)}&components={countryCode}&types=(regions)" +
                             $"&key={GooglePlacesApiKey}";
                }
                var httpClient = new HttpClient();
                // Sets the response language: US always uses "en-us", and every other country uses
                // the code LocalizationService reports for the selected country.
                if (Country.ToUpper() == "US")
                {
                    httpClient.DefaultRequestHeaders.Add("Accept-Language", "en-us");
                }
                else
                {
                    var langCode = await LocalizationService.GetLanguageCodeSelectedCountry();
                    httpClient.DefaultRequestHeaders.Add("Accept-Language", langCode);
                }
                var response = await httpClient.GetStringAsync(apiUrl);
                // Stale responses are dropped. Typing "K1" and then "K1A" starts requests 1 and 2.
                // When response 1 arrives the counter is already 2, so it returns here and only
                // response 2 fills the list.
                if (requestId != _suggestionRequestId)
                {
                    return;
                }
                var root = JsonSerializer.Deserialize<GooglePrediction>(response);
                string menuItem = string.Empty;
                if (root != null)
                {
                    LocationSuggestions.Clear();
                    // Each prediction becomes a Place. City is the first term whose offset is 0.
                    foreach (var prediction in root.predictions)
                    {
                        Place place = new Place();
                        foreach (var term in prediction.terms)
                        {
                            if (term.offset == 0)
                            {
                                place.City = term.value;
                                break;
                            }
                        }

                        if (Country.ToUpper() == "CA")
                        {
                            // With three CA terms [A, B, C], Name is built as "B A, C".
                            if (prediction.terms.Count == 3)
                            {
                                if (prediction.terms.Count > 1)
                                {
                                    place.Name = prediction.terms[1].value;
                                }
                                if (prediction.terms.Count > 0)
                                {
                                    place.Name += " " + prediction.terms[0].value;
                                }

                                if (prediction.terms.Count > 2)
                                {
                                    place.Name += ", " + prediction.terms[2].value;
                                }
                            }
                            else
                            {
                                // With four CA terms [A, B, C, D], Name becomes "C A B, D". With
                                // two terms [A, B], Name starts as null, so it ends up as " A B"
                                // with a leading space.
                                if (prediction.terms.Count > 2)//first index postal code
                                {
                                    place.Name = prediction.terms[2].value;
                                }
                                if (prediction.terms.Count > 0)//00 index City
                                {
                                    place.Name += " " + prediction.terms[0].value;
                                }

                                if (prediction.terms.Count > 1)//00 index province
                                {
                                    place.Name += " " + prediction.terms[1].value;
                                }

                                if (prediction.terms.Count > 3)//00 index country
                                {
                                    place.Name += ", " + prediction.terms[3].value;
                                }
                            }
                        }
                        else
                        {
                            // Outside CA, the prediction's description is used as the name
                            // unchanged.
                            place.Name = prediction.description;
                        }
                        place.Id = prediction.place_id;
                        LocationSuggestions.Add(place);
                    }
                }
                // The list is shown only when there is at least one suggestion. If there are zero
                // and the text is not empty, the invalid message is shown instead. For example,
                // "99999" with no predictions shows the invalid text and keeps the list hidden.
                SuggestionsFrameIsVisible = LocationSuggestions.Count > 0;
                if (LocationSuggestions.Count == 0 && !string.IsNullOrEmpty(newText) && !SuggestionsFrameIsVisible)
                {
                    LocationSuggestions.Clear();
                    InvalidTextIsVisible = true;
                    SuggestionsFrameIsVisible = false;
                }
                else
                {
                    InvalidTextIsVisible = false;
                }
            }
            catch (Exception ex)
            {
                Logger.LogException(ex);
                // Every failure is logged. Only the latest request closes the list, so a failing
                // stale request cannot hide the results of a newer one.
                if (requestId == _suggestionRequestId)
                {
                    SuggestionsFrameIsVisible = false;
                }
            }
        }

        /// <summary>
        /// When the first selected item is a Place, this puts its name in the textbox, closes the
        /// list and asks Place Details for that place's geometry only.
        /// </summary>
        private async void OnItemSelected(object sender, SelectionChangedEventArgs e)
        {
            if (e.CurrentSelection.FirstOrDefault() is Place selectedLocation)
            {
                TextBlockModel.Text = selectedLocation.Name;
                SuggestionsFrameIsVisible = false;
                LocationSuggestions.Clear();

                string apiUrl = $"https://maps.googleapis.com/maps/api/place/details/json" +
                   $"?fields=geometry" +
                   $"&place_id={Uri.EscapeDataString(selectedLocation.Id)}&key={GooglePlacesApiKey}";
                using (var httpClient = new HttpClient())
                {
                    if (Country.ToUpper() == "US")
                    {
                        httpClient.DefaultRequestHeaders.Add("Accept-Language", "en-us");
                    }
                    else
                    {
                        var langCode = await LocalizationService.GetLanguageCodeSelectedCountry();
                        httpClient.DefaultRequestHeaders.Add("Accept-Language", langCode);
                    }
                    var response = await httpClient.GetStringAsync(apiUrl);
                    var options = new JsonSerializerOptions
                    {
                        PropertyNamingPolicy = new UpperCaseNamingPolicy(),
                        WriteIndented = true
                    };
                    var locationRoot = JsonSerializer.Deserialize<LocationRoot>(response, options);
                }
            }
        }

        private void ViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
        }

        /// <summary>
        /// Wraps TapGestureRecognizer_Tapped so that exceptions are logged rather than thrown. A
        /// parameter that is not a Place becomes null and does nothing.
        /// </summary>
        public ICommand PlaceSelectorCommand => new Command(async (place) =>
        {
            try
            {
                await TapGestureRecognizer_Tapped(place as Place);
            }
            catch (Exception ex)
            {
                Logger.LogException(ex);
            }
        });

        /// <summary>
        /// Runs the same autocomplete query and name mapping as the keystroke handler, but awaited.
        /// It has no request id and leaves the visibility flags unchanged. It returns true whenever
        /// the response deserializes, even with zero predictions, and lets network and parse
        /// exceptions reach the caller.
        /// </summary>
        internal async Task<bool> GetPlaceDirectly(string newText)
        {
            string apiUrl = string.Empty;
            string countryCode = GetCountryCodes(Country);
            string baseUrl = $"https://maps.googleapis.com/maps/api/place/autocomplete/json";
            if (Country.ToUpper() == "CA")
            {
                apiUrl = $"{baseUrl}?input={Uri.EscapeDataString(newText)}&types=postal_code&key={GooglePlacesApiKey}&components={countryCode}&types=(regions)";
            }
            else
            {
                apiUrl = $"{baseUrl}?input={Uri.EscapeDataString(newText)}&components={countryCode}&types=(regions)" +
                         $"&key={GooglePlacesApiKey}";
            }
            var httpClient = new HttpClient();
            if (Country.ToUpper() == "US")
            {
                httpClient.DefaultRequestHeaders.Add("Accept-Language", "en-us");
            }
            else
            {
                var langCode = await LocalizationService.GetLanguageCodeSelectedCountry();
                httpClient.DefaultRequestHeaders.Add("Accept-Language", langCode);
            }
            var response = await httpClient.GetStringAsync(apiUrl);
            var root = JsonSerializer.Deserialize<GooglePrediction>(response);
            string menuItem = string.Empty;
            if (root != null)
            {
                LocationSuggestions.Clear();
                foreach (var prediction in root.predictions)
                {
                    Place place = new Place();
                    foreach (var term in prediction.terms)
                    {
                        if (term.offset == 0)
                        {
                            place.City = term.value;
                            break;
                        }
                    }

                    if (Country.ToUpper() == "CA")
                    {
                        if (prediction.terms.Count == 3)
                        {
                            if (prediction.terms.Count > 1)
                            {
                                place.Name = prediction.terms[1].value;
                            }
                            if (prediction.terms.Count > 0)
                            {
                                place.Name += " " + prediction.terms[0].value;
                            }

                            if (prediction.terms.Count > 2)
                            {
                                place.Name += ", " + prediction.terms[2].value;
                            }
                        }
                        else
                        {
                            if (prediction.terms.Count > 2)//first index postal code
                            {
                                place.Name = prediction.terms[2].value;
                            }
                            if (prediction.terms.Count > 0)//00 index City
                            {
                                place.Name += " " + prediction.terms[0].value;
                            }
                            if (prediction.terms.Count > 1)//00 index province
                            {
                                place.Name += " " + prediction.terms[1].value;
                            }

                            if (prediction.terms.Count > 3)//00 index country
                            {
                                place.Name += ", " + prediction.terms[3].value;
                            }
                        }
                    }
                    else
                    {
                        place.Name = prediction.description;
                    }
                    place.Id = prediction.place_id;
                    LocationSuggestions.Add(place);
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns null for a null place. Otherwise it closes the list and fetches full Place
        /// Details with no fields filter, because the address components are needed here.
        /// </summary>
        internal async Task<LocationRoot> GetLocationRoot(Place place)
        {
            if (place != null)
            {
                Place selectedLocation = place;
                SuggestionsFrameIsVisible = false;
                LocationSuggestions.Clear();
                string apiUrl = $"https://maps.googleapis.com/maps/api/place/details/json" +
                   $"?place_id={Uri.EscapeDataString(selectedLocation.Id)}&key={GooglePlacesApiKey}";

                using (var httpClient = new HttpClient())
                {
                    if (Country.ToUpper() == "US")
                    {
                        httpClient.DefaultRequestHeaders.Add("Accept-Language", "en-us");
                    }
                    else
                    {
                        var langCode = await LocalizationService.GetLanguageCodeSelectedCountry();
                        httpClient.DefaultRequestHeaders.Add("Accept-Language", langCode);
                    }

                    var response = await httpClient.GetStringAsync(apiUrl);
                    var options = new JsonSerializerOptions
                    {
                        PropertyNamingPolicy = new UpperCaseNamingPolicy(),
                        WriteIndented = true
                    };
                    var locationRoot = JsonSerializer.Deserialize<LocationRoot>(response, options);
                    // The postal code is taken from the address component of type postal_code.
                    var zipcode = locationRoot.GetLocality(locationRoot.Result.address_components, "postal_code");
                    // For PL the city comes from the details response, falling back from locality
                    // to administrative_area_level_1 and then to administrative_area_level_2.
                    // Other countries keep the place's own City when it is non-empty.
                    if (Country.ToUpper() == "PL")
                    {
                        var city = locationRoot.GetLocality(locationRoot.Result.address_components, "locality");
                        if (string.IsNullOrEmpty(city))
                        {
                            city = locationRoot.GetLocality(locationRoot.Result.address_components, "administrative_area_level_1");
                            if (string.IsNullOrEmpty(city))
                            {
                                city = locationRoot.GetLocality(locationRoot.Result.address_components, "administrative_area_level_2");
                            }
                        }
                        locationRoot.City = city;
                    }
                    else if (!string.IsNullOrEmpty(place?.City))
                    {
                        locationRoot.City = place.City;
                    }

                    // SelectedText must be set before Text. The Text change then matches
                    // SelectedText and is skipped as an echo instead of starting a new
                    // autocomplete query.
                    SelectedText = zipcode;
                    TextBlockModel.Text = zipcode;
                    TextBlockModel.ResetFocus();
                    return locationRoot;
                }
            }
            return null;
        }

        /// <summary>
        /// Closes the list, resolves the place, and hands the resulting LocationRoot to
        /// ZipCodeSelected.
        /// </summary>
        public async Task TapGestureRecognizer_Tapped(Place place)
        {
            if (place != null)
            {
                SuggestionsFrameIsVisible = false;
                LocationSuggestions.Clear();
                var locationRoot = await GetLocationRoot(place);
                Execute(ZipCodeSelected, locationRoot);
            }
        }
        public async void GetCurrentLocation()
        {
            try
            {
                // Waits 100 ms before reading the stored country from the SQLite service.
                await Task.Delay(100);
                var appCountries = await MauiServiceProvider.GetService<ISqLiteService>().GetCountryDataFromDb();
                if (appCountries != null)
                {
                    // The stored country code is written in lower case. When no country data
                    // exists, Country becomes empty.
                    Country = appCountries.CountryCode.ToLower();
                }
                else
                {
                    Country = string.Empty;
                }
                var status = await Microsoft.Maui.ApplicationModel.Permissions.CheckStatusAsync<Microsoft.Maui.ApplicationModel.Permissions.LocationWhenInUse>();
                // Permission is requested only when it is neither Granted nor Restricted. The
                // method stops only on Denied or Disabled; any other result continues to the
                // location request.
                if (status != Microsoft.Maui.ApplicationModel.PermissionStatus.Granted && status != Microsoft.Maui.ApplicationModel.PermissionStatus.Restricted)
                {
                    var newStatus = await Microsoft.Maui.ApplicationModel.Permissions.RequestAsync<Microsoft.Maui.ApplicationModel.Permissions.LocationWhenInUse>();
                    if (newStatus == Microsoft.Maui.ApplicationModel.PermissionStatus.Denied || newStatus == Microsoft.Maui.ApplicationModel.PermissionStatus.Disabled)
                    {
                        return;
                    }
                }

                // The geolocation request waits up to ten seconds for a fix.
                var request = new GeolocationRequest(GeolocationAccuracy.Medium, TimeSpan.FromSeconds(10));
                var cts = new CancellationTokenSource();
                var location = await Geolocation.GetLocationAsync(request, cts.Token);

                if (location != null)
                {
                    var locationInfo = $"Latitude: {location.Latitude}, \nLongitude: {location.Longitude}, \nAltitude: {location.Altitude}";
                    Acr.UserDialogs.Infrastructure.Log.Debug("Output", locationInfo);
                    IEnumerable<Microsoft.Maui.Devices.Sensors.Placemark> placemarks = await Geocoding.GetPlacemarksAsync(location.Latitude, location.Longitude);
                    if (placemarks != null && placemarks.Any())
                    {
                        placemarks = placemarks.ToList();
                        // Only the first reverse-geocoded placemark is used.
                        Microsoft.Maui.Devices.Sensors.Placemark placemark = placemarks.FirstOrDefault();
                        string city = placemark.Locality;
                        string state = placemark.AdminArea;
                        string country = placemark.CountryName;
                        string postalcode = placemark.PostalCode;
                        // When the device country matches Country, the postal code is resolved
                        // through GetLocationDetail, which ends in ZipCodeSelected.
                        if (Country.ToLower() == placemark.CountryCode.ToLower())
                        {
                            await GetLocationDetail(postalcode);
                            await RaisePropertyChanged("Text");
                            IsInvalidLocation = false;
                        }
                        else
                        {
                            // Setting Text first runs the text handler, which clears
                            // IsInvalidLocation before its first await. Setting the flag to true
                            // afterwards keeps the mismatch marked.
                            TextBlockModel.Text = placemark.PostalCode;
                            IsInvalidLocation = true;
                            Execute(ZipCodeUpdated, null);
                        }
                    }
                }
            }
            catch (FeatureNotSupportedException ex)
            {
                // All four handlers log the exception. Because the method is async void, nothing
                // reaches the caller.
                Logger.LogException(ex);
            }
            catch (FeatureNotEnabledException ex)
            {
                Logger.LogException(ex);
            }
            catch (PermissionException ex)
            {
                Logger.LogException(ex);
            }
            catch (Exception ex)
            {
                Logger.LogException(ex);
            }
        }

        /// <summary>
        /// Uses Find Place from Text for the given input, then resolves the chosen candidate
        /// through TapGestureRecognizer_Tapped. currentCity, when given, becomes the Place's City.
        /// </summary>
        public async Task GetLocationDetail(string locationName, string currentCity = null)
        {
            try
            {
                string apiUrl = $"https://maps.googleapis.com/maps/api/place/findplacefromtext/json?fields=formatted_address,geometry,place_id" +
                    $"&inputtype=textquery&input=" + locationName + $"&key={GooglePlacesApiKey}";

                var httpClient = new HttpClient();
                if (Country.ToUpper() == "US")
                {
                    httpClient.DefaultRequestHeaders.Add("Accept-Language", "en-us");
                }
                else
                {
                    var langCode = await LocalizationService.GetLanguageCodeSelectedCountry();
                    httpClient.DefaultRequestHeaders.Add("Accept-Language", langCode);
                }

                var response = await httpClient.GetStringAsync(apiUrl);
                var options = new JsonSerializerOptions
                {
                    PropertyNamingPolicy = new UpperCaseNamingPolicy(),
                    WriteIndented = true
                };
                var locationRoot = JsonSerializer.Deserialize<LocationDetail>(response, options);
                Candidate candidate = null;
                if (locationRoot != null)
                {
                    // Prefers the candidate whose formatted_address equals the input exactly, and
                    // otherwise takes the first candidate. With no candidates, nothing is
                    // selected.
                    candidate = locationRoot.candidates.Find(x => x.formatted_address == locationName);
                    if (candidate == null)
                    {
                        candidate = locationRoot.candidates.FirstOrDefault();
                    }
                    if (candidate != null)
                    {
                        // The Place carries only the Id, so City is empty unless currentCity fills
                        // it.
                        var place = new Place
                        {
                            Id = candidate.place_id,
                        };
                        if (string.IsNullOrEmpty(place.City) && !string.IsNullOrEmpty(currentCity))
                        {
                            place.City = currentCity;
                        }
                        await TapGestureRecognizer_Tapped(place);
                    }
                }
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// A null command is ignored. CanExecute is always asked with null, even when a different
        /// parameter is then passed to Execute.
        /// </summary>
        public static void Execute(ICommand command, object param)
        {
            if (command == null)
                return;
            if (command.CanExecute(null))
            {
                command.Execute(param);
            }
        }
    }
    /// <summary>
    /// A simple length and offset pair. The lower-case property names are the names JSON binding
    /// uses for these classes.
    /// </summary>
    public class MatchedSubstring
    {
        public int length { get; set; }
        public int offset { get; set; }
    }

    public class MainTextMatchedSubstring
    {
        public int length { get; set; }
        public int offset { get; set; }
    }
}
