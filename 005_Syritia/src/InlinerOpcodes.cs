/*
 * Translates Mono.Cecil instruction codes into System.Reflection.Emit OpCode values, so that
 * instructions read with Cecil can be re-emitted with the Reflection.Emit API. A static array
 * indexed by the numeric value of each Cecil Code enum member holds the matching Emit opcode. The
 * array is built lazily: the public ConvertOpcode call runs init the first time, and init fills
 * the slots either directly or through RegisterOpcode. GetOpcode then reads the slot and falls
 * back to OpCodes.Nop for any code that is out of range or was never registered. Because the array
 * is static, all callers share one table for the life of the process.
 */
using System.Reflection.Emit;


/// <summary>
/// Holds only static members, so callers go through ConvertOpcode rather than creating instances.
/// </summary>
internal class InlinerOpcodes {
	/// <summary>
	/// Upper bound, exclusive, on the numeric Cecil code that can be stored or looked up, and also
	/// the length of the table init allocates. A code whose numeric value is 240 or more is skipped
	/// on registration and converts to OpCodes.Nop on lookup.
	/// </summary>
	public const uint m_nMaxOpcode = 240;


	/// <summary>
	/// Writes into the shared table with no null check of its own, so it can only run after init
	/// has allocated the array; init is the only caller shown, and it allocates first. Registering
	/// the same code twice keeps the later mapping, because the slot is simply overwritten.
	/// </summary>
	static void RegisterOpcode(Mono.Cecil.Cil.Code cecilOpcode, OpCode opcode)
	{
		// The enum is compared against the literal 0 and then cast to uint. A negative value cast
		// to uint wraps to a very large number, so the upper-bound test would reject it even on
		// its own. An out-of-range code is skipped silently instead of throwing.
		if (cecilOpcode >= 0 && (uint)cecilOpcode < m_nMaxOpcode)
		{
			// The opcode parameter is a by-value copy of the argument, and passing it by ref only
			// avoids one more copy into the constructor. The keeper still stores its own copy of
			// the struct.
			Opcodes[(int)cecilOpcode] = new OpcodeKeeper(ref opcode);
		}
	}

	/// <summary>
	/// Wraps the OpCode struct in a class so that a table slot can be null. A null slot marks a
	/// code with no mapping, and GetOpcode tests for exactly that. An array of bare structs would
	/// have no such empty state, because every element would default to a zeroed OpCode.
	/// </summary>
	class OpcodeKeeper
	{ 
		/// <summary>
		/// Taking the struct by ref does not make the keeper share the caller's variable. The
		/// assignment below copies the value into the field.
		/// </summary>
		public OpcodeKeeper(ref OpCode opcode)
		{
			// Copying the value matters because init reuses one local for every direct write.
			// Reassigning that local afterwards leaves the opcodes already stored in earlier
			// keepers unchanged.
			m_opcode = opcode;
		}
	
		/// <summary>
		/// Public and mutable, but within this class it is written only by the constructor and read
		/// only by GetOpcode.
		/// </summary>
		public OpCode m_opcode;
	}

	/// <summary>
	/// Null until init runs. ConvertOpcode treats null as the signal that the table has not been
	/// built yet.
	/// </summary>
	private static OpcodeKeeper[] Opcodes = null;
	/// <summary>
	/// Lookup without any initialization check, so it expects the table to exist already.
	/// ConvertOpcode guarantees that before it calls here.
	/// </summary>
	private static OpCode GetOpcode(Mono.Cecil.Cil.Code cecilOpcode)
	{
		OpcodeKeeper keeper = null;
		// The same range test used when registering, so a code that could never have been stored
		// is not used to index the array. Without it, a code of 240 or more would throw
		// IndexOutOfRangeException here.
		if (cecilOpcode >= 0 && (uint)cecilOpcode < m_nMaxOpcode)
		{
			keeper = Opcodes[(int)cecilOpcode];
		}
	
		// Reached both for out-of-range codes, where keeper was never assigned, and for in-range
		// codes whose slot init left null. For example, a Code cast from the number 300 fails the
		// range test and ends up here.
		if (keeper == null)
		{
			// Nop is also a real mapping, registered by init for Code.Nop, so the returned value
			// alone does not show whether the input code had an entry.
			return OpCodes.Nop;
		}

		// For Code.Add, the slot at its numeric value holds the keeper created from OpCodes.Add,
		// so that opcode is returned.
		return keeper.m_opcode;
	}

	/// <summary>
	/// Builds the whole table in one pass and replaces any table that already exists. Each Cecil
	/// code listed is stored at the index equal to its own numeric value, which is what lets
	/// GetOpcode find it with a plain array read.
	/// </summary>
	static void init()
	{
		// A new array of references starts with every slot null, which means that no code has a
		// mapping until it is assigned below.
		Opcodes = new OpcodeKeeper[InlinerOpcodes.m_nMaxOpcode];
		for(int i = 0; i < Opcodes.Length; ++i)
		{
			Opcodes[i] = null;
		}

		// One shared local feeds each of the direct writes that follow. Each OpcodeKeeper copies
		// its current value, so reassigning the local before the next write is harmless.
		OpCode opcode;
		
		// The direct writes from here up to Ldc_I4_M1 index the array without the range check that
		// RegisterOpcode applies. They rely on these codes being below 240, since a larger value
		// would throw instead of being skipped.
		opcode = OpCodes.Nop;	
		Opcodes[(int)Mono.Cecil.Cil.Code.Nop] = new OpcodeKeeper(ref opcode);

		opcode = OpCodes.Break;	
		Opcodes[(int)Mono.Cecil.Cil.Code.Break] = new OpcodeKeeper(ref opcode);

		opcode = OpCodes.Ldarg_0;	
		Opcodes[(int)Mono.Cecil.Cil.Code.Ldarg_0] = new OpcodeKeeper(ref opcode);

		opcode = OpCodes.Ldarg_1;	
		Opcodes[(int)Mono.Cecil.Cil.Code.Ldarg_1] = new OpcodeKeeper(ref opcode);

		opcode = OpCodes.Ldarg_2;	
		Opcodes[(int)Mono.Cecil.Cil.Code.Ldarg_2] = new OpcodeKeeper(ref opcode);

		opcode = OpCodes.Ldarg_3;	
		Opcodes[(int)Mono.Cecil.Cil.Code.Ldarg_3] = new OpcodeKeeper(ref opcode);

		opcode = OpCodes.Ldloc_0;	
		Opcodes[(int)Mono.Cecil.Cil.Code.Ldloc_0] = new OpcodeKeeper(ref opcode);

		opcode = OpCodes.Ldloc_1;	
		Opcodes[(int)Mono.Cecil.Cil.Code.Ldloc_1] = new OpcodeKeeper(ref opcode);

		opcode = OpCodes.Ldloc_2;	
		Opcodes[(int)Mono.Cecil.Cil.Code.Ldloc_2] = new OpcodeKeeper(ref opcode);

		opcode = OpCodes.Ldloc_3;	
		Opcodes[(int)Mono.Cecil.Cil.Code.Ldloc_3] = new OpcodeKeeper(ref opcode);

		opcode = OpCodes.Stloc_0;	
		Opcodes[(int)Mono.Cecil.Cil.Code.Stloc_0] = new OpcodeKeeper(ref opcode);

		opcode = OpCodes.Stloc_1;	
		Opcodes[(int)Mono.Cecil.Cil.Code.Stloc_1] = new OpcodeKeeper(ref opcode);

		opcode = OpCodes.Stloc_2;	
		Opcodes[(int)Mono.Cecil.Cil.Code.Stloc_2] = new OpcodeKeeper(ref opcode);

		opcode = OpCodes.Stloc_3;	
		Opcodes[(int)Mono.Cecil.Cil.Code.Stloc_3] = new OpcodeKeeper(ref opcode);

		opcode = OpCodes.Ldarg_S;	
		Opcodes[(int)Mono.Cecil.Cil.Code.Ldarg_S] = new OpcodeKeeper(ref opcode);

		opcode = OpCodes.Ldarga_S;	
		Opcodes[(int)Mono.Cecil.Cil.Code.Ldarga_S] = new OpcodeKeeper(ref opcode);

		opcode = OpCodes.Starg_S;	
		Opcodes[(int)Mono.Cecil.Cil.Code.Starg_S] = new OpcodeKeeper(ref opcode);

		opcode = OpCodes.Ldloc_S;	
		Opcodes[(int)Mono.Cecil.Cil.Code.Ldloc_S] = new OpcodeKeeper(ref opcode);

		opcode = OpCodes.Ldloca_S;	
		Opcodes[(int)Mono.Cecil.Cil.Code.Ldloca_S] = new OpcodeKeeper(ref opcode);

		opcode = OpCodes.Stloc_S;	
		Opcodes[(int)Mono.Cecil.Cil.Code.Stloc_S] = new OpcodeKeeper(ref opcode);

		opcode = OpCodes.Ldnull;	
		Opcodes[(int)Mono.Cecil.Cil.Code.Ldnull] = new OpcodeKeeper(ref opcode);

		opcode = OpCodes.Ldc_I4_M1;	
		Opcodes[(int)Mono.Cecil.Cil.Code.Ldc_I4_M1] = new OpcodeKeeper(ref opcode);

		// From here on, mappings go through RegisterOpcode, which adds the bounds check and makes
		// the shared local unnecessary. Each pair is matched by the Cecil enum member's numeric
		// value, not by name, so a new entry must name the right member on both sides.
		RegisterOpcode(Mono.Cecil.Cil.Code.Ldc_I4_0, OpCodes.Ldc_I4_0);
		RegisterOpcode(Mono.Cecil.Cil.Code.Ldc_I4_1, OpCodes.Ldc_I4_1);
		RegisterOpcode(Mono.Cecil.Cil.Code.Ldc_I4_2, OpCodes.Ldc_I4_2);
		RegisterOpcode(Mono.Cecil.Cil.Code.Ldc_I4_3, OpCodes.Ldc_I4_3);
		RegisterOpcode(Mono.Cecil.Cil.Code.Ldc_I4_4, OpCodes.Ldc_I4_4);
		RegisterOpcode(Mono.Cecil.Cil.Code.Ldc_I4_5, OpCodes.Ldc_I4_5);
		RegisterOpcode(Mono.Cecil.Cil.Code.Ldc_I4_6, OpCodes.Ldc_I4_6);
		RegisterOpcode(Mono.Cecil.Cil.Code.Ldc_I4_7, OpCodes.Ldc_I4_7);
		RegisterOpcode(Mono.Cecil.Cil.Code.Ldc_I4_8, OpCodes.Ldc_I4_8);
		RegisterOpcode(Mono.Cecil.Cil.Code.Ldc_I4_S, OpCodes.Ldc_I4_S);
		RegisterOpcode(Mono.Cecil.Cil.Code.Ldc_I4, OpCodes.Ldc_I4);
		RegisterOpcode(Mono.Cecil.Cil.Code.Ldc_I8, OpCodes.Ldc_I8);
		RegisterOpcode(Mono.Cecil.Cil.Code.Ldc_R4, OpCodes.Ldc_R4);
		RegisterOpcode(Mono.Cecil.Cil.Code.Ldc_R8, OpCodes.Ldc_R8);
		RegisterOpcode(Mono.Cecil.Cil.Code.Dup, OpCodes.Dup);
		RegisterOpcode(Mono.Cecil.Cil.Code.Pop, OpCodes.Pop);
		RegisterOpcode(Mono.Cecil.Cil.Code.Jmp, OpCodes.Jmp);
		RegisterOpcode(Mono.Cecil.Cil.Code.Call, OpCodes.Call);
		RegisterOpcode(Mono.Cecil.Cil.Code.Calli, OpCodes.Calli);
		RegisterOpcode(Mono.Cecil.Cil.Code.Ret, OpCodes.Ret);
		RegisterOpcode(Mono.Cecil.Cil.Code.Br_S, OpCodes.Br_S);
		RegisterOpcode(Mono.Cecil.Cil.Code.Brfalse_S, OpCodes.Brfalse_S);
		RegisterOpcode(Mono.Cecil.Cil.Code.Brtrue_S, OpCodes.Brtrue_S);
		RegisterOpcode(Mono.Cecil.Cil.Code.Beq_S, OpCodes.Beq_S);
		RegisterOpcode(Mono.Cecil.Cil.Code.Bge_S, OpCodes.Bge_S);
		RegisterOpcode(Mono.Cecil.Cil.Code.Bgt_S, OpCodes.Bgt_S);
		RegisterOpcode(Mono.Cecil.Cil.Code.Ble_S, OpCodes.Ble_S);
		RegisterOpcode(Mono.Cecil.Cil.Code.Blt_S, OpCodes.Blt_S);
		RegisterOpcode(Mono.Cecil.Cil.Code.Bne_Un_S, OpCodes.Bne_Un_S);
		RegisterOpcode(Mono.Cecil.Cil.Code.Bge_Un_S, OpCodes.Bge_Un_S);
		RegisterOpcode(Mono.Cecil.Cil.Code.Bgt_Un_S, OpCodes.Bgt_Un_S);
		RegisterOpcode(Mono.Cecil.Cil.Code.Ble_Un_S, OpCodes.Ble_Un_S);
		RegisterOpcode(Mono.Cecil.Cil.Code.Blt_Un_S, OpCodes.Blt_Un_S);
		RegisterOpcode(Mono.Cecil.Cil.Code.Br, OpCodes.Br);
		RegisterOpcode(Mono.Cecil.Cil.Code.Brfalse, OpCodes.Brfalse);
		RegisterOpcode(Mono.Cecil.Cil.Code.Brtrue, OpCodes.Brtrue);
		RegisterOpcode(Mono.Cecil.Cil.Code.Beq, OpCodes.Beq);
		RegisterOpcode(Mono.Cecil.Cil.Code.Bge, OpCodes.Bge);
		RegisterOpcode(Mono.Cecil.Cil.Code.Bgt, OpCodes.Bgt);
		RegisterOpcode(Mono.Cecil.Cil.Code.Ble, OpCodes.Ble);
		RegisterOpcode(Mono.Cecil.Cil.Code.Blt, OpCodes.Blt);
		RegisterOpcode(Mono.Cecil.Cil.Code.Bne_Un, OpCodes.Bne_Un);
		RegisterOpcode(Mono.Cecil.Cil.Code.Bge_Un, OpCodes.Bge_Un);
		RegisterOpcode(Mono.Cecil.Cil.Code.Bgt_Un, OpCodes.Bgt_Un);
		RegisterOpcode(Mono.Cecil.Cil.Code.Ble_Un, OpCodes.Ble_Un);
		RegisterOpcode(Mono.Cecil.Cil.Code.Blt_Un, OpCodes.Blt_Un);
		RegisterOpcode(Mono.Cecil.Cil.Code.Switch, OpCodes.Switch);
		RegisterOpcode(Mono.Cecil.Cil.Code.Ldind_I1, OpCodes.Ldind_I1);
		RegisterOpcode(Mono.Cecil.Cil.Code.Ldind_U1, OpCodes.Ldind_U1);
		RegisterOpcode(Mono.Cecil.Cil.Code.Ldind_I2, OpCodes.Ldind_I2);
		RegisterOpcode(Mono.Cecil.Cil.Code.Ldind_U2, OpCodes.Ldind_U2);
		RegisterOpcode(Mono.Cecil.Cil.Code.Ldind_I4, OpCodes.Ldind_I4);
		RegisterOpcode(Mono.Cecil.Cil.Code.Ldind_U4, OpCodes.Ldind_U4);
		RegisterOpcode(Mono.Cecil.Cil.Code.Ldind_I8, OpCodes.Ldind_I8);
		RegisterOpcode(Mono.Cecil.Cil.Code.Ldind_I, OpCodes.Ldind_I);
		RegisterOpcode(Mono.Cecil.Cil.Code.Ldind_R4, OpCodes.Ldind_R4);
		RegisterOpcode(Mono.Cecil.Cil.Code.Ldind_R8, OpCodes.Ldind_R8);
		RegisterOpcode(Mono.Cecil.Cil.Code.Ldind_Ref, OpCodes.Ldind_Ref);
		RegisterOpcode(Mono.Cecil.Cil.Code.Stind_Ref, OpCodes.Stind_Ref);
		RegisterOpcode(Mono.Cecil.Cil.Code.Stind_I1, OpCodes.Stind_I1);
		RegisterOpcode(Mono.Cecil.Cil.Code.Stind_I2, OpCodes.Stind_I2);
		RegisterOpcode(Mono.Cecil.Cil.Code.Stind_I4, OpCodes.Stind_I4);
		RegisterOpcode(Mono.Cecil.Cil.Code.Stind_I8, OpCodes.Stind_I8);
		RegisterOpcode(Mono.Cecil.Cil.Code.Stind_R4, OpCodes.Stind_R4);
		RegisterOpcode(Mono.Cecil.Cil.Code.Stind_R8, OpCodes.Stind_R8);
		RegisterOpcode(Mono.Cecil.Cil.Code.Add, OpCodes.Add);
		RegisterOpcode(Mono.Cecil.Cil.Code.Sub, OpCodes.Sub);
		RegisterOpcode(Mono.Cecil.Cil.Code.Mul, OpCodes.Mul);
		RegisterOpcode(Mono.Cecil.Cil.Code.Div, OpCodes.Div);
		RegisterOpcode(Mono.Cecil.Cil.Code.Div_Un, OpCodes.Div_Un);
		RegisterOpcode(Mono.Cecil.Cil.Code.Rem, OpCodes.Rem);
		RegisterOpcode(Mono.Cecil.Cil.Code.Rem_Un, OpCodes.Rem_Un);
		RegisterOpcode(Mono.Cecil.Cil.Code.And, OpCodes.And);
		RegisterOpcode(Mono.Cecil.Cil.Code.Or, OpCodes.Or);
		RegisterOpcode(Mono.Cecil.Cil.Code.Xor, OpCodes.Xor);
		RegisterOpcode(Mono.Cecil.Cil.Code.Shl, OpCodes.Shl);
		RegisterOpcode(Mono.Cecil.Cil.Code.Shr, OpCodes.Shr);
		RegisterOpcode(Mono.Cecil.Cil.Code.Shr_Un, OpCodes.Shr_Un);
		RegisterOpcode(Mono.Cecil.Cil.Code.Neg, OpCodes.Neg);
		RegisterOpcode(Mono.Cecil.Cil.Code.Not, OpCodes.Not);
		RegisterOpcode(Mono.Cecil.Cil.Code.Conv_I1, OpCodes.Conv_I1);
		RegisterOpcode(Mono.Cecil.Cil.Code.Conv_I2, OpCodes.Conv_I2);
		RegisterOpcode(Mono.Cecil.Cil.Code.Conv_I4, OpCodes.Conv_I4);
		RegisterOpcode(Mono.Cecil.Cil.Code.Conv_I8, OpCodes.Conv_I8);
		RegisterOpcode(Mono.Cecil.Cil.Code.Conv_R4, OpCodes.Conv_R4);
		RegisterOpcode(Mono.Cecil.Cil.Code.Conv_R8, OpCodes.Conv_R8);
		RegisterOpcode(Mono.Cecil.Cil.Code.Conv_U4, OpCodes.Conv_U4);
		RegisterOpcode(Mono.Cecil.Cil.Code.Conv_U8, OpCodes.Conv_U8);
		RegisterOpcode(Mono.Cecil.Cil.Code.Callvirt, OpCodes.Callvirt);
		RegisterOpcode(Mono.Cecil.Cil.Code.Cpobj, OpCodes.Cpobj);
		RegisterOpcode(Mono.Cecil.Cil.Code.Ldobj, OpCodes.Ldobj);
		RegisterOpcode(Mono.Cecil.Cil.Code.Ldstr, OpCodes.Ldstr);
		RegisterOpcode(Mono.Cecil.Cil.Code.Newobj, OpCodes.Newobj);
		RegisterOpcode(Mono.Cecil.Cil.Code.Castclass, OpCodes.Castclass);
		RegisterOpcode(Mono.Cecil.Cil.Code.Isinst, OpCodes.Isinst);
		RegisterOpcode(Mono.Cecil.Cil.Code.Conv_R_Un, OpCodes.Conv_R_Un);
		RegisterOpcode(Mono.Cecil.Cil.Code.Unbox, OpCodes.Unbox);
		RegisterOpcode(Mono.Cecil.Cil.Code.Throw, OpCodes.Throw);
		RegisterOpcode(Mono.Cecil.Cil.Code.Ldfld, OpCodes.Ldfld);
		RegisterOpcode(Mono.Cecil.Cil.Code.Ldflda, OpCodes.Ldflda);
		RegisterOpcode(Mono.Cecil.Cil.Code.Stfld, OpCodes.Stfld);
		RegisterOpcode(Mono.Cecil.Cil.Code.Ldsfld, OpCodes.Ldsfld);
		RegisterOpcode(Mono.Cecil.Cil.Code.Ldsflda, OpCodes.Ldsflda);
		RegisterOpcode(Mono.Cecil.Cil.Code.Stsfld, OpCodes.Stsfld);
		RegisterOpcode(Mono.Cecil.Cil.Code.Stobj, OpCodes.Stobj);
		RegisterOpcode(Mono.Cecil.Cil.Code.Conv_Ovf_I1_Un, OpCodes.Conv_Ovf_I1_Un);
		RegisterOpcode(Mono.Cecil.Cil.Code.Conv_Ovf_I2_Un, OpCodes.Conv_Ovf_I2_Un);
		RegisterOpcode(Mono.Cecil.Cil.Code.Conv_Ovf_I4_Un, OpCodes.Conv_Ovf_I4_Un);
		RegisterOpcode(Mono.Cecil.Cil.Code.Conv_Ovf_I8_Un, OpCodes.Conv_Ovf_I8_Un);
		RegisterOpcode(Mono.Cecil.Cil.Code.Conv_Ovf_U1_Un, OpCodes.Conv_Ovf_U1_Un);
		RegisterOpcode(Mono.Cecil.Cil.Code.Conv_Ovf_U2_Un, OpCodes.Conv_Ovf_U2_Un);
		RegisterOpcode(Mono.Cecil.Cil.Code.Conv_Ovf_U4_Un, OpCodes.Conv_Ovf_U4_Un);
		RegisterOpcode(Mono.Cecil.Cil.Code.Conv_Ovf_U8_Un, OpCodes.Conv_Ovf_U8_Un);
		RegisterOpcode(Mono.Cecil.Cil.Code.Conv_Ovf_I_Un, OpCodes.Conv_Ovf_I_Un);
		RegisterOpcode(Mono.Cecil.Cil.Code.Conv_Ovf_U_Un, OpCodes.Conv_Ovf_U_Un);
		RegisterOpcode(Mono.Cecil.Cil.Code.Box, OpCodes.Box);
		RegisterOpcode(Mono.Cecil.Cil.Code.Newarr, OpCodes.Newarr);
		RegisterOpcode(Mono.Cecil.Cil.Code.Ldlen, OpCodes.Ldlen);
		RegisterOpcode(Mono.Cecil.Cil.Code.Ldelema, OpCodes.Ldelema);
		RegisterOpcode(Mono.Cecil.Cil.Code.Ldelem_I1, OpCodes.Ldelem_I1);
		RegisterOpcode(Mono.Cecil.Cil.Code.Ldelem_U1, OpCodes.Ldelem_U1);
		RegisterOpcode(Mono.Cecil.Cil.Code.Ldelem_I2, OpCodes.Ldelem_I2);
		RegisterOpcode(Mono.Cecil.Cil.Code.Ldelem_U2, OpCodes.Ldelem_U2);
		RegisterOpcode(Mono.Cecil.Cil.Code.Ldelem_I4, OpCodes.Ldelem_I4);
		RegisterOpcode(Mono.Cecil.Cil.Code.Ldelem_U4, OpCodes.Ldelem_U4);
		RegisterOpcode(Mono.Cecil.Cil.Code.Ldelem_I8, OpCodes.Ldelem_I8);
		RegisterOpcode(Mono.Cecil.Cil.Code.Ldelem_I, OpCodes.Ldelem_I);
		RegisterOpcode(Mono.Cecil.Cil.Code.Ldelem_R4, OpCodes.Ldelem_R4);
		RegisterOpcode(Mono.Cecil.Cil.Code.Ldelem_R8, OpCodes.Ldelem_R8);
		RegisterOpcode(Mono.Cecil.Cil.Code.Ldelem_Ref, OpCodes.Ldelem_Ref);
		RegisterOpcode(Mono.Cecil.Cil.Code.Stelem_I, OpCodes.Stelem_I);
		RegisterOpcode(Mono.Cecil.Cil.Code.Stelem_I1, OpCodes.Stelem_I1);
		RegisterOpcode(Mono.Cecil.Cil.Code.Stelem_I2, OpCodes.Stelem_I2);
		RegisterOpcode(Mono.Cecil.Cil.Code.Stelem_I4, OpCodes.Stelem_I4);
		RegisterOpcode(Mono.Cecil.Cil.Code.Stelem_I8, OpCodes.Stelem_I8);
		RegisterOpcode(Mono.Cecil.Cil.Code.Stelem_R4, OpCodes.Stelem_R4);
		RegisterOpcode(Mono.Cecil.Cil.Code.Stelem_R8, OpCodes.Stelem_R8);
		RegisterOpcode(Mono.Cecil.Cil.Code.Stelem_Ref, OpCodes.Stelem_Ref);
		// The two libraries name some opcodes differently. Cecil's Ldelem_Any and Stelem_Any
		// correspond to Emit's plain Ldelem and Stelem, so these pairs cannot be produced by
		// matching names.
		RegisterOpcode(Mono.Cecil.Cil.Code.Ldelem_Any, OpCodes.Ldelem);
		RegisterOpcode(Mono.Cecil.Cil.Code.Stelem_Any, OpCodes.Stelem);
		RegisterOpcode(Mono.Cecil.Cil.Code.Unbox_Any, OpCodes.Unbox_Any);
		RegisterOpcode(Mono.Cecil.Cil.Code.Conv_Ovf_I1, OpCodes.Conv_Ovf_I1);
		RegisterOpcode(Mono.Cecil.Cil.Code.Conv_Ovf_U1, OpCodes.Conv_Ovf_U1);
		RegisterOpcode(Mono.Cecil.Cil.Code.Conv_Ovf_I2, OpCodes.Conv_Ovf_I2);
		RegisterOpcode(Mono.Cecil.Cil.Code.Conv_Ovf_U2, OpCodes.Conv_Ovf_U2);
		RegisterOpcode(Mono.Cecil.Cil.Code.Conv_Ovf_I4, OpCodes.Conv_Ovf_I4);
		RegisterOpcode(Mono.Cecil.Cil.Code.Conv_Ovf_U4, OpCodes.Conv_Ovf_U4);
		RegisterOpcode(Mono.Cecil.Cil.Code.Conv_Ovf_I8, OpCodes.Conv_Ovf_I8);
		RegisterOpcode(Mono.Cecil.Cil.Code.Conv_Ovf_U8, OpCodes.Conv_Ovf_U8);
		RegisterOpcode(Mono.Cecil.Cil.Code.Refanyval, OpCodes.Refanyval);
		RegisterOpcode(Mono.Cecil.Cil.Code.Ckfinite, OpCodes.Ckfinite);
		RegisterOpcode(Mono.Cecil.Cil.Code.Mkrefany, OpCodes.Mkrefany);
		RegisterOpcode(Mono.Cecil.Cil.Code.Ldtoken, OpCodes.Ldtoken);
		RegisterOpcode(Mono.Cecil.Cil.Code.Conv_U2, OpCodes.Conv_U2);
		RegisterOpcode(Mono.Cecil.Cil.Code.Conv_U1, OpCodes.Conv_U1);
		RegisterOpcode(Mono.Cecil.Cil.Code.Conv_I, OpCodes.Conv_I);
		RegisterOpcode(Mono.Cecil.Cil.Code.Conv_Ovf_I, OpCodes.Conv_Ovf_I);
		RegisterOpcode(Mono.Cecil.Cil.Code.Conv_Ovf_U, OpCodes.Conv_Ovf_U);
		RegisterOpcode(Mono.Cecil.Cil.Code.Add_Ovf, OpCodes.Add_Ovf);
		RegisterOpcode(Mono.Cecil.Cil.Code.Add_Ovf_Un, OpCodes.Add_Ovf_Un);
		RegisterOpcode(Mono.Cecil.Cil.Code.Mul_Ovf, OpCodes.Mul_Ovf);
		RegisterOpcode(Mono.Cecil.Cil.Code.Mul_Ovf_Un, OpCodes.Mul_Ovf_Un);
		RegisterOpcode(Mono.Cecil.Cil.Code.Sub_Ovf, OpCodes.Sub_Ovf);
		RegisterOpcode(Mono.Cecil.Cil.Code.Sub_Ovf_Un, OpCodes.Sub_Ovf_Un);
		RegisterOpcode(Mono.Cecil.Cil.Code.Endfinally, OpCodes.Endfinally);
		RegisterOpcode(Mono.Cecil.Cil.Code.Leave, OpCodes.Leave);
		RegisterOpcode(Mono.Cecil.Cil.Code.Leave_S, OpCodes.Leave_S);
		RegisterOpcode(Mono.Cecil.Cil.Code.Stind_I, OpCodes.Stind_I);
		RegisterOpcode(Mono.Cecil.Cil.Code.Conv_U, OpCodes.Conv_U);
		RegisterOpcode(Mono.Cecil.Cil.Code.Arglist, OpCodes.Arglist);
		RegisterOpcode(Mono.Cecil.Cil.Code.Ceq, OpCodes.Ceq);
		RegisterOpcode(Mono.Cecil.Cil.Code.Cgt, OpCodes.Cgt);
		RegisterOpcode(Mono.Cecil.Cil.Code.Cgt_Un, OpCodes.Cgt_Un);
		RegisterOpcode(Mono.Cecil.Cil.Code.Clt, OpCodes.Clt);
		RegisterOpcode(Mono.Cecil.Cil.Code.Clt_Un, OpCodes.Clt_Un);
		RegisterOpcode(Mono.Cecil.Cil.Code.Ldftn, OpCodes.Ldftn);
		RegisterOpcode(Mono.Cecil.Cil.Code.Ldvirtftn, OpCodes.Ldvirtftn);
		RegisterOpcode(Mono.Cecil.Cil.Code.Ldarg, OpCodes.Ldarg);
		RegisterOpcode(Mono.Cecil.Cil.Code.Ldarga, OpCodes.Ldarga);
		RegisterOpcode(Mono.Cecil.Cil.Code.Starg, OpCodes.Starg);
		RegisterOpcode(Mono.Cecil.Cil.Code.Ldloc, OpCodes.Ldloc);
		RegisterOpcode(Mono.Cecil.Cil.Code.Ldloca, OpCodes.Ldloca);
		RegisterOpcode(Mono.Cecil.Cil.Code.Stloc, OpCodes.Stloc);
		RegisterOpcode(Mono.Cecil.Cil.Code.Localloc, OpCodes.Localloc);
		RegisterOpcode(Mono.Cecil.Cil.Code.Endfilter, OpCodes.Endfilter);
		RegisterOpcode(Mono.Cecil.Cil.Code.Unaligned, OpCodes.Unaligned);
		RegisterOpcode(Mono.Cecil.Cil.Code.Volatile, OpCodes.Volatile);
		// Another naming mismatch: Cecil's Tail is Emit's Tailcall.
		RegisterOpcode(Mono.Cecil.Cil.Code.Tail, OpCodes.Tailcall);
		RegisterOpcode(Mono.Cecil.Cil.Code.Initobj, OpCodes.Initobj);
		RegisterOpcode(Mono.Cecil.Cil.Code.Constrained, OpCodes.Constrained);
		RegisterOpcode(Mono.Cecil.Cil.Code.Cpblk, OpCodes.Cpblk);
		RegisterOpcode(Mono.Cecil.Cil.Code.Initblk, OpCodes.Initblk);
		RegisterOpcode(Mono.Cecil.Cil.Code.Rethrow, OpCodes.Rethrow);
		RegisterOpcode(Mono.Cecil.Cil.Code.Sizeof, OpCodes.Sizeof);
		RegisterOpcode(Mono.Cecil.Cil.Code.Refanytype, OpCodes.Refanytype);
		RegisterOpcode(Mono.Cecil.Cil.Code.Readonly, OpCodes.Readonly);
	}

	/// <summary>
	/// Public entry point, and the only member shown that makes sure the table exists before it is
	/// read. Any Cecil code without an entry in init, or with a numeric value of 240 or more, comes
	/// back as OpCodes.Nop instead of raising an error.
	/// </summary>
	public static OpCode ConvertOpcode(Mono.Cecil.Cil.Code cecilOpcode)
	{
		// Only the first call pays for building the table. Later calls find Opcodes already
		// assigned and go straight to the lookup.
		if (Opcodes == null)
		{
			init();
		}


		// For example, Code.Ldelem_Any resolves to OpCodes.Ldelem through the slot that init
		// filled at that code's numeric index.
		return GetOpcode(cecilOpcode);
	}
	
}
