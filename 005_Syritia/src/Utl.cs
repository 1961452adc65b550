/*
 * Buffers CIL instructions as tagged records so that code can be built in pieces, placed in front
 * of earlier code, merged from other buffers, and only then written to an ILGenerator. Each
 * Emit-style method wraps its operand in a UtlMSILInstruction whose nUtilization code names the
 * operand kind. It then appends the record to m_zMSILInstructions or inserts it at index 0. Dump
 * walks that list in order and calls the ILGenerator overload that matches each code, turning code
 * 14 records into sequence points when a ModuleBuilder is given. While the discard flag is set,
 * the public adding methods return without buffering anything.
 */
using System;
using System.Collections;
using System.Diagnostics.SymbolStore;
using System.Reflection;
using System.Reflection.Emit;
using System.Runtime.InteropServices;

internal class AssemblyReader
{
	protected MethodPath m_methodPath;

	/// <summary>
	/// Reads through m_methodPath, so this throws NullReferenceException if that field was never
	/// set.
	/// </summary>
	public string getLibPath()
	{
		return this.m_methodPath.m_libPath;
	}
}

internal partial class CUtlMSILGenerator
{
	/// <summary>
	/// Ordered buffer of UtlMSILInstruction records. List order is the order Dump writes them, and
	/// index 0 is where push-front calls insert.
	/// </summary>
	private ArrayList m_zMSILInstructions;

	private Type m_typeIecString;

	private Type[] pStringParameterTypes1;

	private Type[] pStringParameterTypes2;

	/// <summary>
	/// When true, every public adding method returns without buffering, and EmitDefaultValue
	/// reports success. Records already buffered are kept, and Dump still writes them.
	/// </summary>
	private bool m_bDiscardCilCode;

	public CUtlMSILGenerator([MarshalAs(UnmanagedType.U1)] bool discardCilCode)
	{
		this.m_bDiscardCilCode = discardCilCode;
		// Init runs after the flag is stored, so it sees the chosen mode.
		this.Init();
	}

	public CUtlMSILGenerator()
	{
		// Same as passing false to the other constructor: instructions are buffered.
		this.m_bDiscardCilCode = false;
		this.Init();
	}

	/// <summary>
	/// Like every Emit overload here, bPushFront true inserts at index 0, so repeated push-front
	/// calls end up in reverse call order. For example, pushing A then B gives [B, A, ...].
	/// </summary>
	public void Emit(OpCode zOpcode, LocalBuilder pLocalBuilder, [MarshalAs(UnmanagedType.U1)] bool bPushFront)
	{
		if (this.m_bDiscardCilCode)
		{
			return;
		}
		UtlMSILInstruction utlMSILInstruction = new UtlMSILInstruction();
		// Code 13 carries a LocalBuilder operand and is shared with the LocalBuilder forms of
		// EmitLoadLocal and EmitStoreLocal.
		utlMSILInstruction.nUtilization = 13;
		utlMSILInstruction.zOpcode = zOpcode;
		utlMSILInstruction.pLocalBuilder = pLocalBuilder;
		if (!bPushFront)
		{
			this.m_zMSILInstructions.Add(utlMSILInstruction);
			return;
		}
		this.m_zMSILInstructions.Insert(0, utlMSILInstruction);
	}

	public void Emit(OpCode a_zOpcode, Type a_pType, [MarshalAs(UnmanagedType.U1)] bool a_bPushFront)
	{
		if (this.m_bDiscardCilCode)
		{
			return;
		}
		UtlMSILInstruction utlMSILInstruction = new UtlMSILInstruction();
		// Code 12 pairs the opcode with a Type operand.
		utlMSILInstruction.nUtilization = 12;
		utlMSILInstruction.zOpcode = a_zOpcode;
		utlMSILInstruction.pType = a_pType;
		if (!a_bPushFront)
		{
			this.m_zMSILInstructions.Add(utlMSILInstruction);
			return;
		}
		this.m_zMSILInstructions.Insert(0, utlMSILInstruction);
	}

	public void Emit(OpCode zOpcode, ConstructorInfo pConstructorInfo, [MarshalAs(UnmanagedType.U1)] bool bPushFront)
	{
		if (this.m_bDiscardCilCode)
		{
			return;
		}
		UtlMSILInstruction utlMSILInstruction = new UtlMSILInstruction();
		// Code 10: constructor operand, replayed by Dump through Emit(OpCode, ConstructorInfo).
		utlMSILInstruction.nUtilization = 10;
		utlMSILInstruction.zOpcode = zOpcode;
		utlMSILInstruction.pConstructorInfo = pConstructorInfo;
		if (!bPushFront)
		{
			this.m_zMSILInstructions.Add(utlMSILInstruction);
			return;
		}
		this.m_zMSILInstructions.Insert(0, utlMSILInstruction);
	}

	public void Emit(OpCode zOpcode, string pString, [MarshalAs(UnmanagedType.U1)] bool bPushFront)
	{
		if (this.m_bDiscardCilCode)
		{
			return;
		}
		UtlMSILInstruction utlMSILInstruction = new UtlMSILInstruction();
		// Code 9: string operand, replayed through Emit(OpCode, string).
		utlMSILInstruction.nUtilization = 9;
		utlMSILInstruction.zOpcode = zOpcode;
		utlMSILInstruction.sValue = pString;
		if (!bPushFront)
		{
			this.m_zMSILInstructions.Add(utlMSILInstruction);
			return;
		}
		this.m_zMSILInstructions.Insert(0, utlMSILInstruction);
	}

	public void Emit(OpCode zOpcode, long lValue, [MarshalAs(UnmanagedType.U1)] bool bPushFront)
	{
		if (this.m_bDiscardCilCode)
		{
			return;
		}
		UtlMSILInstruction utlMSILInstruction = new UtlMSILInstruction();
		// Code 15 is kept apart from code 7 so that Dump calls the long overload and writes an
		// 8-byte operand.
		utlMSILInstruction.nUtilization = 15;
		utlMSILInstruction.zOpcode = zOpcode;
		utlMSILInstruction.lValue = lValue;
		if (!bPushFront)
		{
			this.m_zMSILInstructions.Add(utlMSILInstruction);
			return;
		}
		this.m_zMSILInstructions.Insert(0, utlMSILInstruction);
	}

	public void Emit(OpCode zOpcode, int nValue, [MarshalAs(UnmanagedType.U1)] bool bPushFront)
	{
		if (this.m_bDiscardCilCode)
		{
			return;
		}
		UtlMSILInstruction utlMSILInstruction = new UtlMSILInstruction();
		// Code 7: 32-bit integer operand.
		utlMSILInstruction.nUtilization = 7;
		utlMSILInstruction.zOpcode = zOpcode;
		utlMSILInstruction.nValue = nValue;
		if (!bPushFront)
		{
			this.m_zMSILInstructions.Add(utlMSILInstruction);
			return;
		}
		this.m_zMSILInstructions.Insert(0, utlMSILInstruction);
	}

	public void Emit(OpCode zOpcode, short iIndex, [MarshalAs(UnmanagedType.U1)] bool bPushFront)
	{
		if (this.m_bDiscardCilCode)
		{
			return;
		}
		UtlMSILInstruction utlMSILInstruction = new UtlMSILInstruction();
		// Code 11: 16-bit operand, also produced by EmitLoadLocal and EmitStoreLocal for local
		// indexes above 255.
		utlMSILInstruction.nUtilization = 11;
		utlMSILInstruction.zOpcode = zOpcode;
		utlMSILInstruction.iIndex = iIndex;
		if (!bPushFront)
		{
			this.m_zMSILInstructions.Add(utlMSILInstruction);
			return;
		}
		this.m_zMSILInstructions.Insert(0, utlMSILInstruction);
	}

	public void Emit(OpCode zOpcode, byte byIndex, [MarshalAs(UnmanagedType.U1)] bool bPushFront)
	{
		if (this.m_bDiscardCilCode)
		{
			return;
		}
		UtlMSILInstruction utlMSILInstruction = new UtlMSILInstruction();
		// Code 6: one-byte operand, also produced for local indexes 4 to 255.
		utlMSILInstruction.nUtilization = 6;
		utlMSILInstruction.zOpcode = zOpcode;
		utlMSILInstruction.byIndex = byIndex;
		if (!bPushFront)
		{
			this.m_zMSILInstructions.Add(utlMSILInstruction);
			return;
		}
		this.m_zMSILInstructions.Insert(0, utlMSILInstruction);
	}

	/// <summary>
	/// Records a label mark (code 5) rather than an instruction. Dump calls MarkLabel for it, so
	/// the label binds to wherever this record sits in the final order, including after later
	/// push-front inserts.
	/// </summary>
	public void Emit(Label zLabel, [MarshalAs(UnmanagedType.U1)] bool bPushFront)
	{
		if (this.m_bDiscardCilCode)
		{
			return;
		}
		UtlMSILInstruction utlMSILInstruction = new UtlMSILInstruction();
		utlMSILInstruction.nUtilization = 5;
		utlMSILInstruction.zLabel = zLabel;
		if (!bPushFront)
		{
			this.m_zMSILInstructions.Add(utlMSILInstruction);
			return;
		}
		this.m_zMSILInstructions.Insert(0, utlMSILInstruction);
	}

	public void Emit(OpCode zOpcode, Label zLabel, [MarshalAs(UnmanagedType.U1)] bool bPushFront)
	{
		if (this.m_bDiscardCilCode)
		{
			return;
		}
		UtlMSILInstruction utlMSILInstruction = new UtlMSILInstruction();
		// Code 4: opcode with a label target, such as a branch.
		utlMSILInstruction.nUtilization = 4;
		utlMSILInstruction.zOpcode = zOpcode;
		utlMSILInstruction.zLabel = zLabel;
		if (!bPushFront)
		{
			this.m_zMSILInstructions.Add(utlMSILInstruction);
			return;
		}
		this.m_zMSILInstructions.Insert(0, utlMSILInstruction);
	}

	public void Emit(OpCode zOpcode, MethodInfo pMethodInfo, [MarshalAs(UnmanagedType.U1)] bool bPushFront)
	{
		if (this.m_bDiscardCilCode)
		{
			return;
		}
		UtlMSILInstruction utlMSILInstruction = new UtlMSILInstruction();
		// Code 3: method operand.
		utlMSILInstruction.nUtilization = 3;
		utlMSILInstruction.zOpcode = zOpcode;
		utlMSILInstruction.pMethodInfo = pMethodInfo;
		if (!bPushFront)
		{
			this.m_zMSILInstructions.Add(utlMSILInstruction);
			return;
		}
		this.m_zMSILInstructions.Insert(0, utlMSILInstruction);
	}

	public void Emit(OpCode zOpcode, FieldInfo pFieldInfo, [MarshalAs(UnmanagedType.U1)] bool bPushFront)
	{
		if (this.m_bDiscardCilCode)
		{
			return;
		}
		UtlMSILInstruction utlMSILInstruction = new UtlMSILInstruction();
		// Code 2: field operand.
		utlMSILInstruction.nUtilization = 2;
		utlMSILInstruction.zOpcode = zOpcode;
		utlMSILInstruction.pFieldInfo = pFieldInfo;
		if (!bPushFront)
		{
			this.m_zMSILInstructions.Add(utlMSILInstruction);
			return;
		}
		this.m_zMSILInstructions.Insert(0, utlMSILInstruction);
	}

	public void Emit(OpCode zOpcode, [MarshalAs(UnmanagedType.U1)] bool bPushFront)
	{
		if (this.m_bDiscardCilCode)
		{
			return;
		}
		UtlMSILInstruction utlMSILInstruction = new UtlMSILInstruction();
		// Code 1: opcode with no operand.
		utlMSILInstruction.nUtilization = 1;
		utlMSILInstruction.zOpcode = zOpcode;
		if (!bPushFront)
		{
			this.m_zMSILInstructions.Add(utlMSILInstruction);
			return;
		}
		this.m_zMSILInstructions.Insert(0, utlMSILInstruction);
	}

	/// <summary>
	/// Picks the shortest ldloc form by index. Indexes 0 to 3 become Ldloc_0 to Ldloc_3 with no
	/// operand (code 1), 4 to 255 become Ldloc_S with a byte (code 6), and 256 to 32767 become
	/// Ldloc with a short (code 11). For example, index 7 yields Ldloc_S 7 and index 300 yields
	/// Ldloc 300.
	/// </summary>
	public void EmitLoadLocal(int nIndex, [MarshalAs(UnmanagedType.U1)] bool bPushFront)
	{
		if (this.m_bDiscardCilCode)
		{
			return;
		}
		UtlMSILInstruction utlMSILInstruction = new UtlMSILInstruction();
		utlMSILInstruction.nUtilization = 13;
		OpCode zOpcode;
		if (nIndex >= 0)
		{
			if (nIndex <= 3)
			{
				switch (nIndex)
				{
				case 0:
					zOpcode = OpCodes.Ldloc_0;
					utlMSILInstruction.nUtilization = 1;
					utlMSILInstruction.zOpcode = zOpcode;
					break;
				case 1:
					zOpcode = OpCodes.Ldloc_1;
					utlMSILInstruction.nUtilization = 1;
					utlMSILInstruction.zOpcode = zOpcode;
					break;
				case 2:
					zOpcode = OpCodes.Ldloc_2;
					utlMSILInstruction.nUtilization = 1;
					utlMSILInstruction.zOpcode = zOpcode;
					break;
				case 3:
					zOpcode = OpCodes.Ldloc_3;
					utlMSILInstruction.nUtilization = 1;
					utlMSILInstruction.zOpcode = zOpcode;
					break;
				}
			}
			else if (nIndex <= 255)
			{
				zOpcode = OpCodes.Ldloc_S;
				utlMSILInstruction.nUtilization = 6;
				utlMSILInstruction.zOpcode = zOpcode;
				utlMSILInstruction.byIndex = (byte)nIndex;
			}
			else if (nIndex <= 32767)
			{
				zOpcode = OpCodes.Ldloc;
				utlMSILInstruction.nUtilization = 11;
				utlMSILInstruction.zOpcode = zOpcode;
				utlMSILInstruction.iIndex = (short)nIndex;
			}
		}
		if (!bPushFront)
		{
			this.m_zMSILInstructions.Add(utlMSILInstruction);
			return;
		}
		this.m_zMSILInstructions.Insert(0, utlMSILInstruction);
	}

	/// <summary>
	/// Stores the LocalBuilder rather than an index, so the slot number is resolved by the
	/// ILGenerator when Dump runs.
	/// </summary>
	public void EmitLoadLocal(LocalBuilder pLocalBuilder, [MarshalAs(UnmanagedType.U1)] bool bPushFront)
	{
		if (this.m_bDiscardCilCode)
		{
			return;
		}
		UtlMSILInstruction utlMSILInstruction = new UtlMSILInstruction();
		utlMSILInstruction.nUtilization = 13;
		utlMSILInstruction.zOpcode = OpCodes.Ldloc;
		utlMSILInstruction.pLocalBuilder = pLocalBuilder;
		if (!bPushFront)
		{
			this.m_zMSILInstructions.Add(utlMSILInstruction);
			return;
		}
		this.m_zMSILInstructions.Insert(0, utlMSILInstruction);
	}

	/// <summary>
	/// Store counterpart of EmitLoadLocal(int) with the same ranges: index 2 gives Stloc_2, 200
	/// gives Stloc_S 200, and 1000 gives Stloc 1000.
	/// </summary>
	public void EmitStoreLocal(int nIndex, [MarshalAs(UnmanagedType.U1)] bool bPushFront)
	{
		if (this.m_bDiscardCilCode)
		{
			return;
		}
		UtlMSILInstruction utlMSILInstruction = new UtlMSILInstruction();
		utlMSILInstruction.nUtilization = 13;
		OpCode zOpcode;
		if (nIndex >= 0)
		{
			if (nIndex <= 3)
			{
				switch (nIndex)
				{
				case 0:
					zOpcode = OpCodes.Stloc_0;
					utlMSILInstruction.nUtilization = 1;
					utlMSILInstruction.zOpcode = zOpcode;
					break;
				case 1:
					zOpcode = OpCodes.Stloc_1;
					utlMSILInstruction.nUtilization = 1;
					utlMSILInstruction.zOpcode = zOpcode;
					break;
				case 2:
					zOpcode = OpCodes.Stloc_2;
					utlMSILInstruction.nUtilization = 1;
					utlMSILInstruction.zOpcode = zOpcode;
					break;
				case 3:
					zOpcode = OpCodes.Stloc_3;
					utlMSILInstruction.nUtilization = 1;
					utlMSILInstruction.zOpcode = zOpcode;
					break;
				}
			}
			else if (nIndex <= 255)
			{
				zOpcode = OpCodes.Stloc_S;
				utlMSILInstruction.nUtilization = 6;
				utlMSILInstruction.zOpcode = zOpcode;
				utlMSILInstruction.byIndex = (byte)nIndex;
			}
			else if (nIndex <= 32767)
			{
				zOpcode = OpCodes.Stloc;
				utlMSILInstruction.nUtilization = 11;
				utlMSILInstruction.zOpcode = zOpcode;
				utlMSILInstruction.iIndex = (short)nIndex;
			}
		}
		if (!bPushFront)
		{
			this.m_zMSILInstructions.Add(utlMSILInstruction);
			return;
		}
		this.m_zMSILInstructions.Insert(0, utlMSILInstruction);
	}

	/// <summary>
	/// Store counterpart of EmitLoadLocal(LocalBuilder), also recorded as code 13.
	/// </summary>
	public void EmitStoreLocal(LocalBuilder pLocalBuilder, [MarshalAs(UnmanagedType.U1)] bool bPushFront)
	{
		if (this.m_bDiscardCilCode)
		{
			return;
		}
		UtlMSILInstruction utlMSILInstruction = new UtlMSILInstruction();
		utlMSILInstruction.nUtilization = 13;
		utlMSILInstruction.zOpcode = OpCodes.Stloc;
		utlMSILInstruction.pLocalBuilder = pLocalBuilder;
		if (!bPushFront)
		{
			this.m_zMSILInstructions.Add(utlMSILInstruction);
			return;
		}
		this.m_zMSILInstructions.Insert(0, utlMSILInstruction);
	}

	/// <summary>
	/// Pushes the zero value for a numeric data-type handle and returns 0. For an unrecognised
	/// handle it returns -2147467259 without emitting anything. In discard mode it returns 0 at
	/// once.
	/// </summary>
	public int EmitDefaultValue(uint ulDataTypeHandle, [MarshalAs(UnmanagedType.U1)] bool bPushFront)
	{
		int result = 0;
		if (this.m_bDiscardCilCode)
		{
			result = 0;
			return result;
		}
		// Widening to ulong before subtracting 1 makes handle 0 wrap to the largest ulong, so it
		// matches no case and ends at the error return.
		ulong ulHandle = ulDataTypeHandle;
		switch (ulHandle - 1uL)
		{
		// Cases are handle minus one, so handles 1 to 9, 12 and 17 to 20 all load the integer 0;
		// for example, handle 12 arrives as case 11.
		case 0uL:
		case 1uL:
		case 2uL:
		case 3uL:
		case 4uL:
		case 5uL:
		case 6uL:
		case 7uL:
		case 8uL:
		case 11uL:
		case 16uL:
		case 17uL:
		case 18uL:
		case 19uL:
			this.Emit(OpCodes.Ldc_I4_0, bPushFront);
			return result;
		// Handle 10 loads a float zero and handle 11 a double zero. The literal types 0f and 0.0
		// pick the float and double overloads, which record codes 8 and 16.
		case 9uL:
			this.EmitPrimitiveValue(OpCodes.Ldc_R4, 0f, bPushFront);
			return result;
		case 10uL:
			this.EmitPrimitiveValue(OpCodes.Ldc_R8, 0.0, bPushFront);
			return result;
		}
		result = -2147467259;
		return result;
	}

	/// <summary>
	/// Replays the buffer in list order without clearing it or checking the discard flag, so
	/// calling it twice writes the code twice. Each case is the record code minus one. Labels must
	/// come from pILGenerator's own DefineLabel for MarkLabel and branch emits to accept them.
	/// </summary>
	public void Dump(ILGenerator pILGenerator, ModuleBuilder pModuleBuilder)
	{
		IEnumerator enumerator = this.m_zMSILInstructions.GetEnumerator();
		if (enumerator.MoveNext())
		{
			do
			{
				// Every entry has to be a UtlMSILInstruction; any other object gives null here and
				// the next line throws.
				UtlMSILInstruction utlMSILInstruction = enumerator.Current as UtlMSILInstruction;
				int nUtilization = utlMSILInstruction.nUtilization;
				switch (nUtilization - 1)
				{
				case 0:
					pILGenerator.Emit(utlMSILInstruction.zOpcode);
					break;
				case 1:
					pILGenerator.Emit(utlMSILInstruction.zOpcode, utlMSILInstruction.pFieldInfo);
					break;
				case 2:
					pILGenerator.Emit(utlMSILInstruction.zOpcode, utlMSILInstruction.pMethodInfo);
					break;
				case 3:
					pILGenerator.Emit(utlMSILInstruction.zOpcode, utlMSILInstruction.zLabel);
					break;
				case 4:
					pILGenerator.MarkLabel(utlMSILInstruction.zLabel);
					break;
				case 5:
					pILGenerator.Emit(utlMSILInstruction.zOpcode, utlMSILInstruction.byIndex);
					break;
				case 6:
					pILGenerator.Emit(utlMSILInstruction.zOpcode, utlMSILInstruction.nValue);
					break;
				case 7:
					pILGenerator.Emit(utlMSILInstruction.zOpcode, utlMSILInstruction.fValue);
					break;
				case 8:
					pILGenerator.Emit(utlMSILInstruction.zOpcode, utlMSILInstruction.sValue);
					break;
				case 9:
					pILGenerator.Emit(utlMSILInstruction.zOpcode, utlMSILInstruction.pConstructorInfo);
					break;
				case 10:
					pILGenerator.Emit(utlMSILInstruction.zOpcode, utlMSILInstruction.iIndex);
					break;
				case 11:
					pILGenerator.Emit(utlMSILInstruction.zOpcode, utlMSILInstruction.pType);
					break;
				case 12:
					pILGenerator.Emit(utlMSILInstruction.zOpcode, utlMSILInstruction.pLocalBuilder);
					break;
				case 13:
					// Code 14 becomes a sequence point only when a ModuleBuilder is supplied; with
					// null it is skipped and no debug information is written. A document is
					// defined for each point, with empty language, vendor and document-type GUIDs.
					if (pModuleBuilder != null)
					{
						ISymbolDocumentWriter document = pModuleBuilder.DefineDocument(utlMSILInstruction.sDocument, Guid.Empty, Guid.Empty, Guid.Empty);
						pILGenerator.MarkSequencePoint(document, utlMSILInstruction.nStartLine, utlMSILInstruction.nStartColumn, utlMSILInstruction.nEndLine, utlMSILInstruction.nEndColumn);
					}
					break;
				case 14:
					pILGenerator.Emit(utlMSILInstruction.zOpcode, utlMSILInstruction.lValue);
					break;
				case 15:
					pILGenerator.Emit(utlMSILInstruction.zOpcode, utlMSILInstruction.dValue);
					break;
				}
			}
			while (enumerator.MoveNext());
		}
	}

	/// <summary>
	/// Returns the live buffer, not a copy, so changes the caller makes alter what Dump writes.
	/// </summary>
	public ArrayList GetMSILInstructions()
	{
		return this.m_zMSILInstructions;
	}

	/// <summary>
	/// Re-adds each record of another buffer through the matching Emit method, so this buffer gets
	/// new records holding the same operands. With bPushFront, the source is walked from last to
	/// first and each record goes to index 0, which keeps source order: [A, B, C] pushed in front
	/// of [X] gives [A, B, C, X]. An empty source list does nothing.
	/// </summary>
	public void AddInstructions(ArrayList pMSILInstructions, [MarshalAs(UnmanagedType.U1)] bool bPushFront)
	{
		if (this.m_bDiscardCilCode)
		{
			return;
		}
		// nForward counts iterations in both modes; nBackward only chooses the index when pushing
		// to the front.
		int nLast = pMSILInstructions.Count - 1;
		int nForward = 0;
		if (0 <= nLast)
		{
			int nBackward = nLast;
			while (true)
			{
				int nIndex;
				if (bPushFront)
				{
					nIndex = nBackward;
				}
				else
				{
					nIndex = nForward;
				}
				UtlMSILInstruction utlMSILInstruction = pMSILInstructions[nIndex] as UtlMSILInstruction;
				int nUtilization = utlMSILInstruction.nUtilization;
				switch (nUtilization - 1)
				{
				case 0:
					this.Emit(utlMSILInstruction.zOpcode, bPushFront);
					break;
				case 1:
					this.Emit(utlMSILInstruction.zOpcode, utlMSILInstruction.pFieldInfo, bPushFront);
					break;
				case 2:
					this.Emit(utlMSILInstruction.zOpcode, utlMSILInstruction.pMethodInfo, bPushFront);
					break;
				case 3:
					this.Emit(utlMSILInstruction.zOpcode, utlMSILInstruction.zLabel, bPushFront);
					break;
				case 4:
					this.Emit(utlMSILInstruction.zLabel, bPushFront);
					break;
				case 5:
					this.Emit(utlMSILInstruction.zOpcode, utlMSILInstruction.byIndex, bPushFront);
					break;
				case 6:
					this.Emit(utlMSILInstruction.zOpcode, utlMSILInstruction.nValue, bPushFront);
					break;
				case 7:
					this.EmitPrimitiveValue(utlMSILInstruction.zOpcode, utlMSILInstruction.fValue, bPushFront);
					break;
				case 8:
					this.Emit(utlMSILInstruction.zOpcode, utlMSILInstruction.sValue, bPushFront);
					break;
				case 9:
					this.Emit(utlMSILInstruction.zOpcode, utlMSILInstruction.pConstructorInfo, bPushFront);
					break;
				case 10:
					this.Emit(utlMSILInstruction.zOpcode, utlMSILInstruction.iIndex, bPushFront);
					break;
				case 11:
					this.Emit(utlMSILInstruction.zOpcode, utlMSILInstruction.pType, bPushFront);
					break;
				case 12:
					this.Emit(utlMSILInstruction.zOpcode, utlMSILInstruction.pLocalBuilder, bPushFront);
					break;
				case 13:
				{
					// Sequence points go to the front through MarkSequencePoint Begin or are
					// appended with index -1, matching where the other records land.
					MSILv2SourceLabel sourceLabel = new MSILv2SourceLabel(utlMSILInstruction.sDocument, utlMSILInstruction.nStartLine, utlMSILInstruction.nStartColumn, utlMSILInstruction.nEndLine, utlMSILInstruction.nEndColumn);
					if (bPushFront)
					{
						this.MarkSequencePoint(ref sourceLabel, MarkSequencePointPosition.Begin);
					}
					else if (!this.m_bDiscardCilCode)
					{
						this.MarkSequencePointAt(sourceLabel.WorksheetName, sourceLabel.StartLine, sourceLabel.StartColumn, sourceLabel.EndLine, sourceLabel.EndColumn, -1);
					}
					break;
				}
				case 14:
					this.Emit(utlMSILInstruction.zOpcode, utlMSILInstruction.lValue, bPushFront);
					break;
				case 15:
					this.EmitPrimitiveValue(utlMSILInstruction.zOpcode, utlMSILInstruction.dValue, bPushFront);
					break;
				}
				nForward++;
				nBackward--;
				// Ends after Count iterations, once nForward passes the last index.
				if (nForward > nLast)
				{
					break;
				}
			}
		}
	}

	public void Clear()
	{
		this.m_zMSILInstructions.Clear();
	}

	public int Count()
	{
		return this.m_zMSILInstructions.Count;
	}

	/// <summary>
	/// Collects code 14 records in buffer order into a new list; the records themselves are shared
	/// with the buffer.
	/// </summary>
	public ArrayList GetSequencePoints()
	{
		ArrayList arrayList = new ArrayList();
		IEnumerator enumerator = this.m_zMSILInstructions.GetEnumerator();
		if (enumerator.MoveNext())
		{
			do
			{
				UtlMSILInstruction utlMSILInstruction = enumerator.Current as UtlMSILInstruction;
				if (14 == utlMSILInstruction.nUtilization)
				{
					arrayList.Add(utlMSILInstruction);
				}
			}
			while (enumerator.MoveNext());
		}
		return arrayList;
	}

	/// <summary>
	/// Code 16: double operand, replayed through Emit(OpCode, double).
	/// </summary>
	public void EmitPrimitiveValue(OpCode zOpcode, double dValue, [MarshalAs(UnmanagedType.U1)] bool bPushFront)
	{
		if (this.m_bDiscardCilCode)
		{
			return;
		}
		UtlMSILInstruction utlMSILInstruction = new UtlMSILInstruction();
		utlMSILInstruction.nUtilization = 16;
		utlMSILInstruction.zOpcode = zOpcode;
		utlMSILInstruction.dValue = dValue;
		if (!bPushFront)
		{
			this.m_zMSILInstructions.Add(utlMSILInstruction);
			return;
		}
		this.m_zMSILInstructions.Insert(0, utlMSILInstruction);
	}

	/// <summary>
	/// Code 8: float operand. Overload choice follows the argument's static type, so a float value
	/// is needed for Ldc_R4.
	/// </summary>
	public void EmitPrimitiveValue(OpCode zOpcode, float fValue, [MarshalAs(UnmanagedType.U1)] bool bPushFront)
	{
		if (this.m_bDiscardCilCode)
		{
			return;
		}
		UtlMSILInstruction utlMSILInstruction = new UtlMSILInstruction();
		utlMSILInstruction.nUtilization = 8;
		utlMSILInstruction.zOpcode = zOpcode;
		utlMSILInstruction.fValue = fValue;
		if (!bPushFront)
		{
			this.m_zMSILInstructions.Add(utlMSILInstruction);
			return;
		}
		this.m_zMSILInstructions.Insert(0, utlMSILInstruction);
	}

	/// <summary>
	/// Begin inserts the sequence point at index 0, End appends it, and Back inserts it just before
	/// the current last record: with [A, B, C], Back gives [A, B, SP, C]. On an empty buffer, Back
	/// computes -1 and so appends. Any other position adds nothing.
	/// </summary>
	public void MarkSequencePoint(ref MSILv2SourceLabel sourceLabel, MarkSequencePointPosition pos)
	{
		if (this.m_bDiscardCilCode)
		{
			return;
		}
		switch (pos)
		{
		case MarkSequencePointPosition.Begin:
			this.MarkSequencePointAt(sourceLabel.WorksheetName, sourceLabel.StartLine, sourceLabel.StartColumn, sourceLabel.EndLine, sourceLabel.EndColumn, 0);
			return;
		case MarkSequencePointPosition.End:
			this.MarkSequencePointAt(sourceLabel.WorksheetName, sourceLabel.StartLine, sourceLabel.StartColumn, sourceLabel.EndLine, sourceLabel.EndColumn, -1);
			return;
		case MarkSequencePointPosition.Back:
			this.MarkSequencePointAt(sourceLabel.WorksheetName, sourceLabel.StartLine, sourceLabel.StartColumn, sourceLabel.EndLine, sourceLabel.EndColumn, this.m_zMSILInstructions.Count - 1);
			break;
		default:
			return;
		}
	}

	/// <summary>
	/// Does not check the discard flag; its callers do. A non-negative index inserts at that
	/// position, and a negative one appends.
	/// </summary>
	private void MarkSequencePointAt(string sDocument, int nStartLine, int nStartColumn, int nEndLine, int nEndColumn, int index)
	{
		UtlMSILInstruction utlMSILInstruction = new UtlMSILInstruction();
		utlMSILInstruction.sDocument = sDocument;
		utlMSILInstruction.nStartLine = nStartLine;
		utlMSILInstruction.nStartColumn = nStartColumn;
		utlMSILInstruction.nEndLine = nEndLine;
		utlMSILInstruction.nEndColumn = nEndColumn;
		utlMSILInstruction.nUtilization = 14;
		if (index >= 0)
		{
			this.m_zMSILInstructions.Insert(index, utlMSILInstruction);
			return;
		}
		this.m_zMSILInstructions.Add(utlMSILInstruction);
	}

	/// <summary>
	/// Reports the flag the adding methods test.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	public bool get_DiscardCilCode()
	{
		return this.m_bDiscardCilCode;
	}

	/// <summary>
	/// Changing the flag affects only later calls; records already buffered stay and are still
	/// written by Dump.
	/// </summary>
	public void set_DiscardCilCode([MarshalAs(UnmanagedType.U1)] bool discardCilCode)
	{
		this.m_bDiscardCilCode = discardCilCode;
	}
}

/// <summary>
/// Holds a library path, class name and method name exactly as passed, with no checks.
/// </summary>
internal class MethodPath
{
	public string m_libPath;

	public string m_className;

	public string m_methodName;

	public MethodPath(string libPath, string className, string methodName)
	{
		this.m_libPath = libPath;
		this.m_className = className;
		this.m_methodName = methodName;
	}
}

internal class VarInOutFPData
{
	public string sInVariable;

	public string sOutVariable;

	public string sFPName;

	public string sWsName;

	public string sFBSourceLabel;

	public int errorState;

	/// <summary>
	/// The string fields start as null and errorState as 0.
	/// </summary>
	public VarInOutFPData()
	{
		this.errorState = 0;
	}

	/// <summary>
	/// Restores the same state a new instance has, so one object can be reused.
	/// </summary>
	public void Init()
	{
		this.sInVariable = null;
		this.sOutVariable = null;
		this.sFPName = null;
		this.sWsName = null;
		this.sFBSourceLabel = null;
		this.errorState = 0;
	}
}
