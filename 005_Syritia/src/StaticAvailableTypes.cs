/*
 * Static slots for one MethodInfo and two Type values, null until assigned.
 */
using System;
using System.Reflection;

internal class MSILv2MethodInfo
{
	// Variables
	public static MethodInfo ArrayCopy;
}

internal class StaticAvailableTypes
{
	// Variables
	public static Type pAny;
	public static Type pRefAny;
}
