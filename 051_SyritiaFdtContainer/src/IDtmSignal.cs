using Syritia.SignalConnection;


namespace Syritia.Fdt.Container
{
    /// <summary>
    /// Generic IDtmSignal interface. There is an implementation for each Fieldbus as ProfibusLocalIOSignal, ... .
    /// The signal and its properties are determinated by the fieldbus DTM while scanning.
    /// </summary>
    public interface IDtmSignal : IFieldbusSignal, IIOSignal
    {
        /// <summary>
        /// The name of the communication DTM that provides this signal
        /// </summary>
        string CommunicationDtmName { get; }
        /// <summary>
        /// The FDT path to the channel to which the signal belongs.
        /// e.g. "MAIN\M1\C0"
        /// </summary>
        string ChannelPath { get; }
        /// <summary>
        /// The fieldbus process channel to which the signal belongs.
        /// </summary>
        object ProcessChannel { get; }
        /// <summary>
        /// The direct parent of the signal - the device DTM
        /// </summary>
        object ParentDtm { get; }
        /// <summary>
        /// The protocol specific DTM that communicates with the device
        /// </summary>
        object CommunicationDtm { get; }

        /// <summary>
        /// Accepts the provider system name only once, so later calls are expected not to replace a
        /// name that has already been set.
        /// </summary>
        void SetSignalProviderSystemNameOnce(string signalProviderSystemName);

        /// <summary>
        /// Works the channel path out against the given container, so the result can differ from
        /// the ChannelPath property when another container is passed in.
        /// </summary>
        string GetChannelPath(object syritiaFdtContainer);
    }
}
