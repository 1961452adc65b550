using System;
using System.Resources;
using System.Xml;
using Syritia.Fdt.Container.XmlWrapper;
using Syritia.Fdt.Container;

namespace Syritia.Internal.Fdt.Container.XmlWrapper
{
    /// <summary>
    /// Class for export from an IFdtDtmProxy object to its xml representation
    /// </summary>
    public class Dataset : AbstractBaseElement, IDataset, ICloneable
    {
        #region Properties
		private string systemTag;
		public string SystemTag
		{
			get { return this.systemTag; }
		}

		private string stream;
		public string Stream
		{
			get { return this.stream; }
		}
		#endregion

        #region constructor(s)
		/// <summary>
		/// Default constructor.
		/// </summary>
		/// <param name="resourceManager">Resource manager to use for error localization.</param>
		/// <param name="dtmProxy">Is7FdtDtmProxy object, that represents the dtm.</param>
        public Dataset(ResourceManager resourceManager, IDtmProxy dtmProxy)
			: base(resourceManager, ImportExportDocument.GetNextNodeId())
        {
			this.systemTag = dtmProxy.SystemTag;
			// PrepareForExport must run before DtmInternalData is read, so the exported stream
			// reflects the DTM's current state.
			dtmProxy.PrepareForExport();
			if (dtmProxy.DtmInternalData != null)
			{
                this.stream = dtmProxy.DtmInternalData.ToString();
			}
        }
		#endregion

        #region methods

        #endregion

        #region Interface implementations
        #region IXmlWritable implementation
		/// <summary>
		/// Writes the content of this instance to the XML file.
		/// </summary>
		/// <param name="xmlWriter">XmlWriter to use for writing this instance.</param>
        public override void WriteInstanceToXml(XmlWriter xmlWriter)
        {
            xmlWriter.WriteStartElement("Dataset");
            this.WriteBaseAttributes(xmlWriter);
			xmlWriter.WriteAttributeString("systemTag", this.systemTag);

			xmlWriter.WriteStartElement("Stream");
			// When the DTM has no internal data, stream is null.
			xmlWriter.WriteAttributeString("dataStream", this.stream);
			xmlWriter.WriteEndElement();

			xmlWriter.WriteEndElement();
        }
        #endregion IXmlWritable implementation

        #region ICloneable implementation
        public override object Clone()
        {
            // Datasets cannot be cloned; calling Clone always throws.
            throw new NotImplementedException();
        }
        #endregion ICloneable implementation
        #endregion Interface implementations
    }
}
