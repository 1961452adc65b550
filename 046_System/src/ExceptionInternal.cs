using Solvador.Internal;

namespace System
{
    /// <summary>
    /// This interface is for the garbage collector to call.  It is written in C# to exercise some of the more complex aspects of the calling convention parser.
    /// </summary>
    /// <remarks>
    /// This might become unnecessary once we put in more C++ some day.  
    /// 
    /// Parts of this class have hacks to diagnose GC issues.
    /// </remarks>
    /// <seealso cref="System.Runtime.CompilerServices.RuntimeHelpers">
    /// Yet another class that expoes internals of the SOLVADOR to C#.  
    /// </seealso>
    /// <seealso cref="System.Runtime.CompilerServices.MethodRttData">
    /// Implementation of this class is in method_info.cs.
    /// </seealso>
    [Native]
    internal static class ExceptionInternal
    {
        internal static unsafe void *GetExceptionStack(object excObject, void *pGcHeap)
        {
            return null;
        }

        internal static unsafe void *GetMethodInfo(
            void *pExceptionStack, int index, ref int offset, void *pGcHeap)
        {
            return null;
        }

        internal static unsafe void Release(void *pExceptionStack, void *pGcHeap)
        {
        }

        // Hack to get the debugger in.  As soon as we have the new cross-AppDomain exception 
        // handling infrastructure, this can be made much more elegant.
        [Managed]
        internal static unsafe void Caught(object excObject)
        {
            // Passes the current domain's heap handle so the native side can locate the
            // exception's objects.
            Caught2(excObject, AppDomain.GCHeapHandle);
        }
    
        internal static unsafe void Caught2(object excObject, void *pGcHeap)
        {
        }
    }    
}
