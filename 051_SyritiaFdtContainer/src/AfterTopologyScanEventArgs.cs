using System;

namespace Syritia.Fdt.Container
{
	/// <summary>
	/// Provides data for the 'AfterTopologyScan'-event.
	/// </summary>
	public class AfterTopologyScanEventArgs : EventArgs
	{
		#region Variables

		/// <summary>
		/// Writable, so a handler can change the reported scan state after construction.
		/// </summary>
		private AfterTopologyScanState afterTopologyScanState;

		#endregion

		#region Properties

		/// <summary>
		/// Gets or sets the states after the scan of the project topology.
		/// </summary>
		public AfterTopologyScanState AfterTopologyScanState
		{
			get { return afterTopologyScanState; }
			set { afterTopologyScanState = value; }
		}

		#endregion

		/// <summary>
		/// Initializes a new instance of the 'AfterTopologyScanEventArgs'-class with given parameters.
		/// </summary>
		/// <param name="afterTopologyScanState">States after the scan of the project topology.</param>
		public AfterTopologyScanEventArgs(AfterTopologyScanState afterTopologyScanState)
		{
			this.afterTopologyScanState = afterTopologyScanState;
		}
	}
}
