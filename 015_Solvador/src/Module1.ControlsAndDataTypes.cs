/*
 * Keeps managed objects reachable from native memory and drives native control and data-type
 * structures through fixed byte offsets. Managed objects are reached by storing a GCHandle's value
 * in the first 32-bit int of a native slot. The handle helpers run in a fixed order: an allocating
 * helper stores a handle to null, a setter fills its Target, getters cast the Target back, and a
 * freeing helper, where one exists, releases the handle and zeroes the slot. The remaining code
 * walks linked nodes, moves element arrays through a CArchive in bounded chunks, and updates
 * button and flash-button fields before invalidating the window at offset 32. It also forwards
 * text and drawing calls to Win32 through the device-context handle at offset 4.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security;
using Syritia.Components;
using Syritia.Solvador;
using Syritia.MPOnline;

internal partial class Module1
{
    /// <summary>
    /// Reserves a GCHandle with a null target and stores its value as a 32-bit int in the first int
    /// of e. A later setter supplies the object, and the handle stays allocated until something
    /// frees it.
    /// </summary>
    [DebuggerStepThrough]
    [SecuritySafeCritical]
    internal static unsafe dd* enp(dd* e)
    {
        IntPtr ptr = (IntPtr)GCHandle.Alloc((object)null);
        *(int*)e = (int)ptr.ToPointer();
        return e;
    }

    /// <summary>
    /// Rebuilds the GCHandle from the first int of e and casts its Target. A zero slot makes the
    /// GCHandle conversion throw. A Target of another type throws InvalidCastException.
    /// </summary>
    [SecuritySafeCritical]
    internal static unsafe CUtlDebugHelper GetDebugHelper(jv* e)
    {
        nint value = new IntPtr(*(int*)e);
        GCHandle handle = (GCHandle)value;
        return (CUtlDebugHelper)handle.Target;
    }

    /// <summary>
    /// Starts the adapter slot lifecycle: allocate here, then SetAdapter, then GetAdapter or
    /// ToAdapter, then FreeAdapterHandle on the same e.
    /// </summary>
    [DebuggerStepThrough]
    [SecuritySafeCritical]
    internal static unsafe rd* AllocAdapterHandle(rd* e)
    {
        IntPtr ptr = (IntPtr)GCHandle.Alloc((object)null);
        *(int*)e = (int)ptr.ToPointer();
        return e;
    }

    /// <summary>
    /// Copy form: reads the handle held in r and allocates a second, independent handle to the same
    /// target into e. Each slot must therefore be freed on its own, and freeing one leaves the
    /// target reachable through the other.
    /// </summary>
    [SpecialName]
    internal static unsafe rd* AllocAdapterHandle(rd* e, rd* r)
    {
        nint value = new IntPtr(*(int*)r);
        IntPtr ptr;
        GCHandle handle = (GCHandle)value;
        ptr = (IntPtr)GCHandle.Alloc(handle.Target);
        *(int*)e = (int)ptr.ToPointer();
        return e;
    }

    /// <summary>
    /// Zeroing the slot after Free makes a second free or a later get on e throw in the GCHandle
    /// conversion, instead of reusing a released handle value.
    /// </summary>
    [DebuggerStepThrough]
    [SecurityCritical]
    internal static unsafe void FreeAdapterHandle(rd* e)
    {
        nint value = new IntPtr(*(int*)e);
        GCHandle handle = (GCHandle)value;
        handle.Free();
        *(int*)e = 0;
    }

    /// <summary>
    /// Swaps the target of the existing handle in place without changing the slot value. e must
    /// already hold an allocated handle.
    /// </summary>
    [DebuggerStepThrough]
    [SecurityCritical]
    internal static unsafe rd* SetAdapter(rd* e, MPOnlineAdapter t)
    {
        nint value = new IntPtr(*(int*)e);
        GCHandle handle = (GCHandle)value;
        handle.Target = t;
        return e;
    }

    /// <summary>
    /// Yields null until SetAdapter has stored an adapter in this slot.
    /// </summary>
    [SecuritySafeCritical]
    internal static unsafe MPOnlineAdapter GetAdapter(rd* e)
    {
        nint value = new IntPtr(*(int*)e);
        GCHandle handle = (GCHandle)value;
        return (MPOnlineAdapter)handle.Target;
    }

    /// <summary>
    /// Same steps and result as GetAdapter.
    /// </summary>
    [SecuritySafeCritical]
    internal static unsafe MPOnlineAdapter ToAdapter(rd* e)
    {
        nint value = new IntPtr(*(int*)e);
        GCHandle handle = (GCHandle)value;
        return (MPOnlineAdapter)handle.Target;
    }

    /// <summary>
    /// Same allocate-to-null step for the remote debug wrapper slot, followed by
    /// SetRemoteDebugWrapper and later FreeRemoteDebugWrapperHandle.
    /// </summary>
    [DebuggerStepThrough]
    [SecuritySafeCritical]
    internal static unsafe sz* AllocRemoteDebugWrapperHandle(sz* e)
    {
        IntPtr ptr = (IntPtr)GCHandle.Alloc((object)null);
        *(int*)e = (int)ptr.ToPointer();
        return e;
    }

    /// <summary>
    /// Frees the wrapper handle and zeroes the slot so it cannot be freed twice through the same
    /// value.
    /// </summary>
    [DebuggerStepThrough]
    [SecurityCritical]
    internal static unsafe void FreeRemoteDebugWrapperHandle(sz* e)
    {
        nint value = new IntPtr(*(int*)e);
        GCHandle handle = (GCHandle)value;
        handle.Free();
        *(int*)e = 0;
    }

    /// <summary>
    /// Replaces the Target of the handle already allocated in e's first int.
    /// </summary>
    [DebuggerStepThrough]
    [SecurityCritical]
    internal static unsafe sz* SetRemoteDebugWrapper(sz* e, RemoteDebugIfManagedWrapper t)
    {
        nint value = new IntPtr(*(int*)e);
        GCHandle handle = (GCHandle)value;
        handle.Target = t;
        return e;
    }

    /// <summary>
    /// Casts the stored Target back; null if the setter has not run yet.
    /// </summary>
    [SecuritySafeCritical]
    internal static unsafe RemoteDebugIfManagedWrapper GetRemoteDebugWrapper(sz* e)
    {
        nint value = new IntPtr(*(int*)e);
        GCHandle handle = (GCHandle)value;
        return (RemoteDebugIfManagedWrapper)handle.Target;
    }

    /// <summary>
    /// Reads the handle value from the first int of e and returns its Target as the component
    /// framework.
    /// </summary>
    [SecuritySafeCritical]
    internal static unsafe SyritiaComponentFramework ToComponentFramework(mh* e)
    {
        nint value = new IntPtr(*(int*)e);
        GCHandle handle = (GCHandle)value;
        return (SyritiaComponentFramework)handle.Target;
    }

    /// <summary>
    /// Walks the node chain whose head is at offset 4 and calls gio on each node's payload at
    /// offset 8. It then zeroes the fields at 4, 8, 12 and 16, passes the value at 20 to gmp and
    /// clears it.
    /// </summary>
    internal static unsafe void eoi(rw* e)
    {
        rw.CNode* ptr = *(int*)((nint)e + 4);
        if (ptr != null)
        {
            do
            {
                gio((ATL.al*)((nint)ptr + 8));
                // The first int of each node links to the next node; a zero link ends the walk.
                ptr = *(int*)ptr;
            }
            while (ptr != null);
        }
        *(int*)((nint)e + 12) = 0;
        *(int*)((nint)e + 16) = 0;
        *(int*)((nint)e + 8) = 0;
        *(int*)((nint)e + 4) = 0;
        // Clearing offset 20 after gmp keeps a repeated call from passing the same value to gmp
        // again.
        gmp(*(int*)((nint)e + 20));
        *(int*)((nint)e + 20) = 0;
    }

    /// <summary>
    /// Counts 4-byte entries between the pointers at offsets 28 and 32 as (end - begin) &gt;&gt; 2.
    /// For example, 0x1000 and 0x1010 give 4.
    /// </summary>
    internal static unsafe uint eoq(CUtlDataType_STRUCT* e)
    {
        return (uint)((*(int*)((nint)e + 28 + 4) - *(int*)((nint)e + 28) >> 2));
    }

    /// <summary>
    /// Table lookup on type; subtracting 2 makes type 2 the first case. Type 2 gives 1, types 3 and
    /// 5 give 17, type 14 gives 16, and any type below 2 or above 14 matches no case and returns 0.
    /// </summary>
    internal static unsafe int eow(COnlVarList* e, int type)
    {
        int num = 0;
        switch (type - 2)
        {
            case 0:
                num = 1;
                break;
            case 1:
            case 3:
                num = 17;
                break;
            case 2:
                num = 2;
                break;
            case 4:
                num = 3;
                break;
            case 5:
                num = 7;
                break;
            case 6:
                num = 4;
                break;
            case 7:
                num = 8;
                break;
            case 8:
            case 9:
                num = 9;
                break;
            case 10:
                num = 10;
                break;
            case 11:
                num = 11;
                break;
            case 12:
                num = 16;
                break;
        }
        return num;
    }

    /// <summary>
    /// Reserves a null-target GCHandle in the first int of e for the tb slot; eoz sets the stream
    /// and eoy frees it.
    /// </summary>
    [DebuggerStepThrough]
    [SecuritySafeCritical]
    internal static unsafe tb* eox(tb* e)
    {
        IntPtr ptr = (IntPtr)GCHandle.Alloc((object)null);
        *(int*)e = (int)ptr.ToPointer();
        return e;
    }

    /// <summary>
    /// Frees the tb slot's handle and zeroes the slot.
    /// </summary>
    [DebuggerStepThrough]
    [SecurityCritical]
    internal static unsafe void eoy(tb* e)
    {
        nint value = new IntPtr(*(int*)e);
        GCHandle handle = (GCHandle)value;
        handle.Free();
        *(int*)e = 0;
    }

    /// <summary>
    /// Points the existing tb handle at the given MemoryStream; eox must have run on e first.
    /// </summary>
    [SecurityCritical]
    [DebuggerStepThrough]
    internal static unsafe tb* eoz(tb* e, MemoryStream t)
    {
        nint value = new IntPtr(*(int*)e);
        GCHandle handle = (GCHandle)value;
        handle.Target = t;
        return e;
    }

    /// <summary>
    /// Returns the address of element nIndex in a 4-byte array with its base at offset 4 and its
    /// count at offset 8. For example, base 0x2000 and index 3 give 0x200C. Negative or too-large
    /// indices go to AfxThrowInvalidArgException.
    /// </summary>
    internal static unsafe rz** epa(rv* e, int nIndex)
    {
        if (nIndex >= 0 && nIndex < *(int*)((nint)e + 8))
        {
            return nIndex * 4 + *(int*)((nint)e + 4);
        }
        else
        {
            AfxThrowInvalidArgException();
        }
        // Reached only if the throw helper returns, giving a zero address.
        return 0;
    }

    /// <summary>
    /// Bit 0 of the archive field at offset 24 chooses the branch. When the bit is clear, the count
    /// at offset 8 goes to gmu. When it is set, gmt supplies a count and epi resizes the array to
    /// it. epj then transfers the elements at the base at offset 4.
    /// </summary>
    internal static unsafe void epc(rv* e, CArchive* i)
    {
        if ((*(int*)((nint)i + 24) & 1) == 0)
        {
            gmu(i, (uint)(*(int*)((nint)e + 8)));
        }
        else
        {
            uint n = gmt(i);
            epi(e, (int)n, -1);
        }
        epj(i, (rz**)*(int*)((nint)e + 4), *(int*)((nint)e + 8));
    }

    /// <summary>
    /// Same two-branch count handling as epc, but for 2-byte elements, resized through epk and
    /// transferred through epl.
    /// </summary>
    internal static unsafe void epf(rz* e, CArchive* i)
    {
        if ((*(int*)((nint)i + 24) & 1) == 0)
        {
            gmu(i, (uint)(*(int*)((nint)e + 8)));
        }
        else
        {
            uint n = gmt(i);
            epk(e, (int)n, -1);
        }
        epl(i, (ushort*)*(int*)((nint)e + 4), *(int*)((nint)e + 8));
    }

    /// <summary>
    /// Transfers nCount 4-byte elements in chunks of at most 536870911 elements, so each chunk's
    /// byte size p * 4 stays at or below 2147483644. For example, nCount 5 moves one 20-byte chunk.
    /// </summary>
    internal static unsafe void epj(CArchive* ar, rz** pElements, int nCount)
    {
        // A null buffer is accepted only together with a zero count.
        if (nCount != 0 && pElements == null)
        {
            AfxThrowInvalidArgException();
        }
        uint e, i, n, p;
        rz** r;
        if ((*(int*)((nint)ar + 24) & 1) == 0)
        {
            i = (uint)nCount;
            rz** s = pElements;
            if ((uint)nCount > 0u)
            {
                do
                {
                    if (i < 536870911u)
                    {
                        p = i;
                    }
                    else
                    {
                        p = 536870911u;
                    }
                    gmr(ar, (void*)s, p * 4u);
                    i = i - p;
                    // Advances the buffer past the bytes just handed to gmr before the next chunk.
                    s = (rz**)((int)(p * 4u) + (nint)s);
                }
                while (i > 0u);
            }
        }
        else
        {
            e = (uint)nCount;
            r = pElements;
            if ((uint)nCount > 0u)
            {
                do
                {
                    if (e < 536870911u)
                    {
                        n = e;
                    }
                    else
                    {
                        n = 536870911u;
                    }
                    uint t = n * 4u;
                    // A short count from gmq raises an archive exception and stops; chunks already
                    // transferred stay in the buffer.
                    if (gmq(ar, (void*)r, t) != t)
                    {
                        AfxThrowArchiveException(3, 0);
                        return;
                    }
                    e = e - n;
                    r = (rz**)((int)(n * 4u) + (nint)r);
                }
                while (e > 0u);
            }
        }
    }

    /// <summary>
    /// Same chunking as epj for 2-byte elements. Chunks are capped at 1073741823 elements so that p
    /// * 2 stays at or below 2147483646; for example, nCount 3 moves 6 bytes.
    /// </summary>
    internal static unsafe void epl(CArchive* ar, ushort* pElements, int nCount)
    {
        // A null buffer is accepted only together with a zero count.
        if (nCount != 0 && pElements == null)
        {
            AfxThrowInvalidArgException();
        }
        uint e, i, n, p;
        ushort* r;
        if ((*(int*)((nint)ar + 24) & 1) == 0)
        {
            i = (uint)nCount;
            ushort* s = pElements;
            if ((uint)nCount > 0u)
            {
                do
                {
                    if (i < 1073741823u)
                    {
                        p = i;
                    }
                    else
                    {
                        p = 1073741823u;
                    }
                    gmr(ar, (void*)s, p * 2u);
                    i = i - p;
                    s = (ushort*)((int)(p * 2u) + (nint)s);
                }
                while (i > 0u);
            }
        }
        else
        {
            e = (uint)nCount;
            r = pElements;
            if ((uint)nCount > 0u)
            {
                do
                {
                    if (e < 1073741823u)
                    {
                        n = e;
                    }
                    else
                    {
                        n = 1073741823u;
                    }
                    uint t = n * 2u;
                    // A short count from gmq raises an archive exception and ends the transfer.
                    if (gmq(ar, (void*)r, t) != t)
                    {
                        AfxThrowArchiveException(3, 0);
                        return;
                    }
                    e = e - n;
                    r = (ushort*)((int)(n * 2u) + (nint)r);
                }
                while (e > 0u);
            }
        }
    }

    /// <summary>
    /// Replaces the list held at offset 4: any old list is torn down with eos and deleted, then 48
    /// fresh bytes are initialized by eor. Returns 0 on success, or a fixed negative value when the
    /// new list ends up null.
    /// </summary>
    internal static unsafe int epo(COnlVarListManager* e)
    {
        COnlVarList* i;
        COnlVarList* n;
        COnlVarList* p;
        uint r;
        int s = 0;
        r = (uint)(*(int*)((nint)e + 4));
        if (r != 0u)
        {
            p = r;
            eos(p);
            delete((void*)p);
            *(int*)((nint)e + 4) = 0;
        }
        n = (COnlVarList*)@new(48u);
        bool t = false;
        // Flag t is set only after eor returns, so the finally block frees the 48 bytes only when
        // eor throws.
        try
        {
            // A failed allocation skips eor and leaves i null, which produces the failure value.
            if (n != null)
            {
                i = eor(n);
            }
            else
            {
                i = 0;
            }
            t = true;
        }
        finally
        {
            if (!t)
            {
                delete((void*)n);
            }
        }
        *(int*)((nint)e + 4) = i;
        if (i == null)
        {
            s = -2147467259;
        }
        return s;
    }

    /// <summary>
    /// Linear search of a singly linked list for a node whose uint at offset 8 equals searchValue.
    /// It starts at the head at offset 4, or at the node after startAfter when one is given.
    /// Returns the first match, or 0 at the end of the list.
    /// </summary>
    internal static unsafe __POSITION* ept(kl* e, uint searchValue, __POSITION* startAfter)
    {
        kl.CNode* ptr;
        if (startAfter == null)
        {
            ptr = *(int*)((nint)e + 4);
        }
        else
        {
            ptr = *(int*)startAfter;
        }
        if (ptr != null)
        {
            while (true)
            {
                uint* ptr2 = (uint*)((nint)ptr + 8);
                if (ptr2 == null)
                {
                    AfxThrowInvalidArgException();
                    return (__POSITION*)ptr;
                }
                if (*(int*)ptr2 == (int)searchValue)
                {
                    return (__POSITION*)ptr;
                }
                ptr = *(int*)ptr;
                if (ptr == null)
                {
                    break;
                }
            }
        }
        return 0;
    }

    /// <summary>
    /// Returns -1 if giz does; otherwise sets the field at offset 124 to 1 and returns 0.
    /// </summary>
    internal static unsafe int OnCreate(CButtonVE* e, tagCREATESTRUCTA* lpCreateStruct)
    {
        if (giz((CWnd*)e) == -1)
        {
            return -1;
        }
        *(int*)((nint)e + 124) = 1;
        return 0;
    }

    /// <summary>
    /// Repaints when epw differs from the value cached at offset 128. When epv is nonzero, a
    /// positive countdown at offset 164 is decremented with a repaint per tick. Once that countdown
    /// reaches zero and offset 148 holds 5, offset 152 cycles through 1 to 40 and then back to 0,
    /// repainting on even values, so only every other tick redraws.
    /// </summary>
    internal static unsafe void OnTimer(CButtonVE* e, uint nIDEvent)
    {
        int i;
        int num;
        int num2 = epw(e);
        if (num2 != *(int*)((nint)e + 128))
        {
            *(int*)((nint)e + 128) = num2;
            InvalidateRect(*(int*)((nint)e + 32), 0, 1);
        }
        if (epv(e) != 0)
        {
            num = *(int*)((nint)e + 164);
            if (num > 0)
            {
                *(int*)((nint)e + 164) = num - 1;
                InvalidateRect(*(int*)((nint)e + 32), 0, 1);
            }
            else if (*(int*)((nint)e + 148) == 5)
            {
                *(int*)((nint)e + 152) = *(int*)((nint)e + 152) + 1;
                if (*(int*)((nint)e + 152) > 40)
                {
                    *(int*)((nint)e + 152) = 0;
                }
                i = *(int*)((nint)e + 152);
                if (i >= 0 && i % 2 == 0)
                {
                    InvalidateRect(*(int*)((nint)e + 32), 0, 1);
                }
            }
        }
        giz((CWnd*)e);
    }

    /// <summary>
    /// Returns 1 without drawing anything.
    /// </summary>
    internal static unsafe int eqc(CButtonVE* e, CDC* pDC)
    {
        return 1;
    }

    /// <summary>
    /// Starts at 8192 and, when gls is nonzero, ORs in 32 if offset 132 is zero or 16 otherwise.
    /// For example, gls nonzero with offset 132 set gives 8208.
    /// </summary>
    internal static unsafe uint eqd(CButtonVE* e)
    {
        uint num = 8192u;
        if (gls((CWnd*)e) != 0)
        {
            int num2;
            if (*(int*)((nint)e + 132) == 0)
            {
                num2 = 32;
            }
            else
            {
                num2 = 16;
            }
            num = (uint)(num2 | 8192);
        }
        return num;
    }

    internal static unsafe void eqf(CButtonVE* e, CWnd* pNewWnd)
    {
        InvalidateRect(*(int*)((nint)e + 32), 0, 1);
        giz((CWnd*)e);
    }

    internal static unsafe void eqg(CButtonVE* e, uint nFlags, CPoint point)
    {
        giz((CWnd*)e);
    }

    /// <summary>
    /// Keeps bit 4 of the SendMessageA result. When that bit is set, the toggle at offset 156 flips
    /// between 0 and 1 if goe has bit 4096, and is cleared otherwise.
    /// </summary>
    internal static unsafe void eqi(CButtonVE* e, uint nFlags, CPoint point)
    {
        int i;
        int num = SendMessageA(*(int*)((nint)e + 32), 242u, 0u, 0) & 4;
        if (num != 0)
        {
            if ((goe((CWnd*)e) & 4096u) != 0u)
            {
                i = *(int*)((nint)e + 156) == 0 ? 1 : 0;
            }
            else
            {
                i = 0;
            }
            *(int*)((nint)e + 156) = i;
        }
        // A window at offset 144 that is not this button's parent receives message 273 only when
        // bit 4 was set. wParam is glq's value, ORed with 327680 when goe has bit 0x4000.
        if (*(int*)((nint)e + 144) != 0)
        {
            uint p;
            HWND__* r;
            uint s;
            HWND__* t;
            HWND__* w = *(int*)((nint)e + 32);
            if (*(int*)((nint)e + 144) != (nint)GetParent(w) && num != 0)
            {
                if ((goe((CWnd*)e) & 0x4000) > 0u)
                {
                    t = *(int*)((nint)e + 32);
                    s = (uint)(glq((CWnd*)e) | 327680);
                    SendMessageA(*(int*)((nint)e + 144), 273u, s, t);
                }
                else
                {
                    r = *(int*)((nint)e + 32);
                    p = (uint)glq((CWnd*)e);
                    SendMessageA(*(int*)((nint)e + 144), 273u, p, r);
                }
            }
        }
        giz((CWnd*)e);
    }

    /// <summary>
    /// Stores wParam as the toggle at offset 156 and repaints; eqk reads the same field back.
    /// </summary>
    internal static unsafe int eqj(CButtonVE* e, uint wParam, int lParam)
    {
        *(int*)((nint)e + 156) = (int)wParam;
        InvalidateRect(*(int*)((nint)e + 32), 0, 1);
        return 0;
    }

    internal static unsafe int eqk(CButtonVE* e, uint wParam, int lParam)
    {
        return *(int*)((nint)e + 156);
    }

    internal static unsafe CRuntimeClass* eql()
    {
        return gob();
    }

    internal static unsafe AFX_MSGMAP* eqo(CButtonVE* e)
    {
        return eqp();
    }

    /// <summary>
    /// Null e yields 0 instead of dereferencing; otherwise returns the window handle at offset 32
    /// that the window calls here use.
    /// </summary>
    internal static unsafe HWND__* eqq(CWnd* e)
    {
        int num;
        if (e == null)
        {
            num = 0;
        }
        else
        {
            num = *(int*)((nint)e + 32);
        }
        return num;
    }

    /// <summary>
    /// When an object is recorded at offset 36, copies the rectangle stored at offsets 20 to 32
    /// from the DC at offset 4 to the DC at offset 16, at the same coordinates. For example, a
    /// rectangle of 10, 20, 110, 70 copies a 100 by 50 block at (10, 20). It then selects hBitmap
    /// into the DC at offset 4 if given, deletes the object at 36 and clears that field.
    /// </summary>
    internal static unsafe void eqs(CDCBitmap* e, HBITMAP__* hBitmap)
    {
        uint i;
        if (*(int*)((nint)e + 36) != 0)
        {
            int num, num2;
            HDC__* r = *(int*)((nint)e + 4);
            num2 = *(int*)((nint)e + 24);
            num = *(int*)((nint)e + 20);
            BitBlt(*(int*)((nint)e + 16), num, num2, *(int*)((nint)e + 20 + 8) - *(int*)((nint)e + 20), *(int*)((nint)e + 20 + 12) - *(int*)((nint)e + 20 + 4), r, num, num2, 13369376u);
        }
        if (hBitmap != null)
        {
            SelectObject(*(int*)((nint)e + 4), (void*)hBitmap);
        }
        i = (uint)(*(int*)((nint)e + 36));
        if (i != 0u)
        {
            DeleteObject(i);
        }
        *(int*)((nint)e + 36) = 0;
    }

    internal static unsafe void eqy(CButtonVE* e, tagDRAWITEMSTRUCT* lpDrawItemStruct)
    {
    }

    internal static unsafe CRuntimeClass* erj()
    {
        return eqm();
    }

    /// <summary>
    /// Handles timer 101 itself and passes every other id to the CButtonVE handler. Each tick flips
    /// the lit byte at offset 204, and the count at 200 drops only on ticks that turn it back on.
    /// With nCount 3 from StartFlashing, the count starts at 2 and the button shows three lit
    /// phases before the count reaches 0. The timer is then killed, offset 207 cleared, and offset
    /// 204 restored from the keep-highlighted byte at 205.
    /// </summary>
    internal static unsafe void OnTimer(CFlashButton* e, uint nIDEvent)
    {
        if (nIDEvent == 101u)
        {
            byte b = (byte)((*(byte*)((nint)e + 204) == 0) ? 1 : 0);
            *(byte*)((nint)e + 204) = b;
            if (b != 0)
            {
                *(int*)((nint)e + 200) = *(int*)((nint)e + 200) + -1;
            }
            if (*(int*)((nint)e + 200) <= 0)
            {
                KillTimer(*(int*)((nint)e + 32), 101u);
                *(sbyte*)((nint)e + 207) = 0;
                *(byte*)((nint)e + 204) = *(byte*)((nint)e + 205);
            }
            InvalidateRect(*(int*)((nint)e + 32), 0, 1);
        }
        else
        {
            OnTimer((CButtonVE*)e, nIDEvent);
        }
    }

    /// <summary>
    /// Draws the base button via erd, then fills border with the colour at offset 176 only while
    /// highlighting is enabled at offset 172 and the lit byte at 204 is set.
    /// </summary>
    internal static unsafe void ers(CFlashButton* e, HDC__* hDC, CDC* mDC, void* hTheme, int stateid, CRect* rc, CRect* border)
    {
        erd((CButtonVE*)e, hDC, mDC, hTheme, stateid, rc, border);
        if (*(int*)((nint)e + 172) != 0 && *(byte*)((nint)e + 204) != 0)
        {
            goh(mDC, (tagRECT*)border, (uint)(*(int*)((nint)e + 176)));
        }
    }

    /// <summary>
    /// uint.MaxValue turns highlighting off and substitutes GetSysColor(15) as the fill colour. Any
    /// other value enables highlighting with that colour. Offset 192 keeps the raw argument in both
    /// cases.
    /// </summary>
    internal static unsafe void SetHighlightBackgroundColor(CFlashButton* e, uint highlightBackgroundColor)
    {
        int num;
        if (highlightBackgroundColor == uint.MaxValue)
        {
            num = 0;
        }
        else
        {
            num = 1;
        }
        uint i;
        int num2 = num;
        *(int*)((nint)e + 172) = num2;
        if (num2 != 0)
        {
            i = highlightBackgroundColor;
        }
        else
        {
            i = GetSysColor(15);
        }
        *(int*)((nint)e + 176) = (int)i;
        *(int*)((nint)e + 192) = (int)highlightBackgroundColor;
        InvalidateRect(*(int*)((nint)e + 32), 0, 1);
    }

    internal static unsafe void SetHighlightTextColor(CFlashButton* e, uint highlightTextColor)
    {
        *(int*)((nint)e + 196) = (int)highlightTextColor;
        InvalidateRect(*(int*)((nint)e + 32), 0, 1);
    }

    /// <summary>
    /// Starts only when both bytes 207 and 208 are zero. This handler's timer path clears 207 but
    /// not 208, while erw clears both. nCount - 1 is stored because the button starts lit before
    /// the first tick.
    /// </summary>
    internal static unsafe void StartFlashing(CFlashButton* e, int nInterval, int nCount, [MarshalAs(UnmanagedType.U1)] bool bKeepHighlighted)
    {
        if (*(byte*)((nint)e + 207) == 0 && *(byte*)((nint)e + 208) == 0)
        {
            *(sbyte*)((nint)e + 207) = 1;
            *(sbyte*)((nint)e + 208) = 1;
            *(int*)((nint)e + 200) = nCount - 1;
            *(bool*)((nint)e + 205) = bKeepHighlighted;
            *(sbyte*)((nint)e + 204) = 1;
            SetTimer(*(int*)((nint)e + 32), 101u, (uint)nInterval, 0);
            InvalidateRect(*(int*)((nint)e + 32), 0, 1);
        }
    }

    /// <summary>
    /// Restores the default colours from GetSysColor and disables highlighting. It also clears
    /// bytes 204, 206 and 208 and kills timer 101 before clearing 207, so a later StartFlashing can
    /// run.
    /// </summary>
    internal static unsafe void erw(CFlashButton* e)
    {
        *(int*)((nint)e + 184) = (int)GetSysColor(15);
        uint i = GetSysColor(18);
        *(int*)((nint)e + 188) = (int)i;
        *(int*)((nint)e + 192) = *(int*)((nint)e + 184);
        *(int*)((nint)e + 196) = (int)i;
        *(int*)((nint)e + 172) = 0;
        uint n = GetSysColor(15);
        *(int*)((nint)e + 176) = (int)n;
        *(sbyte*)((nint)e + 206) = 0;
        *(sbyte*)((nint)e + 204) = 0;
        *(sbyte*)((nint)e + 208) = 0;
        KillTimer(*(int*)((nint)e + 32), 101u);
        *(sbyte*)((nint)e + 207) = 0;
        InvalidateRect(*(int*)((nint)e + 32), 0, 1);
    }

    /// <summary>
    /// Calls gjc with 0, 11 and 0 on the window, then gok.
    /// </summary>
    internal static unsafe void erx(CFlashButton* e)
    {
        gjc((CWnd*)e, 0u, 11u, 0u);
        gok((CWnd*)e);
    }

    /// <summary>
    /// These DC wrappers pass the device-context handle stored at offset 4 of the CDC straight to
    /// the Win32 call and return its result unchanged.
    /// </summary>
    internal static unsafe int ery(CDC* e, int nEscape, int nCount, sbyte* lpszInData, void* lpOutData)
    {
        return Escape(*(int*)((nint)e + 4), nEscape, nCount, lpszInData, lpOutData);
    }

    internal static unsafe int esa(CDC* e, sbyte* lpszString, int nCount, tagRECT* lpRect, uint nFormat, tagDRAWTEXTPARAMS* lpDTParams)
    {
        return DrawTextExA(*(int*)((nint)e + 4), lpszString, nCount, lpRect, nFormat, lpDTParams);
    }

    /// <summary>
    /// Splits TabbedTextOutA's packed result: the low 16 bits go to the first int and the high 16
    /// bits to the second, each sign-extended through short. For example, 0x00140050 gives 80 and
    /// 20.
    /// </summary>
    internal static unsafe CSize* esb(CDC* e, CSize* i, int x, int y, sbyte* lpszString, int nCount, int nTabPositions, int* lpnTabStopPositions, int nTabOrigin)
    {
        uint num = (uint)TabbedTextOutA(*(int*)((nint)e + 4), x, y, lpszString, nCount, nTabPositions, lpnTabStopPositions, nTabOrigin);
        *(int*)i = (short)num;
        *(int*)((nint)i + 4) = (short)(num >> 16);
        return i;
    }

    internal static unsafe int esc(CDC* e, int x, int y, uint nOptions, tagRECT* lpRect, sbyte* lpszString, uint nCount, int* lpDxWidths)
    {
        return ExtTextOutA(*(int*)((nint)e + 4), x, y, nOptions, lpRect, lpszString, nCount, lpDxWidths);
    }

    internal static unsafe int esd(CDC* e, int x, int y, sbyte* lpszString, int nCount)
    {
        return TextOutA(*(int*)((nint)e + 4), x, y, lpszString, nCount);
    }

    internal static unsafe int ese(CDC* e, tagRECT* lpRect)
    {
        return RectVisible(*(int*)((nint)e + 4), lpRect);
    }

    internal static unsafe int esf(CDC* e, int x, int y)
    {
        return PtVisible(*(int*)((nint)e + 4), x, y);
    }

    internal static unsafe void esg(CDC* e, tagRECT* lpRect)
    {
        DrawFocusRect(*(int*)((nint)e + 4), lpRect);
    }

    /// <summary>
    /// Negates x and y so that positive values shrink the rectangle. esh(rc, 2, 3) moves the left
    /// and right edges inward by 2 and the top and bottom edges by 3.
    /// </summary>
    internal static unsafe void esh(CRect* e, int x, int y)
    {
        InflateRect((tagRECT*)e, -x, -y);
    }

    internal static unsafe int esi(CDC* e, sbyte* lpszString, int nCount, tagRECT* lpRect, uint nFormat)
    {
        return DrawTextA(*(int*)((nint)e + 4), lpszString, nCount, lpRect, nFormat);
    }

    /// <summary>
    /// Writes initX at offset 0 and initY at offset 4, then returns the same pointer for chaining.
    /// </summary>
    internal static unsafe CPoint* esk(CPoint* e, int initX, int initY)
    {
        *(int*)e = initX;
        *(int*)((nint)e + 4) = initY;
        return e;
    }

    /// <summary>
    /// Returns a fixed negative value without using any argument; esn, eso, esp and esr share this
    /// result, and esq returns 0.
    /// </summary>
    internal static unsafe int esn(void* e, HDC__* i, int n, int p, tagRECT* r, tagRECT* s)
    {
        return -2147467259;
    }

    internal static unsafe int eso(void* e, HDC__* i, int n, int p, char* r, int s, uint t, uint w, tagRECT* x)
    {
        return -2147467259;
    }

    internal static unsafe int esp(void* hTheme, HDC__* hdc, int iPartId, int iStateId, tagRECT* pBoundingRect, tagRECT* pContentRect)
    {
        return -2147467259;
    }

    internal static unsafe int esq(void* hTheme, int iPartId, int iStateId)
    {
        return 0;
    }

    internal static unsafe int esr(HWND__* hwnd, HDC__* hdc, tagRECT* prc)
    {
        return -2147467259;
    }

    /// <summary>
    /// Deletes the pointer held in the first int of e.
    /// </summary>
    internal static unsafe void etl(std.tk* e)
    {
        delete(*(int*)e);
    }

    /// <summary>
    /// Deletes the node; the size argument is not used.
    /// </summary>
    internal static unsafe void etm(std.tm* e, std.tl._Node* _Ptr, uint __unnamed001)
    {
        delete((void*)_Ptr);
    }

    /// <summary>
    /// Copies one 4-byte value into _Pdest when it is non-null. Flag n makes the finally block
    /// delete the destination only if the copy throws.
    /// </summary>
    internal static unsafe void eto(std.tj* _Alval, uint* _Pdest, uint* _Src)
    {
        uint* e;
        void* i = (void*)_Pdest;
        e = _Pdest;
        bool n = false;
        try
        {
            if (_Pdest != null)
            {
                *(int*)_Pdest = *(int*)_Src;
            }
            n = true;
        }
        finally
        {
            if (!n)
            {
                delete((void*)e, i);
            }
        }
    }

    /// <summary>
    /// Clears the byte at offset 2236.
    /// </summary>
    internal static unsafe void etp(COnlControlDlg* e)
    {
        *(sbyte*)((nint)e + 2236) = 0;
    }

    /// <summary>
    /// Passes the value at offset 152 and the subobject at offset 148 to etg; the subobject pointer
    /// becomes 0 when e is null.
    /// </summary>
    internal static unsafe void etr(COnlControlDlg* e)
    {
        COnlControlDlg* i;
        if (e != null)
        {
            i = (COnlControlDlg*)((nint)e + 148);
        }
        else
        {
            i = 0;
        }
        etg(*(int*)((nint)e + 152), (COnlRedundancyObserver*)i);
    }

    internal static unsafe void ett(COnlDebugDlg* e)
    {
    }

    /// <summary>
    /// Calls gle with 0 on each control that gld finds for ids 2037 through 2046.
    /// </summary>
    internal static unsafe void etv(COnlDebugDlg* e)
    {
        gle(gld((CWnd*)e, 2037), 0);
        gle(gld((CWnd*)e, 2038), 0);
        gle(gld((CWnd*)e, 2039), 0);
        gle(gld((CWnd*)e, 2040), 0);
        gle(gld((CWnd*)e, 2041), 0);
        gle(gld((CWnd*)e, 2042), 0);
        gle(gld((CWnd*)e, 2043), 0);
        gle(gld((CWnd*)e, 2044), 0);
        gle(gld((CWnd*)e, 2045), 0);
        gle(gld((CWnd*)e, 2046), 0);
    }

    internal static unsafe void etw(COnlDownloadDlg* e)
    {
    }

    /// <summary>
    /// Calls gle with 0 on the control gld returns for each of the nine listed ids.
    /// </summary>
    internal static unsafe void ety(COnlDownloadDlg* e)
    {
        gle(gld((CWnd*)e, 2072), 0);
        gle(gld((CWnd*)e, 2081), 0);
        gle(gld((CWnd*)e, 2105), 0);
        gle(gld((CWnd*)e, 2074), 0);
        gle(gld((CWnd*)e, 2077), 0);
        gle(gld((CWnd*)e, 2079), 0);
        gle(gld((CWnd*)e, 2076), 0);
        gle(gld((CWnd*)e, 2080), 0);
        gle(gld((CWnd*)e, 2190), 0);
    }

    /// <summary>
    /// Maps any negative result from eun to a fixed negative value and every other result to 0.
    /// </summary>
    internal static unsafe int eue(CUtlDataTypeManager* e)
    {
        int num = 0;
        if (eun(e) < 0)
        {
            num = -2147467259;
        }
        return num;
    }

    /// <summary>
    /// Returns a fixed negative value without using its arguments.
    /// </summary>
    internal static unsafe int euh(CUtlDataTypeManager* e, uint ulDataTypeHandle, [MarshalAs(UnmanagedType.U1)] bool bIsFunctionBlock, ATL.al* sDataType)
    {
        return -2147467263;
    }

    /// <summary>
    /// Node field accessors: the byte at offset 21 here, and the pointer fields at offsets 4, 8 and
    /// 0 in the next three methods.
    /// </summary>
    internal static unsafe sbyte* eur(std.ed._Node* _Pnode)
    {
        return (sbyte*)((nint)_Pnode + 21);
    }

    internal static unsafe std.ed._Node** eus(std.ed._Node* _Pnode)
    {
        return (std.ed._Node**)((nint)_Pnode + 4);
    }

    internal static unsafe std.ed._Node** eut(std.ed._Node* _Pnode)
    {
        return (std.ed._Node**)((nint)_Pnode + 8);
    }

    internal static unsafe std.ed._Node** euv(std.ed._Node* _Pnode)
    {
        return (std.ed._Node**)_Pnode;
    }

    internal static unsafe int euy(CUtlDataType_GENERIC* e)
    {
        return 1;
    }

    /// <summary>
    /// Returns the int stored at offset 28; the neighbouring data-type methods return fixed codes
    /// instead.
    /// </summary>
    internal static unsafe int evd(CUtlDataType_ELEMENTARY* e)
    {
        return *(int*)((nint)e + 28);
    }

    internal static unsafe int evh(CUtlDataType_FB* e)
    {
        return 1;
    }

    /// <summary>
    /// Adds the pair through efz on the slot at offset 32, the same slot type that evn, evp and evo
    /// manage.
    /// </summary>
    internal static unsafe void evj(CUtlDataType_ENUM* e, String sValue, Object pObject)
    {
        efz((db*)((nint)e + 32)).Add(sValue, pObject);
    }

    internal static unsafe int evm(CUtlDataType_ENUM* e)
    {
        return 17;
    }

    /// <summary>
    /// Reserves a null-target handle in the first int of e; evp supplies the dictionary and evo
    /// releases it.
    /// </summary>
    [DebuggerStepThrough]
    [SecuritySafeCritical]
    internal static unsafe db* evn(db* e)
    {
        IntPtr ptr = (IntPtr)GCHandle.Alloc((object)null);
        *(int*)e = (int)ptr.ToPointer();
        return e;
    }

    /// <summary>
    /// Frees the handle and zeroes the slot so a second free through the same value cannot occur.
    /// </summary>
    [DebuggerStepThrough]
    [SecurityCritical]
    internal static unsafe void evo(db* e)
    {
        nint value = new IntPtr(*(int*)e);
        GCHandle handle = (GCHandle)value;
        handle.Free();
        *(int*)e = 0;
    }

    /// <summary>
    /// Points the existing handle at the given dictionary; evn must have run on e first.
    /// </summary>
    [DebuggerStepThrough]
    [SecurityCritical]
    internal static unsafe db* evp(db* e, Dictionary<string, Object> t)
    {
        nint value = new IntPtr(*(int*)e);
        GCHandle handle = (GCHandle)value;
        handle.Target = t;
        return e;
    }

    internal static unsafe int evt(CUtlDataType_STRING* e)
    {
        return 14;
    }

    /// <summary>
    /// Copies two ints from _Src to a non-null _Pdest. Flag i lets the finally block delete the
    /// destination only if the copy throws.
    /// </summary>
    internal static unsafe void evv(std.dz* _Alval, std.da* _Pdest, std.da* _Src)
    {
        std.da* e = _Pdest;
        bool i = false;
        try
        {
            if (_Pdest != null)
            {
                *(int*)_Pdest = *(int*)_Src;
                *(int*)((nint)_Pdest + 4) = *(int*)((nint)_Src + 4);
            }
            i = true;
        }
        finally
        {
            if (!i)
            {
                delete((void*)e, (void*)_Pdest);
            }
        }
    }

    internal static unsafe int ewa(CUtlDataType_ARRAY* e)
    {
        return 20;
    }

    /// <summary>
    /// Copies the pointer range from _First up to _Last into _Ptr with memmove, which tolerates
    /// overlapping ranges, and returns _Ptr advanced past the copied bytes. The byte count is
    /// rounded down to whole 4-byte pointers, so three pointers copy 12 bytes.
    /// </summary>
    internal static unsafe CUtlDataType_STRUCT_Component** ewf(std.cv* e, CUtlDataType_STRUCT_Component** _First, CUtlDataType_STRUCT_Component** _Last, CUtlDataType_STRUCT_Component** _Ptr)
    {
        uint i = (uint)(int)(((nint)_Last - (nint)_First >> 2) * 4);
        return (CUtlDataType_STRUCT_Component**)((nint)memmove((void*)_Ptr, (void*)_First, i) + (int)i);
    }
}
