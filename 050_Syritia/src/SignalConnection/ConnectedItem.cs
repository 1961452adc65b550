namespace Syritia.SignalConnection
{
	/// <summary>
	/// Represents physical IO-signals that are used by the ConnectedSignal class.
	/// </summary>
	public class ConnectedItem
	{
		/// <summary>
		/// Signal from which data are transmitted.
		/// </summary>
		public ConnectableSignal ItemSource
		{
			// Nothing validates this, and either end may be null.
			get;
			set;
		}

		/// <summary>
		/// Signal to which data are transmitted.
		/// </summary>
		public ConnectableSignal ItemDestination
		{
			get;
			set;
		}
	}
}
