using System;

namespace Syritia.Fdt.Container
{
	/// <summary>
	/// Provides data for the 'ShowModalDialog'-event.
	/// </summary>
	public class ShowModalDialogEventArgs : EventArgs
	{
		/// <summary>
		/// Creates a new instance of the 'ShowModalDialogEventArgs'-class.
		/// </summary>
		public ShowModalDialogEventArgs()
		{
		}
	}
}
