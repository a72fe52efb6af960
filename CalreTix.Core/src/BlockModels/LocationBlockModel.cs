/*
 * Drives a location input: text typed into an embedded text box fetches Google Places autocomplete
 * suggestions, and picking a suggestion, using the device position or resolving a name writes
 * coordinates and bounds into a shared SearchJobSetViewModel. The text box's PropertyChanged feeds
 * OnLocationTextChanged, which clears the view model's location on every text change before it
 * looks up suggestions. Because of that, the lookup methods set the text first and write the
 * coordinates afterwards. SelectedText holds the last resolved address, so putting that exact text
 * back in the box skips a fresh autocomplete. GetCurrentLocation also subscribes to the view
 * model, so later LocationText changes flow back into the box.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Net.Http;
using System.Runtime.CompilerServices;
using System.Text.Json;
using System.Linq;
using System.Globalization;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using static CalreTix.BusinessLogic.Constants;
using CalreTix.BusinessLogic.Models.Configuration;
using CalreTix.BusinessLogic.Models.SearchJob;
using CalreTix.BusinessLogic.Services.Interfaces;
using CalreTix.Core.Models.Parameters;
using CalreTix.Core.Services;
using CalreTix.Core.Services.Interfaces;
using CalreTix.Core.ViewModels;
using CalreTix.Core.ViewModels.SearchJobManagement;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Devices.Sensors;
using Microsoft.Maui.Controls.Shapes;
using Microsoft.Maui.Graphics;
using Acr.UserDialogs.Infrastructure;
using Microsoft.Maui.Controls.PlatformConfiguration;
using System.ComponentModel;
using Microsoft.Maui.Storage;
using CalreTix.Core.Models;


using Microsoft.Maui;
using Microsoft.Maui.Controls;

using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;

namespace CalreTix.Core.BlockModels
{
    public partial class LocationBlockModel : BaseBlockModel
    {
        /// <summary>
        /// Generated Country property; every request compares it through ToUpper with "US", so case
        /// does not matter, but it must be non-null before any lookup or text change reaches those
        /// calls.
        /// </summary>
        [ObservableProperty]
        public string country;
        [ObservableProperty]
        private bool isLoading;
        /// <summary>
        /// Appended to every Google request URL; when blank, OnLocationTextChanged clears the
        /// suggestion list.
        /// </summary>
        private string _googlePlacesApiKey;
        [ObservableProperty]
        private CustomTextBoxBlockModel textBlockModel;
        /// <summary>
        /// Replaced with a new collection rather than cleared in most places, so bindings see a
        /// fresh list through SetProperty.
        /// </summary>
        private ObservableCollection<Place> _locationSuggestions = new();
        /// <summary>
        /// The last resolved formatted address; when the box text equals it, OnLocationTextChanged
        /// skips autocomplete and hides both the suggestions and the invalid-text message.
        /// </summary>
        private string _selectedText;
        private SearchJobSetViewModel _viewModel;
        private bool _suggestionsFrameIsVisible;
        private bool _invalidTextIsVisible;
        /// <summary>
        /// Incremented on each text change; a response is applied only if this still matches the id
        /// taken when its request began, so a slow reply for older text cannot overwrite newer
        /// results.
        /// </summary>
        private int _suggestionRequestId;
        private INavigationService _navigationService;
        public string GooglePlacesApiKey
        {
            get => _googlePlacesApiKey;
            set => SetProperty(ref _googlePlacesApiKey, value);
        }
        public ObservableCollection<Place> LocationSuggestions
        {
            get => _locationSuggestions;
            set => SetProperty(ref _locationSuggestions, value);
        }
        public string SelectedText
        {
            get => _selectedText;
            set => SetProperty(ref _selectedText, value);
        }

        public SearchJobSetViewModel ViewModel
        {
            get => _viewModel;
            set => SetProperty(ref _viewModel, value);
        }
        public ICommand NoPermssionCommand { get; set; }
        private IColors Colors { get; set; }
        /// <summary>
        /// The country code only picks the field title: "CA" gets the postal-code label and any
        /// other value, including null, gets the zip label.
        /// </summary>
        public LocationBlockModel(IColors colors, ILocalizationService localizationService, ILogger logger, INavigationService navigationService, string coutryCode) : base(localizationService, logger)
        {
            _navigationService = navigationService;
            InvalidTextIsVisible = false;
            Colors = colors;
            TextBlockModel = new CustomTextBoxBlockModel(colors, localizationService, Logger)
            {
                IsIconEnabled = true,
                IconSource = "compassicon",
                Title = coutryCode == "CA" ? localizationService.GetLocalizedString("Location_PostalCode") : localizationService.GetLocalizedString("Location_Zip"),
                IconTappedCommand = CompassIconTappedCommand,
                IsJobSearch = true   
            };
            // This subscription is what turns typing into suggestion lookups; without it the box
            // would never update the view model or the list.
            TextBlockModel.PropertyChanged += TextBlockModel_PropertyChanged;
        }
        /// <summary>
        /// Only the Text property matters; focus, icon and loader changes on the text box are
        /// ignored.
        /// </summary>
        private void TextBlockModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if(e.PropertyName == "Text")
            {
                OnLocationTextChanged(TextBlockModel.Text);
            }
        }
        /// <summary>
        /// Fire-and-forget handler; an exception from the request or parsing is logged, and the
        /// frame is hidden only if no newer request has started.
        /// </summary>
        private async void OnLocationTextChanged(string? newText)
        {
            // Example: typing "M5" then "M5V" gives ids 1 and 2; if reply 1 arrives after 2 was
            // issued, the check after the await sees 1 != 2 and drops it.
            var requestId = ++_suggestionRequestId;
            try
            {
                // Runs synchronously before the first await, so any text change, including one
                // made by code, immediately clears HasLocation and zeroes the coordinates.
                if (ViewModel != null)
                {
                    ViewModel.LocationText = newText;
                    ViewModel.HasLocation = false;
                    ViewModel.SelectedLocationLatitude = 0;
                    ViewModel.SelectedLocationLongitude = 0;
                }
                // Text equal to the resolved address means a place was just committed, so no
                // autocomplete is needed; the location reset above has still happened.
                if (!string.IsNullOrEmpty(SelectedText) && !string.IsNullOrEmpty(newText) && SelectedText?.Equals(newText) == true)
                {
                    LocationSuggestions = new ObservableCollection<Place>();
                    SuggestionsFrameIsVisible = false;
                    InvalidTextIsVisible = false;
                    return;
                }
                // Hides the list, but execution continues to the request below without a return.
                if (string.IsNullOrWhiteSpace(GooglePlacesApiKey))
                {
                    LocationSuggestions = new ObservableCollection<Place>();
                    SuggestionsFrameIsVisible = false;
                }
                if (string.IsNullOrEmpty(newText))
                {
                    LocationSuggestions = new ObservableCollection<Place>();
                    SuggestionsFrameIsVisible = false;
                }
                // Restricts predictions to the code built from Country; the types filter asks only
                // for region-type results such as postal codes and cities.
                string countryCodes = GetCountryCodes(Country);
                string apiUrl = $"https://maps.googleapis.com/maps/api/place/autocomplete/json" +
                                     $"?input={Uri.EscapeDataString(newText)}&components={countryCodes}&types=(regions)" +
                                     $"&key={GooglePlacesApiKey}";
                HttpClient httpClient = new HttpClient();
                // US gets a fixed English header; other countries get the language code from the
                // localization service.
                if (Country.ToUpper() == "US")
                {
                    httpClient.DefaultRequestHeaders.Add("Accept-Language", "en-us");
                }
                else
                {
                    string languagecode = await LocalizationService.GetLanguageCodeSelectedCountry();
                    httpClient.DefaultRequestHeaders.Add("Accept-Language", languagecode);
                }

                string response = await httpClient.GetStringAsync(apiUrl);
                // Placed after the network await, since that is where a newer keystroke can
                // overtake this request.
                if (requestId != _suggestionRequestId)
                {
                    return;
                }
                var data = JsonSerializer.Deserialize<JsonElement>(response);
                // When the reply has no predictions array, the previous suggestion list is left as
                // it was.
                if (data.TryGetProperty("predictions", out var predictionsArray))
                {
                    LocationSuggestions = new ObservableCollection<Place>();
                    foreach (var prediction in predictionsArray.EnumerateArray())
                    {
                        var place = new Place();
                        // Missing description or place_id leaves that Place member null; the entry
                        // is still added.
                        if (prediction.TryGetProperty("description", out var description))
                        {
                            place.Name = description.GetString();
                        }
                        if (prediction.TryGetProperty("place_id", out var placeId))
                        {
                            place.Id = placeId.GetString();
                        }
                        LocationSuggestions.Add(place);  
                    }

                }
                // The frame opens only while the box has focus and at least one suggestion came
                // back.
                if (TextBlockModel.HasFocus)
                {
                    SuggestionsFrameIsVisible = LocationSuggestions.Count > 0;
                }
                else
                {
                    SuggestionsFrameIsVisible = false;
                }
                // Nonempty text with zero predictions shows the invalid-text message; with at
                // least one prediction the message is hidden.
                if (LocationSuggestions.Count == 0 && !string.IsNullOrEmpty(newText) && !SuggestionsFrameIsVisible)
                {
                    LocationSuggestions = new ObservableCollection<Place>();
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
                Log.Error("LocationControl", ex.Message);
                if (requestId == _suggestionRequestId)
                {
                    SuggestionsFrameIsVisible = false;
                }
            }
        }


        /// <summary>
        /// Resolves the first selected Place. Setting the text first lets the text handler's
        /// synchronous reset run before the coordinates are written, so the values written here are
        /// the ones that remain.
        /// </summary>
        private async void OnItemSelected(object sender, SelectionChangedEventArgs e)
        {
            var selection = e.CurrentSelection.FirstOrDefault() as Place;
            if (selection != null)
            {
                TextBlockModel.Text = selection.Name;
                SuggestionsFrameIsVisible = false;
                LocationSuggestions = new ObservableCollection<Place>();
                // Requests only geometry, which supplies the point location and the viewport
                // corners used as search bounds.
                string apiUrl = $"https://maps.googleapis.com/maps/api/place/details/json" +
                       $"?fields=geometry" +
                       $"&place_id={Uri.EscapeDataString(selection.Id)}&key={GooglePlacesApiKey}";
                using (HttpClient httpClient = new HttpClient())
                {
                    if (Country.ToUpper() == "US")
                    {
                        httpClient.DefaultRequestHeaders.Add("Accept-Language", "en-us");
                    }
                    else
                    {
                        string languagecode = await LocalizationService.GetLanguageCodeSelectedCountry();
                        httpClient.DefaultRequestHeaders.Add("Accept-Language", languagecode);
                    }
                    var response = await httpClient.GetStringAsync(apiUrl);
                    var jsonSerializerOptions = new JsonSerializerOptions
                    {
                        PropertyNamingPolicy = new UpperCaseNamingPolicy(),
                        WriteIndented = true
                    };
                    // Deserialized with the custom naming policy; a reply without a result or
                    // geometry makes the dereferences below throw.
                    var st = JsonSerializer.Deserialize<LocationRoot>(response, jsonSerializerOptions);
                    if (ViewModel != null)
                    {
                        ViewModel.HasLocation = true;
                        ViewModel.SelectedLocationLatitude = st.Result.Geometry.Location.Lat;
                        ViewModel.SelectedLocationLongitude = st.Result.Geometry.Location.Lng;
                        // Viewport corners map to the bounds: southwest gives Latitude1/Longitude1
                        // and northeast gives Latitude2/Longitude2.
                        ViewModel.Latitude1 = st.Result.Geometry.Viewport.Southwest.Lat;
                        ViewModel.Latitude2 = st.Result.Geometry.Viewport.Northeast.Lat;
                        ViewModel.Longitude1 = st.Result.Geometry.Viewport.Southwest.Lng;
                        ViewModel.Longitude2 = st.Result.Geometry.Viewport.Northeast.Lng;
                    }
                }

            }
        }
     
        public bool SuggestionsFrameIsVisible
        {
            get => _suggestionsFrameIsVisible;
            set => SetProperty(ref _suggestionsFrameIsVisible, value);
        }
        public bool InvalidTextIsVisible
        {
            get => _invalidTextIsVisible;
            set => SetProperty(ref _invalidTextIsVisible, value);
        }
        /// <summary>
        /// Set by a tapped suggestion before lookup so GetLocationDetail can fall back to its
        /// place_id.
        /// </summary>
        public Place SelectedPlace { get; set; }
        /// <summary>
        /// Fetches formatted_address and geometry for a place_id. It sets SelectedText but not the
        /// box text, so no text-change reset happens here. Errors are logged and swallowed, and a
        /// null place does nothing.
        /// </summary>
        public async Task GetLocationDetailsBasedonPlace(Place place)
        {
            try
            {
                if (place != null)
                {
                    Place selection = place;
                    string apiUrl = $"https://maps.googleapis.com/maps/api/place/details/json" +
                                    $"?fields=formatted_address,geometry" +
                                    $"&place_id={Uri.EscapeDataString(selection.Id)}&key={GooglePlacesApiKey}";
                    using (HttpClient httpClient = new HttpClient())
                    {
                        if (Country.ToUpper() == "US")
                        {
                            httpClient.DefaultRequestHeaders.Add("Accept-Language", "en-us");
                        }
                        else
                        {
                            string languagecode = await LocalizationService.GetLanguageCodeSelectedCountry();
                            httpClient.DefaultRequestHeaders.Add("Accept-Language", languagecode);
                        }
                        var response = await httpClient.GetStringAsync(apiUrl);
                        var jsonSerializerOptions = new JsonSerializerOptions
                        {
                            PropertyNamingPolicy = new UpperCaseNamingPolicy(),
                            WriteIndented = true
                        };
                        var st = JsonSerializer.Deserialize<LocationRoot>(response, jsonSerializerOptions);
                        if (ViewModel != null)
                        {
                            ViewModel.HasLocation = true;
                            SelectedText = st.Result.formatted_address;
                            ViewModel.SelectedLocationLatitude = st.Result.Geometry.Location.Lat;
                            ViewModel.SelectedLocationLongitude = st.Result.Geometry.Location.Lng;
                            ViewModel.Latitude1 = st.Result.Geometry.Viewport.Southwest.Lat;
                            ViewModel.Latitude2 = st.Result.Geometry.Viewport.Northeast.Lat;
                            ViewModel.Longitude1 = st.Result.Geometry.Viewport.Southwest.Lng;
                            ViewModel.Longitude2 = st.Result.Geometry.Viewport.Northeast.Lng;
                        }

                    }
                }
            }
            catch( Exception ex)
            {
                Logger.Log(ex.Message, "GetLocationDetailsBasedonPlace");
            }
        }
        /// <summary>
        /// Fire-and-forget: every exception is swallowed, and the finally block still runs after a
        /// denied-permission return or any failure.
        /// </summary>
        public async void GetCurrentLocation()
        {
            try
            {
                await Task.Delay(100);
                // The stored country sets Country in lowercase, or empty when none is stored; an
                // empty Country takes the non-US language branch in each request.
                AppCountries appCountries = await MauiServiceProvider.GetService<ISqLiteService>().GetCountryDataFromDb();
                if (appCountries != null)
                {
                    Country = appCountries.CountryCode.ToLower();
                }
                else
                {
                    Country = string.Empty;
                }
                var status = await Permissions.CheckStatusAsync<Permissions.LocationWhenInUse>();
                // Restricted counts as usable, so only other statuses trigger a request; a denial
                // or disabled service runs NoPermssionCommand and stops.
                if (status != PermissionStatus.Granted && status != PermissionStatus.Restricted)
                {
                    var requestStatus = await Permissions.RequestAsync<Permissions.LocationWhenInUse>();
                    if (requestStatus == PermissionStatus.Denied || requestStatus == PermissionStatus.Disabled)
                    {
                        NoPermssionCommand?.Execute(null);
                        return;
                    }
                }
               
                // The request waits up to ten seconds for a medium-accuracy fix. If none comes,
                // location is null and nothing is committed.
                var request = new GeolocationRequest(GeolocationAccuracy.Medium, TimeSpan.FromSeconds(10));
                var cancellationTokenSource = new CancellationTokenSource();
                var location = await Geolocation.GetLocationAsync(request, cancellationTokenSource.Token);

                if (location != null)
                {
                    var Output = $"Latitude: {location?.Latitude}, \nLongitude: {location?.Longitude}, \nAltitude: {location?.Altitude}";
                    Log.Debug("Output", Output);
                    // Device reverse geocoding is needed for the postal-code fallback; with no
                    // placemarks nothing is committed.
                    var placemarks = await Geocoding.GetPlacemarksAsync(location.Latitude, location.Longitude);
                    if (placemarks != null && placemarks.Any())
                    {
                        placemarks = placemarks.ToList();
                        var placemark = placemarks.FirstOrDefault();
                        String locationText = "";
                        try
                        {
                            // The device coordinates are sent to the Google geocoding service to
                            // get a "locality,country" label.
                            string latLong = location.Latitude.ToString() + "," + location.Longitude.ToString();
                            string apiUrl = "https://maps.googleapis.com/maps/api/geocode/json?latlng=" + latLong + "&sensor=true&key=" + GooglePlacesApiKey;
                            HttpClient httpClient = new HttpClient();
                            if (Country.ToUpper() == "US")
                            {
                                httpClient.DefaultRequestHeaders.Add("Accept-Language", "en-us");
                            }
                            else
                            {
                                string languagecode = await LocalizationService.GetLanguageCodeSelectedCountry();
                                httpClient.DefaultRequestHeaders.Add("Accept-Language", languagecode);
                            }
                            var response = await httpClient.GetStringAsync(apiUrl);
                            var jsonSerializerOptions = new JsonSerializerOptions
                            {
                                PropertyNamingPolicy = new UpperCaseNamingPolicy(),
                                WriteIndented = true
                            };
                            var address = JsonSerializer.Deserialize<LocationFromLatlong>(response, jsonSerializerOptions);
                            foreach (Models.Result item in address.results)
                            {
                                // Only a result whose point exactly equals the device coordinates
                                // is used; if none matches, locationText stays empty and the
                                // postal code is used.
                                if (item?.Geometry?.Location?.Lat == location.Latitude && item?.Geometry?.Location?.Lng == location.Longitude)
                                {
                                    foreach (var address_component in item.address_components)
                                    {
                                        // Example: locality "Toronto" then country "CA" gives
                                        // "Toronto,CA"; with no locality component the text
                                        // becomes ",CA".
                                        if (address_component.types.Contains("locality"))
                                        {
                                            locationText = address_component?.short_name;
                                        }
                                        if (address_component.types.Contains("country"))
                                        {
                                            locationText = locationText + "," + address_component?.short_name;
                                        }
                                    }
                                    break;
                                }
                            }
                          
                        }
                        catch (Exception )
                        {
                            // Any failure in the web lookup falls back to the placemark postal
                            // code below.
                            locationText = string.Empty;
                        }

                        if (ViewModel != null)
                        {
                            if (string.IsNullOrEmpty(locationText))
                            {
                                locationText = placemark.PostalCode; ;
                            }
                            // New text resets the location, so the position is written after it.
                            TextBlockModel.Text = locationText;
                            ViewModel.HasLocation = true;
                            ViewModel.SelectedLocationLatitude = location.Latitude;
                            ViewModel.SelectedLocationLongitude = location.Longitude;
                            await RaisePropertyChanged(nameof(TextBlockModel.Text));
                            await RaisePropertyChanged(nameof(ViewModel));
                            // Runs the search right away with the new position, passing false as
                            // the command parameter.
                            ViewModel.SearchJobCommand.Execute(false);
                        }

                    }

                }
            }
            catch (FeatureNotSupportedException)
            {
            }
            catch (FeatureNotEnabledException)
            {
            }
            catch (PermissionException)
            {
            }
            catch (Exception)
            {
            }
            finally
            {
                if (ViewModel != null)
                {
                    // Unsubscribing before subscribing keeps exactly one handler attached, however
                    // many times the compass is tapped.
                    ViewModel.PropertyChanged -= ViewModel_PropertyChanged;
                    ViewModel.PropertyChanged += ViewModel_PropertyChanged;
                }
            }
        }
        /// <summary>
        /// Resolves a name through the geocoding service, using the first result when status is
        /// "OK". If that result or ViewModel is null, it falls back to the tapped place's details
        /// or to FindLocationDetail. All exceptions are swallowed.
        /// </summary>
        public async Task GetLocationDetail(string locationName)
        {
            try
            {
               
                // The name is concatenated into the URL without escaping, unlike the autocomplete
                // requests.
                string apiUrl = "https://maps.google.com/maps/api/geocode/json?address=" + locationName + "&key=" + GooglePlacesApiKey;
                HttpClient httpClient = new HttpClient();
                if (Country.ToUpper() == "US")
                {
                    httpClient.DefaultRequestHeaders.Add("Accept-Language", "en-us");
                }
                else
                {
                    string languagecode = await LocalizationService.GetLanguageCodeSelectedCountry();
                    httpClient.DefaultRequestHeaders.Add("Accept-Language", languagecode);
                }
                var response = await httpClient.GetStringAsync(apiUrl);
                var jsonSerializerOptions = new JsonSerializerOptions
                {
                    PropertyNamingPolicy = new UpperCaseNamingPolicy(), // Custom naming policy
                    WriteIndented = true
                };
                var locDetails = JsonSerializer.Deserialize<BusinessLogic.Models.SearchJob.Root>(response, jsonSerializerOptions);
                if (locDetails?.status == "OK")
                {
                    if (locDetails.results?.Count > 0)
                    {
                        BusinessLogic.Models.SearchJob.Result locationResult = locDetails.results[0];
                        if (locationResult != null && ViewModel != null)
                        {
                            // Setting SelectedText before Text makes the text handler see equal
                            // values, so it resets the location but skips autocomplete.
                            SelectedText = locationResult.formatted_address;
                            TextBlockModel.Text = SelectedText;
                            await RaisePropertyChanged(nameof(TextBlockModel.Text));
                            // After the text, since new text drops the location.
                            ViewModel.HasLocation = true;
                            ViewModel.SelectedLocationLatitude = locationResult.geometry.location.lat;
                            ViewModel.SelectedLocationLongitude = locationResult.geometry.location.lng;
                            // Bounds are preferred when the result has them; otherwise the
                            // viewport supplies the same four values.
                            if (locationResult.geometry.bounds != null)
                            {
                                ViewModel.Latitude1 = locationResult.geometry.bounds.southwest.lat;
                                ViewModel.Latitude2 = locationResult.geometry.bounds.northeast.lat;
                                ViewModel.Longitude1 = locationResult.geometry.bounds.southwest.lng;
                                ViewModel.Longitude2 = locationResult.geometry.bounds.northeast.lng;
                            }
                            else
                            {
                                ViewModel.Latitude1 = locationResult.geometry.viewport.southwest.lat;
                                ViewModel.Latitude2 = locationResult.geometry.viewport.northeast.lat;
                                ViewModel.Longitude1 = locationResult.geometry.viewport.southwest.lng;
                                ViewModel.Longitude2 = locationResult.geometry.viewport.northeast.lng;
                            }
                        }
                        else
                        {
                            if (SelectedPlace != null)
                            {
                                await GetLocationDetailsBasedonPlace(SelectedPlace);
                            }
                            else
                            {
                                await FindLocationDetail(locationName);
                            }
                        }
                    }
                }
            }
            catch { }
        }
        /// <summary>
        /// Looks the name up through autocomplete and uses the first prediction whose description
        /// exactly equals it. Example: "Ottawa, ON, Canada" matches only a prediction with that
        /// exact text. With no match, nothing is written.
        /// </summary>
        public async Task FindLocationDetail(string locationName)
        {
            string countryCodes = GetCountryCodes(Country);
            string currentPlaceApiUrl = $"https://maps.googleapis.com/maps/api/place/autocomplete/json" +
                                 $"?input={Uri.EscapeDataString(locationName)}&components={countryCodes}&types=(regions)" +
                                 $"&key={GooglePlacesApiKey}";
            HttpClient httpClient = new HttpClient();
            if (Country.ToUpper() == "US")
            {
                httpClient.DefaultRequestHeaders.Add("Accept-Language", "en-us");
            }
            else
            {
                string languagecode = await LocalizationService.GetLanguageCodeSelectedCountry();
                httpClient.DefaultRequestHeaders.Add("Accept-Language", languagecode);
            }
            var response = await httpClient.GetStringAsync(currentPlaceApiUrl);
            var jsonResponse = JsonSerializer.Deserialize<JsonElement>(response);
            List<Place> places = new List<Place>();

            if (jsonResponse.TryGetProperty("predictions", out var predictionsArray))
            {
                foreach (var prediction in predictionsArray.EnumerateArray())
                {
                    var place = new Place();

                    if (prediction.TryGetProperty("description", out var description))
                    {
                        place.Name = description.GetString();
                    }

                    if (prediction.TryGetProperty("place_id", out var placeId))
                    {
                        place.Id = placeId.GetString();
                    }
                    places.Add(place);
                }
            }
            foreach (var place in places)
            {
                // Comparison is exact and case-sensitive, so a name that differs only in spacing
                // or case resolves to nothing.
                if(place.Name == locationName)
                {
                    string apiUrl = $"https://maps.googleapis.com/maps/api/place/details/json" +
                                    $"?fields=formatted_address,geometry" +
                                    $"&place_id={Uri.EscapeDataString(place.Id)}&key={GooglePlacesApiKey}";
                    // Reuses the client from the autocomplete call and disposes it after the
                    // details request; the loop breaks after the first match, so disposal happens
                    // once.
                    using (httpClient)
                    {
                        if (Country.ToUpper() == "US")
                        {
                            httpClient.DefaultRequestHeaders.Add("Accept-Language", "en-us");
                        }
                        else
                        {
                            string languagecode = await LocalizationService.GetLanguageCodeSelectedCountry();
                            httpClient.DefaultRequestHeaders.Add("Accept-Language", languagecode);
                        }
                        var updatedResponse = await httpClient.GetStringAsync(apiUrl);
                        var jsonSerializerOptions = new JsonSerializerOptions
                        {
                            PropertyNamingPolicy = new UpperCaseNamingPolicy(),
                            WriteIndented = true
                        };
                        var st = JsonSerializer.Deserialize<LocationRoot>(updatedResponse, jsonSerializerOptions);
                        if (ViewModel != null)
                        {
                            ViewModel.HasLocation = true;
                            // Like GetLocationDetailsBasedonPlace, this sets only SelectedText and
                            // leaves the box text untouched.
                            SelectedText = st?.Result?.formatted_address;
                            ViewModel.SelectedLocationLatitude = st.Result.Geometry.Location.Lat;
                            ViewModel.SelectedLocationLongitude = st.Result.Geometry.Location.Lng;
                            ViewModel.Latitude1 = st.Result.Geometry.Viewport.Southwest.Lat;
                            ViewModel.Latitude2 = st.Result.Geometry.Viewport.Northeast.Lat;
                            ViewModel.Longitude1 = st.Result.Geometry.Viewport.Southwest.Lng;
                            ViewModel.Longitude2 = st.Result.Geometry.Viewport.Northeast.Lng;
                        }
                    }
                    break;
                }
            }
        }
        /// <summary>
        /// Mirrors LocationText from the view model into the box. The inequality check stops a
        /// loop: the text handler writes LocationText, which fires this handler with a value that
        /// already matches.
        /// </summary>
        private void ViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(ViewModel.LocationText))
            {
                // Check if LocationText is actually different from the current Text
                if (TextBlockModel.Text != ViewModel.LocationText)
                {
                    TextBlockModel.Text = ViewModel.LocationText;
                }
            }
        }
        public ICommand CompassIconTappedCommand
        {
            get
            {

                // A granted or restricted permission gets the device position; otherwise a
                // localized dialog is shown instead of a system permission prompt.
                return new Command(async () =>
                {

                    var status = await Permissions.CheckStatusAsync<Permissions.LocationWhenInUse>();
                    if (status == PermissionStatus.Granted || status == PermissionStatus.Restricted)
                    {
                        // Not awaited, because GetCurrentLocation returns void; the command
                        // finishes before the location is resolved.
                        GetCurrentLocation();
                    }
                    else
                    {
                        string needPermissionText = LocalizationService.GetLocalizedString("NeedLocationpermission");
                        var viewParameters = new DialogViewParameterModel(null, TypeButton.Recentsearch, needPermissionText, string.Empty);

                        var popupClear = new PopupClear { ReturnData = ReturnButton.Yes };
                        await _navigationService.ShowPopupAsync<DialogViewModel>(viewModel =>
                        {
                            viewModel.Prepare(viewParameters);
                        }, popupClear);
                    }
                });
            }
        }
        public ICommand PlaceSelectorCommand
        {
            get
            {
                // The parameter is cast to Place; anything else becomes null and only clears
                // SelectedPlace.
                return new Command<object>(async (place) =>
                {
                    await TapGestureRecognizer_Tapped(place as Place);
                });
            }
        }

        public ICommand CurrentLocation { get; private set; }

        /// <summary>
        /// Shows a busy state while the place name is resolved, then restores the box and clears
        /// the suggestions. ViewModel is dereferenced without a null check, so it must be set
        /// before a suggestion is tapped.
        /// </summary>
        private async Task TapGestureRecognizer_Tapped(Place place)
        {
            // Cleared first so a failed or null tap leaves no earlier place for
            // GetLocationDetail's fallback.
            SelectedPlace = null;
			if (place != null)
            {
                Place selection = place;
                TextBlockModel.IsCloseIcon = false;
                TextBlockModel.LocationLoader = true;
                SuggestionsFrameIsVisible = false;
                SelectedPlace = place;
                // Greys the search button while the lookup runs; the colors are restored after it
                // whether or not it succeeded.
                ViewModel.SearchColor = Colors.SearchJobBtnDisabledColor;
                ViewModel.SearchTextColor = Colors.WhiteLight1;
                await GetLocationDetail(selection.Name);
                bool lookupSucceeded = ViewModel.HasLocation;
                // SelectedText now holds the resolved address, so this assignment skips
                // autocomplete but still clears HasLocation through the text handler.
                TextBlockModel.Text = SelectedText;
                TextBlockModel.LocationLoader = false;
                ViewModel.SearchColor = Colors.PrimaryOrange;
                ViewModel.SearchTextColor = Colors.White;
                TextBlockModel.IsCloseIcon = true;
                LocationSuggestions = new ObservableCollection<Place>();
                TextBlockModel.HasFocus = false;
                // HasLocation is true only if the lookup succeeded. The Text assignment above may
                // have reset it to false through the text-change handler.
                ViewModel.HasLocation = lookupSucceeded;
            }
          
        }
        public bool IsInitialLoadCompleted { get; set; }
    }
    /// <summary>
    /// One autocomplete prediction: Name comes from its description and Id from its place_id, which
    /// the details requests send back.
    /// </summary>
    public class Place
    {
        public string Name { get; set; }
        public string Id { get; set; }
        public string Zipcode { get; set; }
        public string City { get; set; }
    }
}
