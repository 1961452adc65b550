using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;

namespace Syritia.Internal.Remoting
{
	/// <summary>
	/// IPCheckSum provides some static functions to compute check sums, while
	/// sending and receiving IPC packets.
	/// </summary>
	internal static class IPCheckSum
	{
		/// <summary>
		/// Returns the sum of all 16-bit in a given memory area.
		/// </summary>
		/// <param name="pData">The start of the memory area.</param>
		/// <param name="nShort">The length of the memory area in number of 16-bit data.</param>
		/// <returns>Sum of all 16-bit values in the area.</returns>
		[Obsolete("Please use BinaryReader method instead.")]
		internal static unsafe ushort MakeXSum(ushort* pData, ushort nShort)
		{
			// This is a ones' complement sum. The carries above bit 15 are folded back twice,
			// because the first fold can itself produce a carry. For example, 0x1FFFF becomes
			// 0xFFFF + 1 = 0x10000, and the second fold gives 0x0001.
			uint sum = 0;
			ushort* pEnd = pData + nShort;
			while( pData < pEnd )
				sum += *pData++;
			sum = (sum & 0xFFFF) + (sum >> 16);
			sum += (sum >> 16);
			return (ushort)sum;
		}

		internal static ushort MakeXSum(BinaryReader br, ushort numberOfShorts)
		{
			uint sum = 0;
			for (int i = 0; i < numberOfShorts; i++)
				sum += br.ReadUInt16();
			sum = (sum & 0xFFFF) + (sum >> 16);
			sum += (sum >> 16);
			return (ushort)sum;
		}
	}
}
