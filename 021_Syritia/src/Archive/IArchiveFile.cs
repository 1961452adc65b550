namespace Syritia.Archive {
	using System.IO;

	/// <summary>
	/// A file of an archive.
	/// </summary>
	public interface IArchiveFile : IArchiveObject {
		Stream OpenRead();

		Stream OpenWrite();

		FileInfo Copy(DirectoryInfo dir, bool readOnly, bool overwrite);

		void Copy(FileInfo file, bool readOnly, bool overwrite);

		void Copy(IArchiveFile destination, bool overwrite);
	}
}
