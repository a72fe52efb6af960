/*
 * Holds fixed string values, mostly short readable words or phrases, loosely grouped: login state,
 * menu button texts, attachment kinds, job list tabs, user types, button clicks and display
 * states. Being const, each value is copied into callers at compile time, so changing one requires
 * rebuilding them. String == in C# is ordinal and case-sensitive, which matters where values here
 * differ only by case.
 */
namespace CalreTix.Core.Helpers
{
    public static class GaEventParameterValues
    {
        public const string ReferButtonText = "Refer";
        public const string NotAvailable = "na";
        public const string SignIn = "Sign in";
        public const string UserStatusLogin = "logged in";
        public const string UserStatusNotLogin = "not logged in";
        public const string LoginByMethod = "Email";
        /// <summary>
        /// ButtonTextHome matches GaEventModuleNames.Home and ButtonTextSettings matches
        /// GaEventModuleNames.Settings, so the text alone does not show which constant produced it.
        /// </summary>
        public const string ButtonTextHome = "Home";
        public const string ButtonTextSelmeTec = "SelmeTec";
        public const string ButtonTextMyInfo = "My Information";
        public const string ButtonTextSettings = "Settings";
        public const string ButtonTextFaq = "Faq";
        public const string ButtonTextFeedback = "Feedback";
        public const string ButtonTextLogout = "Logout";
        public const string ButtonTextSearchJobs = "Search Jobs";
        public const string ButtonTextTimesheets = "Timesheets";
        public const string ButtonTextPaylips = "Paylips";
        public const string ButtonTextSalaryslips = "Salaryslips";
        public const string ButtonTextHolidays = "Holidays";
        public const string ButtonTextExpenses = "Expenses";
        public const string ButtonTextDocuments = "Documents";
        public const string ButtonTextJobAlerts = "Job Alerts";
        public const string ButtonTextContacts = "Contacts";
        public const string AttachmentTypeFile = "File";
        public const string AttachmentTypePhoto = "Photo";
        public const string SearchResults = "Search Results";
        public const string MyCalreTix = "My CalreTix";
        public const string WithResume = "With resume";
        public const string WithoutResume = "Without resume";
        public const string Location = "Location";
        public const string Education = "Education";
        public const string Salary = "Salary";
        public const string Hours = "Hours";
        public const string Manpower = "Manpower";
        /// <summary>
        /// Three-letter ISO 4217 code for the euro.
        /// </summary>
        public const string EuroIsoCode = "EUR";
        /// <summary>
        /// Also equals GaEventModuleNames.MyJobs.
        /// </summary>
        public const string SaveJobsButton = "My Jobs";
        public const string AssociateDetails = "Associate Links";
        public const string BranchLocation = "Branch Location";
        public const string RefereAFriend = "Refer A Friend";
        public const string NotificationEvent = "NotificationEvents";
        public const string Recommended = "Recommended";
        public const string Saved = "Saved";
        public const string Applied = "Applied";
        /// <summary>
        /// User type values are single PascalCase words with no spaces, unlike the phrase-style
        /// values around them.
        /// </summary>
        public const string Candidate = "Candidate";
        public const string Associate = "Associate";
        public const string InActiveAssociate = "InActiveAssociate";
        public const string UnknownUserType = "UnknownUserType";
        public const string Prospect = "Prospect";
        public const string ManageProfile = "Manage Profile";
        public const string Viewholidaysinfovalues = "View holidays info";
        public const string AccruedReservation = "Accrued Reservation";
        public const string SmartNudges = "Samrt Nudges";
        public const string Direct = "direct";
        /// <summary>
        /// Differs from ButtonTextSettings only by case; an ordinal comparison treats "settings"
        /// and "Settings" as different strings.
        /// </summary>
        public const string Settings = "settings";
        public const string ViewReservations = "View Reservations";
        public const string WhatsNew = "What's New";
        public const string GetStarted = "Get Started";
        public const string Balance = "Balance";
        /// <summary>
        /// Click values are single words except ContinueJobSearch, which joins three words without
        /// spaces.
        /// </summary>
        public const string NextButtonClick = "Next";
        public const string BackButtonClick = "Back";
        public const string DoneButtonClick = "Done";
        public const string CloseButtonClick = "Close";
        public const string LoginButtonClick = "Login";
        public const string ContinueJobSearchButtonClick = "ContinueJobSearch";
        /// <summary>
        /// The on and off values share the "AppLock" prefix and differ only in the last word; the
        /// list-data pair below follows the same pattern.
        /// </summary>
        public const string AppLockOn = "AppLock On";
        public const string AppLockOff = "AppLock Off";
        public const string ListDataPresent = "List Data Present";
        public const string ListDataNotPresent = "List Data Not Present";
        public const string Processing = "processing";
        public const string Error = "error";
        /// <summary>
        /// Display-mode pair, both lowercase like processing and error above.
        /// </summary>
        public const string DarkMode = "dark mode";
        public const string NormalMode = "normal mode";
    }
}
