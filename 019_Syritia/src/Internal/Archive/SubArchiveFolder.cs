/*
 * Wraps a folder of the inner archive so that it appears inside a sub archive, and also serves as
 * the base of SubArchive itself. Listings, lookups and creations return new SubArchiveFile or
 * SubArchiveFolder wrappers around the inner archive's results. Path arguments are resolved in one
 * pattern: a leading backslash restarts at the sub archive root, a leading "..\" moves to Parent,
 * and anything else is joined to this folder's sub-relative FullName and then to
 * SubArchive.AbsolutePath before the inner archive is asked. FullName is computed relative to the
 * root and cached until Name is set.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Syritia.Archive;

namespace Syritia.Internal.Archive
{
    class SubArchiveFolder : SubArchiveObject, IArchiveFolder
    {
        /// <summary>
        /// Folder in the inner archive that this wrapper stands for; for a SubArchive it is the
        /// folder acting as the root.
        /// </summary>
        protected IArchiveFolder innerFolder;
        /// <summary>
        /// Cached sub-relative path; reset to null when Name is set.
        /// </summary>
        string fullName;

        /// <summary>
        /// Used by SubArchive: chaining to the parameterless base constructor makes Archive refer
        /// to the new instance itself.
        /// </summary>
        protected SubArchiveFolder(IArchiveFolder folder)
        {
            if (folder == null)
                throw new ArgumentNullException("folder");

            innerFolder = folder;
        }

        public SubArchiveFolder(SubArchive archive, IArchiveFolder folder)
            : base(archive)
        {
            if (folder == null)
                throw new ArgumentNullException("folder");

            innerFolder = folder;
        }

        /// <summary>
        /// Each read builds a new read-only list of new wrappers, so later changes in the folder do
        /// not show in a list already returned. The typed foreach casts every inner entry to
        /// ArchiveFile, so entries of another type throw InvalidCastException.
        /// </summary>
        public IList<IArchiveFile> Files
        {
            get
            {
                List<IArchiveFile> list = new List<IArchiveFile>();
                foreach (ArchiveFile file in innerFolder.Files)
                {
                    list.Add(new SubArchiveFile(Archive, file));
                }
                return list.AsReadOnly();
            }
        }

        public IList<IArchiveFolder> Folders
        {
            get
            {
                List<IArchiveFolder> list = new List<IArchiveFolder>();
                foreach (ArchiveFolder folder in innerFolder.Folders)
                {
                    list.Add(new SubArchiveFolder(Archive, folder));
                }
                return list.AsReadOnly();
            }
        }

        /// <summary>
        /// Wrapped "Data\Docs", this folder's FullName "Img" and path "thumbs\a.png" give folder
        /// "Img\thumbs", and the inner archive is asked about "Data\Docs\Img\thumbs\a.png".
        /// </summary>
        public bool FileExists(string path)
        {
            if (path == null)
                throw new ArgumentNullException("path");

            // One leading backslash is stripped and the rest is resolved from the sub archive
            // root.
            if (path.StartsWith("\\", StringComparison.OrdinalIgnoreCase))
            {
                return Archive.FileExists(path.Substring(1));
            }
            // Each "..\" prefix moves one level up through Parent and recurses with the rest of
            // the path.
            if (path.StartsWith(@"..\", StringComparison.OrdinalIgnoreCase))
            {
                return this.Parent.FileExists(path.Substring(3));
            }
            var target = this.FullName;
            var folder = Path.GetDirectoryName(path);
            var filename = Path.GetFileName(path);

            // With no directory part the lookup stays in this folder; at the root FullName is
            // empty and the path's own directory part is kept, so "a.png" resolves to "a.png"
            // inside the wrapped folder.
            if (folder.Length > 0 && target.Length > 0)
            {
                folder = Path.Combine(target, folder);
            }
            else if (target.Length > 0)
            {
                folder = target;
            }
            return innerFolder.Archive.FileExists(GetAbsolutePath(filename, folder));
        }

        public bool FolderExists(string path)
        {
            if (path == null)
                throw new ArgumentNullException("path");

            if (path.StartsWith("\\", StringComparison.OrdinalIgnoreCase))
            {
                return Archive.FolderExists(path.Substring(1));
            }
            if (path.StartsWith(@"..\", StringComparison.OrdinalIgnoreCase))
            {
                return this.Parent.FolderExists(path.Substring(3));
            }
            var target = this.FullName;
            // Here the last segment is the folder being tested and the directory part is the path
            // of its parent.
            var foldername = Path.GetFileName(path);
            var folder = Path.GetDirectoryName(path);

            if (folder.Length > 0 && target.Length > 0)
            {
                folder = Path.Combine(target, folder);
            }
            else if (target.Length > 0)
            {
                folder = target;
            }
            return innerFolder.Archive.FolderExists(GetAbsolutePath(foldername, folder));
        }

        public IArchiveFile GetFile(string path)
        {
            if (path == null)
                throw new ArgumentNullException("path");

            if (path.StartsWith("\\", StringComparison.OrdinalIgnoreCase))
            {
                return Archive.GetFile(path.Substring(1));
            }
            if (path.StartsWith(@"..\", StringComparison.OrdinalIgnoreCase))
            {
                return this.Parent.GetFile(path.Substring(3));
            }
            var target = this.FullName;
            var filename = Path.GetFileName(path);
            var folder = Path.GetDirectoryName(path);

            if (folder.Length > 0 && target.Length > 0)
            {
                folder = Path.Combine(target, folder);
            }
            else if (target.Length > 0)
            {
                folder = target;
            }
            // If the inner archive returns null, the SubArchiveFile constructor throws
            // ArgumentNullException instead of null being returned.
            return new SubArchiveFile(Archive, innerFolder.Archive.GetFile(GetAbsolutePath(filename, folder)));
        }

        public IArchiveFolder GetFolder(string path)
        {
            // Unlike the other path methods, a null or empty path is not an error here: it yields
            // the sub archive root.
            if (String.IsNullOrEmpty(path))
            {
                return Archive;
            }

            if (path.StartsWith("\\", StringComparison.OrdinalIgnoreCase))
            {
                return Archive.GetFolder(path.Substring(1));
            }
            if (path.StartsWith(@"..\", StringComparison.OrdinalIgnoreCase))
            {
                return this.Parent.GetFolder(path.Substring(3));
            }
            var target = this.FullName;
            var foldername = Path.GetFileName(path);
            var folder = Path.GetDirectoryName(path);

            if (folder.Length > 0 && target.Length > 0)
            {
                folder = Path.Combine(target, folder);
            }
            else if (target.Length > 0)
            {
                folder = target;
            }
            return new SubArchiveFolder(Archive, innerFolder.Archive.GetFolder(GetAbsolutePath(foldername, folder)));
        }

        /// <summary>
        /// The filter passes unchanged to the wrapped folder; each match is wrapped, and the typed
        /// foreach requires ArchiveFolder instances.
        /// </summary>
        public IArchiveFolder[] GetFolders(string filter)
        {
            List<IArchiveFolder> list = new List<IArchiveFolder>();
            foreach (ArchiveFolder folder in innerFolder.GetFolders(filter))
            {
                list.Add(new SubArchiveFolder(Archive, folder));
            }
            return list.ToArray();
        }

        public IArchiveFile[] GetFiles(string filter)
        {
            List<IArchiveFile> list = new List<IArchiveFile>();
            foreach (ArchiveFile file in innerFolder.GetFiles(filter))
            {
                list.Add(new SubArchiveFile(Archive, file));
            }
            return list.ToArray();
        }

        public IArchiveFile CreateFile(string path)
        {
            if (path == null)
                throw new ArgumentNullException("path");

            if (path.StartsWith("\\", StringComparison.OrdinalIgnoreCase))
            {
                return Archive.CreateFile(path.Substring(1));
            }
            if (path.StartsWith(@"..\", StringComparison.OrdinalIgnoreCase))
            {
                return this.Parent.CreateFile(path.Substring(3));
            }
            var target = this.FullName;
            var folder = Path.GetDirectoryName(path);
            var filename = Path.GetFileName(path);

            if (folder.Length > 0 && target.Length > 0)
            {
                folder = Path.Combine(target, folder);
            }
            else if (target.Length > 0)
            {
                folder = target;
            }
            return new SubArchiveFile(Archive, innerFolder.Archive.CreateFile(GetAbsolutePath(filename, folder)));
        }

        public IArchiveFolder CreateFolder(string path)
        {
            if (path == null)
                throw new ArgumentNullException("path");

            if (path.StartsWith("\\", StringComparison.OrdinalIgnoreCase))
            {
                return Archive.CreateFolder(path.Substring(1));
            }
            if (path.StartsWith(@"..\", StringComparison.OrdinalIgnoreCase))
            {
                return this.Parent.CreateFolder(path.Substring(3));
            }
            var target = this.FullName;
            var folder = Path.GetDirectoryName(path);
            var filename = Path.GetFileName(path);

            if (folder.Length > 0 && target.Length > 0)
            {
                folder = Path.Combine(target, folder);
            }
            else if (target.Length > 0)
            {
                folder = target;
            }
            // The last path segment, held in filename, names the folder to create.
            return new SubArchiveFolder(Archive, innerFolder.Archive.CreateFolder(GetAbsolutePath(filename, folder)));
        }

        /// <summary>
        /// Adds through the wrapped folder, then wraps the resulting inner entry for this sub
        /// archive.
        /// </summary>
        public IArchiveFile Add(FileInfo file)
        {
            return new SubArchiveFile(Archive, innerFolder.Add(file));
        }

        public IArchiveFolder Add(DirectoryInfo dir)
        {
            return new SubArchiveFolder(Archive, innerFolder.Add(dir));
        }

		public void Copy(DirectoryInfo dir, bool readOnly, bool overwrite)
		{
			innerFolder.Copy(dir, readOnly, overwrite);
		}

        public void Copy(IArchiveFolder destination, bool overwrite)
        {
            innerFolder.Copy(destination, overwrite);
        }

        /// <summary>
        /// Ordinal, case-sensitive comparison; a folder directly inside the wrapped folder gets the
        /// sub archive itself as parent, so its FullName becomes just its name. Any other folder
        /// gets a new wrapper around its inner parent on every read.
        /// </summary>
        public override IArchiveFolder Parent
        {
            get
            {
                if (Archive.innerFolder.FullName == innerFolder.FolderName)
                    return Archive;

                return new SubArchiveFolder(Archive, innerFolder.Parent);
            }
        }

        public override string FolderName
		{
            get { return Parent.FullName; }
		}

		public override string FullName
		{
            // Inner "Data\Docs\Img\thumbs" under wrapped "Data\Docs" gives "Img" for its parent
            // and "Img\thumbs" here; the value is cached on first read.
            get { return fullName ?? (fullName = Path.Combine(Parent.FullName, innerFolder.Name)); }
		}

        public override FileAttributes Attributes
        {
            get { return innerFolder.Attributes; }
            set { innerFolder.Attributes = value; }
        }

        public override string Name
        {
            get { return innerFolder.Name; }
            set { fullName = null; innerFolder.Name = value; }
        }

        public override bool Exists
        {
            get { return innerFolder.Exists; }
        }

        public override void Remove()
        {
            innerFolder.Remove();
        }

        public override void Create()
        {
            innerFolder.Create();
        }

        public override ArchiveStatistic Statistic()
        {
            return innerFolder.Statistic();
        }

        /// <summary>
        /// Lets SubArchiveFile.Parent compare the wrapped folder's full name with a file's folder.
        /// </summary>
        internal IArchiveFolder InnerFolder
        {
            get
            {
                return innerFolder;
            }
        }

        /// <summary>
        /// Joins folder and name, then prefixes the wrapped folder's full name; name "a.png",
        /// folder "Img" and wrapped "Data\Docs" give "Data\Docs\Img\a.png".
        /// </summary>
        string GetAbsolutePath(string name, string folder)
        {
            return Path.Combine(Archive.AbsolutePath, Path.Combine(folder, name));
        }
    }
}
