using System;
using System.Diagnostics;
using System.Resources;
using System.Xml;
using Syritia.Fdt.Container;
using Syritia.Fdt.Container.XmlWrapper;

namespace Syritia.Internal.Fdt.Container.XmlWrapper
{
    /// <summary>
    /// Provides methods and properties for the <c>FDT</c> XML element.
    /// </summary>
    /// <remarks>
    /// <para>
    /// The <c>FDT</c> element provides the FdtApplicationIds element.
    /// </para>
    /// <para>
    /// The FDT specification provides an XML schema for this element. A copy of the schema can be found within the WorkingDir folder.
    /// </para>
    /// <para>
    /// For more information about the XML structure of the project file, see the FDT standard 2.20.
    /// </para>
    /// </remarks>
    [Serializable]
    public class FdtApplicationId : AbstractBaseElement
    {
        #region property variables

        /// <summary>
        /// The <see cref="IFdtApplicationIds"/> for the <see cref="FdtApplicationId"/>.
        /// </summary>
        private readonly IFdtApplicationIds fdtApplicationIds;

        #endregion property variables

        #region properties

        /// <summary>
        /// Gets the <see cref="IFdtApplicationIds"/> for the <see cref="FdtApplicationId"/>.
        /// </summary>
        /// <value>
        /// The <see cref="IFdtApplicationIds"/> for the <see cref="FdtApplicationId"/>.
        /// </value>
        public IFdtApplicationIds FdtApplicationIds
        {
            get
            {
                TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.FdtApplicationIds.Get", TraceEventType.Verbose);
                return fdtApplicationIds;
            }
        }

        #endregion properties

        #region constructors

        /// <summary>
        /// Constructor for the <c>FDT</c> XML element.
        /// </summary>
        /// <param name="resourceManager">
        /// The <see cref="ResourceManager"/> instance which contains this instance.
        /// If you specifieds the value as null, you should override static methods GetOrganisationString, GetOrganisationCode and GetOrganisationResource of Proxies class, otherwise default organisation resources will be used for this instance.
        /// </param>
        /// <param name="nodeId">
        /// The node identifier of the enclosing node.
        /// </param>
        /// <param name="fdtApplicationIds">
        /// The FdtApplicationIds of the FdtApplicationId.
        /// </param>
        public FdtApplicationId(ResourceManager resourceManager, string nodeId, IFdtApplicationIds fdtApplicationIds)
            : base(resourceManager, nodeId)
        {
            this.fdtApplicationIds = fdtApplicationIds;

            if (this.fdtApplicationIds == null)
            {
                TraceWrapper.WriteMessageToLog(traceSource, this.resourceManager, "ArgumentNullException.FdtApplicationIds", TraceEventType.Error);
                throw new ArgumentNullException("fdtApplicationIds");
            }
        }

        /// <summary>
        /// Constructor for the <c>FDT</c> XML element.
        /// </summary>
        /// <param name="resourceManager">
        /// The <see cref="ResourceManager"/> instance which contains this instance.
        /// If you specifieds the value as null, you should override static methods GetOrganisationString, GetOrganisationCode and GetOrganisationResource of Proxies class, otherwise default organisation resources will be used for this instance.
        /// </param>
        /// <param name="xmlReader">
        /// The <see cref="XmlReader"/> instance containing the <c>FDT</c> XML element.
        /// <para>
        /// The reader shall be positioned on the <c>FDT</c> XML element (e.g. on XmlNodeType.Element).
        /// </para>
        /// </param>
        public FdtApplicationId(ResourceManager resourceManager, XmlReader xmlReader)
            : base(resourceManager, xmlReader)
        {
            // The node identifier is read again from this element's own nodeId attribute after the
            // base constructor has run.
            nodeId = xmlReader.GetAttribute("nodeId");
            XmlReader xmlSubtreeReader = xmlReader.ReadSubtree();

            while (xmlSubtreeReader.Read())
            {
                // The FDTApplicationIds name is matched by its local name, ignoring any prefix; if it
                // appears more than once only the last one is kept.
                if (xmlReader.NodeType == XmlNodeType.Element && xmlReader.LocalName == "FDTApplicationIds")
                {
                    // No error is raised when no FDTApplicationIds element is found, so the field
                    // can stay null after reading, and Clone and WriteInstanceToXml would then
                    // fail.
                    fdtApplicationIds = new FdtApplicationIds(this.resourceManager, xmlReader);
                }
            }

            xmlSubtreeReader.Close();
        }

        /// <summary>
        /// Copy constructor for the <c>FDT</c> XML element.
        /// </summary>
        /// <param name="fdtApplicationId">
        /// The copy source.
        /// </param>
        public FdtApplicationId(FdtApplicationId fdtApplicationId)
            : base(fdtApplicationId)
        {
            // The application IDs are cloned so the copy does not share them with the source.
            fdtApplicationIds = fdtApplicationId.FdtApplicationIds.Clone() as IFdtApplicationIds;
        }

        #endregion constructors

        #region methods

        /// <summary>
        /// Retruns a copy of the current instance.
        /// </summary>
        /// <returns>Copied instance.</returns>
        public override object Clone()
        {
            return new FdtApplicationId(this);
        }

        /// <summary>
        /// Writes the current object as an XML element.
        /// </summary>
        /// <param name="xmlWriter">
        /// The <see cref="XmlWriter"/> the object will be written to.
        /// </param>
        public override void WriteInstanceToXml(XmlWriter xmlWriter)
        {
            if (xmlWriter == null)
            {
                TraceWrapper.WriteMessageToLog(traceSource, resourceManager, "ArgumentNullException.XmlWriter", TraceEventType.Error);
                throw new ArgumentNullException("xmlWriter");
            }

            // Only the base attributes and the single FDTApplicationIds child are written under
            // the FDT element.
            xmlWriter.WriteStartElement("FDT");
            WriteBaseAttributes(xmlWriter);
            fdtApplicationIds.WriteInstanceToXml(xmlWriter);
            xmlWriter.WriteEndElement();
        }

        #endregion methods
    }
}
