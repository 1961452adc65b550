using System;

namespace Syritia.Fdt.Container
{
	/// <summary>
	/// Provides data for the 'BeforeTopologyScan'-event.
	/// </summary>
	public class BeforeTopologyScanEventArgs : EventArgs
	{

		/// <summary>
		/// Creates a new instance of the 'BeforeTopologyScanEventArgs'-class.
		/// </summary>
		public BeforeTopologyScanEventArgs()
		{
		}
	}
}
