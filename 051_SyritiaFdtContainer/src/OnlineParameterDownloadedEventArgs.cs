using System;

namespace Syritia.Fdt.Container
{
	/// <summary>
	/// Provides data for the 'OnlineParameterDownloaded'-event.
	/// </summary>
	public class OnlineParameterDownloadedEventArgs : EventArgs
	{
		#region Variables

		/// <summary>
		/// Writable, so handlers can override the reported download status.
		/// </summary>
		private bool executionCompleted;

		#endregion

		#region Properties

		/// <summary>
		/// Gets or sets the download status.
		/// </summary>
        public bool ExecutionCompleted
		{
			get { return executionCompleted; }
			set { executionCompleted = value; }
		}

		#endregion

		/// <summary>
		/// Initializes a new instance of the 'OnlineParameterDownloadedEventArgs'-class with given parameters.
		/// </summary>
		/// <param name="executionCompleted">The download status.</param>
        public OnlineParameterDownloadedEventArgs(bool executionCompleted)
		{
            this.executionCompleted = executionCompleted;
		}
	}
}
