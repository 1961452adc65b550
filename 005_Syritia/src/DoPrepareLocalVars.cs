/*
 * The four bytes of this struct hold a GCHandle value as an int. A copy allocates a second handle
 * to the same object rather than sharing the first, and release frees the handle and clears the
 * slot.
 */
using System;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 4)]
internal struct DoPrepareLocalVars
{
    public static unsafe void CopyFrom(DoPrepareLocalVars* target, DoPrepareLocalVars* source)
    {
        // The source keeps its handle, so after this call both slots need their own ReleaseHandle.
        GCHandle sourceHandle = GCHandle.FromIntPtr(new IntPtr(*(int*)source));
        IntPtr copy = GCHandle.ToIntPtr(GCHandle.Alloc(sourceHandle.Target));
        *(int*)target = (int)copy.ToPointer();
    }

    public static unsafe void ReleaseHandle(DoPrepareLocalVars* target)
    {
        GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(int*)target));
        handle.Free();
        *(int*)target = 0;
    }
}
