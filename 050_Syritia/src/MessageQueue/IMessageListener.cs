namespace Syritia.MessageQueue
{
    /// <summary>
    /// Components which want to be informed about message queue items must implement this
    /// interface. To receive the calls from a message queue an instance of a
    /// <see cref="MessageQueueListenerConfiguration" /> must be defined and the component name
    /// of the IMessageListener must be set.
    /// </summary>
    public interface IMessageListener
    {
        /// <summary>
        /// Called when a message queue item is taken from the message queue.
        /// </summary>
        /// <param name="id">Message queue item id of the item taken from the queue.</param>
        /// <param name="data">Data of the message queue item.</param>
        void MessageQueue(int id, object data);

        /// <summary>
        /// Return true if items are redundant so that a receiver can selects the item that is
        /// kept inside the message queue, and the one that is removed from the queue.
        /// </summary>
        /// <param name="id1">Message id of the first message.</param>
        /// <param name="data1">Message data of the first message.</param>
        /// <param name="data2">Message data of the second message.</param>
        /// <param name="id2">Message id of the second message.</param>
        /// <returns>True if selected message shall replace an existing message in a message queue that is flagged redundant.</returns>
        bool IsRedundant(int id1, object data1, int id2, object data2);
    }
}
