/*
 * Reads values one after another from a byte array or from a caller's stream. Each read hands the
 * shared BinaryReader to SyritiaRemotingFormatter.DeSerializeValue with the wanted type and a
 * SyritiaMarshalType, then casts the result. Every call consumes bytes from the current position,
 * so values must be read in the same order, with the same types and marshal kinds, as they were
 * written. Dispose releases the owned MemoryStream and closes the reader, which also closes a
 * stream passed to the first constructor.
 */
using System;
using System.IO;
using System.Diagnostics.CodeAnalysis;
using System.Security.Cryptography;
using Syritia.Internal.Remoting;

namespace Syritia.Remoting
{
	/// <summary>
	/// SYRITIA Remoting batch reader.
	/// </summary>
	/// <remarks>
	/// <para>
	/// This reader is used to read a batch of data that was buffered by the asynchronous event handling.
	/// You can also use the class in remoting write callbacks.
	/// </para>
	/// <para>
	/// Please note that this type is not safe for multi threaded use.
	/// </para>
	/// </remarks>
	#pragma warning disable 1591	// Missing XML comment for publicly visible type or member
	[CLSCompliant(false)]
	public class RemotingReader : IDisposable
	{
		/// <summary>
		/// Set only by the byte-array constructor; it stays null when reading from a caller's
		/// stream, so Dispose skips it.
		/// </summary>
		private Stream       memoryStream;
		private BinaryReader binReader;

		/// <summary>
		/// Wraps the given stream without copying it, so each read advances that stream's position.
		/// </summary>
		public RemotingReader(Stream stream)
		{
			binReader = new BinaryReader(stream);
		}

		/// <summary>
		/// A null array makes the MemoryStream constructor throw ArgumentNullException.
		/// </summary>
		public RemotingReader(byte[] data)
		{
			memoryStream = new MemoryStream(data);
			binReader = new BinaryReader(memoryStream);
		}

		#region basic binary reads

		/// <summary>
		/// Asks for typeof(object) with no marshal kind, so the runtime type of the result is
		/// whatever the formatter produces; ReadObjectUtf8 and ReadObjectAnsi differ only in the
		/// marshal kind they pass.
		/// </summary>
		public object ReadObject()
		{
			return SyritiaRemotingFormatter.DeSerializeValue(typeof(object), SyritiaMarshalType.None, binReader);
		}

		public object ReadObjectUtf8()
		{
			return SyritiaRemotingFormatter.DeSerializeValue(typeof(object), SyritiaMarshalType.Utf8String, binReader);
		}

		public object ReadObjectAnsi()
		{
			return SyritiaRemotingFormatter.DeSerializeValue(typeof(object), SyritiaMarshalType.AnsiString, binReader);
		}

		public string ReadUtf8String()
		{
			return (string)SyritiaRemotingFormatter.DeSerializeValue(typeof(string), SyritiaMarshalType.Utf8String, binReader);
		}

		public string ReadAnsiString()
		{
			return (string)SyritiaRemotingFormatter.DeSerializeValue(typeof(string), SyritiaMarshalType.AnsiString, binReader);
		}

		public byte ReadByte()
		{
			return (byte)SyritiaRemotingFormatter.DeSerializeValue(typeof(byte), SyritiaMarshalType.None, binReader);
		}

		public sbyte ReadSByte()
		{
			return (sbyte)SyritiaRemotingFormatter.DeSerializeValue(typeof(sbyte), SyritiaMarshalType.None, binReader);
		}

		public short ReadInt16()
		{
			// An unboxing cast like this one throws InvalidCastException if DeSerializeValue
			// returns a boxed value of any other type, for example an int where a short is asked
			// for.
			return (short)SyritiaRemotingFormatter.DeSerializeValue(typeof(short), SyritiaMarshalType.None, binReader);
		}

		public ushort ReadUInt16()
		{
			return (ushort)SyritiaRemotingFormatter.DeSerializeValue(typeof(ushort), SyritiaMarshalType.None, binReader);
		}

		public int ReadInt32()
		{
			return (int)SyritiaRemotingFormatter.DeSerializeValue(typeof(int), SyritiaMarshalType.None, binReader);
		}

		public uint ReadUInt32()
		{
			return (uint)SyritiaRemotingFormatter.DeSerializeValue(typeof(uint), SyritiaMarshalType.None, binReader);
		}

		public long ReadInt64()
		{
			return (long)SyritiaRemotingFormatter.DeSerializeValue(typeof(long), SyritiaMarshalType.None, binReader);
		}

		public ulong ReadUInt64()
		{
			return (ulong)SyritiaRemotingFormatter.DeSerializeValue(typeof(ulong), SyritiaMarshalType.None, binReader);
		}

		public Single ReadSingle()
		{
			return (Single)SyritiaRemotingFormatter.DeSerializeValue(typeof(Single), SyritiaMarshalType.None, binReader);
		}

		public Double ReadDouble()
		{
			return (Double)SyritiaRemotingFormatter.DeSerializeValue(typeof(Double), SyritiaMarshalType.None, binReader);
		}

		#endregion

		#region IDisposable Members

		/// <summary>
		/// BinaryReader.Close also closes its underlying stream, so a stream given to the stream
		/// constructor is closed here too; in the byte-array case the MemoryStream is disposed
		/// twice, which streams allow.
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (memoryStream != null)
					memoryStream.Dispose();
				if (binReader != null)
					binReader.Close();
			}
		}

		[SuppressMessage("Microsoft.Design", "CA1063:ImplementIDisposableCorrectly", Justification = "Not a finalizer pattern. ignore this warning, see http://community.connect.microsoft.com/VisualStudio/feedback/details/470870/ca1063")]
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		#endregion
	}
	#pragma warning restore 1591
}
