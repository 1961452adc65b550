using System;

namespace Syritia.Fdt.Container
{
	/// <summary>
	/// Provides data for the 'OnlineParameterDownloading'-event.
	/// </summary>
	public class OnlineParameterDownloadingEventArgs : EventArgs
	{
		/// <summary>
		/// Creates a new instance of the 'OnlineParameterDownloadingEventArgs'-class.
		/// </summary>
		public OnlineParameterDownloadingEventArgs()
		{
		}
	}
}
