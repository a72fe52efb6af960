/*
 * Holds paired desktop and mobile label texts and the sort options; with no attributes, JSON keys
 * bind to property names case-insensitively.
 */
using Newtonsoft.Json;

namespace CalreTix.BusinessLogic.Models.SearchJob
{
    public class SearchLabels
    {
        public string LabelForDesktop { get; set; }
        public string LabelForMobile { get; set; }
    }
    public class SortOption
    {
        public string Key { get; set; }
        public string Name { get; set; }
        public string Value { get; set; }
        public bool IsDisabled { get; set; }
    }
}
