using System;

namespace Syritia.Fdt.Container
{
	/// <summary>
	/// Provides data for the 'OnlineParameterUploading'-event.
	/// </summary>
	public class OnlineParameterUploadingEventArgs : EventArgs
	{
		/// <summary>
		/// Creates a new instance of the 'OnlineParameterUploadingEventArgs'-class.
		/// </summary>
		public OnlineParameterUploadingEventArgs()
		{
		}
	}
}
