/*
 * Defines the value types behind Container_States and OPC_LEVEL_ARRAY. Each array declares only an
 * Anchor element and reserves room for the rest through its StructLayout Size.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Iec61131Lib;
using Solvador;

#line 1 "resource.cs"


namespace ProConOS_solvaDor 
{
	public struct Container_Struct
	{
		public bool Drain;
		public bool Heater;
		public bool Intake;
		public Int16 Level;
		public Int16 Temp;
		public IecString80 State_of_container;
		public IecString80 Values_of_container;
		
		public void ctor()
		{
			State_of_container.ctor();
			Values_of_container.ctor();
		}
		
		public void rctor()
		{
			State_of_container.rctor();
			Values_of_container.rctor();
		}
	}

	#region Container_Struct_ARRAY
	
	/// <summary>
	/// Size 540 covers indexes LB..UB, which is 0..2 and three elements. ctor pins Anchor and
	/// reaches p[1] and p[2] by pointer arithmetic.
	/// </summary>
	[StructLayout(LayoutKind.Explicit, Size=540)]
	public struct Container_Struct_Array 
	{
		public const int LB=0;
		public const int UB=2;
		[FieldOffset(0)] public Container_Struct Anchor;
		
		public unsafe void ctor()
		{
			fixed (Container_Struct* p = &Anchor)
			{
				for (int i = 0; i <= UB - LB; i++)
				{
					p[i].ctor();
				}
			}
		}
	}
	
	#endregion Container_Struct_ARRAY

	
	/// <summary>
	/// Size 22 holds eleven Int16 values for indexes 0..10 (11 × 2 bytes). Int16 needs no setup, so
	/// ctor and rctor are empty.
	/// </summary>
	[StructLayout(LayoutKind.Explicit, Size=22)]
	public struct OPC_ARRAY 
	{
		public const int LB=0;
		public const int UB=10;
		[FieldOffset(0)] public Int16 Anchor;
		
		public void ctor()
		{
		}
		
		public void rctor()
		{
		}
	}
}
