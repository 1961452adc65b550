using System;
using System.IO;
using System.Diagnostics;
using Syritia.Online;

namespace Syritia.Internal.Remoting
{
	/// <summary>
	/// Stream class for remoting framework.
	/// Delegates all operations to an internal stream, but traps exceptions,
	/// converting them to another exception type that is correctly recognized
	/// as fatal by the SDK infrastructure.
	/// </summary>
	[DebuggerNonUserCode()]
	internal class RemotingStream : Stream
	{
		public RemotingStream(Stream internalStream)
		{
			this.internalStream = internalStream;
		}

		#region Timeout Properties

		public override bool CanRead
		{
			get { return internalStream.CanRead; }
		}

		public override bool CanSeek
		{
			get { return internalStream.CanSeek; }
		}

		public override bool CanWrite
		{
			get { return internalStream.CanWrite; }
		}

		public override bool CanTimeout
		{
			get { return internalStream.CanTimeout; }
		}

		public override int ReadTimeout
		{
			get
			{
				try
				{
					return internalStream.ReadTimeout;
				}
				catch (Exception ex)
				{
					throw new SyritiaFatalCommunicationException("Cannot get value for Read Timeout.", ex);
				}
			}
			set
			{
				try
				{
					internalStream.ReadTimeout = value;
				}
				catch (Exception ex)
				{
					throw new SyritiaFatalCommunicationException("Cannot set value for Read Timeout.", ex);
				}
			}
		}

		public override int WriteTimeout
		{
			get
			{
				try
				{
					return internalStream.WriteTimeout;
				}
				catch (Exception ex)
				{
					throw new SyritiaFatalCommunicationException("Cannot get value for Write Timeout.", ex);
				}
			}
			set
			{
				try
				{
					internalStream.WriteTimeout = value;
				}
				catch (Exception ex)
				{
					throw new SyritiaFatalCommunicationException("Cannot set value for Write Timeout.", ex);
				}
			}
		}

		#endregion
		#region Methods

		/// <summary>
		/// See documentation of <see cref="Stream.BeginRead"/>
		/// </summary>
		/// <exception cref="SyritiaFatalCommunicationException">
		/// The internal stream failed to start the read operation.
		/// </exception>
		public override IAsyncResult BeginRead(byte[] buffer, int offset, int count, AsyncCallback callback, Object state)
		{
			try
			{
				return internalStream.BeginRead(buffer, offset, count, callback, state);
			}
			catch (Exception ex)
			{
				throw new SyritiaFatalCommunicationException("Cannot read from stream.", ex);
			}
		}

		/// <summary>
		/// See documentation of <see cref="Stream.BeginWrite"/>
		/// </summary>
		public override IAsyncResult BeginWrite(byte[] buffer, int offset, int count, AsyncCallback callback, Object state)
		{
			try
			{
				return internalStream.BeginWrite(buffer, offset, count, callback, state);
			}
			catch (Exception ex)
			{
				throw new SyritiaFatalCommunicationException("Cannot write to stream.", ex);
			}
		}

		/// <summary>
		/// See documentation of <see cref="Stream.EndRead"/>
		/// </summary>
		public override int EndRead(IAsyncResult asyncResult)
		{
			try
			{
				return internalStream.EndRead(asyncResult);
			}
			catch (Exception ex)
			{
				throw new SyritiaFatalCommunicationException("Cannot read from stream.", ex);
			}
		}

		/// <summary>
		/// See documentation of <see cref="Stream.EndWrite"/>
		/// </summary>
		/// <exception cref="SyritiaFatalCommunicationException">
		/// The internal stream failed to complete the write operation.
		/// </exception>
		public override void EndWrite(IAsyncResult asyncResult)
		{
			try
			{
				internalStream.EndWrite(asyncResult);
			}
			catch (Exception ex)
			{
				throw new SyritiaFatalCommunicationException("Cannot write to stream.", ex);
			}
		}

		/// <summary>
		/// See documentation of <see cref="Stream.ReadByte"/>
		/// </summary>
		public override int ReadByte()
		{
			try
			{
				return internalStream.ReadByte();
			}
			catch (Exception ex)
			{
				throw new SyritiaFatalCommunicationException("Cannot read from stream.", ex);
			}
		}

		/// <summary>
		/// See documentation of <see cref="Stream.WriteByte"/>
		/// </summary>
		public override void WriteByte(byte value)
		{
			try
			{
				internalStream.WriteByte(value);
			}
			catch (Exception ex)
			{
				throw new SyritiaFatalCommunicationException("Cannot write to stream.", ex);
			}
		}

		/// <summary>
		/// See documentation of <see cref="Stream.Flush"/>
		/// </summary>
		public override void Flush()
		{
			try
			{
				internalStream.Flush();
			}
			catch (Exception ex)
			{
				throw new SyritiaFatalCommunicationException("Cannot flush changes to stream.", ex);
			}
		}

		#endregion
		#region Properties

		public override long Length
		{
			get
			{
				try
				{
					return internalStream.Length;
				}
				catch (Exception ex)
				{
					throw new SyritiaFatalCommunicationException("Cannot read length of stream.", ex);
				}
			}
		}

		public override long Position
		{
			get
			{
				try
				{
					return internalStream.Position;
				}
				catch (Exception ex)
				{
					throw new SyritiaFatalCommunicationException("Cannot read current position.", ex);
				}
			}
			set
			{
				try
				{
					internalStream.Position = value;
				}
				catch (Exception ex)
				{
					throw new SyritiaFatalCommunicationException("Cannot set current position.", ex);
				}
			}
		}

		#endregion

		#region Methods

		/// <summary>
		/// See documentation of <see cref="Stream.Read"/>
		/// </summary>
		public override int Read ([System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "1", Justification="FxCop 1.32 bug on Read")] byte[] buffer, int offset, int count)
		{
			try
			{
				return internalStream.Read(buffer, offset, count);
			}
			catch (Exception ex)
			{
				throw new SyritiaFatalCommunicationException("Cannot read from stream.", ex);
			}
		}

		/// <summary>
		/// See documentation of <see cref="Stream.Seek"/>
		/// </summary>
		public override long Seek(long offset, SeekOrigin origin)
		{
			try
			{
				return internalStream.Seek(offset, origin);
			}
			catch (Exception ex)
			{
				throw new SyritiaFatalCommunicationException("Cannot seek stream.", ex);
			}
		}

		/// <summary>
		/// See documentation of <see cref="Stream.SetLength"/>
		/// </summary>
		public override void SetLength(long value)
		{
			try
			{
				internalStream.SetLength(value);
			}
			catch (Exception ex)
			{
				throw new SyritiaFatalCommunicationException("Cannot set length of stream.", ex);
			}
		}

		/// <summary>
		/// See documentation of <see cref="Stream.Write"/>
		/// </summary>
		public override void Write(byte[] buffer, int offset, int count)
		{
			try
			{
				internalStream.Write(buffer, offset, count);
			}
			catch (Exception ex)
			{
				throw new SyritiaFatalCommunicationException("Cannot write to stream.", ex);
			}
		}

		/// <summary>
		/// See documentation of <see cref="Stream.Dispose(Boolean)"/>
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// Dispose may run twice; an inner stream that is already closed is ignored, and any
			// other failure becomes a fatal communication error.
			base.Dispose(disposing);
			if (disposing)
			{	// Note: Can be double called.
                try
				{
					this.internalStream.Dispose();
                }
                catch (Syritia.Online.SyritiaFatalCommunicationException)
                {
                    // may already be closed
                }
                catch (System.ObjectDisposedException)
                {
                    // may already be closed
                }
				catch (Exception ex)
				{
					throw new SyritiaFatalCommunicationException("Error during disposing the stream.", ex);
				}
			}
		}

		#endregion

		private Stream internalStream;
	}
}
