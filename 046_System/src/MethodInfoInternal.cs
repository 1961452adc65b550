/*
 * Declares queries on a method's runtime handle, with the class marked Native. The queries report
 * whether the method is static or virtual, its virtual slot, its name as bytes with a length and
 * an ANSI flag, and a type info pointer.
 */
using Solvador.Internal;

namespace System
{
    [Native]
    internal static class MethodInfoInternal
    {
        public static unsafe bool IsStatic(void *rthandle)
        {
            return false;
        }

        public static unsafe bool IsVirtual(void *rthandle)
        {
            return false;
        }
        public static unsafe int GetVirtualSlot(void *rthandle)
        {
            return 0;
        }
        public static unsafe byte * GetName(void *rthandle, ref int length, ref bool isAnsi)
        {
            return null;
        }
        public static unsafe void * GetTypeInfo(void *rthandle)
        {
            return null;
        }
    }
}
