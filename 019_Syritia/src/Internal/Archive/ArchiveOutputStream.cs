namespace Syritia.Internal.Archive
{
	using System;
	using System.IO;
	using System.Text;

	/// <summary>
	/// One entry of an archive stream: a name with folder, its attributes and its data.
	/// </summary>
	internal sealed class ArchiveEntry
	{
		private readonly string name;
		private FileAttributes attributes = FileAttributes.Normal;
		private byte[] buffer;

		public ArchiveEntry(string name)
		{
			if (name == null)
				throw new ArgumentNullException("name");
			this.name = name;
		}

		internal ArchiveEntry(string name, FileAttributes attributes, byte[] buffer)
			: this(name)
		{
			this.attributes = attributes;
			this.buffer = buffer;
		}

		public string Name
		{
			get { return name; }
		}

		public FileAttributes Attributes
		{
			get { return attributes; }
			set { attributes = value; }
		}

		/// <summary>The data of the entry; null when it has none.</summary>
		public byte[] GetBuffer()
		{
			return buffer;
		}
	}

	/// <summary>
	/// Writes entries one after another to a stream: for each a marker, the name, the attributes,
	/// the length of the data (-1 for none) and the data; a closing marker ends the stream. Data of
	/// an entry opened with PutNextEntry is what is written to this stream until CloseEntry.
	/// </summary>
	internal sealed class ArchiveOutputStream : Stream
	{
		internal const byte EntryMarker = 1;
		internal const byte EndMarker = 0;

		private readonly BinaryWriter writer;
		private ArchiveEntry current;
		private MemoryStream data;

		public ArchiveOutputStream(Stream stream)
		{
			if (stream == null)
				throw new ArgumentNullException("stream");
			writer = new BinaryWriter(stream, Encoding.UTF8);
		}

		public void WriteEntry(string name, byte[] buffer, FileAttributes attributes)
		{
			writer.Write(EntryMarker);
			writer.Write(name);
			writer.Write((int)attributes);
			writer.Write(buffer == null ? -1 : buffer.Length);
			if (buffer != null)
				writer.Write(buffer);
		}

		public void WriteEndEntry()
		{
			writer.Write(EndMarker);
			writer.Flush();
		}

		public void PutNextEntry(ArchiveEntry entry)
		{
			if (entry == null)
				throw new ArgumentNullException("entry");
			if (current != null)
				CloseEntry();
			current = entry;
			data = new MemoryStream();
		}

		public void CloseEntry()
		{
			if (current != null)
			{
				WriteEntry(current.Name, data.ToArray(), current.Attributes);
				current = null;
				data = null;
			}
		}

		public void Finish()
		{
			CloseEntry();
			WriteEndEntry();
		}

		public override void Write(byte[] buffer, int offset, int count)
		{
			if (data == null)
				throw new InvalidOperationException("No entry is open.");
			data.Write(buffer, offset, count);
		}

		public override bool CanRead { get { return false; } }
		public override bool CanSeek { get { return false; } }
		public override bool CanWrite { get { return true; } }
		public override long Length { get { throw new NotSupportedException(); } }
		public override long Position { get { throw new NotSupportedException(); } set { throw new NotSupportedException(); } }
		public override void Flush() { writer.Flush(); }
		public override int Read(byte[] buffer, int offset, int count) { throw new NotSupportedException(); }
		public override long Seek(long offset, SeekOrigin origin) { throw new NotSupportedException(); }
		public override void SetLength(long value) { throw new NotSupportedException(); }
	}

	/// <summary>
	/// Reads the entries that an <see cref="ArchiveOutputStream"/> wrote; reading from this stream
	/// gives the data of the current entry.
	/// </summary>
	internal sealed class ArchiveInputStream : Stream
	{
		private readonly BinaryReader reader;
		private MemoryStream data = new MemoryStream(new byte[0], false);

		public ArchiveInputStream(Stream stream)
		{
			if (stream == null)
				throw new ArgumentNullException("stream");
			reader = new BinaryReader(stream, Encoding.UTF8);
		}

		/// <summary>Reads the next entry; null at the end of the stream.</summary>
		public ArchiveEntry ReadEntry()
		{
			if (reader.ReadByte() != ArchiveOutputStream.EntryMarker)
				return null;

			string name = reader.ReadString();
			FileAttributes attributes = (FileAttributes)reader.ReadInt32();
			int length = reader.ReadInt32();
			byte[] buffer = length < 0 ? null : reader.ReadBytes(length);
			if (buffer != null && buffer.Length != length)
				throw new EndOfStreamException();

			data = new MemoryStream(buffer ?? new byte[0], false);
			return new ArchiveEntry(name, attributes, buffer);
		}

		public ArchiveEntry NextEntry()
		{
			return ReadEntry();
		}

		public override int Read(byte[] buffer, int offset, int count)
		{
			return data.Read(buffer, offset, count);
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
