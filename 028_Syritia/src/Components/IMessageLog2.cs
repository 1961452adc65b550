namespace Syritia.Components
{
    using System;

    /// <summary>
    /// A message log of the output window: one tab or category of it.
    /// </summary>
    public interface IMessageLog2
    {
        /// <summary>Writes a message with a jump target and a severity.</summary>
        void Message(string messageText, Uri jumpUri, MessageSeverity severity);

        /// <summary>Writes a message with a severity.</summary>
        void Message(string messageText, MessageSeverity severity);

        /// <summary>Writes a message with a jump target.</summary>
        void Message(string messageText, Uri jumpUri);

        /// <summary>Writes a message.</summary>
        void Message(string messageText);

        /// <summary>Writes a message with a tag.</summary>
        void Message(string messageText, object tag);

        /// <summary>Writes a message with a tag and a jump target.</summary>
        void Message(string messageText, object tag, Uri jumpUri);

        /// <summary>Writes a message with a tag and a severity.</summary>
        void Message(string messageText, object tag, MessageSeverity severity);

        /// <summary>Writes a message with a tag, a jump target and a severity.</summary>
        void Message(string messageText, object tag, Uri jumpUri, MessageSeverity severity);

        /// <summary>Writes a message with a tag, a jump target, a help target and a severity.</summary>
        void Message(string messageText, object tag, Uri jumpUri, Uri helpUri, MessageSeverity severity);

        /// <summary>Writes a message formatted from a pattern and its parameters.</summary>
        void FormattedMessage(string messageText, params object[] parameters);

        /// <summary>Writes a message formatted from a pattern and its parameters, with a severity.</summary>
        void FormattedMessage(string messageText, MessageSeverity severity, params object[] parameters);

        /// <summary>Writes a formatted message with a tag, targets and a severity.</summary>
        void FormattedMessage(string messageText, object tag, Uri jumpUri, Uri helpUri, MessageSeverity severity, params object[] parameters);

        /// <summary>Writes a message whose pattern is read from the common resources.</summary>
        void LocalizableMessage(string resourceIdentifier, params object[] parameters);

        /// <summary>Writes a message whose pattern is read from the common resources, with a severity.</summary>
        void LocalizableMessage(string resourceIdentifier, MessageSeverity severity, params object[] parameters);

        /// <summary>Writes a message whose pattern is read from the common resources, with a tag, targets and a severity.</summary>
        void LocalizableMessage(string resourceIdentifier, object tag, Uri jumpUri, Uri helpUri, MessageSeverity severity, params object[] parameters);
    }
}
