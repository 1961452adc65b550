/*
 * Starts an asynchronous call through a UIControlInvoker, preferring its target's own
 * ISynchronizeInvoke when the target offers one.
 */
using Syritia.Fdt.Container;
using System.ComponentModel;
using System;

namespace Syritia.Internal
{
internal static class UiControlInvokerExtension
{
    public static IAsyncResult BeginInvokeIfRequired(this UIControlInvoker invoker, Delegate method, params object[] args)
    {
        if (invoker == null)
        {
            throw new ArgumentNullException("invoker");
        }
        ISynchronizeInvoke synchronizeInvoke = invoker.Target as ISynchronizeInvoke;

        if (synchronizeInvoke != null)
        {
            return synchronizeInvoke.BeginInvoke(method, args);
        }
        else
        {
            // The target offers no ISynchronizeInvoke, so the invoker itself starts the call, with
            // no completion callback or state.
            return invoker.BeginInvoke(method, args, null, null);
        }
    }

}
}
