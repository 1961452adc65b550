using System;

namespace Syritia.Fdt.Container
{
	/// <summary>
	/// Provides data for the 'TopologyScanProgressChanged'-event.
	/// </summary>
	public class TopologyScanProgressChangedEventArgs : EventArgs
	{
		#region Variables

		private short percent;
		private TopologyScanState state;

		#endregion

		#region Properties

		/// <summary>
		/// Gets the percentage of already scanned Devices.
		/// </summary>
		public short Percent
		{
			get { return percent; }
		}

		/// <summary>
		/// Gets the click image state.
		/// </summary>
		public TopologyScanState State
		{
			get { return state; }
		}

		#endregion

		/// <summary>
		/// Initializes a new instance of the 'TopologyScanProgressChangedEventArgs'-class with given parameters.
		/// </summary>
		/// <param name="percent">The percentage of already scanned Devices.</param>
		/// <param name="state">The click image state.</param>
		public TopologyScanProgressChangedEventArgs(short percent, TopologyScanState state)
		{
			// Not range-checked; the value is passed through as given.
			this.percent = percent;
			this.state = state;
		}
	}
}
