namespace Syritia.Archive {
	using System;
	using System.ComponentModel;
	using System.IO;

	/// <summary>
	/// A store of files and folders in one data source: a zip file, a directory or a database.
	/// The archive is its own root folder.
	/// </summary>
	public interface IArchive : IArchiveFolder, IDisposable {
		event EventHandler Reload;

		event CancelEventHandler Recover;

		event EventHandler StateChanged;

		bool IsOpen { get; }

		bool Changed { get; }

		bool ReadOnly { get; }

		bool IsSubArchive { get; }

		string DataSource { get; }

		bool SupportsCompression { get; }

		int Count { get; }

		void BeginUpdate();

		void EndUpdate();

		void AbortUpdate();

		void Create(string dataSource);

		void Open(string dataSource, FileAccess access);

		void Reopen(string dataSource);

		void Close();

		void Compact(string dataSource);

		void Copy(IArchive destination);

		void Rename(string dataSource, string newName);

		void Delete();

		void Delete(string dataSource);

		void Clear();

		void Export(string filename);

		void Import(string filename);

		IArchive CreateSubArchive(IArchiveFolder root);
	}
}
