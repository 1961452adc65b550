using System;

namespace Syritia.Fdt.Container
{
	/// <summary>
	/// Provides data for the 'ProjectSaved'-event.
	/// </summary>
	public class ProjectSavedEventArgs : EventArgs
	{
		#region Variables

		private bool success;

		#endregion

		#region Properties

		/// <summary>
		/// Gets the information if the Project was saved successfully.
		/// </summary>
		public bool Success
		{
			get { return success; }
		}

		#endregion

		/// <summary>
		/// Initializes a new instance of the 'ProjectSavedEventArgs'-class with given parameters.
		/// </summary>
		/// <param name="success">Information if the Project was saved successfully.</param>
		public ProjectSavedEventArgs(bool success)
		{
			// Read-only after construction.
			this.success = success;
		}
	}
}
