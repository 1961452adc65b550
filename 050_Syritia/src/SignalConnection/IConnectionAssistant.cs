using System;
using System.Collections.ObjectModel;
using Syritia.Components;
using System.Collections.Specialized;

namespace Syritia.SignalConnection
{
    /// <summary>
    /// This interface is used by HWC to connect signals.
    /// Tasks: Signal Splitting, Move and Connect virtual signals together. 
    /// <para>
    /// The connection assistant can be configured through the following configuration XML:
    /// </para>
    /// <code>
    /// <![CDATA[
    /// <Component Name="Syritia.SignalConnection.ConnectionAssistant">
    ///		<Components>
    ///			<!-- Name of the provider's component name, may not be empty -->
    ///			<Component Name="Syritia.SignalConnection.ConnectionAssistant" />
    ///		</Components>
    /// </Component>
    /// ]]>
    /// </code>
    /// Example: QE_0117_UT_H2A_ConnectionAssistant_04.doc
    /// The intention of the connection assistant is to connect IOs to each other. To do so
    /// the connection assistant works together with signal providers associated by an (or more)
    /// IConnectionAssistant. IConnectionAssistants are found by HWC (more specifically the HWC meta model)
    /// and must be created when the project is loaded.
    /// <para>
    /// An IConnectionAssistant can implement many operations related to IO connection. Each
    /// operation can be implemented separately. If an operation is not (yet) implemented the
    /// method can throw a NotImplementedException. The NotImplementedException can be treated by
    /// HWC to keep HWC compatible to component versions that implement only some operations (in this case
    /// meta model elements supplied by the ConnectionAssistant are automatically hidden). However it is
    /// also possible to implement all methods without NotImplementedException or any exception. 
    /// </para>
    /// <para>
    /// The Save()-Method of the ConnectionAssistant will be called after any connect, split or group operation.
    /// </para>
    /// </summary>
    public interface IConnectionAssistant
    {
        /// <summary>
        /// Checks connection possibility of ConnectableSignals. 
        /// </summary>
        /// <param name="source">
        /// List of source ConnectableSignals to be connected to the destination.
        /// </param>
        /// <param name="destination">
        /// List of destination ConnectableSignals to which the source signals shall be connected to.
        /// </param>
        /// <param name="errorMessages">
        /// Provides the reason why signals cannot be connected.
        /// </param>
        /// <returns>True if connection is possible, false otherwise.</returns>
        /// <exception cref="NotImplementedException">
        /// CanConnect was not implemented.
        /// </exception>  
        /// <remarks>
        /// It is intended to reuse CanConnect() for connect to determine connection possibility. 
        /// </remarks>
        bool CanConnect(ReadOnlyCollection<ConnectableSignal> source, 
            ReadOnlyCollection<ConnectableSignal> destination, StringCollection errorMessages);

        /// <summary>
        /// Connects ConnectableSignals together.
        /// </summary>
        /// <param name="source">
        /// List of source ConnectableSignals to be connected to the destination.
        /// </param>
        /// <param name="destination">
        /// List of destination ConnectableSignals to which the source signals shall be connected to.
        /// </param>
        /// <param name="errorMessages">
        /// Provides the reason why signals cannot be connected.
        /// </param>
        /// <returns>True if connecting was successful, false otherwise.</returns>
        /// <exception cref="NotImplementedException">
        /// Connect was not implemented.
        /// </exception>  
        /// <remarks>
        /// It is intended to reuse CanConnect() for connect to determine connection possibility.
        /// Only if CanConnect() returns "true" the connecting operations will be performed.
        /// </remarks>
        bool Connect(ReadOnlyCollection<ConnectableSignal> source, 
            ReadOnlyCollection<ConnectableSignal> destination, StringCollection errorMessages);

        /// <summary>
        /// Disconnects ConnectableSignals previously connected.
        /// </summary>
        /// <param name="source">
        /// List of source ConnectableSignals to be disconnected from the destination.
        /// </param>
        /// <param name="destination">
        /// List of destination ConnectableSignals from which the source signals shall be disconnected to.
        /// </param>
        /// <exception cref="NotImplementedException">
        /// Connect was not implemented.
        /// </exception>  
        void Disconnect(ReadOnlyCollection<ConnectableSignal> source, 
            ReadOnlyCollection<ConnectableSignal> destination);
        
        /// <summary>
        /// Checks whether a signal can be splitted in smaller signals.
        /// Splitting only affects the display but not the underlying IOs.
        /// Example: AL 0986 src/Docs/Interlaces/InterlaceModuleSpecification/Task_Interlocks_P1_V1.0/Specification/Task_Interlocks_P1_V1.0/Task_Interlocks_P1_V1.0.doc
        /// </summary>
        /// <param name="signal">
        /// Signal that is assessed whether it can be split in smaller signals.
        /// </param>
        /// <param name="dataType">
        /// The data type of the splitted (sub) signal.
        /// </param>
        /// <returns>True if a signal can be split in smaller signals, false otherwise.</returns>
        /// <exception cref="NotImplementedException">
        /// CanSplit was not implemented.
        /// </exception>  
        bool CanSplit(ConnectableSignal signal, IecType dataType);

        /// <summary>
        /// Splits a signal into smaller signals.
        /// </summary>
        /// <param name="signal">
        /// Signal that shall be split in smaller signals. 
        /// The start bit of the signalsystem to be shown as default.
        /// </param>
        /// <param name="dataType">
        /// The data type of the splitted (sub) signal.
        /// </param>
        /// <returns>True if the ConnectableSignal is successfully split, false otherwise.</returns>
        /// <exception cref="NotImplementedException">
        /// Split was not implemented.
        /// </exception>  
        bool Split(ConnectableSignal signal, IecType dataType);

        /// <summary>
        /// Checks whether signals can be grouped.
        /// </summary>
        /// <param name="signals">
        /// The physical signals to be grouped (e.g. 3x single bool IO group to 3-bit IO group).
        /// </param>
        /// <param name="dataType">
        /// The data type of the grouped signal.
        /// </param>
        /// <returns>True if signals can be grouped, false otherwise.</returns>
        /// <exception cref="NotImplementedException">
        /// CanGroup was not implemented.
        /// </exception> 
        /// <remarks>
        /// Grouping only affects the display but not the underlying IOs.
        /// Grouped signals can be inputs and outputs.
        /// Grouped signals must be a sequence without skipping any IO.
        /// The order groups corresponds to the selection order in the connection tool.
        /// Example: AL 0986 src/Docs/Interlaces/InterlaceModuleSpecification/Task_Interlocks_P1_V1.0/Specification/Task_Interlocks_P1_V1.0/Task_Interlocks_P1_V1.0.doc
        /// </remarks>
        bool CanGroup(ReadOnlyCollection<ConnectableSignal> signals, IecType dataType);

        /// <summary>
        /// Groups signals together to a bigger group.
        /// </summary>
        /// <param name="signals">
        /// The physical signals to be grouped (e.g. 3x single bool IO group to 3-bit IO group).
        /// </param>
        /// <param name="dataType">
        /// The data type of the grouped signal.
        /// </param>
        /// <returns>True if ConnectableSignals are successfully grouped, false otherwise.</returns>
        /// <exception cref="NotImplementedException">
        /// Group was not implemented.
        /// </exception> 
        bool GroupSignals(ReadOnlyCollection<ConnectableSignal> signals, IecType dataType);

        /// <summary>
        /// Checks if a connection is valid. For example 32 bit destination can not be connected with
        /// a 8bit source.
        /// </summary>
        /// <returns>True if the connection is valid.</returns>
        /// <exception cref="NotImplementedException">
        /// IsConnectionValid was not implemented.
        /// </exception> 
        bool IsConnectionValid(ConnectableSignal source, ConnectableSignal destination, 
            StringCollection errorMessages);

        /// <summary>
        /// Called after any connect, split or group operation to save information or logic.
        /// </summary>
        void Save();
    }
}
