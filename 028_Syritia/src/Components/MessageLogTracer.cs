/*
 * Wraps an IMessageLog2 so that each message is first written to a System.Diagnostics trace source
 * and then passed to the wrapped log. Every public method calls Trace and then the matching
 * overload of the inner log with the same arguments. Formatted and localizable messages are turned
 * into final text only for the trace, while the inner log still receives the pattern or resource
 * identifier together with its parameters. Trace folds the severity into a TraceEventType, and
 * overloads without a severity trace as None.
 */
namespace Syritia.Components
{
    using System;
    using System.Diagnostics;
    using System.Globalization;

    /// <summary>
    /// A message log that writes every message into a trace source as well, then hands it on to
    /// the inner log. Localizable messages are traced in the text that the common resources give.
    /// </summary>
    public sealed class MessageLogTracer : IMessageLog2
    {
        /// <summary>
        /// The wrapped log; each call goes on to the overload that takes the same arguments.
        /// </summary>
        private readonly IMessageLog2 messageLog;
        /// <summary>
        /// May be null; Localize then uses the resource identifier itself as the format pattern.
        /// </summary>
        private readonly ICommonResourceService2 resourceService;
        private readonly TraceSource traceSource;

        /// <summary>
        /// Initializes a new instance of the <see cref="MessageLogTracer"/> class.
        /// </summary>
        /// <param name="messageLog">The log that receives the messages.</param>
        /// <param name="resourceService">The common resources for localizable messages.</param>
        /// <param name="traceSourceName">The name of the trace source.</param>
        public MessageLogTracer(IMessageLog2 messageLog, ICommonResourceService2 resourceService, string traceSourceName)
        {
            this.messageLog = messageLog;
            this.resourceService = resourceService;
            // With the default level Warning, Information and Verbose events are dropped unless
            // the application configuration sets a different switch for this source name.
            this.traceSource = new TraceSource(traceSourceName, SourceLevels.Warning);
        }

        public void Message(string messageText, Uri jumpUri, MessageSeverity severity)
        {
            // Tracing comes before forwarding, so the trace holds the message even when the inner
            // log throws.
            this.Trace(messageText, severity);
            this.messageLog.Message(messageText, jumpUri, severity);
        }

        public void Message(string messageText, MessageSeverity severity)
        {
            this.Trace(messageText, severity);
            this.messageLog.Message(messageText, severity);
        }

        public void Message(string messageText, Uri jumpUri)
        {
            // No severity is given, so None is traced, which Trace maps to Information.
            this.Trace(messageText, MessageSeverity.None);
            this.messageLog.Message(messageText, jumpUri);
        }

        public void Message(string messageText)
        {
            this.Trace(messageText, MessageSeverity.None);
            this.messageLog.Message(messageText);
        }

        public void Message(string messageText, object tag)
        {
            this.Trace(messageText, MessageSeverity.None);
            this.messageLog.Message(messageText, tag);
        }

        public void Message(string messageText, object tag, Uri jumpUri)
        {
            this.Trace(messageText, MessageSeverity.None);
            this.messageLog.Message(messageText, tag, jumpUri);
        }

        public void Message(string messageText, object tag, MessageSeverity severity)
        {
            this.Trace(messageText, severity);
            this.messageLog.Message(messageText, tag, severity);
        }

        public void Message(string messageText, object tag, Uri jumpUri, MessageSeverity severity)
        {
            this.Trace(messageText, severity);
            this.messageLog.Message(messageText, tag, jumpUri, severity);
        }

        public void Message(string messageText, object tag, Uri jumpUri, Uri helpUri, MessageSeverity severity)
        {
            this.Trace(messageText, severity);
            this.messageLog.Message(messageText, tag, jumpUri, helpUri, severity);
        }

        public void FormattedMessage(string messageText, params object[] parameters)
        {
            // The current-culture formatting is only for the trace; the inner log gets the raw
            // pattern and parameters and formats them itself. A pattern that string.Format rejects
            // throws here, before the inner log is called.
            this.Trace(string.Format(CultureInfo.CurrentCulture, messageText, parameters), MessageSeverity.None);
            this.messageLog.FormattedMessage(messageText, parameters);
        }

        public void FormattedMessage(string messageText, MessageSeverity severity, params object[] parameters)
        {
            this.Trace(string.Format(CultureInfo.CurrentCulture, messageText, parameters), severity);
            this.messageLog.FormattedMessage(messageText, severity, parameters);
        }

        public void FormattedMessage(string messageText, object tag, Uri jumpUri, Uri helpUri, MessageSeverity severity, params object[] parameters)
        {
            this.Trace(string.Format(CultureInfo.CurrentCulture, messageText, parameters), severity);
            this.messageLog.FormattedMessage(messageText, tag, jumpUri, helpUri, severity, parameters);
        }

        public void LocalizableMessage(string resourceIdentifier, params object[] parameters)
        {
            // The trace text comes from Localize, while the inner log still gets the resource
            // identifier and formats it its own way.
            this.Trace(this.Localize(resourceIdentifier, parameters), MessageSeverity.None);
            this.messageLog.LocalizableMessage(resourceIdentifier, parameters);
        }

        public void LocalizableMessage(string resourceIdentifier, MessageSeverity severity, params object[] parameters)
        {
            this.Trace(this.Localize(resourceIdentifier, parameters), severity);
            this.messageLog.LocalizableMessage(resourceIdentifier, severity, parameters);
        }

        public void LocalizableMessage(string resourceIdentifier, object tag, Uri jumpUri, Uri helpUri, MessageSeverity severity, params object[] parameters)
        {
            this.Trace(this.Localize(resourceIdentifier, parameters), severity);
            this.messageLog.LocalizableMessage(resourceIdentifier, tag, jumpUri, helpUri, severity, parameters);
        }

        private string Localize(string resourceIdentifier, object[] parameters)
        {
            // The pattern is read in the invariant culture, so trace text does not change with the
            // user's language; for example, with no resource service, identifier "X {0}" and
            // parameter 5 give "X 5".
            string pattern = this.resourceService != null ? this.resourceService.GetString(resourceIdentifier, CultureInfo.InvariantCulture) : resourceIdentifier;
            return string.Format(CultureInfo.InvariantCulture, pattern, parameters);
        }

        private void Trace(string text, MessageSeverity severity)
        {
            TraceEventType eventType;
            // Fatal, FatalError and Critical become Critical; Error, InternalError,
            // UnknownFileError and Assertion become Error; the four warning kinds become Warning;
            // Debug becomes Verbose.
            switch (severity)
            {
                case MessageSeverity.Fatal:
                case MessageSeverity.FatalError:
                case MessageSeverity.Critical:
                    eventType = TraceEventType.Critical;
                    break;
                case MessageSeverity.Error:
                case MessageSeverity.InternalError:
                case MessageSeverity.UnknownFileError:
                case MessageSeverity.Assertion:
                    eventType = TraceEventType.Error;
                    break;
                case MessageSeverity.HighWarning:
                case MessageSeverity.Warning:
                case MessageSeverity.Warning1:
                case MessageSeverity.Warning2:
                    eventType = TraceEventType.Warning;
                    break;
                case MessageSeverity.Debug:
                    eventType = TraceEventType.Verbose;
                    break;
                // None, Notification, Info, Information and Success land here as Information.
                default:
                    eventType = TraceEventType.Information;
                    break;
            }

            // The event id is always 0, so listeners can tell messages apart only by event type
            // and text.
            this.traceSource.TraceEvent(eventType, 0, text);
        }
    }
}
