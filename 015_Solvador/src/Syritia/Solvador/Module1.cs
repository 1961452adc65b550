/*
 * Connects native online-session structures to the managed online adapter layer. The
 * logic-analyser helpers walk the value list at e->pLGO in step with a parallel data-type array
 * and a fixed-stride value buffer. They share the counters bBegin, nFirstValid and
 * noOfValuesGroups: SetupTimeBaseOnFirstRecord resets nFirstValid, and AddLASample counts samples
 * against nMaximumNumberOfSamples. The GcRoot helpers keep managed objects reachable from native
 * structs through a GCHandle stored as an int in the struct's first four bytes. The COnlProtocol
 * overloads return fixed values, and the COnlRemoteDebugIf overloads forward to the adapter held
 * in e->adapter and turn its results into int codes.
 */
using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace Syritia.Solvador
{
	internal unsafe partial class Module1
	{
		/// <summary>
		/// Adds up the character codes of the string found 8 bytes into each list node's value. The
		/// running total starts at 0xFFFFFFFF and wraps on overflow. An empty list returns
		/// 0xFFFFFFFF. One node whose string is "AB" gives 65 + 66 = 131, and 0xFFFFFFFF + 131
		/// wraps to 130.
		/// </summary>
		internal static uint SignalDataSize(COnlValuesLogicAnalyser* e)
		{
			__POSITION* pPosition;
			uint uMin;
			uint u, uNoVar;
			ATL.CStringT* pVars;

			uMin = 0xFFFFFFFF;
			pPosition = e->pLGO;
			if (pPosition != null)
			{
				do
				{
					if (pPosition == null)
					{
                        AfxThrowInvalidArgException();
                        break;
                    }
				    
					// The string is not a named field here; it is reached by pointer offset into
					// the value object, so the result depends on the layout of that object staying
					// the same.
					pVars = (ATL.CStringT*)((byte*)(pPosition->value) + 8);
					u = 0;
					uNoVar = 0;
					// Empty strings add 0 but still move to the next node; the inner loop only
					// runs when there is at least one character.
					if ( StringGetLength((ATL.CSimpleStringT*)pVars) != 0 )
					{
						do
						{
							u += (uint)StringGetAt((ATL.CSimpleStringT*)pVars, (int)uNoVar);
							++uNoVar;
						}
						while ( (int)uNoVar != StringGetLength((ATL.CSimpleStringT*)pVars) );
					}
					uMin  += u;
					pPosition = pPosition ->pNextNode;
				}
				while ( pPosition != null);

			}
            return uMin;
        }

		/// <summary>
		/// Loads one frame into every value in the list, but only after logging has begun. It
		/// returns 0 either when bBegin is 0 or when any node fails, and 1 otherwise.
		/// noOfValuesGroups is reset first, so it is 0 even on the early return.
		/// </summary>
		internal static int BeginLogFrame(COnlValuesLogicAnalyser* e, void* pValues, int nOneValueSize, uint* pDataType, int noOfValues)
		{
			__POSITION* i;
			uint* pDataTypeLoop;
			void* pLoopData;
			int bContinue = 1;
			
			e->noOfValuesGroups = 0;
			if (e->bBegin == 0)
				return 0;
			i = e -> pLGO;
			if (i != null)
			{
				// pValues and pDataType are walked in step with the list, so both must hold at
				// least one entry for each node.
				pLoopData = pValues;
				pDataTypeLoop = pDataType;
				do
				{
					if (i == null)
					{
                        AfxThrowInvalidArgException();
                        break;
                    }
					COnlValue * v = i->value;

					// A node whose stored type differs from the type in the parallel array is not
					// written. It sets the result to 0, but the loop still goes on to the
					// remaining nodes.
					if (v -> pDataType == *pDataTypeLoop)
					{
						if (1 == ValueSetFromPlc(v, pLoopData, nOneValueSize) )
							bContinue = 0;
					}
					else
					{
						bContinue = 0;
					}
					++pDataTypeLoop;
					// The buffer pointer moves by nOneValueSize for each node whether or not that
					// node was written. With a stride of 8 and three nodes, the reads start at
					// byte offsets 0, 8 and 16.
					pLoopData = (byte*)pLoopData + nOneValueSize;
					i = i -> pNextNode;
				}
				while ( i != null );
			}
			return bContinue;
		}

		/// <summary>
		/// Works like BeginLogFrame, but each value is also given the addresses of
		/// e-&gt;tTimeOfFirstSample and e-&gt;wMS so the callee can fill the time fields.
		/// nFirstValid is cleared on entry and becomes 1 only when every node succeeds. An empty
		/// list also counts as success.
		/// </summary>
		internal static int SetupTimeBaseOnFirstRecord(COnlValuesLogicAnalyser* e, void* pValues, int nOneValueSize, uint* pDataType)
		{
			__POSITION* i;
            int n = 1;

			e -> nFirstValid = 0;
			e->noOfValuesGroups = 0;
			if ( e->bBegin == 0 )
				return 0;
			i = e->pLGO;
			if (i != null)
			{
				uint* pDataTypeLoop;
				void* pLoopData;

				pLoopData = pValues;
                pDataTypeLoop = pDataType;
				do
				{
					if (i == null)
					{
						AfxThrowInvalidArgException();
						break;
					}
					COnlValue* v;

                    v = i->value;
                    if (v -> pDataType == *pDataTypeLoop)
					{
						// The same two time fields are passed for every node, so whichever call
						// writes them last decides the stored time.
						if (1 == ValueSetFromPlcWithTime(v, pLoopData, nOneValueSize, &e->tTimeOfFirstSample, &e->wMS))
							n = 0;
					}
					else
					{
						n = 0;
					}
					++pDataTypeLoop;
					pLoopData = (byte*)pLoopData + nOneValueSize;
					i = i->pNextNode;
				}
				while (i != null);
				// On a failure it returns 0 early, which leaves nFirstValid at 0.
				if ( n != 1 )
					return n;
            }
			e->nFirstValid++;
			return n;
		}

		/// <summary>
		/// Has the same walk and the same 1/0 result as BeginLogFrame, but does not check bBegin
		/// and does not reset noOfValuesGroups, so it can run outside a begun log.
		/// </summary>
		internal static int AddLAValue(COnlValuesLogicAnalyser* e, void*  pValues, int nOneValueSize, uint* pDataType, int noOfValues)
		{
			__POSITION* i;
			uint* pDataTypeLoop;
			void* pLoopData;
			int bContinue;
			COnlValue* v;

			bContinue = 1;
			i = e->pLGO;
			if ( i != null )
			{
				pLoopData = pValues;
				pDataTypeLoop = pDataType;
				do
				{
					if ( i == null )
					{
						AfxThrowInvalidArgException();
						break;
					}
					v = i->value;
					if ( v->pDataType == *pDataTypeLoop )
					{
						if (ValueSetFromPlc(v, pLoopData, nOneValueSize) == 1)
							bContinue = 0;
					}
					else
					{
						bContinue = 0;
					}
					++pDataTypeLoop;
					pLoopData = (byte*)pLoopData + nOneValueSize;
					i = i->pNextNode;
				}
				while ( i != null );
			}
			return bContinue;
		}

		/// <summary>
		/// Writes one sample into every value and counts it in nFirstValid. It refuses with 0 once
		/// the counter reaches nMaximumNumberOfSamples; a maximum of 0 means no limit. With a
		/// maximum of 100, the call made when nFirstValid is 100 returns 0 before reading any data.
		/// </summary>
		internal static int AddLASample(COnlValuesLogicAnalyser* e, void* pValues, int nOneValueSize, uint* pDataType)
		{
			__POSITION* i;
			int bContinue = 1;
			uint* pDataTypeLoop;
			void* pLoopData;
			int nMaximumNrOfSamples;
			COnlValue* v;

			nMaximumNrOfSamples = e->nMaximumNumberOfSamples;
			if ( nMaximumNrOfSamples != 0 && e->nFirstValid >= nMaximumNrOfSamples )
				return 0;
			i = e->pLGO;
			if ( i != null )
			{
				pLoopData = pValues;
				pDataTypeLoop = pDataType;
				do
				{
					if ( i == null)
					{
						AfxThrowInvalidArgException();
						break;
					}
                    v = i->value;
					if ( v->pDataType == *pDataTypeLoop )
					{
						if ( 1 == ValueSetFromPlc(v, pLoopData, nOneValueSize) )
							bContinue = 0;
					}
					else
					{
						bContinue = 0;
					}
                    ++pDataTypeLoop;
                    pLoopData = (byte*)pLoopData + nOneValueSize;
					i = i->pNextNode;
				}
				while ( i != null );
				// A failed node returns 0 here, so the counter only counts samples in which every
				// node was written.
				if ( bContinue != 1 )
					return bContinue;
			}
			// This is the counter tested above against the maximum and reset by
			// SetupTimeBaseOnFirstRecord.
			e->nFirstValid++;
			return bContinue;
		}

		/// <summary>
		/// Each GcRoot struct holds a GCHandle converted to an int. Assign replaces the target of
		/// the existing handle instead of allocating a new one. GCHandle.FromIntPtr throws on a
		/// zero value, so Assign and Get need a slot whose handle has not been freed.
		/// </summary>
		internal static GcRootString* GcRootStringAssign(GcRootString* e, string t)
		{
			GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(int*)e));
			handle.Target = t;
			return e;
		}

		internal static string GcRootStringGet(GcRootString* e)
		{
			GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(int*)e));
			return (string)handle.Target;
		}

		/// <summary>
		/// Frees the handle and then writes 0 to the slot. After this the slot counts as empty, and
		/// Assign or Get on it would hit the zero-value case.
		/// </summary>
		internal static void GcRootValuesWrapperFree(GcRootValuesWrapper* e)
		{
			GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(int*)e));
			handle.Free();
			*(int*)e = 0;
		}

		internal static GcRootValuesWrapper* GcRootValuesWrapperAssign(GcRootValuesWrapper* e, Syritia.Solvador.OnlValuesManagedWrapper t)
		{
			GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(int*)e));
			handle.Target = t;
			return e;
		}

		internal static Syritia.Solvador.OnlValuesManagedWrapper GcRootValuesWrapperGet(GcRootValuesWrapper* e)
		{
			GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(int*)e));
			return (Syritia.Solvador.OnlValuesManagedWrapper)handle.Target;
		}

		internal static void GcRootSubscriptionFree(GcRootSubscription* e)
		{
			GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(int*)e));
			handle.Free();
			*(int*)e = 0;
		}

		internal static GcRootSubscription* GcRootSubscriptionAssign(GcRootSubscription* e, Syritia.Online.Services.IOnlineSubscription2 t)
		{
			GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(int*)e));
			handle.Target = t;
			return e;
		}

		internal static Syritia.Online.Services.IOnlineSubscription2 GcRootSubscriptionGet(GcRootSubscription* e)
		{
			GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(int*)e));
			return (Syritia.Online.Services.IOnlineSubscription2)handle.Target;
		}

		/// <summary>
		/// Does the same as GcRootSubscriptionGet; both cast the handle target to the subscription
		/// interface.
		/// </summary>
		internal static Syritia.Online.Services.IOnlineSubscription2 GcRootSubscriptionDereference(GcRootSubscription* e)
		{
			GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(int*)e));
			return (Syritia.Online.Services.IOnlineSubscription2)handle.Target;
		}

		internal static void GcRootNotificationHandlerFree(GcRootNotificationHandler* e)
		{
			GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(int*)e));
			handle.Free();
			*(int*)e = 0;
		}

		internal static GcRootNotificationHandler* GcRootNotificationHandlerAssign(GcRootNotificationHandler* e, EventHandler<Syritia.Online.Services.OnlineNotification2EventArgs> t)
		{
			GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(int*)e));
			handle.Target = t;
			return e;
		}

		internal static EventHandler<Syritia.Online.Services.OnlineNotification2EventArgs> GcRootNotificationHandlerGet(GcRootNotificationHandler* e)
		{
			GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(int*)e));
			return (EventHandler<Syritia.Online.Services.OnlineNotification2EventArgs>)handle.Target;
		}

		internal static void GcRootStringFree(GcRootString* e)
		{
			GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(int*)e));
			handle.Free();
			*(int*)e = 0;
		}

		/// <summary>
		/// The value map is destroyed through the generic pointer-map routine, so its layout must
		/// match CMapPtrToPtr.
		/// </summary>
		internal static void OnlValueMapDestroy(OnlValueMap* e)
		{
			MapDestroy((CMapPtrToPtr*)e);
		}

		internal static int VariableStatusSetResource(COnlValuesVariableStatus* e, COnlResource* pOnlResource)
		{
			e->pOnlResource = pOnlResource;
			return 0;
		}

		/// <summary>
		/// Creates a value object, initialises it for the given variable, and stores it in
		/// mapValues keyed by its own address. It returns 0 and sets *pOnlValue and bModified only
		/// on success. If allocation or initialisation fails, the starting failure code is returned
		/// and *pOnlValue is left untouched.
		/// </summary>
		internal static int VariableStatusAddVariable(COnlValuesVariableStatus* e, int hVar, sbyte* sourceLabel, sbyte* pszInstancePath, uint ulDataTypeHandle, uint ulRootDataTypeHandle, int zDataTypeKind, uint ulLength, byte byBlockTypeHandle, ATL.CStringT* sAddress, COnlValue** pOnlValue, ushort nImplicitAddress, int bBreakPointSet)
		{
			COnlValue* pValue;
			int hResult = -2147467259;
			// The 116-byte size must match the layout ValueConstruct expects.
			COnlValue* pMemory = (COnlValue*)OperatorNew(116u);
			bool bConstructed = false;
			try
			{
				// If OperatorNew returns null, pValue stays null and the initialise branch below
				// is skipped.
				if (pMemory != null)
					pValue = ValueConstruct(pMemory);
				else
					pValue = null;
				bConstructed = true;
			}
			finally
			{
				// bConstructed is still false only if ValueConstruct threw, so the raw memory is
				// released in that case and the exception keeps propagating.
				if (!bConstructed)
					OperatorDelete(pMemory);
			}
			// ValueInitialize is only called on a constructed value, and a negative result counts
			// as failure.
			if (pValue != null && ValueInitialize(pValue, hVar, pszInstancePath, ulDataTypeHandle, ulRootDataTypeHandle, zDataTypeKind, ulLength, byBlockTypeHandle, sAddress, e->pOnlResource, nImplicitAddress) >= 0)
			{
				// bChanged is set only when the breakpoint flag actually changes, so readers of
				// that flag see only real changes.
				if (pValue->bBreakPointSet != bBreakPointSet)
				{
					pValue->bBreakPointSet = (sbyte)bBreakPointSet;
					pValue->bChanged = 1;
				}
				*MapSetAt((CMapPtrToPtr*)&e->mapValues, pValue) = pValue;
				*pOnlValue = pValue;
				// bModified marks the variable set as changed for code that later reads this flag.
				e->bModified = 1;
				hResult = 0;
			}
			return hResult;
		}

		/// <summary>
		/// The COnlProtocol overloads from here on never read e and return fixed values. Operations
		/// return a negative code, state queries return 0 or false, and a few actions return 0. The
		/// COnlRemoteDebugIf overloads further down forward the same operations to the managed
		/// adapter.
		/// </summary>
		internal static bool IsPermitted(COnlProtocol* e, Syritia.RemotingUI.RemotingUIAccessControlListAction id)
		{
			return true;
		}

		internal static bool IsSecureLoggedIn(COnlProtocol* e)
		{
			return false;
		}

		internal static bool SecureLogin(COnlProtocol* e, ATL.CStringT* user, ATL.CStringT* role)
		{
			return false;
		}

		internal static void SecureLogout(COnlProtocol* e)
		{
		}

		internal static int GetFileTransferState(COnlProtocol* e, sbyte* srcfile, sbyte* filename, int* percent, bool* finished)
		{
			return -2147467263;
		}

		internal static int Continue(COnlProtocol* e)
		{
			return -2147467263;
		}

		internal static int StepOver(COnlProtocol* e)
		{
			return -2147467263;
		}

		internal static int StepInto(COnlProtocol* e)
		{
			return -2147467263;
		}

		internal static int ColdStart(COnlProtocol* e)
		{
			return -2147467263;
		}

		internal static int WarmStart(COnlProtocol* e)
		{
			return -2147467263;
		}

		internal static int HotStart(COnlProtocol* e)
		{
			return -2147467263;
		}

		internal static int GetBreakpointLocation(COnlProtocol* e, int* pDataInstance, int* pCodeInstance, int* pHandle, ref string ppWorksheetName, ref string ppInstancePath)
		{
			return -2147467263;
		}

		internal static int GetDeviceDescription(COnlProtocol* e, Syritia.Solvador.Common.DeviceDescription pDeviceDescription)
		{
			return -2147467263;
		}

		internal static void SetProjectComparisonRequired(COnlProtocol* e)
		{
		}

		internal static int Download(COnlProtocol* e, TransmissionMode* zTransmission, bool bWithProgress)
		{
			return -2147467263;
		}

		internal static int WriteValue(COnlProtocol* e, COnlValue* pValue, ATL.CStringT* sValue)
		{
			return -2147467263;
		}

		internal static Syritia.MPOnline.MPOnlineAdapter GetAdapter(COnlProtocol* e)
		{
			return null;
		}

		/// <summary>
		/// Destroys the caller's file-name string before returning, so the caller must not use
		/// sFileName after the call.
		/// </summary>
		internal static int SendFile(COnlProtocol* e, ATL.CStringT* sFileName)
		{
			StringDestroy(sFileName);
			return -2147467263;
		}

		internal static int Stop(COnlProtocol* e)
		{
			return -2147467263;
		}

		internal static int ImageOnPlc(COnlProtocol* e)
		{
			return 0;
		}

		internal static int ActivateBootProject(COnlProtocol* e)
		{
			return 0;
		}

		internal static int DeleteBootProject(COnlProtocol* e)
		{
			return 0;
		}

		internal static int IsRunning(COnlProtocol* e)
		{
			return 0;
		}

		internal static int IsStopped(COnlProtocol* e)
		{
			return 0;
		}

		internal static int IsDownloadChangesCapable(COnlProtocol* e)
		{
			return 0;
		}

		internal static int BreakpointsSupported(COnlProtocol* e)
		{
			return 0;
		}

		internal static int CheckForDownloadChanges(COnlProtocol* e)
		{
			return 0;
		}

		/// <summary>
		/// Sets both outputs to empty before failing, so callers that read them after an error find
		/// a zero length and a null buffer.
		/// </summary>
		internal static int ReadFile(COnlProtocol* e, sbyte* filename, int* dataLength, byte** ppDataList, bool bShowErrorMessage)
		{
			*dataLength = 0;
			*ppDataList = null;
			return -2147467263;
		}

		internal static int ShowInfoDialog(COnlProtocol* e, ref bool bResetAllBreakpoints)
		{
			return -2147467263;
		}

		internal static int ShowResetDialog(COnlProtocol* e, ref bool bResetAllBreakpoints)
		{
			return -2147467263;
		}

		internal static uint GetCombinedServerStates(COnlProtocol* e)
		{
			return 0u;
		}

		internal static int OverwriteVariables(COnlProtocol* e, OverwriteValueList* overWriteList)
		{
			return -2147467263;
		}

		internal static int ClearOverwriteList(COnlProtocol* e)
		{
			return -2147467263;
		}

		/// <summary>
		/// Like SendFile, this destroys the string passed in, so variableName belongs to this call
		/// afterwards.
		/// </summary>
		internal static int ReleaseForce(COnlProtocol* e, ATL.CStringT* variableName)
		{
			StringDestroy(variableName);
			return -2147467263;
		}

		internal static int ForceVariables(COnlProtocol* e, ForceValueList* ForceList)
		{
			return -2147467263;
		}

		internal static int ClearForceList(COnlProtocol* e)
		{
			return -2147467263;
		}

		internal static int RestoreRetainVariables(COnlProtocol* e)
		{
			return -2147467263;
		}

		internal static int CancelRestoreRetainVariables(COnlProtocol* e)
		{
			return -2147467263;
		}

		internal static bool IsRestoreRetainPending(COnlProtocol* e)
		{
			return false;
		}

		internal static int ResetAllBreakpoints(COnlProtocol* e)
		{
			return -2147467263;
		}

		internal static int ResetBreakpoint(COnlProtocol* e, ATL.CStringT* assemblyName, ATL.CStringT* sourceFile, int line, int column)
		{
			return -2147467263;
		}

		internal static int SetBreakpoint(COnlProtocol* e, ATL.CStringT* assemblyName, ATL.CStringT* sourceFile, int line, int column)
		{
			return -2147467263;
		}

		internal static int GetBreakpoints(COnlProtocol* e, ATL.CStringT* sSourceFile, std.BreakpointList* listOfBreakpoints)
		{
			return -2147467263;
		}

		internal static int StartLogicAnalyser(COnlProtocol* e)
		{
			return -2147467263;
		}

		internal static int StopLogicAnalyser(COnlProtocol* e)
		{
			return -2147467263;
		}

		internal static int ResetLogicAnalyser(COnlProtocol* e)
		{
			return -2147467263;
		}

		internal static int CompareProjectWithServer(COnlProtocol* e, bool download)
		{
			return -2147467263;
		}

		internal static int GetProjectCrc(COnlProtocol* e, ref uint uProjectCrc)
		{
			return -2147467263;
		}

		internal static int SetAllowRealtimeViolationDuringOnlineChange(COnlProtocol* e, bool allowed)
		{
			return -2147467263;
		}

		internal static string GetPlcProjectName(COnlProtocol* e)
		{
			return string.Empty;
		}

		internal static void AdvisePlcProjectChanged(COnlProtocol* e)
		{
		}

		internal static void UnadvisePlcProjectChanged(COnlProtocol* e)
		{
		}

		internal static int LogicAnalyserSupported(COnlProtocol* e)
		{
			return 0;
		}

		internal static Syritia.Online.Services.IOnlineSubscription2 CreateSubscription(COnlProtocol* e, string name)
		{
			return null;
		}

		/// <summary>
		/// Returns a different negative code from the one the surrounding overloads return, and it
		/// leaves every output parameter unwritten.
		/// </summary>
		internal static int GetCorelibInfo(COnlProtocol* e, ref ulong codeBase, ref ulong dataBase, ref uint corelibSign, bool* compileAndLinkNecessary)
		{
			return -2147467259;
		}

		internal static int SetCorelib(COnlProtocol* e, ATL.CStringT* corelibPathName, uint corelibSignature)
		{
			return 0;
		}

		internal static bool HasSecureCredentials(COnlProtocol* e)
		{
			return false;
		}

		internal static bool IsSecureConnection(COnlProtocol* e)
		{
			return false;
		}

		/// <summary>
		/// Loads the resource's instance info the first time it is needed, when its root is still
		/// null. It then rebuilds listOfCodeInstances from that root on every call. The returned
		/// pointer points into e, so it is only valid while the resource lives, and each later call
		/// rebuilds the list it points to.
		/// </summary>
		internal static CUtlListOfCodeInstances* GetListOfCodeInstances(COnlResource* e)
		{
			if (InstanceInfoRootGet(&e->instanceInfo) == null)
				ResourceLoadInstanceInfo(e);
			CodeInstancesBuild(&e->listOfCodeInstances, &e->sResourceName, InstanceInfoRootGet(&e->instanceInfo));
			return &e->listOfCodeInstances;
		}

		/// <summary>
		/// The COnlRemoteDebugIf overloads reach the adapter through the GcRoot in e-&gt;adapter.
		/// Most of them turn a false result from the adapter into the negative failure code, and a
		/// true result into 0.
		/// </summary>
		internal static Syritia.MPOnline.MPOnlineAdapter GetAdapter(COnlRemoteDebugIf* e)
		{
			return GcRootAdapterGet(&e->adapter);
		}

		internal static void SetProjectComparisonRequired(COnlRemoteDebugIf* e)
		{
			GcRootAdapterDereference(&e->adapter).ProjectComparisonRequired = true;
		}

		/// <summary>
		/// Continue, StepOver, StepInto and the three Start variants all map the adapter's bool to
		/// 0 for success or the failure code. They do not catch exceptions.
		/// </summary>
		internal static int Continue(COnlRemoteDebugIf* e)
		{
			int hResult = 0;
			if (!GcRootAdapterDereference(&e->adapter).Continue())
				hResult = -2147467259;
			return hResult;
		}

		internal static int StepOver(COnlRemoteDebugIf* e)
		{
			int hResult = 0;
			if (!GcRootAdapterDereference(&e->adapter).StepOver())
				hResult = -2147467259;
			return hResult;
		}

		internal static int StepInto(COnlRemoteDebugIf* e)
		{
			int hResult = 0;
			if (!GcRootAdapterDereference(&e->adapter).StepInto())
				hResult = -2147467259;
			return hResult;
		}

		internal static int ColdStart(COnlRemoteDebugIf* e)
		{
			int hResult = 0;
			if (!GcRootAdapterDereference(&e->adapter).Start(Syritia.Online.Services.StartMode.Cold))
				hResult = -2147467259;
			return hResult;
		}

		internal static int WarmStart(COnlRemoteDebugIf* e)
		{
			int hResult = 0;
			if (!GcRootAdapterDereference(&e->adapter).Start(Syritia.Online.Services.StartMode.Warm))
				hResult = -2147467259;
			return hResult;
		}

		internal static int HotStart(COnlRemoteDebugIf* e)
		{
			int hResult = 0;
			if (!GcRootAdapterDereference(&e->adapter).Start(Syritia.Online.Services.StartMode.Hot))
				hResult = -2147467259;
			return hResult;
		}

		/// <summary>
		/// Unlike its neighbours, Stop does not call the adapter and always returns the fixed
		/// negative code.
		/// </summary>
		internal static int Stop(COnlRemoteDebugIf* e)
		{
			return -2147467263;
		}

		internal static int GetDeviceDescription(COnlRemoteDebugIf* e, Syritia.Solvador.Common.DeviceDescription pDeviceDescription)
		{
			int hResult = -2147467259;
			if (GcRootAdapterDereference(&e->adapter).GetDeviceDescription(pDeviceDescription))
				hResult = 0;
			return hResult;
		}

		/// <summary>
		/// ImageOnPlc, ActivateBootProject and DeleteBootProject return 1 or 0 instead of a status
		/// code, so callers test them as booleans.
		/// </summary>
		internal static int ImageOnPlc(COnlRemoteDebugIf* e)
		{
			int nResult = 0;
			if (GcRootAdapterDereference(&e->adapter).ImageOnPLC())
				nResult = 1;
			return nResult;
		}

		internal static int ActivateBootProject(COnlRemoteDebugIf* e)
		{
			int nResult = 0;
			if (GcRootAdapterDereference(&e->adapter).ActivateBootProject())
				nResult = 1;
			return nResult;
		}

		internal static int DeleteBootProject(COnlRemoteDebugIf* e)
		{
			int nResult = 0;
			if (GcRootAdapterDereference(&e->adapter).DeleteBootProject())
				nResult = 1;
			return nResult;
		}

		/// <summary>
		/// Running means the low four bits of the combined server state equal 3. A state of 0x4003
		/// counts as running, while 0x4007 does not.
		/// </summary>
		internal static int IsRunning(COnlRemoteDebugIf* e)
		{
			int nResult = 0;
			if ((GcRootAdapterDereference(&e->adapter).GetCombinedServerStates() & 15u) == 3u)
				nResult = 1;
			return nResult;
		}

		/// <summary>
		/// Stopped means the low four bits equal 7, so no single state can be both running and
		/// stopped.
		/// </summary>
		internal static int IsStopped(COnlRemoteDebugIf* e)
		{
			int nResult = 0;
			if ((GcRootAdapterDereference(&e->adapter).GetCombinedServerStates() & 15u) == 7u)
				nResult = 1;
			return nResult;
		}

		internal static int IsDownloadChangesCapable(COnlRemoteDebugIf* e)
		{
			int nResult = 0;
			if (GcRootAdapterDereference(&e->adapter).IsDownloadChangesCapable())
				nResult = 1;
			return nResult;
		}

		internal static int BreakpointsSupported(COnlRemoteDebugIf* e)
		{
			return GcRootAdapterDereference(&e->adapter).BreakpointsSupported ? 1 : 0;
		}

		internal static int CheckForDownloadChanges(COnlRemoteDebugIf* e)
		{
			int nResult = 0;
			if (GcRootAdapterDereference(&e->adapter).CheckForDownloadChanges())
				nResult = 1;
			return nResult;
		}

		internal static void ClearErrors(COnlRemoteDebugIf* e)
		{
			GcRootAdapterDereference(&e->adapter).ClearErrors();
		}

		/// <summary>
		/// Gives the adapter access to the variable name, address and instance path of e through a
		/// wrapper while its info dialog runs. bResetAllBreakpoints receives the adapter's out
		/// value. The method always returns 0.
		/// </summary>
		internal static int ShowInfoDialog(COnlRemoteDebugIf* e, ref bool bResetAllBreakpoints)
		{
			Syritia.Solvador.RemoteDebugIfWrapper wrapper = new Syritia.Solvador.RemoteDebugIfWrapper(e);
			Syritia.MPOnline.MPOnlineAdapter.GetStringHandler instancePathHandler, addressHandler;
			Syritia.MPOnline.MPOnlineAdapter.GetStringHandler variableNameHandler = new Syritia.MPOnline.MPOnlineAdapter.GetStringHandler(wrapper.GetVariableName);
			addressHandler = new Syritia.MPOnline.MPOnlineAdapter.GetStringHandler(wrapper.GetAddress);
			instancePathHandler = new Syritia.MPOnline.MPOnlineAdapter.GetStringHandler(wrapper.GetInstancePath);
			// The handlers are attached before the dialog call so the adapter can request these
			// strings during it.
			GcRootAdapterDereference(&e->adapter).VariableNameRequest += variableNameHandler;
			GcRootAdapterDereference(&e->adapter).AddressRequest += addressHandler;
			GcRootAdapterDereference(&e->adapter).InstancePathRequest += instancePathHandler;
			GcRootAdapterDereference(&e->adapter).ShowInfoDialog(out bResetAllBreakpoints);
			// They are detached afterwards so that later dialogs do not call into a wrapper that
			// has been disposed.
			GcRootAdapterDereference(&e->adapter).VariableNameRequest -= variableNameHandler;
			GcRootAdapterDereference(&e->adapter).AddressRequest -= addressHandler;
			GcRootAdapterDereference(&e->adapter).InstancePathRequest -= instancePathHandler;
			wrapper.Dispose();
			return 0;
		}

		internal static uint GetCombinedServerStates(COnlRemoteDebugIf* e)
		{
			return GcRootAdapterDereference(&e->adapter).GetCombinedServerStates();
		}

		/// <summary>
		/// Any exception from the adapter becomes the failure code here instead of reaching native
		/// callers.
		/// </summary>
		internal static int ClearForceList(COnlRemoteDebugIf* e)
		{
			int hResult = 0;
			try
			{
				GcRootAdapterDereference(&e->adapter).ClearForceList();
			}
			catch (Exception)
			{
				hResult = -2147467259;
			}
			return hResult;
		}

		/// <summary>
		/// The restore is only started when the adapter reports a connection; otherwise the failure
		/// code is returned without calling it. CancelRestoreRetainVariables below uses the same
		/// check.
		/// </summary>
		internal static int RestoreRetainVariables(COnlRemoteDebugIf* e)
		{
			int hResult = -2147467259;
			GcRootAdapter* pAdapter = &e->adapter;
			if (GcRootAdapterDereference(pAdapter).IsConnected())
			{
				GcRootAdapterDereference(pAdapter).RestoreRetainVariables();
				hResult = 0;
			}
			return hResult;
		}

		internal static int CancelRestoreRetainVariables(COnlRemoteDebugIf* e)
		{
			int hResult = -2147467259;
			GcRootAdapter* pAdapter = &e->adapter;
			if (GcRootAdapterDereference(pAdapter).IsConnected())
			{
				GcRootAdapterDereference(pAdapter).CancelRestoreRetainVariables();
				hResult = 0;
			}
			return hResult;
		}

		/// <summary>
		/// Pending means the 16384 bit is set in the combined states. For example, 0x4003 is
		/// pending, and so is a running PLC with that bit set.
		/// </summary>
		internal static bool IsRestoreRetainPending(COnlRemoteDebugIf* e)
		{
			uint uStates;
			bool bPending = false;
			uStates = GcRootAdapterDereference(&e->adapter).GetCombinedServerStates();
			// uint.MaxValue has every bit set, including the pending bit, so that state is ruled
			// out first and is not reported as pending.
			if (uStates != uint.MaxValue && (uStates & 16384u) != 0u)
				bPending = true;
			return bPending;
		}

		/// <summary>
		/// A false result and an exception both give the same failure code.
		/// </summary>
		internal static int ResetAllBreakpoints(COnlRemoteDebugIf* e)
		{
			int hResult = -2147467259;
			try
			{
				if (GcRootAdapterDereference(&e->adapter).ResetAllBreakpoints())
					hResult = 0;
			}
			catch (Exception)
			{
				hResult = -2147467259;
			}
			return hResult;
		}

		internal static int ResetBreakpoint(COnlRemoteDebugIf* e, ATL.CStringT* assemblyName, ATL.CStringT* sourceFile, int line, int column)
		{
			int hResult = -2147467259;
			try
			{
				// The native assembly and source-file buffers are copied into managed strings
				// before the call, so the adapter does not keep pointers into native memory.
				// SetBreakpoint below does the same.
				if (GcRootAdapterDereference(&e->adapter).ResetBreakpoint(new string(StringGetBuffer((ATL.CSimpleStringT*)assemblyName)), new string(StringGetBuffer((ATL.CSimpleStringT*)sourceFile)), line, column))
					hResult = 0;
			}
			catch (Exception)
			{
				hResult = -2147467259;
			}
			return hResult;
		}

		internal static int SetBreakpoint(COnlRemoteDebugIf* e, ATL.CStringT* assemblyName, ATL.CStringT* sourceFile, int line, int column)
		{
			int hResult = -2147467259;
			try
			{
				if (GcRootAdapterDereference(&e->adapter).SetBreakpoint(new string(StringGetBuffer((ATL.CSimpleStringT*)assemblyName)), new string(StringGetBuffer((ATL.CSimpleStringT*)sourceFile)), line, column))
					hResult = 0;
			}
			catch (Exception)
			{
				hResult = -2147467259;
			}
			return hResult;
		}

		/// <summary>
		/// Destroys only the string at the start of the node's Breakpoint value, which must be laid
		/// out so that its first member is that string.
		/// </summary>
		internal static void BreakpointListNodeDestroy(std.BreakpointListNode* e)
		{
			Breakpoint* pBreakpoint = &e->value;
			StringDestroy((ATL.CStringT*)pBreakpoint);
		}

		internal static int CompareProjectWithServer(COnlRemoteDebugIf* e, bool download)
		{
			int hResult;
			if (!GcRootAdapterDereference(&e->adapter).CompareProjectWithServer(download))
				hResult = -2147467259;
			else
				hResult = 0;
			return hResult;
		}

		internal static int SetAllowRealtimeViolationDuringOnlineChange(COnlRemoteDebugIf* e, bool allow)
		{
			int hResult = -2147467259;
			if (GcRootAdapterDereference(&e->adapter).SetAllowRealtimeViolationDuringOnlineChange(allow))
				hResult = 0;
			return hResult;
		}

		internal static string GetPlcProjectName(COnlRemoteDebugIf* e)
		{
			return GcRootAdapterDereference(&e->adapter).GetPlcProjectName();
		}

		/// <summary>
		/// The flag stops the same sink method from being subscribed twice when this is called
		/// again.
		/// </summary>
		internal static void AdvisePlcProjectChanged(COnlRemoteDebugIf* e)
		{
			if (e->bPlcProjectChangedAdvised == 0)
			{
				GcRootAdapterDereference(&e->adapter).PlcProjectChanged += new EventHandler(GcRootEventSinkGet(&e->eventSink).PlcProjectChanged);
				e->bPlcProjectChangedAdvised = 1;
			}
		}

		internal static void UnadvisePlcProjectChanged(COnlRemoteDebugIf* e)
		{
			if (e->bPlcProjectChangedAdvised != 0)
			{
				// Removal uses a new delegate to the same method of the same sink object, which
				// matches the one added because delegate equality compares target and method.
				GcRootAdapterDereference(&e->adapter).PlcProjectChanged -= new EventHandler(GcRootEventSinkGet(&e->eventSink).PlcProjectChanged);
				e->bPlcProjectChangedAdvised = 0;
			}
		}

		internal static int LogicAnalyserSupported(COnlRemoteDebugIf* e)
		{
			return GcRootAdapterDereference(&e->adapter).LogicAnalyserSupported() ? 1 : 0;
		}

		internal static Syritia.Online.Services.IOnlineSubscription2 CreateSubscription(COnlRemoteDebugIf* e, string name)
		{
			return GcRootAdapterDereference(&e->adapter).CreateSubscription(name);
		}

		/// <summary>
		/// Returns true only when secure login is enabled and both the stored user and role are
		/// non-empty; a null or empty value for either gives false.
		/// </summary>
		internal static bool HasSecureCredentials(COnlRemoteDebugIf* e)
		{
			bool bResult = false;
			if (e->bSecureLoginEnabled != 0 && !string.IsNullOrEmpty(GcRootStringGet(&e->sSecureUser)) && !string.IsNullOrEmpty(GcRootStringGet(&e->sSecureRole)))
				bResult = true;
			return bResult;
		}

		/// <summary>
		/// These three methods check for a live adapter target first. Without an adapter,
		/// IsPermitted and IsSecureLoggedIn return false and SecureLogout does nothing.
		/// </summary>
		internal static bool IsPermitted(COnlRemoteDebugIf* e, Syritia.RemotingUI.RemotingUIAccessControlListAction id)
		{
			bool bPermitted;
			GcRootAdapter* pAdapter = &e->adapter;
			if (GcRootAdapterGet(pAdapter) != null)
				bPermitted = GcRootAdapterDereference(pAdapter).IsPermitted(id);
			else
				bPermitted = false;
			return bPermitted;
		}

		internal static bool IsSecureLoggedIn(COnlRemoteDebugIf* e)
		{
			bool bLoggedIn;
			GcRootAdapter* pAdapter = &e->adapter;
			if (GcRootAdapterGet(pAdapter) != null)
				bLoggedIn = GcRootAdapterDereference(pAdapter).IsSecureLoggedIn();
			else
				bLoggedIn = false;
			return bLoggedIn;
		}

		internal static void SecureLogout(COnlRemoteDebugIf* e)
		{
			GcRootAdapter* pAdapter = &e->adapter;
			if (GcRootAdapterGet(pAdapter) != null)
				GcRootAdapterDereference(pAdapter).SecureLogout();
		}
    }
}
