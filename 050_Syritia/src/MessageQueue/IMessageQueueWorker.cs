namespace Syritia.MessageQueue
{
    /// <summary>
    /// Provides access to HWCs message queue infrastructure.
    /// </summary>
    public interface IMessageQueueWorker
    {
        /// <summary>
        /// Adds a message to the internal message queue.
        /// </summary>
        /// <param name="messageType">Message type name.</param>
        /// <param name="id">A unique message id.</param>
        /// <param name="data">Data associated with the message. May not be null.</param>
        /// <returns>True if the object was added, false otherwise.</returns>
        /// <exception cref="MessageQueueException">
        /// Thrown when the message type is unknown.
        /// </exception>
        bool Add(string messageType, int id, object data);
    }
}
