namespace CalreTix.BusinessLogic
{
    /// <summary>
    /// BackgroundProcessMethod
    /// </summary>
    public static class BackgroundProcessMethods
    {
        #region Public_Constants

        /// <summary>
        /// The process copy week timesheet
        /// </summary>
        public const string ProcessCopyWeekTimesheet = "processcopyweektimesheet";

        /// <summary>
        /// The process copy day timesheet
        /// </summary>
        public const string ProcessCopyDayTimesheet = "processcopydaytimesheet";

        /// <summary>
        /// Process expenses declaration
        /// </summary>
        public const string ProcessExpense = "processsavedeclaration";
        #endregion Public_Constants
    }
}
