/*
 * Gives archive files and folders a shared path for changes. Every object holds its archive's root
 * folder. Renaming, removing and creating each run a before-notification, the storage step and an
 * after-notification inside Run. Run starts a transaction on the root, commits when the change
 * succeeds, and aborts and rethrows when it fails. Subclasses supply the storage through the
 * abstract item methods, while the hooks of a non-root object pass everything on to the root.
 */
namespace Syritia.Archive
{
	using System;
	using System.IO;

	/// <summary>
	/// The base of the files and folders of an archive. The archive is its own root folder; every
	/// change of an object goes to the root's hooks (transaction start, commit and abort, and the
	/// notifications before and after), which the archive overrides.
	/// </summary>
	public abstract class ArchiveObject : IArchiveObject
	{
		/// <summary>Serializes the access of all archives to their data.</summary>
		internal static readonly object theLock = new object();

		/// <summary>
		/// Never null: the root constructor points it at the object itself, and the other
		/// constructor rejects null.
		/// </summary>
		private readonly ArchiveFolder root;

		/// <summary>For the archive itself: it is its own root.</summary>
		protected ArchiveObject()
		{
			// The cast throws InvalidCastException unless the concrete type derives from
			// ArchiveFolder.
			this.root = (ArchiveFolder)this;
		}

		protected ArchiveObject(ArchiveFolder root)
		{
			if (root == null)
				throw new ArgumentNullException("root");
			this.root = root;
		}

		/// <summary>The archive's root folder.</summary>
		protected internal ArchiveFolder Root
		{
			get { return this.root; }
		}

		public IArchive Archive
		{
			// Null when the root folder does not implement IArchive.
			get { return this.root as IArchive; }
		}

		public abstract IArchiveFolder Parent { get; }

		public string Name
		{
			get { return GetName(); }
			set
			{
				if (value == null)
					throw new ArgumentNullException("value");
				// Read before the rename so that RenamedObject can report the previous name.
				string oldName = GetName();
				// An unchanged name (ordinal comparison) opens no transaction and sends no
				// notifications.
				if (value == oldName)
					return;
				Run(() =>
				{
					this.root.RenamingObject(this, value);
					RenameItem(value);
					this.root.RenamedObject(this, oldName);
				});
			}
		}

		public abstract string FolderName { get; }

		public abstract string FullName { get; }

		public abstract FileAttributes Attributes { get; set; }

		public bool Exists
		{
			get { return ExistsItem(); }
		}

		public void Remove()
		{
			Run(() =>
			{
				this.root.RemovingObject(this);
				RemoveItem();
				this.root.RemovedObject(this);
			});
		}

		public void Create()
		{
			Run(() =>
			{
				this.root.CreatingObject(this);
				CreateItem();
				this.root.CreatedObject(this);
			});
		}

		public abstract ArchiveStatistic Statistic();

		public override string ToString()
		{
			return FullName;
		}

		/// <summary>Runs a change inside the root's transaction.</summary>
		protected void Run(Action change)
		{
			// Started outside the try block, so a failing start is not followed by an abort.
			StartTransaction();
			try
			{
				change();
				CommitTransaction();
			}
			catch
			{
				// Also reached when the commit itself throws. The bare throw keeps the original
				// exception and stack trace, unless the abort throws and replaces it.
				AbortTransaction();
				throw;
			}
		}

		/// <summary>Starts a transaction of the archive's data.</summary>
		protected void StartTransaction()
		{
			this.root.OnStartTransaction();
		}

		protected void CommitTransaction()
		{
			this.root.OnCommitTransaction();
		}

		protected void AbortTransaction()
		{
			this.root.OnAbortTransaction();
		}

		protected abstract string GetName();

		protected abstract void RenameItem(string value);

		protected abstract void RemoveItem();

		protected abstract void CreateItem();

		protected abstract bool ExistsItem();

		protected virtual void OnStartTransaction()
		{
			// For the root this stops here, which keeps the forwarding from calling itself
			// endlessly, so a root only reacts to these hooks through overrides. Every hook below
			// follows the same pattern.
			if (this.root != this)
				this.root.OnStartTransaction();
		}

		protected virtual void OnCommitTransaction()
		{
			if (this.root != this)
				this.root.OnCommitTransaction();
		}

		protected virtual void OnAbortTransaction()
		{
			if (this.root != this)
				this.root.OnAbortTransaction();
		}

		protected virtual void RemovingObject(ArchiveObject obj)
		{
			if (this.root != this)
				this.root.RemovingObject(obj);
		}

		protected virtual void RemovedObject(ArchiveObject obj)
		{
			if (this.root != this)
				this.root.RemovedObject(obj);
		}

		protected virtual void ChangingFile(ArchiveFile file)
		{
			if (this.root != this)
				this.root.ChangingFile(file);
		}

		protected virtual void ChangedFile(ArchiveFile file)
		{
			if (this.root != this)
				this.root.ChangedFile(file);
		}

		protected virtual void CreatingObject(ArchiveObject obj)
		{
			if (this.root != this)
				this.root.CreatingObject(obj);
		}

		protected virtual void CreatedObject(ArchiveObject obj)
		{
			if (this.root != this)
				this.root.CreatedObject(obj);
		}

		/// <summary>
		/// Unlike the other notifications, this one and CreatingFolder carry a path string rather
		/// than an object.
		/// </summary>
		protected virtual void CreatingFile(string path)
		{
			if (this.root != this)
				this.root.CreatingFile(path);
		}

		protected virtual void CreatingFolder(string path)
		{
			if (this.root != this)
				this.root.CreatingFolder(path);
		}

		protected virtual void RenamingObject(ArchiveObject obj, string newName)
		{
			if (this.root != this)
				this.root.RenamingObject(obj, newName);
		}

		protected virtual void RenamedObject(ArchiveObject obj, string oldName)
		{
			if (this.root != this)
				this.root.RenamedObject(obj, oldName);
		}
	}
}
