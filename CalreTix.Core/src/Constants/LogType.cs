/*
 * Holds one log text, whose value equals its name through nameof.
 */
namespace CalreTix.Core;

public static class LogType
{
    public const string Enter = nameof(Enter);
}
