/*
 * Maps the resource's global variables onto PLC memory. __TInfo0, __TInfo1 and __TInfoDummy give
 * pointers to fixed 128-byte blocks inside M1. __DataAreas.ctor caches those pointers along with
 * the M1_1, M1_2, M1_3 and M2_1 base pointers. ResGlobalVars.ctor then turns the cached bases into
 * typed pointers for the [ReadOnly] system variables, so __DataAreas.ctor has to run first,
 * because ResGlobalVars.ctor reads its fields. ResGlobalVars also holds the plain and OPC-marked
 * variables, and __Init loads their start values.
 */
using System;
using System.Runtime.CompilerServices;
using System.Iec61131Lib;
using Solvador;
using Solvador.Pcos;

#line 1 "resource.cs"

namespace ProConOS_solvaDor {
	/// <summary>
	/// The 5000 in the attribute and the 5000 in GetMemPtr must stay equal, since the pointer from
	/// GetMemPtr is what __DataAreas caches for this block.
	/// </summary>
	[AT_M1(5000,128)]
	public class __TInfo0 {
		public static Solvador.Pcos.TInfo TI;
		/// <summary>
		/// The block's place in M1, whose start is that of M1_1 (%M 0).
		/// </summary>
		public static unsafe void* GetMemPtr() {
			return (byte*)Solvador.Pcos.M1_1.GetMemPtr() + 5000;
		}
	}
	/// <summary>
	/// This 128-byte block starts at 5128 = 5000 + 128, directly after __TInfo0's block, and
	/// GetMemPtr repeats that same offset.
	/// </summary>
	[AT_M1(5128,128)]
	public class __TInfo1 {
		public static Solvador.Pcos.TInfo TI;
		public static unsafe void* GetMemPtr() {
			return (byte*)Solvador.Pcos.M1_1.GetMemPtr() + 5128;
		}
	}

	/// <summary>
	/// Thirty 128-byte blocks run from 5256 to 8968 in steps of 128 (5256 + 29 × 128 = 8968),
	/// following on from __TInfo1's block. GetMemPtr returns only the first, at 5256, so
	/// __DataAreas holds just that start.
	/// </summary>
	[AT_M1(5256,128)]
	[AT_M1(5384,128)]
	[AT_M1(5512,128)]
	[AT_M1(5640,128)]
	[AT_M1(5768,128)]
	[AT_M1(5896,128)]
	[AT_M1(6024,128)]
	[AT_M1(6152,128)]
	[AT_M1(6280,128)]
	[AT_M1(6408,128)]
	[AT_M1(6536,128)]
	[AT_M1(6664,128)]
	[AT_M1(6792,128)]
	[AT_M1(6920,128)]
	[AT_M1(7048,128)]
	[AT_M1(7176,128)]
	[AT_M1(7304,128)]
	[AT_M1(7432,128)]
	[AT_M1(7560,128)]
	[AT_M1(7688,128)]
	[AT_M1(7816,128)]
	[AT_M1(7944,128)]
	[AT_M1(8072,128)]
	[AT_M1(8200,128)]
	[AT_M1(8328,128)]
	[AT_M1(8456,128)]
	[AT_M1(8584,128)]
	[AT_M1(8712,128)]
	[AT_M1(8840,128)]
	[AT_M1(8968,128)]
	public class __TInfoDummy {
		public static Solvador.Pcos.TInfo TI;
		public static unsafe void* GetMemPtr() {
			return (byte*)Solvador.Pcos.M1_1.GetMemPtr() + 5256;
		}
	}
	
	/// <summary>
	/// These static base pointers are set only by ctor. Until it runs they are null, and every
	/// pointer that ResGlobalVars.ctor derives from them is invalid.
	/// </summary>
	public class __DataAreas {
		public static unsafe void* M1_00000000_00000010;
		public static unsafe void* M1_000007d0_00000040;
		public static unsafe void* M1_00000bb8_00000080;
		public static unsafe void* M1_00001388_00000080;
		public static unsafe void* M1_00001408_00000080;
		public static unsafe void* M1_00001488_00000080;
		public static unsafe void* M2_00000000_00000004;
		[SpecialName]
		public static unsafe void ctor() {
			M1_00000000_00000010 = Solvador.Pcos.M1_1.GetMemPtr();
			M1_000007d0_00000040 = Solvador.Pcos.M1_2.GetMemPtr();
			M1_00000bb8_00000080 = Solvador.Pcos.M1_3.GetMemPtr();
			// These three fields point into M1_1's memory at offsets 5000, 5128 and 5256, through
			// the GetMemPtr methods above.
			M1_00001388_00000080 = __TInfo0.GetMemPtr();
			M1_00001408_00000080 = __TInfo1.GetMemPtr();
			M1_00001488_00000080 = __TInfoDummy.GetMemPtr();
			M2_00000000_00000004 = Solvador.Pcos.M2_1.GetMemPtr();
		}
	}
	#region ResGlobalVars

	/// <summary>
	/// Fields with AT are placed at the I, Q or M address given in their attribute. The pointer
	/// fields are views onto M memory and stay null until ctor sets them.
	/// </summary>
	[System.Iec61131Lib.ResGlobalVars()]
	
	
	public class ResGlobalVars {
		[AT(LocationPrefix.I,"BOOL",0,0)]
		public static Boolean Motor_Start;
		[AT(LocationPrefix.Q,"BOOL",0,0)]
		public static bool Motor;
		public static UInt32 Actual_Time;
		[AT(LocationPrefix.I,"BOOL",0,1)]
		public static Boolean Emergency_Stop;
		[AT(LocationPrefix.Q,"INT",2+0)]
		public static Int16 Pressed;
		public static bool  Action_INIT;
		[OPC]
		public static Int16 SIMTEMP_MIN;
		[OPC]
		public static Int16 SIMTEMP_MAX;
		[OPC]
		public static Int16 Level;
		[OPC]
		public static Int16 Level_Min;
		[OPC]
		public static Int16 Level_Max;
		[OPC]
		public static Int16 Temp;
		[OPC]
		public static Int16 Temp_Min;
		[OPC]
		public static Int16 Temp_Max;
		[OPC]
		public static Int16 SIMLEVEL_MUL;
		[OPC]
		public static IecString80 State_of_container;
		[OPC]
		public static IecString80 Values_of_container;
		public static Container_Struct_Array Container_States;
		[OPC]
		public static Boolean CU_output_temp;
		[OPC]
		public static Int16 R_R_POS_1;
		[OPC]
		public static Int16 R_R_NEg_1;
		[OPC]
		public static Int16 CLAW_1;
		[OPC]
		public static Int16 R_X_1;
		[OPC]
		public static Int16 R_Y_1;
		[OPC]
		public static Int16 R_Z_1;
		[OPC]
		public static Int16 R_R_POS_2;
		[OPC]
		public static Int16 R_R_NEg_2;
		[OPC]
		public static Int16 CLAW_2;
		[OPC]
		public static Int16 R_X_2;
		[OPC]
		public static Int16 R_Y_2;
		[OPC]
		public static Int16 R_Z_2;
		[OPC]
		public static Boolean Input_IX0_0;
		[OPC]
		public static Boolean Heater_Q;
		[OPC]
		public static Boolean Intake_Q;
		[OPC]
		public static Boolean Drain_Q;
		public static Int16 Output_1;
		[AT(LocationPrefix.Q,"INT",4+0)]
		public static Int16 COUNTER_1;
		public static bool  Coil_out1_0;
		public static bool  Coil_out1_1;
		public static bool  Coil_out1_2;
		public static bool  Coil_out1_3;
		public static bool  Coil_out1_4;
		public static bool  Coil_out1_5;
		public static bool  Coil_out1_6;
		public static bool  Contact_in1_0;
		public static bool  Contact_in1_1;
		public static bool  Contact_in1_2;
		public static bool  Contact_in1_3;
		public static bool  Contact_in1_4;
		public static bool  Contact_in1_5;
		public static bool  Contact_in1_6;
		public static bool  Contact_in1_7;
		public static bool  Input1;
		public static bool  Input2;
		public static OPC_ARRAY OPC_LEVEL_ARRAY;
		/// <summary>
		/// Values read through these pointers live in the shared M areas, not in this class, so
		/// none of them may be dereferenced before ctor has run.
		/// </summary>
		[AT(LocationPrefix.M,"DINT",0)]
		[ReadOnly]
		public static unsafe Int32* PLC_SYS_TICK_CNT;
		[ReadOnly]
		[AT(LocationPrefix.M,"INT",4+0)]
		public static unsafe Int16* PLC_TASK_DEFINED;
		/// <summary>
		/// Area base 2000 + 16 gives M 2016. PLC_SYSTASK_AVAILABLE sits just before it at M 2014.
		/// </summary>
		[AT(LocationPrefix.M,"BOOL",2016+0,0)]
		[ReadOnly]
		public static unsafe Boolean* PLCMODE_ON;
		[AT(LocationPrefix.M,"BOOL",2017+0,0)]
		[ReadOnly]
		public static unsafe Boolean* PLCMODE_LOADING;
		[ReadOnly]
		[AT(LocationPrefix.M,"BOOL",6+0,0)]
		public static unsafe bool* PLCMODE_STOP;
		[ReadOnly]
		[AT(LocationPrefix.M,"BOOL",7+0,0)]
		public static unsafe bool* PLCMODE_RUN;
		[AT(LocationPrefix.M,"BOOL",8+0,0)]
		[ReadOnly]
		public static unsafe Boolean* PLCMODE_HALT;
		[ReadOnly]
		[AT(LocationPrefix.M,"DINT",2000+0)]
		public static unsafe Int32* PLC_TICKS_PER_SEC;
		[AT(LocationPrefix.M,"DINT",2004+0)]
		[ReadOnly]
		public static unsafe Int32* PLC_MAX_ERRORS;
		[AT(LocationPrefix.M,"DINT",2008+0)]
		[ReadOnly]
		public static unsafe Int32* PLC_ERRORS;
		[ReadOnly]
		[AT(LocationPrefix.M,"INT",2012+0)]
		public static unsafe Int16* PLC_TASK_AVAILABLE;
		[AT(LocationPrefix.M,"INT",2014+0)]
		[ReadOnly]
		public static unsafe Int16* PLC_SYSTASK_AVAILABLE;
		[ReadOnly]
		[AT(LocationPrefix.M,"BOOL",2018+0,0)]
		public static unsafe Boolean* PLCDEBUG_FORCE;
		[ReadOnly]
		[AT(LocationPrefix.M,"BOOL",2019+0,0)]
		public static unsafe Boolean* PLCDEBUG_BPSET;
		[ReadOnly]
		[AT(LocationPrefix.M,"BOOL",2020+0,0)]
		public static unsafe Boolean* PLCDEBUG_POWERFLOW;

		/// <summary>
		/// Each pointer is an area base plus a byte offset. The offset is the attribute's M address
		/// minus 0 for fields in the first area and minus 2000 for fields in the second. For
		/// example, PLC_ERRORS at 2008 becomes M1_000007d0_00000040 + 8, and PLCMODE_HALT at 8
		/// becomes M1_00000000_00000010 + 8.
		/// </summary>
		public static unsafe void ctor() {
			PLC_SYS_TICK_CNT = (Int32*)__DataAreas.M1_00000000_00000010;
			PLC_TASK_DEFINED = (Int16*)((byte*)__DataAreas.M1_00000000_00000010+4);
			PLCMODE_ON = (Boolean*)((byte*)__DataAreas.M1_000007d0_00000040+16);
			PLCMODE_LOADING = (Boolean*)((byte*)__DataAreas.M1_000007d0_00000040+17);
			PLCMODE_STOP = (bool*)((byte*)__DataAreas.M1_00000000_00000010+6);
			PLCMODE_RUN = (bool*)((byte*)__DataAreas.M1_00000000_00000010+7);
			PLCMODE_HALT = (Boolean*)((byte*)__DataAreas.M1_00000000_00000010+8);
			PLC_TICKS_PER_SEC = (Int32*)__DataAreas.M1_000007d0_00000040;
			PLC_MAX_ERRORS = (Int32*)((byte*)__DataAreas.M1_000007d0_00000040+4);
			PLC_ERRORS = (Int32*)((byte*)__DataAreas.M1_000007d0_00000040+8);
			PLC_TASK_AVAILABLE = (Int16*)((byte*)__DataAreas.M1_000007d0_00000040+12);
			PLC_SYSTASK_AVAILABLE = (Int16*)((byte*)__DataAreas.M1_000007d0_00000040+14);
			PLCDEBUG_FORCE = (Boolean*)((byte*)__DataAreas.M1_000007d0_00000040+18);
			PLCDEBUG_BPSET = (Boolean*)((byte*)__DataAreas.M1_000007d0_00000040+19);
			PLCDEBUG_POWERFLOW = (Boolean*)((byte*)__DataAreas.M1_000007d0_00000040+20);
			// These are value fields, so each ctor runs on the static storage itself.
			// Container_States.ctor initializes all three of its elements.
			State_of_container.ctor();
			Values_of_container.ctor();
			Container_States.ctor();
			OPC_LEVEL_ARRAY.ctor();
		}
		/// <summary>
		/// Sets start values and leaves every field not named here untouched. Level starts at 1,
		/// below the 500..800 range of Level_Min and Level_Max, and Temp starts at 1, below the
		/// 30..35 range of Temp_Min and Temp_Max.
		/// </summary>
		public static void __Init() {
			SIMTEMP_MIN=30;
			SIMTEMP_MAX=35;
			Level=1;
			Level_Min=500;
			Level_Max=800;
			Temp=1;
			Temp_Min=30;
			Temp_Max=35;
			SIMLEVEL_MUL=25;
			// The _1 and _2 limits are symmetric pairs: ±15000 and ±30000.
			R_R_POS_1=15000;
			R_R_NEg_1=-15000;
			CLAW_1=100;
			R_R_POS_2=30000;
			R_R_NEg_2=-30000;
			CLAW_2=10;
		}
		public static void __RInit() {
		}
		public static void rctor() {
		}
	}
	#endregion ResGlobalVars

	public struct __Misc {
		public static unsafe byte* StringConstStart;
	}
}
