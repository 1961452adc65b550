/*
 * Pairs an emitted field's FieldBuilder with a length value.
 */
using System;
using System.Reflection.Emit;
using Mono.Cecil;
using Mono.Cecil.Cil;

public class StNetVar
{
	// Variables
	public FieldBuilder pSNVFieldBuilder;
	public Int32 nLength;
}
