/*
 * Keeps an archive as a directory tree on disk: the archive object is itself the root folder, and
 * DiskPath maps a full name in the archive onto a path under the data source. Create and Open
 * store the full data source path and set the open and read-only flags, which gate Count,
 * ReadOnly, DataSource and the name. The transaction hooks do nothing, so an update scope only
 * counts depth and ends by raising StateChanged. The notification overrides set Changed before
 * they raise the matching events.
 */
namespace Syritia.Internal.Archive
{
	using System;
	using System.ComponentModel;
	using System.IO;

	using Syritia.Archive;

	/// <summary>
	/// An archive kept as a plain directory: each folder of the archive is a directory and each
	/// file a file under the data source. Changes go to the disk at once.
	/// </summary>
	public class FlatArchive : FlatArchiveFolder, IArchive, IArchiveNotifications
	{
		private string dataSource;
		private bool isOpen;
		private bool readOnly;
		private bool changed;
		/// <summary>
		/// Nesting depth of BeginUpdate calls; StateChanged is raised when it returns to zero.
		/// </summary>
		private int updateDepth;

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

		public FlatArchive()
		{
		}

		/// <summary>
		/// An archive for the directory <paramref name="dataSource"/>; it still has to be opened or
		/// created.
		/// </summary>
		public FlatArchive(string dataSource)
		{
			// Only the path is stored here; the archive stays closed until Open or Create.
			SetDataSource(dataSource);
		}

		public bool IsOpen
		{
			get { return isOpen; }
		}

		public bool Changed
		{
			get { return changed; }
		}

		public bool ReadOnly
		{
			// A closed archive counts as read-only.
			get { return !isOpen || readOnly; }
		}

		public bool IsSubArchive
		{
			get { return false; }
		}

		public string DataSource
		{
			get { return isOpen ? dataSource : null; }
		}

		public bool SupportsCompression
		{
			get { return false; }
		}

		public int Count
		{
			get
			{
				if (!isOpen)
					return 0;
				// Counts files and directories at every depth below the data source, not just the
				// top level. For a tree holding docs, docs\a.txt and b.txt, the count is 3.
				return Directory.GetFileSystemEntries(dataSource, "*", SearchOption.AllDirectories).Length;
			}
		}

		public override IArchiveFolder Parent
		{
			get { return null; }
		}

		public void BeginUpdate()
		{
			updateDepth++;
		}

		public void EndUpdate()
		{
			// An EndUpdate without a matching BeginUpdate throws instead of driving the depth
			// negative.
			if (updateDepth == 0)
				throw new InvalidOperationException();

			updateDepth--;
			if (updateDepth == 0)
			{
				// StateChanged is raised before the flag is reset, so handlers still see Changed
				// as true when something changed during the scope.
				OnStateChanged();
				changed = false;
			}
		}

		public void AbortUpdate()
		{
			// The changes are on the disk already; only the update scopes end.
			updateDepth = 0;
			OnStateChanged();
			changed = false;
		}

		public void Create(string dataSource)
		{
			if (string.IsNullOrEmpty(dataSource))
				throw new ArgumentNullException("dataSource");
			// An existing directory is accepted, since Directory.CreateDirectory does nothing for
			// one; only a file of that name is refused.
			if (File.Exists(dataSource))
				throw new IOException("A file with this name already exists.");

			Directory.CreateDirectory(dataSource);
			SetDataSource(dataSource);
			readOnly = false;
			isOpen = true;
		}

		public void Open(string dataSource, FileAccess access)
		{
			if (string.IsNullOrEmpty(dataSource))
				throw new ArgumentNullException("dataSource");
			if (!Directory.Exists(dataSource))
				throw new DirectoryNotFoundException(dataSource);

			SetDataSource(dataSource);
			// Only FileAccess.Read makes the archive read-only; Write and ReadWrite both open it
			// writable.
			readOnly = access == FileAccess.Read;
			isOpen = true;
		}

		public void Reopen(string dataSource)
		{
			if (dataSource == null)
				throw new ArgumentNullException("dataSource");

			// The same directory stays open; another one receives a copy and is used from now on.
			string current = Path.GetFullPath(this.dataSource);
			// Both sides are full paths compared without regard to case, so another spelling of
			// the same directory changes nothing.
			if (string.Compare(current, Path.GetFullPath(dataSource), StringComparison.OrdinalIgnoreCase) == 0)
				return;

			// The contents go to the new directory with overwrite on and without the read-only
			// flag, and only then does the archive switch to it. The old directory is left in
			// place.
			Copy(new DirectoryInfo(dataSource), false, true);
			SetDataSource(dataSource);
		}

		public void Close()
		{
			// Only the flag changes; the data source path is kept, though DataSource now reports
			// null.
			isOpen = false;
		}

		public void Compact(string dataSource)
		{
		}

		public void Copy(IArchive destination)
		{
			Copy(destination, true);
		}

		/// <summary>
		/// Works on the given path, not on the open archive. The directory keeps its parent and
		/// gets newName, and an existing file or directory of that name is refused.
		/// </summary>
		public void Rename(string dataSource, string newName)
		{
			if (!Directory.Exists(dataSource))
				throw new DirectoryNotFoundException(dataSource);

			string destination = Path.Combine(Path.GetDirectoryName(Path.GetFullPath(dataSource)), newName);
			if (Directory.Exists(destination) || File.Exists(destination))
				throw new IOException("File already exists.");

			Directory.Move(dataSource, destination);
		}

		public void Delete()
		{
			// Does nothing when closed. The path is read before Close so that the directory can
			// still be deleted afterwards.
			if (isOpen)
			{
				string path = dataSource;
				Close();
				Delete(path);
			}
		}

		public void Delete(string dataSource)
		{
			try
			{
				// Failures are traced and swallowed, so the caller sees no exception when the
				// directory cannot be removed.
				if (Directory.Exists(dataSource))
					Directory.Delete(dataSource, true);
			}
			catch (Exception ex)
			{
				Syritia.ObjectStore.Tracing.TraceError(ex, "Deleting archive failed.");
			}
		}

		public void Clear()
		{
			// Removes the top-level files and folders one by one through their own Remove.
			foreach (IArchiveFile file in Files)
				file.Remove();
			foreach (IArchiveFolder sub in Folders)
				sub.Remove();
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
			if (!isOpen)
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
			Close();
		}

		protected override string GetName()
		{
			// The archive's name is the last part of the data source path, or empty while closed.
			return isOpen ? Path.GetFileName(dataSource) : string.Empty;
		}

		protected override void RenameItem(string value)
		{
			throw new NotSupportedException();
		}

		protected override bool ExistsItem()
		{
			// The root exists as long as its directory does, whether or not the archive is open.
			return Directory.Exists(dataSource);
		}

		protected override void RemovingObject(ArchiveObject obj)
		{
			// The notifications ending in -ing mark the archive changed before they raise their
			// event; the ones ending in -ed only raise theirs.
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

		protected override void OnStartTransaction()
		{
		}

		protected override void OnCommitTransaction()
		{
		}

		protected override void OnAbortTransaction()
		{
		}

		/// <summary>
		/// The path on the disk of a file or folder of the archive, by its full name.
		/// </summary>
		internal string DiskPath(string fullName)
		{
			// A null or empty full name maps to the data source itself. Example: data source
			// D:\store\arc and full name docs\a.txt give D:\store\arc\docs\a.txt.
			return string.IsNullOrEmpty(fullName) ? dataSource : Path.Combine(dataSource, fullName);
		}

		private void SetDataSource(string dataSource)
		{
			// The full names of the files and folders are relative to the root, the directory of
			// the data source, so that they stay valid when the archive moves to another directory.
			this.dataSource = Path.GetFullPath(dataSource);
		}

		private void OnStateChanged()
		{
			StateChanged?.Invoke(this, EventArgs.Empty);
		}
	}
}
