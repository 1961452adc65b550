using System;

namespace Syritia.Fdt.Container
{
	/// <summary>
	/// Provides data for the 'ProjectLoading'-event.
	/// </summary>
	public class ProjectLoadingEventArgs : EventArgs
	{
		#region Variables

		private IProject project;

		#endregion

		#region Properties

		/// <summary>
		/// Gets the loading Project.
		/// </summary>
		public IProject Project
		{
			get { return project; }
		}

		#endregion

		/// <summary>
		/// Initializes a new instance of the 'ProjectLoadingEventArgs'-class with given parameters.
		/// </summary>
		/// <param name="project">The loading Project.</param>
		public ProjectLoadingEventArgs(IProject project)
		{
			// Stored as given and may be null.
			this.project = project;
		}
	}
}
