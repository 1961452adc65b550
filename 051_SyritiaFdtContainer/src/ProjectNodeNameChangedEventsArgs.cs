using System;

namespace Syritia.Fdt.Container
{
	/// <summary>
	/// Provides data for the 'ProjectNodeNameChanged'-event.
	/// </summary>
	public class ProjectNodeNameChangedEventsArgs : EventArgs
	{
		#region Variables

		private IProjectNode projectNode;

		#endregion

		#region Properties

		/// <summary>
		/// Gets the changed ProjectNode.
		/// </summary>
		public IProjectNode ProjectNode
		{
			get { return projectNode; }
		}

		#endregion

		/// <summary>
		/// Initializes a new instance of the 'ProjectNodeNameChangedEventsArgs'-class with given parameters.
		/// </summary>
		/// <param name="projectNode">The changed ProjectNode.</param>
		public ProjectNodeNameChangedEventsArgs(IProjectNode projectNode)
		{
			// Stored as given and may be null.
			this.projectNode = projectNode;
		}
	}
}
