/*
 * Keeps a list of data instances with lookups by instance number, by position and by code instance
 * number, plus a default task name read from a native record. Lookups scan the list in order and
 * return null when nothing fits, so callers must check the result. The constructor starts with
 * empty lists and the initialized flag false; IsInitialized only reports that flag. Each shown
 * method that returns Int32 returns 0.
 */
using System;
using System.Collections.Generic;
using Syritia.Solvador;
using Syritia.Solvador.CilGenerator;
using System.Runtime.InteropServices;

public class CUtlDataInstanceList
{
	// Variables
	private List<CUtlDataInstance> m_zListOfDataInstances;
	private List<UInt32> m_zListOfProgInstNum;
	private List<UInt32> m_zListOfFunctInstNum;
	private String m_sDefaultTaskName;
	private Boolean m_bInitialized;
	private Int32 bExistFunctInstFile;

	// Methods
	public CUtlDataInstanceList()
	{
		this.m_bInitialized = false;
		this.bExistFunctInstFile = 0;
		this.m_zListOfDataInstances = new List<CUtlDataInstance>();
		this.m_zListOfProgInstNum = new List<UInt32>();
		this.m_zListOfFunctInstNum = new List<UInt32>();
	}

	[return: MarshalAs(UnmanagedType.U1)]
	public Boolean IsInitialized()
	{
		return this.m_bInitialized;
	}

	/// <summary>
	/// Returns the first instance whose number equals ulDataInstanceNum, or null if none does.
	/// </summary>
	public CUtlDataInstance GetDataInstanceByNum(UInt32 ulDataInstanceNum)
	{
		CUtlDataInstance pDataInst = null;
		for (Int32 i = 0; i < this.m_zListOfDataInstances.Count; i++)
		{
			CUtlDataInstance zDInst = this.m_zListOfDataInstances[i];
			if (ulDataInstanceNum == zDInst.GetDataInstanceNum())
			{
				pDataInst = zDInst;
				break;
			}
		}

		return pDataInst;
	}

	public CUtlDataInstance GetDataInstanceByIndex(UInt32 ulIndex)
	{
		CUtlDataInstance pDataInst = null;
		// The index is unsigned, so it cannot be negative; an index equal to or larger than Count
		// yields null instead of an exception.
		if (ulIndex < this.m_zListOfDataInstances.Count)
		{
			pDataInst = this.m_zListOfDataInstances[(Int32) ulIndex];
		}
		return pDataInst;
	}

	/// <summary>
	/// Appends every matching instance to the caller's list without clearing it first; the result
	/// is 0 whether or not anything matched.
	/// </summary>
	public Int32 GetDataInstanceByCodeInstanceNum(List<CUtlDataInstance> zListOfDataInstances, UInt32 ulCodeInstanceNum)
	{
		Int32 i;
		CUtlDataInstance zDInst;

		i = 0;
		if (0 < this.m_zListOfDataInstances.Count)
		{
			do
			{
				zDInst = this.m_zListOfDataInstances[i];
				if (zDInst.GetCodeInstanceNum() == ulCodeInstanceNum)
				{
					zListOfDataInstances.Add(zDInst);
				}
				i = i + 1;
			}
			while (i < this.m_zListOfDataInstances.Count);
		}

		return 0;
	}

	public unsafe Int32 AddDefaultTaskName(NativeRecord* sTaskName)
	{
		// Copies the native record's text into a new managed string, replacing any earlier default
		// task name.
		this.m_sDefaultTaskName = new String(NativeMethods.GetText((ATL.NativeRecordBase*) sTaskName));
		return 0;
	}

	public UInt32 GetNumOfDataInstances()
	{
		return (UInt32) this.m_zListOfDataInstances.Count;
	}
}
