/*
 * Wraps one file of the inner archive so that it appears inside a sub archive. Content,
 * attributes, existence, streams and removal forward to the inner file, while Parent, FolderName
 * and FullName are recomputed relative to the sub archive root. Parent is the sub archive itself
 * when the file lies directly in the wrapped folder, otherwise a new SubArchiveFolder around the
 * inner parent. FullName is built from that and cached until Name is set.
 */
using System;
using System.IO;
using Syritia.Archive;

namespace Syritia.Internal.Archive
{
    class SubArchiveFile : SubArchiveObject, IArchiveFile
    {
        IArchiveFile innerFile;
		/// <summary>
		/// Cached sub-relative path; null means it has not been computed since construction or the
		/// last rename.
		/// </summary>
		string fullName;

        public override IArchiveFolder Parent
        {
            get
            {
                // Exact, case-sensitive string comparison; with wrapped folder "Data\Docs", a file
                // whose folder is "Data\Docs" gets the root as parent.
                if (Archive.InnerFolder.FullName == innerFile.FolderName)
                    return Archive;

                return new SubArchiveFolder(Archive, innerFile.Parent);
            }
        }

        public SubArchiveFile(SubArchive archive, IArchiveFile file)
            : base(archive)
        {
			if (file == null)
				throw new ArgumentNullException("file");

            innerFile = file;
        }

        public Stream OpenRead()
        {
            return innerFile.OpenRead();
        }

        public FileInfo Copy(DirectoryInfo dir, bool readOnly, bool overwrite)
        {
            return innerFile.Copy(dir, readOnly, overwrite);
        }

        public void Copy(FileInfo file, bool readOnly, bool overwrite)
        {
			innerFile.Copy(file, readOnly, overwrite);
        }

        public void Copy(IArchiveFile destination, bool overwrite)
        {
            throw new NotSupportedException("Not supported for a sub archive.");
        }

        public Stream OpenWrite()
        {
            return innerFile.OpenWrite();
        }

		public override string FolderName
		{
            get { return Parent.FullName; }
		}
		
		public override string FullName
		{
            // Wrapped "Data\Docs" and file "Data\Docs\Img\a.png" give parent FullName "Img" and so
            // "Img\a.png"; a file directly in the wrapped folder gets just "a.png", because the
            // root's FullName is empty.
            get { return fullName ?? (fullName = Path.Combine(FolderName, innerFile.Name)); }
		}

        public override FileAttributes Attributes
        {
            get { return innerFile.Attributes; }
            set { innerFile.Attributes = value; }
        }

        public override string Name
        {
            get { return innerFile.Name; }
            // Clearing the cache first makes the next FullName read use the new name.
            set { fullName = null; innerFile.Name = value; }
        }

        public override bool Exists
        {
            get { return innerFile.Exists; }
        }

        public override void Remove()
        {
            innerFile.Remove();
        }

        public override void Create()
        {
            innerFile.Create();
        }

        public override ArchiveStatistic Statistic()
        {
            return innerFile.Statistic();
        }
    }
}
