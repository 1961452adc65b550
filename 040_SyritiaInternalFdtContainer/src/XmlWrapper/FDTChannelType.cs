/*
 * Wraps a channel type description made of a required version information element, an optional
 * gateway bus category GUID and an optional status channel flag. An instance comes from explicit
 * values, from an XmlReader positioned on the element, or as a deep copy. WriteInstanceToXml
 * writes it back as an FDTChannelType element: the optional values become attributes and the
 * version information becomes the nested child. Neither the value constructor nor the XML
 * constructor finishes without version information, which the copy constructor and the writer
 * dereference unconditionally. Most accessors emit a verbose trace through TraceWrapper before
 * touching the field.
 */
namespace Syritia.Internal.Fdt.Container.XmlWrapper
{
    using System;
    using System.Diagnostics;
    using System.Resources;
    using System.Xml;

    using Syritia.Fdt.Container;
    using Syritia.Fdt.Container.XmlWrapper;

    /// <summary>
    /// FDTChannelType
    /// </summary>
    [Serializable]
    public class FdtChannelType : AbstractBaseElement, IFdtChannelType
    {
        /// <summary>
        /// versionInformation
        /// </summary>
        private IVersionInformation versionInformation;

        /// <summary>
        /// gatewayBusCategory
        /// </summary>
        private Guid? gatewayBusCategory;

        /// <summary>
        /// statusChannel
        /// </summary>
        private bool? statusChannel;

        /// <summary>
        /// Gets or sets VersionInformation.
        /// </summary>
        /// <value>versionInformation.</value>
        public IVersionInformation VersionInformation
        {
            get
            {
                return this.versionInformation;
            }

            set
            {
                TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.VersionInformation.Set", TraceEventType.Verbose);

                this.versionInformation = value;
            }
        }

        /// <summary>
        /// Gets or sets GatewayBusCategory.
        /// </summary>
        /// <value>gatewayBusCategory.</value>
        public Guid? GatewayBusCategory
        {
            get
            {
                TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.GatewayBusCategory.Get", TraceEventType.Verbose);

                return this.gatewayBusCategory;
            }

            set
            {
                TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.GatewayBusCategory.Set", TraceEventType.Verbose);

                this.gatewayBusCategory = value;
            }
        }

        /// <summary>
        /// Gets or sets StatusChannel.
        /// </summary>
        /// <value>statusChannel.</value>
        public bool? StatusChannel
        {
            get
            {
                TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.StatusChannel.Get", TraceEventType.Verbose);

                return this.statusChannel;
            }

            set
            {
                TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.StatusChannel.Set", TraceEventType.Verbose);

                this.statusChannel = value;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FdtChannelType" /> class.
        /// </summary>
        /// <param name="resourceManager">resourceManager.</param>
        /// <param name="nodeId">nodeId.</param>
        /// <param name="versionInformation">versionInformation.</param>
        /// <param name="gatewayBusCategory">gatewayBusCategory.</param>
        /// <param name="statusChannel">statusChannel.</param>
        public FdtChannelType(ResourceManager resourceManager, string nodeId, IVersionInformation versionInformation, Guid? gatewayBusCategory, bool? statusChannel)
            : base(resourceManager, nodeId)
        {
            this.versionInformation = versionInformation;
            // The argument is stored first and then checked. A null value is logged as an error
            // through the resource manager and turned into ArgumentNullException, so the object is
            // never returned without version information.
            if (this.versionInformation == null)
            {
                TraceWrapper.WriteMessageToLog(traceSource, this.resourceManager, "ArgumentNullException.VersionInformation", TraceEventType.Error);
                throw new ArgumentNullException("versionInformation");
            }

            // Both optional values may be null; null means WriteInstanceToXml leaves the matching
            // attribute out.
            this.gatewayBusCategory = gatewayBusCategory;
            this.statusChannel = statusChannel;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FdtChannelType" /> class.
        /// </summary>
        /// <param name="resourceManager">resourceManager.</param>
        /// <param name="xmlReader">xmlReader.</param>
        public FdtChannelType(ResourceManager resourceManager, XmlReader xmlReader)
            : base(resourceManager, xmlReader)
        {
            try
            {
                // Attributes are read while the reader still sits on the element itself, before
                // the subtree loop moves it onto child nodes.
                string temp = xmlReader.GetAttribute("gatewayBusCategory");

                if (!String.IsNullOrEmpty(temp))
                {
                    // An empty or missing attribute leaves the category null. A value that is not
                    // a valid GUID string makes the Guid constructor throw FormatException, which
                    // the ArgumentNullException handler below does not catch.
                    this.gatewayBusCategory = new Guid(temp);
                }

                temp = xmlReader.GetAttribute("statusChannel");
                if (!String.IsNullOrEmpty(temp))
                {
                    // XmlConvert.ToBoolean accepts the XML Schema forms true, false, 1 and 0;
                    // anything else throws FormatException out of the constructor.
                    this.statusChannel = XmlConvert.ToBoolean(temp);
                }

                // The subtree reader shares its position with xmlReader, so each subTree.Read
                // moves xmlReader too and the checks below can test xmlReader directly.
                XmlReader subTree = xmlReader.ReadSubtree();
                while (subTree.Read())
                {
                    if (xmlReader.NodeType == XmlNodeType.Element)
                    {
                        switch (xmlReader.Name)
                        {
                            // Both the prefixed and the unprefixed child name are matched because
                            // Name includes any prefix; a repeated child replaces the earlier one.
                            case "fdt:VersionInformation":
                            case "VersionInformation":
                            this.versionInformation = new VersionInformation(this.resourceManager, xmlReader);
                            break;
                            default:
                            break;
                        }
                    }
                }

                // Closing the subtree reader leaves xmlReader on the end of this element, so a
                // caller's loop resumes after it.
                subTree.Close();
                // Without a VersionInformation child the catch below logs and rethrows, so no
                // instance is built that would fail in WriteInstanceToXml or the copy constructor.
                if (this.versionInformation == null)
                {
                    throw new ArgumentNullException("versionInformation");
                }
            }
            catch (ArgumentNullException argumentNullException)
            {
                // The message is logged without a resource manager and rethrown with throw, which
                // keeps the original stack trace.
                TraceWrapper.WriteMessageToLog(traceSource, null, "ArgumentNullException", argumentNullException.Message, TraceEventType.Error);
                throw;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FdtChannelType" /> class.
        /// </summary>
        /// <param name="fdtChannelType">fdtChannelType.</param>
        public FdtChannelType(FdtChannelType fdtChannelType)
            : base(fdtChannelType)
        {
            // The copy constructor relies on VersionInformation being set.
            this.versionInformation = fdtChannelType.VersionInformation.Clone() as IVersionInformation;

            // The nullable GUID and flag are value types and copy by assignment; only the version
            // information needs Clone to avoid sharing.
            this.gatewayBusCategory = fdtChannelType.GatewayBusCategory;
            this.statusChannel = fdtChannelType.StatusChannel;
        }

        /// <summary>
        /// Clone Method to create deep copy of FdtChannelType instance
        /// </summary>
        /// <returns>FdtChannelType object</returns>
        public override object Clone()
        {
            return new FdtChannelType(this);
        }

        /// <summary>
        /// WriteInstanceToXml
        /// </summary>
        /// <param name="xmlWriter">xmlWriter</param>
        public override void WriteInstanceToXml(XmlWriter xmlWriter)
        {
            // A null writer is logged and rejected before anything is written.
            if (xmlWriter == null)
            {
                TraceWrapper.WriteMessageToLog(traceSource, resourceManager, "ArgumentNullException.XmlWriter", TraceEventType.Error);
                throw new ArgumentNullException("xmlWriter");
            }

            xmlWriter.WriteStartElement("FDTChannelType");

            if (this.gatewayBusCategory != null)
            {
                // The Guid is formatted as 32 hex digits in hyphenated groups, a form the Guid
                // constructor in the XML constructor reads back.
                xmlWriter.WriteAttributeString("gatewayBusCategory", this.gatewayBusCategory.ToString());
            }

            if (this.statusChannel != null)
            {
                // XmlConvert writes lowercase true or false, which is what XmlConvert.ToBoolean
                // parses on read.
                xmlWriter.WriteAttributeString("statusChannel", XmlConvert.ToString(this.statusChannel.Value));
            }

            // Attributes must be written before this child, since XmlWriter cannot add attributes
            // once element content has started.
            this.versionInformation.WriteInstanceToXml(xmlWriter);

            xmlWriter.WriteEndElement();
        }
    }
}
