namespace Syritia.Components
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;

    /// <summary>
    /// Provides information about what messages have been changed or added.
    /// </summary>
    public class MessagesChangedEventArgs : EventArgs
    {
        private readonly List<SyritiaMessage> messages;
        private readonly MessageChangedAction action;

        /// <summary>
        /// Initializes a new instance of the <see cref="MessagesChangedEventArgs"/> class.
        /// </summary>
        /// <param name="action">The action responsible for this change.</param>
        /// <param name="messages">The messages altered or added.</param>
        public MessagesChangedEventArgs(MessageChangedAction action, IEnumerable<SyritiaMessage> messages)
        {
            if (messages == null)
            {
                // Null is rejected, so Messages is never null. An empty sequence is accepted.
                throw new ArgumentNullException("messages");
            }

            this.action = action;
            // The messages are copied into a new list, so later changes to the caller's collection
            // do not alter what handlers see.
            this.messages = new List<SyritiaMessage>(messages);
        }

        /// <summary>
        /// Gets the action that made this data go public.
        /// </summary>
        /// <value>The action that made this data go public.</value>
        public MessageChangedAction Action
        {
            get
            {
                return this.action;
            }
        }

        /// <summary>
        /// Gets the messages added or changed since last download.
        /// </summary>
        /// <value>The added or changed messages.</value>
        public IEnumerable<SyritiaMessage> Messages
        {
            get
            {
                return this.messages;
            }
        }
    }
}
