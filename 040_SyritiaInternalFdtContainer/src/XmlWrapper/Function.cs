namespace Syritia.Internal.Fdt.Container.XmlWrapper
{
    using System.Resources;

    using Syritia.Fdt.Container;
    using Syritia.Fdt.Container.XmlWrapper;
    using Trace = Syritia.Fdt.Container.TraceWrapper;
    using System;
    using System.Xml;

    /// <summary>
    /// FDT Xml element that describes a class of function.
    /// </summary>
    [Serializable()]
    public abstract class Function : AbstractBaseFunction
    {
        #region Fields

        /// <summary>
        /// A collection of application ids that the functions works with.
        /// </summary>
        internal IFdtApplicationIds fdtApplicationIds;

        /// <summary>
        /// Label name of the functions.
        /// </summary>
        internal string label;

        /// <summary>
        /// Optional id of the function.
        /// </summary>
        internal int functionId;

        /// <summary>
        /// Determines whether the function can be printed or not.
        /// </summary>
        internal bool printable;

        /// <summary>
        /// Determines whether the function has the ability to be resizable or not.
        /// </summary>
        internal bool resizable;

        #endregion Fields

        #region Public Properties

        /// <summary>
        /// Gets a collection of application ids that the function works with.
        /// </summary>
        /// <value>The FDT application ids.</value>
        public IFdtApplicationIds FdtApplicationIds
        {
            get
            {
                Trace.WriteMessageToLogDebug(traceSource, resourceManager, "Property.FdtApplicationIds.Get", System.Diagnostics.TraceEventType.Verbose);
                return this.fdtApplicationIds;
            }
        }

        /// <summary>
        /// Gets the label name of the functions.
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

        /// <summary>
        /// Gets the optional id of the function.
        /// </summary>
        /// <value>The function id.</value>
        public int FunctionId
        {
            get
            {
                Trace.WriteMessageToLogDebug(traceSource, resourceManager, "Property.FunctionId.Get", System.Diagnostics.TraceEventType.Verbose);
                return this.functionId;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is printable.
        /// </summary>
        /// <value><c>true</c> if printable; otherwise, <c>false</c>.</value>
        public bool Printable
        {
            get
            {
                Trace.WriteMessageToLogDebug(traceSource, resourceManager, "Property.Printable.Get", System.Diagnostics.TraceEventType.Verbose);
                return this.printable;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this <see cref="Function"/> is resizable.
        /// </summary>
        /// <value><c>true</c> if resizable; otherwise, <c>false</c>.</value>
        public bool Resizable
        {
            get
            {
                Trace.WriteMessageToLogDebug(traceSource, resourceManager, "Property.Resizable.Get", System.Diagnostics.TraceEventType.Verbose);
                return this.resizable;
            }
        }

        #endregion Public Properties

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="Function"/> class.
        /// </summary>
        /// <param name="resourceManager">The resource manager.</param>
        /// <param name="nodeId">The node id.</param>
        /// <param name="name">The name.</param>
        /// <param name="help">The help.</param>
        /// <param name="label">The label of the function.</param>
        /// <param name="functionId">The id of the function.</param>
        /// <param name="printable">Determines whether the function can be printed or not.</param>
        /// <param name="resizable">Determines whether the function has the ability to be resizable or not.</param>
        /// <param name="fdtApplicationIds">The collection of application ids the function is usable with.</param>
        protected Function(
            ResourceManager resourceManager,
            string nodeId,
            string name,
            string help,
            string label,
            int functionId,
            bool printable,
            bool resizable,
            IFdtApplicationIds fdtApplicationIds) : base(resourceManager, nodeId, name, help)
        {
            // All constructor arguments are traced before validation, so a call that later fails
            // still leaves them in the log.
            Trace.WriteMessageToLog(traceSource, resourceManager, "AbstractBaseFunctions.AbstractBaseFunctions", name, 
                "Placeholder.Help", help,
                "Placeholder.Label", label,
                "Placeholder.NodeId", nodeId,
                "Placeholder.FunctionId", functionId.ToString(),
                "Placeholder.Printable", printable.ToString(), 
                "Placeholder.Resizable", resizable.ToString(), System.Diagnostics.TraceEventType.Verbose);            

            // Only the label is checked; a null application id collection is accepted here but
            // makes the copy constructor throw.
            if (label == null)
            {
                Trace.WriteMessageToLogDebug(traceSource, resourceManager, "ArgumentNullException.Label", System.Diagnostics.TraceEventType.Error);
                throw new ArgumentNullException("label");
            }

            this.label = label;
            // The application id collection is shared with the caller, not copied.
            this.fdtApplicationIds = fdtApplicationIds;
            this.functionId = functionId;
            this.printable = printable;
            this.resizable = resizable;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Function"/> class.
        /// </summary>
        /// <param name="function">The function.</param>
        protected Function(Function function) : base(function)
        {
            // The clone is cast to the concrete FdtApplicationIds, so another implementation of
            // IFdtApplicationIds ends up as null in the copy.
            this.fdtApplicationIds = function.fdtApplicationIds.Clone() as FdtApplicationIds;
            this.label = GetClonedString(function.Label);
            this.functionId = function.FunctionId;
            this.printable = function.Printable;
            this.resizable = function.Resizable;
        }
        #endregion Constructors

        #region Public Methods

        /// <summary>
        /// Obsolete; does nothing.
        /// </summary>
        /// <param name="xmlTextWriter">The _xml text writer.</param>
        [Obsolete]
        public override void AddInstanceAsXmlTo(XmlTextWriter xmlTextWriter)
        {
            ;
        }

        #endregion Public Methods

    }
}
