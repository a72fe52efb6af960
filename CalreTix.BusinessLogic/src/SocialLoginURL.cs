namespace CalreTix.BusinessLogic
{
    /// <summary>
    /// SocialLoginURL
    /// </summary>
    public static class SocialLoginURL
    {
        #region Public_Constants

        /// <summary>
        /// The google
        /// </summary>
        public const string Google = "google.com";

        /// <summary>
        /// The face book
        /// </summary>
        public const string FaceBook = "facebook.com";

        /// <summary>
        /// The linked in
        /// </summary>
        public const string LinkedIn = "linkedin.com";

        #endregion Public_Constants
    }
}
