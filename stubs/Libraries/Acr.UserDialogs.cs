// Stands in for the Acr.UserDialogs package (not served here): its log, the one part the app calls.
namespace Acr.UserDialogs.Infrastructure;

public static class Log
{
    public static void Debug(string tag, string message) => System.Diagnostics.Debug.WriteLine($"[{tag}] {message}");

    public static void Error(string tag, string message) => System.Diagnostics.Debug.WriteLine($"[{tag}] ERROR {message}");
}
