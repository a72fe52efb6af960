using CommunityToolkit.Mvvm.ComponentModel;
using CalreTix.BusinessLogic.Services.Interfaces;
using CalreTix.Core.Models;
using CalreTix.Core.Services.Interfaces;
using System.Globalization;
using System.Windows.Input;

namespace CalreTix.Core.BlockModels
{
    /// <summary>
    /// A zip code field with place suggestions (Location). Picking a place fills the zip code, its
    /// position and, with AutoPopulateStateAndCity, its state and city, then runs
    /// NotifyZipCodeSelected.
    /// </summary>
    public partial class MivarexZipcodeControlBlockModel : BaseBlockModel
    {
        public MivarexZipcodeControlBlockModel(IColors colors, ILocalizationService localizationService, ILogger logger) : base(localizationService, logger)
        {
            Location = new MivarexLocatinBlockModel(colors, localizationService, logger) { ZipCodeSelected = LocationSelected };
        }

        public MivarexLocatinBlockModel Location { get; }

        public string Country
        {
            get => Location.Country;
            set => Location.Country = value;
        }

        public bool AutoPopulateStateAndCity { get; set; }

        public ICommand NotifyZipCodeSelected { get; set; }

        [ObservableProperty] private string zipCode;

        [ObservableProperty] private string state;

        [ObservableProperty] private string locality;

        [ObservableProperty] private string latitude;

        [ObservableProperty] private string longitude;

        /// <summary>
        /// The place the suggestions or a lookup chose (a LocationRoot, or null when none was found).
        /// </summary>
        public ICommand LocationSelected => new Command<LocationRoot>(locationRoot =>
        {
            ZipCode = locationRoot is null ? null : Location.SelectedText;
            Latitude = locationRoot?.Result?.Geometry?.Location?.Lat.ToString(CultureInfo.InvariantCulture);
            Longitude = locationRoot?.Result?.Geometry?.Location?.Lng.ToString(CultureInfo.InvariantCulture);
            if (AutoPopulateStateAndCity)
            {
                State = locationRoot?.Result is null ? null : locationRoot.GetLocality(locationRoot.Result.address_components, "administrative_area_level_1");
                Locality = locationRoot?.City;
            }
            NotifyZipCodeSelected?.Execute(null);
        });
    }
}
