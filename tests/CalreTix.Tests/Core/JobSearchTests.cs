/*
 * Each test sets the view model's inputs and registers a canned reply with host.Answer before the
 * action that sends the request. It then parses the captured request body and checks the "filter"
 * object that was sent. It covers a place search and its next page, how the screen opens from a
 * kept search or from an alert, and how the default radius is chosen.
 */
using CalreTix.BusinessLogic.Models.Configuration;
using CalreTix.BusinessLogic.Models.SearchJob;
using CalreTix.Core.Models;
using CalreTix.Core.Models.Parameters;
using CalreTix.Core.ViewModels.SearchJobManagement;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using static CalreTix.BusinessLogic.Constants;

namespace CalreTix.Tests.Core;

/// <summary>
/// The job search screen through its view model, with the real job service on a loopback server.
/// </summary>
public class JobSearchTests
{
    /// <summary>
    /// The reply lists one job but reports eleven positions, so the screen has more to load. It
    /// also returns one industry filter.
    /// </summary>
    private const string OneOfElevenJobs = "{\"jobsItems\":[{\"jobID\":\"J1\",\"jobItemID\":\"item-1\",\"jobTitle\":\"Nurse\",\"isNewLabel\":true}],"
        + "\"filters\":{\"industries\":[{\"key\":\"3\",\"value\":\"IT\",\"count\":4}]},\"totalNumberOfPosition\":11}";

    [Fact]
    public async Task A_picked_place_is_searched_half_its_diagonal_beyond_the_default_radius_and_the_next_page_keeps_the_search()
    {
        using var host = new ViewModelHost();
        var search = host.Get<SearchJobSetViewModel>();
        // The "String" query parameter carries the country code the screen opens for.
        search.ApplyQueryAttributes(new Dictionary<string, object> { { "String", "ES" } });
        // Answer is called before Initialize so the first search request is captured. Awaiting it
        // yields the request, whose Body holds the JSON sent.
        var first = host.Answer(OneOfElevenJobs);
        await search.Initialize();
        await first;

        // A place picked from the suggestions, as the location box commits it: 0.2 degrees of a
        // meridian (22.2 km) from corner to corner.
        search.SearchKeyword = "nurse";
        search.LocationBlockVm.SelectedText = "Madrid";
        search.LocationBlockVm.TextBlockModel.Text = "Madrid";
        (search.HasLocation, search.SelectedLocationLatitude, search.SelectedLocationLongitude) = (true, 40.4, -3.7);
        (search.Latitude1, search.Latitude2, search.Longitude1, search.Longitude2) = (40.3, 40.5, -3.7, -3.7);
        // Done is started before the command runs so the view model finishing its work is not
        // missed.
        var shown = ViewModelHost.Done(search);
        var second = host.Answer(OneOfElevenJobs);
        search.SearchJobCommand.Execute(false);
        var placeSearch = JObject.Parse((await second).Body)["filter"];
        await shown;
        // Half the diagonal rounded up, 12, plus the configured default of 50.
        Assert.Equal(("Madrid", 40.4, 62), ((string)placeSearch["place"], (double)placeSearch["latitude"], (int)placeSearch["radius"]));

        // One of eleven shown: the next page is asked for.
        var third = host.Answer(OneOfElevenJobs);
        search.LoadMoreCommand.Execute(null);
        var nextPage = JObject.Parse((await third).Body)["filter"];
        // The first page has been shown, so the next request asks for page "2" with offset 10. It
        // keeps the keyword and the 62 km radius from the place search.
        Assert.Equal(("2", 10, "nurse", 62), ((string)nextPage["page"], (int)nextPage["offset"], (string)nextPage["searchkeyword"], (int)nextPage["radius"]));
    }

    [Fact]
    public async Task The_search_kept_for_the_country_or_a_job_alerts_search_opens_the_screen()
    {
        var kept = new JobRequest { Filter = new JobFilter { Country = "ES", SearchKeyword = "driver", Place = "Sevilla", Latitude = 37.4, Longitude = -6.0, HasLocation = true, Radius = 60 } };
        // The dictionary gives canned answers for the named members the view model calls: a kept
        // search for the country stored as serialized JSON, and the country data ES.
        using var host = new ViewModelHost(new Dictionary<string, object>
        {
            { "GetSearchCriteria", new JobSearchCriteriaSqlData { SearchKeyWord = "driver", LocationText = "Sevilla", Data = JsonConvert.SerializeObject(kept) } },
            { "GetCountryDataFromDb", new AppCountries { CountryCode = "ES" } }
        });

        var restored = host.Get<SearchJobSetViewModel>();
        restored.ApplyQueryAttributes(new Dictionary<string, object> { { "String", "ES" } });
        var first = host.Answer(OneOfElevenJobs);
        await restored.Initialize();
        var restoredSearch = JObject.Parse((await first).Body)["filter"];
        Assert.Equal(("driver", "Sevilla", 37.4, 60), ((string)restoredSearch["searchkeyword"], (string)restoredSearch["place"], (double)restoredSearch["latitude"], (int)restoredSearch["radius"]));
        // The kept filter is both sent and copied back into the screen's fields.
        Assert.Equal(("driver", "Sevilla", true, 37.4), (restored.SearchKeyword, restored.LocationText, restored.HasLocation, restored.SelectedLocationLatitude));

        var otherCountry = host.Get<SearchJobSetViewModel>();
        otherCountry.ApplyQueryAttributes(new Dictionary<string, object> { { "String", "NL" } });
        var second = host.Answer(OneOfElevenJobs);
        await otherCountry.Initialize();
        // For NL the kept ES search is not applied: the keyword is empty and no location is set.
        // Awaiting the same completed task twice yields the same request.
        Assert.Equal(("NL", "", false), ((string)JObject.Parse((await second).Body)["filter"]["country"], (string)JObject.Parse((await second).Body)["filter"]["searchkeyword"], otherCountry.HasLocation));

        // "View jobs" of an alert: its request comes under the parameter's type name.
        var alert = new JobRequest { Filter = new JobFilter { SearchKeyword = "welder", Place = "Bilbao", Page = "1", Radius = 30, JobTypes = new List<Category> { new() { Key = "7", Value = "Full time" } } } };
        var fromAlert = host.Get<SearchJobSetViewModel>();
        fromAlert.ApplyQueryAttributes(new Dictionary<string, object> { { "JobAlertParameterModel", new JobAlertParameterModel("welder", "Bilbao", alert) } });
        var third = host.Answer(OneOfElevenJobs);
        await fromAlert.Initialize();
        var alertSearch = JObject.Parse((await third).Body)["filter"];
        // The alert's filter names no country, yet the request goes out for ES. Its keyword,
        // place, radius 30 and job type key are sent as given.
        Assert.Equal(("ES", "welder", "Bilbao", 30, "7"), ((string)alertSearch["country"], (string)alertSearch["searchkeyword"], (string)alertSearch["place"], (int)alertSearch["radius"], (string)alertSearch["JobTypes"][0]["key"]));
        Assert.Equal(("welder", "Bilbao"), (fromAlert.SearchKeyword, fromAlert.LocationText));
    }

    [Fact]
    public void The_default_radius_is_the_countrys_else_the_default_entry_else_zero()
    {
        using var host = new ViewModelHost();
        var search = host.Get<SearchJobSetViewModel>();
        // The configuration's RadiusLimit list is changed in place, and GetDefaultRadius reads it
        // on each call.
        var radiusLimit = host.Configuration.Configuration.RadiusLimit;
        radiusLimit.Add(new RadiusLimit { Country = "ES", Radius = 25 });

        search.Prepare("ES");
        Assert.Equal(25, search.GetDefaultRadius());

        search.Prepare("NL");
        // NL has no entry of its own, so the "Default" entry's 50 applies.
        Assert.Equal(50, search.GetDefaultRadius());

        radiusLimit.RemoveAll(r => r.Country == "Default");
        // NL is still prepared. With no country entry and no "Default" entry the result is 0.
        Assert.Equal(0, search.GetDefaultRadius());
    }
}
