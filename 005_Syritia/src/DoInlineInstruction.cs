/*
 * An eight-byte struct whose copying is handed to Module1.fgg. Release reads the first four bytes
 * as a GCHandle value, frees that handle and zeroes those bytes.
 */
using System;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct DoInlineInstruction
{
    public static unsafe void CopyFrom(DoInlineInstruction* target, DoInlineInstruction* source)
    {
        Module1.fgg(target, source);
    }

    public static unsafe void ReleaseHandle(DoInlineInstruction* target)
    {
        GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(int*)target));
        handle.Free();
        *(int*)target = 0;
    }
}
