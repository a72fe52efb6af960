namespace CalreTix.BusinessLogic
{
    /// <summary>
    /// NotificationActionType - Notification action type for click
    /// </summary>
    public static class NotificationActionType
    {
        #region Public_Constants

        /// <summary>
        /// The Jobs
        /// </summary>
        public const string Jobs = "Jobs";

        /// <summary>
        /// The constant name differs from its value. The value "ReEngageJobs" is what gets matched.
        /// </summary>
        public const string ReCommendedJobs = "ReEngageJobs";

        public const string SavedJobRmindrJobs = "SavedJobRmindr";

        /// <summary>
        /// The string values must stay identical to those sent with notifications. Only the
        /// constant names are free to change.
        /// </summary>
        public const string PL_SalarySlip_pNavigation = "SalarySlip";

        public const string PL_Doc_Expire = "ExpireDate";
        #endregion Public_Constants
    }
}
