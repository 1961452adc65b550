/*
 * Holds a type name string and a flag named b_isOPC.
 */
using System;
using System.Reflection.Emit;
using Syritia.Solvador.CilGenerator;

public class VarDescCSV
{
	// Variables
	public String pType;
	public Boolean b_isOPC;
}
