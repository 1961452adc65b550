using System.ComponentModel;

namespace Syritia.Fdt.Container
{
	/// <summary>
	/// Provides data for the 'ProjectClosing'-event.
	/// </summary>
	public class ProjectClosingEventArgs : CancelEventArgs
	{
		#region Variables

		/// <summary>
		/// Exposed as IProjectNode though stored as IProject, so the getter relies on that
		/// conversion; Cancel vetoes the close.
		/// </summary>
		private IProject project;

		#endregion

		#region Properties

		/// <summary>
		/// Gets the closing Project.
		/// </summary>
		public IProjectNode Project
		{
			get { return project; }
		}

		#endregion

		/// <summary>
		/// Initializes a new instance of the 'ProjectClosingEventArgs'-class with given parameters.
		/// </summary>
		/// <param name="project">The closing Project.</param>
		public ProjectClosingEventArgs(IProject project)
		{
			// Stored as given and may be null.
			this.project = project;
		}
	}
}
