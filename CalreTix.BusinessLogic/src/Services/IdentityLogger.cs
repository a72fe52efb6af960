/*
 * Reports which identity-library event levels are enabled, but discards every entry it is given.
 */
using Microsoft.IdentityModel.Abstractions;

namespace CalreTix.BusinessLogic.Services;
public class IdentityLogger : IIdentityLogger
{
    private EventLogLevel _minLogLevel;

    public IdentityLogger(EventLogLevel minLogLevel= EventLogLevel.LogAlways)
    {
        _minLogLevel = minLogLevel;
    }

    public bool IsEnabled(EventLogLevel eventLogLevel)
    {
        // A level is enabled when it is at or above the minimum. With the default LogAlways, which
        // is the lowest level, every level passes.
        return eventLogLevel >= _minLogLevel;
    }

    public void Log(LogEntry entry)
    {
    }
}
