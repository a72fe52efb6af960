using System.Runtime.CompilerServices;

namespace CalreTix.BusinessLogic.Services.Interfaces
{
    /// <summary>
    /// ILogger, Generic class to support testing.
    /// </summary>
    public interface ILogger
    {
        /// <summary>
        /// Logs the specified message.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <param name="memberName">Name of the member.</param>
        /// <param name="parameters">The parameters.</param>
        void Log(string message, [CallerMemberName] string memberName = "", Dictionary<string, string> parameters = null);

        /// <summary>
        /// Logs the specified message.
        /// </summary>
        /// <param name="message">The message.</param>
        void Log(object message);

        /// <summary>
        /// Logs the exception.
        /// </summary>
        /// <param name="exception">The exception.</param>
        /// <param name="message">The message.</param>
        /// <param name="parameters">The parameters.</param>
        /// <param name="memberName">Name of the member.</param>
        /// <param name="fileName">Name of the file.</param>
        /// <param name="lineNumber">The line number.</param>
        void LogException(Exception exception, string message = "", Dictionary<string, string> parameters = null, [CallerMemberName] string memberName = "", [CallerFilePath] string fileName = "", [CallerLineNumber] int lineNumber = 0);
    }
}
