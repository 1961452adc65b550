/*
 * Keeps an object reachable through a GCHandle value stored as an int in the struct's four bytes.
 * CopyFrom gives the target its own new handle to the source's object, and ReleaseHandle frees the
 * handle and zeroes the slot.
 */
using System;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 4)]
internal struct DoBuildLabelsTable
{
    public static unsafe void CopyFrom(DoBuildLabelsTable* target, DoBuildLabelsTable* source)
    {
        GCHandle sourceHandle = GCHandle.FromIntPtr(new IntPtr(*(int*)source));
        // Each copy owns a separate handle, so each copy needs its own ReleaseHandle.
        IntPtr copy = GCHandle.ToIntPtr(GCHandle.Alloc(sourceHandle.Target));
        *(int*)target = (int)copy.ToPointer();
    }

    public static unsafe void ReleaseHandle(DoBuildLabelsTable* target)
    {
        GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(int*)target));
        handle.Free();
        *(int*)target = 0;
    }
}
