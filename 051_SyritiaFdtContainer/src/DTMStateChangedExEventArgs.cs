using System;

namespace Syritia.Fdt.Container
{
	/// <summary>
	/// Provides data for the 'DtmStateChanged'-event.
	/// </summary>
	public class DTMStateChangedExEventArgs: EventArgs
	{
		#region Variables

		private IProjectNode projectNode;

		#endregion

		#region Properties

		/// <summary>
		/// Gets the ProjectNode.
		/// </summary>
		public IProjectNode ProjectNode
		{
			get { return projectNode; }
		}

		#endregion

		/// <summary>
		/// Initializes a new instance of the 'DTMStateChangedExEventArgs'-class with given parameters.
		/// </summary>
		/// <param name="projectNode">The related ProjectNode.</param>
		public DTMStateChangedExEventArgs(IProjectNode projectNode)
		{
			// Stored as given and may be null.
			this.projectNode = projectNode;
		}
	}
}
