namespace Syritia.Internal.Fdt.Container.XmlWrapper
{
    using Syritia.Fdt.Container.XmlWrapper;
    using Trace = Syritia.Fdt.Container.TraceWrapper;
    using System;
    using System.Resources;

    /// <summary>
    /// FDT Xml element that describes container element of Functions.
    /// </summary>
    [Serializable()]
    public abstract class Functions : AbstractBaseFunctions
    {
        #region Fields

        /// <summary>
        /// The name of the item.
        /// </summary>
        private string label;

        #endregion Fields

        #region Public Properties

        /// <summary>
        /// Gets the name of the item.
        /// </summary>
        /// <value>The label.</value>
        public string Label
        {
            get
            {
                Trace.WriteMessageToLogDebug(traceSource, resourceManager, "Property.Label.Get", System.Diagnostics.TraceEventType.Verbose);
                return this.label;
            }
        }

        #endregion Public Properties

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="Functions"/> class.
        /// </summary>
        /// <param name="resourceManager">The resource manager.</param>
        /// <param name="nodeId">The node id.</param>
        /// <param name="name">The name.</param>
        /// <param name="help">The help.</param>
        /// <param name="label">The label.</param>
        protected Functions(ResourceManager resourceManager, string nodeId, string name, string help, string label) : base(resourceManager, nodeId, name, help)
        {
            Trace.WriteMessageToLogDebug(traceSource, resourceManager, "Functions.Functions", name, "Placeholder.Help", help, "Placeholder.NodeId", nodeId, "Placeholder.Label", label, System.Diagnostics.TraceEventType.Verbose);

            if (label == null)
            {
                Trace.WriteMessageToLog(traceSource, this.resourceManager, "ArgumentNullException.Label", System.Diagnostics.TraceEventType.Error);
                throw new ArgumentNullException("label");
            }

            this.label = label;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Functions"/> class.
        /// </summary>
        /// <param name="functions">The functions.</param>
        protected Functions(Functions functions) : base(functions)
        {
            this.label = GetClonedString(functions.Label);
        }

        #endregion Constructors

        #region Public Methods

        /// <summary>
        /// Adds a specific FDT object as a new entry. 
        /// Supported items are <see cref="DtmFunction" />, <see cref="Document" /> and <see cref="DtmStandardFunction" />.
        /// </summary>
        /// <param name="entry">The element to be added.</param>
        public override void AddEntry(IAbstractBaseElement entry)
        {
            // A null entry throws NullReferenceException at the type check, not
            // ArgumentNullException.
            Trace.WriteMessageToLogDebug(traceSource, this.resourceManager, "Functions.AddEntry", System.Diagnostics.TraceEventType.Verbose);

            // The exact runtime type must match, so subclasses of these three types are not
            // accepted.
            if(entry.GetType().Equals(typeof(DtmFunction)) || entry.GetType().Equals(typeof(Document))
                || entry.GetType().Equals(typeof(DtmStandardFunction)))
            {
                // Any other entry type is dropped silently, with no exception and no log beyond
                // the trace above.
                functionEntries.Add(entry);
            }


            return;
        }

        #endregion Public Methods

    }
}
