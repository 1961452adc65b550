using System.Runtime.InteropServices;

namespace Syritia.Internal.Remoting
{
	/// <summary>
	/// The 16-byte header in front of every remoting packet. The fields lie in wire order, so the
	/// formatters can sum the header's memory as eight 16-bit words for the checksum.
	/// </summary>
	/// <remarks>
	/// Flags: bit 0 tells that more packets of the same reply follow, bit 1 that an extended block
	/// header starts the data.
	/// </remarks>
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	internal struct SyritiaPacketHeader
	{
		public byte Version;
		public byte Flags;
		public SyritiaPacketType PacketType;
		public short AdditionalHeaderSize;
		public short DataLength;
		public short ServiceHandle;
		public short MethodHandle;
		public short CallerId;
		public short Checksum;
	}
}
