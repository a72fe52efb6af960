// Stands in for the maps service the app looks places up on (its hosts can't be reached here; the
// phone's stand-in sends the app's requests for them here, same path and query: stubs/Host/Maps.cs):
// place autocomplete, place details, geocode (an address or a point) and find-place from text,
// answered from the table of places in data/places.json. No key is needed.
using System.Globalization;
using Newtonsoft.Json;

namespace CalreTix.Stubs.Api;

public static class Maps
{
    /// <summary>
    /// A place of the table: a city with its postal code, region and country.
    /// </summary>
    public record Place(string Name, string Address, string PostalCode, string Region, string RegionName, string Country, string CountryName, double Lat, double Lng)
    {
        public string Id => $"{Country}-{PostalCode}";
    }

    public static void Map(WebApplication app, string folder)
    {
        var places = JsonConvert.DeserializeObject<List<Place>>(File.ReadAllText(Path.Combine(folder, "places.json")));

        app.MapGet("maps/api/place/autocomplete/json", (HttpContext c) =>
        {
            var found = Matching(places, Api.Query(c, "input")).Where(p => InCountries(p, Api.Query(c, "components"))).ToList();
            return Api.Json(new { predictions = found.Select(p => new { description = p.Address, place_id = p.Id }), status = Status(found) });
        });

        app.MapGet("maps/api/place/details/json", (HttpContext c) =>
        {
            var place = places.Find(p => p.Id == Api.Query(c, "place_id"));
            return Api.Json(place == null ? new { status = "NOT_FOUND" } : new { result = Result(place), status = "OK" });
        });

        app.MapGet("maps/api/geocode/json", (HttpContext c) =>
        {
            var found = Api.Query(c, "latlng") is { } point ? Nearest(places, point) : Matching(places, Api.Query(c, "address")).ToList();
            return Api.Json(new { results = found.Select(Result), status = Status(found) });
        });

        app.MapGet("maps/api/place/findplacefromtext/json", (HttpContext c) =>
        {
            var found = Matching(places, Api.Query(c, "input")).ToList();
            return Api.Json(new { candidates = found.Select(Result), status = Status(found) });
        });
    }

    private static string Status(List<Place> found) => found.Count > 0 ? "OK" : "ZERO_RESULTS";

    /// <summary>
    /// The places whose address or postal code begins with the text (case and accents aside).
    /// </summary>
    private static IEnumerable<Place> Matching(List<Place> places, string text)
    {
        var compare = CultureInfo.InvariantCulture.CompareInfo;
        var options = CompareOptions.IgnoreCase | CompareOptions.IgnoreNonSpace;
        text = text?.Trim();
        return string.IsNullOrEmpty(text) ? [] : places.Where(p => compare.IsPrefix(p.Address, text, options) || compare.IsPrefix(p.PostalCode, text, options));
    }

    /// <summary>
    /// Within the countries of a components filter ("country:us|country:pr"); all without one.
    /// </summary>
    private static bool InCountries(Place place, string components)
        => string.IsNullOrEmpty(components) || components.Split('|').Any(k => string.Equals(k, "country:" + place.Country, StringComparison.OrdinalIgnoreCase));

    /// <summary>
    /// The places within 50 km of a point ("lat,lng"), nearest first.
    /// </summary>
    private static List<Place> Nearest(List<Place> places, string point)
    {
        var parts = point.Split(',');
        if (parts.Length != 2 || !double.TryParse(parts[0], NumberStyles.Float, CultureInfo.InvariantCulture, out var lat)
            || !double.TryParse(parts[1], NumberStyles.Float, CultureInfo.InvariantCulture, out var lng))
        {
            return [];
        }
        return places.Select(p => (Place: p, Km: Km(lat, lng, p.Lat, p.Lng))).Where(p => p.Km <= 50).OrderBy(p => p.Km).Select(p => p.Place).ToList();
    }

    private static double Km(double lat1, double lng1, double lat2, double lng2)
    {
        var toRad = Math.PI / 180;
        var a = Math.Pow(Math.Sin((lat2 - lat1) * toRad / 2), 2) + Math.Cos(lat1 * toRad) * Math.Cos(lat2 * toRad) * Math.Pow(Math.Sin((lng2 - lng1) * toRad / 2), 2);
        return 2 * 6371 * Math.Asin(Math.Sqrt(a));
    }

    /// <summary>
    /// A place as the service describes it: its address and parts, its point and the viewport of
    /// the city (0.3° by 0.4° around the point).
    /// </summary>
    private static object Result(Place p) => new
    {
        formatted_address = p.Address,
        place_id = p.Id,
        types = new[] { "locality", "political" },
        address_components = new[]
        {
            new { long_name = p.Name, short_name = p.Name, types = new[] { "locality", "political" } },
            new { long_name = p.RegionName, short_name = p.Region, types = new[] { "administrative_area_level_1", "political" } },
            new { long_name = p.CountryName, short_name = p.Country, types = new[] { "country", "political" } },
            new { long_name = p.PostalCode, short_name = p.PostalCode, types = new[] { "postal_code" } },
        },
        geometry = new
        {
            location = new { lat = p.Lat, lng = p.Lng },
            viewport = new
            {
                northeast = new { lat = p.Lat + 0.15, lng = p.Lng + 0.2 },
                southwest = new { lat = p.Lat - 0.15, lng = p.Lng - 0.2 },
            },
        },
    };
}
