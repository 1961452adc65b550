/*
 * Defines the error codes that file operations report, stored as 16-bit unsigned values. The codes
 * fall into three numbered blocks (0–6, 10–13, 20–24) with unused numbers between them.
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

namespace ProConOS_solvaDor
{
//------------------------------------------------------------------------------
	/// <summary>
	/// FileError
	/// </summary>
	/// 
	public enum FileError : ushort
	{
		/// <summary>
		/// Zero is the default of any FileError field or array element, so a value that was never
		/// set reads as None.
		/// </summary>
		None = 0,
		InvalidHandle = 1,
		TooManyOpenFiles = 2,
		FileNotFound = 3,
		FileAlreadyOpen = 4,
		FileIsReadOnly = 5,
		NoFileName = 6,
		/// <summary>
		/// Numbers 7 to 9 have no name here, so casting one of them to FileError gives an unnamed
		/// value that Enum.IsDefined rejects.
		/// </summary>
		EndOfFile = 10,
		NoSpaceLeft = 11,
		LengthGreaterBuf = 12,
		InvalidOffset = 13,
		FileNotClosed = 20,
		FileNotRemoved = 21,
		FileNotRead = 22,
		FileNotWritten = 23,
		FileNotSeeked = 24
	};
}
