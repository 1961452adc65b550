namespace Syritia.SignalConnection
{
    /// <summary>
    /// Represents a physical IO-signal. ISignalProvider enumerates IOs that
	/// implement IIOSignal or one of its descendants.
    /// </summary>
    /// <seealso cref="IFieldbusSignal">IFieldbusSignal</seealso> 
	/// <seealso cref="IProgrammingSignal">IProgrammingSignal</seealso> 
	/// <seealso cref="ISignalProvider">ISignalProvider</seealso> 
	public interface IIOSignal
    {
        /// <summary>
        /// Gets the 'short' name of the signal (e.g. "M1_AMP"). 
		/// This name is used in the tree view of the connection assistant 
		/// when calling the factory methods of the ConnectableSignal class.
        /// </summary>
        string Name 
        { 
            // Simple ConnectableSignals return this value as their DisplayName.
            get;
        }

		/// <summary>
		/// Gets the 'long' name of the signal (e.g. "/SENSOR_SYSTEM/AXIS_MM_1/M1_AMP"). 
		/// This name is used in the grid view of signal provider H2A when calling
		/// the factory methods of the ConnectableSignal class.
		/// </summary>
		string FullName 
        {
            // Used as the SystemName of Simple ConnectableSignals, so it has to be unique within
            // its provider.
            get;
        }

        /// <summary>
        /// Gets the description of the signal. Normally there is no description. The
        /// description can be modified using the H2A configuration file. The current
        /// IO system only negates signals internally.
        /// </summary>
        string Description
        {
            get;
        }

        /// <summary>
        /// The signal provider this signal belongs to. This is used to get hold of 
        /// the correct ISignalProvider later on.
        /// </summary>
        string SignalProviderSystemName 
        { 
            // Split and grouped signals copy this value to find their provider.
            get;
        }

        /// <summary>
        /// Gets the used data type.
        /// </summary>
        IecType DataType 
        { 
            get;
        }

        /// <summary>
        /// Gets the direction of the IO, in- or outcoming signals.
        /// </summary>
        IOType IOType 
        { 
            // Grouped signals take their IO type from the first member only.
            get;
        }

        /// <summary>
        /// Gets the used bit width.
        /// </summary>
        int UsedBitWidth 
        { 
            // This width belongs to the physical signal and is separate from a split signal's
            // SplitUsedBitWidth.
            get;
        }

        /// <summary>
        /// Flag if the signal is a safe signal.
        /// </summary>
        bool IsSafeSignal 
        { 
            get;
        }
    }
}
