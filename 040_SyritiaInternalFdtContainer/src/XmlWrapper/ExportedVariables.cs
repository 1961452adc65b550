using System;
using System.Diagnostics;
using System.Resources;
using System.Xml;
using Syritia.Fdt.Container;
using Syritia.Fdt.Container.XmlWrapper;

namespace Syritia.Internal.Fdt.Container.XmlWrapper
{
    /// <summary>
    /// Provides methods and properties for the <c>ExportedVariables</c> XML element.
    /// </summary>
    /// <remarks>
    /// <para>
    /// The <c>ExportedVariables</c> contains information about variables that shall be exported into a PNO.
    /// </para>
    /// <para>
    /// The FDT specification provides an XML schema for this element. A copy of the schema can be found within the WorkingDir folder.
    /// </para>
    /// <para>
    /// For more information about the XML structure of the project file, see the FDT standard 2.19.
    /// </para>
    /// </remarks>
    [Serializable]
    public class ExportedVariables : AbstractBaseElement, IExportedVariables
    {
        #region property variables

        /// <summary>
        /// The <see cref="IDtmVariables"/> which contains the exported variables
        /// </summary>
        private IDtmVariables dtmVariables;

        #endregion property variables

        #region properties

        /// <summary>
        /// Gets and sets the exported variables.
        /// </summary>
        /// <value>
        /// The exported variables.
        /// </value>
        public IDtmVariables DtmVariables
        {
            get
            {
                TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.DtmVariables.Get", TraceEventType.Verbose);
                return dtmVariables;
            }

            set
            {
                TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.DtmVariables.Set", TraceEventType.Verbose);
                dtmVariables = value;
            }
        }

        #endregion properties

        #region constructors

        /// <summary>
        /// Constructor for the <c>ExportedVariables</c> XML element.
        /// </summary>
        /// <param name="resourceManager">
        /// The <see cref="ResourceManager"/> instance which contains this instance.
        /// If you specifieds the value as null, you should override static methods GetOrganisationString, GetOrganisationCode and GetOrganisationResource of Proxies class, otherwise default organisation resources will be used for this instance.
        /// </param>
        /// <param name="nodeId">
        /// The node identifier of the enclosing node.
        /// </param>
        /// <param name="dtmVariables">
        /// The <see cref="IDtmVariables"/> which contains the exported variables.
        /// </param>
        public ExportedVariables(ResourceManager resourceManager, string nodeId, IDtmVariables dtmVariables)
            : base(resourceManager, nodeId)
        {
            this.dtmVariables = dtmVariables;

            if (this.dtmVariables == null)
            {
                TraceWrapper.WriteMessageToLog(traceSource, this.resourceManager, "ArgumentNullException.DtmVariables", TraceEventType.Error);
                throw new ArgumentNullException("dtmVariables");
            }
        }

        /// <summary>
        /// Constructor for the <c>ExportedVariables</c> XML element.
        /// </summary>
        /// <param name="resourceManager">
        /// The <see cref="ResourceManager"/> instance which contains this instance.
        /// If you specifieds the value as null, you should override static methods GetOrganisationString, GetOrganisationCode and GetOrganisationResource of Proxies class, otherwise default organisation resources will be used for this instance.
        /// </param>
        /// <param name="xmlReader">
        /// The <see cref="XmlReader"/> instance containing the <c>ExportedVariables</c> XML element.
        /// <para>
        /// The reader shall be positioned on the <c>ExportedVariables</c> XML element (e.g. on XmlNodeType.Element).
        /// </para>
        /// </param>
        public ExportedVariables(ResourceManager resourceManager, XmlReader xmlReader)
            : base(resourceManager, xmlReader)
        {
            // Every fdt:DtmVariables under this element is parsed; if several appear, only the
            // last one read is kept.
            XmlReader xmlSubtreeReader = xmlReader.ReadSubtree();

            while (xmlSubtreeReader.Read())
            {
                if (xmlReader.NodeType == XmlNodeType.Element && xmlReader.Name == "fdt:DtmVariables")
                {
                    // The nested reader advances through that child's subtree, so its own nested
                    // fdt:DtmVariables are not seen again by this loop.
                    dtmVariables = new DtmVariables(this.resourceManager, xmlReader);
                }
            }

            xmlSubtreeReader.Close();

            // Unlike DtmVariables, this check runs outside any catch, so XML without a
            // DtmVariables child makes construction fail.
            if (dtmVariables == null)
            {
                TraceWrapper.WriteMessageToLog(traceSource, this.resourceManager, "DtmVariables", TraceEventType.Error);
                throw new ArgumentNullException("dtmVariables");
            }
        }

        /// <summary>
        /// Copy constructor for the <c>ExportedVariables</c> XML element.
        /// </summary>
        /// <param name="exportedVariables">
        /// The copy source.
        /// </param>
        public ExportedVariables(ExportedVariables exportedVariables)
            : base(exportedVariables)
        {
            // The copy holds a clone of the variables, not the same object; a null or
            // non-IDtmVariables clone result leaves the field null.
            dtmVariables = exportedVariables.DtmVariables.Clone() as IDtmVariables;
        }

        #endregion constructors

        #region methods

        /// <summary>
        /// Retruns a copy of the current instance.
        /// </summary>
        /// <returns>Copied instance.</returns>
        public override object Clone()
        {
            return new ExportedVariables(this);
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

            // The element name is written without a prefix, while the child is written in the fdt
            // namespace.
            xmlWriter.WriteStartElement("ExportedVariables");
            WriteBaseAttributes(xmlWriter);
            dtmVariables.WriteInstanceToXml(xmlWriter);
            xmlWriter.WriteEndElement();
        }

        #endregion methods
    }
}
