/*
 * Defines integer error codes for buffer transfers. The codes cover descriptors, lengths,
 * alignment, buffer size and type, string length, and identical source and destination buffers.
 */
using System;
using System.Net.Sockets;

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
using IecTimeloc = System.UInt32;


namespace ProConOS_solvaDor {
// ------------------------------------------------------------------------
// TransferError
// ------------------------------------------------------------------------
	public enum TransferError : int
	{
		/// <summary>
		/// Zero is the enum's default value, so an unset TransferError means no error.
		/// </summary>
		None = 0,
		InvalidDescriptors = 1,
		InvalidSourceLength = 2,
		InvalidDestinationLength = 3,
		/// <summary>
		/// The numbering skips 4, 6 and 9, so those integers cast to TransferError have no name.
		/// </summary>
		InvalidAlignment = 5,
		InvalidBufferSize = 7,
		InvalidBufferType = 8,
		InvalidStringLength = 10,
		/// <summary>
		/// The member name is spelled IndenticalBuffers, and code that refers to it must use that
		/// exact spelling.
		/// </summary>
		IndenticalBuffers = 11
	};

} // end namespace ProConOS_solvaDor
