/*
 * Groups readable module labels as const strings, mostly title-cased with spaces. Because they are
 * constants, callers in other assemblies keep the old text until they are rebuilt.
 */
namespace CalreTix.Core.Helpers
{
    public static class GaEventModuleNames
    {
        public const string Login = "Login";
        public const string Home = "Home";
        public const string Jobs = "Jobs";
        /// <summary>
        /// Same text as GaEventParameterValues.SaveJobsButton.
        /// </summary>
        public const string MyJobs = "My Jobs";
        public const string JobAlerts = "Jobalerts";
        public const string Expenses = "Expenses";
        public const string Documents = "Documents";
        public const string Profile = "Profile";
        public const string Payslips = "Payslips";
        public const string Holidays = "Holidays";
        public const string Timesheets = "Timesheets";
        public const string Notification = "Notification";
        public const string Referrals = "Referrals";
        public const string AssociateInformation = "Associate Information";
        public const string Settings = "Settings";
        public const string SmartNudges = "Smart Nudges";
        public const string BioMetric = "Bio Metric";
        /// <summary>
        /// Same text as GaEventParameterValues.Viewholidaysinfovalues, so the two cannot be told
        /// apart by value.
        /// </summary>
        public const string Viewholidaysinfo = "View holidays info";
        public const string Country_Selection = "Country Selection";
        public const string PendingActions = "Pending Actions";
    }
}
