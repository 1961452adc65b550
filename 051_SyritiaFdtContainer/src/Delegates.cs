/*
 * Delegate signatures for calls and events. They cover a method call that takes an argument array,
 * invokers that run a delegate either directly or as a begin/end pair joined by IAsyncResult,
 * process image notifications keyed by a sender system tag, and a bool-returning handler for
 * dialog opening.
 */
using System;
using System.Collections;

namespace Syritia.Fdt.Container
{
    public delegate object MethodExecutionCall(object[] objectName);

    public delegate void ProcessImageChangedDelegate(string senderSystemTag, IEnumerator parameterId);

    public delegate void SetProcessImageOperationFinishedDelegate(string senderSystemTag, bool success);

    public delegate IAsyncResult UIControlBeginInvoker(Delegate delegateName, object[] objectName);

    public delegate object UIControlEndInvoker(IAsyncResult asyncResult);

    public delegate object UIControlInvoker(Delegate delegateName, object[] objectName);

    public delegate bool UserDialogOpeningEventHandler(object sender, UserDialogOpeningEventArgs e);
}
