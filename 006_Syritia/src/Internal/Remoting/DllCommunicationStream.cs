using System;
using System.Globalization;
using System.IO;
using System.Security;
using Syritia.Online;

namespace Syritia.Internal.Remoting
{
	/// <summary>
	/// Stream over a vendor's communication module, a native DLL named in a "DLL"/"SIM" binding.
	/// </summary>
	/// <remarks>
	/// The modules and their entry points are outside code that this library does not ship. The
	/// binding "DLL SOCOMM.DLL -ip.. -p.. -to.." is plain TCP and never comes here; any other
	/// module is reported as not available when connecting.
	/// </remarks>
	internal class DllCommunicationStream : Stream
	{
		public void Connect(string fileName, string parameters)
		{
			throw new SyritiaFatalCommunicationException(
				string.Format(CultureInfo.InvariantCulture, "Communication module '{0}' is not available.", fileName));
		}

		/// <summary>
		/// A module that is not loaded asks for no sign-in.
		/// </summary>
		public bool IsPrologueNecessary
		{
			get { return false; }
		}

		public bool Prologue(string user, SecureString password, out SecureString password2, out int wrongPasswordDelay)
		{
			password2 = null;
			wrongPasswordDelay = 0;
			return false;
		}

		public override bool CanRead { get { return false; } }
		public override bool CanSeek { get { return false; } }
		public override bool CanWrite { get { return false; } }
		public override long Length { get { throw new NotSupportedException(); } }
		public override long Position { get { throw new NotSupportedException(); } set { throw new NotSupportedException(); } }
		public override void Flush() { }
		public override int Read(byte[] buffer, int offset, int count) { throw new NotSupportedException(); }
		public override long Seek(long offset, SeekOrigin origin) { throw new NotSupportedException(); }
		public override void SetLength(long value) { throw new NotSupportedException(); }
		public override void Write(byte[] buffer, int offset, int count) { throw new NotSupportedException(); }
	}
}
