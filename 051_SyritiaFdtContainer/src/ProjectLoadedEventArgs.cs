using System;

namespace Syritia.Fdt.Container
{
	/// <summary>
	/// Provides data for the 'ProjectLoaded'-event.
	/// </summary>
	public class ProjectLoadedEventArgs : EventArgs
	{
		#region Variables

		private IProject project;
		/// <summary>
		/// Writable, so a handler can change the reported outcome.
		/// </summary>
		private bool success;

		#endregion

		#region Properties

		/// <summary>
		/// Gets the loaded Project.
		/// </summary>
		public IProject Project
		{
			get { return project; }
		}

		/// <summary>
		/// Gets or sets the information if the Project was loaded successfully.
		/// </summary>
		public bool Success
		{
			get { return success; }
			set { success = value; }
		}

		#endregion

		/// <summary>
		/// Initializes a new instance of the 'ProjectLoadedEventArgs'-class with given parameters.
		/// </summary>
		/// <param name="project">The loaded Project.</param>
		/// <param name="success">Information if the Project was loaded successfully.</param>
		public ProjectLoadedEventArgs(IProject project, bool success)
		{
			this.project = project;
			// A null project throws; derived silent-close arguments inherit this rule.
			if (this.project == null)
			{
				throw new ArgumentNullException("project");
			}
			this.success = success;
		}
	}
}
