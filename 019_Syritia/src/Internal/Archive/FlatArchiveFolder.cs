/*
 * Exposes a real disk directory as an archive folder: every operation turns this folder's FullName
 * (parent path plus own name) into a disk path through the owning archive's DiskPath and then
 * calls System.IO directly. GetFiles and GetFolders list one directory level and wrap each entry
 * in a new FlatArchiveFile or FlatArchiveFolder, passing this folder's FullName as the child's
 * parent path. The protected On* hooks do the same for paths the caller supplies. Renaming moves
 * the directory on disk and then updates the cached name, so FullName follows the new location.
 */
namespace Syritia.Internal.Archive
{
	using System;
	using System.Collections.Generic;
	using System.IO;
	using System.Linq;

	using Syritia.Archive;

	/// <summary>
	/// Represents a single folder in a flat archive.
	/// </summary>
	public class FlatArchiveFolder : ArchiveFolder
	{
		#region Protected Fields

		/// <summary>
		/// Archive-relative path of the parent folder; it is combined with name to form FullName
		/// and DiskPath input.
		/// </summary>
		protected string folder;
		protected string name;
		#endregion

		#region Private Fields

		private readonly FlatArchive archive;
		private FileAttributes attributes;
		#endregion

		#region Constructors and Destructors

		public FlatArchiveFolder(FlatArchive archive, string name, string folder)
			: base(archive)
		{
			this.archive = archive;
			this.name = name;
			this.folder = folder;
		}

		internal FlatArchiveFolder(FlatArchive archive, string name, string folder, FileAttributes attributes)
			: base(archive)
		{
			this.archive = archive;
			this.name = name;
			this.folder = folder;
			this.attributes = attributes;
		}

		/// <summary>
		/// For a subclass that is itself the archive, for example a root folder, the cast makes the
		/// object its own archive and throws InvalidCastException if the subclass is not a
		/// FlatArchive.
		/// </summary>
		protected FlatArchiveFolder()
		{
			this.archive = (FlatArchive)(IArchive)this;
			this.name = string.Empty;
			this.folder = string.Empty;
			this.attributes = FileAttributes.Archive;
		}
		#endregion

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

		public override IArchiveFolder Parent
		{
			get
			{
				// Looks the parent up by path through Root, so a new folder object is returned
				// rather than a stored reference.
				return Root.GetFolder(folder);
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

		public override IList<IArchiveFile> Files
		{
			get
			{
				return this.GetFiles("*.*");
			}
		}

		public override IList<IArchiveFolder> Folders
		{
			get
			{
				return this.GetFolders("*.*");
			}
		}
		#endregion

		#region Public Methods

		/// <summary>
		/// The filter goes straight to Directory.GetDirectories; only direct subdirectories are
		/// returned, each wrapped without any attributes set.
		/// </summary>
		public override IArchiveFolder[] GetFolders(string filter)
		{
			return
				Directory.GetDirectories(this.archive.DiskPath(this.FullName), filter, SearchOption.TopDirectoryOnly).Select(
					x => new FlatArchiveFolder(this.archive, Path.GetFileName(x), this.FullName)).OfType<IArchiveFolder>()
					.ToArray();
		}

		public override IArchiveFile[] GetFiles(string filter)
		{
			if (filter == null)
			{
				throw new ArgumentNullException("filter");
			}

			return
				Directory.GetFiles(this.archive.DiskPath(this.FullName), filter, SearchOption.TopDirectoryOnly).Select(
					x => new FlatArchiveFile(this.archive, Path.GetFileName(x), this.FullName)).OfType<IArchiveFile>().ToArray();
		}
		#endregion

		#region Protected Methods

		protected override string GetName()
		{
			return this.name;
		}

		protected override void RenameItem(string value)
		{
			// Rename moves the directory to folder\value and already sets name; the assignment
			// after it keeps the same value.
			this.Rename(this, Path.Combine(this.folder, value));
			this.name = value;
		}

		protected override bool OnFileExists(string fileName, string folder)
		{
			return File.Exists(this.archive.DiskPath(Path.Combine(folder, fileName)));
		}

		protected override bool OnFolderExists(string folderName, string parentFolder)
		{
			return Directory.Exists(this.archive.DiskPath(Path.Combine(parentFolder, folderName)));
		}

		protected override ArchiveFile OnGetFile(string fileName, string folder)
		{
			return new FlatArchiveFile(this.archive, fileName, folder);
		}

		protected override ArchiveFolder OnGetFolder(string folderName, string parentFolder)
		{
			return new FlatArchiveFolder(this.archive, folderName, parentFolder);
		}

		/// <summary>
		/// Directory.CreateDirectory also creates any missing parent directories and does nothing
		/// if the directory already exists; attributes are set afterwards so the object reports
		/// itself as a directory.
		/// </summary>
		protected override void CreateItem()
		{
			Directory.CreateDirectory(this.archive.DiskPath(this.FullName));
			this.attributes = FileAttributes.Directory;
		}

		protected override void RemoveItem()
		{
			// The recursive flag deletes all contained files and subfolders along with the
			// directory.
			Directory.Delete(this.archive.DiskPath(this.FullName), true);
		}

		protected override bool ExistsItem()
		{
			return this.OnFolderExists(this.name, this.folder);
		}

		protected override ArchiveFile OnCreateFile(string fileName, string folder, FileAttributes attributes, byte[] data)
		{
			return new FlatArchiveFile(this.archive, fileName, folder, attributes, data);
		}

		protected override ArchiveFolder OnCreateFolder(string folderName, string parentFolder)
		{
			return new FlatArchiveFolder(this.archive, folderName, parentFolder, FileAttributes.Directory);
		}

		#endregion

		#region Methods

		private void Rename(FlatArchiveFolder parent, string newPath)
		{
			// The old path must be read before name changes, because FullName is built from name;
			// for folder "a", name "b" and value "c", the directory at DiskPath("a\b") moves to
			// DiskPath("a\c").
			string oldPath = this.FullName;
			this.name = Path.GetFileName(newPath);
			Directory.Move(this.archive.DiskPath(oldPath), this.archive.DiskPath(Path.Combine(parent.FolderName, this.name)));
		}
		#endregion
	}
}
