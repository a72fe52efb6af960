/*
 * Implements the app's logger interface with methods that accept messages, exceptions and caller
 * details, then discard them.
 */
using System.Runtime.CompilerServices;
using CalreTix.BusinessLogic.Services.Interfaces;

namespace CalreTix.BusinessLogic.Services;

public class Logger : ILogger
{
    public void Log(string message, [CallerMemberName] string memberName = "", Dictionary<string, string> parameters = null)
    {
    }
    public void Log(object message)
    {
    }

    /// <summary>
    /// When callers omit these arguments, the compiler fills in the calling member's name, source
    /// file path and line number.
    /// </summary>
    public void LogException(Exception exception, string message = "",
        Dictionary<string, string> parameters = null,
        [CallerMemberName] string memberName = "",
        [CallerFilePath] string fileName = "",
        [CallerLineNumber] int lineNumber = 0)
    {
    }
}
