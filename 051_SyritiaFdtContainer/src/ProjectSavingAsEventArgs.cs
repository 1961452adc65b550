using System;

namespace Syritia.Fdt.Container
{
	/// <summary>
	/// Provides data for the 'ProjectSavingAs'-event.
	/// </summary>
	public class ProjectSavingAsEventArgs : EventArgs
	{
		#region Variables

		private string newPath;

		#endregion

		#region Properties

		/// <summary>
		/// Gets the new path that overwrites the open project path.
		/// </summary>
		public string NewPath
		{
			get { return newPath; }
		}

		#endregion

		/// <summary>
		/// Initializes a new instance of the 'ProjectSavingAsEventArgs'-class with given parameters.
		/// </summary>
		/// <param name="newPath">The new path that overwrites the open project path.</param>
		public ProjectSavingAsEventArgs(string newPath)
		{
			// Stored as given; no path validation is made here.
			this.newPath = newPath;
		}
	}
}
