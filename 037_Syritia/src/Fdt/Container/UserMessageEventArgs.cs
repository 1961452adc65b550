using System;
using System.Diagnostics;

namespace Syritia.Fdt.Container
{
    /// <summary>
    /// Defines information for user messages
    /// </summary>
    public class UserMessageEventArgs : EventArgs
    {
        private readonly string resourceId;
        private readonly TraceEventType logLevel;
        private readonly Uri helpUri;
        /// <summary>
        /// These are the arguments to be formatted into the text found under resourceId.
        /// </summary>
        private readonly object[] parameters;

        /// <summary>
        /// The parameters array is stored as given, so later changes by the caller are visible
        /// through Parameters.
        /// </summary>
        internal UserMessageEventArgs(string resourceIdentifier, TraceEventType logLevel, Uri helpUri, params object[] parameters)
        {
            this.resourceId = resourceIdentifier;
            this.logLevel = logLevel;
            this.helpUri = helpUri;
            this.parameters = parameters;
        }

        /// <summary>
        /// Gets resource id
        /// </summary>
        public string ResourceId
        {
            get
            {
                return this.resourceId;
            }
        }

        /// <summary>
        /// Gets log level
        /// </summary>
        public TraceEventType LogLevel
        {
            get
            {
                return this.logLevel;
            }
        }

        /// <summary>
        /// Gets the href that should be shown by clicking "learn more" link in message dialog window;
        /// </summary>
        public Uri HelpUri
        {
            get
            {
                return this.helpUri;
            }
        }

        /// <summary>
        /// Gets parameters to be used by message text
        /// </summary>
        public object[] Parameters
        {
            get
            {
                return this.parameters;
            }
        }
    }
}
