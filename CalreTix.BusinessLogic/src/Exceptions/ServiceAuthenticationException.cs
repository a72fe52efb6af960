namespace CalreTix.BusinessLogic.Exceptions
{
    /// <summary>
    /// ServiceAuthenticationException
    /// </summary>
    public class ServiceAuthenticationException : Exception
    {
        #region Constructor_Parameters

        /// <summary>
        /// Initializes a new instance of the <see cref="ServiceAuthenticationException"/> class.
        /// </summary>
        /// <param name="content">The content.</param>
        public ServiceAuthenticationException(string content)
            : base(content)
        {
            // The same text is exposed both as Message and as Content.
            Content = content;
        }

        #endregion Constructor_Parameters

        #region Public_Properties

        /// <summary>
        /// Gets the content.
        /// </summary>
        /// <value>
        /// The content.
        /// </value>
        public string Content { get; }

        #endregion Public_Properties
    }
}
