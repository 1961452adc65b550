/*
 * Represents a document reached through a URL, stored as a Uri and serialized as one
 * fdt:DocumentUrl element with a url attribute. An instance is built from a Uri, a string, an
 * XmlReader on the element, or another instance. The reader constructor reads the same url
 * attribute that WriteInstanceToXml writes, so both sides agree on its name.
 */
using Syritia.Fdt.Container;
using Syritia.Fdt.Container.XmlWrapper;
using System;
using System.Diagnostics;
using System.Resources;
using System.Xml;

namespace Syritia.Internal.Fdt.Container.XmlWrapper
{
    [Serializable()]
    public class DocumentUrl : AbstractBaseElement, IDocumentUrl
    {
        #region Fields
        /// <summary>
        /// Required; non-null after any constructor completes.
        /// </summary>
        private Uri url;
        #endregion

        #region Properties
        public Uri Url
        {
            get
            {
                TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.Url.Get", TraceEventType.Verbose);
                return url;
            }
        }
        #endregion

        #region Constructors
        public DocumentUrl(ResourceManager resourceManager, string nodeId, Uri url) :
                base(resourceManager, nodeId)
        {
            this.url = url;
            // A null Uri is rejected here, before the object can be used.
            if (this.url == null)
            {
                throw new ArgumentNullException("file");
            }
        }
        public DocumentUrl(ResourceManager resourceManager, string nodeId, String url) :
                base(resourceManager, nodeId)
        {
            this.url = new System.Uri(url);
            if (this.url == null)
            {
                throw new ArgumentNullException("file");
            }
        }
        public DocumentUrl(ResourceManager resourceManager, XmlReader xmlReader) :
            base(resourceManager, xmlReader)
        {
            this.nodeId = xmlReader.GetAttribute("nodeId");
            string temp = xmlReader.GetAttribute("url");
            // An absent or empty url attribute is logged and then rejected with an
            // ArgumentNullException.
            if ((temp == null) || (temp.Length < 1))
            {
                TraceWrapper.WriteMessageToLog(traceSource, this.resourceManager, "ArgumentNullException.Url", TraceEventType.Error);
                throw new ArgumentNullException("temp");
            }
            this.url = new Uri(temp);
        }
        public DocumentUrl(DocumentUrl documentFile) :
          base(documentFile)
        {
            // Copies by parsing AbsoluteUri again, so the copy owns a separate Uri with the same
            // address.
            this.url = new Uri(documentFile.Url.AbsoluteUri);
        }
        public override object Clone()
        {
            return new DocumentUrl(this);
        }
        #endregion

        #region Interface ICloneable
        #endregion

        #region Interface IAbstractBaseElement
        public override void WriteInstanceToXml(XmlWriter xmlWriter)
        {
            if (xmlWriter == null)
            {
                TraceWrapper.WriteMessageToLog(traceSource, this.resourceManager, "ArgumentNullException.XmlWriter", TraceEventType.Error);
                throw new ArgumentNullException("xmlWriter");
            }
            xmlWriter.WriteStartElement("fdt", "DocumentUrl", "x-schema:FDTDataTypesSchema.xml");
            // common atrributes
            this.WriteBaseAttributes(xmlWriter, true);
            // specific
            xmlWriter.WriteAttributeString("url", this.url.AbsoluteUri);
            xmlWriter.WriteEndElement();
        }
        #endregion
    }
}
