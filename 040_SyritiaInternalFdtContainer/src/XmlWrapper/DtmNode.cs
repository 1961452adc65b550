using System;
using System.Resources;
using System.Xml;
using Syritia.Fdt.Container;
using Syritia.Fdt.Container.XmlWrapper;

namespace Syritia.Internal.Fdt.Container.XmlWrapper
{
    /// <summary>
    /// Interchange format for FDT and DTM - UML class: DtmNode 
    /// </summary>
    public class DtmNode :  AbstractBaseElement, IDtmNode
    {
        #region Data Members

        /// <summary>
        /// DtmNode Fields
        /// </summary>
        private string identifier;
        private string label; 
        private IDtm dtm;    
        private IDataset dataset;
        private IDtmSubNodes dtmSubNodes;

        #endregion
        #region properties
        /// <summary>
        /// Identifier of a DTM in the FDT project
        /// </summary>
        public string Identifier
        {
            get
            {
                return this.identifier;
            }
        }

        /// <summary>
        /// Label describing the DTM. User readable or visible text (displayed in navigator)
        /// </summary>
        public string Label
        {
            get
            {
                return this.label;
            }
        }

        /// <summary>
        ///get associated Dtm.
        /// </summary>
        public IDtm Dtm
        {
            get { return this.dtm; }
        }

        /// <summary>
        ///get associated Dataset.
        /// </summary>
        public IDataset Dataset
        {
            get { return this.dataset; }
        }

        /// <summary>
        ///get associated sub nodes.
        /// </summary>
        public IDtmSubNodes DtmSubNodes
        {
            get { return this.dtmSubNodes; }
        }
        #endregion
        #region CTRs
        /// <summary>
        /// Initializes a new instance of the <see cref="DtmNode"/> class.
        /// </summary>
        /// <param name="resourceManager">resourceManager.</param>
        /// <param name="dtmProxy">dtmProxy</param>
        public DtmNode(ResourceManager resourceManager, IDtmProxy dtmProxy)
            : base(resourceManager, ImportExportDocument.GetNextNodeId())
        {
            // Identifier and Label come straight from the proxy's SystemTag and Name, unvalidated.
            this.identifier = dtmProxy.SystemTag;
            this.label = dtmProxy.Name;
            // Dtm, Dataset and DtmSubNodes are always created here, so none is null for objects
            // built by this constructor.
            this.dtm = new Dtm(resourceManager, dtmProxy);
            this.dataset = new Dataset(resourceManager, dtmProxy);
            this.dtmSubNodes = new DtmSubNodes(resourceManager, dtmProxy);
        }
        #endregion
        #region override methods

        /// <summary>
        /// Implements WriteInstanceToXml () method of inbuilt XmlWriter
        /// </summary>
        /// <param name="xmlWriter">XmlWriter instance.</param>
        public override void WriteInstanceToXml(XmlWriter xmlWriter)
        {
            // The element order is fixed: base attributes, identifier, label, then Dtm, Dataset
            // and DTMSubNodes children.
            xmlWriter.WriteStartElement("DTMNode");
            this.WriteBaseAttributes(xmlWriter);
            xmlWriter.WriteAttributeString("identifier", this.identifier);
            xmlWriter.WriteAttributeString("label", this.label);           
            // There is no null check because the constructor always sets dtm.
            this.dtm.WriteInstanceToXml(xmlWriter);
            // recursively call for child elements
            if (this.dataset != null)
            {
                this.dataset.WriteInstanceToXml(xmlWriter);
            }
            // recursively call for child elements
            if (this.dtmSubNodes != null)
            {
                this.dtmSubNodes.WriteInstanceToXml(xmlWriter);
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
            // Cloning a DtmNode always throws.
            throw new NotImplementedException();
        }
        #endregion
    }
}
