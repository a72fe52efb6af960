/*
 * Json.NET shapes for a job search request. JobRequest pairs an sf string with a JobFilter. The
 * filter carries paging numbers, keyword and place, optional coordinates, sort fields, an id
 * dictionary and many lists of Category filter values. Language describes a language entry by
 * name, ISO code and redirect URL. Members without JsonProperty are written under their C# names.
 */
using Newtonsoft.Json;

namespace CalreTix.BusinessLogic.Models.SearchJob;

public class JobRequest
{
    [JsonProperty("sf")]
    public string Sf { get; set; }

    [JsonProperty("filter")]    
    public JobFilter Filter { get; set; }
}

public class JobFilter
{
    /// <summary>
    /// Page travels as a string, while offset, limit, totalCount and radius are ints that read as 0
    /// when their keys are absent.
    /// </summary>
    [JsonProperty("page")]
    public string Page { get; set; }

    /// <summary>
    /// These filter lists carry no JsonProperty, so their JSON names are the C# names, such as
    /// Industries or JobTypes. An absent list stays null.
    /// </summary>
    public List<Category> Industries { get; set; }
    public List<Category> ShowDisabilityIcon { get; set; }
    public List<Category> Specialization { get; set; }
    public List<Category> ExperienceLevel { get; set; }
    public List<Category> Education { get; set; }
    public List<Category> Cities { get; set; }
    public List<Category> JobTypes { get; set; }
    public List<Category> WorkingHours { get; set; }
    public List<Category> ContractType { get; set; }
    public List<Category> JobOfferType { get; set; }
    public List<Category> EmploymentType { get; set; }
    public List<Category> ManagementLevel { get; set; }
    public List<Language> Languages { get; set; }

    /// <summary>
    /// Coordinates are nullable, so a search without a position is written with null values rather
    /// than 0 and 0, unlike JobAlert.
    /// </summary>
    [JsonProperty("latitude")]
    public double? Latitude { get; set; }

    [JsonProperty("longitude")]
    public double? Longitude { get; set; }

    [JsonProperty("radius")]
    public int Radius { get; set; }

    [JsonProperty("offset")]
    public int Offset { get; set; }

    [JsonProperty("totalCount")]
    public int TotalCount { get; set; }

    [JsonProperty("limit")]
    public int Limit { get; set; }

    /// <summary>
    /// The key is searchkeyword in lower case, while JobAlert uses searchKeyword. On reading,
    /// Json.NET matches either casing.
    /// </summary>
    [JsonProperty("searchkeyword")]
    public string SearchKeyword { get; set; }

    [JsonProperty("place")]
    public string Place { get; set; }

    public SalaryRange SalaryRange { get; set; }

    [JsonProperty("haslocation")]
    public bool HasLocation { get; set; }

    [JsonProperty("locationDistance")]
    public List<Category> LocationDistance { get; set; }

    /// <summary>
    /// Language here is a single string under the key language, and Languages above is a separate
    /// list of Language objects.
    /// </summary>
    [JsonProperty("language")]
    public string Language { get; set; }
    public List<Category> Company { get; set; }
    public List<Category> County { get; set; }

    [JsonProperty("country")]
    public string Country { get; set; }

    public List<Category> Municipality { get; set; }

    /// <summary>
    /// SortOrder is a list of SortOption items, while selectedSortOrder is a single string.
    /// </summary>
    [JsonProperty("sortOrder")]
    public List<SortOption> SortOrder { get; set; }
    public List<Category> SalaryRangeLevels { get; set; }

    [JsonProperty("selectedSortOrder")]
    public string SelectedSortOrder { get; set; }
    /// <summary>
    /// Ids has no JsonProperty and serializes as a JSON object named Ids whose keys and values are
    /// strings.
    /// </summary>
    public Dictionary<string, string> Ids { get; set; }

    [JsonProperty("selectedDistance")]
    public List<Category> SelectedDistance { get; set; }
    public bool HideFilter { get; set; }

    [JsonProperty("scheduleType")]
    public List<Category> ScheduleType { get; set; }

    [JsonProperty("remoteJobs")]
    public List<Category> RemoteJobs { get; set; }

    [JsonProperty("sectors")]
    public List<Category> Sectors { get; set; }

    [JsonProperty("publicationDates")]
    public List<Category> PublicationDates { get; set; }
}

/// <summary>
/// The redirectURL key keeps URL in capitals, while the property is RedirectUrl.
/// </summary>
public class Language
{
    [JsonProperty("name")]
    public string Name { get; set; }

    [JsonProperty("isoCode")]
    public string IsoCode { get; set; }

    [JsonProperty("redirectURL")]
    public string RedirectUrl { get; set; }
}
