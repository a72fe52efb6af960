/*
 * Binds a degree's id and name from JSON.
 */
using Newtonsoft.Json;

namespace CalreTix.BusinessLogic.Models.SearchJob
{
    public class Degree
    {
        [JsonProperty("id")]
        public string Id { get; set; }
        [JsonProperty("name")]
        public string Name { get; set; }
        /// <summary>
        /// Lets list views show the name; a null Name yields null.
        /// </summary>
        public override string ToString()
        {
            return Name;
        }
    }
}
