/*
 * Describes the job-search filter set as JSON. Most filter groups are lists of Category options,
 * with paging, location and sort settings alongside them. SearchJobsModel uses this same type both
 * for the filters on offer and for the selected ones, so a given instance may have only some
 * groups filled. CurrentSelectedFilter has no JsonProperty and is written under its own name. The
 * SalaryRange class at the end is a separate min and max pair that the SalaryRange property here
 * does not use.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace CalreTix.BusinessLogic.Models.SearchJob
{
    public class Filters
    {
        [JsonProperty("industries")]
        public List<Category> Industries { get; set; }
        [JsonProperty("showDisabilityIcon")]
        public List<Category> ShowDisabilityIcon { get; set; }
        [JsonProperty("specialization")]
        public List<Category> Specialization { get; set; }
        [JsonProperty("experienceLevel")]
        public List<Category> ExperienceLevel { get; set; }
        [JsonProperty("education")]
        public List<Category> Education { get; set; }
        [JsonProperty("cities")]
        public List<Category> Cities { get; set; }
        [JsonProperty("jobTypes")]
        public List<Category> JobTypes { get; set; }
        [JsonProperty("workingHours")]
        public List<Category> WorkingHours { get; set; }
        [JsonProperty("contractType")]
        public List<Category> ContractType { get; set; }
        [JsonProperty("jobOfferType")]
        public List<Category> JobOfferType { get; set; }
        [JsonProperty("employmentType")]
        public List<Category> EmploymentType { get; set; }
        [JsonProperty("managementLevel")]
        public List<Category> ManagementLevel { get; set; }
        [JsonProperty("languages")]
        public List<Language> Languages { get; set; }
        /// <summary>
        /// These are nullable so that a missing position reads as null rather than 0,0, which is
        /// itself a real point on the map.
        /// </summary>
        [JsonProperty("latitude")]
        public double? Latitude { get; set; }
        [JsonProperty("longitude")]
        public double? Longitude { get; set; }
        /// <summary>
        /// This is a plain int, so an absent radius reads as 0.
        /// </summary>
        [JsonProperty("radius")]
        public int Radius { get; set; }
        [JsonProperty("offset")]
        public int Offset { get; set; }
        [JsonProperty("totalCount")]
        public int TotalCount { get; set; }
        [JsonProperty("totalSavedJobs")]
        public int TotalSavedJobs { get; set; }
        [JsonProperty("limit")]
        public int Limit { get; set; }
        [JsonProperty("searchKeyword")]
        public string SearchKeyword { get; set; }
        [JsonProperty("place")]
        public string Place { get; set; }

        [JsonProperty("salaryRange")]
        public List<Category> SalaryRange { get; set; }
        [JsonProperty("hasLocation")]
        public bool HasLocation { get; set; }
        [JsonProperty("locationDistance")]
        public List<Category> LocationDistance { get; set; }
        /// <summary>
        /// Typed object, so Newtonsoft stores whatever token arrives here, such as a JObject or a
        /// string, and callers must check its runtime type.
        /// </summary>
        [JsonProperty("selectedFilter")]
        public object SelectedFilter { get; set; }
        [JsonProperty("language")]
        public object Language { get; set; }
        [JsonProperty("company")]
        public List<Category> Company { get; set; }
        [JsonProperty("county")]
        public List<Category> County { get; set; }
        [JsonProperty("municipality")]
        public List<Category> Municipality { get; set; }
        /// <summary>
        /// SortOption has no JSON attributes, so its Key, Name, Value and IsDisabled bind by name.
        /// </summary>
        [JsonProperty("sortOrder")]
        public List<SortOption> SortOrder { get; set; }
        [JsonProperty("salaryRangeLevels")]
        public List<Category> SalaryRangeLevels { get; set; }
        /// <summary>
        /// The blank line does not detach this attribute; it still sets the key for
        /// SelectedSortOrder.
        /// </summary>
        [JsonProperty("selectedSortOrder")]

        public string SelectedSortOrder { get; set; }
        [JsonProperty("selectedDistance")]
        public List<Category> SelectedDistance { get; set; }
        [JsonProperty("hideFilter")]
        public bool HideFilter { get; set; }
        [JsonProperty("scheduleType")]
        public List<Category> ScheduleType { get; set; }
        //This filed is used to identify whether the filter option is selected or not 
        public bool CurrentSelectedFilter { get; set; }
        [JsonProperty("remoteJobs")]
        public List<Category> RemoteJobs { get; set; }
        [JsonProperty("sectors")]
        public List<Category> Sectors { get; set; }
        [JsonProperty("publicationDates")]
        public List<Category> PublicationDates { get; set; }
    }
    /// <summary>
    /// Holds float bounds with no JSON attributes and is a separate type from the SalaryRange list
    /// property above.
    /// </summary>
    public class SalaryRange
    {
        public float Max { get; set; }
        public float Min { get; set; }
    }
}
