/*
 * Keeps address ranges in four separate lists, named for user memory, read-only system memory,
 * read-write system memory and shared memory. Each Add overload builds a CDataArea from a start, a
 * length and an optional method or redundant link, then passes it with the memory type to another
 * Add overload. Get scans the list for a memory type to find the range that holds an address. Sort
 * orders each list by start address and records that in m_bSorted. ReleaseResources ends the
 * object's life.
 */
using System;
using System.Reflection;
using System.Reflection.Emit;
using Mono.Cecil;
using Mono.Cecil.Cil;
using System.Collections;
using Syritia.Internal.Compiler;
using System.Runtime.InteropServices;
using Syritia.Solvador.CilGenerator;

internal partial class CDataAreas
{
	// Variables
	private ArrayList m_pUserMemory;
	private ArrayList m_pSystemMemoryReadOnly;
	private ArrayList m_pSystemMemoryReadWrite;
	private ArrayList m_pSharedMemory;
	/// <summary>
	/// Set to true by Sort and read by IsDataSorted.
	/// </summary>
	private Boolean m_bSorted;
	private MSILv2ErrorManager m_pErrorManager;

	// Methods
	public CDataAreas(MSILv2ErrorManager a_pErrorManager)
	{
		this.m_pUserMemory = null;
		this.m_pSystemMemoryReadOnly = null;
		this.m_pSystemMemoryReadWrite = null;
		this.m_pSharedMemory = null;
		this.m_bSorted = false;
		this.m_pErrorManager = a_pErrorManager;
		this.m_pUserMemory = new ArrayList();
		this.m_pSystemMemoryReadOnly = new ArrayList();
		this.m_pSystemMemoryReadWrite = new ArrayList();
		this.m_pSharedMemory = new ArrayList();
	}

	public void Add(Int32 a_zMemType, Int32 a_nStart, Int32 a_nLength, MethodInfo a_pMethodInfo, CDataArea a_pRedundantData)
	{
		CDataArea pDataArea = new CDataArea(a_pRedundantData, a_nStart, a_nLength, a_pMethodInfo);
		this.Add(a_zMemType, pDataArea);
	}

	public void Add(Int32 a_zMemType, Int32 a_nStart, Int32 a_nLength, MethodInfo a_pMethodInfo)
	{
		CDataArea pDataArea = new CDataArea(a_nStart, a_nLength, a_pMethodInfo);
		this.Add(a_zMemType, pDataArea);
	}

	public void Add(Int32 a_zMemType, Int32 a_nStart, Int32 a_nLength)
	{
		CDataArea pDataArea = new CDataArea(a_nStart, a_nLength);
		this.Add(a_zMemType, pDataArea);
	}

	public Int32 Get(Int32 a_zMemType, Int32 a_Address, ref CDataArea a_ppDataArea)
	{
		Int32 i;
		Int32 nStartAddress;
		ArrayList pData;
		CDataArea pCurDataArea;
		Int32 hRes;

		// Starts as a failure code and becomes 0 only when some area contains the address.
		hRes = unchecked((Int32) 0x80004005);
		pData = this.Get(a_zMemType);
		// A null list, like an empty list or no match, leaves a_ppDataArea untouched and returns
		// the failure code.
		if (pData != null)
		{
			i = 0;
			if (0 < pData.Count)
			{
				do
				{
					pCurDataArea = (CDataArea) pData[i];
					nStartAddress = pCurDataArea.startAddress;
					// Bounds are half-open: start 100 and length 8 match addresses 100 to 107 but
					// not 108. The loop does not stop at a match, so with overlapping ranges the
					// last matching area in list order is returned.
					if (a_Address >= nStartAddress && a_Address < pCurDataArea.length + nStartAddress)
					{
						a_ppDataArea = pCurDataArea;
						hRes = 0;
					}
					i = i + 1;
				}
				while (i < pData.Count);
			}
		}

		return hRes;
	}

	private void Sort()
	{
		CCompareDataAreas comparer = new CCompareDataAreas();
		this.m_pUserMemory.Sort(comparer);
		this.m_pSystemMemoryReadOnly.Sort(comparer);
		this.m_pSystemMemoryReadWrite.Sort(comparer);
		this.m_pSharedMemory.Sort(comparer);
		this.m_bSorted = true;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	private Boolean IsDataSorted()
	{
		return this.m_bSorted;
	}

	public void ReleaseResources()
	{
		// Finalization is suppressed first, so the collector does not run Finalize again after it
		// is called here directly.
		GC.SuppressFinalize(this);
		this.Finalize();
	}
}
