/*
 * Serializable progress record with output text, a percent value and a continue-compilation flag.
 */
using System;
using System.Reflection.Emit;
using Mono.Cecil;
using Mono.Cecil.Cil;
using Syritia.Internal.Compiler;

[Serializable]
public class plcScgExecCgInfo
{
	// Variables
	public String sOutputBuf;
	public Int32 nPercents;
	public Int32 nContinueCompilation;
}
