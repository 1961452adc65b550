using System;

namespace Syritia.Fdt.Container
{
	/// <summary>
	/// Provides data for the 'OnlineStateChanged'-event.
	/// </summary>
	public class OnlineStateChangedEventArgs : EventArgs
	{
		#region Variables

		private bool onlineState;

		#endregion

		#region Properties

		/// <summary>
		/// Gets the online state.
		/// </summary>
		public bool OnlineState
		{
			get { return onlineState; }
		}

		#endregion

		/// <summary>
		/// Initializes a new instance of the 'OnlineStateChangedEventArgs'-class with given parameters.
		/// </summary>
		/// <param name="onlineState">The online state.</param>
		public OnlineStateChangedEventArgs(bool onlineState)
		{
            // Stored as given; true or false is the only state carried.
            this.onlineState = onlineState;
		}
	}
}
