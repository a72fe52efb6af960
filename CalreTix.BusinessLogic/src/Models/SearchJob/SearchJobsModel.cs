/*
 * Wraps one page of search results: the job items, the filters on offer, the selected filters and
 * a total count of positions.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace CalreTix.BusinessLogic.Models.SearchJob
{
    public class SearchJobsModel
    {       
        [JsonProperty("jobsItems")]
        public List<SearchJobModel> JobsItems { get; set; }
        [JsonProperty("filters")]
        public Filters Filters { get; set; }
        [JsonProperty("selectedFilters")]
        public Filters SelectedFilters { get; set; }
        [JsonProperty("totalNumberOfPosition")]
        public int TotalNumberOfPosition { get; set; }
    }
    public class SaveJobResponse
    {
        /// <summary>
        /// Status is nullable, so a payload without it reads as null rather than 0, and data stays
        /// an untyped object.
        /// </summary>
        [JsonProperty("status")]
        public int? Status { get; set; }
        [JsonProperty("message")]
        public string Message { get; set; }
        [JsonProperty("data")]
        public object Data { get; set; }
    }
}
