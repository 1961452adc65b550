using System;
using System.Collections.Generic;
using System.Resources;
using System.Xml;
using Syritia.Fdt.Container;
using Syritia.Fdt.Container.XmlWrapper;

namespace Syritia.Internal.Fdt.Container.XmlWrapper
{
    /// <summary>
    /// Public class <see cref="Syritia.Fdt.Container.XmlWrapper.IDtmSubNodes"/> interface.
    /// </summary>
    public class DtmSubNodes : AbstractBaseElement, IDtmSubNodes
    {
        #region data members

        /// <summary>
        /// The list of channels.
        /// </summary>
        private IList<IChannelNode> channelNodeList = new List<IChannelNode>();
        #endregion

        #region properties
        /// <summary>
        /// Gets the list of channels.
        /// </summary>
        public IList<IChannelNode> ChannelNodeList
        {
            get
            {
                return this.channelNodeList;
            }
        }
        #endregion

        #region CTRs
        /// <summary>
        /// Initializes a new instance of the <see cref="DtmSubNodes"/> class.
        /// </summary>
        /// <param name="resourceManager">resourceManager.</param>
        /// <param name="dtmProxy">dtmProxy</param>
        public DtmSubNodes(ResourceManager resourceManager, IDtmProxy dtmProxy)
            : base(resourceManager, ImportExportDocument.GetNextNodeId())
        {
            // Convert DtmProxy into the DtmSubNodes for each children
            foreach (IProjectNode child in dtmProxy.Children)
            {
                // Only channel children are kept. Any other kind of project node is silently
                // skipped.
                var channelProxy = (child as IFdtChannelProxy);
                if (channelProxy != null)
                {
                    this.channelNodeList.Add(new ChannelNode(resourceManager, channelProxy));
                }
            }
        }
        #endregion

        #region override methods

        /// <summary>
        /// Implements WriteInstanceToXml () method of inbuilt XmlWriter
        /// </summary>
        /// <param name="xmlWriter">XmlWriter instance.</param>
        public override void WriteInstanceToXml(XmlWriter xmlWriter)
        {
            xmlWriter.WriteStartElement("DTMSubNodes");
            this.WriteBaseAttributes(xmlWriter);
            // Channels are written in the order the proxy listed them. An empty list still writes
            // an empty DTMSubNodes element.
            foreach (IChannelNode channelNode in this.channelNodeList)
            {
                // recursively call for child elements
                channelNode.WriteInstanceToXml(xmlWriter);
            }
            xmlWriter.WriteEndElement();
        }

        /// <summary>
        /// Returns a object copy of current instance.
        /// </summary>
        /// <returns> Returns a object copy of current instance.</returns>
        /// <exception cref="System.NotImplementedException">in order to force derived class to implement this method.</exception>
        public override object Clone()
        {
            // Cloning always throws.
            throw new NotImplementedException();
        }
        #endregion
    }
}
