/*
 * Declares a folder's contents and the ways to work with them. Contents can be listed, looked up
 * by path, filtered into arrays, created, added from the local file system or copied elsewhere.
 */
namespace Syritia.Archive {
	using System.Collections.Generic;
	using System.IO;

	/// <summary>
	/// A folder of an archive.
	/// </summary>
	public interface IArchiveFolder : IArchiveObject {
		IList<IArchiveFile> Files { get; }

		IList<IArchiveFolder> Folders { get; }

		bool FileExists(string path);

		bool FolderExists(string path);

		IArchiveFile GetFile(string path);

		IArchiveFolder GetFolder(string path);

		/// <summary>
		/// Unlike Files, which is a list, these return arrays of the entries matching the filter
		/// string.
		/// </summary>
		IArchiveFile[] GetFiles(string filter);

		IArchiveFolder[] GetFolders(string filter);

		IArchiveFile CreateFile(string path);

		IArchiveFolder CreateFolder(string path);

		IArchiveFile Add(FileInfo file);

		IArchiveFolder Add(DirectoryInfo dir);

		void Copy(DirectoryInfo dir, bool readOnly, bool overwrite);

		void Copy(IArchiveFolder destination, bool overwrite);
	}
}
