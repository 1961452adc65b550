/*
 * Collects validation messages and counts them by severity. Each Report method formats its text
 * with the current culture and, when a context is given, prefixes the context's description
 * followed by "; ". It then passes the text to MessageReported subscribers and increments the
 * matching counter. The repair flag is fixed at construction and only exposed for the code running
 * the validation to read.
 */
using System;
using Syritia.Internal.ObjectStore.Model;
using System.Globalization;

namespace Syritia.Internal.ObjectStore.Model {
    /// <summary>
    /// Carries one reported message and its severity to MessageReported handlers.
    /// </summary>
    public class ValidationMessageEventArgs : EventArgs {
        
        String message;
        MessageType messageType;

        /// <summary>
        ///     The error message described by this event.
        /// </summary>
        public String Message {
            get { return message; }
        }
  
        /// <summary>
        ///     The MessageType of the ValidationError.
        /// </summary>
        public MessageType MessageType {
            get { return messageType; }
        }

        public ValidationMessageEventArgs(MessageType messageType, string message) {
            this.message = message;
            this.messageType = messageType;
        }
    }

    [Serializable]
    public class ValidationReport {
        /// <summary>
        /// Raised synchronously for each message before its counter is incremented, so a handler
        /// reading Errors does not yet see the current message counted.
        /// </summary>
        public event EventHandler<ValidationMessageEventArgs> MessageReported;

        private bool repair;
        /// <summary>
        /// Counters are incremented only by OnMessageOcurred. Any severity other than Error or
        /// Warning counts as information.
        /// </summary>
        private int information;
        private int warnings;
        private int errors;

        public bool Repair {
            get {
                return this.repair;
            }
        }

        /// <summary>
        /// The parameterless constructor leaves repair false.
        /// </summary>
        public ValidationReport() { }

        public ValidationReport(bool repair) {
            this.repair = repair;
        }

        public int Information {
            get {
                return this.information;
            }
        }

        public int Warnings {
            get {
                return this.warnings;
            }
        }

        public int Errors {
            get {
                return this.errors;
            }
        }
        
        public void ReportInformation(string format, params object[] args) {
            // The format string and args are combined with string.Format under the current
            // culture, so a format with unmatched braces throws FormatException.
            this.OnMessageOcurred(MessageType.Information, string.Format(CultureInfo.CurrentCulture, format, args));
        }

        public void ReportWarning(string format, params object[] args) {
            this.OnMessageOcurred(MessageType.Warning, string.Format(CultureInfo.CurrentCulture, format, args));
        }

        public void ReportError(string format, params object[] args) {
            this.OnMessageOcurred(MessageType.Error, string.Format(CultureInfo.CurrentCulture, format, args));
        }

        /// <summary>
        /// An AutomationObject argument binds to this overload rather than the object overload, so
        /// its description comes from ToString(true). A null object falls back to the plain message
        /// with no prefix.
        /// </summary>
        public void ReportInformation(AutomationObject obj, string format, params object[] args) {
            if (obj == null) {
                this.ReportInformation(format, args);
            } else {                
                // "; " is joined to the format before formatting, so the result is "<description>;
                // <message>", and the prefix itself is never parsed for placeholders.
                this.OnMessageOcurred(MessageType.Information, obj.ToString(true) + string.Format(CultureInfo.CurrentCulture, "; " + format, args));
            }
        }

        /// <summary>
        /// Used for any non-AutomationObject context, which is described with its own ToString().
        /// </summary>
        public void ReportInformation(object context, string format, params object[] args) {
            if (context == null) {
                this.ReportInformation(format, args);
            } else {
                this.OnMessageOcurred(MessageType.Information, (context != null ? context.ToString() : null) + string.Format(CultureInfo.CurrentCulture, "; " + format, args));
            }
        }

        public void ReportWarning(AutomationObject context, string format, params object[] args) {
            if (context == null) {
                this.ReportWarning(format, args);
            } else {                
                this.OnMessageOcurred(MessageType.Warning, context.ToString(true) + string.Format(CultureInfo.CurrentCulture, "; " + format, args));
            }
        }

        public void ReportWarning(object context, string format, params object[] args) {
            if (context == null) {
                this.ReportWarning(format, args);
            } else {
                this.OnMessageOcurred(MessageType.Warning, (context != null ? context.ToString() : null) + string.Format(CultureInfo.CurrentCulture, "; " + format, args));
            }
        }

        public void ReportError(AutomationObject obj, string format, params object[] args) {
            if (obj == null) {
                this.ReportError(format, args);
            } else {
                this.OnMessageOcurred(MessageType.Error, obj.ToString(true) + string.Format(CultureInfo.CurrentCulture, "; " + format, args));
            }
        }

        public void ReportError(object context, string format, params object[] args) {
            if (context == null) {
                this.ReportError(format, args);
            } else {
                this.OnMessageOcurred(MessageType.Error, (context != null ? context.ToString() : null) + string.Format(CultureInfo.CurrentCulture, "; " + format, args));
            }
        }

        private void OnMessageOcurred(MessageType messageType, string message) {
            // Handlers run on the caller's thread before the count changes. An exception thrown by
            // a handler prevents this message from being counted.
            if (this.MessageReported != null) {                
                this.MessageReported(this, new ValidationMessageEventArgs(messageType, message));
            }
            if (messageType == MessageType.Error) {
                ++this.errors;
            } else if (messageType == MessageType.Warning) {
                ++this.warnings;
            } else {
                ++this.information;
            }
        }

    }
}
