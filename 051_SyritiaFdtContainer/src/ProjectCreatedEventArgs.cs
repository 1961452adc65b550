using System;

namespace Syritia.Fdt.Container
{
	/// <summary>
	/// Provides data for the 'ProjectCreated'-event.
	/// </summary>
	public class ProjectCreatedEventArgs : EventArgs
	{
		#region Variables

		/// <summary>
		/// Stored as IProject but exposed through the property as IProjectNode.
		/// </summary>
		private IProject changedProject;

		#endregion

		#region Properties

		/// <summary>
		/// Gets the created Project.
		/// </summary>
		public IProjectNode ChangedProject
		{
			get { return this.changedProject; }
		}

		#endregion

		/// <summary>
		/// Initializes a new instance of the 'ProjectCreatedEventArgs'-class with given parameters.
		/// </summary>
		/// <param name="changedProject">The created Project.</param>
		public ProjectCreatedEventArgs(IProject changedProject)
		{
			// Stored as given and may be null.
			this.changedProject = changedProject;
		}
	}
}
