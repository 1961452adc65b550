using System;
using System.IO;
using System.IO.Compression;

namespace Syritia.Internal.Zip
{
	/// <summary>
	/// An entry of a zip stream, named by its path inside the zip.
	/// </summary>
	public sealed class ZipEntry
	{
		private readonly string name;

		public ZipEntry(string name)
		{
			if (name == null)
				throw new ArgumentNullException("name");
			this.name = name;
		}

		public string Name
		{
			get { return name; }
		}
	}

	/// <summary>
	/// Writes a zip to a stream, one entry after another.
	/// </summary>
	public sealed class ZipOutputStream : Stream
	{
		private readonly System.IO.Compression.ZipArchive zip;
		private CompressionLevel level = CompressionLevel.Optimal;
		private Stream current;

		public ZipOutputStream(Stream stream)
		{
			zip = new System.IO.Compression.ZipArchive(stream, ZipArchiveMode.Create, true);
		}

		/// <summary>Sets the compression level, 0 (none) to 9 (best).</summary>
		public void SetLevel(int value)
		{
			level = value == 0 ? CompressionLevel.NoCompression : value < 5 ? CompressionLevel.Fastest : CompressionLevel.Optimal;
		}

		public void PutNextEntry(ZipEntry entry)
		{
			if (entry == null)
				throw new ArgumentNullException("entry");
			CloseEntry();
			current = zip.CreateEntry(entry.Name.Replace('\\', '/'), level).Open();
		}

		public void CloseEntry()
		{
			if (current != null)
			{
				current.Dispose();
				current = null;
			}
		}

		/// <summary>Writes the zip's directory; the underlying stream stays open.</summary>
		public void Finish()
		{
			CloseEntry();
			zip.Dispose();
		}

		public override void Write(byte[] buffer, int offset, int count)
		{
			if (current == null)
				throw new InvalidOperationException("No entry is open.");
			current.Write(buffer, offset, count);
		}

		public override bool CanRead { get { return false; } }
		public override bool CanSeek { get { return false; } }
		public override bool CanWrite { get { return true; } }
		public override long Length { get { throw new NotSupportedException(); } }
		public override long Position { get { throw new NotSupportedException(); } set { throw new NotSupportedException(); } }
		public override void Flush() { }
		public override int Read(byte[] buffer, int offset, int count) { throw new NotSupportedException(); }
		public override long Seek(long offset, SeekOrigin origin) { throw new NotSupportedException(); }
		public override void SetLength(long value) { throw new NotSupportedException(); }
	}

	/// <summary>
	/// Reads the entries of a zip from a stream; reading gives the data of the current entry.
	/// </summary>
	public sealed class ZipInputStream : Stream
	{
		private readonly System.IO.Compression.ZipArchive zip;
		private int next;
		private Stream current;

		public ZipInputStream(Stream stream)
		{
			if (stream == null)
				throw new ArgumentNullException("stream");
			// The zip's directory stands at its end, so a stream that cannot seek is read first.
			if (!stream.CanSeek)
			{
				MemoryStream copy = new MemoryStream();
				stream.CopyTo(copy);
				copy.Position = 0;
				stream = copy;
			}
			zip = new System.IO.Compression.ZipArchive(stream, ZipArchiveMode.Read, true);
		}

		/// <summary>Moves to the next entry; null after the last.</summary>
		public ZipEntry NextEntry()
		{
			if (current != null)
			{
				current.Dispose();
				current = null;
			}
			if (next >= zip.Entries.Count)
				return null;

			ZipArchiveEntry entry = zip.Entries[next++];
			current = entry.Open();
			return new ZipEntry(entry.FullName);
		}

		public override int Read(byte[] buffer, int offset, int count)
		{
			return current == null ? 0 : current.Read(buffer, offset, count);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (current != null)
					current.Dispose();
				zip.Dispose();
			}
			base.Dispose(disposing);
		}

		public override bool CanRead { get { return true; } }
		public override bool CanSeek { get { return false; } }
		public override bool CanWrite { get { return false; } }
		public override long Length { get { throw new NotSupportedException(); } }
		public override long Position { get { throw new NotSupportedException(); } set { throw new NotSupportedException(); } }
		public override void Flush() { }
		public override long Seek(long offset, SeekOrigin origin) { throw new NotSupportedException(); }
		public override void SetLength(long value) { throw new NotSupportedException(); }
		public override void Write(byte[] buffer, int offset, int count) { throw new NotSupportedException(); }
	}
}
