/*
 * Declares one callback that receives a set of invalid connections to handle.
 */
namespace Syritia.SignalConnection.Interfaces
{
    public interface IInvalidConnectionResolver
    {
        void HandleInvalidConnections(System.Collections.Generic.IEnumerable<IConnection> invalidConnections);
    }
}
