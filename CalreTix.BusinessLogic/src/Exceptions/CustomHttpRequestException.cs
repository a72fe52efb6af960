using System.Net;

namespace CalreTix.BusinessLogic.Exceptions
{
    /// <summary>
    /// CustomHttpRequestException
    /// </summary>
    public class CustomHttpRequestException : HttpRequestException
    {
        #region Public_Properties

        /// <summary>
        /// Gets the HTTP code.
        /// </summary>
        /// <value>
        /// The HTTP code.
        /// </value>
        public HttpStatusCode HttpCode { get; }

        /// <summary>
        /// Gets the type.
        /// </summary>
        /// <value>
        /// The type.
        /// </value>
        public string? Type { get; }

        /// <summary>
        /// Gets the type code.
        /// </summary>
        /// <value>
        /// The type code.
        /// </value>
        public string? TypeCode { get; }

        #endregion Public_Properties

        #region Constructor_Parameters

        /// <summary>
        /// Initializes a new instance of the <see cref="CustomHttpRequestException"/> class.
        /// </summary>
        /// <param name="code">The code.</param>
        /// <param name="message">The message.</param>
        /// <param name="inner">The inner.</param>
        /// <param name="errorType">Type of the error.</param>
        /// <param name="typeCode">The type code.</param>
        public CustomHttpRequestException(HttpStatusCode code, string? message = null, Exception? inner = null, string errorType = "", string typeCode = "")
            : base(message, inner)
        {
            // Type and TypeCode default to empty strings, not null, when they are not supplied.
            HttpCode = code;
            // Callers can tell errors apart by Type and TypeCode as well as by HttpCode.
            Type = errorType;
            TypeCode = typeCode;
        }

        #endregion Constructor_Parameters
    }
}
