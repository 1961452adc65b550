/*
 * Orders CDataArea objects by ascending startAddress for ArrayList sorting.
 */
using System;
using System.Collections;

internal class CCompareDataAreas : IComparer
{
	// Methods
	public virtual Int32 Compare(Object x, Object y)
	{
		return ((CDataArea) x).startAddress - ((CDataArea) y).startAddress;
	}
}
