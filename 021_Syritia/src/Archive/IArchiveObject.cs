namespace Syritia.Archive {
	using System.IO;

	/// <summary>
	/// A file or folder of an archive.
	/// </summary>
	public interface IArchiveObject {
		IArchive Archive { get; }

		IArchiveFolder Parent { get; }

		string Name { get; set; }

		string FolderName { get; }

		string FullName { get; }

		FileAttributes Attributes { get; set; }

		bool Exists { get; }

		void Remove();

		void Create();

		ArchiveStatistic Statistic();
	}
}
