/*
 * Adapts IMainThreadInvoker to MAUI by handing the action to MainThread, without awaiting its
 * completion.
 */
using Microsoft.Maui.ApplicationModel;

namespace CalreTix.Core;

public class MainThreadService : IMainThreadInvoker
{
    public void InvokeOnMainThread(Action action)
    {
        MainThread.BeginInvokeOnMainThread(action);
    }
}
