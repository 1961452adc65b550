/*
 * Abstract base for a file that is checked out and checked back in; subclasses decide where it is
 * stored. The Editor attribute makes property grids edit it through FileItemEditor.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.IO;

namespace Syritia.ObjectStore.Model
{
	/// <summary>
	/// A file kept in the repository of an object's root.
	/// </summary>
	[Serializable]
	[Editor(typeof(FileItemEditor), typeof(UITypeEditor))]
	public abstract class FileItem
	{
		public abstract bool IsCheckedOut { get; }

		public abstract bool Exists { get; }

		public abstract void Delete();

		public abstract FileInfo GetFile();

		/// <summary>
		/// The overloads with a DirectoryInfo take the folder to place the file in; the others
		/// leave that choice to the subclass.
		/// </summary>
		public abstract FileInfo GetFile(DirectoryInfo directory);

		public abstract FileInfo CheckOut();

		public abstract FileInfo CheckOut(DirectoryInfo directory);

		public abstract void CheckIn();

		public abstract void UndoCheckOut();
	}
}
