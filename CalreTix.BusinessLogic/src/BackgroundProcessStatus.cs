namespace CalreTix.BusinessLogic
{
    /// <summary>
    /// BackgroundProcessStatus
    /// </summary>
    public static class BackgroundProcessStatus
    {
        #region Public_Constants

        /// <summary>
        /// The pending
        /// </summary>
        public const string Pending = "Pending";

        /// <summary>
        /// The completed
        /// </summary>
        public const string Completed = "Completed";

        /// <summary>
        /// The failed
        /// </summary>
        public const string Failed = "Failed";

        #endregion Public_Constants
    }
}
