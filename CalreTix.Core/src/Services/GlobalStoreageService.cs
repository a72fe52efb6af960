/*
 * Keeps the analytics user name and details of the last selected job in memory so other parts of
 * the app can read them. Each value changes only through its setter and is not persisted.
 */
using CalreTix.BusinessLogic.Models.Timesheets;
using CalreTix.Core.Services.Interfaces;
using System;
using System.Diagnostics.CodeAnalysis;

namespace CalreTix.Core.Services
{
    public class GlobalStoreageService : IGlobalStoreageService
    {
        public string AnalyticsUserName { get; private set; }
        public string LastSelectedJobId { get; private set; }
        /// <summary>
        /// Stays DateTime.MinValue until SetLastSelectedApplicationDeadlineDate is called.
        /// </summary>
        public DateTime LastSelectedApplicationDeadlineDate { get; private set; }
        public bool LastSelectedJobIsExpiredDetail { get; private set; }

        public void SetAnalyticsUserName(string analyticsUserName)
           => AnalyticsUserName = analyticsUserName;

        public void SetLastSelectedApplicationDeadlineDate(DateTime lastSelectedApplicationDeadlineDate)
            => LastSelectedApplicationDeadlineDate = lastSelectedApplicationDeadlineDate;

        public void SetLastSelectedJobId(string lastSelectedJobId)
           => LastSelectedJobId = lastSelectedJobId;
        public void SetLastSelectedJobIsExpiredDetail(bool lastSelectedJobIsExpiredDetail)
            => LastSelectedJobIsExpiredDetail = lastSelectedJobIsExpiredDetail;
    }
}
