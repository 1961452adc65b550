/*
 * Runs an action on the UI dispatcher held in Current, blocking the caller while it is marshalled
 * when the caller is on another thread.
 */
using System;
using System.Windows.Threading;

namespace BootstrapperApplication.UI
{
    public static class BootstrapperApplicationDispatcher
    {
        public static Dispatcher Current { get; set; }

        public static void InvokeIfRequired(Action action)
        {
            // Without Current set, the calling thread's own dispatcher is used, so CheckAccess
            // succeeds and the action simply runs inline.
            var dispatcher = Current ?? Dispatcher.CurrentDispatcher;

            if (!dispatcher.CheckAccess())
            {
                dispatcher.Invoke(action);
            }
            else {
                action();
            }
        }
    }
}
