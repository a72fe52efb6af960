/*
 * Wraps the degrees JSON array as a list of Degree entries.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace CalreTix.BusinessLogic.Models.SearchJob
{
    public class EducationDataModel
    {
        [JsonProperty("degrees")]
        public List<Degree> Degrees { get; set; }
    }
}
