/*
 * Gathers helpers that work on native records through fixed byte offsets, plus a few that emit IL
 * through System.Reflection.Emit. The largest group keeps two Dictionary<uint, List<int>> maps of
 * local-variable indexes, each reached through a GCHandle value stored as a 32-bit word.
 * PopLocalVariableIndex takes an index from the map at offset 4 and records it in the map at
 * offset 0. DrainLocalVariableMap later moves every recorded index back and clears the source map.
 * The emit helpers choose the shortest ldc.i4 form, map a data-type code to an indirect load or
 * store opcode, and attach a FieldOffsetAttribute; the rest compare iterators, erase linked node
 * trees, move int ranges and open help topics.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;
using System.Reflection.Emit;
using System.Runtime.InteropServices;

using Syritia.Compiler.Model;

internal unsafe partial class Module1
{
    /// <summary>
    /// Two iterators are comparable only when both carry the same nonzero container word at offset
    /// 0; otherwise _invalid_parameter_noinfo is called first. The result then compares the node
    /// word at offset 4, so two iterators on one container but at different nodes give false.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool AreListIteratorsEqual(std.qe.const_iterator* i, std.qe.const_iterator* _Right)
    {
        uint uContainer = *(uint*)i;

        // A zero container word fails this check even when both iterators hold zero, so two
        // unbound iterators are never treated as comparable.
        if (uContainer == 0 || uContainer != *(uint*)_Right)
        {
            _invalid_parameter_noinfo();
        }

        bool bresult = *(int*)((nint)i + 4) == *(int*)((nint)_Right + 4);

        return bresult;
    }

    /// <summary>
    /// Returns an address rather than a value, so callers can both read and write the byte at
    /// offset 48 of a qo node through it.
    /// </summary>
    internal static sbyte* GetNodeColorPointer(std.qo._Node* _Pnode)
    {
        return (sbyte*)((nint)_Pnode + 48);
    }

    internal static std.qo._Node** GetNodeLeftChildPointer(std.qo._Node* _Pnode)
    {
        return (std.qo._Node**)((nint)_Pnode + 4);
    }

    /// <summary>
    /// The count argument is ignored and only the node memory is released; the value at offset 12
    /// is handled separately by DestroyListNodeValue.
    /// </summary>
    internal static void FreeListNode(ListAllocator* i, std.qo._Node* _Ptr, uint __unnamed001)
    {
        delete((void*)_Ptr);
    }

    /// <summary>
    /// The node's value starts at offset 12; only that value is passed to egi, and the node memory
    /// itself stays allocated.
    /// </summary>
    internal static void DestroyListNodeValue(ListAllocator* i, std.qo._Node* _Ptr)
    {
        egi((ListValue*)((nint)_Ptr + 12));
    }

    /// <summary>
    /// qp nodes keep this byte at offset 20 rather than at 48 as qo nodes do; both kinds expose the
    /// link at offset 4.
    /// </summary>
    internal static sbyte* GetSetNodeColorPointer(std.qp._Node* _Pnode)
    {
        return (sbyte*)((nint)_Pnode + 20);
    }

    internal static std.qp._Node** GetSetNodeLeftChildPointer(std.qp._Node* _Pnode)
    {
        return (std.qp._Node**)((nint)_Pnode + 4);
    }

    internal static void FreeSetNode(SetAllocator* i, std.qp._Node* _Ptr, uint __unnamed001)
    {
        delete((void*)_Ptr);
    }

    /// <summary>
    /// Copies the leading byte directly, then hands the members at offset 4 of both records to ehk;
    /// returns the destination so calls can be chained.
    /// </summary>
    internal static ListValue* AssignListValueFrom(ListValue* i, ListSource* _Right)
    {
        *(byte*)i = *(byte*)_Right;

        ehk((std.qe*)((nint)i + 4), (std.qe*)((nint)_Right + 4));

        return i;
    }

    /// <summary>
    /// Writes each argument into its own slot from offset 4 through offset 40 and leaves offset 0
    /// untouched. The two text arguments go through AssignNarrowText and AssignString instead of a
    /// plain store, ulLength and ulDataTypeHandle are stored as their int bit patterns, and the
    /// result is always 0.
    /// </summary>
    internal static int FillDebugVarValue(CUtlDebugVarValue* i, uint ulObjectHandle, uint ulObjectHandleEx, sbyte* pszObjectName, int zCorElementType, int zMSILv2KindOfDT, uint ulLength, byte byBlockTypeHandle, uint ulDataTypeHandle, NativeRecord* sAddress, ushort nImplicitAddress)
    {
        *(uint*)((nint)i + 4) = ulObjectHandle;
        *(uint*)((nint)i + 8) = ulObjectHandleEx;

        NativeRecord* pname = (NativeRecord*)((nint)i + 12);
        AssignNarrowText(pname, pszObjectName);

        *(int*)((nint)i + 16) = zCorElementType;
        *(int*)((nint)i + 20) = zMSILv2KindOfDT;
        *(int*)((nint)i + 24) = (int)ulLength;
        *(byte*)((nint)i + 28) = byBlockTypeHandle;
        *(int*)((nint)i + 32) = (int)ulDataTypeHandle;

        NativeRecord* paddress = (NativeRecord*)((nint)i + 36);
        AssignString(paddress, sAddress);

        *(ushort*)((nint)i + 40) = nImplicitAddress;

        return 0;
    }

    /// <summary>
    /// Releases the object whose pointer sits in the holder's first word; that word is not cleared
    /// afterwards.
    /// </summary>
    internal static void ReleaseHandleHolder(HandleHolder* i)
    {
        delete(*(void**)i);
    }

    internal static HandleHolder* AllocateAuxContainer(HandleHolder* i, AllocatorTag* _Al)
    {
        // Allocate the auxiliary container and store it in the holder.
        void* v3 = @new(4U);
        std._Aux_cont* v5 = (std._Aux_cont*)v3;
        std._Aux_cont* pAuxCont;

        bool v4 = false;
        // v4 becomes true only after the block is set up, so the finally deletes the block only
        // when an exception escapes before that point; on the normal path the block passes to the
        // holder.
        try
        {
            if (v3 != null)
            {
                *(HandleHolder**)v3 = i;
                pAuxCont = (std._Aux_cont*)v3;
            }
            else
            {
                pAuxCont = null;
            }

            v4 = true;
        }
        finally
        {
            if (!v4)
            {
                delete((void*)v5, v3);
            }
        }

        *(std._Aux_cont**)i = pAuxCont;

        return i;
    }

    /// <summary>
    /// Moves every index recorded in the map at offset 0 into the map at offset 4 through
    /// AddLocalVariableIndexToChild, key by key. The first failing add stops both loops and its
    /// code is returned; indexes moved before it stay moved. Example: a source of 7 to [3] and a
    /// pool of 7 to [5] end as a pool of 7 to [5, 3] and an empty source. Any exception yields
    /// 0x80004005.
    /// </summary>
    internal static int DrainLocalVariableMap(CUtlLocalVariableContainer* i)
    {
        int hresult = 0;

        try
        {
            int nCurrIndex;
            List<int> pCurrListOfIndexes;

            foreach (KeyValuePair<uint, List<int>> item in GetLocalVariableMap((HandleSlotLy*)i))
            {
                pCurrListOfIndexes = item.Value;
                // Indexes are appended in list order, so they reach the pool in the order in which
                // they were recorded.
                for (nCurrIndex = 0; nCurrIndex < pCurrListOfIndexes.Count; nCurrIndex++)
                {
                    hresult = AddLocalVariableIndexToChild(i, item.Key, pCurrListOfIndexes[nCurrIndex]);
                    if (hresult < 0)
                    {
                        break;
                    }
                }

                if (hresult < 0)
                {
                    break;
                }
            }

            // The source map is cleared only after every add succeeded, so it keeps its contents
            // whenever a duplicate or an exception stops the transfer.
            if (hresult >= 0)
            {
                GetLocalVariableMap((HandleSlotLy*)i).Clear();
            }
        }
        catch (Exception)
        {
            hresult = unchecked((int)0x80004005);
        }

        return hresult;
    }

    /// <summary>
    /// Records nIndex under ulDataTypeHandle in the map at offset 0, creating the list the first
    /// time a key is used. An index already present for that key is not added again and the call
    /// returns 0x80004005, so each index appears at most once per key. Exceptions give the same
    /// code, and success gives 0.
    /// </summary>
    internal static int AddLocalVariableIndex(CUtlLocalVariableContainer* i, uint ulDataTypeHandle, int nIndex)
    {
        // Add nIndex to listOfIndexes
        List<int> pIndexes;
        int hr = 0;

        try
        {
            pIndexes = null;
            if (GetLocalVariableMap((HandleSlotLy*)i).ContainsKey(ulDataTypeHandle) == true)
            {
                pIndexes = GetLocalVariableMap((HandleSlotLy*)i)[ulDataTypeHandle];
            }
            else
            {
                pIndexes = new List<int>();
                GetLocalVariableMap((HandleSlotLy*)i).Add(ulDataTypeHandle, pIndexes);
            }

            if (pIndexes != null)
            {
                if (pIndexes.Contains(nIndex) == false)
                {
                    pIndexes.Add(nIndex);
                }
                else
                {
                    // The value is already in the list
                    hr = unchecked((int)0x80004005);
                }
            }
            else
            {
                hr = unchecked((int)0x80004005);
            }
        }
        catch (Exception)
        {
            hr = unchecked((int)0x80004005);
        }

        return hr;
    }

    /// <summary>
    /// Follows the same rules as AddLocalVariableIndex but works on the second map, whose GCHandle
    /// word sits at offset 4. The container pointer is shifted so that GetLocalVariableMap reads
    /// that word instead of the one at offset 0.
    /// </summary>
    internal static int AddLocalVariableIndexToChild(CUtlLocalVariableContainer* i, uint ulDataTypeHandle, int nIndex)
    {
        // Add nIndex to listOfIndexes in usedIndexedMapsStack
        List<int> pIndexes;
        int hr = 0;

        try
        {
            pIndexes = null;
            CUtlLocalVariableContainer* pUsedIndexes = (CUtlLocalVariableContainer*)((nint)i + 4);
            if (GetLocalVariableMap((HandleSlotLy*)pUsedIndexes).ContainsKey(ulDataTypeHandle) == true)
            {
                pIndexes = GetLocalVariableMap((HandleSlotLy*)pUsedIndexes)[ulDataTypeHandle];
            }
            else
            {
                pIndexes = new List<int>();
                GetLocalVariableMap((HandleSlotLy*)pUsedIndexes).Add(ulDataTypeHandle, pIndexes);
            }

            if (pIndexes != null)
            {
                if (pIndexes.Contains(nIndex) == false)
                {
                    pIndexes.Add(nIndex);
                }
                else
                {
                    // The value is already in the list
                    hr = unchecked((int)0x80004005);
                }
            }
            else
            {
                hr = unchecked((int)0x80004005);
            }
        }
        catch (Exception)
        {
            hr = unchecked((int)0x80004005);
        }
        return hr;
    }

    /// <summary>
    /// Takes the first index listed for ulDataTypeHandle in the map at offset 4, records it in the
    /// map at offset 0, and removes it from the first map. Returns -1 when the key is missing, when
    /// its list is empty, or when anything throws. Example: a pool of 7 to [3, 5] returns 3 and
    /// leaves a pool of 7 to [5] and a record of 7 to [3].
    /// </summary>
    internal static int PopLocalVariableIndex(CUtlLocalVariableContainer* i, uint ulDataTypeHandle)
    {
        List<int> pIndexes;
        int nIndex = -1;

        try
        {
            // Find in usedIndexedMapsStack the first element of the listOfIndexes specified by ulDataTypeHandle
            CUtlLocalVariableContainer* pUsedIndexes = (CUtlLocalVariableContainer*)((nint)i + 4);
            if (GetLocalVariableMap((HandleSlotLy*)pUsedIndexes).ContainsKey(ulDataTypeHandle) == true)
            {
                pIndexes = GetLocalVariableMap((HandleSlotLy*)pUsedIndexes)[ulDataTypeHandle];
                if (pIndexes.Count > 0)
                {
                    nIndex = pIndexes[0];

                    // Mark nIndex in indexedMapsStack as used.
                    AddLocalVariableIndex(i, ulDataTypeHandle, nIndex);

                    // The index is removed whether or not the AddLocalVariableIndex call above
                    // succeeded, because its result is not checked.
                    pIndexes.RemoveAt(0);
                }
            }
        }
        catch (Exception)
        {
        }

        return nIndex;
    }

    /// <summary>
    /// The record's first 32-bit word holds a GCHandle value. It is widened to IntPtr, converted
    /// back to a GCHandle, and its Target is cast to the dictionary. The handle must still be
    /// allocated for Target to be read.
    /// </summary>
    internal static Dictionary<uint, List<int>> GetLocalVariableMap(HandleSlotLy* i)
    {
        IntPtr gch = new System.IntPtr(*(int*)i);
        GCHandle pContManaged = (System.Runtime.InteropServices.GCHandle)gch;
        return (Dictionary<uint, List<int>>)pContManaged.Target;
    }

    //===================================================================
    internal static void EmitLoadIntegerConstant(ILGenerator a_pILGenerator, int a_nIntConstant)
    {
        // Picks the shortest encoding. Values -1 through 8 have one-byte opcodes with no operand,
        // other values in -128..127 use ldc.i4.s with a one-byte operand, and everything else uses
        // ldc.i4 with a four-byte operand. Example: 5 gives ldc.i4.5, 100 gives ldc.i4.s 100, and
        // 200 gives ldc.i4 200.
        switch (a_nIntConstant)
        {
            case -1:
                a_pILGenerator.Emit(OpCodes.Ldc_I4_M1);
                break;
            case 0:
                a_pILGenerator.Emit(OpCodes.Ldc_I4_0);
                break;
            case 1:
                a_pILGenerator.Emit(OpCodes.Ldc_I4_1);
                break;
            case 2:
                a_pILGenerator.Emit(OpCodes.Ldc_I4_2);
                break;
            case 3:
                a_pILGenerator.Emit(OpCodes.Ldc_I4_3);
                break;
            case 4:
                a_pILGenerator.Emit(OpCodes.Ldc_I4_4);
                break;
            case 5:
                a_pILGenerator.Emit(OpCodes.Ldc_I4_5);
                break;
            case 6:
                a_pILGenerator.Emit(OpCodes.Ldc_I4_6);
                break;
            case 7:
                a_pILGenerator.Emit(OpCodes.Ldc_I4_7);
                break;
            case 8:
                a_pILGenerator.Emit(OpCodes.Ldc_I4_8);
                break;
            default:

                // -1 and 0 through 8 were handled by the cases above, so this test sees only other
                // values; -128 and 127 still take the short form.
                if (a_nIntConstant >= sbyte.MinValue && a_nIntConstant <= sbyte.MaxValue)
                {
                    a_pILGenerator.Emit(OpCodes.Ldc_I4_S, (sbyte)a_nIntConstant);
                }
                else
                {
                    a_pILGenerator.Emit(OpCodes.Ldc_I4, a_nIntConstant);
                }

                break;
        }
    }

    /// <summary>
    /// Makes the same encoding choice as the ILGenerator overload, but emits through
    /// CUtlMSILGenerator and forwards a_bPushFront unchanged with every opcode.
    /// </summary>
    internal static void EmitLoadIntegerConstant(CUtlMSILGenerator a_pILGenerator, int a_nIntConstant, [MarshalAs(UnmanagedType.U1)] bool a_bPushFront)
    {
        switch (a_nIntConstant)
        {
            case -1:
                a_pILGenerator.Emit(OpCodes.Ldc_I4_M1, a_bPushFront);
                break;
            case 0:
                a_pILGenerator.Emit(OpCodes.Ldc_I4_0, a_bPushFront);
                break;
            case 1:
                a_pILGenerator.Emit(OpCodes.Ldc_I4_1, a_bPushFront);
                break;
            case 2:
                a_pILGenerator.Emit(OpCodes.Ldc_I4_2, a_bPushFront);
                break;
            case 3:
                a_pILGenerator.Emit(OpCodes.Ldc_I4_3, a_bPushFront);
                break;
            case 4:
                a_pILGenerator.Emit(OpCodes.Ldc_I4_4, a_bPushFront);
                break;
            case 5:
                a_pILGenerator.Emit(OpCodes.Ldc_I4_5, a_bPushFront);
                break;
            case 6:
                a_pILGenerator.Emit(OpCodes.Ldc_I4_6, a_bPushFront);
                break;
            case 7:
                a_pILGenerator.Emit(OpCodes.Ldc_I4_7, a_bPushFront);
                break;
            case 8:
                a_pILGenerator.Emit(OpCodes.Ldc_I4_8, a_bPushFront);
                break;
            default:

                if (a_nIntConstant >= sbyte.MinValue && a_nIntConstant <= sbyte.MaxValue)
                {
                    // The short-form operand is passed as a byte here; -2 becomes 254, the same
                    // bit pattern that a one-byte ldc.i4.s operand holds.
                    a_pILGenerator.Emit(OpCodes.Ldc_I4_S, (byte)a_nIntConstant, a_bPushFront);
                }
                else
                {
                    a_pILGenerator.Emit(OpCodes.Ldc_I4, a_nIntConstant, a_bPushFront);
                }

                break;
        }
    }

    //===================================================================
    internal static int GetStoreOpCodeForType(int a_zDataType, ref OpCode a_rOpCode)
    {
        // Maps a data-type code to the indirect store opcode of matching width and returns 0, or
        // returns 0x80004005 for the codes listed first. Codes 21, 22 and 23, and any code not
        // listed, return 0 and leave a_rOpCode as the caller set it. Example: 7 gives stind.i2,
        // and 11 gives stind.r8.
        int hr = 0;

        switch (a_zDataType)
        {
            case 0:
            case 16:
            case 24:
            case 25:
            case 26:
            case 27:
            case 28:
            case 29:
            case 30:
                hr = unchecked((int)0x80004005);
                break;

            // A store keeps only the low bytes whatever the sign, so signed and unsigned codes of
            // the same width share one stind opcode here, unlike in the load table.
            case 1:
            case 2:
            case 6:
            case 17:
                a_rOpCode = OpCodes.Stind_I1;
                break;

            case 3:
            case 7:
            case 18:
                a_rOpCode = OpCodes.Stind_I2;
                break;

            case 4:
            case 8:
            case 12:
            case 13:
            case 14:
            case 15:
            case 19:
                a_rOpCode = OpCodes.Stind_I4;
                break;

            case 5:
            case 9:
            case 20:
                a_rOpCode = OpCodes.Stind_I8;
                break;

            case 10:
                a_rOpCode = OpCodes.Stind_R4;
                break;

            case 11:
                a_rOpCode = OpCodes.Stind_R8;
                break;

            case 21:
                break;

            case 22:
                break;

            case 23:
                break;

            default:

                break;
        }

        return hr;
    }

    //===================================================================
    internal static int GetLoadOpCodeForType(int a_zDataType, ref OpCode a_rOpCode)
    {
        // Load counterpart of GetStoreOpCodeForType, with the same failing codes and the same
        // pass-through for 21, 22, 23 and unlisted codes. Loads widen onto the evaluation stack,
        // so codes of the same width split between sign-extending and zero-extending opcodes: 1
        // gives ldind.i1, while 6 gives ldind.u1.
        int hrReturnValue = 0;

        switch (a_zDataType)
        {
            case 0:
            case 16:
            case 24:
            case 25:
            case 26:
            case 27:
            case 28:
            case 29:
            case 30:
                hrReturnValue = unchecked((int)0x80004005);
                break;

            case 1:
            case 2:
                a_rOpCode = OpCodes.Ldind_I1;

                break;

            case 3:
                a_rOpCode = OpCodes.Ldind_I2;
                break;

            case 4:
            case 13:
            case 14:
            case 15:
                a_rOpCode = OpCodes.Ldind_I4;
                break;

            case 5:
            case 9:
            case 20:
                a_rOpCode = OpCodes.Ldind_I8;

                break;

            case 6:
            case 17:
                a_rOpCode = OpCodes.Ldind_U1;
                break;

            case 7:
            case 18:
                a_rOpCode = OpCodes.Ldind_U2;
                break;

            // Codes 8, 12 and 19 load zero-extended here, while the store table writes them with
            // stind.i4; code 9 loads with ldind.i8, matching its store.
            case 8:
            case 12:
            case 19:
                a_rOpCode = OpCodes.Ldind_U4;
                break;

            case 10:
                a_rOpCode = OpCodes.Ldind_R4;
                break;

            case 11:
                a_rOpCode = OpCodes.Ldind_R8;
                break;

            case 21:
                break;

            case 22:
                break;

            case 23:
                break;

            default:

                break;
        }

        return hrReturnValue;
    }

    //===================================================================
    internal static int AddFieldOffsetAttribute(FieldBuilder a_pFieldBuilder, int a_nOffset)
    {
        // Attaches FieldOffsetAttribute(a_nOffset) to the field being built by looking up the
        // attribute's single-int constructor and wrapping it, with the offset as argument, in a
        // CustomAttributeBuilder. Returns 0 once the attribute is set, or 0x80004005 when that
        // constructor is not found. Example: an offset of 8 produces the same metadata as
        // [FieldOffset(8)] on the field.
        int hrReturnValue = 0;

        System.Type[] types = new System.Type[1];
        types[0] = typeof(int);

        object[] values = new object[1];
        values[0] = a_nOffset;

        System.Type pFieldOffsetType = typeof(System.Runtime.InteropServices.FieldOffsetAttribute);

        if (pFieldOffsetType != null)
        {
            System.Reflection.ConstructorInfo pFieldOffsetCI = pFieldOffsetType.GetConstructor(types);

            if (pFieldOffsetCI != null)
            {
                CustomAttributeBuilder pFldOffsetBuilder = new CustomAttributeBuilder(pFieldOffsetCI, values);
                // Add the field offset attribute to the field
                a_pFieldBuilder.SetCustomAttribute(pFldOffsetBuilder);
            }
            else
            {
                hrReturnValue = unchecked((int)0x80004005);
            }
        }

        return hrReturnValue;
    }

    /// <summary>
    /// Stores the module handle in the slot at offset 4 and leaves the rest of the record
    /// unchanged.
    /// </summary>
    internal static void SetInstanceHandle(CUtlLanguageDLL* i, HINSTANCE__* hInstance)
    {
        *(HINSTANCE__**)((nint)i + 4) = hInstance;
    }

    /// <summary>
    /// The first call copies the null-terminated text at offset 13, terminator included, into the
    /// buffer at offset 17 and sets the byte at offset 12. Later calls skip the copy and return
    /// offset 17 directly.
    /// </summary>
    internal static sbyte* GetCachedLanguageDllName(CUtlLanguageDLL* i)
    {
        if (*(byte*)((nint)i + 12) == 0)
        {
            sbyte* pSource = (sbyte*)((nint)i + 13);
            sbyte* pTarget = (sbyte*)((nint)i + 17);
            sbyte chCurrent;
            do
            {
                chCurrent = *pSource;
                *pTarget = chCurrent;
                pSource++;
                pTarget++;
            } while (chCurrent != 0);

            *(byte*)((nint)i + 12) = 1;
        }

        return (sbyte*)((nint)i + 17);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool ShowHelpTopic(CUtlLanguageDLL* i, uint uHlpId, uint uErrTxtID)
    {
        bool bretval = true;
        // The help-file path is copied once from offset 22 into the buffer at offset 282, guarded
        // by the byte at offset 21, before either HtmlHelpA call reads it.
        sbyte* pszHelpFile = (sbyte*)((nint)i + 282);
        sbyte* pSource;
        sbyte* pTarget;
        sbyte chCurrent;

        if (*(byte*)((nint)i + 21) == 0)
        {
            pSource = (sbyte*)((nint)i + 22);
            pTarget = pszHelpFile;
            do
            {
                chCurrent = *pSource;
                *pTarget = chCurrent;
                pSource++;
                pTarget++;
            } while (chCurrent != 0);

            *(byte*)((nint)i + 21) = 1;
        }

        // A zero result from HtmlHelpA counts as failure. The call is then repeated with topic 0
        // in place of uHlpId, so the help file can still open when that topic fails.
        if ((nint)HtmlHelpA(null, pszHelpFile, 15u, uHlpId) == 0)
        {
            if (*(byte*)((nint)i + 21) == 0)
            {
                pSource = (sbyte*)((nint)i + 22);
                pTarget = pszHelpFile;
                do
                {
                    chCurrent = *pSource;
                    *pTarget = chCurrent;
                    pSource++;
                    pTarget++;
                } while (chCurrent != 0);

                *(byte*)((nint)i + 21) = 1;
            }

            // If the second call also fails, a message box appears only when uErrTxtID is nonzero,
            // showing the text that ekj returns for it; the method returns false either way.
            if ((nint)HtmlHelpA(null, pszHelpFile, 15u, 0u) == 0)
            {
                if (uErrTxtID != 0)
                {
                    AfxMessageBox(ekj(i, uErrTxtID), 0u, 0u);
                }
                bretval = false;
            }
        }

        return bretval;
    }

    /// <summary>
    /// Walks a chain in which each node's successor is its first word and returns the first node
    /// whose 32-bit value at offset 8 equals searchValue. The walk starts after startAfter, or at
    /// the head stored at offset 4 when startAfter is null. A null result means no match was found
    /// before the chain ended.
    /// </summary>
    internal static __POSITION* FindTreeNodeAfter(TreeOwner* i, uint searchValue, __POSITION* startAfter)
    {
        TreeOwner.CNode* node;

        if (startAfter == null)
        {
            node = *(TreeOwner.CNode**)((nint)i + 4);
        }
        else
        {
            // A position is a node address whose first word is the successor, so the search never
            // re-examines startAfter itself.
            node = *(TreeOwner.CNode**)startAfter;
        }

        if (node != null)
        {
            while (true)
            {
                uint* pData = (uint*)((nint)node + 8);

                if (pData == null)
                {
                    AfxThrowInvalidArgException();
                    break;
                }

                if ((*pData) == searchValue)
                {
                    break;
                }

                node = *(TreeOwner.CNode**)node;
                if (node == null)
                {
                    break;
                }
            }
        }

        return (__POSITION*)node;
    }

    /// <summary>
    /// Releases only the string record at offset 520; the other fields keep their values.
    /// </summary>
    internal static void DisposeResourceSettings(PlcTefResourceSettings* i)
    {
        ReleaseString((NativeRecord*)((nint)i + 520));
    }

    internal static void ResetTaskSettings(PlcTefTaskSettings* i)
    {
    }

    internal static void ReleaseNameString(PairByteCStr* i)
    {
        ReleaseString((NativeRecord*)((nint)i + 4));
    }

    /// <summary>
    /// Frees the GCHandle whose value sits in the first word, then zeroes that word so it no longer
    /// holds the freed value.
    /// </summary>
    [DebuggerStepThrough]
    internal static void FreeResourceHandle(ResourceHandle* i)
    {
        IntPtr gch = new System.IntPtr(*(int*)i);

        GCHandle pContentManaged = (System.Runtime.InteropServices.GCHandle)gch;

        pContentManaged.Free();
        *(int*)i = 0;
    }

    /// <summary>
    /// Replaces the handle's Target in place and keeps the same handle value, so the handle must
    /// already be allocated.
    /// </summary>
    [DebuggerStepThrough]
    internal static ResourceHandle* SetResourceHandleTarget(ResourceHandle* i, Resource t)
    {
        IntPtr gch = new System.IntPtr(*(int*)i);

        GCHandle pContentManaged = (System.Runtime.InteropServices.GCHandle)gch;

        pContentManaged.Target = t;

        return i;
    }

    /// <summary>
    /// Reads the Resource through the GCHandle value in the first word and returns whatever Target
    /// currently holds.
    /// </summary>
    internal static Resource GetResourceFromHandle(ResourceHandle* i)
    {
        IntPtr gch = new System.IntPtr(*(int*)i);

        GCHandle pContentManaged = (System.Runtime.InteropServices.GCHandle)gch;

        return (Resource)pContentManaged.Target;
    }

    [DebuggerStepThrough]
    internal static void FreeOrganizationUnitHandle(OrganizationUnitHandle* i)
    {
        IntPtr gch = new System.IntPtr(*(int*)i);

        GCHandle pContentManaged = (System.Runtime.InteropServices.GCHandle)gch;

        pContentManaged.Free();
        *(int*)i = 0;
    }

    /// <summary>
    /// Reads the same first-word GCHandle as GetOrganizationUnitTable and returns its Target as the
    /// organization-unit dictionary.
    /// </summary>
    internal static Dictionary<int, ProgramOrganizationUnit> GetOrganizationUnitMap(OrganizationUnitHandle* i)
    {
        IntPtr gch = new System.IntPtr(*(int*)i);

        GCHandle pContentManaged = (System.Runtime.InteropServices.GCHandle)gch;

        return (Dictionary<int, ProgramOrganizationUnit>)pContentManaged.Target;
    }

    internal static Dictionary<int, ProgramOrganizationUnit> GetOrganizationUnitTable(OrganizationUnitHandle* i)
    {
        IntPtr gch = new System.IntPtr(*(int*)i);

        GCHandle pContentManaged = (System.Runtime.InteropServices.GCHandle)gch;

        return (Dictionary<int, ProgramOrganizationUnit>)pContentManaged.Target;
    }

    /// <summary>
    /// Applies the same container-then-node check as AreListIteratorsEqual to RfTree iterators.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool AreRfIteratorsEqual(RfTree.const_iterator* i, RfTree.const_iterator* _Right)
    {
        uint uContainer = *(uint*)i;

        if (uContainer == 0 || uContainer != *(uint*)_Right)
        {
            _invalid_parameter_noinfo();
        }

        return *(int*)((nint)i + 4) == *(int*)((nint)_Right + 4);
    }

    /// <summary>
    /// Copies the byte into offset 0, then lets ConcatStrings fill the string record at offset 4
    /// from _Val2; returns the pair for chaining.
    /// </summary>
    internal static PairByteCStr* ConstructPairFromValues(PairByteCStr* i, byte* _Val1, NativeRecord* _Val2)
    {
        *(byte*)i = *_Val1;
        ConcatStrings((NativeRecord*)((nint)i + 4), _Val2);
        return i;
    }

    /// <summary>
    /// Copies the int into offset 0, then passes the second member at offset 4, together with
    /// _Val2, to ema.
    /// </summary>
    internal static IntPairValue* ConstructIntPair(IntPairValue* i, int* _Val1, LuValue* _Val2)
    {
        *(int*)i = *_Val1;
        LuValue* pSecond = (LuValue*)((nint)i + 4);
        ema((LkValue*)pSecond, (LkValue*)_Val2);
        return i;
    }

    internal static void ReleaseIntHandle(RoHandle* i)
    {
        delete(*(void**)i);
    }

    /// <summary>
    /// rp nodes keep link words at offsets 0, 4 and 8, a value from offset 12, a byte at 48, and
    /// the byte at 49 that DestroyRpTree tests to stop.
    /// </summary>
    internal static sbyte* GetRpNodeNilFlagAddress(std.rp._Node* _Pnode)
    {
        return (sbyte*)((nint)_Pnode + 49);
    }

    internal static std.rp._Node** GetRpNodeHeadLinkAddress(std.rp._Node* _Pnode)
    {
        return (std.rp._Node**)_Pnode;
    }

    internal static std.rp._Node** GetRpNodeRightLinkAddress(std.rp._Node* _Pnode)
    {
        return (std.rp._Node**)((nint)_Pnode + 8);
    }

    /// <summary>
    /// Frees the subtree under _Rootnode. Each step recurses into the node linked at offset 8,
    /// keeps the node at offset 0 as the next one, destroys the value at offset 12 with elc, and
    /// deletes the current node. A node whose byte at offset 49 is nonzero ends the walk and is
    /// never freed here. Recursion follows only one link while the loop walks the other, so stack
    /// depth tracks just one side.
    /// </summary>
    internal static void DestroyRpTree(RfTree* i, std.rp._Node* _Rootnode)
    {
        // erase subtree rooted at _Rootnode
        std.rp._Node* _Node = _Rootnode;

        if (*(sbyte*)((nint)_Rootnode + 49) == 0)
        {
            do
            {
                DestroyRpTree(i, *(std.rp._Node**)((nint)_Node + 8));

                // The next node is read before the current one is deleted, because the link cannot
                // be read from freed memory.
                _Node = *(std.rp._Node**)_Node;

                elc((RjValue*)((nint)_Rootnode + 12));

                delete((void*)_Rootnode);

                _Rootnode = _Node;

            } while (*(sbyte*)((nint)_Node + 49) == 0);
        }
    }

    /// <summary>
    /// The tree keeps a head node pointer at offset 24; this returns the address of that head
    /// node's link at offset 4, not the head pointer itself.
    /// </summary>
    internal static std.rp._Node** GetRfTreeHeadLinkAddress(RfTree* i)
    {
        return (std.rp._Node**)((nint)(*(std.rp._Node**)((nint)i + 24)) + 4);
    }

    internal static sbyte* GetRpNodeColorAddress(std.rp._Node* _Pnode)
    {
        return (sbyte*)((nint)_Pnode + 48);
    }

    internal static std.rp._Node** GetRpNodeSecondLinkAddress(std.rp._Node* _Pnode)
    {
        return (std.rp._Node**)((nint)_Pnode + 4);
    }

    /// <summary>
    /// The count argument is ignored; only the node memory is released.
    /// </summary>
    internal static void FreeRpNode(RqAllocator* i, std.rp._Node* _Ptr, uint __unnamed001)
    {
        delete((void*)_Ptr);
    }

    internal static void DestroyRpNodeValue(RqAllocator* i, std.rp._Node* _Ptr)
    {
        elc((RjValue*)((nint)_Ptr + 12));
    }

    /// <summary>
    /// Performs the same copy as ConstructPairFromValues, but takes the string record from offset 4
    /// of _Right.
    /// </summary>
    internal static CompareMg* AssignPairByteFrom(CompareMg* i, PairByteCStr* _Right)
    {
        *(byte*)i = *(byte*)_Right;
        ConcatStrings((NativeRecord*)((nint)i + 4), (NativeRecord*)((nint)_Right + 4));
        return i;
    }

    /// <summary>
    /// Copies the int at offset 0, then passes both second members at offset 4 to ema.
    /// </summary>
    internal static RjValue* AssignIntPairFrom(RjValue* i, IntPairValue* _Right)
    {
        *(int*)i = *(int*)_Right;
        LuValue* pSecond = (LuValue*)((nint)i + 4);
        ema((LkValue*)pSecond, (LkValue*)((nint)_Right + 4));
        return i;
    }

    internal static Resource GetResourceHandleTarget(ResourceHandle* i)
    {
        IntPtr gch = new System.IntPtr(*(int*)i);

        GCHandle pContentManaged = (System.Runtime.InteropServices.GCHandle)gch;

        return (Resource)pContentManaged.Target;
    }

    internal static void ReleaseEdHandle(EdHandle* i)
    {
        delete(*(void**)i);
    }

    /// <summary>
    /// Follows the erase walk of DestroyRpTree for et nodes: it recurses through offset 8, steps
    /// through offset 0, releases the string record at offset 12, and deletes the node. It stops at
    /// a node whose byte at offset 21 is nonzero.
    /// </summary>
    internal static void DestroyAbTree(AbTree* i, std.et._Node* _Rootnode)
    {
        // erase subtree rooted at _Rootnode
        std.et._Node* _Node = _Rootnode;

        if (*(sbyte*)((nint)_Rootnode + 21) == 0)
        {
            do
            {
                DestroyAbTree(i, *(std.et._Node**)((nint)_Node + 8));

                _Node = *(std.et._Node**)_Node;

                ChValue* pValue = (ChValue*)((nint)_Rootnode + 12);
                ReleaseString((NativeRecord*)pValue);

                delete((void*)_Rootnode);

                _Rootnode = _Node;

            } while (*(sbyte*)((nint)_Node + 21) == 0);
        }
    }

    /// <summary>
    /// Applies the same container-then-node check as AreListIteratorsEqual to AbTree iterators.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool AreAbIteratorsEqual(AbTree.const_iterator* i, AbTree.const_iterator* _Right)
    {
        uint uContainer = *(uint*)i;

        if (uContainer == 0 || uContainer != *(uint*)_Right)
        {
            _invalid_parameter_noinfo();
        }

        return *(int*)((nint)i + 4) == *(int*)((nint)_Right + 4);
    }

    /// <summary>
    /// Returns the address of the offset-4 link of the head node whose pointer the tree keeps at
    /// offset 24.
    /// </summary>
    internal static std.et._Node** GetAbTreeHeadLinkAddress(AbTree* i)
    {
        return (std.et._Node**)((nint)(*(std.et._Node**)((nint)i + 24)) + 4);
    }

    internal static sbyte* GetAbNodeNilAddress(std.et._Node* _Pnode)
    {
        return (sbyte*)((nint)_Pnode + 20);
    }

    internal static void DisposeChValue(ChValue* i)
    {
        ReleaseString((NativeRecord*)i);
    }

    /// <summary>
    /// Releases only the string value at offset 12; the node memory is freed separately by
    /// FreeAbNode.
    /// </summary>
    internal static void DestroyAbNodeValue(FjAllocator* i, std.et._Node* _Ptr)
    {
        ChValue* pValue = (ChValue*)((nint)_Ptr + 12);
        ReleaseString((NativeRecord*)pValue);
    }

    internal static sbyte* GetAbNodeColorAddress(std.et._Node* _Pnode)
    {
        return (sbyte*)((nint)_Pnode + 21);
    }

    internal static std.et._Node** GetAbNodeLeftLinkAddress(std.et._Node* _Pnode)
    {
        return (std.et._Node**)_Pnode;
    }

    internal static std.et._Node** GetAbNodeRightLinkAddress(std.et._Node* _Pnode)
    {
        return (std.et._Node**)((nint)_Pnode + 4);
    }

    internal static std.et._Node** GetAbNodeParentLinkAddress(std.et._Node* _Pnode)
    {
        return (std.et._Node**)((nint)_Pnode + 8);
    }

    internal static void FreeAbNode(FjAllocator* i, std.et._Node* _Ptr, uint __unnamed001)
    {
        delete((void*)_Ptr);
    }

    internal static void ReleaseEeHandle(EeHandle* i)
    {
        delete(*(void**)i);
    }

    /// <summary>
    /// Follows the same erase walk as DestroyAbTree, but these nodes hold nothing to release, so
    /// each one is only deleted.
    /// </summary>
    internal static void DestroyEuTree(AcTree* i, std.eu._Node* _Rootnode)
    {
        // erase subtree rooted at _Rootnode
        std.eu._Node* _Node = _Rootnode;

        if (*(sbyte*)((nint)_Rootnode + 21) == 0)
        {
            do
            {
                DestroyEuTree(i, *(std.eu._Node**)((nint)_Node + 8));

                _Node = *(std.eu._Node**)_Node;

                delete((void*)_Rootnode);

                _Rootnode = _Node;

            } while (*(sbyte*)((nint)_Node + 21) == 0);
        }
    }

    internal static sbyte* GetEuNodeNilAddress(std.eu._Node* _Pnode)
    {
        return (sbyte*)((nint)_Pnode + 20);
    }

    internal static void FreeEuNode(FkAllocator* i, std.eu._Node* _Ptr, uint __unnamed001)
    {
        delete((void*)_Ptr);
    }

    /// <summary>
    /// Returns the address of element _Pos in the int buffer whose begin and end pointers sit at
    /// offsets 12 and 16; the count is their difference in ints. Example: begin 4096 and end 4112
    /// hold 4 elements, so _Pos 4 reaches _invalid_parameter_noinfo.
    /// </summary>
    internal static int* GetVectorElementAddress(IntVector* i, uint _Pos)
    {
        int* pFirst = *(int**)((nint)i + 12);
        int* pLast = *(int**)((nint)i + 16);

        if (_Pos >= (uint)(pLast - pFirst))
        {
            _invalid_parameter_noinfo();
        }

        return pFirst + _Pos;
    }

    internal static void ReleaseRyBuffer(RyBuffer* i)
    {
        delete(*(void**)i);
    }

    internal static void ReleaseSdBuffer(SdBuffer* i)
    {
        delete(*(void**)i);
    }

    /// <summary>
    /// Writes *_Val into _Count consecutive ints starting at _Ptr and returns the position after
    /// the last one written. Example: _Count 3 fills _Ptr[0] through _Ptr[2] and returns _Ptr + 3;
    /// _Count 0 writes nothing and returns _Ptr.
    /// </summary>
    internal static int* FillIntRange(IntVector* i, int* _Ptr, uint _Count, int* _Val)
    {
        int* pCurrent = _Ptr;

        for (uint nRemaining = _Count; nRemaining > 0u; nRemaining--)
        {
            *pCurrent = *_Val;
            pCurrent++;
        }

        return _Ptr + _Count;
    }

    internal static sbyte* GetFaNodeNilAddress(std.fa._Node* _Pnode)
    {
        return (sbyte*)((nint)_Pnode + 20);
    }

    internal static void FreeIntBuffer(RzAllocator* i, int* _Ptr, uint __unnamed001)
    {
        delete((void*)_Ptr);
    }

    /// <summary>
    /// Copies the ints in [_First, _Last) to _Ptr with memmove_s, which allows overlapping ranges,
    /// and returns the end of the copied block. Example: 5 ints are 20 bytes, and the result is
    /// _Ptr + 5.
    /// </summary>
    internal static int* MoveIntRangeForward(IntVector* i, int* _First, int* _Last, int* _Ptr)
    {
        uint nCount = (uint)(_Last - _First);
        int nBytes = (int)nCount * 4;
        int* pResult = _Ptr + nCount;

        if (nCount > 0u)
        {
            memmove_s((void*)_Ptr, (uint)nBytes, (void*)_First, (uint)nBytes);
        }

        return pResult;
    }

    /// <summary>
    /// _Dest marks the end of the destination, so the block is placed to finish there and its start
    /// is returned. Example: 3 ints make 12 bytes and land at _Dest - 3, which is returned; an
    /// empty range returns _Dest without copying.
    /// </summary>
    internal static int* MoveIntRangeBackward(int* _First, int* _Last, int* _Dest)
    {
        int nCount = (int)(_Last - _First);
        int nBytes = nCount * 4;
        int* pTarget = (int*)((nint)_Dest - nBytes);

        if (nCount > 0)
        {
            memmove_s((void*)pTarget, (uint)nBytes, (void*)_First, (uint)nBytes);
        }

        return pTarget;
    }

    internal static void DisposeCgObject(CgObject* i)
    {
        ReleaseString((NativeRecord*)i);
    }

    /// <summary>
    /// Runs end on the instance, then deletes its memory only when bit 0 of nFlags is set. The
    /// pointer is returned either way, so after a call with that bit set it refers to freed memory.
    /// </summary>
    internal static void* EndAndFreeDataInstance(CUtlDataInstanceTemplate* i, uint nFlags)
    {
        end(i);

        if ((nFlags & 1u) != 0u)
        {
            delete((void*)i);
        }

        return (void*)i;
    }

    internal static void FreeFaNode(FiAllocator* i, std.fa._Node* _Ptr, uint __unnamed001)
    {
        delete((void*)_Ptr);
    }

    /// <summary>
    /// Uses the same delete-only erase walk as DestroyEuTree, applied to fa nodes.
    /// </summary>
    internal static void DestroyFaTree(CtTree* i, std.fa._Node* _Rootnode)
    {
        // erase subtree rooted at _Rootnode
        std.fa._Node* _Node = _Rootnode;

        if (*(sbyte*)((nint)_Rootnode + 21) == 0)
        {
            do
            {
                DestroyFaTree(i, *(std.fa._Node**)((nint)_Node + 8));

                _Node = *(std.fa._Node**)_Node;

                delete((void*)_Rootnode);

                _Rootnode = _Node;

            } while (*(sbyte*)((nint)_Node + 21) == 0);
        }
    }

    /// <summary>
    /// Zeroes only the words at offsets 60, 80 and 84 and returns the record.
    /// </summary>
    internal static MwtUtlAccess* ResetMwtAccessFields(MwtUtlAccess* i)
    {
        *(int*)((nint)i + 60) = 0;
        *(int*)((nint)i + 80) = 0;
        *(int*)((nint)i + 84) = 0;
        return i;
    }

    /// <summary>
    /// Unloads the module whose handle is in the first word, if there is one, and then zeroes the
    /// words at offsets 4 through 80. The handle word at offset 0 and the word at 84 keep their
    /// values.
    /// </summary>
    internal static void ReleaseLibraryAccess(MwtUtlAccess* i)
    {
        HINSTANCE__* hModule = *(HINSTANCE__**)i;

        // FreeLibrary is skipped for a null handle, so on such a record the call only zeroes the
        // fields.
        if (hModule != null)
        {
            FreeLibrary(hModule);
        }

        *(int*)((nint)i + 4) = 0;
        *(int*)((nint)i + 8) = 0;
        *(int*)((nint)i + 12) = 0;
        *(int*)((nint)i + 16) = 0;
        *(int*)((nint)i + 20) = 0;
        *(int*)((nint)i + 24) = 0;
        *(int*)((nint)i + 28) = 0;
        *(int*)((nint)i + 48) = 0;
        *(int*)((nint)i + 52) = 0;
        *(int*)((nint)i + 56) = 0;
        *(int*)((nint)i + 60) = 0;
        *(int*)((nint)i + 64) = 0;
        *(int*)((nint)i + 32) = 0;
        *(int*)((nint)i + 36) = 0;
        *(int*)((nint)i + 44) = 0;
        *(int*)((nint)i + 40) = 0;
        *(int*)((nint)i + 68) = 0;
        *(int*)((nint)i + 72) = 0;
        *(int*)((nint)i + 76) = 0;
        *(int*)((nint)i + 80) = 0;
    }
}
