/*
 * Pairs an access path string with a numeric data type handle.
 */
using System;
using Syritia.Solvador.CilGenerator;

public class RedundantVariable
{
	// Variables
	public String accessPath;
	public UInt32 dataTypeHandle;
}
