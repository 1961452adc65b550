namespace Syritia.Internal.Fdt.Container.XmlWrapper
{
    using System.Resources;
    using Syritia.Fdt.Container;
    using Syritia.Fdt.Container.XmlWrapper;
    using Trace = Syritia.Fdt.Container.TraceWrapper;
    using System;
    using System.Xml;

    /// <summary>
    /// FDT Xml element that describes external resource icons.
    /// </summary>
    /// <seealso cref="AbstractBaseElement" />
    /// <seealso cref="IFunctionIcon" />
    [Serializable()]
    public class FunctionIcon : AbstractBaseElement, IFunctionIcon
    {

        #region Fields

        /// <summary>
        /// The relative path to the external icon resource.
        /// </summary>
        private string path;

        #endregion Fields

        #region Public Properties

        /// <summary>
        /// Gets the relative path to the external icon resource.
        /// </summary>
        /// <value>The path to the external icon resource.</value>
        public string Path
        {
            get
            {
                Trace.WriteMessageToLogDebug(traceSource, resourceManager, "Property.Path.Get", System.Diagnostics.TraceEventType.Verbose);
                return this.path;
            }
        }

        #endregion Public Properties

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="FunctionIcon"/> class.
        /// </summary>
        /// <param name="resourceManager">The resource manager.</param>
        /// <param name="nodeId">The node id.</param>
        /// <param name="path">The relative path to the external icon resource.</param>
        public FunctionIcon(ResourceManager resourceManager, string nodeId, string path) : base(resourceManager, nodeId)
        {
            Trace.WriteMessageToLogDebug(traceSource, resourceManager, "FunctionIcon.FunctionIcon", path, "PlaceHolder.NodeId", nodeId, System.Diagnostics.TraceEventType.Verbose);

            // A missing resource manager is only warned about; the instance is still built and
            // later traces run without one.
            if (resourceManager == null)
            {
                Trace.WriteMessageToLog(traceSource, null, "ArgumentNullException.ResourceManager", System.Diagnostics.TraceEventType.Warning);
            }
            // The resource manager and nodeId are assigned again after the base constructor, so
            // this class sets them even if the base does not.
            this.resourceManager = resourceManager;

            // Only null is rejected; an empty path is accepted.
            if (path == null)
            {
                Trace.WriteMessageToLog(traceSource, resourceManager, "ArgumentNullException.Path", System.Diagnostics.TraceEventType.Error);
                throw new ArgumentNullException("path");
            }

            this.path = path;
            this.nodeId = nodeId;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FunctionIcon"/> class.
        /// </summary>
        /// <param name="functionIcon">The function icon.</param>
        public FunctionIcon(FunctionIcon functionIcon) : base(functionIcon)
        {
            this.path = GetClonedString(functionIcon.Path);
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
            return;
        }

        /// <summary>
        /// Returns a new object being a deep copy of this instance.
        /// </summary>
        /// <returns>New deep _copy of this instance.</returns>
        public override object Clone()
        {
            return new FunctionIcon(this);
        }

        #endregion Public Methods


        /// <summary>
        /// Writes the icon as the Icon element that XmlQuickAccess reads: its path and node id.
        /// </summary>
        public override void WriteInstanceToXml(XmlWriter xmlWriter)
        {
            xmlWriter.WriteStartElement("Icon");
            this.WriteBaseAttributes(xmlWriter);
            xmlWriter.WriteAttributeString("path", this.path);
            xmlWriter.WriteEndElement();
        }
    }
}
