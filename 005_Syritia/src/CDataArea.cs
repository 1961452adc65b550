/*
 * Holds one address range, given by startAddress and length, with optional links to a field, a
 * method and another CDataArea in pRedundantData. The constructors differ only in which of these
 * links they set. Every constructor leaves bIsRetain false and sets any link it does not take to
 * null. CDataAreas matches an address to an area when the address lies in the half-open range from
 * startAddress to startAddress + length.
 */
using System;
using Syritia.Solvador.CilGenerator;
using System.Reflection;

internal class CDataArea
{
	// Variables
	public Int32 startAddress;
	/// <summary>
	/// Number of addresses covered, so an area starting at 100 with length 8 covers 100 through
	/// 107.
	/// </summary>
	public Int32 length;
	public FieldInfo field;
	public MethodInfo method;
	public Boolean bIsRetain;
	public CDataArea pRedundantData;

	// Methods
	public CDataArea(CDataArea a_pRedundantData, Int32 a_nStartAddress, Int32 a_nLength, MethodInfo a_MethodInfo)
	{
		this.startAddress = a_nStartAddress;
		this.length = a_nLength;
		this.field = null;
		this.method = a_MethodInfo;
		this.bIsRetain = false;
		this.pRedundantData = a_pRedundantData;
	}

	public CDataArea(Int32 a_nStartAddress, Int32 a_nLength, FieldInfo a_fieldInfo, MethodInfo a_MethodInfo)
	{
		this.startAddress = a_nStartAddress;
		this.length = a_nLength;
		this.field = a_fieldInfo;
		this.method = a_MethodInfo;
		this.bIsRetain = false;
		this.pRedundantData = null;
	}

	public CDataArea(Int32 a_nStartAddress, Int32 a_nLength, MethodInfo a_MethodInfo)
	{
		this.startAddress = a_nStartAddress;
		this.length = a_nLength;
		this.field = null;
		this.method = a_MethodInfo;
		this.bIsRetain = false;
		this.pRedundantData = null;
	}

	public CDataArea(Int32 a_nStartAddress, Int32 a_nLength, FieldInfo a_fieldInfo)
	{
		this.startAddress = a_nStartAddress;
		this.length = a_nLength;
		this.field = a_fieldInfo;
		this.method = null;
		this.bIsRetain = false;
		this.pRedundantData = null;
	}

	public CDataArea(Int32 a_nStartAddress, Int32 a_nLength)
	{
		this.startAddress = a_nStartAddress;
		this.length = a_nLength;
		this.field = null;
		this.method = null;
		this.bIsRetain = false;
		this.pRedundantData = null;
	}

	public CDataArea()
	{
		this.startAddress = 0;
		this.length = 0;
		this.field = null;
		this.method = null;
		this.bIsRetain = false;
		this.pRedundantData = null;
	}
}
