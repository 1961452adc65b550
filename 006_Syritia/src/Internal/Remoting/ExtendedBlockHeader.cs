using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;

namespace Syritia.Internal.Remoting
{
	/// <summary>
	/// An extended SYRITIA message header.
	/// </summary>
	[StructLayout(LayoutKind.Explicit)]
	public struct ExtendedBlockHeader
	{
		/// <summary>
		/// The additional array length.
		/// </summary>
		public short AdditionalArrayLength
		{
			get { return additionalArrayLength; }
			set { additionalArrayLength = value; }
		}

		/// <summary>
		/// The padding
		/// </summary>
		public short Padding
		{
			get { return padding; }
			set { padding = value; }
		}

		/// <summary>
		/// The computed position of the divided array.
		/// </summary>
		public int DividedArrayLengthPos
		{
			get { return dividedArrayLengthPos; }
			set { dividedArrayLengthPos = value; }
		}

		/// <summary>
		/// Explicit offsets fix an 8-byte layout: two shorts at 0 and 2, then the int at 4.
		/// </summary>
		[FieldOffset(0)]
		private short additionalArrayLength;
		[FieldOffset(2)]
		private short padding;
		[FieldOffset(4)]
		private int dividedArrayLengthPos;
	}
}
