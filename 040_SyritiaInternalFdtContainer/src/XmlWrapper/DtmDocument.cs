using Syritia.Fdt.Container;
using Syritia.Fdt.Container.XmlWrapper;
using System;
using System.Diagnostics;
using System.Resources;
using System.Xml;
namespace Syritia.Internal.Fdt.Container.XmlWrapper
{
    /// <summary>
    /// <see cref="XmlWrapper.DtmDocument">DtmDocument</see> is a class that contains elements needed to start a document.
    /// </summary>
    [Serializable()]
    public class DtmDocument : AbstractBaseElement, IDtmDocument
    {
        /// <summary>
        /// Only one of documentFile, documentUrl and documentExe is set by the value constructors;
        /// documentEntry records which one, and WriteInstanceToXml writes only that one.
        /// </summary>
        private string label;
        private string help;
        private DocumentClassification documentClassification;
        /// <summary>
        /// Nullable so that an absent language is left out of the XML; the value constructors
        /// without a language argument and the XML constructor without the attribute leave it null.
        /// </summary>
        private uint? documentLanguageId;
        private IDocumentFile documentFile;
        private IDocumentUrl documentUrl;
        private IDocumentExe documentExe;
        /// <summary>
        /// Set by the value constructors to match the entry they receive, and by the XML constructor
        /// to match the entry element it reads.
        /// </summary>
        private DocumentEntry documentEntry;
        /// <summary>
        /// Get method for the <see cref="XmlWrapper.DtmDocument.Label">Label</see> attribute. <para />
        /// Get or set the <see cref="XmlWrapper.DtmDocument.Label">Label</see> attribute. <para />
        /// </summary>
        public string Label
        {
            get
            {
                TraceWrapper.WriteMessageToLogDebug(
                    AbstractBaseElement.traceSource,
                    this.resourceManager,
                    "Property.Label.Get",
                    TraceEventType.Verbose);
                return this.label;
            }
            set
            {
                TraceWrapper.WriteMessageToLogDebug(
                    AbstractBaseElement.traceSource,
                    this.resourceManager,
                    "Property.Label.Set",
                    TraceEventType.Verbose);
                this.label = value;
            }
        }
        /// <summary>
        /// Get method for the <see cref="XmlWrapper.DtmDocument.Help">Help</see> attribute. <para />
        /// Get or set the <see cref="XmlWrapper.DtmDocument.Help">Help</see> attribute. <para />
        /// </summary>
        public string Help
        {
            get
            {
                TraceWrapper.WriteMessageToLogDebug(
                    AbstractBaseElement.traceSource,
                    this.resourceManager,
                    "Property.Help.Get",
                    TraceEventType.Verbose);
                return this.help;
            }
            set
            {
                TraceWrapper.WriteMessageToLogDebug(
                    AbstractBaseElement.traceSource,
                    this.resourceManager,
                    "Property.Help.Set",
                    TraceEventType.Verbose);
                this.help = value;
            }
        }
        /// <summary>
        /// Get method for the <see cref="XmlWrapper.DtmDocument.DocumentClassification">DocumentClassification</see> attribute. <para />
        /// Get or set the <see cref="XmlWrapper.DtmDocument.DocumentClassification">DocumentClassification</see> attribute. <para />
        /// </summary>
        public DocumentClassification DocumentClassification
        {
            get
            {
                TraceWrapper.WriteMessageToLogDebug(
                    AbstractBaseElement.traceSource,
                    this.resourceManager,
                    "Property.DocumentClassification.Get",
                    TraceEventType.Verbose);
                return this.documentClassification;
            }
            set
            {
                TraceWrapper.WriteMessageToLogDebug(
                    AbstractBaseElement.traceSource,
                    this.resourceManager,
                    "Property.DocumentClassification.Set",
                    TraceEventType.Verbose);
                this.documentClassification = value;
            }
        }
        /// <summary>
        /// Get method for the <see cref="XmlWrapper.DtmDocument.DocumentLanguageId">DocumentLanguageId</see> attribute. <para />
        /// Get or set the <see cref="XmlWrapper.DtmDocument.DocumentLanguageId">DocumentLanguageId</see> attribute. <para />
        /// </summary>
        public uint? DocumentLanguageId
        {
            get
            {
                TraceWrapper.WriteMessageToLogDebug(
                    AbstractBaseElement.traceSource,
                    this.resourceManager,
                    "Property.DocumentLanguageId.Get",
                    TraceEventType.Verbose);
                return this.documentLanguageId;
            }
            set
            {
                TraceWrapper.WriteMessageToLogDebug(
                    AbstractBaseElement.traceSource,
                    this.resourceManager,
                    "Property.DocumentLanguageId.Set",
                    TraceEventType.Verbose);
                this.documentLanguageId = value;
            }
        }
        /// <summary>
        /// Get method for the <see cref="XmlWrapper.IDocumentFile">DocumentFile</see> attribute. <para />
        /// Get or set the <see cref="XmlWrapper.IDocumentFile">DocumentFile</see> attribute. <para />
        /// </summary>
        public IDocumentFile DocumentFile
        {
            get
            {
                TraceWrapper.WriteMessageToLogDebug(
                    AbstractBaseElement.traceSource,
                    this.resourceManager,
                    "Property.DocumentFile.Get",
                    TraceEventType.Verbose);
                return this.documentFile;
            }
            set
            {
                TraceWrapper.WriteMessageToLogDebug(
                    AbstractBaseElement.traceSource,
                    this.resourceManager,
                    "Property.DocumentFile.Set",
                    TraceEventType.Verbose);
                this.documentFile = value;
            }
        }
        /// <summary>
        /// Get method for the <see cref="XmlWrapper.IDocumentUrl">DocumentUrl</see> attribute. <para />
        /// Get or set the <see cref="XmlWrapper.IDocumentUrl">DocumentUrl</see> attribute. <para />
        /// </summary>
        public IDocumentUrl DocumentUrl
        {
            get
            {
                TraceWrapper.WriteMessageToLogDebug(
                    AbstractBaseElement.traceSource,
                    this.resourceManager,
                    "Property.DocumentUrl.Get",
                    TraceEventType.Verbose);
                return this.documentUrl;
            }
            set
            {
                TraceWrapper.WriteMessageToLogDebug(
                    AbstractBaseElement.traceSource,
                    this.resourceManager,
                    "Property.DocumentUrl.Set",
                    TraceEventType.Verbose);
                this.documentUrl = value;
            }
        }
        /// <summary>
        /// Get method for the <see cref="XmlWrapper.IDocumentExe">DocumentExe</see> attribute. <para />
        /// Get or set the <see cref="XmlWrapper.IDocumentExe">DocumentExe</see> attribute. <para />
        /// </summary>
        public IDocumentExe DocumentExe
        {
            get
            {
                TraceWrapper.WriteMessageToLogDebug(
                    AbstractBaseElement.traceSource,
                    this.resourceManager,
                    "Property.DocumentExe.Get",
                    TraceEventType.Verbose);
                return this.documentExe;
            }
            set
            {
                TraceWrapper.WriteMessageToLogDebug(
                    AbstractBaseElement.traceSource,
                    this.resourceManager,
                    "Property.DocumentExe.Set",
                    TraceEventType.Verbose);
                this.documentExe = value;
            }
        }
        /// <summary>
        /// Get method for the <see cref="XmlWrapper.DocumentEntry">DocumentEntry</see> attribute. <para />
        /// Get or set the <see cref="XmlWrapper.DocumentEntry">DocumentEntry</see> attribute. <para />
        /// </summary>
        public DocumentEntry DocumentEntry
        {
            get
            {
                TraceWrapper.WriteMessageToLogDebug(
                    AbstractBaseElement.traceSource,
                    this.resourceManager,
                    "Property.DocumentEntry.Get",
                    TraceEventType.Verbose);
                return this.documentEntry;
            }
            set
            {
                TraceWrapper.WriteMessageToLogDebug(
                    AbstractBaseElement.traceSource,
                    this.resourceManager,
                    "Property.DocumentEntry.Set",
                    TraceEventType.Verbose);
                this.documentEntry = value;
            }
        }

        /// <summary>
        /// Create a new instance of the <see cref="XmlWrapper.DtmDocument">DtmDocument</see> class.
        /// </summary>
        public DtmDocument(ResourceManager resourceManager,
                           string nodeId,
                           IDocumentFile documentFile,
                           string label,
                           DocumentClassification documentClassification,
                           uint documentLanaguageId,
                           string help)
            : base(resourceManager, nodeId)
        {
            // The entry is checked before the label, so when both are missing the caller sees the
            // entry error first.
            this.documentFile = documentFile;
            if (this.documentFile == null)
            {
                // The parameter name in this exception is spelled differently from the argument,
                // so code that matches on ParamName will not find "documentFile" here.
                throw new ArgumentNullException("documenFile");
            }
            this.label = label;
            // An empty label is rejected like a null one, because the label attribute is always
            // written and is the only required text.
            if (this.label == null || this.label.Length < 1)
            {
                throw new ArgumentNullException("label");
            }
            // Ties this instance to the file entry; the URL and EXE fields stay null, so the
            // writer must never be switched to another kind.
            this.documentEntry = DocumentEntry.DOCUMENT_FILE;
            this.documentClassification = documentClassification;
            // Any uint is accepted, zero included, and it is always stored with a value, so these
            // constructors always write documentLanguageId.
            this.documentLanguageId = documentLanaguageId;
            this.help = help;
        }

        /// <summary>
        /// Create a new instance of the <see cref="XmlWrapper.DtmDocument">DtmDocument</see> class.
        /// </summary>
        public DtmDocument(ResourceManager resourceManager,
                           string nodeId,
                           IDocumentUrl documentUrl,
                           string label,
                           DocumentClassification documentClassification,
                           uint documentLanaguageId,
                           string help)
            : base(resourceManager, nodeId)
        {
            // Same rules as the file constructor, but for a web address entry.
            this.documentUrl = documentUrl;
            if (this.documentUrl == null)
            {
                throw new ArgumentNullException("documentUrl");
            }
            this.label = label;
            if (this.label == null || this.label.Length < 1)
            {
                throw new ArgumentNullException("label");
            }
            this.documentEntry = DocumentEntry.DOCUMENT_URL;
            this.documentClassification = documentClassification;
            this.documentLanguageId = documentLanaguageId;
            this.help = help;
        }

        /// <summary>
        /// Create a new instance of the <see cref="XmlWrapper.DtmDocument">DtmDocument</see> class.
        /// </summary>
        public DtmDocument(ResourceManager resourceManager,
                           string nodeId,
                           IDocumentExe documentExe,
                           string label,
                           DocumentClassification documentClassification,
                           uint documentLanaguageId,
                           string help)
            : base(resourceManager, nodeId)
        {
            // Same rules as the file constructor, but for a program entry.
            this.documentExe = documentExe;
            if (this.documentExe == null)
            {
                throw new ArgumentNullException("documentExe");
            }
            this.label = label;
            if (this.label == null || this.label.Length < 1)
            {
                throw new ArgumentNullException("label");
            }
            this.documentEntry = DocumentEntry.DOCUMENT_EXE;
            this.documentClassification = documentClassification;
            this.documentLanguageId = documentLanaguageId;
            this.help = help;
        }

        /// <summary>
        /// Create a new instance of the <see cref="XmlWrapper.DtmDocument">DtmDocument</see> class.
        /// </summary>
        public DtmDocument(ResourceManager resourceManager,
                           string nodeId,
                           IDocumentFile documentFile,
                           string label,
                           DocumentClassification documentClassification)
            : base(resourceManager, nodeId)
        {
            // This constructor and the next two leave help and documentLanguageId null, so neither
            // attribute is written.
            this.documentFile = documentFile;
            if (this.documentFile == null)
            {
                throw new ArgumentNullException("documentFile");
            }
            this.label = label;
            if (this.label == null || this.label.Length < 1)
            {
                throw new ArgumentNullException("label");
            }
            this.documentEntry = DocumentEntry.DOCUMENT_FILE;
            this.documentClassification = documentClassification;
        }

        /// <summary>
        /// Create a new instance of the <see cref="XmlWrapper.DtmDocument">DtmDocument</see> class.
        /// </summary>
        public DtmDocument(ResourceManager resourceManager,
                           string nodeId,
                           IDocumentUrl documentUrl,
                           string label,
                           DocumentClassification documentClassification)
            : base(resourceManager, nodeId)
        {
            this.documentUrl = documentUrl;
            if (this.documentUrl == null)
            {
                throw new ArgumentNullException("documentUrl");
            }
            this.label = label;
            if (this.label == null || this.label.Length < 1)
            {
                throw new ArgumentNullException("label");
            }
            this.documentEntry = DocumentEntry.DOCUMENT_URL;
            this.documentClassification = documentClassification;
        }

        /// <summary>
        /// Create a new instance of the <see cref="XmlWrapper.DtmDocument">DtmDocument</see> class.
        /// </summary>
        public DtmDocument(ResourceManager resourceManager,
                           string nodeId,
                           IDocumentExe documentExe,
                           string label,
                           DocumentClassification documentClassification)
            : base(resourceManager, nodeId)
        {
            this.documentExe = documentExe;
            if (this.documentExe == null)
            {
                throw new ArgumentNullException("documentExe");
            }
            this.label = label;
            if (this.label == null || this.label.Length < 1)
            {
                throw new ArgumentNullException("label");
            }
            this.documentEntry = DocumentEntry.DOCUMENT_EXE;
            this.documentClassification = documentClassification;
        }

        /// <summary>
        /// Create a new instance of the <see cref="XmlWrapper.DtmDocument">DtmDocument</see> class.
        /// </summary>
        public DtmDocument(ResourceManager resourceManager,
                           XmlReader xmlReader) : base(resourceManager, xmlReader)
        {
            // A sub-tree reader in order to make the switch statement cleaner
            XmlReader auxXmlReader = xmlReader.ReadSubtree();

            // Take the nodeId
            nodeId = xmlReader.GetAttribute("nodeId");

            // Take the label
            label = xmlReader.GetAttribute("label");
            // An XML node without a label fails the whole parse, just as a value constructor does.
            if (label == null || label.Length < 1)
            {
                throw new ArgumentNullException("label");
            }

            // Take the help message
            help = xmlReader.GetAttribute("help");

            // Take the document type
            object documentClassificationAsObject = XmlSupport.GetAttributeAsEnum(resourceManager,
                                                                            xmlReader,
                                                                            "documentClassification",
                                                                            typeof(DocumentClassification),
                                                                            false);

            // A missing or unparsable classification is passed over, and the field keeps its enum
            // default.
            if (documentClassificationAsObject != null)
                documentClassification = (DocumentClassification)documentClassificationAsObject;

            // Take the language ID
            string documentLanguageIdAsString = xmlReader.GetAttribute("documentLanguageId");
            // An absent or empty attribute leaves the language null, so writing this instance back
            // leaves it out.
            if (documentLanguageIdAsString != null && documentLanguageIdAsString.Length > 0)
            {
                // Only InvalidCastException is caught. Text that is not a number, or is out of
                // range for uint, throws FormatException or OverflowException, and those are not
                // caught here.
                try
                {
                    documentLanguageId = Convert.ToUInt32(documentLanguageIdAsString);
                }
                catch (InvalidCastException exception)
                {
                    TraceWrapper.WriteMessageToLog(
                        AbstractBaseElement.traceSource,
                        this.resourceManager,
                        "InvalidCastException.DocumentLanguageId",
                        exception.Message,
                        TraceEventType.Error);
                }
            }


            // Take the rest of the elements
            while (auxXmlReader.Read())
            {
                // The sub-tree reader moves the outer reader, so xmlReader is tested to see the
                // current node. All three entry kinds are read if present, and documentEntry is
                // set to the last one read.
                if (xmlReader.NodeType == XmlNodeType.Element)
                {
                    switch (xmlReader.Name)
                    {
                        case "fdt:DocumentFile":
                            // The child constructors get the shared reader positioned on their own
                            // element.
                            documentFile = new DocumentFile(this.resourceManager, xmlReader);
                            documentEntry = DocumentEntry.DOCUMENT_FILE;
                            break;

                        case "fdt:DocumentUrl":
                            documentUrl = new DocumentUrl(this.resourceManager, xmlReader);
                            documentEntry = DocumentEntry.DOCUMENT_URL;
                            break;

                        case "fdt:DocumentExe":
                            documentExe = new DocumentExe(this.resourceManager, xmlReader);
                            documentEntry = DocumentEntry.DOCUMENT_EXE;
                            break;
                    }
                }
            }

            // Close the sub-tree reader
            auxXmlReader.Close();
        }

        /// <summary>
        /// Makes a copy of the <see cref="XmlWrapper.DtmDocument">DtmDocument</see> object.
        /// </summary>
        public DtmDocument(DtmDocument dtmDocument)
            : base(dtmDocument)
        {
            // Help and documentLanguageId are copied as well. Label must not be null here, or
            // Clone throws.
            label = dtmDocument.Label.Clone() as string;
            help = dtmDocument.help;
            documentLanguageId = dtmDocument.documentLanguageId;
            // The backing fields are tested and then the properties are read; the getters only add
            // a trace call.
            if (dtmDocument.documentFile != null)
                documentFile = dtmDocument.DocumentFile.Clone() as IDocumentFile;
            if (dtmDocument.documentUrl != null)
                documentUrl = dtmDocument.DocumentUrl.Clone() as IDocumentUrl;
            if (dtmDocument.documentExe != null)
                documentExe = dtmDocument.DocumentExe.Clone() as IDocumentExe;
            documentClassification = dtmDocument.DocumentClassification;
            documentEntry = dtmDocument.DocumentEntry;
        }

        /// <summary>
        /// Clone the current instance..
        /// </summary>
        public override object Clone()
        {
            return new DtmDocument(this);
        }

        /// <summary>
        /// Write the instance attributes.
        /// </summary>
        public override void WriteInstanceToXml(XmlWriter xmlWriter)
        {
            // Validate parameter
            if (xmlWriter == null)
            {
                TraceWrapper.WriteMessageToLog(
                    AbstractBaseElement.traceSource,
                    this.resourceManager,
                    "ArgumentNullException.XmlWriter",
                    TraceEventType.Error);
                throw new ArgumentNullException("xmlWriter");
            }

            // Write the start element
            xmlWriter.WriteStartElement("fdt", "DtmDocument", "x-schema:FDTDataTypesSchema.xml");

            // Write the base attributes
            base.WriteBaseAttributes(xmlWriter, true);

            // write the label
            xmlWriter.WriteAttributeString("label", label);

            // Write the help
            if (help != null && help.Length > 0)
                xmlWriter.WriteAttributeString("help", help);

            // Write the document classification
            xmlWriter.WriteAttributeString("documentClassification", documentClassification.ToString());

            // Write the language ID
            if (documentLanguageId.HasValue)
                xmlWriter.WriteAttributeString("documentLanguageId", documentLanguageId.ToString());

            // Write the entries
            switch (this.documentEntry)
            {
                case DocumentEntry.DOCUMENT_FILE:
                    // This throws NullReferenceException when documentEntry names an entry that
                    // was never set.
                    documentFile.WriteInstanceToXml(xmlWriter);
                    break;

                case DocumentEntry.DOCUMENT_URL:
                    documentUrl.WriteInstanceToXml(xmlWriter);
                    break;

                case DocumentEntry.DOCUMENT_EXE:
                    documentExe.WriteInstanceToXml(xmlWriter);
                    break;
            }

            // Write the end element
            xmlWriter.WriteEndElement();
        }
    }
}
