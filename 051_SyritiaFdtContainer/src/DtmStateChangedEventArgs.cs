using System;

namespace Syritia.Fdt.Container
{
	/// <summary>
	/// Provides data for the 'DtmStateChanged'-event.
	/// </summary>
	public class DtmStateChangedEventArgs : EventArgs
	{
		#region Variables

		private DtmState dtmState;

		#endregion

		#region Properties

		/// <summary>
		/// Gets the changed state.
		/// </summary>
		public DtmState DtmState
		{
			get { return dtmState; }
		}

		#endregion

		/// <summary>
		/// Initializes a new instance of the 'DtmStateChangedEventArgs'-class with given parameters.
		/// </summary>
		/// <param name="dtmState">The changed state.</param>
		public DtmStateChangedEventArgs(DtmState dtmState)
		{
			// Stored as given; DtmState has no validation here.
			this.dtmState = dtmState;
		}
	}
}
