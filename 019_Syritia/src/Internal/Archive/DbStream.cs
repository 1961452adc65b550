namespace Syritia.Internal.Archive
{
	using System.IO;

	/// <summary>
	/// The data of a file read from a database archive, with the file's attributes.
	/// </summary>
	internal sealed class DbStream : MemoryStream
	{
		private readonly FileAttributes attributes;

		public DbStream(byte[] data, FileAttributes attributes)
			: base(data ?? new byte[0], false)
		{
			this.attributes = attributes;
		}

		public FileAttributes Attributes
		{
			get { return this.attributes; }
		}
	}
}
