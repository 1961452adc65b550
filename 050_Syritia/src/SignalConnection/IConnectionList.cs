using System.Collections.Generic;
using Syritia.Components;

namespace Syritia.SignalConnection
{
    /// <summary>
    /// Provides access to IConnection elements.
    /// </summary>
    public interface IConnectionList
    {
        /// <summary>
        /// Gets list of all connections.
        /// </summary>
        /// <returns>List of all connections.</returns>
        IList<IConnection> AllConnections 
        { 
            // Implementations decide whether the returned list can be modified.
            get; 
        }

		/// <summary>
		/// Gets all connections owned by a specific signal provider ('connections of an IO resource').
		/// </summary>
		/// <param name="provider">Signal provider.</param>
		/// <returns>List of all connections.</returns>
		IList<IConnection> GetConnections( ISignalProvider provider );

		/// <summary>
		/// Performs a filter operation to get all connections owned by a specific signal provider.
		/// <para>Values from ConnectionFilter can be used to filter source(From) or target(To).</para>
		/// </summary>
		/// <param name="provider">ISignalProvider.</param>
		/// <param name="filterOption">Filter option ConnectionFilter.All, ConnectionFilter.From or ConnectionFilter.To.</param>
		/// <returns>Filtered result of ConnectionFilter.All, ConnectionFilter.From or ConnectionFilter.To.</returns>
		IList<IConnection> GetConnections( ISignalProvider provider, ConnectionFilter filterOption );

        /// <summary>
        /// Gets all connections attached to a signal.
        /// </summary>
        /// <param name="signal">Connectable signal.</param>
        /// <returns>List of all connections.</returns>
        IList<IConnection> GetConnections(ConnectableSignal signal);

		/// <summary>
		/// Performs a filter operation to get all connections attached to a signal.
		/// </summary>
		/// <param name="signal">Connectable signal.</param>
		/// <param name="filterOption">Filter option ConnectionFilter.All, ConnectionFilter.From or ConnectionFilter.To.</param>
		/// <returns>List of all connections.</returns>
		IList<IConnection> GetConnections( ConnectableSignal signal, ConnectionFilter filterOption );

		/// <summary>
        /// Gets the IIOSignal of an connected signal. The connected signal
        /// only holds the system name. For some tasks it is necessary to 
        /// get the IIOSignal itself.
        /// </summary>
        /// <param name="connectedSignal">
        /// Reference to a signal. The reference ia the signal system name
        /// plus the signal provider system name.
        /// </param>
        /// <returns>Null if no signal could be found.</returns>
        IIOSignal GetSignal(ConnectedSignal connectedSignal);

        /// <summary>
        /// Gets the IIOSignal of an connected signal. The connected signal
        /// only holds the system name. For some tasks it is necessary to 
        /// get the IIOSignal itself.
        /// </summary>
        /// <param name="signalProviderSystemName">
        /// Signal provider such as H2A.
        /// </param>
        /// <param name="signalFullName">
        /// Unique signal name such as "M1_AMP".
        /// </param>
        /// <returns>Null if no signal could be found.</returns>
        IIOSignal GetSignal(string signalProviderSystemName, 
            string signalFullName);

        /// <summary>
        /// Checks if signal is already connected.
        /// </summary>
        /// <param name="signal">Connectable signal.</param>
        /// <returns>True if signal is already connected, false otherwise.</returns>
        bool IsSignalConnected(ConnectableSignal signal);

        /// <summary>
        /// Gets the count of connections attached to the signal.
        /// </summary>
        /// <param name="signal">Connectable signal.</param>
        /// <returns>0 if none.</returns>
        int ConnectionCount(ConnectableSignal signal);

        /// <summary>
        /// Removes a connection from the connection list.
        /// </summary>
        /// <param name="connection">Connection to remove.</param>
        void RemoveConnection(IConnection connection);

        /// <summary>
        /// Adds a new connection to the connection list.
        /// </summary>
        /// <param name="connection">Connection to add.</param>
        void AddConnection(IConnection connection);

        /// <summary>
        /// Adds a new connection specified by a connection xml string.
        /// </summary>
        /// <param name="connectionXml">connection/s xml string.</param>
        void AddConnectionFromXml(string connectionXml);

        /// <summary>
        /// Cleans up double connections between three of the same IO signals
        /// Supports back compatibility to older V6.1 versions of HWC.
        /// </summary>
        void CleanDoubleConnections();
    }
}
