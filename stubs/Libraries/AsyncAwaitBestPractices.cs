// Stands in for the AsyncAwaitBestPractices package (not served here): the one member the app calls.
namespace AsyncAwaitBestPractices;

public static class SafeFireAndForgetExtensions
{
    /// <summary>
    /// Runs the task without awaiting it; an exception it throws goes to onException.
    /// </summary>
    public static async void SafeFireAndForget(this Task task, Action<Exception>? onException = null, bool continueOnCapturedContext = false)
    {
        try
        {
            await task.ConfigureAwait(continueOnCapturedContext);
        }
        catch (Exception exception) when (onException is not null)
        {
            onException(exception);
        }
    }
}
