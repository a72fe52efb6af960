/*
 * Holds the last selected job's id, deadline text and expired flag, plus the analytics user name.
 */
namespace CalreTix.Core.Models.Parameters
{
    public class GlobalStoreageModel
    {
        public string LastSelectedJobId { get; set; }

        public string AnalyticsUserName { get; set; }

        public string LastSelectedApplicationDeadlineDate { get; set; }

        public bool LastSelectedJobIsExpiredDetail { get; set; }
    }
}
