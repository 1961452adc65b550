using System;

namespace Syritia.Fdt.Container
{
	/// <summary>
	/// Provides data for the 'ProjectSaving'-event.
	/// </summary>
	public class ProjectSavingEventArgs : EventArgs
	{
		#region Variables

		private IProject project;

		#endregion

		#region Properties

		/// <summary>
		/// Gets the saving Project.
		/// </summary>
		public IProject Project
		{
			get { return project; }
		}

		#endregion

		/// <summary>
		/// Initializes a new instance of the 'ProjectSavingEventArgs'-class with given parameters.
		/// </summary>
		/// <param name="project">The saving Project.</param>
		public ProjectSavingEventArgs(IProject project)
		{
			// Stored as given and may be null.
			this.project = project;
		}
	}
}
