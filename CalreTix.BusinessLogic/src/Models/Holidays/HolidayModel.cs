/*
 * Reads the vacation balance for a month; days, hours and month stay unparsed strings, and IsUop
 * is false when the key is absent.
 */
using Newtonsoft.Json;

namespace CalreTix.BusinessLogic.Models.Holidays
{
    public class HolidayModel
    {
        [JsonProperty("vacationDays")]
        public string VacationDays { get; set; }

        [JsonProperty("vacationHours")]
        public string VacationHours { get; set; }

        [JsonProperty("month")]
        public string Month { get; set; }

        [JsonProperty("isUop")]
        public bool IsUop { get; set; }
    }
}
