/*
 * Turns a channel proxy into an export-only XML node. The constructor copies the proxy's tag, name
 * and system tag, builds version information and a channel type from the proxy's name, vendor and
 * version, and builds sub nodes from the proxy's children. Node ids come from
 * ImportExportDocument.GetNextNodeId in a fixed order: this node first, then the version
 * information, the channel type and the sub nodes. WriteInstanceToXml then emits one ChannelNode
 * element holding these values. There is no reading constructor, and cloning throws.
 */
using System;
using System.Resources;
using System.Xml;
using Syritia.Fdt.Container.XmlWrapper;
using Syritia.Fdt.Container;
using System.Xml.Serialization;

namespace Syritia.Internal.Fdt.Container.XmlWrapper
{
    /// <summary>
    /// Class for export from an IFdtChannelProxy object to its xml representation.
    /// </summary>
    public class ChannelNode : AbstractBaseElement, IChannelNode, ICloneable
    {
        #region Properties
        private string frameApplicationTag;
        public string FrameApplicationTag
        {
            get { return frameApplicationTag; }
        }

        private string label;
        public string Label
        {
            get { return label; }

        }

        private string tag;
        public string Tag
        {
            get { return tag; }
        }

        private string id;
        public string Id
        {
            get { return id; }
        }

        private IFdtChannelType fdtChannelType;
        public IFdtChannelType FdtChannelType
        {
            get { return fdtChannelType; }
        }

        private IChannelSubNodes channelSubNodes;
        public IChannelSubNodes ChannelSubNodes
        {
            get { return channelSubNodes; }
        }
        #endregion

        #region constructor(s)
        /// <summary>
        /// Default constructor.
        /// </summary>
        /// <param name="resourceManager">Resource manager to use for error localization.</param>
        /// <param name="channelProxy">Is7FdtChannelProxy object, that represents the channel.</param>
        public ChannelNode(ResourceManager resourceManager, IFdtChannelProxy channelProxy)
            : base(resourceManager, ImportExportDocument.GetNextNodeId())
        {
            // The frame application tag stays null when the proxy has no IdTag, and the writer
            // then omits the attribute.
            if (channelProxy.IdTag != null)
            {
                frameApplicationTag = channelProxy.IdTag.ToString();
            }
            // The proxy's Name supplies the label, the id and the version information's name.
            label = channelProxy.Name;
            tag = channelProxy.SystemTag;
            id = channelProxy.Name;
            IVersionInformation chVersionInfo = new VersionInformation(resourceManager, ImportExportDocument.GetNextNodeId(), true, true, channelProxy.Name, channelProxy.Vendor, channelProxy.Version, null, null);
            this.fdtChannelType = new FdtChannelType(resourceManager, ImportExportDocument.GetNextNodeId(), chVersionInfo, null, null);
            this.channelSubNodes = new ChannelSubNodes(resourceManager, channelProxy);
        }
        #endregion constructor(s)

        #region Methods
        #endregion

        #region Interface implementations
        #region IXmlWritable implementation
        /// <summary>
        /// Writes the content of this instance to the XML file.
        /// </summary>
        /// <param name="xmlWriter">XmlWriter to use for writing this instance.</param>
        public override void WriteInstanceToXml(XmlWriter xmlWriter)
        {
            xmlWriter.WriteStartElement("ChannelNode");
            this.WriteBaseAttributes(xmlWriter);
            // Skipped for null and for an empty string, so an IdTag whose text is empty also
            // produces no attribute.
            if (!String.IsNullOrEmpty(this.frameApplicationTag))
            {
                xmlWriter.WriteAttributeString("frameApplicationTag", this.frameApplicationTag);
            }
            xmlWriter.WriteAttributeString("label", this.label);
            // Both attributes use the fdt prefix bound to the x-schema:FDTDataTypesSchema.xml
            // namespace, unlike label and frameApplicationTag, which have no namespace.
            xmlWriter.WriteAttributeString("fdt", "tag", "x-schema:FDTDataTypesSchema.xml", this.tag);
            xmlWriter.WriteAttributeString("fdt", "id", "x-schema:FDTDataTypesSchema.xml", this.id);
            // The channel type is written as the first child element, before the sub nodes.
            this.fdtChannelType.WriteInstanceToXml(xmlWriter);
            if (this.channelSubNodes != null)
            {
                this.channelSubNodes.WriteInstanceToXml(xmlWriter);
            }
            xmlWriter.WriteEndElement();
        }
        #endregion IXmlWritable implementation

        #region ICloneable implementation
        public override object Clone()
        {
            // A ChannelNode can't be copied; calling Clone always throws.
            throw new NotImplementedException();
        }
        #endregion ICloneable implementation
        #endregion Interface implementations
    }
}
