internal partial class Module1 {
    /// <summary>
    /// Passes the field that begins 24 bytes into the image object to gio; nothing else in the
    /// object is touched here.
    /// </summary>
    internal static unsafe void DestroyOfflineLinkImage(T_OfflineLinkSolvadorImage* e) {
        gio((ATL.al*)((nint)e + 24));
    }
    /// <summary>
    /// Hands the same pointer on to gix as a CWinApp, so the application object must begin with its
    /// CWinApp part.
    /// </summary>
    internal static unsafe void DestroyApp(CMSILv2App* e) {
        gix((CWinApp*)e);
    }
    /// <summary>
    /// Returns a fixed 5000 whatever application is passed in; the argument is never read.
    /// </summary>
    internal static unsafe uint GetAFXWin4Version(CWinApp* e) {
        return 5000u;
    }
    /// <summary>
    /// Returns null without reading the application, and the configuration getter below likewise
    /// returns a fixed 0.
    /// </summary>
    internal static unsafe void* GetRuntimeClassDeployURL(CWinApp* e) {
        return null;
    }
    internal static unsafe uint GetRuntimeClassConfiguration(CWinApp* e) {
        return 0u;
    }
    /// <summary>
    /// The six Is* getters read one int of flag bits at offset 172 and return the masked bit
    /// itself, not 0 or 1. With flags 36 (32 + 4), IsMultipleObjCall gives 32 and
    /// IsRegistrationOnly gives 4 while the other four give 0, so callers must test for nonzero
    /// rather than compare with 1.
    /// </summary>
    internal static unsafe int IsMultipleObjCall(CWinApp* e) {
        return *(int*)((nint)e + 172) & 32;
    }
    internal static unsafe int IsOleControlContainer(CWinApp* e) {
        return *(int*)((nint)e + 172) & 16;
    }
    internal static unsafe int IsEnableLicensing(CWinApp* e) {
        return *(int*)((nint)e + 172) & 8;
    }
    internal static unsafe int IsRegistrationOnly(CWinApp* e) {
        return *(int*)((nint)e + 172) & 4;
    }
    internal static unsafe int IsChangeExeName(CWinApp* e) {
        return *(int*)((nint)e + 172) & 2;
    }
    internal static unsafe int IsApplicationLocal(CWinApp* e) {
        return *(int*)((nint)e + 172) & 1;
    }
    /// <summary>
    /// Dump, AssertValid and Serialize have empty bodies, so debug dumps, validity checks and
    /// archive passes on these objects have no effect.
    /// </summary>
    internal static unsafe void Dump(CObject* e, CDumpContext* dc) {
    }
    internal static unsafe void AssertValid(CObject* e) {
    }
    internal static unsafe void Serialize(CObject* e, CArchive* ar) {
    }
    /*!
     * @brief Set the text displayed in the control.
     */
    internal static unsafe CLabel* SetText(CLabel* e, ATL.al* strText) {
        // The string is passed through gin before gjd receives it together with the label as a
        // window, and the label itself is returned so calls can be chained.
        gjd((CWnd*)e, gin((ATL.ak*)strText));
        return e;
    }
    /*!
     * @brief Boldfaces the CLabel.
     * @param bBold TRUE to make the label bold; FALSE to restore the normal non-boldfaced style.
     */
    internal static unsafe CLabel* SetBold(CLabel* e, int bBold) {
        int p;
        // A zero bBold selects weight 400 and any nonzero value selects 700, so TRUE does not have
        // to be exactly 1.
        if (bBold == 0) {
            p = 400;
        } else {
            p = 700;
        }
        CLabel* i;
        // The weight is written at offset 144, which is 16 bytes into the LOGFONTA starting at
        // offset 128 and so lands on its lfWeight field; every other font setting in that
        // structure stays as it was.
        int n = p;
        *(int*)((nint)e + 144) = n;
        i = (CLabel*)((nint)e + 188);
        // The font object at offset 188 goes to gjf first and is then given the handle that
        // CreateFontIndirectA builds from the updated LOGFONTA, so the new weight only shows
        // through this fresh font.
        gjf((CGdiObject*)i);
        gje((CGdiObject*)i, (void*)CreateFontIndirectA((tagLOGFONTA*)((nint)e + 128)));
        // The window whose handle is stored at offset 32 is redrawn so the changed font appears at
        // once.
        RedrawWindow(*(int*)((nint)e + 32), 0, 0, 261u);
        return e;
    }
    internal static unsafe AFX_MSGMAP* GetMessageMap(CLabel* e) {
        return cst();
    }
    /// <summary>
    /// A cursor handle stored at offset 216 overrides the default. When it is nonzero it is set and
    /// 1 reports the message as handled; with zero the result comes from giz. pWnd, nHitTest and
    /// message are not read.
    /// </summary>
    internal static unsafe int OnSetCursor(CLabel* e, CWnd* pWnd, uint nHitTest, uint message) {
        uint i = (uint)(*(int*)((nint)e + 216));
        if (i != 0u) {
            SetCursor(i);
            return 1;
        }
        return giz((CWnd*)e);
    }
    internal static unsafe void DoDataExchange(CWnd* e, CDataExchange* pDX) {
    }
    /// <summary>
    /// Both cursor handlers enable or disable the whole window at offset 32 rather than changing
    /// any cursor.
    /// </summary>
    internal static unsafe void OnDisabledCursor(CWnd* e) {
        EnableWindow(*(int*)((nint)e + 32), 0);
    }
    internal static unsafe void OnEnabledCursor(CWnd* e) {
        EnableWindow(*(int*)((nint)e + 32), 1);
    }
    internal static unsafe void delete(void* e, void* i) {
    }
    /// <summary>
    /// One HRESULT value is turned into a memory exception and every other code into an OLE
    /// exception carrying hr; both calls throw, so the method does not return normally.
    /// </summary>
    internal static unsafe void ThrowComError(int hr) {
        if (hr == -2147024882) {
            AfxThrowMemoryException();
        }
        AfxThrowOleException(hr);
    }
    internal static int _AfxInitManaged() {
        return 0;
    }
    internal static unsafe void AtExitInstancesCleaner() {
        // Registers cus through _atexit_m so it runs when the process exits.
        _atexit_m((delegate*<void>)(&cus));
    }
    /// <summary>
    /// The buffer pointer is read from the first field of the object and handed to delete.
    /// </summary>
    internal static unsafe void FreeBuffer(std.eb* e) {
        delete(*(void**)e);
    }
    /// <summary>
    /// Only the node pointer is used; the container and the count argument are ignored.
    /// </summary>
    internal static unsafe void delete(std.ey* e, std.ec._Node* _Ptr, uint __unnamed001) {
        delete((void*)_Ptr);
    }
    /*!
     * @brief Returns the value of an attached MSIL Variable as a string.
     */
    internal static unsafe sbyte* GetValueString(CUtlDebugVarValue* e) {
        // The value text is the string field at offset 12; the hex flag below is the byte at 28
        // and the channel type the 16-bit value at 40.
        return gin((ATL.ak*)((nint)e + 12));
    }
    internal static unsafe byte IsHex(CUtlDebugVarValue* e) {
        return *(byte*)((nint)e + 28);
    }
    internal static unsafe ushort GetChannelType(CUtlDebugVarValue* e) {
        return *(ushort*)((nint)e + 40);
    }
    /*!
     * @brief Inserts an error message in the queue.
     * @param pPlcErrorMessage Error message.
     */
    internal static unsafe void Send(COnlResource* e, Syritia.Solvador.CilGenerator.MSILv2Error pPlcErrorMessage) {
        // The queue is not stored in the native object. A GCHandle value at offset 380 is resolved
        // to the managed Queue on each call and the message is appended at its end, so messages
        // come out in the order they were sent.
        GetErrorQueue((jx*)((nint)e + 380)).Enqueue(pPlcErrorMessage);
    }
    /// <summary>
    /// Node name, project name and target ID are string fields at offsets 20, 32 and 36; the node
    /// and project offsets are the same pair GetProtectionState hands to cze.
    /// </summary>
    internal static unsafe sbyte* GetNodeName(COnlResource* e) {
        return gin((ATL.ak*)((nint)e + 20));
    }
    internal static unsafe sbyte* GetProjectName(COnlResource* e) {
        return gin((ATL.ak*)((nint)e + 32));
    }
    internal static unsafe sbyte* GetTargetID(COnlResource* e) {
        return gin((ATL.ak*)((nint)e + 36));
    }
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool IsConnected(COnlResource* e) {
        // eua is called twice, once for the null test and once for the call, and a null result
        // reports not connected.
        if ((object)eua(e) != null) {
            return eua(e).IsConnected();
        }
        return false;
    }
    /// <summary>
    /// Returns the pointer stored at offset 56 without checking it; the open flag below is the
    /// single byte at offset 32.
    /// </summary>
    internal static unsafe CUtlDebugData* GetDebugPtr(COnlDebugObject* e) {
        return *(CUtlDebugData**)((nint)e + 56);
    }
    internal static unsafe byte IsOpen(COnlDebugObject* e) {
        return *(byte*)((nint)e + 32);
    }
    /// <summary>
    /// Saves the calling thread's current locale in the first int of the object before switching
    /// the thread to 2048, so RestoreSetLocale must later run on the same thread with the same
    /// object to bring the old locale back.
    /// </summary>
    internal static unsafe CSetLocale* InitSetLocale(CSetLocale* e) {
        *(int*)e = (int)GetThreadLocale();
        SetThreadLocale(2048u);
        return e;
    }
    internal static unsafe void RestoreSetLocale(CSetLocale* e) {
        SetThreadLocale((uint)(*(int*)e));
    }
    /// <summary>
    /// Leaves address untouched and returns 0 whatever channel or label is given.
    /// </summary>
    internal static unsafe int plcOnlGetAddressString(int debugChannel, SOURCELABEL* ptrSourceLabel, sbyte* address, int sizeOfAddress) {
        return 0;
    }
    internal static unsafe int plcOnlAppendVariable(int pDebugChannel, SOURCELABEL* ptrVariable) {
        // A SOURCELABEL is read as an int followed at offset 4 by its character data, and both go
        // on unchanged; the logic analyser variant below reads it the same way.
        return plcOnlAppendVariable2(pDebugChannel, *(int*)ptrVariable, (sbyte*)((nint)ptrVariable + 4));
    }
    internal static int plcIsFeatureSupported(int nFeature) {
        // Only features 2 and 3 report 1; every other number, negatives included, gives 0.
        int e = 0;
        if (nFeature != 2) {
            if (nFeature == 3) {
                e = 1;
            }
        } else {
            e = 1;
        }
        return e;
    }
    internal static int plcGetDownloadAllAndCoProjectMsg() {
        return 71;
    }
    [System.Security.SecuritySafeCritical]
    internal static unsafe System.Collections.Generic.Queue<Syritia.Solvador.CilGenerator.MSILv2Error> GetErrorQueue(jx* e) {
        // Each managed object reached from native memory here uses the same scheme: the first 4
        // bytes of the holder store a GCHandle as an int, FromIntPtr rebuilds the handle and
        // Target yields the object, cast to the expected type. An empty target comes back as null.
        System.Runtime.InteropServices.GCHandle n = System.Runtime.InteropServices.GCHandle.FromIntPtr(new System.IntPtr(*(int*)e));
        return (System.Collections.Generic.Queue<Syritia.Solvador.CilGenerator.MSILv2Error>)n.Target;
    }
    [System.Security.SecuritySafeCritical]
    internal static unsafe Syritia.Solvador.VersionHandling.MSILv2ProfileManagerList GetProfileManagerList(jy* e) {
        System.Runtime.InteropServices.GCHandle n = System.Runtime.InteropServices.GCHandle.FromIntPtr(new System.IntPtr(*(int*)e));
        return (Syritia.Solvador.VersionHandling.MSILv2ProfileManagerList)n.Target;
    }
    [System.Security.SecuritySafeCritical]
    internal static unsafe Syritia.Solvador.VersionHandling.MSILv2ProfileManagerList ToProfileManagerList(jy* e) {
        System.Runtime.InteropServices.GCHandle n = System.Runtime.InteropServices.GCHandle.FromIntPtr(new System.IntPtr(*(int*)e));
        return (Syritia.Solvador.VersionHandling.MSILv2ProfileManagerList)n.Target;
    }
    internal static unsafe int MessageBox(HWND__* hWnd, sbyte* lpText, sbyte* lpCaption, uint uType) {
        // Forwards to the ANSI MessageBoxA with every argument unchanged.
        return MessageBoxA(hWnd, lpText, lpCaption, uType);
    }
    internal static unsafe int plcOnlLogicAnalyserAppendVariable(int pDebugChannel, SOURCELABEL* ptrSourceLabel) {
        return plcOnlLogicAnalyserAppendVariable2(pDebugChannel, *(int*)ptrSourceLabel, (sbyte*)((nint)ptrSourceLabel + 4));
    }
    /*!
     * @return Returns 1 on success or 0 on error.
     */
    internal static unsafe int plcOnlLogicAnalyserStartEx(int pComChannel, PLCTRIGGCOND_EX* pOnlTriggConditionEx) {
        // plcOnlLogicAnalyserStartEx2 signals success with 0, so its result is inverted here: 0
        // becomes 1 and any other value, negative ones included, becomes 0.
        return plcOnlLogicAnalyserStartEx2(pComChannel, pOnlTriggConditionEx) == 0 ? 1 : 0;
    }
    internal static unsafe byte GetCategoryType(CUtlDataType* e) {
        // The category is the single byte at offset 24.
        return *(byte*)((nint)e + 24);
    }
    /*!
     * @brief Gets the event of the TEF/PLCEXEC task being set.
     * @param pEvent Returns the event.
     */
    internal static unsafe void getEvent(PlcTefTaskSettings* e, sbyte* pEvent) {
        PlcTefTaskSettings* i;
        sbyte n;
        PlcTefTaskSettings* p = (PlcTefTaskSettings*)((nint)e + 256);
        i = p;
        // r is the distance from the source field to pEvent, so writing at i + r puts each byte at
        // the matching position in the destination. The loop copies the terminating zero too and
        // then stops; pEvent must hold the whole string, because no length is checked.
        int r = (int)((nint)pEvent - (nint)p);
        do {
            n = *(sbyte*)i;
            *(sbyte*)(r + (nint)i) = n;
            i = (PlcTefTaskSettings*)((nint)i + 1);
        } while (n != 0);
    }
    /*!
     * @brief Gets the SPG variable group of the TEF/PLCEXEC task being set.
     * @param pSpg Returns the name of the SPG variable group.
     */
    internal static unsafe void getSpg(PlcTefTaskSettings* e, sbyte* pSpg) {
        PlcTefTaskSettings* i;
        sbyte n;
        // Same byte copy as getEvent, but starting at offset 349 instead of 256.
        PlcTefTaskSettings* p = (PlcTefTaskSettings*)((nint)e + 349);
        i = p;
        int r = (int)((nint)pSpg - (nint)p);
        do {
            n = *(sbyte*)i;
            *(sbyte*)(r + (nint)i) = n;
            i = (PlcTefTaskSettings*)((nint)i + 1);
        } while (n != 0);
    }
    [System.Diagnostics.DebuggerStepThrough]
    [System.Security.SecurityCritical]
    internal static unsafe lk* SetResourceList(lk* e, Syritia.Solvador.Common.MSILv2ResourceList t) {
        // Replaces the target of the existing handle rather than allocating a new one, so
        // AllocResourceListHandle must have run first; the previous list is no longer reachable
        // through this handle.
        System.Runtime.InteropServices.GCHandle n = System.Runtime.InteropServices.GCHandle.FromIntPtr(new System.IntPtr(*(int*)e));
        n.Target = t;
        return e;
    }
    [System.Security.SecuritySafeCritical]
    internal static unsafe Syritia.Solvador.Common.MSILv2ResourceList GetResourceList(lk* e) {
        System.Runtime.InteropServices.GCHandle n = System.Runtime.InteropServices.GCHandle.FromIntPtr(new System.IntPtr(*(int*)e));
        return (Syritia.Solvador.Common.MSILv2ResourceList)n.Target;
    }
    [System.Security.SecuritySafeCritical]
    internal static unsafe Syritia.Solvador.Common.MSILv2ResourceList ToResourceList(lk* e) {
        System.Runtime.InteropServices.GCHandle n = System.Runtime.InteropServices.GCHandle.FromIntPtr(new System.IntPtr(*(int*)e));
        return (Syritia.Solvador.Common.MSILv2ResourceList)n.Target;
    }
    [System.Diagnostics.DebuggerStepThrough]
    [System.Security.SecuritySafeCritical]
    internal static unsafe jy* AllocProfileManagerListHandle(jy* e) {
        // Allocates a normal handle with no target yet and stores its value in the first 4 bytes.
        // SetProfileManagerList fills the target later, and FreeProfileManagerListHandle must be
        // called once to release it.
        System.IntPtr i = System.Runtime.InteropServices.GCHandle.ToIntPtr(System.Runtime.InteropServices.GCHandle.Alloc(null));
        *(int*)e = (int)i;
        return e;
    }
    [System.Diagnostics.DebuggerStepThrough]
    [System.Security.SecurityCritical]
    internal static unsafe void FreeProfileManagerListHandle(jy* e) {
        // Frees the handle and zeroes the field. The Get, Set and To helpers must not be called
        // afterwards, because FromIntPtr rejects a zero value.
        System.Runtime.InteropServices.GCHandle n = System.Runtime.InteropServices.GCHandle.FromIntPtr(new System.IntPtr(*(int*)e));
        n.Free();
        *(int*)e = 0;
    }
    [System.Security.SecurityCritical]
    [System.Diagnostics.DebuggerStepThrough]
    internal static unsafe jy* SetProfileManagerList(jy* e, Syritia.Solvador.VersionHandling.MSILv2ProfileManagerList t) {
        // Swaps in the new list as the target of the already allocated handle and returns the
        // holder for chaining.
        System.Runtime.InteropServices.GCHandle n = System.Runtime.InteropServices.GCHandle.FromIntPtr(new System.IntPtr(*(int*)e));
        n.Target = t;
        return e;
    }
    internal static unsafe sbyte* strstr(sbyte* _Str, sbyte* _SubStr) {
        // Forwards both strings to gsy and returns its pointer unchanged.
        return gsy(_Str, _SubStr);
    }
    internal static unsafe uint GetPrivateProfileInt(sbyte* lpAppName, sbyte* lpKeyName, int nDefault, sbyte* lpFileName) {
        // Forwards to the ANSI GetPrivateProfileIntA, so nDefault comes back when the key is
        // absent.
        return GetPrivateProfileIntA(lpAppName, lpKeyName, nDefault, lpFileName);
    }
    internal static uint GetInterfaceVersion() {
        return 3u;
    }
    /// <summary>
    /// Starts the running value at 0. Each UpdateCrc passes the stored value to calculateCrc as the
    /// seed and keeps the result, so every block's outcome depends on all blocks fed in before it.
    /// </summary>
    internal static unsafe CUtlCrc* InitCrc(CUtlCrc* e) {
        *(int*)e = 0;
        return e;
    }
    /// <summary>
    /// Nothing is released; the CRC is a plain int inside the object.
    /// </summary>
    internal static unsafe void DestroyCrc(CUtlCrc* e) {
    }
    internal static unsafe void UpdateCrc(CUtlCrc* e, void* pvblock, uint ulLength) {
        *(int*)e = (int)calculateCrc(pvblock, ulLength, (uint)(*(int*)e));
    }
    /*!
     * @brief Decrements the attached managers reference count.  If the count
     * reaches zero will release the shared resource.
     * @return Always 1.
     */
    internal static unsafe int Release(MSILv2Manager* e) {
        *(int*)((nint)e + 12) = *(int*)((nint)e + 12) + -1;
        // The count at offset 12 is decremented before the test, so only the call that takes it
        // from 1 to 0 disposes the component framework reached through the handle at offset 48 and
        // clears that handle's target to null. Calls that leave it above zero only count down.
        if (*(int*)((nint)e + 12) == 0) {
            MSILv2Manager* i = (MSILv2Manager*)((nint)e + 48);
            GetComponentFramework((mh*)i).Dispose();
            SetComponentFramework((mh*)i, null);
        }
        return 1;
    }
    /*!
     * @brief Finishes the CG operation.
     * @param nInstance DllInterface instance identifier.
     * @param nUserAborted Flag indicating if the user aborted the Build.
     */
    internal static unsafe void plcCgEndCgAll(MSILv2Manager* e, uint nInstance, int nUserAborted) {
        // Only instance identifiers of 1025 and above reach the loader held through the handle at
        // offset 36; a lower identifier or a null loader makes the call do nothing.
        if (nInstance >= 1025u) {
            MSILv2Manager* i = (MSILv2Manager*)((nint)e + 36);
            if (GetCilGeneratorLoader((mf*)i) != null) {
                ToCilGeneratorLoader((mf*)i).plcScgEndCgAll(nUserAborted);
            }
        }
    }
    /*!
     * @brief Finishes the CG sequence after executing online changes.
     * @param nInstance DllInterface instance identifier.
     * @param nUserAborted Flag indicating if the user aborted.
     */
    internal static unsafe void plcCgEndCgChgs(MSILv2Manager* e, uint nInstance, int nUserAborted) {
        // Same guard as plcCgEndCgAll: an identifier below 1025 or a missing loader skips the
        // call.
        if (nInstance >= 1025u) {
            MSILv2Manager* i = (MSILv2Manager*)((nint)e + 36);
            if (GetCilGeneratorLoader((mf*)i) != null) {
                ToCilGeneratorLoader((mf*)i).plcScgEndCgChgs(nUserAborted);
            }
        }
    }
    /*!
     * @brief Initializes the error report.
     * @param nInstance DllInterface instance identifier.
     */
    internal static unsafe void plcCgBeginErrReport(MSILv2Manager* e, uint nInstance) {
        // The error-report calls use a lower bound of 2 instead of 1025, so identifiers 2 through
        // 1024 take part in error reporting but not in ending code generation.
        if (nInstance >= 2u) {
            MSILv2Manager* i = (MSILv2Manager*)((nint)e + 36);
            if (GetCilGeneratorLoader((mf*)i) != null) {
                ToCilGeneratorLoader((mf*)i).plcScgBeginErrReport();
            }
        }
    }
    /*!
     * @brief Gets an error message from the CG.
     * @param nInstance DllInterface instance identifier.
     * @param lpszMessage Returns the error message.
     * @param lpszWorksheetName Returns the worksheet name where the error occurred.
     * @param lpszSourceLabel Returns the source label where the error occurred.
     * @param pHelpID Returns the error's help identifier.
     * @param pIsWarning Returns TRUE if this error message is a warning.
     * @return Nonzero if an error message was returned.
     */
    internal static unsafe int plcCgGetError(MSILv2Manager* e, uint nInstance, sbyte* lpszMessage, sbyte* lpszWorksheetName, sbyte* lpszSourceLabel, uint* pHelpID, int* pIsWarning) {
        void* i, n, p;
        int r;
        sbyte s, t, w;
        string x, y;
        string ar = null;
        y = null;
        x = null;
        r = 0;
        // With an identifier below 2 or no loader, r stays 0 and none of the output buffers are
        // written.
        if (nInstance >= 2u && GetCilGeneratorLoader((mf*)((nint)e + 36)) != null) {
            ar = null;
            y = null;
            x = null;
            int @as, by, ch, cx;
            uint cy = 0u;
            cx = 0;
            // plcScgGetError fills the three strings, the help id and the warning flag by
            // reference. A zero result means there was no message, and the outputs are then left
            // as they were.
            r = ToCilGeneratorLoader((mf*)((nint)e + 36)).plcScgGetError(ref ar, ref y, ref x, ref cy, ref cx);
            if (r != 0) {
                System.IntPtr dc, di;
                // Each string is turned into a temporary ANSI copy in unmanaged memory, copied
                // byte by byte with its terminator into the caller's buffer using the same
                // pointer-distance loop as getEvent, and freed before the next one starts. Each
                // caller buffer must be large enough for its string.
                System.IntPtr @do = System.Runtime.InteropServices.Marshal.StringToHGlobalAnsi(ar);
                p = @do.ToPointer();
                ch = (int)((nint)lpszMessage - (nint)p);
                do {
                    w = *(sbyte*)p;
                    *(sbyte*)(ch + (nint)p) = w;
                    p = (void*)((nint)p + 1);
                } while (w != 0);
                System.Runtime.InteropServices.Marshal.FreeHGlobal(@do);
                di = System.Runtime.InteropServices.Marshal.StringToHGlobalAnsi(y);
                n = di.ToPointer();
                by = (int)((nint)lpszWorksheetName - (nint)n);
                do {
                    t = *(sbyte*)n;
                    *(sbyte*)(by + (nint)n) = t;
                    n = (void*)((nint)n + 1);
                } while (t != 0);
                System.Runtime.InteropServices.Marshal.FreeHGlobal(di);
                dc = System.Runtime.InteropServices.Marshal.StringToHGlobalAnsi(x);
                i = dc.ToPointer();
                @as = (int)((nint)lpszSourceLabel - (nint)i);
                do {
                    s = *(sbyte*)i;
                    *(sbyte*)(@as + (nint)i) = s;
                    i = (void*)((nint)i + 1);
                } while (s != 0);
                System.Runtime.InteropServices.Marshal.FreeHGlobal(dc);
                *(int*)pHelpID = (int)cy;
                *pIsWarning = cx;
            }
        }
        // Returns the loader's result unchanged, so the caller sees whatever nonzero value it
        // gave, not just 1.
        return r;
    }
    /*!
     * @brief Finishes the error report and starts unloading the application domain.
     * @param nInstance DllInterface instance identifier.
     */
    internal static unsafe void plcCgEndErrReport(MSILv2Manager* e, uint nInstance) {
        // Uses the same bound of 2 as the other error-report calls, and the unload below also runs
        // only inside this branch.
        if (nInstance >= 2u) {
            MSILv2Manager* i;
            MSILv2Manager* n = (MSILv2Manager*)((nint)e + 36);
            if (GetCilGeneratorLoader((mf*)n) != null) {
                ToCilGeneratorLoader((mf*)n).plcScgEndErrReport();
            }
            // After the report ends, an unload delegate wrapping AppDomain.Unload is stored
            // through the handle at offset 4 and started asynchronously on the domain held through
            // the handle at offset 0, with the IAsyncResult kept in the handle at offset 8. The
            // method returns without waiting, so the domain may still be unloading afterwards, and
            // the handles at 4 and 8 must already be allocated.
            i = (MSILv2Manager*)((nint)e + 4);
            SetUnloadDelegate((md*)i, new MyAppDomainUnloadDelegate(System.AppDomain.Unload));
            SetAsyncResult((me*)((nint)e + 8), GetUnloadDelegate((md*)i).BeginInvoke(GetAppDomain((mc*)e), null, null));
        }
    }
    internal static unsafe void dispose(std.cu* e) {
        // A capacity at offset 20 of 8 or more means the characters live in a separate block,
        // which is freed; below that they sit inside the object. The object is then reset to
        // capacity 7, size 0 and an empty first 16-bit unit. With capacity 15 the block is freed;
        // with capacity 7 nothing is.
        if (8u <= (uint)(*(int*)((nint)e + 20))) {
            delete(*(void**)e);
        }
        *(int*)((nint)e + 20) = 7;
        *(int*)((nint)e + 16) = 0;
        *(short*)e = 0;
    }
    [System.Security.SecurityCritical]
    [System.Diagnostics.DebuggerStepThrough]
    internal static unsafe void FreeAppDomainHandle(mc* e) {
        // The app domain, unload delegate, async result, loader, error logger, component framework
        // and resource list helpers below follow the same alloc, set, get and free pattern as the
        // profile manager list.
        System.Runtime.InteropServices.GCHandle n = System.Runtime.InteropServices.GCHandle.FromIntPtr(new System.IntPtr(*(int*)e));
        n.Free();
        *(int*)e = 0;
    }
    [System.Diagnostics.DebuggerStepThrough]
    [System.Security.SecurityCritical]
    internal static unsafe mc* SetAppDomain(mc* e, System.AppDomain t) {
        System.Runtime.InteropServices.GCHandle n = System.Runtime.InteropServices.GCHandle.FromIntPtr(new System.IntPtr(*(int*)e));
        n.Target = t;
        return e;
    }
    [System.Security.SecuritySafeCritical]
    internal static unsafe System.AppDomain GetAppDomain(mc* e) {
        System.Runtime.InteropServices.GCHandle n = System.Runtime.InteropServices.GCHandle.FromIntPtr(new System.IntPtr(*(int*)e));
        return (System.AppDomain)n.Target;
    }
    [System.Security.SecuritySafeCritical]
    internal static unsafe System.AppDomain ToAppDomain(mc* e) {
        System.Runtime.InteropServices.GCHandle n = System.Runtime.InteropServices.GCHandle.FromIntPtr(new System.IntPtr(*(int*)e));
        return (System.AppDomain)n.Target;
    }
    [System.Security.SecurityCritical]
    [System.Diagnostics.DebuggerStepThrough]
    internal static unsafe void FreeUnloadDelegateHandle(md* e) {
        System.Runtime.InteropServices.GCHandle n = System.Runtime.InteropServices.GCHandle.FromIntPtr(new System.IntPtr(*(int*)e));
        n.Free();
        *(int*)e = 0;
    }
    [System.Security.SecurityCritical]
    [System.Diagnostics.DebuggerStepThrough]
    internal static unsafe md* SetUnloadDelegate(md* e, MyAppDomainUnloadDelegate t) {
        System.Runtime.InteropServices.GCHandle n = System.Runtime.InteropServices.GCHandle.FromIntPtr(new System.IntPtr(*(int*)e));
        n.Target = t;
        return e;
    }
    [System.Security.SecuritySafeCritical]
    internal static unsafe MyAppDomainUnloadDelegate GetUnloadDelegate(md* e) {
        System.Runtime.InteropServices.GCHandle n = System.Runtime.InteropServices.GCHandle.FromIntPtr(new System.IntPtr(*(int*)e));
        return (MyAppDomainUnloadDelegate)n.Target;
    }
    [System.Security.SecurityCritical]
    [System.Diagnostics.DebuggerStepThrough]
    internal static unsafe void FreeAsyncResultHandle(me* e) {
        System.Runtime.InteropServices.GCHandle n = System.Runtime.InteropServices.GCHandle.FromIntPtr(new System.IntPtr(*(int*)e));
        n.Free();
        *(int*)e = 0;
    }
    [System.Diagnostics.DebuggerStepThrough]
    [System.Security.SecurityCritical]
    internal static unsafe me* SetAsyncResult(me* e, System.IAsyncResult t) {
        System.Runtime.InteropServices.GCHandle n = System.Runtime.InteropServices.GCHandle.FromIntPtr(new System.IntPtr(*(int*)e));
        n.Target = t;
        return e;
    }
    [System.Security.SecuritySafeCritical]
    internal static unsafe System.IAsyncResult GetAsyncResult(me* e) {
        System.Runtime.InteropServices.GCHandle n = System.Runtime.InteropServices.GCHandle.FromIntPtr(new System.IntPtr(*(int*)e));
        return (System.IAsyncResult)n.Target;
    }
    [System.Diagnostics.DebuggerStepThrough]
    [System.Security.SecuritySafeCritical]
    internal static unsafe mf* AllocCilGeneratorLoaderHandle(mf* e) {
        // Until SetCilGeneratorLoader runs, the new handle has no target and GetCilGeneratorLoader
        // returns null, which is the case the plcCg methods test for before calling the loader.
        System.IntPtr i = System.Runtime.InteropServices.GCHandle.ToIntPtr(System.Runtime.InteropServices.GCHandle.Alloc(null));
        *(int*)e = (int)i;
        return e;
    }
    [System.Security.SecurityCritical]
    [System.Diagnostics.DebuggerStepThrough]
    internal static unsafe void FreeCilGeneratorLoaderHandle(mf* e) {
        System.Runtime.InteropServices.GCHandle n = System.Runtime.InteropServices.GCHandle.FromIntPtr(new System.IntPtr(*(int*)e));
        n.Free();
        *(int*)e = 0;
    }
    [System.Security.SecurityCritical]
    [System.Diagnostics.DebuggerStepThrough]
    internal static unsafe mf* SetCilGeneratorLoader(mf* e, Syritia.Solvador.MSILv2CilGeneratorLoader t) {
        System.Runtime.InteropServices.GCHandle n = System.Runtime.InteropServices.GCHandle.FromIntPtr(new System.IntPtr(*(int*)e));
        n.Target = t;
        return e;
    }
    [System.Security.SecuritySafeCritical]
    internal static unsafe Syritia.Solvador.MSILv2CilGeneratorLoader GetCilGeneratorLoader(mf* e) {
        System.Runtime.InteropServices.GCHandle n = System.Runtime.InteropServices.GCHandle.FromIntPtr(new System.IntPtr(*(int*)e));
        return (Syritia.Solvador.MSILv2CilGeneratorLoader)n.Target;
    }
    [System.Security.SecuritySafeCritical]
    internal static unsafe Syritia.Solvador.MSILv2CilGeneratorLoader ToCilGeneratorLoader(mf* e) {
        System.Runtime.InteropServices.GCHandle n = System.Runtime.InteropServices.GCHandle.FromIntPtr(new System.IntPtr(*(int*)e));
        return (Syritia.Solvador.MSILv2CilGeneratorLoader)n.Target;
    }
    [System.Diagnostics.DebuggerStepThrough]
    [System.Security.SecuritySafeCritical]
    internal static unsafe mg* AllocErrorLoggerHandle(mg* e) {
        // The error logger handle also starts with a null target and must be set before its
        // getters return an object.
        System.IntPtr i = System.Runtime.InteropServices.GCHandle.ToIntPtr(System.Runtime.InteropServices.GCHandle.Alloc(null));
        *(int*)e = (int)i;
        return e;
    }
    [System.Security.SecurityCritical]
    [System.Diagnostics.DebuggerStepThrough]
    internal static unsafe void FreeErrorLoggerHandle(mg* e) {
        System.Runtime.InteropServices.GCHandle n = System.Runtime.InteropServices.GCHandle.FromIntPtr(new System.IntPtr(*(int*)e));
        n.Free();
        *(int*)e = 0;
    }
    [System.Diagnostics.DebuggerStepThrough]
    [System.Security.SecurityCritical]
    internal static unsafe mg* SetErrorLogger(mg* e, Syritia.Solvador.MSILv2ErrorLogger t) {
        System.Runtime.InteropServices.GCHandle n = System.Runtime.InteropServices.GCHandle.FromIntPtr(new System.IntPtr(*(int*)e));
        n.Target = t;
        return e;
    }
    [System.Security.SecuritySafeCritical]
    internal static unsafe Syritia.Solvador.MSILv2ErrorLogger GetErrorLogger(mg* e) {
        System.Runtime.InteropServices.GCHandle n = System.Runtime.InteropServices.GCHandle.FromIntPtr(new System.IntPtr(*(int*)e));
        return (Syritia.Solvador.MSILv2ErrorLogger)n.Target;
    }
    [System.Security.SecuritySafeCritical]
    internal static unsafe Syritia.Solvador.MSILv2ErrorLogger ToErrorLogger(mg* e) {
        System.Runtime.InteropServices.GCHandle n = System.Runtime.InteropServices.GCHandle.FromIntPtr(new System.IntPtr(*(int*)e));
        return (Syritia.Solvador.MSILv2ErrorLogger)n.Target;
    }
    [System.Security.SecurityCritical]
    [System.Diagnostics.DebuggerStepThrough]
    internal static unsafe void FreeComponentFrameworkHandle(mh* e) {
        System.Runtime.InteropServices.GCHandle n = System.Runtime.InteropServices.GCHandle.FromIntPtr(new System.IntPtr(*(int*)e));
        n.Free();
        *(int*)e = 0;
    }
    [System.Security.SecurityCritical]
    [System.Diagnostics.DebuggerStepThrough]
    internal static unsafe mh* SetComponentFramework(mh* e, Syritia.Components.SyritiaComponentFramework t) {
        // Release passes null here after disposing the framework, which leaves the handle
        // allocated but empty.
        System.Runtime.InteropServices.GCHandle n = System.Runtime.InteropServices.GCHandle.FromIntPtr(new System.IntPtr(*(int*)e));
        n.Target = t;
        return e;
    }
    [System.Security.SecuritySafeCritical]
    internal static unsafe Syritia.Components.SyritiaComponentFramework GetComponentFramework(mh* e) {
        System.Runtime.InteropServices.GCHandle n = System.Runtime.InteropServices.GCHandle.FromIntPtr(new System.IntPtr(*(int*)e));
        return (Syritia.Components.SyritiaComponentFramework)n.Target;
    }
    [System.Diagnostics.DebuggerStepThrough]
    [System.Security.SecuritySafeCritical]
    internal static unsafe lk* AllocResourceListHandle(lk* e) {
        // Same as the other Alloc helpers: the handle starts with a null target and its value goes
        // into the first 4 bytes.
        System.IntPtr i = System.Runtime.InteropServices.GCHandle.ToIntPtr(System.Runtime.InteropServices.GCHandle.Alloc(null));
        *(int*)e = (int)i;
        return e;
    }
    [System.Diagnostics.DebuggerStepThrough]
    [System.Security.SecurityCritical]
    internal static unsafe void FreeResourceListHandle(lk* e) {
        System.Runtime.InteropServices.GCHandle n = System.Runtime.InteropServices.GCHandle.FromIntPtr(new System.IntPtr(*(int*)e));
        n.Free();
        *(int*)e = 0;
    }
    internal static unsafe void dispose(std.mq* e) {
        // Reinterprets the object as the tree type and hands it to czg.
        czg((std.mr*)e);
    }
    internal static unsafe void dispose(std.ms* e) {
        gio((ATL.al*)e);
    }
    /// <summary>
    /// Copies the head node pointer stored at offset 4 of the tree into the iterator and returns
    /// that iterator.
    /// </summary>
    internal static unsafe std.mu* GetHeadIterator(std.mr* e, std.mu* i) {
        *(int*)i = *(int*)((nint)e + 4);
        return i;
    }
    internal static unsafe void ReleaseStorage(std.mv* e) {
        // The storage pointer sits at offset 4, not at the start of the object.
        delete(*(void**)((nint)e + 4));
    }
    internal static unsafe ATL.al* GetNodeString(std.mw._Node* _Pnode) {
        // Tree nodes are laid out as left child at 0, parent at 4, right child at 8, the stored
        // value at 12, a color byte at 20 and a nil marker byte at 21; the accessors below return
        // the addresses of those fields, not their contents.
        return (ATL.al*)((nint)_Pnode + 12);
    }
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool IteratorEquals(std.mp* e, std.mp* _Right) {
        // Two iterators are equal only when they point to the same node; the values are never
        // compared.
        return (byte)(*(int*)e == *(int*)_Right ? 1 : 0) != 0;
    }
    internal static unsafe std.mw._Node* GetIteratorNode(std.mx* e) {
        return *(std.mw._Node**)e;
    }
    internal static unsafe std.ms* GetNodeValue(std.mw._Node* _Pnode) {
        return (std.ms*)((nint)_Pnode + 12);
    }
    internal static unsafe void DeallocateNode(std.my* e, std.mw._Node* _Ptr, uint __unnamed001) {
        delete((void*)_Ptr);
    }
    internal static unsafe std.mw._Node** GetRootPtr(std.mr* e) {
        // The root is kept in the parent field of the head node, so this returns the address
        // inside the head where the root pointer sits.
        std.mw._Node* head = *(std.mw._Node**)((nint)e + 4);
        return (std.mw._Node**)((nint)head + 4);
    }
    internal static unsafe sbyte* GetNodeColor(std.mw._Node* _Pnode) {
        return (sbyte*)((nint)_Pnode + 20);
    }
    internal static unsafe sbyte* GetNodeIsNil(std.mw._Node* _Pnode) {
        return (sbyte*)((nint)_Pnode + 21);
    }
    internal static unsafe std.mw._Node** GetNodeLeft(std.mw._Node* _Pnode) {
        return (std.mw._Node**)_Pnode;
    }
    internal static unsafe std.mw._Node** GetNodeParent(std.mw._Node* _Pnode) {
        return (std.mw._Node**)((nint)_Pnode + 4);
    }
    internal static unsafe std.mw._Node** GetNodeRight(std.mw._Node* _Pnode) {
        return (std.mw._Node**)((nint)_Pnode + 8);
    }
    /// <summary>
    /// Recurses into each right subtree but walks down left children in a loop, so recursion depth
    /// follows right branches only. Each node's left child is saved before its value goes to gio
    /// and the node is deleted, and the walk stops at a node whose nil byte is nonzero. Passing a
    /// nil node deletes nothing.
    /// </summary>
    internal static unsafe void EraseSubtree(std.mr* e, std.mw._Node* _Rootnode) {
        std.mw._Node* i = _Rootnode;
        if (*(sbyte*)((nint)_Rootnode + 21) == 0) {
            do {
                EraseSubtree(e, *(std.mw._Node**)((nint)i + 8));
                i = *(std.mw._Node**)i;
                std.ms* n = (std.ms*)((nint)_Rootnode + 12);
                gio((ATL.al*)n);
                delete((void*)_Rootnode);
                _Rootnode = i;
            } while (*(sbyte*)((nint)i + 21) == 0);
        }
    }
    internal static unsafe std.mp* Increment(std.mp* e) {
        // Moves the iterator through dae and returns the same iterator, so the step happens in
        // place.
        dae((std.mx*)e);
        return e;
    }
    internal static unsafe ATL.al* AsString(std.ms* _Val) {
        // Reinterprets the value as the string type; no conversion or copy takes place.
        return (ATL.al*)_Val;
    }
    internal static unsafe std.ms* Forward(std.ms* _Val) {
        return _Val;
    }
    internal static unsafe void DestroyValue(std.mt* _Alval, std.ms* _Pdest) {
        // Only the value is handed to gio; the allocator argument is not read.
        gio((ATL.al*)_Pdest);
    }
    internal static unsafe std.mp* Decrement(std.mp* e) {
        // Moves the iterator back through dal in place and returns it.
        dal((std.mx*)e);
        return e;
    }
    internal static unsafe void Swap(sbyte* _Left, sbyte* _Right) {
        sbyte e = *_Left;
        *_Left = *_Right;
        *_Right = e;
    }
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool LessThan(std.ag* e, ATL.al* _Left, ATL.al* _Right) {
        // gkd compares the left string with the right one's text from gin, and only a negative
        // result counts as less, so two equal strings are not less in either order.
        return (byte)(gkd(_Left, gin((ATL.ak*)_Right)) < 0 ? 1 : 0) != 0;
    }
    internal static unsafe uint GetProtectionState(COnlResource* e) {
        // Passes the node name at offset 20 and the project name at offset 32 to cze along with
        // g_pMSILv2ProtectionManager and returns its state unchanged.
        return cze(g_pMSILv2ProtectionManager, gin((ATL.ak*)((nint)e + 20)), gin((ATL.ak*)((nint)e + 32)));
    }
    internal static unsafe void DestroyEdit(CEdit2* e) {
        // Hands the control on to glp as a CEdit.
        glp((CEdit*)e);
    }
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool CheckAccessRight(COnlControlDlg* e, Syritia.RemotingUI.RemotingUIAccessControlListAction id) {
        bool i;
        // A zero value at offset 152 denies every action without calling dza, and CheckUserRole
        // uses the same guard before dzc.
        uint n = (uint)(*(int*)((nint)e + 152));
        if (n != 0u) {
            i = dza(n, id);
        } else {
            i = false;
        }
        return i;
    }
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool CheckUserRole(COnlControlDlg* e, ATL.al* user, ATL.al* role) {
        bool i;
        uint n = (uint)(*(int*)((nint)e + 152));
        if (n != 0u) {
            i = dzc(n, user, role);
        } else {
            i = false;
        }
        return i;
    }
    internal static unsafe void dispose(std.locale.facet* e) {
        // Forwards the facet to gig.
        gig(e);
    }
    internal static int BitAnd(int _Left, int _Right) {
        return _Left & _Right;
    }
    internal static int BitOr(int _Left, int _Right) {
        return _Left | _Right;
    }
    internal static unsafe int hexvalue(std.tr1.nh* e, sbyte ch, int @base) {
        // Base 8 accepts only '0' to '7'. Any other base accepts '0' to '9', and base 16 also
        // accepts 'a' to 'f' and 'A' to 'F' as 10 to 15. For example 'B' in base 16 gives 11, '8'
        // in base 8 gives -1 and 'a' in base 10 gives -1, since -1 marks every non-digit.
        if (@base == 8) {
            if (ch >= '0' && ch <= '7') {
                return ch - '0';
            }
            return -1;
        }
        if (ch >= '0' && ch <= '9') {
            return ch - '0';
        }
        if (@base == 16) {
            if (ch >= 'a' && ch <= 'f') {
                return ch - 'a' + 10;
            }
            if (ch >= 'A' && ch <= 'F') {
                return ch - 'A' + 10;
            }
        }
        return -1;
    }
    /// <summary>
    /// @brief Test if character in bitmap.
    /// <param name="_Ch">the character to test.</param>
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool IsInBitmap(std.tr1._Bitmap* e, uint _Ch) {
        int i;
        // Byte _Ch >> 3 of the bitmap holds the bits for eight characters and bit _Ch & 7 selects
        // one, so _Ch 65 tests byte 8 with mask 2. The bitmap must span at least _Ch / 8 + 1
        // bytes.
        if ((1 << ((int)_Ch & 7) & *(byte*)((int)(_Ch >> 3) + (nint)e)) == 0) {
            i = 0;
        } else {
            i = 1;
        }
        return (byte)i != 0;
    }
    internal static unsafe CRuntimeClass* GetRuntimeClass() {
        // Returns whatever glk gives, without reference to any instance.
        return glk();
    }
}
