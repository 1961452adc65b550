namespace Syritia.Components
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Lets a listener receive every message written to the message logs of the output window.
    /// </summary>
    public interface IMessageLogAccessService
    {
        /// <summary>Creates a subscription that collects the messages written from now on.</summary>
        IMessageSubscription CreateSubscription();
    }

    /// <summary>
    /// The messages written since a subscription was created, or since they were last taken.
    /// </summary>
    public interface IMessageSubscription
    {
        /// <summary>Raised when the first message arrived after the messages were last taken.</summary>
        event EventHandler<EventArgs> MessagesAvailable;

        /// <summary>Takes the collected messages.</summary>
        IEnumerable<SyritiaMessage> GetMessages();

        /// <summary>Ends the subscription.</summary>
        void Destroy();
    }
}
