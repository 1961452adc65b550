/*
 * Wraps a single user message in an FDT document root. Instances come from a message object, from
 * an FDT element in an XmlReader, or as a deep copy. WriteInstanceToXml writes the base attributes
 * and the message under FDT, and ToString renders that as indented text with a schema-bearing
 * root. CreateInstance parses an XML string, with schema validation on request. The XML
 * constructor rejects a document without an FDTUserMessage, whereas the value constructor only
 * logs a missing message and leaves the field null.
 */
namespace Syritia.Internal.Fdt.Container.XmlWrapper
{
    using System;
    using System.Diagnostics;
    using System.IO;
    using System.Resources;
    using System.Text;
    using System.Xml;
    using Syritia.Fdt.Container;
    using Syritia.Fdt.Container.XmlWrapper;

    /// <summary>
    /// FDTUserMessageDocument
    /// </summary>
    [Serializable]
    public class FdtUserMessageDocument : AbstractBaseDocumentElement, IFdtUserMessageDocument
    {
        /// <summary>
        /// fdtUserMessage
        /// </summary>
        private IFdtUserMessage fdtUserMessage;

        /// <summary>
        /// Gets or sets FdtUserMessage.
        /// </summary>
        /// <value>fdtUserMessage.</value>
        public IFdtUserMessage FdtUserMessage
        {
            get
            {
                TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.FdtUserMessage.Get", TraceEventType.Verbose);

                return this.fdtUserMessage;
            }

            set
            {
                TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.FdtUserMessage.Set", TraceEventType.Verbose);

                this.fdtUserMessage = value;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FdtUserMessageDocument" /> class.
        /// </summary>
        /// <param name="resourceManager">resourceManager.</param>
        /// <param name="nodeId">nodeId.</param>
        /// <param name="fdtUserMessage">fdtUserMessage.</param>
        public FdtUserMessageDocument(ResourceManager resourceManager, string nodeId, IFdtUserMessage fdtUserMessage)
            : base(resourceManager, nodeId)
        {
            try
            {
                this.fdtUserMessage = fdtUserMessage;
                // A null message is only logged, so the document is still created, with no
                // message.
                if (this.fdtUserMessage == null)
                {
                    throw new ArgumentNullException("fdtUserMessage");
                }
            }
            catch (ArgumentNullException argumentNullException)
            {
                TraceWrapper.WriteMessageToLog(traceSource, this.resourceManager, "ArgumentNullException", argumentNullException.Message, TraceEventType.Error);
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FdtUserMessageDocument" /> class.
        /// </summary>
        /// <param name="resourceManager">resourceManager.</param>
        /// <param name="xmlReader">xmlReader.</param>
        public FdtUserMessageDocument(ResourceManager resourceManager, XmlReader xmlReader)
            : base(resourceManager, xmlReader)
        {
            // The subtree reader moves xmlReader along with it, so the check below tests xmlReader
            // directly.
            XmlReader subTree = xmlReader.ReadSubtree();
            while (subTree.Read())
            {
                // Only the unprefixed FDTUserMessage name is matched; if it appears more than
                // once, the last one is kept.
                if (xmlReader.NodeType == XmlNodeType.Element && xmlReader.Name == "FDTUserMessage")
                {
                    this.fdtUserMessage = new FdtUserMessage(this.resourceManager, xmlReader);
                }
            }

            subTree.Close();
            if (this.fdtUserMessage == null)
            {
                // Unlike the value constructor, this one lets ArgumentNullException reach the
                // caller when no message element was found.
                throw new ArgumentNullException("fdtUserMessage");
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FdtUserMessageDocument" /> class.
        /// </summary>
        /// <param name="fdtUserMessageDocument">fdtUserMessageDocument.</param>
        public FdtUserMessageDocument(FdtUserMessageDocument fdtUserMessageDocument)
            : base(fdtUserMessageDocument)
        {
            // The message is cloned, so the copy shares no message object with the source.
            this.fdtUserMessage = fdtUserMessageDocument.FdtUserMessage.Clone() as IFdtUserMessage;
        }

        /// <summary>
        /// Clone Method to create deep copy of FdtUserMessageDocument instance
        /// </summary>
        /// <returns>FdtUserMessageDocument object</returns>
        public override object Clone()
        {
            return new FdtUserMessageDocument(this);
        }

        /// <summary>
        /// WriteInstanceToXml
        /// </summary>
        /// <param name="xmlWriter">xmlWriter</param>
        public override void WriteInstanceToXml(XmlWriter xmlWriter)
        {
            // A null writer throws inside the try and is only logged, so nothing is written and
            // the caller gets no exception.
            try
            {
                if (xmlWriter == null)
                {
                    throw new ArgumentNullException("xmlWriter");
                }

                xmlWriter.WriteStartElement("FDT");

                // Only the base attributes are written, and the message is the sole child of FDT.
                this.WriteBaseAttributes(xmlWriter);

                this.fdtUserMessage.WriteInstanceToXml(xmlWriter);

                xmlWriter.WriteEndElement();
            }
            catch (ArgumentNullException argumentNullException)
            {
                TraceWrapper.WriteMessageToLog(traceSource, null, "ArgumentNullException.WriteInstanceToXml", argumentNullException.Message, TraceEventType.Error);
            }
        }

        /// <summary>
        /// ToString
        /// </summary>
        /// <returns>string</returns>
        public override string ToString()
        {
            StringBuilder stringBuilder = new StringBuilder();

            try
            {
                XmlWriterSettings xmlWriterSettings = new XmlWriterSettings();
                xmlWriterSettings.Indent = true;
                xmlWriterSettings.IndentChars = "\t";
                xmlWriterSettings.Encoding = Encoding.UTF8;
                xmlWriterSettings.NewLineOnAttributes = true;

                XmlWriter xmlWriter = XmlWriter.Create(stringBuilder, xmlWriterSettings);
                // The writer targets the builder, whose declaration says utf-16 regardless of the
                // UTF-8 setting; that attribute is removed below.
                this.WriteInstanceToXml(xmlWriter);

                xmlWriter.Flush();
                // Everything is flushed and closed before the text is edited.
                xmlWriter.Close();

                // UTF-16 doesn't make sense because it is UTF-8 oriented string without standard header
                stringBuilder.Replace(" encoding=\"utf-16\"", "");
                // The plain <FDT> tag is replaced by the root tag the helper builds from the user
                // message schema and the data types schema with the fdt prefix.
                string firstElement = CreateFirstElementWithSchemaText("FDT", "x-schema:FDTUserMessageSchema.xml", "fdt", "x-schema:FDTDataTypesSchema.xml");
                stringBuilder.Replace("<FDT>", firstElement);
            }
            catch (ArgumentNullException argumentNullException)
            {
                TraceWrapper.WriteMessageToLog(traceSource, null, "ArgumentNullException.ToString", argumentNullException.Message, TraceEventType.Error);
            }

            return stringBuilder.ToString();
        }

        /// <summary>
        /// Create Instance from xml string
        /// </summary>
        /// <param name="xmlString">xmlString.</param>
        /// <param name="xmlSchemaDirectoryPath">xmlSchemaDirectoryPath</param>
        /// <param name="validate">validate</param>
        /// <returns>FdtUserMessageDocument instance</returns>
        public static IFdtUserMessageDocument CreateInstance(string xmlString, string xmlSchemaDirectoryPath, bool validate)
        {
            IFdtUserMessageDocument fdtUserMessageDocument = null;

            // A null or empty string skips parsing and returns null.
            if (!string.IsNullOrEmpty(xmlString))
            {
                StringBuilder stringBuilder = new StringBuilder();
                XmlReader xmlReader = null;
                XmlReaderSettings xmlReaderSettings = null;
                System.Xml.Schema.XmlSchemaSet schemaSet = new System.Xml.Schema.XmlSchemaSet();

                // Add schemaset
                if (!string.IsNullOrEmpty(xmlSchemaDirectoryPath) && Directory.Exists(xmlSchemaDirectoryPath))
                {
                    stringBuilder.Append(xmlSchemaDirectoryPath);
                    stringBuilder.Append("\\");
                    // The reference text is appended unchanged, so the file looked up is the
                    // schema directory joined with x-schema:FDTUserMessageSchema.xml. The schema
                    // is added only if File.Exists finds that path.
                    stringBuilder.Append("x-schema:FDTUserMessageSchema.xml");
                    if (File.Exists(stringBuilder.ToString()))
                    {
                        schemaSet.Add("x-schema:FDTUserMessageSchema.xml", stringBuilder.ToString());
                    }
                }

                xmlReaderSettings = new XmlReaderSettings();
                xmlReaderSettings.IgnoreWhitespace = true;
                xmlReaderSettings.IgnoreComments = true;
                xmlReaderSettings.IgnoreProcessingInstructions = true;
                xmlReaderSettings.Schemas = schemaSet;
                // Validation is switched on only when requested; with None, the schemas in the set
                // are not applied.
                xmlReaderSettings.ValidationType = validate ? ValidationType.Schema : ValidationType.None;

                xmlReader = XmlReader.Create(new StringReader(xmlString), xmlReaderSettings);

                // The reader stops at the first FDT element anywhere in the string; without one,
                // the method returns null.
                if (xmlReader.ReadToDescendant("FDT"))
                {
                    // If the FDT element has no FDTUserMessage child, the constructor's
                    // ArgumentNullException propagates out of this method, since nothing here
                    // catches it.
                    fdtUserMessageDocument = new FdtUserMessageDocument(null, xmlReader);
                }

                xmlReader.Close();
            }

            return fdtUserMessageDocument;
        }
    }
}
