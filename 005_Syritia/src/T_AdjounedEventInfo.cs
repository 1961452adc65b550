/*
 * Pairs a MethodInfo with the Type stored as its task type.
 */
using System;
using System.Reflection;
using System.Reflection.Emit;
using Syritia.Internal.Compiler;

public class T_AdjounedEventInfo
{
	// Variables
	public MethodInfo pMethod;
	public Type pTaskType;
}
