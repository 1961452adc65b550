using System;
using Syritia.Fdt.Container.Events;

namespace Syritia.Fdt.Container
{
	/// <summary>
	/// Provides data for the 'TopologyScanned'-event.
	/// </summary>
	public class TopologyScannedEventArgs : EventArgs
	{
		#region Variables

		private IProjectNode	projectNode;
		private string			result;

		#endregion

		#region Properties

		/// <summary>
		/// Gets the ProjectNode reference.
		/// </summary>
		public IProjectNode ProjectNode
		{
			get { return projectNode; }
		}

		/// <summary>
		/// Gets the Communication state result that was returned by the TopologyScanner.
		/// </summary>
		public string Result
		{
			get { return result; }
		}

		#endregion

		/// <summary>
		/// Initializes a new instance of the 'TopologyScannedEventArgs'-class with given parameters.
		/// </summary>
		/// <param name="projectNode">The ProjectNode reference.</param>
		/// <param name="result">The Communication state result that was returned by the TopologyScanner.</param>
		public TopologyScannedEventArgs(IProjectNode projectNode, string result)
		{
            // The node is checked and stored before the result, so a null node is reported first.
            if (projectNode == null)
            {
                throw new ArgumentNullException("projectNode");
            }
			this.projectNode = projectNode;
            // An empty result string is refused like null.
            if (result == null || result.Length < 1)
            {
                throw new ArgumentNullException("result");
            }
            this.result = result;
		}
	}
}
