namespace Syritia.Archive
{
	using System;
	using System.IO;

	/// <summary>
	/// The base of the files of an archive. A file that cannot stream its writes gets a buffer
	/// that hands the data to UpdateFileData when it is closed.
	/// </summary>
	public abstract class ArchiveFile : ArchiveObject, IArchiveFile
	{
		protected ArchiveFile(ArchiveFolder root)
			: base(root)
		{
		}

		public abstract Stream OpenRead();

		public virtual Stream OpenWrite()
		{
			return new WriteBuffer(this);
		}

		/// <summary>Stores the data of the file, inside a transaction of the archive.</summary>
		internal void WriteData(byte[] data)
		{
			Run(() =>
			{
				ChangingFile(this);
				if (!ExistsItem())
					CreateItem();
				UpdateFileData(data, Attributes);
				ChangedFile(this);
			});
		}

		protected abstract void UpdateFileData(object data, FileAttributes attributes);

		public FileInfo Copy(DirectoryInfo dir, bool readOnly, bool overwrite)
		{
			if (dir == null)
				throw new ArgumentNullException("dir");
			FileInfo file = new FileInfo(Path.Combine(dir.FullName, Name));
			Copy(file, readOnly, overwrite);
			return file;
		}

		public void Copy(FileInfo file, bool readOnly, bool overwrite)
		{
			if (file == null)
				throw new ArgumentNullException("file");
			if (file.Exists)
			{
				if (!overwrite)
					throw new IOException("File already exists.");
				file.Attributes = FileAttributes.Normal;
			}
			if (!file.Directory.Exists)
				file.Directory.Create();
			using (Stream source = OpenRead())
			using (Stream target = file.Open(FileMode.Create, FileAccess.Write))
				source.CopyTo(target);
			file.Refresh();
			if (readOnly)
				file.Attributes |= FileAttributes.ReadOnly;
		}

		public void Copy(IArchiveFile destination, bool overwrite)
		{
			if (destination == null)
				throw new ArgumentNullException("destination");
			if (destination.Exists && !overwrite)
				throw new IOException("File already exists.");
			using (Stream source = OpenRead())
			using (Stream target = destination.OpenWrite())
				source.CopyTo(target);
		}

		public override ArchiveStatistic Statistic()
		{
			using (Stream stream = OpenRead())
			{
				int length = stream == null ? 0 : (int)stream.Length;
				return new ArchiveStatistic(length, length);
			}
		}

		/// <summary>
		/// Buffers what is written to an archive file and stores it when closed.
		/// </summary>
		private sealed class WriteBuffer : MemoryStream
		{
			private ArchiveFile file;

			public WriteBuffer(ArchiveFile file)
			{
				this.file = file;
			}

			protected override void Dispose(bool disposing)
			{
				if (disposing && this.file != null)
				{
					ArchiveFile target = this.file;
					this.file = null;
					target.WriteData(ToArray());
				}
				base.Dispose(disposing);
			}
		}
	}
}
