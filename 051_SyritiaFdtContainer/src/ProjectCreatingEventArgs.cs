using System;

namespace Syritia.Fdt.Container
{
	/// <summary>
	/// Provides data for the 'ProjectCreating'-event.
	/// </summary>
	public class ProjectCreatingEventArgs : EventArgs
	{
		/// <summary>
		/// Creates a new instance of the 'ProjectCreatingEventArgs'-class.
		/// </summary>
		public ProjectCreatingEventArgs()
		{
		}
	}
}
