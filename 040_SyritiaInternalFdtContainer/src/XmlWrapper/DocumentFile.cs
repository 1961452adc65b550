/*
 * Represents a document held in a file, identified only by its Uri, stored as one fdt:DocumentFile
 * element in the FDT data-types XML. An instance is built from a Uri, a path string, an XmlReader
 * on the element, or another instance. WriteInstanceToXml writes the file attribute that the
 * reader constructor expects, so the two round-trip. Every constructor requires the Uri.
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
    public class DocumentFile : AbstractBaseElement, IDocumentFile
    {
        #region Fields
        /// <summary>
        /// Non-null after construction; serialization reads its AbsoluteUri.
        /// </summary>
        private Uri file;
        #endregion
        #region Properties
        public Uri File
        {
            get
            {
                TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.File.Get", TraceEventType.Verbose);
                return file;
            }
        }
        #endregion

        #region Constructors
        public DocumentFile(ResourceManager resourceManager, string nodeId, Uri file) :
                base(resourceManager, nodeId)
        {
            this.file = file;
            if (this.file == null)
            {
                throw new ArgumentNullException("file");
            }
        }
        public DocumentFile(ResourceManager resourceManager, string nodeId, String filePath) :
                base(resourceManager, nodeId)
        {
            // A relative path makes the Uri constructor throw UriFormatException, and a null path
            // makes Uri itself throw ArgumentNullException.
            this.file = new System.Uri(filePath);
            if (this.file == null)
            {
                throw new ArgumentNullException("file");
            }
        }
        public DocumentFile(ResourceManager resourceManager, XmlReader xmlReader) :
            base(resourceManager, xmlReader)
        {
            this.nodeId = xmlReader.GetAttribute("nodeId");
            string temp = xmlReader.GetAttribute("file");
            // Missing and empty file attributes are treated alike: each is logged and then
            // rejected with an ArgumentNullException.
            if ((temp == null) || (temp.Length < 1))
            {
                TraceWrapper.WriteMessageToLog(traceSource, this.resourceManager, "ArgumentNullException.File", TraceEventType.Error);
                throw new ArgumentNullException("temp");
            }
            this.file = new Uri(temp);
        }
        public DocumentFile(DocumentFile documentFile) :
          base(documentFile)
        {
            // The copy gets a new Uri parsed from the source's AbsoluteUri.
            this.file = new Uri(documentFile.File.AbsoluteUri);
        }
        public override object Clone()
        {
            return new DocumentFile(this);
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
            // Everything between this start tag and WriteEndElement ends up as attributes of one
            // element that has no child content.
            xmlWriter.WriteStartElement("fdt", "DocumentFile", "x-schema:FDTDataTypesSchema.xml");
            // common atrributes
            this.WriteBaseAttributes(xmlWriter, true);
            // specific
            xmlWriter.WriteAttributeString("file", this.file.AbsoluteUri);
            xmlWriter.WriteEndElement();
        }
        #endregion
    }
}
