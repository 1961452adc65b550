namespace Syritia.SignalConnection
{
	/// <summary>
	/// The type of an IIOSignal identifies the direction of the signal.
	/// </summary>
	public enum IOType
	{
		/// <summary>
		/// IOType is unknown.
		/// </summary>
		Unknown = 0,
        
		/// <summary>
		/// Flag if the signal is an input.
		/// </summary>
		Input = 1,

		/// <summary>
		/// Flag if the signal is an output.
		/// </summary>
		Output = 2,

		/// <summary>
		/// Flag if the signal is an inout.
		/// </summary>
		InOut = 3,
		Undefined = Unknown
	}
}
