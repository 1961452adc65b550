using System.ComponentModel;


namespace Syritia.Fdt.Container
{
	/// <summary>
	/// Provides data for the 'TopologyScanErrorOccured'-event.
	/// </summary>
	public class TopologyScanErrorOccuredEventArgs : CancelEventArgs
	{
		/// <summary>
		/// Creates a new instance of the 'TopologyScanErrorOccuredEventArgs'-class.
		/// </summary>
		public TopologyScanErrorOccuredEventArgs()
		{
		}

	}
}
