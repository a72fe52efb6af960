/*
 * Holds one job posting as bound from JSON, plus snake_case classes that mirror a geocoding
 * response. Root holds the results and a status. Each Result has address components, a formatted
 * address and a Geometry. Geometry holds a Location point, plus Bounds and Viewport boxes built
 * from Northeast and Southwest corners. The geocoding classes carry no JsonProperty attributes
 * because their property names already equal the JSON keys.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace CalreTix.BusinessLogic.Models.SearchJob
{
    /// <summary>
    /// Many fields are object or List&lt;object&gt;, so Newtonsoft fills them with plain values or
    /// JObject and JArray tokens that callers must convert themselves.
    /// </summary>
    public class SearchJobModel 
    {
        [JsonProperty("jobID")]
        public string JobId { get; set; }
        [JsonProperty("positionID")]
        public object PositionId { get; set; }
        [JsonProperty("jobItemID")]
        public string JobItemId { get; set; }
        [JsonProperty("jobURL")]
        public string JobUrl { get; set; }
        [JsonProperty("jobType")]
        public string JobType { get; set; }
        [JsonProperty("jobTitle")]
        public string JobTitle { get; set; }
        [JsonProperty("jobAdvertisementTeaser")]
        public string JobAdvertisementTeaser { get; set; }
        [JsonProperty("companyName")]
        public string CompanyName { get; set; }
        [JsonProperty("jobLocation")]
        public string JobLocation { get; set; }
        /// <summary>
        /// Latitude and longitude arrive as strings here, unlike the double fields in Filters, so
        /// they must be parsed before any numeric use. The key must stay spelled exactly as the
        /// payload spells it, or Lattitude stays null.
        /// </summary>
        [JsonProperty("lattitude")]
        public string Lattitude { get; set; }
        [JsonProperty("longitude")]
        public string Longitude { get; set; }
        [JsonProperty("jobLocationHref")]
        public string JobLocationHref { get; set; }
        [JsonProperty("sector")]
        public string Sector { get; set; }
        /// <summary>
        /// The three dates are non-nullable: a missing key leaves DateTime.MinValue, and a JSON
        /// null makes deserialization throw.
        /// </summary>
        [JsonProperty("publishfromDate")]
        public DateTime PublishfromDate { get; set; }
        [JsonProperty("dateLastModified")]
        public DateTime DateLastModified { get; set; }
        [JsonProperty("applicationDeadlineDate")]
        public DateTime ApplicationDeadlineDate { get; set; }
        [JsonProperty("employmentType")]
        public string EmploymentType { get; set; }
        [JsonProperty("domain")]
        public string Domain { get; set; }
        [JsonProperty("customerLogoUrl")]
        public string CustomerLogoUrl { get; set; }
        [JsonProperty("noOfPositions")]
        public string NoOfPositions { get; set; }
        [JsonProperty("brandName")]
        public object BrandName { get; set; }
        [JsonProperty("applicationType")]
        public object ApplicationType { get; set; }
        [JsonProperty("videoURL")]
        public object VideoUrl { get; set; }
        [JsonProperty("openingParagraph")]
        public string OpeningParagraph { get; set; }
        [JsonProperty("publicDescription")]
        public string PublicDescription { get; set; }
        [JsonProperty("companyDescription")]
        public string CompanyDescription { get; set; }
        [JsonProperty("isExpired")]
        public bool IsExpired { get; set; }
        [JsonProperty("isSaved")]
        public bool IsSaved { get; set; }
        [JsonProperty("isApplied")]
        public bool IsApplied { get; set; }
        /// <summary>
        /// Unlike the camelCase keys around it, this key is capitalised. Reading still matches
        /// case-insensitively, but output uses this exact casing.
        /// </summary>
        [JsonProperty("IsPublicPosition")]
        public bool IsPublicPosition { get; set; }
        [JsonProperty("hasScreenerQuestion")]
        public bool HasScreenerQuestion { get; set; }
        [JsonProperty("isApplyASAP")]
        public bool IsApplyAsap { get; set; }
        [JsonProperty("salaryRate")]
        public string SalaryRate { get; set; }
        [JsonProperty("salaryUnit")]
        public object SalaryUnit { get; set; }
        [JsonProperty("experience")]
        public string Experience { get; set; }
        [JsonProperty("education")]
        public List<object> Education { get; set; }
        [JsonProperty("specialisations")]
        public List<object> Specialisations { get; set; }
        [JsonProperty("hourPerWeek")]
        public object HourPerWeek { get; set; }
        [JsonProperty("address")]
        public object Address { get; set; }
        [JsonProperty("termsAndConditions")]
        public string TermsAndConditions { get; set; }
        [JsonProperty("requirements")]
        public string Requirements { get; set; }
        [JsonProperty("applicationProcedure")]
        public string ApplicationProcedure { get; set; }
        [JsonProperty("jobContactEmail")]
        public object JobContactEmail { get; set; }
        [JsonProperty("BackToSearchResultsUrl")]
        public object BackToSearchResultsUrl { get; set; }
        [JsonProperty("benefits")]
        public List<object> Benefits { get; set; }
        [JsonProperty("applyUrl")]
        public object ApplyUrl { get; set; }
        [JsonProperty("siteName")]
        public object SiteName { get; set; }
        [JsonProperty("brandLabel")]
        public object BrandLabel { get; set; }
        [JsonProperty("isConfidential")]
        public bool IsConfidential { get; set; }
        [JsonProperty("isNewLabel")]
        public bool IsNewLabel { get; set; }
        /// <summary>
        /// Here ShowDisabilityIcon and RemoteJobs are single strings, while Filters holds lists of
        /// Category options under the same keys.
        /// </summary>
        [JsonProperty("showDisabilityIcon")]
        public string ShowDisabilityIcon { get; set; }
        [JsonProperty("remoteJobs")]
        public string RemoteJobs { get; set; }
        /// <summary>
        /// Non-nullable like the other dates, so a payload without this key reads as
        /// DateTime.MinValue.
        /// </summary>
        [JsonProperty("savedDate")]
        public DateTime SavedDate { get; set; }
        [JsonProperty("status")]
        public string Status { get; set; }
    }

    /// <summary>
    /// One named part of an address, in long and short form, with its type tags.
    /// </summary>
    public class AddressComponent
    {
        public string long_name { get; set; }
        public string short_name { get; set; }
        public List<string> types { get; set; }
    }

    public class Bounds
    {
        /// <summary>
        /// Bounds and Viewport share one shape: a box given by its northeast and southwest corners.
        /// </summary>
        public Northeast northeast { get; set; }
        public Southwest southwest { get; set; }
    }

    public class Geometry
    {
        public Bounds bounds { get; set; }
        public Location location { get; set; }
        public string location_type { get; set; }
        public Viewport viewport { get; set; }
    }

    /// <summary>
    /// Location, Northeast and Southwest are separate types with identical lat and lng doubles, so
    /// values must be copied field by field between them.
    /// </summary>
    public class Location
    {
        public double lat { get; set; }
        public double lng { get; set; }
    }

    public class Northeast
    {
        public double lat { get; set; }
        public double lng { get; set; }
    }

    public class Result
    {
        public List<AddressComponent> address_components { get; set; }
        public string formatted_address { get; set; }
        /// <summary>
        /// Geometry holds the point in location and the boxes in bounds and viewport; if the bounds
        /// key is absent, it stays null.
        /// </summary>
        public Geometry geometry { get; set; }
        public string place_id { get; set; }
        public List<string> types { get; set; }
    }

    /// <summary>
    /// This is the top-level object: status is a string, and results is null if that key is absent.
    /// </summary>
    public class Root
    {
        public List<Result> results { get; set; }
        public string status { get; set; }
    }

    public class Southwest
    {
        public double lat { get; set; }
        public double lng { get; set; }
    }

    public class Viewport
    {
        public Northeast northeast { get; set; }
        public Southwest southwest { get; set; }
    }
}
