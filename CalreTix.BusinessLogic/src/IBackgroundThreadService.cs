namespace CalreTix.BusinessLogic
{
    /// <summary>
    /// Starts the profile fetch. It returns nothing, so callers cannot await completion.
    /// </summary>
    public interface IBackgroundThreadService
    {
        #region Public_Methods

        /// <summary>
        /// Gets the profile information
        /// </summary>
        void GetProfileThreadStart();

        #endregion Public_Methods
    }
}
