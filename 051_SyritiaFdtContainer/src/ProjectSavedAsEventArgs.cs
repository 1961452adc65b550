using System;

namespace Syritia.Fdt.Container
{
	/// <summary>
	/// Provides data for the 'ProjectSavedAs'-event.
	/// </summary>
	public class ProjectSavedAsEventArgs : EventArgs
	{
		#region Variables

		private bool success;

		#endregion

		#region Properties

		/// <summary>
		/// Gets the information if the Project was saved as successfully.
		/// </summary>
		public bool Success
		{
			get { return success; }
		}

		#endregion

		/// <summary>
		/// Initializes a new instance of the 'ProjectSavedAsEventArgs'-class with given parameters.
		/// </summary>
		/// <param name="success">Information if the Project was saved as successfully.</param>
		public ProjectSavedAsEventArgs(bool success)
		{
			// Read-only after construction.
			this.success = success;
		}
	}
}
