/*
 * Declares a single method, InvokeOnMainThread, which accepts an Action delegate.
 */
using System;

namespace CalreTix.Core
{
    public interface IMainThreadInvoker
    {
        void InvokeOnMainThread(Action action);
    }
}
