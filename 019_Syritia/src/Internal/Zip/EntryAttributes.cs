using System.IO;
using System.IO.Compression;

namespace Syritia.Internal.Zip
{
	/// <summary>
	/// Defines the different attributes of an entry in a ZipArchive.
	/// </summary>
	public enum EntryAttributes : byte
	{
		/// <summary>
		/// Flag values as bits: Compressed is bit 0 and Directory is bit 1, so together they give
		/// 3.
		/// </summary>
		Normal = 0, // 00000000
		Compressed = 1, // 00000001
		Directory = 2  // 00000010
	}
}
