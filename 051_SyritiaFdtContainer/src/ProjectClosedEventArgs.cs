using System;

namespace Syritia.Fdt.Container
{
	/// <summary>
	/// Provides data for the 'ProjectClosed'-event.
	/// </summary>
	public class ProjectClosedEventArgs : EventArgs
	{
		/// <summary>
		/// Creates a new instance of the 'ProjectClosedEventArgs'-class.
		/// </summary>
		public ProjectClosedEventArgs()
		{
		}
	}
}
