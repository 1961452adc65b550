/*
 * Gives the folders of an archive, the archive root included, path-based lookup, creation, import
 * from disk, export and size totals on top of abstract hooks that each storage kind fills in. A
 * path is resolved against the folder's FullName and split into a name and a parent folder before
 * it reaches an On* hook. Creation runs inside Run, with the Creating and CreatedObject
 * notifications around the hook. Add and Copy walk whole trees by recursing through
 * IArchiveFolder.
 */
namespace Syritia.Archive
{
	using System;
	using System.Collections.Generic;
	using System.IO;

	/// <summary>
	/// The base of the folders of an archive, the archive itself included. Paths are relative to the
	/// folder; the archive finds and makes its files and folders through the On* members.
	/// </summary>
	public abstract class ArchiveFolder : ArchiveObject, IArchiveFolder
	{
		/// <summary>For the archive itself.</summary>
		protected ArchiveFolder()
		{
		}

		protected ArchiveFolder(ArchiveFolder root)
			: base(root)
		{
		}

		public abstract IList<IArchiveFile> Files { get; }

		public abstract IList<IArchiveFolder> Folders { get; }

		public abstract IArchiveFolder[] GetFolders(string filter);

		public abstract IArchiveFile[] GetFiles(string filter);

		protected abstract bool OnFileExists(string fileName, string folder);

		protected abstract bool OnFolderExists(string folderName, string parentFolder);

		protected abstract ArchiveFile OnGetFile(string fileName, string folder);

		protected abstract ArchiveFolder OnGetFolder(string folderName, string parentFolder);

		protected abstract ArchiveFile OnCreateFile(string fileName, string folder, FileAttributes attributes, byte[] data);

		protected abstract ArchiveFolder OnCreateFolder(string folderName, string parentFolder);

		/// <summary>
		/// Example: in folder docs, path img\a.png resolves to docs\img\a.png, so the hook gets
		/// a.png and docs\img. A null directory part becomes the empty string, which is the root's
		/// folder name.
		/// </summary>
		public bool FileExists(string path)
		{
			string full = Resolve(path);
			return OnFileExists(Path.GetFileName(full), Path.GetDirectoryName(full) ?? string.Empty);
		}

		public bool FolderExists(string path)
		{
			string full = Resolve(path);
			// An empty path resolves to this folder's own FullName, so this object's Exists
			// answers it instead of the hook.
			if (full == FullName)
				return Exists;
			return OnFolderExists(Path.GetFileName(full), Path.GetDirectoryName(full) ?? string.Empty);
		}

		public IArchiveFile GetFile(string path)
		{
			string full = Resolve(path);
			return OnGetFile(Path.GetFileName(full), Path.GetDirectoryName(full) ?? string.Empty);
		}

		public IArchiveFolder GetFolder(string path)
		{
			string full = Resolve(path);
			// The root is tested first, so on the root an empty path returns Root. Both cases hand
			// back existing objects instead of new ones built by OnGetFolder.
			if (full == Root.FullName)
				return Root;
			if (full == FullName)
				return this;
			return OnGetFolder(Path.GetFileName(full), Path.GetDirectoryName(full) ?? string.Empty);
		}

		public IArchiveFile CreateFile(string path)
		{
			// New files start with Normal attributes and no data.
			return CreateFile(path, FileAttributes.Normal, new byte[0]);
		}

		private IArchiveFile CreateFile(string path, FileAttributes attributes, byte[] data)
		{
			string full = Resolve(path);
			ArchiveFile file = null;
			// The closure stores the hook's result in file so that it can be returned after Run
			// ends.
			Run(() =>
			{
				CreatingFile(full);
				file = OnCreateFile(Path.GetFileName(full), Path.GetDirectoryName(full) ?? string.Empty, attributes, data);
				CreatedObject(file);
			});
			return file;
		}

		public IArchiveFolder CreateFolder(string path)
		{
			string full = Resolve(path);
			ArchiveFolder folder = null;
			Run(() =>
			{
				CreatingFolder(full);
				folder = OnCreateFolder(Path.GetFileName(full), Path.GetDirectoryName(full) ?? string.Empty);
				// The hook only builds the object, and its item is made here only when missing.
				// Creating an existing folder therefore returns it without a second item.
				if (!folder.Exists)
					folder.CreateItem();
				CreatedObject(folder);
			});
			return folder;
		}

		public IArchiveFile Add(FileInfo file)
		{
			if (file == null)
				throw new ArgumentNullException("file");
			// Only the file's name is used, so the file lands directly in this folder. An existing
			// archive file of that name is overwritten through OpenWrite; the default buffer
			// stores the data when the using block disposes it.
			IArchiveFile target = FileExists(file.Name) ? GetFile(file.Name) : CreateFile(file.Name);
			using (Stream source = file.OpenRead())
			using (Stream stream = target.OpenWrite())
				source.CopyTo(stream);
			return target;
		}

		public IArchiveFolder Add(DirectoryInfo dir)
		{
			if (dir == null)
				throw new ArgumentNullException("dir");
			// Merges into an existing folder of the same name, then recurses: the files first,
			// then each subdirectory through the target folder's Add.
			IArchiveFolder target = FolderExists(dir.Name) ? GetFolder(dir.Name) : CreateFolder(dir.Name);
			foreach (FileInfo file in dir.GetFiles())
				target.Add(file);
			foreach (DirectoryInfo sub in dir.GetDirectories())
				target.Add(sub);
			return target;
		}

		public void Copy(DirectoryInfo dir, bool readOnly, bool overwrite)
		{
			if (dir == null)
				throw new ArgumentNullException("dir");
			if (!dir.Exists)
				dir.Create();
			// Files go straight into dir. Each subfolder goes into a directory of its own name
			// under dir, which the recursive call creates when it is missing.
			foreach (IArchiveFile file in Files)
				file.Copy(dir, readOnly, overwrite);
			foreach (IArchiveFolder folder in Folders)
				folder.Copy(new DirectoryInfo(Path.Combine(dir.FullName, folder.Name)), readOnly, overwrite);
		}

		public void Copy(IArchiveFolder destination, bool overwrite)
		{
			if (destination == null)
				throw new ArgumentNullException("destination");
			foreach (IArchiveFile file in Files)
			{
				IArchiveFile target = destination.FileExists(file.Name) ? destination.GetFile(file.Name) : destination.CreateFile(file.Name);
				// Files are copied with overwrite set, whatever the overwrite argument says. That
				// argument is only passed on to the subfolder copies.
				file.Copy(target, true);
			}
			foreach (IArchiveFolder folder in Folders)
			{
				IArchiveFolder target = destination.FolderExists(folder.Name) ? destination.GetFolder(folder.Name) : destination.CreateFolder(folder.Name);
				folder.Copy(target, overwrite);
			}
		}

		public override ArchiveStatistic Statistic()
		{
			// Sizes add up as int. Each subfolder counts itself plus its own descendant folders: a
			// subfolder holding two folders adds 1 + 2 = 3 to folders.
			int original = 0, compressed = 0, files = 0, folders = 0;
			foreach (IArchiveFile file in Files)
			{
				ArchiveStatistic s = file.Statistic();
				original += s.OriginalLength;
				compressed += s.CompressedLength;
				files++;
			}
			foreach (IArchiveFolder folder in Folders)
			{
				ArchiveStatistic s = folder.Statistic();
				original += s.OriginalLength;
				compressed += s.CompressedLength;
				files += s.Files;
				folders += s.Folders + 1;
			}
			return new ArchiveStatistic(original, compressed, files, folders);
		}

		/// <summary>The full name of a path relative to this folder.</summary>
		private string Resolve(string path)
		{
			// Path.Combine returns path unchanged when path is rooted, so a rooted path is not
			// taken relative to this folder.
			if (path == null)
				throw new ArgumentNullException("path");
			if (path.Length == 0)
				return FullName;
			return Path.Combine(FullName, path);
		}
	}
}
