/*
 * SQLite row for a background process, keyed by the TokenId string rather than an auto-assigned
 * number, so a TokenId can appear in only one row; dates and times are kept as strings.
 */
using SQLite;

namespace CalreTix.Core.Models
{
    public class BackgroundProcessDetails
    {
        [PrimaryKey]
        public string TokenId { get; set; }
        public string Header { get; set; }
        public string TimeStamp { get; set; }
        public string Status { get; set; }
        public string MethodName { get; set; }
        public string StartDate { get; set; }
        public bool IsRead { get; set; }
        public bool IsMockedItem { get; set; }
        public string PreviousSelectedWeekId { get; set; }
        public string PreviousWeekPeriod { get; set; }
        public string CurrentWeekPeriod { get; set; }
        public string ProcessModuleId { get; set; }
    }
}
