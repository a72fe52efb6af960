/*
 * Week entry with an id, a week label and a current period as strings, plus a start date.
 */
using System;

namespace CalreTix.Core.Models
{
    public class WeeksModel
    {
        public string Id { get; set; }
        public string Week { get; set; }
        public string CurrentPeriod { get; set; }
        public DateTime StartDate { get; set; }
    }
}
