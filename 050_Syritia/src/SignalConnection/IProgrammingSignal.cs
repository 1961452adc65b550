namespace Syritia.SignalConnection
{
    /// <summary>
    /// Represents a programming signal. 
    /// </summary>
    /// <seealso cref="IIOSignal">IIOSignal</seealso> 
	/// <seealso cref="ISignalProvider">ISignalProvider</seealso> 
	public interface IProgrammingSignal:IIOSignal
    {
        #region Properties

        /// <summary>
        /// The memory this programming signal occupies is retain.
        /// </summary>
        bool IsRetain 
        { 
            // Tells whether the memory used by the signal keeps its value.
            get; 
        }

        #endregion;
    }
}
