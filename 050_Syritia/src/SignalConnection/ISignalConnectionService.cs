/*
 * Declares a service that lists signal providers, connects and disconnects their signals, splits
 * one signal into another IecType or groups several into one, and loads, saves and validates an
 * IConnectionList. Each check beside an action (connect, split, group) takes the same arguments as
 * that action. Message logs are exposed for reporting.
 */
using Syritia.Components;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;

namespace Syritia.SignalConnection
{
    public interface ISignalConnectionService
    {
        event EventHandler<EventArgs> ConnectionsLoaded;

        ReadOnlyCollection<ISignalProvider> SignalProviders { get; }
        ISignalProvider GetSignalProvider(string systemName);
        /// <summary>
        /// Reverse of the lookup above: it takes a provider and returns a string, so the two
        /// overloads differ only in parameter type.
        /// </summary>
        string GetSignalProvider(ISignalProvider signalProvider);

		IConnectionList Connections { get; }

        /// <summary>
        /// The caller supplies its own StringCollection for messages, and the bool is returned
        /// alongside it.
        /// </summary>
        bool CanConnectSignals(IEnumerable<ConnectableSignal> source, IEnumerable<ConnectableSignal> destination, StringCollection errorMessages);
        bool ConnectSignals(IEnumerable<ConnectableSignal> source, IEnumerable<ConnectableSignal> destination, StringCollection errorMessages);
        bool IsConnectionValid(ConnectableSignal source, ConnectableSignal destination, StringCollection errorMessages);

        /// <summary>
        /// Disconnection has two routes: by source and destination signal sets, or directly by
        /// IConnection objects.
        /// </summary>
        void DisconnectSignals(IEnumerable<ConnectableSignal> source, IEnumerable<ConnectableSignal> destination);
        void Disconnect(IEnumerable<IConnection> connections);

        bool CanSplitSignal(ConnectableSignal signal, IecType dataType);
        IEnumerable<ConnectableSignal> SplitSignal(ConnectableSignal signal, IecType dataType);
        /// <summary>
        /// The Temporarily variants have the same parameters and return types as their permanent
        /// counterparts.
        /// </summary>
        IEnumerable<ConnectableSignal> SplitSignalTemporarily(ConnectableSignal signal, IecType dataType);
        IEnumerable<ConnectableSignal> GetSplitSignalMembers(ConnectableSignal signal);

        bool CanGroupSignals(IEnumerable<ConnectableSignal> signals, IecType dataType);
        ConnectableSignal GroupSignals(IEnumerable<ConnectableSignal> signals, IecType dataType);
        ConnectableSignal GroupSignalsTemporarily(IEnumerable<ConnectableSignal> signals, IecType dataType);

        IOType GetSignalTypeFilterLeft(ISignalProvider leftProvider, ISignalProvider rightProvider);
        IOType GetSignalTypeFilterRight(ISignalProvider leftProvider, ISignalProvider rightProvider);

        /// <summary>
        /// Returns the combinations as a list and gives back a default through the out parameter;
        /// SetDefaultSignalProvider below takes a source and a default.
        /// </summary>
        IList<ISignalProvider> GetSignalProviderCombinations(ISignalProvider signalProvider, out ISignalProvider defaultProvider);
        void SetDefaultSignalProvider(ISignalProvider signalProviderSource, ISignalProvider signalProviderDefault);

        int GetSplitCount(IecType originalType, IecType splitType);
        IEnumerable<ConnectableSignal> UngroupSignal(ConnectableSignal signal);
        ConnectableSignal UnsplitSignal(ConnectableSignal signal);

        IList<ConnectableSignal> GetConnectableSignalsFromOriginalSignals(IEnumerable<IIOSignal> signals);
        ConnectableSignal GetConnectableSignal(string signalSystemName, string signalProviderSystemName);

        bool LoadConnections(IConnectionList connectionList);
        IConnectionList SaveConnections();

        /// <summary>
        /// One overload validates a given list and the other takes no argument; both return an int.
        /// </summary>
        int ValidateConnections(IConnectionList connectionList);
        int ValidateConnections();

        // Check if any signal is split or grouped even though it is not valid anymore
        bool ValidateGroupInformation();
        bool ValidateSplitInformation();

        IMessageLogs2 MessageLogs { get; }
        IMessageLog2 MessageLog { get; }
        IMessageLog2 MessageLogGeneral { get; }
        string MessageLogSystemName { get; }
    }
}
