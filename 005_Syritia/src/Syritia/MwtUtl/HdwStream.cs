/*
 * Stream subclass over an integer file handle that reports read, seek and write support as always
 * available. Flush and SetLength do nothing here.
 */
using System;
using System.Reflection.Emit;
using System.Runtime.InteropServices;
using Syritia.Solvador;
using System.Runtime.ConstrainedExecution;
using System.Security.Permissions;
using System.Security.Principal;
using System.IO;
using Syritia.Solvador.Common;

namespace Syritia.MwtUtl
{
	public partial class HdwStream : Stream
	{
		// Variables
		private Int32 fileHandle;

		// Methods
		public override Boolean CanRead
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get
			{
				return true;
			}
		}

		public override Boolean CanSeek
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get
			{
				return true;
			}
		}

		public override Boolean CanWrite
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get
			{
				return true;
			}
		}

		public override void Flush()
		{
		}

		public override void SetLength(Int64 length)
		{
		}

		private void checkDisposed()
		{
			// A handle of -1 marks the stream as disposed, so callers of checkDisposed then get
			// ObjectDisposedException.
			if (this.fileHandle == -1)
			{
				throw new ObjectDisposedException(this.ToString());
			}
		}
	}
}
