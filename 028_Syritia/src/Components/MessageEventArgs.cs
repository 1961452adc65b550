namespace Syritia.Components
{
    using System;
    using System.Diagnostics.CodeAnalysis;

    /// <summary>
    /// Provides data for the MessageHandler.MessagesUpdated event.
    /// </summary>
    public sealed class MessageEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="MessageEventArgs"/> class.
        /// </summary>
        /// <param name="messageText">The message text.</param>
        /// <param name="tag">The tag.</param>
        /// <param name="jumpUri">The jump URI.</param>
        /// <param name="helpUir">The help URI.</param>
        /// <param name="severity">The severity.</param>
        internal MessageEventArgs(string messageText, Object tag, Uri jumpUri, Uri helpUir, MessageSeverity severity)
        {
            // The constructor is internal, so only this assembly creates these, and the private
            // setters keep every value fixed after construction. No argument is checked, so the
            // text, tag and URIs may each be null.
            MessageText = messageText;
            Tag = tag;
            JumpUri = jumpUri;
            HelpUri = helpUir;
            Severity = severity;
        }

        /// <summary>
        /// Gets the text of the message.
        /// </summary>
        /// <value>The message text.</value>
        public string MessageText { get; private set; }

        /// <summary>
        /// Gets the jump URI.
        /// </summary>
        /// <value>The jump URI.</value>
        public Uri JumpUri { get; private set; }

        /// <summary>
        /// Gets the help URI.
        /// </summary>
        /// <value>The help URI.</value>
        public Uri HelpUri { get; private set; }

        /// <summary>
        /// Gets the severity of the message.
        /// </summary>
        /// <value>The severity of the message.</value>
        public MessageSeverity Severity { get; private set; }

        /// <summary>
        /// Gets the tag belonging to this message.
        /// </summary>
        /// <value>The tag.</value>
        public Object Tag { get; private set; }
    }
}
