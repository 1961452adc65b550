/*
 * Serializable error report with a message, worksheet, source label, help id, and warning and
 * extra-report flags as integers.
 */
using System;
using System.Reflection.Emit;
using Mono.Cecil;
using Mono.Cecil.Cil;

[Serializable]
public class plcScgErrReport
{
	// Variables
	public String sMessage;
	public String sWorksheetName;
	public String sSourceLabel;
	public UInt32 ulHelpID;
	public Int32 nIsWarning;
	public Int32 nAdditionalErrReport;
}
