using System;
using System.Collections.Generic;
using System.Resources;
using System.Xml;
using Syritia.Fdt.Container.XmlWrapper;
using Syritia.Fdt.Container;

namespace Syritia.Internal.Fdt.Container.XmlWrapper
{
    /// <summary>
    /// Class for export from an IFdtChannelProxy object to its xml representation. It's a sub node of a Channel.
    /// </summary>
    public class ChannelSubNodes : AbstractBaseElement, IChannelSubNodes, ICloneable
    {
        #region Properties
        public IList<IDtmNode> DtmNodeList
        {
            get { return this.dtmNodeList; }
        }

        public IList<IStructuringNode> StructuringNodeList
        {
            get { return this.structuringNodeList; }
        }

        private IList<IDtmNode> dtmNodeList = new List<IDtmNode>();
        private IList<IStructuringNode> structuringNodeList = new List<IStructuringNode>();
        #endregion

        #region constructor(s)
        /// <summary>
        /// Default constructor.
        /// </summary>
        /// <param name="resourceManager">Resource manager to use for error localization.</param>
        /// <param name="channelProxy">Is7FdtChannelProxy object, that represents the channel.</param>
        public ChannelSubNodes(ResourceManager resourceManager, IFdtChannelProxy channelProxy)
            : base(resourceManager, ImportExportDocument.GetNextNodeId())
        {
            // Sorts the children into two lists. Every child that is not of type Dtm becomes a
            // structuring node.
            foreach (IProjectNode pn in channelProxy.Children)
            {
                if (pn.GetNodeType() == NodeType.Dtm)
                {
					IDtmProxy dtmProxy = pn as IDtmProxy;
					// A child marked as Dtm that does not implement IDtmProxy is skipped without
					// any message.
					if (null != dtmProxy)
					{
						this.dtmNodeList.Add(new DtmNode(resourceManager, dtmProxy));
					}
                }
                else
                {
                    this.structuringNodeList.Add(new StructuringNode(resourceManager, pn));
                }
            }
        }
        #endregion constructor(s)

        #region Interface implementations
        #region IXmlWritable implementation
        /// <summary>
        /// Writes the content of this instance to the XML file.
        /// </summary>
        /// <param name="xmlWriter">XmlWriter to use for writing this instance.</param>
        public override void WriteInstanceToXml(XmlWriter xmlWriter)
        {
            xmlWriter.WriteStartElement("ChannelSubNodes");
            base.WriteBaseAttributes(xmlWriter);
            // All DTM nodes are written before all structuring nodes, so the original order of the
            // children is lost.
            foreach (IDtmNode dtmNode in this.dtmNodeList)
            {
                dtmNode.WriteInstanceToXml(xmlWriter);
            }
            foreach (IStructuringNode structuringNode in this.structuringNodeList)
            {
                structuringNode.WriteInstanceToXml(xmlWriter);
            }
            xmlWriter.WriteEndElement();
        }
        #endregion IXmlWritable implementation

        #region ICloneable implementation
        public override object Clone()
        {
            throw new NotImplementedException();
        }
        #endregion ICloneable implementation
        #endregion Interface implementations
    }
}
