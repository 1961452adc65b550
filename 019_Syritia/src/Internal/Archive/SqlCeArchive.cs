/*
 * Stores an archive in one SQL Server Compact database file with a single table, FileObjects. Each
 * row is a file or a folder, and its Folder column holds the full name of the parent folder. The
 * archive object is also the root folder, and every command goes through CreateCommand, which
 * enlists it in the transaction that the outermost BeginUpdate opens and that EndUpdate commits or
 * AbortUpdate rolls back. Removal and renaming of a folder reach the rows below it by matching
 * Folder against the folder's path, and against that path followed by a separator. Database access
 * in Count, Clear and the folder methods holds ArchiveObject.theLock.
 */
namespace Syritia.Internal.Archive
{
	using System;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Data.Common;
	using System.Data.SqlServerCe;
	using System.Globalization;
	using System.IO;

	using Syritia.Archive;

	/// <summary>
	/// An archive kept in one database file: each file and folder is a row of the table FileObjects
	/// (Name, Folder, Attributes, Data); a folder's row has the attributes Directory. An update of
	/// the archive runs as one database transaction.
	/// </summary>
	public class SqlCeArchive : SqlCeArchiveFolder, IArchive, IArchiveNotifications, IArchiveBackup
	{
		/// <summary>
		/// Connection string template; the full file path is placed into it with the invariant
		/// culture.
		/// </summary>
		private const string connectionString = "Data Source={0}";

		/// <summary>
		/// Null while closed; IsOpen, ReadOnly and DataSource all follow from it.
		/// </summary>
		private SqlCeConnection connection;
		/// <summary>
		/// Non-null only from the outermost BeginUpdate on a writable archive until the EndUpdate,
		/// AbortUpdate or Disconnect that ends it.
		/// </summary>
		private SqlCeTransaction transaction;
		private string dataSource;
		/// <summary>
		/// Nesting depth of update scopes; the transaction belongs to the outermost scope.
		/// </summary>
		private int updateDepth;
		private bool readOnly;
		private bool changed;
		private bool backupEnabled;
		private string backupDirectory;

		public event EventHandler<ArchiveObjectEventArgs> ArchiveObjectRemoving;

		public event EventHandler<ArchiveObjectEventArgs> ArchiveObjectRemoved;

		public event EventHandler<ArchiveObjectEventArgs> ArchiveObjectCreating;

		public event EventHandler<ArchiveObjectEventArgs> ArchiveObjectCreated;

		public event EventHandler<ArchiveObjectRenamingEventArgs> ArchiveObjectRenaming;

		public event EventHandler<ArchiveObjectRenamedEventArgs> ArchiveObjectRenamed;

		public event EventHandler<ArchiveFileEventArgs> ArchiveFileChanging;

		public event EventHandler<ArchiveFileEventArgs> ArchiveFileChanged;

		public event EventHandler Reload;

		public event CancelEventHandler Recover;

		public event EventHandler StateChanged;

		public bool IsOpen
		{
			get { return connection != null; }
		}

		public bool Changed
		{
			get { return changed; }
		}

		public bool ReadOnly
		{
			get { return !IsOpen || readOnly; }
		}

		public bool IsSubArchive
		{
			get { return false; }
		}

		public string DataSource
		{
			get { return IsOpen ? dataSource : null; }
		}

		public bool SupportsCompression
		{
			get { return false; }
		}

		public int Count
		{
			get
			{
				// Counts all rows, files and folders alike. On a closed archive CreateCommand
				// throws.
				lock (ArchiveObject.theLock)
				{
					using (SqlCeCommand cmd = CreateCommand(@"SELECT COUNT(*) FROM FileObjects"))
						return (int)cmd.ExecuteScalar();
				}
			}
		}

		public bool BackupEnabled
		{
			get { return backupEnabled; }
			set { backupEnabled = value; }
		}

		public string BackupDirectory
		{
			get { return backupDirectory; }
			set { backupDirectory = value; }
		}

		public override IArchiveFolder Parent
		{
			get { return null; }
		}

		public void BeginUpdate()
		{
			// Nested scopes share the outer transaction, and a read-only archive counts depth
			// without opening one.
			if (updateDepth == 0 && transaction == null && !readOnly)
				transaction = connection.BeginTransaction();
			updateDepth++;
		}

		public void EndUpdate()
		{
			if (updateDepth == 0)
				throw new InvalidOperationException();

			updateDepth--;
			if (updateDepth == 0)
			{
				if (transaction != null)
				{
					// The commit happens once, at the outermost EndUpdate. StateChanged then fires
					// while Changed still holds the scope's value.
					transaction.Commit();
					transaction.Dispose();
					transaction = null;
				}
				OnStateChanged();
				changed = false;
			}
		}

		public void AbortUpdate()
		{
			// Unwinds all nesting at once and rolls back everything since the outermost
			// BeginUpdate.
			updateDepth = 0;
			if (transaction != null)
			{
				transaction.Rollback();
				transaction.Dispose();
				transaction = null;
			}
			OnStateChanged();
			changed = false;
		}

		public void Create(string dataSource)
		{
			if (string.IsNullOrEmpty(dataSource))
				throw new ArgumentNullException("dataSource");

			// A relative path is taken from the current directory, and missing parent directories
			// are created.
			FileInfo file = new FileInfo(dataSource);
			if (!file.Directory.Exists)
				file.Directory.Create();

			string cs = string.Format(CultureInfo.InvariantCulture, connectionString, file.FullName);
			using (SqlCeEngine engine = new SqlCeEngine(cs))
				engine.CreateDatabase();

			// The new database is opened writable and receives the one table the archive uses.
			// Data may be null, as it is for folder rows.
			Connect(file.FullName, false);
			using (SqlCeCommand cmd = CreateCommand(@"CREATE TABLE FileObjects (Name NVARCHAR(256) NOT NULL, Folder NVARCHAR(1024) NOT NULL, Attributes INT NOT NULL, Data IMAGE)"))
				cmd.ExecuteNonQuery();
		}

		public void Open(string dataSource, FileAccess access)
		{
			if (string.IsNullOrEmpty(dataSource))
				throw new ArgumentNullException("dataSource");
			if (!File.Exists(dataSource))
				throw new FileNotFoundException("File not found.", dataSource);

			Connect(Path.GetFullPath(dataSource), access == FileAccess.Read);
			try
			{
				// A file without the table is no archive of this kind.
				int count = Count;
			}
			catch
			{
				// For a file that is no database of this kind, the connection opened above is
				// closed again before the exception goes on.
				Disconnect();
				throw;
			}
		}

		public void Reopen(string dataSource)
		{
			if (dataSource == null)
				throw new ArgumentNullException("dataSource");
			// dataSource already holds a full path from Connect, so both sides are full paths,
			// compared without regard to case.
			if (string.Compare(this.dataSource, Path.GetFullPath(dataSource), StringComparison.OrdinalIgnoreCase) == 0)
				return;

			// The database moves to the new file, which is used from now on.
			bool wasReadOnly = readOnly;
			string source = this.dataSource;
			// Disconnect rolls back any open transaction, so uncommitted changes are not in the
			// copy. The file is also closed before it is copied, and the copy overwrites an
			// existing target.
			Disconnect();
			File.Copy(source, dataSource, true);
			// The new file opens with the read-only flag the archive had before; the old file
			// stays in place.
			Connect(Path.GetFullPath(dataSource), wasReadOnly);
		}

		public void Close()
		{
			// Any open update transaction is rolled back first.
			Disconnect();
		}

		public void Compact(string dataSource)
		{
		}

		public void Copy(IArchive destination)
		{
			Copy(destination, true);
		}

		public void Rename(string dataSource, string newName)
		{
			if (!File.Exists(dataSource))
				throw new FileNotFoundException("File not found.", dataSource);

			// The file keeps its directory and gets newName; the open archive is not involved.
			string destination = Path.Combine(Path.GetDirectoryName(dataSource), newName);
			if (File.Exists(destination))
				throw new IOException("File already exists.");

			File.Move(dataSource, destination);
		}

		public void Delete()
		{
			if (IsOpen)
			{
				string fileName = dataSource;
				Close();
				Delete(fileName);
			}
		}

		public void Delete(string dataSource)
		{
			try
			{
				// Failures are traced and swallowed, so the caller sees no exception.
				File.Delete(dataSource);
			}
			catch (Exception ex)
			{
				Syritia.ObjectStore.Tracing.TraceError(ex, "Deleting archive failed.");
			}
		}

		public void Clear()
		{
			lock (ArchiveObject.theLock)
			{
				// One statement removes every row, without the remove notifications and without
				// marking the archive changed.
				using (SqlCeCommand cmd = CreateCommand(@"DELETE FROM FileObjects"))
					cmd.ExecuteNonQuery();
			}
		}

		public void Export(string filename)
		{
			throw new NotSupportedException();
		}

		public void Import(string filename)
		{
			throw new NotSupportedException();
		}

		public IArchive CreateSubArchive(IArchiveFolder root)
		{
			if (root == null)
				throw new ArgumentNullException("root");
			if (root.Archive != this)
				throw new ArgumentException("Not a folder of the current archive.", "root");
			if (!IsOpen)
				throw new InvalidOperationException("Archive is closed.");

			// A missing root folder is created first; on a read-only archive null is returned
			// instead.
			if (!root.Exists)
			{
				if (readOnly)
					return null;
				root.Create();
			}

			return new SubArchive(root);
		}

		public void Dispose()
		{
			Disconnect();
		}

		/// <summary>
		/// Creates a command of this archive's connection, inside the running update if there is one.
		/// </summary>
		internal SqlCeCommand CreateCommand(string sql)
		{
			if (connection == null)
				throw new InvalidOperationException("Archive is closed.");

			SqlCeCommand cmd = new SqlCeCommand(sql, connection);
			// Outside an update the transaction is null, and the command runs on its own.
			cmd.Transaction = transaction;
			return cmd;
		}

		protected override void OnStartTransaction()
		{
			// Refuses to start a transaction on a read-only archive, so changes made through the
			// archive's transactions fail there.
			if (readOnly)
				throw new InvalidOperationException("The archive is read-only.");
		}

		protected override void OnCommitTransaction()
		{
		}

		protected override void OnAbortTransaction()
		{
		}

		protected override void RemovingObject(ArchiveObject obj)
		{
			// The notifications ending in -ing set Changed before they raise their event; the ones
			// ending in -ed only raise theirs.
			changed = true;
			ArchiveObjectRemoving?.Invoke(this, new ArchiveObjectEventArgs(obj));
		}

		protected override void RemovedObject(ArchiveObject obj)
		{
			ArchiveObjectRemoved?.Invoke(this, new ArchiveObjectEventArgs(obj));
		}

		protected override void ChangingFile(ArchiveFile file)
		{
			changed = true;
			ArchiveFileChanging?.Invoke(this, new ArchiveFileEventArgs(file));
		}

		protected override void ChangedFile(ArchiveFile file)
		{
			ArchiveFileChanged?.Invoke(this, new ArchiveFileEventArgs(file));
		}

		protected override void CreatingObject(ArchiveObject obj)
		{
			changed = true;
			ArchiveObjectCreating?.Invoke(this, new ArchiveObjectEventArgs(obj));
		}

		protected override void CreatedObject(ArchiveObject obj)
		{
			ArchiveObjectCreated?.Invoke(this, new ArchiveObjectEventArgs(obj));
		}

		protected override void CreatingFile(string path)
		{
		}

		protected override void CreatingFolder(string path)
		{
		}

		protected override void RenamingObject(ArchiveObject obj, string newName)
		{
			changed = true;
			ArchiveObjectRenaming?.Invoke(this, new ArchiveObjectRenamingEventArgs(obj, newName));
		}

		protected override void RenamedObject(ArchiveObject obj, string oldName)
		{
			ArchiveObjectRenamed?.Invoke(this, new ArchiveObjectRenamedEventArgs(obj, oldName));
		}

		protected override bool ExistsItem()
		{
			// The root has no row of its own; it exists while the connection is open.
			return IsOpen;
		}

		protected override void RenameItem(string value)
		{
			throw new NotSupportedException();
		}

		private void Connect(string fileName, bool readOnly)
		{
			// The connection is opened before the fields are set, so if Open throws, dataSource
			// keeps its earlier value. Afterwards the update depth and Changed start fresh for the
			// new file.
			connection = new SqlCeConnection(string.Format(CultureInfo.InvariantCulture, connectionString, fileName));
			connection.Open();
			dataSource = fileName;
			this.readOnly = readOnly;
			updateDepth = 0;
			changed = false;
		}

		private void Disconnect()
		{
			// The transaction is rolled back before the connection closes, so uncommitted changes
			// are dropped.
			if (transaction != null)
			{
				transaction.Rollback();
				transaction.Dispose();
				transaction = null;
			}
			if (connection != null)
			{
				connection.Close();
				connection.Dispose();
				connection = null;
			}
		}

		private void OnStateChanged()
		{
			StateChanged?.Invoke(this, EventArgs.Empty);
		}
	}

	/// <summary>
	/// A folder of a <see cref="SqlCeArchive"/>: a row whose attributes are Directory.
	/// </summary>
	public class SqlCeArchiveFolder : ArchiveFolder
	{
		/// <summary>
		/// FileAttributes.Directory as an int, 16; the same value appears as a literal in
		/// SelectRows.
		/// </summary>
		private const int DirectoryAttribute = (int)FileAttributes.Directory;

		private readonly SqlCeArchive archive;
		/// <summary>
		/// Full name of the parent folder, which is the value of this folder row's Folder column.
		/// </summary>
		private readonly string folder;
		private string name;
		private FileAttributes attributes = FileAttributes.Directory;

		internal SqlCeArchiveFolder(SqlCeArchive archive, string name, string folder)
			: base(archive)
		{
			this.archive = archive;
			this.name = name;
			this.folder = folder;
		}

		/// <summary>
		/// Builds the root: archive is this object and both names are empty, so FullName is empty
		/// and top-level rows carry an empty Folder.
		/// </summary>
		protected SqlCeArchiveFolder()
		{
			this.archive = (SqlCeArchive)this;
			this.name = string.Empty;
			this.folder = string.Empty;
		}

		public override FileAttributes Attributes
		{
			get { return attributes; }
			set { attributes = value; }
		}

		public override IArchiveFolder Parent
		{
			// Resolved from the root; for the root, folder is empty and GetFolder returns Root.
			get { return Root.GetFolder(folder); }
		}

		public override string FolderName
		{
			get { return folder; }
		}

		public override string FullName
		{
			get { return Path.Combine(folder, name); }
		}

		public override IList<IArchiveFile> Files
		{
			get { return GetFiles("*"); }
		}

		public override IList<IArchiveFolder> Folders
		{
			get { return GetFolders("*"); }
		}

		public override IArchiveFile[] GetFiles(string filter)
		{
			// Matches would reach Regex.Escape with a null filter, so a null filter is rejected
			// here first.
			if (filter == null)
				throw new ArgumentNullException("filter");

			List<IArchiveFile> result = new List<IArchiveFile>();
			// Rows whose Folder equals this folder's full name and whose Attributes is not exactly
			// 16 are files. The name filter runs afterwards in memory.
			foreach (KeyValuePair<string, int> row in SelectRows(FullName, false))
			{
				if (Matches(row.Key, filter))
					result.Add(new SqlCeArchiveFile(archive, row.Key, FullName, (FileAttributes)row.Value));
			}
			return result.ToArray();
		}

		public override IArchiveFolder[] GetFolders(string filter)
		{
			if (filter == null)
				throw new ArgumentNullException("filter");

			List<IArchiveFolder> result = new List<IArchiveFolder>();
			foreach (KeyValuePair<string, int> row in SelectRows(FullName, true))
			{
				// Folders are rows with Attributes exactly 16; each new object starts with the
				// attributes Directory.
				if (Matches(row.Key, filter))
					result.Add(new SqlCeArchiveFolder(archive, row.Key, FullName));
			}
			return result.ToArray();
		}

		protected override string GetName()
		{
			return name;
		}

		protected override bool OnFileExists(string fileName, string folder)
		{
			// Existence is checked through a throwaway object built for the split path.
			return new SqlCeArchiveFile(archive, fileName, folder).Exists;
		}

		protected override bool OnFolderExists(string folderName, string parentFolder)
		{
			return new SqlCeArchiveFolder(archive, folderName, parentFolder).Exists;
		}

		protected override ArchiveFile OnGetFile(string fileName, string folder)
		{
			return new SqlCeArchiveFile(archive, fileName, folder);
		}

		protected override ArchiveFolder OnGetFolder(string folderName, string parentFolder)
		{
			return new SqlCeArchiveFolder(archive, folderName, parentFolder);
		}

		protected override ArchiveFile OnCreateFile(string fileName, string folder, FileAttributes attributes, byte[] data)
		{
			// Only builds the file object; ArchiveFolder.CreateFile calls this inside Run.
			return new SqlCeArchiveFile(archive, fileName, folder, attributes, data);
		}

		protected override ArchiveFolder OnCreateFolder(string folderName, string parentFolder)
		{
			// Only builds the object; ArchiveFolder.CreateFolder inserts the row when ExistsItem
			// reports it missing.
			return new SqlCeArchiveFolder(archive, folderName, parentFolder);
		}

		protected override void CreateItem()
		{
			lock (ArchiveObject.theLock)
			{
				// The folder row is inserted without Data, which stays null.
				using (SqlCeCommand cmd = archive.CreateCommand(@"INSERT INTO FileObjects(Name, Folder, Attributes) VALUES (@paramName, @paramFolder, @paramAttributes)"))
				{
					cmd.Parameters.AddWithValue("@paramName", name);
					cmd.Parameters.AddWithValue("@paramFolder", folder);
					cmd.Parameters.AddWithValue("@paramAttributes", DirectoryAttribute);
					cmd.ExecuteNonQuery();
				}
			}
		}

		protected override bool ExistsItem()
		{
			lock (ArchiveObject.theLock)
			{
				// Matching on Attributes as well keeps a file with the same name and folder from
				// counting as this folder.
				using (SqlCeCommand cmd = archive.CreateCommand(@"SELECT COUNT(*) FROM FileObjects WHERE (Name = @paramName) AND (Folder = @paramFolder) AND (Attributes = @paramAttributes)"))
				{
					cmd.Parameters.AddWithValue("@paramName", name);
					cmd.Parameters.AddWithValue("@paramFolder", folder);
					cmd.Parameters.AddWithValue("@paramAttributes", DirectoryAttribute);
					return (int)cmd.ExecuteScalar() != 0;
				}
			}
		}

		protected override void RemoveItem()
		{
			string path = FullName;
			lock (ArchiveObject.theLock)
			{
				// The folder's row, then every row below it.
				using (SqlCeCommand cmd = archive.CreateCommand(@"DELETE FROM FileObjects WHERE ((Name = @paramName) AND (Folder = @paramFolder) AND (Attributes = @paramAttributes)) OR (Folder = @paramPath) OR (Folder LIKE @paramBelow)"))
				{
					cmd.Parameters.AddWithValue("@paramName", name);
					cmd.Parameters.AddWithValue("@paramFolder", folder);
					cmd.Parameters.AddWithValue("@paramAttributes", DirectoryAttribute);
					cmd.Parameters.AddWithValue("@paramPath", path);
					// The separator keeps siblings that share a prefix out. For path docs, rows in
					// docs and docs\img are deleted, but rows in docsold stay.
					cmd.Parameters.AddWithValue("@paramBelow", path + Path.DirectorySeparatorChar + "%");
					cmd.ExecuteNonQuery();
				}
			}
		}

		protected override void RenameItem(string value)
		{
			string oldPath = FullName;
			// The new full name keeps the parent folder and takes the new name.
			string newPath = Path.Combine(folder, value);
			lock (ArchiveObject.theLock)
			{
				List<string> folders = new List<string>();
				// All affected folder values are read, and the reader is closed, before any update
				// runs.
				using (SqlCeCommand cmd = archive.CreateCommand(@"SELECT DISTINCT Folder FROM FileObjects WHERE (Folder = @paramPath) OR (Folder LIKE @paramBelow)"))
				{
					cmd.Parameters.AddWithValue("@paramPath", oldPath);
					cmd.Parameters.AddWithValue("@paramBelow", oldPath + Path.DirectorySeparatorChar + "%");
					using (DbDataReader reader = cmd.ExecuteReader())
					{
						while (reader.Read())
							folders.Add(reader.GetString(0));
					}
				}

				foreach (string oldFolder in folders)
				{
					using (SqlCeCommand cmd = archive.CreateCommand(@"UPDATE FileObjects SET Folder = @paramNewFolder WHERE Folder = @paramFolder"))
					{
						cmd.Parameters.AddWithValue("@paramFolder", oldFolder);
						// The old path prefix is swapped for the new one. Example: renaming docs
						// to papers turns the folder value docs\img\x into papers + \img\x, which
						// is papers\img\x.
						cmd.Parameters.AddWithValue("@paramNewFolder", newPath + oldFolder.Substring(oldPath.Length));
						cmd.ExecuteNonQuery();
					}
				}

				// The folder's own row is renamed last. It sits in the parent folder, so the
				// prefix updates above do not touch it.
				using (SqlCeCommand cmd = archive.CreateCommand(@"UPDATE FileObjects SET Name = @paramNewName WHERE (Name = @paramName) AND (Folder = @paramFolder) AND (Attributes = @paramAttributes)"))
				{
					cmd.Parameters.AddWithValue("@paramName", name);
					cmd.Parameters.AddWithValue("@paramFolder", folder);
					cmd.Parameters.AddWithValue("@paramAttributes", DirectoryAttribute);
					cmd.Parameters.AddWithValue("@paramNewName", value);
					cmd.ExecuteNonQuery();
				}
			}
			// The cached name changes after all the statements have run, so FullName keeps the old
			// path while they run, and a failure leaves the old name in place.
			name = value;
		}

		private List<KeyValuePair<string, int>> SelectRows(string parent, bool folders)
		{
			List<KeyValuePair<string, int>> rows = new List<KeyValuePair<string, int>>();
			lock (ArchiveObject.theLock)
			{
				// 16 is FileAttributes.Directory. Only an exact 16 marks a folder; any other value
				// marks a file.
				string sql = folders
					? @"SELECT Name, Attributes FROM FileObjects WHERE (Folder = @paramFolder) AND (Attributes = 16)"
					: @"SELECT Name, Attributes FROM FileObjects WHERE (Folder = @paramFolder) AND (Attributes <> 16)";
				using (SqlCeCommand cmd = archive.CreateCommand(sql))
				{
					cmd.Parameters.AddWithValue("@paramFolder", parent);
					using (DbDataReader reader = cmd.ExecuteReader())
					{
						while (reader.Read())
							rows.Add(new KeyValuePair<string, int>(reader.GetString(0), Convert.ToInt32(reader.GetValue(1), CultureInfo.InvariantCulture)));
					}
				}
			}
			return rows;
		}

		/// <summary>
		/// Matches a name with a file name pattern of '*' and '?'; "*.*" matches every name.
		/// </summary>
		internal static bool Matches(string name, string filter)
		{
			// These two filters match every name without a regex, so *.* also matches names
			// without a dot, which the pattern below would reject.
			if (filter == "*" || filter == "*.*")
				return true;
			// Regex.Escape turns * and ? into \* and \?, which then become .* and a single dot.
			// Example: *.txt gives ^.*\.txt$, anchored so that the whole name must match.
			string pattern = "^" + System.Text.RegularExpressions.Regex.Escape(filter).Replace(@"\*", ".*").Replace(@"\?", ".") + "$";
			// Matching ignores case, so *.TXT also matches a.txt.
			return System.Text.RegularExpressions.Regex.IsMatch(name, pattern, System.Text.RegularExpressions.RegexOptions.IgnoreCase);
		}
	}
}
