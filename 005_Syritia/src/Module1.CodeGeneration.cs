#pragma warning disable 109
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Reflection.Emit;
using System.Runtime.InteropServices;
// "int" *is* the "Size-Relevant-Type" on 32-Bit environment. Please pay attention to it!
using SRT = System.Int32;
using USRT = System.UInt32;

internal partial class Module1
{
    /// <summary>
    /// Creates the tokens file with all the requested token names.
    /// </summary>
    /// <param name="pMSILv2Manager">The <see cref="MSILv2ResManager"/> which holds all information related to the MSIL codegeneration</param>
    /// <param name="poTokensArray">An array of <see cref="String"/> with unique individual tokens</param>
    internal static unsafe void WriteTokensFile(MSILv2ResManager* pMSILv2Manager, string[] poTokensArray)
    {
        // The slot at offset 312 holds a GCHandle stored as a 32-bit int, and its target is the
        // output path. TryExportTokens reads the same slot as a StringRoot.
        var f = new IntPtr(*(SRT*)((byte*)pMSILv2Manager + 312));
        var t = (GCHandle)f;
        // FileMode.Create truncates a file that already exists.
        var p = new BinaryWriter(File.Open((string)t.Target, FileMode.Create));
        // The file layout is a 32-bit token count, then for each token a 32-bit length, its
        // characters and a '\0'.
        p.Write(poTokensArray.Length);
        for (int i = 0; i < poTokensArray.Length; i++)
        {
            // The length counts characters plus the terminator. BinaryWriter writes the chars in
            // its default UTF-8 encoding, so "AB" is stored as 3, 'A', 'B', 0. A null token throws
            // here.
            p.Write(poTokensArray[i].Length + 1);
            p.Write(poTokensArray[i].ToCharArray());
            p.Write('\0');
        }
        p.Close();
    }

    /// <summary>
    /// Creates and stores the tokens data in the tokens file.
    /// </summary>
    /// <param name="pMSILv2Manager">The <see cref="MSILv2ResManager"/>. It contains all info related to codegeneration.</param>
    /// <returns>The success status of the operation</returns>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool TryExportTokens(MSILv2ResManager* pMSILv2Manager)
    {
        // An exception from any step is swallowed and shows up only as false.
        var t = false;
        try
        {
            var f = (StringRoot*)((byte*)pMSILv2Manager + 312);
            // The old tokens file is removed first, so a failure before writing starts leaves no
            // file at that path.
            if (File.Exists(GetRootedString(f)))
                File.Delete(GetRootedString(f));
            List<RedundantVariable> p = CollectRedundantVariables(pMSILv2Manager);
            ProcessRedundantVariables(pMSILv2Manager, p);
            // The access paths are read after ProcessRedundantVariables has run, one per collected
            // variable, in list order.
            var r = new string[p.Count];
            for (int i = 0; i < p.Count; i++)
                r[i] = p[i].accessPath;
            // The array returned by TokenizeAccessPaths is the one written, not the raw access
            // paths.
            r = TokenizeAccessPaths(pMSILv2Manager, r);
            WriteTokensFile(pMSILv2Manager, r);
            t = true;
        }
        catch (Exception)
        {
        }
        return t;
    }

    /// <summary>
    /// Converts the granularity of the value in the evaluation stack.
    /// </summary>
    /// <param name="pCodeGenerator">The code generator</param>
    /// <param name="zDataType">The data type to cast to</param>
    /// <returns>An OpCode for the type conversion</returns>
    internal static unsafe OpCode ConvOpCodeForType(SrcCnvMSILCodegeneration* pCodeGenerator, int zDataType)
    {
        // A type with no case gets Nop, so no conversion happens.
        OpCode g = OpCodes.Nop;
        switch (zDataType)
        {
            case 2:
                g = OpCodes.Conv_I1;
                break;
            case 3:
                g = OpCodes.Conv_I2;
                break;
            case 4:
                g = OpCodes.Conv_I4;
                break;
            case 5:
                g = OpCodes.Conv_I8;
                break;
            // Unsigned
            case 6:
            case 17:
                g = OpCodes.Conv_U1;
                break;
            case 7:
            case 18:
                g = OpCodes.Conv_U2;
                break;
            // Handle 12 converts like 8 and 19, to an unsigned 32-bit value.
            case 8:
            case 12:
            case 19:
                g = OpCodes.Conv_U4;
                break;
            case 9:
            case 20:
                g = OpCodes.Conv_U8;
                break;
            // Non-integers
            case 10:
                g = OpCodes.Conv_R4;
                break;
            case 11:
                g = OpCodes.Conv_R8;
                break;
        }
        return g;
    }

    /// <summary>
    /// Copies the range header of the edge vector.
    /// </summary>
    /// <param name="pThis">The paramter of type <see cref="std.EdgeVector*"/></param>
    /// <param name="pLocalCopyForGetFullName">The range to fill</param>
    /// <returns>The return value of type <see cref="std.EdgeRange*"/></returns>
    internal static unsafe std.EdgeRange* CopyRangeHeader(std.EdgeVector* pThis, std.EdgeRange* pLocalCopyForGetFullName)
    {
        // The fields at offsets 12 and 16 are the first and end positions, as ElementCount uses
        // them. The position taken is the first one, and it must not lie past the end.
        var g = *(void**)((byte*)pThis + 12);
        *(void**)pLocalCopyForGetFullName = null;
        // The result's first word is cleared before the check. On success it receives the owner
        // from offset 0, with the position at offset 4.
        if (!((uint)g <= *(USRT*)((byte*)pThis + 16)))
        {
            _invalid_parameter_noinfo();
        }
        *(void**)pLocalCopyForGetFullName = *(void**)pThis;
        *(void**)((byte*)pLocalCopyForGetFullName + 4) = g;
        return pLocalCopyForGetFullName;
    }

    /// <summary>
    /// Public method to size.
    /// </summary>
    /// <param name="pThis">The paramter of type <see cref="std.EdgeVector*"/></param>
    /// <returns>The return value of type <see cref="uint"/></returns>
    internal static unsafe uint ElementCount(std.EdgeVector* pThis)
    {
        // Elements are 44 bytes wide, so 132 bytes between the fields at 12 and 16 give 3. The
        // reads are 32-bit, matching the 32-bit layout.
        return (uint)((*(SRT*)((byte*)pThis + 16) - *(SRT*)((byte*)pThis + 12)) / 44);
    }

    /// <summary>
    /// Public method to getworksheetsinstances.
    /// </summary>
    /// <param name="this">The paramter of type <see cref="MSILv2ResManager*"/></param>
    /// <returns>The return value of type <see cref="CUtlCodeInstanceWorksheets*"/></returns>
    internal static unsafe CUtlCodeInstanceWorksheets* GetInstanceWorksheets(MSILv2ResManager* @this)
    {
        return *(CUtlCodeInstanceWorksheets**)((byte*)@this + 56);
    }

    /// <summary>
    /// Frees the handle.
    /// </summary>
    /// <param name="this">The paramter of type <see cref="HandleSlot*"/></param>
    [DebuggerStepThrough]
    internal static unsafe void ReleaseHandle(HandleSlot* @this)
    {
        // The slot holds a GCHandle stored as a 32-bit int and is zeroed after Free. Converting a
        // zero slot throws InvalidOperationException, so a second release throws instead of
        // freeing a handle that is no longer valid.
        var t = (GCHandle)IntPtr.Add(new IntPtr(*(SRT*)@this), 0);
        t.Free();
        *(SRT*)@this = 0;
    }

    /// <summary>
    /// Frees the handle.
    /// </summary>
    /// <param name="this">The paramter of type <see cref="HandleSlotLc*"/></param>
    [DebuggerStepThrough]
    internal static unsafe void ReleaseHandle(HandleSlotLc* @this)
    {
        var t = (GCHandle)IntPtr.Add(new IntPtr(*(SRT*)@this), 0);
        t.Free();
        *(SRT*)@this = 0;
    }

    /// <summary>
    /// Public ordinal method to deleteall.
    /// </summary>
    /// <param name="this">The paramter of type <see cref="std.LdBuffer*"/></param>
    internal static unsafe void DeleteBuffer(std.LdBuffer* @this)
    {
        delete(*(void**)@this);
    }

    /// <summary>
    /// Public method to getsourcepostions.
    /// </summary>
    /// <param name="this">The paramter of type <see cref="MSILv2ResManager*"/></param>
    /// <returns>The return value of type <see cref="CSourcePositions"/></returns>
    internal static unsafe CSourcePositions GetSourcePositions(MSILv2ResManager* @this)
    {
        // Offset 280 of the manager holds a GCHandle whose target is the source positions object.
        var f = (GCHandle)IntPtr.Add(new IntPtr(*(SRT*)((byte*)@this + 280)), 0);
        return (CSourcePositions)f.Target;
    }

    /// <summary>
    /// Public method to getworksheetsdatainstances.
    /// </summary>
    /// <param name="this">The paramter of type <see cref="MSILv2ResManager*"/></param>
    /// <returns>The return value of type <see cref="CUtlDataInstanceWorksheets*"/></returns>
    internal static unsafe CUtlDataInstanceWorksheets* GetDataWorksheets(MSILv2ResManager* @this)
    {
        return *(CUtlDataInstanceWorksheets**)((byte*)@this + 60);
    }

    /// <summary>
    /// Public method to getcachedpatterns.
    /// </summary>
    /// <param name="this">The paramter of type <see cref="MSILv2ResManager*"/></param>
    /// <returns>The return value of type <see cref="CUtlDataInstanceTemplate*"/></returns>
    internal static unsafe CUtlDataInstanceTemplate* GetDataTemplate(MSILv2ResManager* @this)
    {
        return *(CUtlDataInstanceTemplate**)((byte*)@this + 156);
    }

    /// <summary>
    /// Protected Internal method to cleanup.
    /// </summary>
    /// <param name="this">The paramter of type <see cref="SrcCnvCicFile*"/></param>
    internal static unsafe void ResetCicHeader(SrcCnvCicFile* @this)
    {
        ReleaseString((ATL.NativeRecord*)((byte*)@this + 4));
    }

    /// <summary>
    /// Protected Internal method to isimplicitinlinefunction.
    /// </summary>
    /// <param name="this">The paramter of type <see cref="SrcCnvMSILCodegeneration*"/></param>
    /// <param name="eInlineFunctionId">The paramter of type <see cref="T_InlineFunctionIds"/></param>
    /// <returns>The return value of type <see cref="bool"/></returns>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsInlineFunctionId(SrcCnvMSILCodegeneration* @this, T_InlineFunctionIds eInlineFunctionId)
    {
        // Ids from 1 to 264 give false. Zero, negative ids and ids above 264 give true; for
        // example, 264 gives false and 265 gives true.
        if ((int)eInlineFunctionId <= 264)
        {
            return (int)eInlineFunctionId < 1;
        }
        return true;
    }

    /// <summary>
    /// Generates a temporary variable and binds its name to the unnamed variable links.
    /// </summary>
    /// <param name="this">The paramter of type <see cref="SrcCnvMSILCodegeneration*"/></param>
    /// <param name="zVarLink">The paramter of type <see cref="Edge*"/></param>
    /// <param name="pTempVarName">The paramter of type <see cref="ATL.NativeRecord*"/></param>
    /// <param name="pTempVarType">The paramter of type <see cref="ATL.NativeRecord*"/></param>
    /// <returns>The return value of type <see cref="SRT"/></returns>
    internal static unsafe SRT GenerateTempVarAndBind(SrcCnvMSILCodegeneration* @this, Edge* zVarLink, ATL.NativeRecord* pTempVarName, ATL.NativeRecord* pTempVarType)
    {
        // This generator exists only for this call and is cleared as soon as the temporary has
        // been generated.
        var t = new CUtlMSILGenerator();
        var r = GenerateTempVariable(@this, t, zVarLink, false, 0u, false, pTempVarName, pTempVarType);
        t.Clear();
        var f = GetEdgeLink(zVarLink);
        // The vertex is found in the graph at offset 288 by the number at offset 16 of the link.
        // The number at offset 20 indexes that vertex's edge vector, and the first entry of that
        // edge's link list is the record renamed first.
        var b = FindVertex(*(void**)((byte*)@this + 288), *(USRT*)((byte*)f + 16));
        var e = GetLinkAt((std.LinkList*)((byte*)GetEdgeAtIndex((std.EdgeVector*)((byte*)b + 20), *(USRT*)((byte*)f + 20)) + 20), 0u);
        // A record is renamed only when its low four bits equal 8 and its name is empty, so a link
        // that already has a name keeps it. The mask -15 (0xFFFFFFF1) clears bits 1 to 3 and the
        // OR sets bit 0, turning kind 8 into 1 and keeping the higher bits; for example, 0x28
        // becomes 0x21. Bit 0 of the byte at offset 24 is then cleared.
        if ((*(SRT*)e & 15) == 8 && IsStringEmpty((ATL.AtlAtom*)((byte*)e + 4)))
        {
            *(SRT*)e = *(SRT*)e & -15 | 1;
            AssignString((ATL.NativeRecord*)((byte*)e + 4), pTempVarName);
            *((byte*)e + 24) &= 254;
        }
        // The link record itself goes through the same test and rename as the record above.
        if ((*(SRT*)f & 15) == 8 && IsStringEmpty((ATL.AtlAtom*)((byte*)f + 4)))
        {
            *(SRT*)f = *(SRT*)f & -15 | 1;
            AssignString((ATL.NativeRecord*)((byte*)f + 4), pTempVarName);
            *((byte*)f + 24) &= 254;
        }
        // The result of GenerateTempVariable is returned as is; the renaming does not change it.
        return r;
    }

    /// <summary>
    /// Protected Internal method to cleanup.
    /// </summary>
    /// <param name="this">The paramter of type <see cref="std.AtlEntryLp*"/></param>
    internal static unsafe void ClearLpBuffer(std.AtlEntryLp* @this)
    {
        ReleaseString((ATL.NativeRecord*)@this);
    }

    /// <summary>
    /// Protected Internal method to cleanup.
    /// </summary>
    /// <param name="this">The paramter of type <see cref="std.AtlEntryLq*"/></param>
    internal static unsafe void ClearLqBuffer(std.AtlEntryLq* @this)
    {
        ReleaseString((ATL.NativeRecord*)@this);
    }

    /// <summary>
    /// Protected Internal method to cleanup.
    /// </summary>
    /// <param name="this">The paramter of type <see cref="c.__l1368.InfoEnoVar*"/></param>
    internal static unsafe void ClearEnoVarInfo(c.__l1368.InfoEnoVar* @this)
    {
        ReleaseString((ATL.NativeRecord*)@this);
    }

    /// <summary>
    /// Public Internal method to getinputs.
    /// </summary>
    /// <param name="this">The paramter of type <see cref="SrcCnvMSILCodegeneration*"/></param>
    /// <param name="pMethodInfo">The paramter of type <see cref="MethodInfo"/></param>
    /// <param name="pMethodParameterTypes">The paramter of type <see cref="Type[]"/></param>
    /// <param name="bReturnIsRefParameter">The paramter of type <see cref="bool*"/></param>
    internal static unsafe void GetMethodParameterTypes(SrcCnvMSILCodegeneration* @this, MethodInfo pMethodInfo, ref Type[] pMethodParameterTypes, bool* bReturnIsRefParameter)
    {
        var parameterInfos = pMethodInfo.GetParameters();
        var skippedCount = 0;
        var returnType = pMethodInfo.ReturnType;
        // A void method is taken to return through its first parameter, whose type becomes the
        // return type. Parameter 0 is indexed here, so a void method must have at least one
        // parameter.
        if (returnType == typeof(void))
        {
            *bReturnIsRefParameter = true;
            if (parameterInfos[0] != null)
            {
                returnType = parameterInfos[0].ParameterType;
                var _ = returnType.IsByRef;
            }
        }
        // The flag is only ever set to true here. For a non-void method it keeps the caller's
        // value, and a true value still drops the first parameter.
        if (*bReturnIsRefParameter)
            skippedCount = 1;
        var parameterCount = parameterInfos.Length - skippedCount;
        // The array is replaced only when parameters remain; otherwise the caller's array is left
        // as it was. Example: void M(ref int r, int a, double b) sets the flag and gives the types
        // int and double.
        if (parameterCount > 0)
        {
            pMethodParameterTypes = new Type[parameterCount];
            for (int i = 0; i < parameterCount; i++)
                pMethodParameterTypes[i] = parameterInfos[i + skippedCount].ParameterType;
        }
    }

    /// <summary>
    /// Parses an implicit sub-address ("X", "B", "W" and "D" parts separated by '.') into its packed form.
    /// </summary>
    /// <param name="this">The paramter of type <see cref="SrcCnvMSILCodegeneration*"/></param>
    /// <param name="sImplicitAddressString">The paramter of type <see cref="string"/></param>
    /// <param name="ulDataTypeHandle">The paramter of type <see cref="uint"/></param>
    /// <param name="nImplicitAddress">The paramter of type <see cref="ushort*"/></param>
    /// <returns>The return value of type <see cref="int"/></returns>
    internal static unsafe int ParseImplicitAddress(SrcCnvMSILCodegeneration* @this, string sImplicitAddressString, uint ulDataTypeHandle, ushort* nImplicitAddress)
    {
        // Zero means success. Every failure returns this generic COM failure code.
        const int E_FAIL = unchecked((int)0x80004005);
        var hr = 0;
        // A null or empty string fails without touching *nImplicitAddress. For any other string
        // that gets past the per-part checks, the packed value is written at the end, even when
        // the result is E_FAIL.
        if (!string.IsNullOrEmpty(sImplicitAddressString))
        {
            var bitOffset = 0;
            var bitPart = false;
            var bytePart = false;
            var wordPart = false;
            var dwordPart = false;
            // Each part is checked against the width of the current handle, and then the handle
            // narrows to what the part selects: X gives 1, B gives 17, W gives 18 and D gives 19.
            // So in "W1.B1.X3" on handle 20, B is checked against a word and X against a byte.
            var parts = sImplicitAddressString.Split(new char[]
            {
                '.'
            });
            for (var partIndex = 0; partIndex < parts.Length; partIndex++)
            {
                var dataTypeAsString = parts[partIndex].ToUpper();
                // Every part must be a letter followed by a number. A bare letter or an empty part
                // such as the one in "X1..X2" fails. ToUpper lets lowercase letters through.
                if (dataTypeAsString.Length <= 1)
                {
                    return E_FAIL;
                }
                var c = dataTypeAsString[0];
                var partNumber = 0;
                // TryParse also accepts a sign and surrounding spaces. Negative numbers become
                // large after the uint casts below, so they fail every range check.
                if (!SRT.TryParse(dataTypeAsString.Substring(1), out partNumber))
                {
                    return E_FAIL;
                }
                // Only handles 17 to 20 match a case. Any other handle, including 1 after an X
                // part, leaves the offset and handle unchanged, so later parts are checked only
                // for their form. For example, "X1.X2" on handle 17 yields bit 1.
                switch ((int)ulDataTypeHandle - 17)
                {
                    // Handle 17 allows only X0 to X7.
                    case 0:
                        if (c != 'X' || (uint)partNumber > 7u)
                        {
                            return E_FAIL;
                        }
                        bitOffset = partNumber + bitOffset;
                        ulDataTypeHandle = 1;
                        bitPart = true;
                        break;
                    // Handle 18 allows X0 to X15 or B0 to B1. A second B after a B fails, because
                    // the handle has already narrowed to 17.
                    case 1:
                        if (c == 'X')
                        {
                            if ((uint)partNumber > 15u)
                            {
                                return E_FAIL;
                            }
                            bitOffset = partNumber + bitOffset;
                            ulDataTypeHandle = 1;
                            bitPart = true;
                        }
                        else if (c == 'B')
                        {
                            if (partNumber != 0 && partNumber != 1)
                            {
                                return E_FAIL;
                            }
                            bitOffset = partNumber * 8 + bitOffset;
                            ulDataTypeHandle = 17;
                            bytePart = true;
                        }
                        else
                        {
                            return E_FAIL;
                        }
                        break;
                    // Handle 19 allows X0 to X31, B0 to B3 or W0 to W1. Any other letter fails.
                    case 2:
                        if (c == 'X')
                        {
                            if ((uint)partNumber > 31u)
                            {
                                return E_FAIL;
                            }
                            bitOffset = partNumber + bitOffset;
                            ulDataTypeHandle = 1;
                            bitPart = true;
                        }
                        else if (c == 'B')
                        {
                            if ((uint)partNumber > 3u)
                            {
                                return E_FAIL;
                            }
                            bitOffset = partNumber * 8 + bitOffset;
                            ulDataTypeHandle = 17;
                            bytePart = true;
                        }
                        else if (c == 'W')
                        {
                            if (partNumber != 0 && partNumber != 1)
                            {
                                return E_FAIL;
                            }
                            bitOffset = partNumber * 16 + bitOffset;
                            ulDataTypeHandle = 18;
                            wordPart = true;
                        }
                        else
                        {
                            return E_FAIL;
                        }
                        break;
                    // Handle 20 allows X0 to X63, B0 to B7, W0 to W3 or D0 to D1. All parts add
                    // into one bit offset, which reaches at most 63, so the byte casts below never
                    // truncate.
                    case 3:
                        if (c == 'X')
                        {
                            if ((uint)partNumber > 63u)
                            {
                                return E_FAIL;
                            }
                            bitOffset = partNumber + bitOffset;
                            ulDataTypeHandle = 1;
                            bitPart = true;
                        }
                        else if (c == 'B')
                        {
                            if ((uint)partNumber > 7u)
                            {
                                return E_FAIL;
                            }
                            bitOffset = partNumber * 8 + bitOffset;
                            ulDataTypeHandle = 17;
                            bytePart = true;
                        }
                        else if (c == 'W')
                        {
                            if ((uint)partNumber > 3u)
                            {
                                return E_FAIL;
                            }
                            bitOffset = partNumber * 16 + bitOffset;
                            ulDataTypeHandle = 18;
                            wordPart = true;
                        }
                        else if (c == 'D')
                        {
                            if (partNumber != 0 && partNumber != 1)
                            {
                                return E_FAIL;
                            }
                            bitOffset = partNumber * 32 + bitOffset;
                            ulDataTypeHandle = 19;
                            dwordPart = true;
                        }
                        else
                        {
                            return E_FAIL;
                        }
                        break;
                }
            }
            byte unitIndex = 0;
            byte unitKind = 0;
            byte partFlags = 0;
            // The final handle sets the unit. The offset is divided by that unit's width in bits,
            // and the kind becomes 1 for bit, 2 for byte, 3 for word or 4 for double word. A final
            // handle other than 1, 17, 18 or 19 gives E_FAIL; that happens only when the starting
            // handle is outside 1 and 17 to 20.
            switch ((int)ulDataTypeHandle - 1)
            {
                case 0:
                    unitIndex = (byte)bitOffset;
                    unitKind = 1;
                    break;
                case 16:
                    unitIndex = (byte)(bitOffset / 8);
                    unitKind = 2;
                    break;
                case 17:
                    unitIndex = (byte)(bitOffset / 16);
                    unitKind = 3;
                    break;
                case 18:
                    unitIndex = (byte)(bitOffset / 32);
                    unitKind = 4;
                    break;
                default:
                    hr = E_FAIL;
                    break;
            }
            // Each kind of part seen sets one flag: X 1, B 2, W 4, D 8. The flags go into bits 4
            // to 7, the unit index into bits 8 to 15 and the kind into bits 0 to 3. Example:
            // "W1.B1.X3" on handle 20 gives offset 16 + 8 + 3 = 27, kind 1 and flags 7, packed as
            // 0x1B71.
            if (bitPart)
            {
                partFlags = 1;
            }
            if (bytePart)
            {
                partFlags = (byte)(partFlags | 2);
            }
            if (wordPart)
            {
                partFlags = (byte)(partFlags | 4);
            }
            if (dwordPart)
            {
                partFlags = (byte)(partFlags | 8);
            }
            *nImplicitAddress = (ushort)(partFlags << 4 | unitIndex << 8 | unitKind);
        }
        else
        {
            hr = E_FAIL;
        }
        return hr;
    }

    /// <summary>
    /// Protected Internal method to isdatatypematching.
    /// </summary>
    /// <param name="this">The paramter of type <see cref="SrcCnvMSILCodegeneration*"/></param>
    /// <param name="expectedDataTypeHandle">The paramter of type <see cref="uint"/></param>
    /// <param name="parameterDataTypeHandle">The paramter of type <see cref="uint"/></param>
    /// <returns>The return value of type <see cref="bool"/></returns>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsDataTypeCompatible(SrcCnvMSILCodegeneration* @this, uint expectedDataTypeHandle, uint parameterDataTypeHandle)
    {
        // Identical handles always match. Generic handles 24 to 28 and 30 accept their own sets.
        // Handle 29 matches only itself, and any other handle matches only its exact equal.
        if (expectedDataTypeHandle == parameterDataTypeHandle)
        {
            return true;
        }
        if (expectedDataTypeHandle == 24)
        {
            return IsPointerCompatible(@this, parameterDataTypeHandle);
        }
        if (expectedDataTypeHandle == 25)
        {
            return IsSignedCompatible(@this, parameterDataTypeHandle);
        }
        if (expectedDataTypeHandle == 26)
        {
            return IsUnsignedCompatible(@this, parameterDataTypeHandle);
        }
        if (expectedDataTypeHandle == 27)
        {
            return IsIntegerCompatible(@this, parameterDataTypeHandle);
        }
        if (expectedDataTypeHandle == 28)
        {
            return IsFloatCompatible(@this, parameterDataTypeHandle);
        }
        if (expectedDataTypeHandle != 29)
        {
            if (expectedDataTypeHandle == 30)
            {
                return IsNumericCompatible(@this, parameterDataTypeHandle);
            }
        }
        return false;
    }

    /// <summary>
    /// Checks whether the data type fits the generic type 24.
    /// </summary>
    /// <param name="this">The paramter of type <see cref="SrcCnvMSILCodegeneration*"/></param>
    /// <param name="parameterDataTypeHandle">The paramter of type <see cref="uint"/></param>
    /// <returns>The return value of type <see cref="bool"/></returns>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsPointerCompatible(SrcCnvMSILCodegeneration* @this, uint parameterDataTypeHandle)
    {
        // This accepts 24, 16, every numeric-compatible handle, and any data type whose field at
        // offset 28 is 1, 3, 4 or 8. When GetDataType gives null, the handle does not match.
        if (parameterDataTypeHandle == 24 || parameterDataTypeHandle == 16)
        {
            return true;
        }
        if (IsNumericCompatible(@this, parameterDataTypeHandle))
        {
            return true;
        }
        var pDataType = GetDataType(*(byte**)((byte*)@this + 280), parameterDataTypeHandle);
        if (pDataType != null)
        {
            switch (*(SRT*)((byte*)pDataType + 28))
            {
                case 1:
                case 3:
                case 4:
                case 8:
                    return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Checks whether the data type fits the generic type 30.
    /// </summary>
    /// <param name="this">The paramter of type <see cref="SrcCnvMSILCodegeneration*"/></param>
    /// <param name="parameterDataTypeHandle">The paramter of type <see cref="uint"/></param>
    /// <returns>The return value of type <see cref="bool"/></returns>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsNumericCompatible(SrcCnvMSILCodegeneration* @this, uint parameterDataTypeHandle)
    {
        // Together with the signed and float sets, this accepts 1, 2 to 12, 17 to 20, 25 to 28 and
        // 30.
        if (parameterDataTypeHandle == 30 || parameterDataTypeHandle == 12)
        {
            return true;
        }
        return IsSignedCompatible(@this, parameterDataTypeHandle) || IsFloatCompatible(@this, parameterDataTypeHandle);
    }

    /// <summary>
    /// Checks whether the data type fits the generic type 25.
    /// </summary>
    /// <param name="this">The paramter of type <see cref="SrcCnvMSILCodegeneration*"/></param>
    /// <param name="parameterDataTypeHandle">The paramter of type <see cref="uint"/></param>
    /// <returns>The return value of type <see cref="bool"/></returns>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsSignedCompatible(SrcCnvMSILCodegeneration* @this, uint parameterDataTypeHandle)
    {
        // The subtraction wraps to a large value for handles below 10, so the single unsigned
        // compare accepts exactly 10 and 11. The integer set is accepted as well.
        if (parameterDataTypeHandle == 25 || parameterDataTypeHandle == 26 || (uint)(parameterDataTypeHandle - 10) <= 1)
        {
            return true;
        }
        return IsIntegerCompatible(@this, parameterDataTypeHandle);
    }

    /// <summary>
    /// Checks whether the data type fits the generic type 26.
    /// </summary>
    /// <param name="this">The paramter of type <see cref="SrcCnvMSILCodegeneration*"/></param>
    /// <param name="parameterDataTypeHandle">The paramter of type <see cref="uint"/></param>
    /// <returns>The return value of type <see cref="bool"/></returns>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsUnsignedCompatible(SrcCnvMSILCodegeneration* @this, uint parameterDataTypeHandle)
    {
        // This accepts only 26, 10 and 11.
        return parameterDataTypeHandle == 26 || (uint)(parameterDataTypeHandle - 10) <= 1;
    }

    /// <summary>
    /// Checks whether the data type fits the generic type 27.
    /// </summary>
    /// <param name="this">The paramter of type <see cref="SrcCnvMSILCodegeneration*"/></param>
    /// <param name="parameterDataTypeHandle">The paramter of type <see cref="uint"/></param>
    /// <returns>The return value of type <see cref="bool"/></returns>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsIntegerCompatible(SrcCnvMSILCodegeneration* @this, uint parameterDataTypeHandle)
    {
        // The unsigned compare covers 2 to 9 in one test, because handles 0 and 1 wrap and fail.
        return (uint)(parameterDataTypeHandle - 2) <= 7 || parameterDataTypeHandle == 27;
    }

    /// <summary>
    /// Checks whether the data type fits the generic type 28.
    /// </summary>
    /// <param name="this">The paramter of type <see cref="SrcCnvMSILCodegeneration*"/></param>
    /// <param name="parameterDataTypeHandle">The paramter of type <see cref="uint"/></param>
    /// <returns>The return value of type <see cref="bool"/></returns>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsFloatCompatible(SrcCnvMSILCodegeneration* @this, uint parameterDataTypeHandle)
    {
        // This accepts 17 to 20, 28 and 1.
        return (uint)(parameterDataTypeHandle - 17) <= 3 || parameterDataTypeHandle == 28 || parameterDataTypeHandle == 1;
    }

    /// <summary>
    /// Public method to begin.
    /// </summary>
    /// <param name="this">The paramter of type <see cref="std.LinkList*"/></param>
    /// <param name="pTemporaryResult">The paramter of type <see cref="std.ComparerV*"/></param>
    /// <returns>The return value of type <see cref="std.ComparerV*"/></returns>
    internal static unsafe std.ComparerV* CopyBeginIterator(std.LinkList* @this, std.ComparerV* pTemporaryResult)
    {
        var g = *(void**)((byte*)@this + 12);
        *(void**)pTemporaryResult = null;
        if (!((uint)g <= *(USRT*)((byte*)@this + 16)))
        {
            _invalid_parameter_noinfo();
        }
        *(void**)pTemporaryResult = *(void**)@this;
        *(void**)((byte*)pTemporaryResult + 4) = g;
        return pTemporaryResult;
    }

    /// <summary>
    /// Public method to end.
    /// </summary>
    /// <param name="this">The paramter of type <see cref="std.LinkList*"/></param>
    /// <param name="pTemporaryResult">The paramter of type <see cref="std.ComparerV*"/></param>
    /// <returns>The return value of type <see cref="std.ComparerV*"/></returns>
    internal static unsafe std.ComparerV* CopyEndIterator(std.LinkList* @this, std.ComparerV* pTemporaryResult)
    {
        // The position comes from offset 16 and must not be below the field at offset 12.
        var g = *(void**)((byte*)@this + 16);
        *(void**)pTemporaryResult = null;
        if (!(*(USRT*)((byte*)@this + 12) <= (uint)g))
        {
            _invalid_parameter_noinfo();
        }
        *(void**)pTemporaryResult = *(void**)@this;
        *(void**)((byte*)pTemporaryResult + 4) = g;
        return pTemporaryResult;
    }

    /// <summary>
    /// Public method to empty.
    /// </summary>
    /// <param name="this">The paramter of type <see cref="std.LinkList*"/></param>
    /// <returns>The return value of type <see cref="bool"/></returns>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsLinkListEmpty(std.LinkList* @this)
    {
        // Elements are 52 bytes wide, and the integer division makes a span under 52 bytes count
        // as empty.
        return (*(SRT*)((byte*)@this + 16) - *(SRT*)((byte*)@this + 12)) / 52 == 0;
    }

    /// <summary>
    /// Public method to at.
    /// </summary>
    /// <param name="this">The paramter of type <see cref="std.LinkList*"/></param>
    /// <param name="_Pos">The paramter of type <see cref="uint"/></param>
    /// <returns>The return value of type <see cref="Link*"/></returns>
    internal static unsafe Link* GetLinkAtIndex(std.LinkList* @this, uint _Pos)
    {
        // The unsigned compare sends every position at or past the count to the invalid-parameter
        // handler. The address is the first position plus index times 52; for example, index 2 is
        // 104 bytes in.
        if (_Pos >= (uint)((*(SRT*)((byte*)@this + 16) - *(SRT*)((byte*)@this + 12)) / 52))
        {
            _invalid_parameter_noinfo();
        }
        return (Link*)(_Pos * 52 + *(USRT*)((byte*)@this + 12));
    }

    /// <summary>
    /// Public method to empty.
    /// </summary>
    /// <param name="this">The paramter of type <see cref="std.EdgeVector*"/></param>
    /// <returns>The return value of type <see cref="bool"/></returns>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsElementListEmpty(std.EdgeVector* @this)
    {
        // Elements are 44 bytes wide here, as in ElementCount.
        return (*(SRT*)((byte*)@this + 16) - *(SRT*)((byte*)@this + 12)) / 44 == 0;
    }

    /// <summary>
    /// Sets both members of the pair to null.
    /// </summary>
    /// <param name="this">The paramter of type <see cref="std.EmptyPair*"/></param>
    /// <returns>The return value of type <see cref="std.EmptyPair*"/></returns>
    internal static unsafe std.EmptyPair* ZeroInitializePair(std.EmptyPair* @this)
    {
        *(void**)@this = null;
        *(void**)((byte*)@this + 4) = null;
        return @this;
    }

    /// <summary>
    /// Frees the handle.
    /// </summary>
    /// <param name="this">The paramter of type <see cref="HandleSlotLy*"/></param>
    [DebuggerStepThrough]
    internal static unsafe void ReleaseHandle(HandleSlotLy* @this)
    {
        var t = (GCHandle)IntPtr.Add(new IntPtr(*(SRT*)@this), 0);
        t.Free();
        *(SRT*)@this = 0;
    }

    /// <summary>
    /// Public ordinal method to deleteilgenerator.
    /// </summary>
    /// <param name="this">The paramter of type <see cref="GeneratorHandle*"/></param>
    [DebuggerStepThrough]
    internal static unsafe void ReleaseHandle(GeneratorHandle* @this)
    {
        var t = (GCHandle)IntPtr.Add(new IntPtr(*(SRT*)@this), 0);
        t.Free();
        *(SRT*)@this = 0;
    }

    /// <summary>
    /// Gets the generator the handle refers to.
    /// </summary>
    /// <param name="this">The paramter of type <see cref="GeneratorHandle*"/></param>
    /// <returns>The return value of type <see cref="CUtlMSILGenerator"/></returns>
    internal static unsafe CUtlMSILGenerator GetGenerator(GeneratorHandle* @this)
    {
        var t = (GCHandle)IntPtr.Add(new IntPtr(*(SRT*)@this), 0);
        // The cast throws InvalidCastException if the handle's target is not a CUtlMSILGenerator.
        return (CUtlMSILGenerator)t.Target;
    }

    /// <summary>
    /// Gets the generator the handle refers to.
    /// </summary>
    /// <param name="this">The paramter of type <see cref="GeneratorHandle*"/></param>
    /// <returns>The return value of type <see cref="CUtlMSILGenerator"/></returns>
    internal static unsafe CUtlMSILGenerator GetGeneratorTarget(GeneratorHandle* @this)
    {
        var t = (GCHandle)IntPtr.Add(new IntPtr(*(SRT*)@this), 0);
        return (CUtlMSILGenerator)t.Target;
    }

    /// <summary>
    /// Public ordinal method to deletenativeilgenerator.
    /// </summary>
    /// <param name="this">The paramter of type <see cref="IlGeneratorHandle*"/></param>
    [DebuggerStepThrough]
    internal static unsafe void ReleaseHandle(IlGeneratorHandle* @this)
    {
        var t = (GCHandle)IntPtr.Add(new IntPtr(*(SRT*)@this), 0);
        t.Free();
        *(SRT*)@this = 0;
    }

    /// <summary>
    /// Sets the IL generator the handle refers to.
    /// </summary>
    /// <param name="this">The paramter of type <see cref="IlGeneratorHandle*"/></param>
    /// <param name="pILGenerator">The paramter of type <see cref="ILGenerator"/></param>
    /// <returns>The return value of type <see cref="IlGeneratorHandle*"/></returns>
    [DebuggerStepThrough]
    internal static unsafe IlGeneratorHandle* SetIlGenerator(IlGeneratorHandle* @this, ILGenerator pILGenerator)
    {
        // The slot must already hold an allocated handle. Only the target is replaced; the handle
        // itself is neither freed nor reallocated.
        var t = (GCHandle)IntPtr.Add(new IntPtr(*(SRT*)@this), 0);
        t.Target = pILGenerator;
        return @this;
    }

    /// <summary>
    /// Public ordinal method to getilgenerator.
    /// </summary>
    /// <param name="this">The paramter of type <see cref="IlGeneratorHandle*"/></param>
    /// <returns>The return value of type <see cref="ILGenerator"/></returns>
    internal static unsafe ILGenerator GetIlGenerator(IlGeneratorHandle* @this)
    {
        var t = (GCHandle)IntPtr.Add(new IntPtr(*(SRT*)@this), 0);
        return (ILGenerator)t.Target;
    }

    /// <summary>
    /// Public ordinal method to getilgenerator.
    /// </summary>
    /// <param name="this">The paramter of type <see cref="IlGeneratorHandle*"/></param>
    /// <returns>The return value of type <see cref="ILGenerator"/></returns>
    internal static unsafe ILGenerator GetIlGeneratorTarget(IlGeneratorHandle* @this)
    {
        var t = (GCHandle)IntPtr.Add(new IntPtr(*(SRT*)@this), 0);
        return (ILGenerator)t.Target;
    }

    /// <summary>
    /// Public method to notequal.
    /// </summary>
    /// <param name="this">The paramter of type <see cref="std.lv.VectorIteratorLw*"/></param>
    /// <param name="_Right">The paramter of type <see cref="std.lv.VectorIteratorLw*"/></param>
    /// <returns>The return value of type <see cref="bool"/></returns>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsVectorIteratorNotEqual(std.lv.VectorIteratorLw* @this, std.lv.VectorIteratorLw* _Right)
    {
        // Both iterators must have the same non-zero owner in their first word before their
        // positions at offset 4 are compared.
        var num = *(USRT*)@this;
        if (num == 0 || num != *(USRT*)_Right)
        {
            _invalid_parameter_noinfo();
        }
        return *(void**)((byte*)@this + 4) != *(void**)((byte*)_Right + 4);
    }

    /// <summary>
    /// Copies the container and end position into the iterator.
    /// </summary>
    /// <param name="this">The paramter of type <see cref="std.LsSequence*"/></param>
    /// <param name="pointerNull">The paramter of type <see cref="std.MaIterator*"/></param>
    /// <returns>The return value of type <see cref="std.MaIterator*"/></returns>
    internal static unsafe std.MaIterator* CopyLsBeginIterator(std.LsSequence* @this, std.MaIterator* pointerNull)
    {
        // The position comes from offset 16 and is checked to be no lower than the field at offset
        // 12.
        var g = *(uint**)((byte*)@this + 16);
        *(void**)pointerNull = null;
        if (!(*(USRT*)((byte*)@this + 12) <= (uint)g))
        {
            _invalid_parameter_noinfo();
        }
        *(void**)pointerNull = *(void**)@this;
        *(void**)((byte*)pointerNull + 4) = g;
        return pointerNull;
    }

    /// <summary>
    /// Public method to notequal.
    /// </summary>
    /// <param name="this">The paramter of type <see cref="std.HandleIterator*"/></param>
    /// <param name="_Right">The paramter of type <see cref="std.HandleIterator*"/></param>
    /// <returns>The return value of type <see cref="bool"/></returns>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsHandleIteratorNotEqual(std.HandleIterator* @this, std.HandleIterator* _Right)
    {
        var num = *(USRT*)@this;
        if (num == 0 || num != *(USRT*)_Right)
        {
            _invalid_parameter_noinfo();
        }
        return *(void**)((byte*)@this + 4) != *(void**)((byte*)_Right + 4);
    }

    /// <summary>
    /// Public ordinal method to deletecollector.
    /// </summary>
    /// <param name="this">The paramter of type <see cref="ContainerHandle*"/></param>
    [DebuggerStepThrough]
    internal static unsafe void ReleaseHandle(ContainerHandle* @this)
    {
        var t = (GCHandle)IntPtr.Add(new IntPtr(*(SRT*)@this), 0);
        t.Free();
        *(SRT*)@this = 0;
    }

    /// <summary>
    /// Gets the container the handle refers to.
    /// </summary>
    /// <param name="this">The paramter of type <see cref="ContainerHandle*"/></param>
    /// <returns>The return value of type <see cref="CFPContainer"/></returns>
    internal static unsafe CFPContainer GetContainer(ContainerHandle* @this)
    {
        var t = (GCHandle)IntPtr.Add(new IntPtr(*(SRT*)@this), 0);
        return (CFPContainer)t.Target;
    }

    /// <summary>
    /// Public method to begin.
    /// </summary>
    /// <param name="this">The paramter of type <see cref="std.IoSequence*"/></param>
    /// <param name="pRebindableConstant">The paramter of type <see cref="std.IoSequence.iterator*"/></param>
    /// <returns>The return value of type <see cref="std.IoSequence.iterator*"/></returns>
    internal static unsafe std.IoSequence.iterator* CopyIoBeginIterator(std.IoSequence* @this, std.IoSequence.iterator* pRebindableConstant)
    {
        *(void**)((byte*)pRebindableConstant + 4) = *(void**)((byte*)@this + 24);
        *(void**)pRebindableConstant = *(void**)@this;
        return pRebindableConstant;
    }

    /// <summary>
    /// Frees the handle.
    /// </summary>
    /// <param name="this">The paramter of type <see cref="RecyclerHandle*"/></param>
    [DebuggerStepThrough]
    internal static unsafe void ReleaseHandle(RecyclerHandle* @this)
    {
        var t = (GCHandle)IntPtr.Add(new IntPtr(*(SRT*)@this), 0);
        t.Free();
        *(SRT*)@this = 0;
    }

    /// <summary>
    /// Gets the local variables recycler the handle refers to.
    /// </summary>
    /// <param name="this">The paramter of type <see cref="RecyclerHandle*"/></param>
    /// <returns>The return value of type <see cref="LocalVariablesRecycler"/></returns>
    internal static unsafe LocalVariablesRecycler GetVariablesRecycler(RecyclerHandle* @this)
    {
        var t = (GCHandle)IntPtr.Add(new IntPtr(*(SRT*)@this), 0);
        return (LocalVariablesRecycler)t.Target;
    }

    /// <summary>
    /// Gets the local variables recycler the handle refers to.
    /// </summary>
    /// <param name="this">The paramter of type <see cref="RecyclerHandle*"/></param>
    /// <returns>The return value of type <see cref="LocalVariablesRecycler"/></returns>
    internal static unsafe LocalVariablesRecycler GetVariablesRecyclerTarget(RecyclerHandle* @this)
    {
        var t = (GCHandle)IntPtr.Add(new IntPtr(*(SRT*)@this), 0);
        return (LocalVariablesRecycler)t.Target;
    }

    /// <summary>
    /// Public ordinal method to deleteuserparameterlist.
    /// </summary>
    /// <param name="this">The paramter of type <see cref="TypeArrayHandle*"/></param>
    [DebuggerStepThrough]
    internal static unsafe void ReleaseHandle(TypeArrayHandle* @this)
    {
        var t = (GCHandle)IntPtr.Add(new IntPtr(*(SRT*)@this), 0);
        t.Free();
        *(SRT*)@this = 0;
    }

    /// <summary>
    /// Public ordinal method to getsystemtype.
    /// </summary>
    /// <param name="this">The paramter of type <see cref="TypeArrayHandle*"/></param>
    /// <returns>The return value of type <see cref="Type[]"/></returns>
    internal static unsafe Type[] GetTypeArray(TypeArrayHandle* @this)
    {
        var t = (GCHandle)IntPtr.Add(new IntPtr(*(SRT*)@this), 0);
        return (Type[])t.Target;
    }

    /// <summary>
    /// Public method to equal.
    /// </summary>
    /// <param name="this">The paramter of type <see cref="std.IoSequence.const_iterator*"/></param>
    /// <param name="_Right">The paramter of type <see cref="std.IoSequence.const_iterator*"/></param>
    /// <returns>The return value of type <see cref="bool"/></returns>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsIoConstIteratorEqual(std.IoSequence.const_iterator* @this, std.IoSequence.const_iterator* _Right)
    {
        // The same owner check as in the other iterator comparisons applies; the iterators are
        // equal when their positions match.
        var num = *(USRT*)@this;
        if (num == 0 || num != *(USRT*)_Right)
        {
            _invalid_parameter_noinfo();
        }
        return *(void**)((byte*)@this + 4) == *(void**)((byte*)_Right + 4);
    }

    /// <summary>
    /// Public method to notequal.
    /// </summary>
    /// <param name="this">The paramter of type <see cref="std.IoSequence.const_iterator*"/></param>
    /// <param name="_Right">The paramter of type <see cref="std.IoSequence.const_iterator*"/></param>
    /// <returns>The return value of type <see cref="bool"/></returns>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsIoConstIteratorNotEqual(std.IoSequence.const_iterator* @this, std.IoSequence.const_iterator* _Right)
    {
        var num = *(USRT*)@this;
        if (num == 0 || num != *(USRT*)_Right)
        {
            _invalid_parameter_noinfo();
        }
        return *(void**)((byte*)@this + 4) != *(void**)((byte*)_Right + 4);
    }

    /// <summary>
    /// Public method to notequal.
    /// </summary>
    /// <param name="this">The paramter of type <see cref="std.NodeSetLf.const_iterator*"/></param>
    /// <param name="_Right">The paramter of type <see cref="std.NodeSetLf.const_iterator*"/></param>
    /// <returns>The return value of type <see cref="bool"/></returns>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsLfConstIteratorNotEqual(std.NodeSetLf.const_iterator* @this, std.NodeSetLf.const_iterator* _Right)
    {
        var num = *(USRT*)@this;
        if (num == 0 || num != *(USRT*)_Right)
        {
            _invalid_parameter_noinfo();
        }
        return *(void**)((byte*)@this + 4) != *(void**)((byte*)_Right + 4);
    }

    /// <summary>
    /// Public method to begin.
    /// </summary>
    /// <param name="this">The paramter of type <see cref="std.LjSequence*"/></param>
    /// <param name="pRebindableConstant">The paramter of type <see cref="std.LjSequence.iterator*"/></param>
    /// <returns>The return value of type <see cref="std.LjSequence.iterator*"/></returns>
    internal static unsafe std.LjSequence.iterator* CopyLjBeginIterator(std.LjSequence* @this, std.LjSequence.iterator* pRebindableConstant)
    {
        *(void**)((byte*)pRebindableConstant + 4) = *(void**)((byte*)@this + 24);
        *(void**)pRebindableConstant = *(void**)@this;
        return pRebindableConstant;
    }

    /// <summary>
    /// Public method to equal.
    /// </summary>
    /// <param name="this">The paramter of type <see cref="std.LjSequence.const_iterator*"/></param>
    /// <param name="_Right">The paramter of type <see cref="std.LjSequence.const_iterator*"/></param>
    /// <returns>The return value of type <see cref="bool"/></returns>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsLjConstIteratorEqual(std.LjSequence.const_iterator* @this, std.LjSequence.const_iterator* _Right)
    {
        var num = *(USRT*)@this;
        if (num == 0 || num != *(USRT*)_Right)
        {
            _invalid_parameter_noinfo();
        }
        return *(void**)((byte*)@this + 4) == *(void**)((byte*)_Right + 4);
    }

    /// <summary>
    /// Public method to notequal.
    /// </summary>
    /// <param name="this">The paramter of type <see cref="std.LjSequence.const_iterator*"/></param>
    /// <param name="_Right">The paramter of type <see cref="std.LjSequence.const_iterator*"/></param>
    /// <returns>The return value of type <see cref="bool"/></returns>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsLjConstIteratorNotEqual(std.LjSequence.const_iterator* @this, std.LjSequence.const_iterator* _Right)
    {
        var num = *(USRT*)@this;
        if (num == 0 || num != *(USRT*)_Right)
        {
            _invalid_parameter_noinfo();
        }
        return *(void**)((byte*)@this + 4) != *(void**)((byte*)_Right + 4);
    }

    /// <summary>
    /// Public ordinal method to deleteallocator.
    /// </summary>
    /// <param name="this">The paramter of type <see cref="std.MhBuffer*"/></param>
    internal static unsafe void DeleteBuffer(std.MhBuffer* @this)
    {
        delete(*(void**)@this);
    }

    /// <summary>
    /// Public ordinal method to deleteallocator.
    /// </summary>
    /// <param name="this">The paramter of type <see cref="std.MiBuffer*"/></param>
    internal static unsafe void DeleteBuffer(std.MiBuffer* @this)
    {
        delete(*(void**)@this);
    }

    /// <summary>
    /// Public ordinal method to deleteallocator.
    /// </summary>
    /// <param name="this">The paramter of type <see cref="std.JsBuffer*"/></param>
    internal static unsafe void DeleteBuffer(std.JsBuffer* @this)
    {
        delete(*(void**)@this);
    }

    /// <summary>
    /// Public ordinal method to deleteallocator.
    /// </summary>
    /// <param name="this">The paramter of type <see cref="std.MjBuffer*"/></param>
    internal static unsafe void DeleteBuffer(std.MjBuffer* @this)
    {
        delete(*(void**)@this);
    }

    /// <summary>
    /// Public ordinal method to deleteallocator.
    /// </summary>
    /// <param name="this">The paramter of type <see cref="std.MkBuffer*"/></param>
    internal static unsafe void DeleteBuffer(std.MkBuffer* @this)
    {
        delete(*(void**)@this);
    }

    /// <summary>
    /// Public ordinal method to deleteallocator.
    /// </summary>
    /// <param name="this">The paramter of type <see cref="std.MlBuffer*"/></param>
    internal static unsafe void DeleteBuffer(std.MlBuffer* @this)
    {
        delete(*(void**)@this);
    }
}
