/*
 * Wraps a Document entry that pairs a label and path with either a list of programs to open it
 * with or a MIME type. Unlike the XML-reading wrappers here, it is built only from values passed
 * to its constructors, and its fields cannot be reassigned afterwards. Each property getter writes
 * a verbose debug trace before returning its field. WriteInstanceToXml turns the data into a
 * Document element without a namespace.
 */
using Syritia.Fdt.Container;
using Syritia.Fdt.Container.XmlWrapper;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Resources;
using System.Xml;

namespace Syritia.Internal.Fdt.Container.XmlWrapper
{
    /// <summary>
    /// A Document entry of a DTM's function list: a label, the path of the document and either the
    /// programs to open it with or its MIME type.
    /// </summary>
    [Serializable()]
    public class Document : AbstractBaseElement, IDocument
    {
        #region Fields
        private readonly string label;
        private readonly string path;
        private readonly string mimeType;
        /// <summary>
        /// Never null after construction, because the MIME type constructor gives it an empty list,
        /// so the write loop and copy constructor need no null check. The property returns this
        /// list itself, so its entries can still be changed.
        /// </summary>
        private readonly List<string> openWith;
        #endregion

        #region Properties
        public string Label
        {
            get
            {
                TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.Label.Get", TraceEventType.Verbose);
                return label;
            }
        }

        public string Path
        {
            get
            {
                TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.Path.Get", TraceEventType.Verbose);
                return path;
            }
        }

        public string MimeType
        {
            get
            {
                TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.MimeType.Get", TraceEventType.Verbose);
                return mimeType;
            }
        }

        public IList<string> OpenWith
        {
            get
            {
                TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.OpenWith.Get", TraceEventType.Verbose);
                return openWith;
            }
        }
        #endregion

        #region Constructors
        /// <summary>
        /// Copies the array into a new list, so later changes to the array do not reach the
        /// document. A null array makes the List constructor throw ArgumentNullException. The MIME
        /// type stays null.
        /// </summary>
        public Document(ResourceManager resourceManager, string nodeId, string label, string path, string[] openWith) :
                base(resourceManager, nodeId)
        {
            this.label = label;
            this.path = path;
            this.openWith = new List<string>(openWith);
        }

        public Document(ResourceManager resourceManager, string nodeId, string label, string path, string mimeType) :
                base(resourceManager, nodeId)
        {
            this.label = label;
            this.path = path;
            this.mimeType = mimeType;
            this.openWith = new List<string>(0);
        }

        public Document(Document document) :
            base(document)
        {
            this.label = GetClonedString(document.Label);
            this.path = GetClonedString(document.Path);
            // A null MIME type is kept as null instead of going through GetClonedString.
            this.mimeType = document.MimeType == null ? null : GetClonedString(document.MimeType);
            // The new list copies the source's program names, so adding to one document's list
            // does not change the clone.
            this.openWith = new List<string>(document.OpenWith);
        }

        public override object Clone()
        {
            return new Document(this);
        }
        #endregion

        #region Methods
        /// <summary>
        /// Writes the Document element as XmlQuickAccess reads it: label and path attributes, then
        /// the OpenWith or MimeType elements.
        /// </summary>
        public override void WriteInstanceToXml(XmlWriter xmlWriter)
        {
            xmlWriter.WriteStartElement("Document");
            this.WriteBaseAttributes(xmlWriter);
            xmlWriter.WriteAttributeString("label", this.label);
            xmlWriter.WriteAttributeString("path", this.path);
            foreach (string application in this.openWith)
            {
                xmlWriter.WriteStartElement("OpenWith");
                xmlWriter.WriteAttributeString("programName", application);
                xmlWriter.WriteEndElement();
            }
            // Skipped for a null or empty MIME type, so a document built with a program list
            // writes only OpenWith elements.
            if (!string.IsNullOrEmpty(this.mimeType))
            {
                xmlWriter.WriteStartElement("MimeType");
                xmlWriter.WriteAttributeString("mime-type", this.mimeType);
                xmlWriter.WriteEndElement();
            }
            xmlWriter.WriteEndElement();
        }
        #endregion
    }
}
