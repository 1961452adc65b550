/*
 * Wraps an IecStringEx in a value type with an explicit, fixed memory layout so it can be passed
 * as a raw block of 30 bytes.
 */
using System;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Iec61131Lib;

using IecBool = System.Boolean;
using IecSint = System.SByte;
using IecUsint = System.Byte;
using IecInt = System.Int16;
using IecUint = System.UInt16;
using IecWord = System.UInt16;
using IecDint = System.Int32;
using IecUdint = System.UInt32;
using IecDword = System.UInt32;
using IecLint = System.Int64;
using IecUlint = System.UInt64;
using IecLword = System.UInt64;
using IecReal = System.Single;
using IecLreal = System.Double;
using IecTimespec = System.Int32;


namespace ProConOS_solvaDor {
	/// <summary>
	/// Size=30 sets the struct's marshaled size to at least 30 bytes, whatever IecStringEx itself
	/// needs.
	/// </summary>
	[StructLayout(LayoutKind.Explicit, Size=30)]
	struct IecString25 {
		/// <summary>
		/// The only field starts at offset 0.
		/// </summary>
		[FieldOffset(0)]
		public IecStringEx s;
	}
}; // end namespace ProConOS_solvaDor
