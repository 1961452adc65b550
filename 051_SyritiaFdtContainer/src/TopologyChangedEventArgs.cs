using System;

namespace Syritia.Fdt.Container
{
	/// <summary>
	/// Provides data for the 'TopologyChanged'-event.
	/// </summary>
	public class TopologyChangedEventArgs : EventArgs
	{
		#region Variables

		private IProjectNode projectNode;
        private bool refreshDrawing;

		#endregion

		#region Properties

		/// <summary>
		/// Gets the ProjectNode.
		/// </summary>
		public IProjectNode ProjectNode
		{
			get { return projectNode; }
		}

        /// <summary>
        /// Gets whether the device drawing need a complete refresh.
        /// </summary>
        public bool RefreshDrawing
        {
            get { return refreshDrawing; }
        }

		#endregion

		/// <summary>
		/// Initializes a new instance of the 'TopologyChangedEventArgs'-class with given parameters.
		/// </summary>
		/// <param name="projectNode">The related ProjectNode.</param>
		public TopologyChangedEventArgs(IProjectNode projectNode)
		{
			this.projectNode = projectNode;
            // The single-argument constructor never requests a full redraw.
            this.refreshDrawing = false;
		}

        /// <summary>
        /// Initializes a new instance of the 'TopologyChangedEventArgs'-class with given parameters.
        /// </summary>
        /// <param name="projectNode">The related ProjectNode.</param>
		/// <param name="refreshDrawing">Indicator wheter the drawing should be completly redrawn.</param>
        public TopologyChangedEventArgs(IProjectNode projectNode, bool refreshDrawing)
        {
            // Neither constructor validates the node; it may be null.
            this.projectNode = projectNode;
            this.refreshDrawing = refreshDrawing;
        }
	}
}
