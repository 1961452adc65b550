using Syritia.SignalConnection;

namespace Syritia.SignalConnection
{
    /// <summary>
    /// Represents a signal on a fieldbusdevice.
    /// </summary>
    /// <seealso cref="IIOSignal">IIOSignal</seealso> 
    public interface IFieldbusSignal : IIOSignal
    {
        /// <summary>
        /// Gets the signal address (byte offset, bit offset).
        /// </summary>
        SignalAddress Address 
        { 
            // The address is made of a byte offset and a bit offset in the range 0 to 7.
            get; 
        }

        /// <summary>
        /// Gets the device name this signal belongs to.
        /// </summary>
        string DeviceName 
        { 
            // The device name is reported alongside the address for the signal on that device.
            get; 
        }
    }
}
