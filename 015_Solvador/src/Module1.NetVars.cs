/*
 * Low-level helpers that work on raw memory: accessors and recursive teardown for tree nodes,
 * growable arrays that append with an aliasing check, element copy and range-copy forwarders,
 * wide-string setup and teardown, and the handlers of a property dialog. Every object is reached
 * through fixed byte offsets, and every stored pointer is read or written as a 4-byte int, so the
 * layouts assume 32-bit addresses. The array helpers share one header: the start pointer at offset
 * 0, the end of used elements at 4, the end of capacity at 8, and an object at 12 that is passed
 * on as _Alval. The dialog methods all work on one object, which holds controls embedded at
 * 116-byte steps from offset 704, text fields at 428, 460, 588 and 620, and a scratch buffer at
 * 172.
 */
using System;
using System.Runtime.InteropServices;

internal partial class Module1
{
    /// <summary>
    /// Frees one fk node. The container and count arguments play no part.
    /// </summary>
    internal static unsafe void fsq(std.fj* e, std.fk._Node* _Ptr, uint __unnamed001)
    {
        delete(_Ptr);
    }

    /// <summary>
    /// Returns the address of the byte at offset 21 of an fk node.
    /// </summary>
    internal static unsafe sbyte* fst(std.fk._Node* _Pnode)
    {
        return (sbyte*)((nint)_Pnode + 21L);
    }

    /// <summary>
    /// The fk-node accessors here and below give the pointer fields at offsets 4, 8 and 0, the same
    /// layout that ftc and fue walk for their own node types.
    /// </summary>
    internal static unsafe std.fk._Node** fsu(std.fk._Node* _Pnode)
    {
        return (std.fk._Node**)((nint)_Pnode + 4L);
    }

    internal static unsafe std.fk._Node** fsv(std.fk._Node* _Pnode)
    {
        return (std.fk._Node**)((nint)_Pnode + 8L);
    }

    internal static unsafe std.fk._Node** fsx(std.fk._Node* _Pnode)
    {
        return (std.fk._Node**)_Pnode;
    }

    /// <summary>
    /// Reinterprets the co object as a ds and hands it to fsy.
    /// </summary>
    internal static unsafe void fsz(std.co* e)
    {
        fsy((std.ds*)e);
    }

    /// <summary>
    /// Frees the block whose pointer is stored at offset 4.
    /// </summary>
    internal static unsafe void ftb(std.eu* e)
    {
        delete((void*)*(int*)((nint)e + 4L));
    }

    /// <summary>
    /// Erases a whole subtree. It recurses into the child at offset 8, moves along the child at
    /// offset 0, destroys the value at offset 12 with ftn and frees the node. It stops at the first
    /// node whose byte at offset 33 is nonzero, so that marker node itself is never freed.
    /// </summary>
    internal static unsafe void ftc(std.dt* e, std.fn._Node* _Rootnode)
    {
        std.fn._Node* node = _Rootnode;
        // A marker node passed in as the root means an empty subtree, so nothing is touched.
        if (*(sbyte*)((nint)_Rootnode + 33L) == 0)
        {
            do
            {
                ftc(e, (std.fn._Node*)*(int*)((nint)node + 8L));
                // The next node is read before the current one is freed, because its memory is no
                // longer valid after the delete.
                node = (std.fn._Node*)*(int*)node;
                std.fv* value = (std.fv*)((nint)_Rootnode + 12L);
                ftn((std.gi*)value);
                delete(_Rootnode);
                _Rootnode = node;
            }
            while (*(sbyte*)((nint)node + 33L) == 0);
        }
    }

    /// <summary>
    /// Follows the pointer stored at offset 4 of the container and returns the address of that
    /// node's field at offset 4.
    /// </summary>
    internal static unsafe std.fn._Node** ftf(std.dt* e)
    {
        return (std.fn._Node**)((nint)((IntPtr*)((nint)e + 4L))[0] + 4L);
    }

    /// <summary>
    /// Byte at offset 32 of an fn node. The marker byte that ftc tests sits at 33 (see ftv).
    /// </summary>
    internal static unsafe sbyte* fth(std.fn._Node* _Pnode)
    {
        return (sbyte*)((nint)_Pnode + 32L);
    }

    /// <summary>
    /// Frees one StElemType block. The extra arguments are ignored.
    /// </summary>
    internal static unsafe void ftk(std.ea* e, NetVarSpace.StElemType* _Ptr, uint __unnamed001)
    {
        delete(_Ptr);
    }

    /// <summary>
    /// Destroys every 16-byte element in [start, end) through ftj, then frees the storage. All
    /// three header pointers are zeroed in every case, so calling it on an empty array is harmless.
    /// </summary>
    internal static unsafe void ftl(std.dq* e)
    {
        if (*(int*)e != 0)
        {
            gkx((std._Container_base0*)e);
            std._Nonscalar_ptr_iterator_tag item;
            item = default(std._Nonscalar_ptr_iterator_tag);
            ftj((NetVarSpace.StElemType*)*(int*)e, (NetVarSpace.StElemType*)*(int*)((nint)e + 4L), (std.ea*)((nint)e + 12L), item);
            delete((void*)*(int*)e);
        }
        ((nint*)e)[0] = (IntPtr)(void*)null;
        ((IntPtr*)((nint)e + 4L))[0] = (IntPtr)0;
        ((IntPtr*)((nint)e + 8L))[0] = (IntPtr)0;
    }

    /// <summary>
    /// Same teardown as ftl: the elements go through ftj, the storage is freed and the three header
    /// words are zeroed.
    /// </summary>
    internal static unsafe void ftm(std.dq* e)
    {
        if (*(int*)e != 0)
        {
            gkx((std._Container_base0*)e);
            std._Nonscalar_ptr_iterator_tag item;
            item = default(std._Nonscalar_ptr_iterator_tag);
            ftj((NetVarSpace.StElemType*)*(int*)e, (NetVarSpace.StElemType*)*(int*)((nint)e + 4L), (std.ea*)((nint)e + 12L), item);
            delete((void*)*(int*)e);
        }
        ((nint*)e)[0] = (IntPtr)(void*)null;
        ((IntPtr*)((nint)e + 4L))[0] = (IntPtr)0;
        ((IntPtr*)((nint)e + 8L))[0] = (IntPtr)0;
    }

    /// <summary>
    /// Destroys an fv in place by treating it as a gi, which is also how ftc destroys node values.
    /// </summary>
    internal static unsafe void fto(std.fv* e)
    {
        ftn((std.gi*)e);
    }

    /// <summary>
    /// Destroys the value at _Pdest. _Alval plays no part.
    /// </summary>
    internal static unsafe void ftp(std.et* _Alval, std.fv* _Pdest)
    {
        ftn((std.gi*)_Pdest);
    }

    /// <summary>
    /// Returns its argument unchanged.
    /// </summary>
    internal static unsafe std.fv* ftq(std.fv* _Val)
    {
        return _Val;
    }

    /// <summary>
    /// The value of an fn node begins at offset 12, past the three pointer fields, matching where
    /// ftc finds it.
    /// </summary>
    internal static unsafe std.fv* ftr(std.fn._Node* _Pnode)
    {
        return (std.fv*)((nint)_Pnode + 12L);
    }

    /// <summary>
    /// Frees one fn node. The other arguments are ignored.
    /// </summary>
    internal static unsafe void fts(std.fm* e, std.fn._Node* _Ptr, uint __unnamed001)
    {
        delete(_Ptr);
    }

    /// <summary>
    /// Marker byte of an fn node. ftc stops at a node where it is nonzero.
    /// </summary>
    internal static unsafe sbyte* ftv(std.fn._Node* _Pnode)
    {
        return (sbyte*)((nint)_Pnode + 33L);
    }

    internal static unsafe std.fn._Node** ftw(std.fn._Node* _Pnode)
    {
        return (std.fn._Node**)((nint)_Pnode + 4L);
    }

    internal static unsafe std.fn._Node** ftx(std.fn._Node* _Pnode)
    {
        return (std.fn._Node**)((nint)_Pnode + 8L);
    }

    internal static unsafe std.fn._Node** ftz(std.fn._Node* _Pnode)
    {
        return (std.fn._Node**)_Pnode;
    }

    /// <summary>
    /// Reinterprets the object as a dt and hands it to fua.
    /// </summary>
    internal static unsafe void fub(std.cp* e)
    {
        fua((std.dt*)e);
    }

    /// <summary>
    /// Frees the block whose pointer is stored at offset 4.
    /// </summary>
    internal static unsafe void fud(std.ew* e)
    {
        delete((void*)*(int*)((nint)e + 4L));
    }

    /// <summary>
    /// Same erase scheme as ftc for fq nodes: recurse on the child at offset 8, go to the child at
    /// offset 0, destroy the value at 12 with ful, free the node. Here the marker byte that ends
    /// the walk is at offset 29.
    /// </summary>
    internal static unsafe void fue(std.du* e, std.fq._Node* _Rootnode)
    {
        std.fq._Node* node = _Rootnode;
        if (*(sbyte*)((nint)_Rootnode + 29L) == 0)
        {
            do
            {
                fue(e, (std.fq._Node*)*(int*)((nint)node + 8L));
                node = (std.fq._Node*)*(int*)node;
                std.fw* value = (std.fw*)((nint)_Rootnode + 12L);
                ful((std.gj*)value);
                delete(_Rootnode);
                _Rootnode = node;
            }
            while (*(sbyte*)((nint)node + 29L) == 0);
        }
    }

    /// <summary>
    /// Reads the pointer at offset 4 of the container and returns the address of that node's field
    /// at offset 4.
    /// </summary>
    internal static unsafe std.fq._Node** fuh(std.du* e)
    {
        return (std.fq._Node**)((nint)((IntPtr*)((nint)e + 4L))[0] + 4L);
    }

    /// <summary>
    /// Byte at offset 28 of an fq node. The marker byte sits at 29 (see fut).
    /// </summary>
    internal static unsafe sbyte* fuj(std.fq._Node* _Pnode)
    {
        return (sbyte*)((nint)_Pnode + 28L);
    }

    /// <summary>
    /// Destroys an fw in place as a gj, matching how fue destroys node values.
    /// </summary>
    internal static unsafe void fum(std.fw* e)
    {
        ful((std.gj*)e);
    }

    internal static unsafe void fun(std.ev* _Alval, std.fw* _Pdest)
    {
        ful((std.gj*)_Pdest);
    }

    internal static unsafe std.fw* fuo(std.fw* _Val)
    {
        return _Val;
    }

    /// <summary>
    /// The value of an fq node starts at offset 12.
    /// </summary>
    internal static unsafe std.fw* fup(std.fq._Node* _Pnode)
    {
        return (std.fw*)((nint)_Pnode + 12L);
    }

    internal static unsafe void fuq(std.fp* e, std.fq._Node* _Ptr, uint __unnamed001)
    {
        delete(_Ptr);
    }

    /// <summary>
    /// Marker byte that fue tests to stop erasing.
    /// </summary>
    internal static unsafe sbyte* fut(std.fq._Node* _Pnode)
    {
        return (sbyte*)((nint)_Pnode + 29L);
    }

    internal static unsafe std.fq._Node** fuu(std.fq._Node* _Pnode)
    {
        return (std.fq._Node**)((nint)_Pnode + 4L);
    }

    internal static unsafe std.fq._Node** fuv(std.fq._Node* _Pnode)
    {
        return (std.fq._Node**)((nint)_Pnode + 8L);
    }

    internal static unsafe std.fq._Node** fux(std.fq._Node* _Pnode)
    {
        return (std.fq._Node**)_Pnode;
    }

    /// <summary>
    /// Reinterprets the object as a du and hands it to fuy.
    /// </summary>
    internal static unsafe void fuz(std.cq* e)
    {
        fuy((std.du*)e);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool fvc(CNetVarData* e)
    {
        int result;
        if (*(int*)((nint)e + 8L) != 0)
        {
            result = 0;
        }
        else
        {
            result = 1;
        }
        return result != 0;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool fvn(CNetVarData* e, [MarshalAs(UnmanagedType.U1)] bool isPublisher, std.cn* mapTasks)
    {
        if (isPublisher)
        {
            if (*(int*)((nint)e + 40L) == 0)
            {
                return false;
            }
            fvu(mapTasks, (std.cn*)((nint)e + 32L));
            return true;
        }
        if (*(int*)((nint)e + 56L) == 0)
        {
            return false;
        }
        fvu(mapTasks, (std.cn*)((nint)e + 48L));
        return true;
    }

    internal static unsafe void fvq(std.dn* e, ATL.al* _Val)
    {
        uint last = *(uint*)((nint)e + 4L);
        nuint address = (nuint)_Val;
        // The value counts as inside when start <= address < end. An address equal to end is
        // treated as outside.
        bool inside = address < last && !(*(uint*)e > address);
        if (inside)
        {
            // Example: start 0x1000, _Val 0x1008 gives index 2. If the storage then starts at
            // 0x2000, the source becomes 0x2008.
            nint index = ((nint)_Val - *(int*)e) / 4;
            // fwc is asked for one more slot only when end has reached the capacity end at offset
            // 8.
            if (last == *(uint*)((nint)e + 8L))
            {
                fwc(e, 1u);
            }
            ATL.al* source = (ATL.al*)(index * 4 + *(int*)e);
            ATL.al* target = (ATL.al*)*(int*)((nint)e + 4L);
            bool constructed = false;
            try
            {
                // A null slot is skipped but still counted as built. If gil throws, the finally
                // block deletes the slot and the end pointer is not advanced.
                if (target != null)
                {
                    gil(target, source);
                }
                constructed = true;
            }
            finally
            {
                if (!constructed)
                {
                    delete(target, target);
                }
            }
        }
        else
        {
            if (last == *(uint*)((nint)e + 8L))
            {
                fwc(e, 1u);
            }
            ATL.al* target = (ATL.al*)*(int*)((nint)e + 4L);
            bool constructed = false;
            try
            {
                if (target != null)
                {
                    gil(target, _Val);
                }
                constructed = true;
            }
            finally
            {
                if (!constructed)
                {
                    delete(target, target);
                }
            }
        }

        *(int*)((nint)e + 4L) += 4;
    }

    internal static unsafe void fvt(std.dq* e, NetVarSpace.StElemType* _Val)
    {
        uint last = *(uint*)((nint)e + 4L);
        nuint address = (nuint)_Val;
        bool inside = address < last && !(*(uint*)e > address);
        if (inside)
        {
            nint index = ((nint)_Val - *(int*)e) / 16;
            if (last == *(uint*)((nint)e + 8L))
            {
                fwf(e, 1u);
            }
            NetVarSpace.StElemType* source = (NetVarSpace.StElemType*)(index * 16 + *(int*)e);
            NetVarSpace.StElemType* target = (NetVarSpace.StElemType*)*(int*)((nint)e + 4L);
            bool constructed = false;
            try
            {
                if (target != null)
                {
                    fxu(target, source);
                }
                constructed = true;
            }
            finally
            {
                if (!constructed)
                {
                    delete(target, target);
                }
            }
        }
        else
        {
            if (last == *(uint*)((nint)e + 8L))
            {
                fwf(e, 1u);
            }
            NetVarSpace.StElemType* target = (NetVarSpace.StElemType*)*(int*)((nint)e + 4L);
            bool constructed = false;
            try
            {
                if (target != null)
                {
                    fxu(target, _Val);
                }
                constructed = true;
            }
            finally
            {
                if (!constructed)
                {
                    delete(target, target);
                }
            }
        }

        *(int*)((nint)e + 4L) += 16;
    }

    internal static unsafe NetVarSpace.StElemType* fvz(std.xf* e)
    {
        return (NetVarSpace.StElemType*)*(int*)e;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool fwa(std.xe* e, std.xe* _Right)
    {
        return *(int*)e != *(int*)_Right;
    }

    internal static unsafe void fwp(std.gg* _Alval, ATL.al* _Pdest, ATL.al* _Src)
    {
        ATL.al* target = _Pdest;
        bool constructed = false;
        try
        {
            if (_Pdest == null)
            {
                constructed = true;
            }
            else
            {
                gil(_Pdest, _Src);
                constructed = true;
            }
        }
        finally
        {
            if (!constructed)
            {
                delete(target, _Pdest);
            }
        }
    }

    internal static unsafe NetVarSpace.StElemType* fwq(std.dq* e, std.xe _First, std.xe _Last,
        NetVarSpace.StElemType* _Ptr)
    {
        std.xe last = _Last;
        std.xe first = _First;
        std._Nonscalar_ptr_iterator_tag item;
        item = default(std._Nonscalar_ptr_iterator_tag);
        return fyf(first, last, _Ptr, (std.ea*)((nint)e + 12L), item);
    }

    internal static unsafe void fwr(std.ea* _Alval, NetVarSpace.StElemType* _Pdest, NetVarSpace.StElemType* _Src)
    {
        NetVarSpace.StElemType* target = _Pdest;
        bool constructed = false;
        try
        {
            if (_Pdest == null)
            {
                constructed = true;
            }
            else
            {
                fxu(_Pdest, _Src);
                constructed = true;
            }
        }
        finally
        {
            if (!constructed)
            {
                delete(target, _Pdest);
            }
        }
    }

    internal static unsafe ATL.al* fws(std.dn* e, ATL.al* _First, ATL.al* _Last, ATL.al* _Ptr)
    {
        std._Nonscalar_ptr_iterator_tag item;
        item = default(std._Nonscalar_ptr_iterator_tag);
        return fyg(_First, _Last, _Ptr, (std.gg*)((nint)e + 12L), 0, item);
    }

    internal static unsafe NetVarSpace.StElemType* fwu(std.dq* e, NetVarSpace.StElemType* _First,
        NetVarSpace.StElemType* _Last, NetVarSpace.StElemType* _Ptr)
    {
        std._Nonscalar_ptr_iterator_tag item;
        item = default(std._Nonscalar_ptr_iterator_tag);
        return fyh(_First, _Last, _Ptr, (std.ea*)((nint)e + 12L), 0, item);
    }

    internal static unsafe NetVarSpace.StElemType* fxs(NetVarSpace.StElemType* _First, NetVarSpace.StElemType* _Last,
        NetVarSpace.StElemType* _Dest, std._Nonscalar_ptr_iterator_tag __unnamed003)
    {
        if (_First != _Last)
        {
            nint source = (nint)_First + 8;
            do
            {
                gip((ATL.al*)_Dest, (ATL.al*)(source - 8));
                gip((ATL.al*)((nint)_Dest + 4L), (ATL.al*)(source - 4));
                gip((ATL.al*)((nint)_Dest + 8L), (ATL.al*)source);
                gip((ATL.al*)((nint)_Dest + 12L), (ATL.al*)(source + 4));
                _Dest = (NetVarSpace.StElemType*)((nint)_Dest + 16L);
                source += 16;
            }
            while (source - 8 != (nint)_Last);
        }

        return _Dest;
    }

    internal static unsafe void fya(std.et* _Alval, std.fv* _Pdest, std.fv* _Src)
    {
        std.fv* target = _Pdest;
        bool constructed = false;
        try
        {
            if (_Pdest == null)
            {
                constructed = true;
            }
            else
            {
                fym((std.gi*)_Pdest, (ATL.al*)_Src, (std.dq*)((nint)_Src + 4L));
                constructed = true;
            }
        }
        finally
        {
            if (!constructed)
            {
                delete(target, _Pdest);
            }
        }
    }

    internal static unsafe void fyb(std.ep* _Alval, std.ft* _Pdest, std.ft* _Src)
    {
        std.ft* target = _Pdest;
        bool constructed = false;
        try
        {
            if (_Pdest == null)
            {
                constructed = true;
            }
            else
            {
                fyl((std.gh*)_Pdest, (ATL.al*)_Src, (std.dn*)((nint)_Src + 4L));
                constructed = true;
            }
        }
        finally
        {
            if (!constructed)
            {
                delete(target, _Pdest);
            }
        }
    }

    internal static unsafe void fyc(std.ev* _Alval, std.fw* _Pdest, std.fw* _Src)
    {
        std.fw* target = _Pdest;
        bool constructed = false;
        try
        {
            if (_Pdest == null)
            {
                constructed = true;
            }
            else
            {
                fyn((std.gj*)_Pdest, (ATL.al*)_Src, (NetVarSpace.StGroup*)((nint)_Src + 4L));
                constructed = true;
            }
        }
        finally
        {
            if (!constructed)
            {
                delete(target, _Pdest);
            }
        }
    }

    internal static unsafe ATL.al* fyi(std.dn* e, std.v _First, std.v _Last, ATL.al* _Ptr)
    {
        std.v last = _Last;
        std.v first = _First;
        std._Nonscalar_ptr_iterator_tag item;
        item = default(std._Nonscalar_ptr_iterator_tag);
        return fyo(first, last, _Ptr, (std.gg*)((nint)e + 12L), item);
    }

    internal static unsafe void fyj(std.gg* _Alval, ATL.al* _Pdest, ATL.al* _Src)
    {
        ATL.al* target = _Pdest;
        bool constructed = false;
        try
        {
            if (_Pdest == null)
            {
                constructed = true;
            }
            else
            {
                gil(_Pdest, _Src);
                constructed = true;
            }
        }
        finally
        {
            if (!constructed)
            {
                delete(target, _Pdest);
            }
        }
    }

    internal static unsafe void fyk(std.ea* _Alval, NetVarSpace.StElemType* _Pdest, NetVarSpace.StElemType* _Src)
    {
        NetVarSpace.StElemType* target = _Pdest;
        bool constructed = false;
        try
        {
            if (_Pdest == null)
            {
                constructed = true;
            }
            else
            {
                fxu(_Pdest, _Src);
                constructed = true;
            }
        }
        finally
        {
            if (!constructed)
            {
                delete(target, _Pdest);
            }
        }
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool fyp(std.v* e, std.v* _Right)
    {
        return ((int*)e)[0] != ((int*)_Right)[0];
    }

    internal static unsafe void fzt(CSolvadorNetVarsCommon* e, ATL.al* psResPath, ATL.al* psResName, ATL.al* psResSmallPath)
    {
        gip((ATL.al*)((nint)e + 4L), psResPath);
        gip((ATL.al*)((nint)e + 8L), psResSmallPath);
        gip((ATL.al*)((nint)e + 12L), psResName);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool fzu(CSolvadorNetVarsCommon* e, std.co* pmTasks)
    {
        if (pmTasks != null && ((int*)((nint)e + 28L))[0] != 0)
        {
            fzw(pmTasks, (std.co*)((nint)e + 20L));
            return true;
        }
        return false;
    }

    internal static unsafe std.ct* fzy(std.ct* e, sbyte _Ch)
    {
        return ded(e, 1u, _Ch);
    }

    internal static unsafe void gaf(std._Bool_struct* e)
    {
    }

    /// <summary>
    /// Binds ten control IDs to the control objects embedded in the dialog. Each object takes 116
    /// bytes, from offset 704 up to 1748. Other methods read a control's window handle 32 bytes
    /// into its object, for example 1548 for the control at 1516.
    /// </summary>
    internal static unsafe void gan(SolvadorTefNetVarDlgProp* e, CDataExchange* pDX)
    {
        DDX_Control(pDX, 2260, (CWnd*)((nint)e + 704L));
        DDX_Control(pDX, 2253, (CWnd*)((nint)e + 820L));
        DDX_Control(pDX, 2252, (CWnd*)((nint)e + 936L));
        DDX_Control(pDX, 2261, (CWnd*)((nint)e + 1052L));
        DDX_Control(pDX, 2247, (CWnd*)((nint)e + 1168L));
        DDX_Control(pDX, 2262, (CWnd*)((nint)e + 1284L));
        DDX_Control(pDX, 2246, (CWnd*)((nint)e + 1400L));
        DDX_Control(pDX, 2249, (CWnd*)((nint)e + 1516L));
        DDX_Control(pDX, 2248, (CWnd*)((nint)e + 1632L));
        DDX_Control(pDX, 2251, (CWnd*)((nint)e + 1748L));
    }

    internal static unsafe AFX_MSGMAP* gao(SolvadorTefNetVarDlgProp* e)
    {
        return gap();
    }

    /// <summary>
    /// Calls glx on the dialog with the value 2.
    /// </summary>
    internal static unsafe void gat(SolvadorTefNetVarDlgProp* e)
    {
        glx((CDialog*)e, 2);
    }

    internal static unsafe void gau(SolvadorTefNetVarDlgProp* e, tagMINMAXINFO* lpMMI)
    {
        if (lpMMI != null)
        {
            giz((CWnd*)e);
            if (((int*)((nint)e + 164L))[0] != 0)
            {
                int minHeight = ((int*)((nint)e + 168L))[0];
                if (((int*)((nint)lpMMI + 28L))[0] < minHeight)
                {
                    ((int*)((nint)lpMMI + 28L))[0] = minHeight;
                }
                int minWidth = ((int*)((nint)e + 164L))[0];
                if (((int*)((nint)lpMMI + 24L))[0] < minWidth)
                {
                    ((int*)((nint)lpMMI + 24L))[0] = minWidth;
                }
            }
        }
    }

    internal static unsafe void gaw(SolvadorTefNetVarDlgProp* e, tagNMHDR* pNMHDR, int* pResult)
    {
        pResult[0] = 0;
        if (((byte*)e)[652L] != 0
            && (((int*)((nint)pNMHDR + 28L))[0] & 8) != 0
            && ((byte*)e)[654L] == 0)
        {
            uint state = (uint)((int*)((nint)pNMHDR + 24L))[0];
            if (state == 4096 || state == 8192)
            {
                pResult[0] = 1;
            }
        }
    }

    internal static unsafe void gbd(SolvadorTefNetVarDlgProp* e, tagWINDOWPLACEMENT* wp)
    {
        // If either dimension from the first pair of metrics is zero, both are taken from metrics
        // 0 and 1 instead.
        int screenWidth = GetSystemMetrics(78);
        int screenHeight = GetSystemMetrics(79);
        if (screenWidth == 0 || screenHeight == 0)
        {
            screenWidth = GetSystemMetrics(0);
            screenHeight = GetSystemMetrics(1);
        }

        // Moves the rectangle at offsets 28 to 40 of the placement back onto the screen, keeping
        // its width and height. Example: left -50 and right 750 become 0 and 800. A rectangle
        // wider than the screen ends with its right edge on the screen edge, because the right
        // check runs after the left one.
        int left = ((int*)((nint)wp + 28L))[0];
        if (left < 0)
        {
            int shiftRight = -left;
            ((int*)((nint)wp + 28L))[0] = left + shiftRight;
            ((int*)((nint)wp + 36L))[0] += shiftRight;
        }

        int right = ((int*)((nint)wp + 36L))[0];
        if (right > screenWidth)
        {
            int shiftLeft = right - screenWidth;
            ((int*)((nint)wp + 28L))[0] -= shiftLeft;
            ((int*)((nint)wp + 36L))[0] = right - shiftLeft;
        }

        // The top and bottom at offsets 32 and 40 are handled the same way, and the bottom check
        // runs last.
        int top = ((int*)((nint)wp + 32L))[0];
        if (top < 0)
        {
            int shiftDown = -top;
            ((int*)((nint)wp + 32L))[0] = top + shiftDown;
            ((int*)((nint)wp + 40L))[0] += shiftDown;
        }

        int bottom = ((int*)((nint)wp + 40L))[0];
        if (bottom > screenHeight)
        {
            int shiftUp = bottom - screenHeight;
            ((int*)((nint)wp + 32L))[0] -= shiftUp;
            ((int*)((nint)wp + 40L))[0] = bottom - shiftUp;
        }
    }

    internal static unsafe void gbe(SolvadorTefNetVarDlgProp* e, sbyte* name)
    {
        if (name != null)
        {
            strncpy((sbyte*)((nint)e + 428L), name, 31u);
            *(sbyte*)((nint)e + 459L) = 0;
        }
    }

    internal static unsafe void gbf(SolvadorTefNetVarDlgProp* e, sbyte* comment)
    {
        if (comment != null)
        {
            strncpy((sbyte*)((nint)e + 460L), comment, 127u);
            *(sbyte*)((nint)e + 587L) = 0;
        }
    }

    internal static unsafe void gbg(SolvadorTefNetVarDlgProp* e, sbyte* name)
    {
        if (name != null)
        {
            strncpy((sbyte*)((nint)e + 588L), name, 31u);
            *(sbyte*)((nint)e + 619L) = 0;
        }
    }

    internal static unsafe void gbh(SolvadorTefNetVarDlgProp* e)
    {
        gja((CWnd*)((nint)e + 1052L), (sbyte*)((nint)e + 428L), 31);
        gja((CWnd*)((nint)e + 1168L), (sbyte*)((nint)e + 460L), 127);
        int selection = SendMessageA((HWND__*)((int*)((nint)e + 1548L))[0], 327u, 0u, 0);
        sbyte* firstTarget = (sbyte*)((nint)e + 620L);
        *firstTarget = 0;
        // Both target fields are cleared first, so a selection of -1 leaves them empty.
        if (selection != -1)
        {
            sbyte* buffer = (sbyte*)((nint)e + 172L);
            SendMessageA((HWND__*)((int*)((nint)e + 1548L))[0], 328u, (uint)selection, (int)buffer);
            strncpy(firstTarget, buffer, 31u);
            *(sbyte*)((nint)e + 651L) = 0;
        }

        int secondSelection = SendMessageA((HWND__*)((int*)((nint)e + 1664L))[0], 327u, 0u, 0);
        sbyte* secondTarget = (sbyte*)((nint)e + 588L);
        *secondTarget = 0;
        if (secondSelection != -1)
        {
            sbyte* buffer = (sbyte*)((nint)e + 172L);
            SendMessageA((HWND__*)((int*)((nint)e + 1664L))[0], 328u, (uint)secondSelection, (int)buffer);
            strncpy(secondTarget, buffer, 31u);
            *(sbyte*)((nint)e + 619L) = 0;
        }
    }

    internal static unsafe SolvadorTefNetVarInfo* gbm(SolvadorTefNetVarInfo* e, SolvadorTefNetVarInfo* i)
    {
        *(byte*)e = ((byte*)i)[0];
        *(byte*)((nint)e + 1L) = ((byte*)i)[1];
        *(int*)((nint)e + 4L) = ((int*)((nint)i + 4L))[0];
        cys((std.cu*)((nint)e + 8L), (std.cu*)((nint)i + 8L), 0u, uint.MaxValue);
        cys((std.cu*)((nint)e + 36L), (std.cu*)((nint)i + 36L), 0u, uint.MaxValue);
        cys((std.cu*)((nint)e + 64L), (std.cu*)((nint)i + 64L), 0u, uint.MaxValue);
        *(byte*)((nint)e + 92L) = ((byte*)i)[92];
        return e;
    }

    /// <summary>
    /// gbq, gbr and gbs each do nothing but call gbp.
    /// </summary>
    internal static unsafe void gbq(SolvadorTefNetVarDlgProp* e)
    {
        gbp(e);
    }

    internal static unsafe void gbr(SolvadorTefNetVarDlgProp* e)
    {
        gbp(e);
    }

    internal static unsafe void gbs(SolvadorTefNetVarDlgProp* e)
    {
        gbp(e);
    }

    internal static unsafe void gbt(SolvadorTefNetVarDlgProp* e, tagNMHDR* pNMHDR, int* pResult)
    {
        gbu(e);
        pResult[0] = 0;
    }

    internal static unsafe void gbu(SolvadorTefNetVarDlgProp* e)
    {
        gbv(e);
        int index = 0;
        HWND__* listWindow = (HWND__*)((int*)((nint)e + 1780L))[0];
        if (0 < SendMessageA(listWindow, 4100u, 0u, 0))
        {
            CListCtrl* list = (CListCtrl*)((nint)e + 1748L);
            do
            {
                if (gqv(list, index) != 0)
                {
                    sbyte* buffer = (sbyte*)((nint)e + 172L);
                    gqu(list, index, 0, buffer, 255);
                    gbw(e, buffer, false);
                }

                index++;
                listWindow = (HWND__*)((int*)((nint)e + 1780L))[0];
            }
            while (index < SendMessageA(listWindow, 4100u, 0u, 0));
        }
    }

    internal static unsafe void gbz(SolvadorTefNetVarDlgProp* e)
    {
        gbi(e);
    }

    internal static unsafe void gcb(SolvadorTefNetVarDlgProp* e, CNetVar* pNetVarPars, CSolvadorNetVarsCommon* pNetVarsCommon)
    {
        if (pNetVarPars != null && pNetVarsCommon != null)
        {
            ((int*)((nint)e + 1868L))[0] = (int)pNetVarPars;
            ((int*)((nint)e + 1864L))[0] = (int)pNetVarsCommon;
        }
    }

    internal static unsafe std.cu* gcc(std.cu* e, char* _Ptr)
    {
        ((int*)((nint)e + 20L))[0] = 7;
        ((int*)((nint)e + 16L))[0] = 0;
        ((short*)e)[0] = 0;
        char* ptr = _Ptr;
        if (((short*)_Ptr)[0] != 0)
        {
            do
            {
                ptr++;
            }
            while (((short*)ptr)[0] != 0);
        }

        uint size = (uint)(int)(ptr - _Ptr);
        cys(e, _Ptr, size);
        return e;
    }

    internal static unsafe std.cu* gcd(std.cu* e, char* _Ptr)
    {
        char* ptr = _Ptr;
        if (((short*)_Ptr)[0] != 0)
        {
            do
            {
                ptr++;
            }
            while (((short*)ptr)[0] != 0);
        }

        uint size = (uint)(int)(ptr - _Ptr);
        return cys(e, _Ptr, size);
    }

    internal static unsafe void gce(std.xq* e)
    {
        gcj(e);
    }

    internal static unsafe void gcf(std.xq* e, std.cu* _Val)
    {
        uint last = *(uint*)((nint)e + 4L);
        nuint address = (nuint)_Val;
        bool inside = address < last && !(*(uint*)e > address);
        if (inside)
        {
            nint index = ((nint)_Val - *(int*)e) / 28;
            if (last == *(uint*)((nint)e + 8L))
            {
                gci(e, 1u);
            }
            std.cu* source = (std.cu*)(index * 28 + *(int*)e);
            std.cu* target = (std.cu*)*(int*)((nint)e + 4L);
            bool constructed = false;
            try
            {
                if (target != null)
                {
                    *(int*)((nint)target + 20L) = 7;
                    *(int*)((nint)target + 16L) = 0;
                    *(short*)target = 0;
                    cys(target, source, 0u, uint.MaxValue);
                }
                constructed = true;
            }
            finally
            {
                if (!constructed)
                {
                    delete(target, target);
                }
            }
        }
        else
        {
            if (last == *(uint*)((nint)e + 8L))
            {
                gci(e, 1u);
            }
            std.cu* target = (std.cu*)*(int*)((nint)e + 4L);
            bool constructed = false;
            try
            {
                if (target != null)
                {
                    *(int*)((nint)target + 20L) = 7;
                    *(int*)((nint)target + 16L) = 0;
                    *(short*)target = 0;
                    cys(target, _Val, 0u, uint.MaxValue);
                }
                constructed = true;
            }
            finally
            {
                if (!constructed)
                {
                    delete(target, target);
                }
            }
        }

        *(int*)((nint)e + 4L) += 28;
    }

    internal static unsafe void gcj(std.xq* e)
    {
        if (*(int*)e != 0)
        {
            gkx((std._Container_base0*)e);
            std.cu* last = (std.cu*)*(int*)((nint)e + 4L);
            std.cu* current = (std.cu*)*(int*)e;
            if (current != last)
            {
                do
                {
                    if (8u <= *(uint*)((nint)current + 20L))
                    {
                        delete((void*)*(int*)current);
                    }
                    *(int*)((nint)current + 20L) = 7;
                    *(int*)((nint)current + 16L) = 0;
                    *(short*)current = 0;
                    current = (std.cu*)((nint)current + 28L);
                }
                while (current != last);
            }

            delete((void*)*(int*)e);
        }

        ((nint*)e)[0] = (IntPtr)(void*)null;
        ((IntPtr*)((nint)e + 4L))[0] = (IntPtr)0;
        ((IntPtr*)((nint)e + 8L))[0] = (IntPtr)0;
    }

    internal static unsafe void gcl(std.xq* e, std.cu* _First, std.cu* _Last)
    {
        std.cu* current = _First;
        if (_First != _Last)
        {
            do
            {
                if (8u <= *(uint*)((nint)current + 20L))
                {
                    delete((void*)*(int*)current);
                }
                *(int*)((nint)current + 20L) = 7;
                *(int*)((nint)current + 16L) = 0;
                *(short*)current = 0;
                current = (std.cu*)((nint)current + 28L);
            }
            while (current != _Last);
        }
    }

    /// <summary>
    /// Frees one string block. The count argument plays no part.
    /// </summary>
    internal static unsafe void gcm(std.xv* e, std.cu* _Ptr, uint __unnamed001)
    {
        delete(_Ptr);
    }
}
