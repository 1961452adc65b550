namespace Syritia.Internal.Fdt.Container.XmlWrapper
{
    using System.Collections.Generic;
    using System.Resources;
    using Syritia.Fdt.Container;
    using Syritia.Fdt.Container.XmlWrapper;
    using Trace = Syritia.Fdt.Container.TraceWrapper;
    using System;
    using System.Xml;

    /// <summary>
    /// FDT Xml element that describes a possible collection of IDs.
    /// A collection has to contain at least one member.
    /// </summary>
    [Serializable()]
    public class FdtApplicationIds : AbstractBaseElement, IFdtApplicationIds
    {

        #region Fields

        /// <summary>
        /// A list of applicationIds.
        /// </summary>
        private readonly IList<IApplicationId> applicationIds;

        #endregion Fields

        #region Public Properties

        /// <summary>
        /// Gets the application ids.
        /// </summary>
        /// <value>The application ids. Has to contain at least one element.</value>
        public IList<IApplicationId> ApplicationIds
        {
            get
            {
                Trace.WriteMessageToLogDebug(traceSource, resourceManager, "Property.ApplicationIds.Get", System.Diagnostics.TraceEventType.Verbose);
                return this.applicationIds;
            }
        }

        #endregion Public Properties

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="FdtApplicationIds"/> class.
        /// </summary>
        /// <param name="resourceManager">The resource manager.</param>
        /// <param name="nodeId">The node id.</param>
        public FdtApplicationIds(ResourceManager resourceManager, string nodeId) : base(resourceManager, nodeId)
        {
            // Starts empty; entries come only from AddApplicationId or from the XML and copy
            // constructors, so a freshly built instance can break the "at least one member" rule
            // until one is added.
            this.applicationIds = new List<IApplicationId>();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FdtApplicationIds"/> class.
        /// </summary>
        /// <param name="resourceManager">The resource manager.</param>
        /// <param name="xmlReader">The _xml reader.</param>
        public FdtApplicationIds(ResourceManager resourceManager, XmlReader xmlReader) : base(resourceManager, xmlReader)
        {
            this.applicationIds = new List<IApplicationId>();
            // Only the nodeId attribute is taken here; any other attributes on this element are
            // not read by this constructor.
            this.nodeId = xmlReader.GetAttribute("nodeId");

            // Get a reader for reading the sub-tree of child nodes
            XmlReader subtreeReader = xmlReader.ReadSubtree();
            // The subtree reader and the outer reader share one position, so the checks below read
            // the current node through xmlReader while subtreeReader advances it.
            while (subtreeReader.Read())
            {
                // The start node is the FDTApplicationIds element itself, so only its direct child
                // elements match; each matching element is handed to ApplicationId to read.
                if (xmlReader.NodeType == XmlNodeType.Element
                    && subtreeReader.Depth == 1)
                {
                    this.applicationIds.Add(new ApplicationId(this.resourceManager, xmlReader));
                }
            }
            // Closing the subtree reader leaves the outer reader on the end of this element, so
            // the caller can carry on reading its siblings.
            subtreeReader.Close();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FdtApplicationIds"/> class.
        /// </summary>
        /// <param name="fdtApplicationIds">The FDT application ids.</param>
        public FdtApplicationIds(FdtApplicationIds fdtApplicationIds) : base(fdtApplicationIds)
        {
            this.applicationIds = new List<IApplicationId>();
            // Each entry is cloned so the copy and the source never share an application id
            // object.
            foreach (IApplicationId applicationId in fdtApplicationIds.ApplicationIds)
            {
                this.applicationIds.Add(applicationId.Clone() as IApplicationId);
            }
        }
        #endregion Constructors

        #region Public Methods

        /// <summary>
        /// Not supported; always throws a <see cref="NotSupportedException"/>.
        /// </summary>
        /// <param name="operationPhase">The operation phase.</param>
        /// <returns>Never returns.</returns>
        public string ReturnInstanceAsXml(OperationPhase operationPhase)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Adds an application id.
        /// </summary>
        /// <param name="applicationId">The application id to add.</param>
        public void AddApplicationId(IApplicationId applicationId)
        {
            // A null entry would make WriteInstanceToXml fail later, so it is refused at the point
            // of adding.
            if (applicationId == null)
            {
                Trace.WriteMessageToLog(traceSource, resourceManager, "ArgumentNullException.ApplicationId", System.Diagnostics.TraceEventType.Error);
                throw new ArgumentNullException("applicationId");
            }

            this.applicationIds.Add(applicationId);
        }

        /// <summary>
        /// Obsolete; does nothing.
        /// </summary>
        /// <param name="xmlTextWriter">The _xml text writer.</param>
        [Obsolete]
        public override void AddInstanceAsXmlTo(XmlTextWriter xmlTextWriter)
        {
            ;
        }

        /// <summary>
        /// Returns a new object being a deep copy of this instance.
        /// </summary>
        /// <returns>New deep _copy of this instance.</returns>
        public override object Clone()
        {
            return new FdtApplicationIds(this);
        }

        /// <summary>
        /// Writes the instance to the given XmlWriter.
        /// </summary>
        public override void WriteInstanceToXml(XmlWriter xmlWriter)
        {
            if (xmlWriter == null)
            {
                Trace.WriteMessageToLog(traceSource, resourceManager, "ArgumentNullException.XmlWriter", System.Diagnostics.TraceEventType.Error);
                throw new ArgumentNullException("xmlWriter");
            }

            // The element name carries the appId prefix literally, so the writer must already have
            // that prefix bound for the output to be well-formed.
            xmlWriter.WriteStartElement("appId:FDTApplicationIds");
            base.WriteBaseAttributes(xmlWriter);
            // With no entries the element is still written, empty except for the base attributes.
            if (this.applicationIds != null && this.applicationIds.Count > 0)
            {
                foreach (var applicationId in this.applicationIds)
                {
                    applicationId.WriteInstanceToXml(xmlWriter);
                }
            }
            xmlWriter.WriteEndElement();
        }

        #endregion Public Methods
    }
}
