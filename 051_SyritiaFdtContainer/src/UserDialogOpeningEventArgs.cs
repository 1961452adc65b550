using System;
using Syritia.Fdt.Container.XmlWrapper;

namespace Syritia.Fdt.Container
{
	/// <summary>
	/// Provides data for the 'UserDialogOpening'-event.
	/// </summary>
	public class UserDialogOpeningEventArgs : EventArgs
	{
		#region Variables

		private IFdtUserMessage fdtUserMessage;

		#endregion

		#region Properties

		/// <summary>
		/// Gets the user message corresponding to the event.
		/// </summary>
		public IFdtUserMessage FdtUserMessage
		{
			get { return fdtUserMessage; }
		}

		#endregion

		/// <summary>
		/// Creates a new instance of the 'UserDialogOpeningEventArgs'-class.
		/// </summary>
		/// <param name="fdtUserMessage">The user message corresponding to the event</param>
		public UserDialogOpeningEventArgs(IFdtUserMessage fdtUserMessage)
		{
			// A null message throws ArgumentNullException.
			if (fdtUserMessage == null)
			{
				throw new ArgumentNullException("fdtUserMessage");
			}
			this.fdtUserMessage = fdtUserMessage;
		}
	}
}
