using System;

namespace Syritia.Fdt.Container
{
	/// <summary>
	/// Provides data for the 'OnlineParameterUploaded'-event.
	/// </summary>
	public class OnlineParameterUploadedEventArgs : EventArgs
	{
		#region Variables

		/// <summary>
		/// Writable, so handlers can override the reported upload status.
		/// </summary>
		private bool executionCompleted;

		#endregion

		#region Properties

		/// <summary>
		/// Gets or sets the ulpload status.
		/// </summary>
        public bool ExecutionCompleted
		{
			get { return executionCompleted; }
			set { executionCompleted = value; }
		}

		#endregion

		/// <summary>
		/// Initializes a new instance of the 'OnlineParameterUploadedEventArgs'-class with given parameters.
		/// </summary>
		/// <param name="executionCompleted">The ulpload status.</param>
        public OnlineParameterUploadedEventArgs(bool executionCompleted)
		{
            this.executionCompleted = executionCompleted;
		}
	}
}
