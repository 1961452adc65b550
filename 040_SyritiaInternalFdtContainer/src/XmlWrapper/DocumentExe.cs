/*
 * Represents a document that is an executable file plus an optional parameter string, stored as
 * one fdt:DocumentExe element in the FDT data-types XML. An instance is built from a Uri or a
 * path, from an XmlReader positioned on the element, or by copying another instance.
 * WriteInstanceToXml writes back the same attributes the reader constructor reads, so the two form
 * a round trip. Every constructor requires the file Uri, while parameters may be null.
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
    public class DocumentExe : AbstractBaseElement, IDocumentExe
    {
        #region Fields
        /// <summary>
        /// Non-null once any constructor has finished, because WriteInstanceToXml reads its
        /// AbsoluteUri without checking.
        /// </summary>
        private Uri file;
        /// <summary>
        /// Null when absent; an empty string is kept in memory but is never written out.
        /// </summary>
        private string parameters;
        #endregion

        #region Properties
        public Uri File
        {
            get
            {
                // Each get writes a verbose debug trace before returning the stored Uri.
                TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.File.Get", TraceEventType.Verbose);
                return file;
            }
        }

        public string Parameters
        {
            get
            {
                TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.Parameters.Get", TraceEventType.Verbose);
                return parameters;
            }
        }
        #endregion

        #region Constructors
        public DocumentExe(ResourceManager resourceManager, string nodeId, Uri file, string parameters) :
                base(resourceManager, nodeId)
        {
            this.file = file;
            if (this.file == null)
            {
                throw new ArgumentNullException("file");
            }
            this.parameters = parameters;
        }
        public DocumentExe(ResourceManager resourceManager, string nodeId, String filePath, string parameters) :
                base(resourceManager, nodeId)
        {
            // The Uri constructor throws UriFormatException for a relative path such as
            // "tools\setup.exe", so callers must pass an absolute path or URI.
            this.file = new System.Uri(filePath);
            if (this.file == null)
            {
                throw new ArgumentNullException("file");
            }
            this.parameters = parameters;
        }
        public DocumentExe(ResourceManager resourceManager, string nodeId, Uri file) :
                this(resourceManager, nodeId, file, null)
        { }
        public DocumentExe(ResourceManager resourceManager, string nodeId, string filePath) :
                this(resourceManager, nodeId, filePath, null)
        { }
        /// <summary>
        /// Reads nodeId, parameters and file as attributes of the element the reader is currently
        /// on.
        /// </summary>
        public DocumentExe(ResourceManager resourceManager, XmlReader xmlReader) :
            base(resourceManager, xmlReader)
        {
            this.nodeId = xmlReader.GetAttribute("nodeId");
            this.parameters = xmlReader.GetAttribute("parameters");
            string temp = xmlReader.GetAttribute("file");
            // A missing attribute and file="" are treated alike: each is logged and then rejected
            // with an ArgumentNullException.
            if ((temp == null) || (temp.Length < 1))
            {
                TraceWrapper.WriteMessageToLog(traceSource, this.resourceManager, "ArgumentNullException.File", TraceEventType.Error);
                throw new ArgumentNullException("temp");
            }
            this.file = new Uri(temp);
        }
        public DocumentExe(DocumentExe documentExe) :
          base(documentExe)
        {
            // The copy's Uri is parsed again from the source's AbsoluteUri, so the copy holds its
            // own Uri instance with the same address.
            this.file = new Uri(documentExe.File.AbsoluteUri);
            // A null parameter string on the source leaves the copy's field null.
            if (documentExe.Parameters != null)
            {
                this.parameters = documentExe.Parameters.Clone() as string;
            }
        }
        public override object Clone()
        {
            return new DocumentExe(this);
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
            xmlWriter.WriteStartElement("fdt", "DocumentExe", "x-schema:FDTDataTypesSchema.xml");
            // common atrributes
            this.WriteBaseAttributes(xmlWriter, true);
            // specific
            xmlWriter.WriteAttributeString("file", this.file.AbsoluteUri);
            // When parameters is "" or null nothing is written, and reading the element back gives
            // null, so an empty string does not survive a round trip.
            if ((this.parameters != null) && (this.parameters.Length > 0))
            {
                xmlWriter.WriteAttributeString("parameters", this.parameters);
            }
            xmlWriter.WriteEndElement();
        }
        #endregion
    }
}
