using System;
using System.Collections.Generic;
using System.IO;

namespace Syritia.MwtUtl
{
	/// <summary>
	/// The stream reads and writes a file through a handle: a number that stands for the open
	/// file while the stream is open, and -1 once it is closed.
	/// </summary>
	public partial class HdwStream
	{
		private static readonly Dictionary<Int32, FileStream> openFiles = new Dictionary<Int32, FileStream>();
		private static Int32 nextHandle = 1;

		public HdwStream(String fileName, FileMode mode)
		{
			lock (openFiles)
			{
				this.fileHandle = nextHandle++;
				openFiles.Add(this.fileHandle, new FileStream(fileName, mode, FileAccess.ReadWrite));
			}
		}

		private FileStream File
		{
			get
			{
				this.checkDisposed();
				lock (openFiles)
				{
					return openFiles[this.fileHandle];
				}
			}
		}

		public override Int64 Length
		{
			get { return this.File.Length; }
		}

		public override Int64 Position
		{
			get { return this.File.Position; }
			set { this.File.Position = value; }
		}

		public override Int32 Read(Byte[] buffer, Int32 offset, Int32 count)
		{
			return this.File.Read(buffer, offset, count);
		}

		public override void Write(Byte[] buffer, Int32 offset, Int32 count)
		{
			this.File.Write(buffer, offset, count);
		}

		public override Int64 Seek(Int64 offset, SeekOrigin origin)
		{
			return this.File.Seek(offset, origin);
		}

		protected override void Dispose(Boolean disposing)
		{
			if (this.fileHandle != -1)
			{
				lock (openFiles)
				{
					openFiles[this.fileHandle].Dispose();
					openFiles.Remove(this.fileHandle);
				}
				this.fileHandle = -1;
			}
			base.Dispose(disposing);
		}
	}
}
