/*
 * A category entry whose key, value and count map to lowercase JSON names; the selection, enable,
 * type and display properties have no explicit JSON name and start as false or null.
 */
using Newtonsoft.Json;

namespace CalreTix.BusinessLogic.Models.SearchJob
{
    public class Category
    {
        [JsonProperty("key")]
        public string? Key { get; set; }

        [JsonProperty("value")]
        public string? Value { get; set; }

        [JsonProperty("count")]
        public int Count { get; set; }

        public bool IsSelected { get; set; } = false;
        public bool IsEnabled { get; set; } = false;
        public string? CategoryType { get; set; }
        public string DisplayValue { get; set; }
        public bool IsKeyDisplayValue { get; set; }
    }
}
