/*
 * Parses and rebuilds the root FDT element of a process image, which carries a schemaVersion
 * attribute and one Masters child. CreateInstance turns an XML string into an instance: it can
 * load the two schemas from a directory, creates a reader that skips whitespace, comments and
 * processing instructions, moves to the first FDT element and hands the reader to the constructor.
 * The constructor reads the version and the Masters child, putting an empty Masters in place when
 * none is present. ToString goes the other way through WriteInstanceToXml and then patches the
 * produced text for its encoding declaration and default namespace.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Resources;
using System.Text;
using System.Xml;
using System.Xml.Schema;
using Syritia.Fdt.Container;
using Syritia.Fdt.Container.XmlWrapper.FdtFa;

namespace Syritia.Internal.Fdt.Container.XmlWrapper.FdtFa
{
    public class FaProcessImage : AbstractBaseElement, IFdtFaProcessImage
    {
        public const string XmlElementTag = "FDT";
        private const string XmlSchemaVersionAttribute = "schemaVersion";
        private const string XmlNamespaceAttribute = "xmlns";
        public const string XmlDefaultNamespaceToWrite = null;

        #region Public members

        public string SchemaVersion { get; private set; }

        public IFdtFaMasters Masters { get; private set; }
        #endregion

        /// <summary>
        /// Create instance of FaProcessImage from XmlReader start element.
        /// </summary>
        /// <param name="resourceManager"></param>
        /// <param name="xmlReader"></param>
        public FaProcessImage(ResourceManager resourceManager, XmlReader xmlReader)
            : base(resourceManager, xmlReader)
        {
            // Looked up by its unprefixed name with no namespace; a missing or empty value leaves
            // SchemaVersion null, and WriteInstanceToXml then omits it.
            var value = xmlReader.GetAttribute(XmlSchemaVersionAttribute);
            if (!string.IsNullOrEmpty(value)) this.SchemaVersion = value;

            try
            {
                var xr = xmlReader.ReadSubtree();
                while (xr.Read())
                {
                    if (xr.NodeType != XmlNodeType.Element) continue;

                    // Only Masters children are kept; if there are several, the last one read
                    // wins.
                    if (xr.Name == "Masters")
                    {
                        this.Masters = new Masters(this.resourceManager, xr);
                    }
                }
                xr.Close();
            }
            finally
            {
                // Runs even when reading throws, so a missing Masters always becomes an empty one
                // built from a null node id.
                if (this.Masters == null) this.Masters = new Masters(this.resourceManager, (string)null);
            }
        }

        /// <summary>
        /// Create instance of FaProcessImage
        /// from the input string.
        /// </summary>
        /// <param name="xmlString"></param>
        /// <param name="xmlSchemaDirectoryPath"></param>
        /// <param name="validate"></param>
        /// <returns></returns>
        public static IFdtFaProcessImage CreateInstance(string xmlString, string xmlSchemaDirectoryPath, bool validate)
        {
            // Stays null for a null or empty string, or when no FDT element is found.
            IFdtFaProcessImage faProcessImage = null;
            if (!string.IsNullOrEmpty(xmlString))
            {
                var sb = new StringBuilder();

                var schemas = new XmlSchemaSet();
                if (validate)
                {
                    string[] locations = {SchemaLocalization.FDTDataTypesSchema, SchemaLocalization.FdtProcessImageSchema};
                    foreach (var location in locations)
                    {
                        // A missing directory or schema file simply leaves that schema out of the
                        // set instead of failing.
                        if (!string.IsNullOrEmpty(xmlSchemaDirectoryPath) && Directory.Exists(xmlSchemaDirectoryPath))
                        {
                            // For example a location "x-schema:A.xsd" gives the file name "A.xsd"
                            // and, with directory D, the path "D\A.xsd".
                            var schemaFile = location.Replace("x-schema:", string.Empty).Trim();

                            // The builder is shared by both locations, so it is cleared first to
                            // keep the two paths from running together.
                            sb.Clear();
                            sb.Append(xmlSchemaDirectoryPath);
                            sb.Append("\\");
                            sb.Append(schemaFile);
                            // The location string is passed as the schema's target namespace and
                            // the built path as its file.
                            if (File.Exists(sb.ToString())) schemas.Add(location, sb.ToString());
                        }
                    }
                }
                var settings = new XmlReaderSettings
                {
                    IgnoreWhitespace = true,
                    IgnoreComments = true,
                    IgnoreProcessingInstructions = true,
                    ValidationType = validate ? ValidationType.Schema : ValidationType.None,
                    Schemas = schemas
                };

                var stringReader = new StringReader(xmlString);
                var xmlReader = XmlReader.Create(stringReader, settings);

                // Starting from the reader's initial state, ReadToDescendant also matches the root
                // itself when it is named FDT.
                if (xmlReader.ReadToDescendant(XmlElementTag))
                {
                    // The root is built with a null ResourceManager.
                    faProcessImage = new FaProcessImage(null, xmlReader);
                }
                xmlReader.Close();
            }

            return faProcessImage;
        }

        /// <summary>
        /// Convert FaProcessImage to a string.
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // Writing into a StringBuilder makes the XML declaration say utf-16 whatever the
            // Encoding setting, which is why that text is stripped further down.
            var sb = new StringBuilder();
            try
            {
                var settings = new XmlWriterSettings(){Indent = true, IndentChars = "\t", Encoding = System.Text.Encoding.UTF8};
                var xmlWriter = XmlWriter.Create(sb, settings);

                // WriteInstanceToXml writes an empty default namespace, which appears as xmlns=""
                // in the text; it is swapped for the process-image namespace afterwards, because
                // the writer rejects a non-empty default namespace on an element it is writing in
                // no namespace. The replacement hits every xmlns="" in the output, not only the
                // root's.
                string oldNameSpace = "xmlns=\"\"";
                string newNameSpace = "xmlns=\"" + SchemaLocalization.FdtProcessImageSchema + "\"";

                WriteInstanceToXml(xmlWriter);

                if (xmlWriter != null)
                {
                    xmlWriter.Flush();
                    xmlWriter.Close();
                }

                sb.Replace(" encoding=\"utf-16\"", "");

                sb.Replace(oldNameSpace, newNameSpace);
            }
            catch (ArgumentNullException ex)
            {
                // Only ArgumentNullException is caught; it is logged and the builder's current
                // content, possibly empty, is returned.
                TraceWrapper.WriteMessageToLog(traceSource, null, "ArgumentNullException.ToString", ex.Message, TraceEventType.Error);
            }

            return sb.ToString();
        }

        /// <summary>
        /// Method to write instance of FaProcessImage to XmlWriter.
        /// It can be used to create xml-file from FaProcessImage.
        /// </summary>
        /// <param name="xmlWriter"></param>
        public override void WriteInstanceToXml(XmlWriter xmlWriter)
        {
            if (xmlWriter == null)
            {
                TraceWrapper.WriteMessageToLog(traceSource, resourceManager, "ArgumentNullException.XmlWriter", TraceEventType.Error);
                throw new ArgumentNullException("xmlWriter");
            }

            xmlWriter.WriteStartElement(XmlElementTag);

            base.WriteBaseAttributes(xmlWriter, true);

            if (!string.IsNullOrEmpty(this.SchemaVersion))
                xmlWriter.WriteAttributeString(XmlSchemaVersionAttribute, this.SchemaVersion);

            // Direct callers of this method get xmlns="" on the root; only ToString rewrites it to
            // the schema namespace.
            xmlWriter.WriteAttributeString(XmlNamespaceAttribute, string.Empty);
            // Binds the fdt prefix to the data-types schema namespace, which child elements use
            // for their fdt: attributes.
            xmlWriter.WriteAttributeString(XmlNamespaceAttribute, "fdt", null, SchemaLocalization.FDTDataTypesSchema);

            if (this.Masters != null) this.Masters.WriteInstanceToXml(xmlWriter);
            
            xmlWriter.WriteEndElement();
        }

        #region ICloneable members

        public override object Clone()
        {
            throw new NotSupportedException();
        }
        #endregion
    }
}
