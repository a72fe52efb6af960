using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using Newtonsoft.Json;

namespace CalreTix.BusinessLogic.Models.SearchJob
{
    /// <summary>
    /// An id and name pair from lookup lists.
    /// </summary>
    public class MasterData
    {
        [JsonProperty("id")]
        public string Id { get; set; }

        [JsonProperty("name")]
        public string? Name { get; set; }

        /// <summary>
        /// Returns the name so that list controls show it; this may be null.
        /// </summary>
        public override string ToString()
        {
            return this.Name;
        }
    }

    /// <summary>
    /// Master Data Model.
    /// </summary>
    public class MasterDataModel
    {
        /// <summary>
        /// Get or set Master Data list.
        /// </summary>
        public List<MasterData> MasterDataList { get; set; }
    }
}
