namespace Syritia.ObjectStore {
	using System.ComponentModel;
	using System.IO;

	/// <summary>
	/// Defines constants that specifies the repository type of an entry within another repository.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public enum RepositoryType {
		/// <summary>
		/// The entry is a file from a folder.
		/// </summary>
		File,
		/// <summary>
		/// The entry is an object from a transaction.
		/// </summary>
		Object
	}

	/// <summary>
	/// Provides methods for the mangement of a repository.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public interface IRepository {
		/// <summary>
		/// Gets an array of all repository identifiers which are supported by this repository.
		/// </summary>
		int[] Keys { get; }

		/// <summary>
		/// Indicates whether a specified key exists.
		/// </summary>
		/// <param name="key">The unique identifier of the repository entry.</param>
		/// <returns><c>true</c> if the repository contains the specified entry, otherwise <c>false</c>.</returns>
		bool Contains(int key);

		/// <summary>
		/// Gets the name of the specified entry in this repository.
		/// </summary>
		/// <param name="key">The unique identifier of the repository entry.</param>
		/// <returns>The name of the specified entry.</returns>
		string GetName(int key);

		/// <summary>
		/// Adds a file as a new entry to this repository.
		/// </summary>
		/// <param name="file">A file object to be added to the repository.</param>
		/// <returns>A unique identifier for the added entry.</returns>
		int Add(FileInfo file);

		/// <summary>
		/// Adds an object as a new entry to this repository.
		/// </summary>
		/// <param name="obj">An object to be added to the repository.</param>
		/// <returns>A unique identifier for the added entry.</returns>
		int Add(object obj);

		/// <summary>
		/// Adds a stream as a new entry to this repository.
		/// </summary>
		/// <param name="name">The name of the entry.</param>
		/// <param name="stream">The stream to be added to the repository.</param>
		/// <returns>A unique identifier for the added entry.</returns>
		int Add(string name, Stream stream);

		/// <summary>
		/// Removes a specified entry from the repository.
		/// </summary>
		/// <param name="key">The unique identifier for the entry you want to remove from the repository.</param>
		void Remove(int key);

		/// <summary>
		/// Gets the <see cref="RepositoryType" /> of the specified entry.
		/// </summary>
		/// <param name="key">The unique identifier of the entry.</param>
		/// <returns>The related <see cref="RepositoryType" /> of the specified entry.</returns>
		RepositoryType GetRepositoryType(int key);

		/// <summary>
		/// Returns a stream for reading the value of a specified entry.
		/// </summary>
		/// <param name="key">The unique identifier for the entry you want to open for reading.</param>
		/// <returns>A new <see cref="Stream" /> object used to open an entry for reading.</returns>
		Stream OpenRead(int key);

		/// <summary>
		/// Returns a stream for overwriting the value of a specified entry.
		/// </summary>
		/// <param name="key">The unique identifier for the entry you want to open for writing.</param>
		/// <returns>A new <see cref="Stream" /> object used to open an entry for writing.</returns>
		Stream OpenWrite(int key);
	}
}
