/*
 * Stores an archive file as one row of the FileObjects table, identified by the Name and Folder
 * columns, with Attributes and binary Data beside it. Each database operation creates a
 * parameterized command through the owning SqlCeArchive and runs it while holding the shared
 * ArchiveObject.theLock, so commands from different archive objects do not overlap. Creating an
 * object with the data-taking constructor inserts its row at once, while the other constructors
 * only describe an existing or future row. Rename updates Name in place and Folder never changes,
 * so a file can be renamed but not moved through this type.
 */
namespace Syritia.Internal.Archive
{
	using System.Data;
	using System.Data.SqlServerCe;
	using System.Data.SqlTypes;
	using System.IO;

	using Syritia.Archive;

	internal class SqlCeArchiveFile : ArchiveFile
	{
		#region Private Fields

		private readonly SqlCeArchive archive;

		private readonly string folder;
		private string name;
		/// <summary>
		/// Defaults to Normal when a constructor gets no attributes, and this value is written to
		/// the row on insert.
		/// </summary>
		private FileAttributes attributes = FileAttributes.Normal;
		#endregion

		public SqlCeArchiveFile(SqlCeArchive archive, string name, string folder)
			: base(archive)
		{
			this.archive = archive;
			this.name = name;
			this.folder = folder;
		}

		public SqlCeArchiveFile(SqlCeArchive archive, string name, string folder, FileAttributes attributes)
			: base(archive)
		{
			this.archive = archive;
			this.name = name;
			this.folder = folder;
			this.attributes = attributes;
		}

		public SqlCeArchiveFile(SqlCeArchive archive, string name, string folder, FileAttributes attributes, byte[] data)
			: base(archive)
		{
			this.archive = archive;
			this.name = name;
			this.folder = folder;
			this.attributes = attributes;

			// Inserts the row during construction, so a duplicate Name and Folder pair is not
			// checked here.
			this.CreateItem(data);
		}

		#region Public Properties

		public override FileAttributes Attributes
		{
			get
			{
				return this.attributes;
			}

			set
			{
				this.attributes = value;
			}
		}

		public override string FolderName
		{
			get
			{
				return this.folder;
			}
		}

		public override string FullName
		{
			get
			{
				return Path.Combine(this.folder, this.name);
			}
		}

		public override IArchiveFolder Parent
		{
			get
			{
				return this.Root.GetFolder(this.folder);
			}
		}
		#endregion

		/// <summary>
		/// The blob is read under the lock and wrapped in a DbStream together with the cached
		/// attributes; a missing row or a NULL Data column gives null through the "as byte[]" cast.
		/// </summary>
		public override Stream OpenRead()
		{
			lock (ArchiveObject.theLock)
			{
				using (SqlCeCommand cmd = archive.CreateCommand(@"SELECT Data FROM FileObjects WHERE (Name = @paramName) AND (Folder = @paramFolder)"))
				{
					cmd.Parameters.AddWithValue("@paramName", name);
					cmd.Parameters.AddWithValue("@paramFolder", folder);

					return new DbStream(cmd.ExecuteScalar() as byte[], this.attributes);
				}
			}
		}

		/// <summary>
		/// Inserts a row whose Data column is database NULL.
		/// </summary>
		protected override void CreateItem()
		{
			this.CreateItem(SqlBytes.Null);
		}

		protected override bool ExistsItem()
		{
			lock (ArchiveObject.theLock)
			{
				// Rows whose Attributes equal 16 (FileAttributes.Directory) are not counted, so a
				// folder row with the same Name and Folder does not make the file appear to exist.
				using (SqlCeCommand cmd = archive.CreateCommand(@"SELECT COUNT(*) AS EXPR1 FROM FileObjects WHERE (Name = @paramName) AND (Folder = @paramFolder) AND (Attributes <> 16)"))
				{
					cmd.Parameters.AddWithValue("@paramName", name);
					cmd.Parameters.AddWithValue("@paramFolder", folder);

					return (int)cmd.ExecuteScalar() != 0;
				}
			}
		}

		protected override string GetName()
		{
			return this.name;
		}

		protected override void RemoveItem()
		{
			lock (ArchiveObject.theLock)
			{
				// Matches on Name and Folder only, so every row with that pair is deleted,
				// including a directory row if one shares the same Name and Folder.
				using (SqlCeCommand cmd = archive.CreateCommand(@"DELETE FROM FileObjects WHERE (Name = @paramName) AND (Folder = @paramFolder)"))
				{
					cmd.Parameters.AddWithValue("@paramName", name);
					cmd.Parameters.AddWithValue("@paramFolder", folder);

					cmd.ExecuteNonQuery();
				}
			}
		}

		protected override void RenameItem(string value)
		{
			lock (ArchiveObject.theLock)
			{
				using (SqlCeCommand cmd = archive.CreateCommand(@"UPDATE FileObjects SET Name = @paramNewName WHERE (Name = @paramName) AND (Folder = @paramFolder)"))
				{
					cmd.Parameters.AddWithValue("@paramName", name);
					cmd.Parameters.AddWithValue("@paramFolder", folder);
					cmd.Parameters.AddWithValue("@paramNewName", value);

					cmd.ExecuteNonQuery();
				}

				// The cached name changes only after the UPDATE succeeds and while the lock is
				// still held, so later commands from this object target the renamed row.
				name = value;
			}
		}

		/// <summary>
		/// Writes attributes and data in one UPDATE; a null data value is stored as SqlBytes.Null,
		/// so the Data column becomes NULL.
		/// </summary>
		protected override void UpdateFileData(object data, FileAttributes fileAttributes)
		{
			lock (ArchiveObject.theLock)
			{
				using (SqlCeCommand cmd = archive.CreateCommand(@"UPDATE FileObjects SET Attributes = @paramAttributes, Data = @paramData WHERE (Name = @paramName) AND (Folder = @paramFolder)"))
				{
					cmd.Parameters.AddWithValue("@paramName", name);
					cmd.Parameters.AddWithValue("@paramFolder", folder);
					cmd.Parameters.AddWithValue("@paramAttributes", fileAttributes);
					(cmd.Parameters.Add(new SqlCeParameter("@paramData", SqlDbType.Image))).Value = data ?? SqlBytes.Null;

					cmd.ExecuteNonQuery();
				}
				this.attributes = fileAttributes;
			}
		}

		/// <summary>
		/// The Data parameter is typed as Image explicitly so byte arrays and SqlBytes.Null both
		/// bind to the binary column.
		/// </summary>
		private void CreateItem(object data)
		{
			lock (ArchiveObject.theLock)
			{
				using (SqlCeCommand cmd = archive.CreateCommand(@"INSERT INTO FileObjects(Name, Folder, Attributes, Data) VALUES (@paramName, @paramFolder, @paramAttributes, @paramData)"))
				{
					cmd.Parameters.AddWithValue("@paramName", name);
					cmd.Parameters.AddWithValue("@paramFolder", folder);
					cmd.Parameters.AddWithValue("@paramAttributes", attributes);
					(cmd.Parameters.Add(new SqlCeParameter("@paramData", SqlDbType.Image))).Value = data ?? SqlBytes.Null;

					cmd.ExecuteNonQuery();
				}
			}
		}
	}
}
