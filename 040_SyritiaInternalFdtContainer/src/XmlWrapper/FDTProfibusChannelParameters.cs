/*
 * Represents PROFIBUS channel parameters: it fixes the channel type of the common
 * FdtChannelParameters base to PROFIBUS and carries an FdtProfibusChannel as its channel data.
 * Parameters are built from explicit values, from an FDT element in an XmlReader, or as a copy.
 * WriteInstanceToXml emits an FDT root with the base content followed by the channel, and ToString
 * turns that output into indented text with a schema-bearing root element. CreateInstance parses
 * the ChannelParameters text of an FdtChannelTypeInformation back into an instance, optionally
 * validating it against a schema file found in a given directory.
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
    /// FDTProfibusChannelParameters
    /// </summary>
    [Serializable]
    public class FdtProfibusChannelParameters : FdtChannelParameters
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="FdtProfibusChannelParameters" /> class.
        /// </summary>
        /// <param name="resourceManager">resourceManager</param>
        /// <param name="nodeId">nodeId</param>
        /// <param name="processChannelProxy">ProcessChannelProxy</param>
        /// <param name="fdtChannelType">fdtChannelType</param>
        /// <param name="fdtProfibusChannel">fdtProfibusChannel</param>
        /// <param name="schemaVersion">schemaVersion</param>
        public FdtProfibusChannelParameters(
            ResourceManager resourceManager,
            string nodeId,
            IProcessChannelProxy processChannelProxy,
            IFdtChannelType fdtChannelType,
            Syritia.Fdt.Container.XmlWrapper.IFdtProfibusChannel fdtProfibusChannel,
            uint? schemaVersion)
            : base(resourceManager, nodeId, processChannelProxy, fdtChannelType, fdtProfibusChannel, ChannelType.PROFIBUS, schemaVersion)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FdtProfibusChannelParameters" /> class.
        /// </summary>
        /// <param name="resourceManager">resourceManager</param>
        /// <param name="nodeId">nodeId</param>
        /// <param name="processChannelProxy">ProcessChannelProxy</param>
        /// <param name="fdtChannelType">fdtChannelType</param>
        /// <param name="fdtProfibusChannel">fdtProfibusChannel</param>
        public FdtProfibusChannelParameters(
            ResourceManager resourceManager,
            string nodeId,
            IProcessChannelProxy processChannelProxy,
            IFdtChannelType fdtChannelType,
            Syritia.Fdt.Container.XmlWrapper.IFdtProfibusChannel fdtProfibusChannel)
            : this(resourceManager, nodeId, processChannelProxy, fdtChannelType, fdtProfibusChannel, null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FdtProfibusChannelParameters" /> class.
        /// </summary>
        /// <param name="resourceManager">resourceManager</param>
        /// <param name="xmlReader">XmlReader</param>
        /// <param name="processChannelProxy">ProcessChannelProxy</param>
        public FdtProfibusChannelParameters(ResourceManager resourceManager, XmlReader xmlReader, IProcessChannelProxy processChannelProxy)
            : base(resourceManager, xmlReader, processChannelProxy)
        {
            // The base XML constructor gets no channel type argument, so PROFIBUS is assigned here
            // before the children are read.
            this.ChannelType = ChannelType.PROFIBUS;
            XmlReader subTree = xmlReader.ReadSubtree();
            while (subTree.Read())
            {
                if (xmlReader.NodeType == XmlNodeType.Element)
                {
                    // The FDTChannel child is handed to FdtProfibusChannel, which reads its own
                    // subtree. Every other element goes to the base reader, so base elements and
                    // the channel can appear in any order.
                    if (xmlReader.Name == "FDTChannel")
                    {
                        this.FdtChannelData = new FdtProfibusChannel(this.resourceManager, xmlReader, processChannelProxy);
                    }
                    else
                    {
                        this.ReadBaseElements(xmlReader);
                    }
                }
            }

            // Closing the subtree reader leaves xmlReader on the end of the FDT element.
            subTree.Close();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FdtProfibusChannelParameters" /> class.
        /// </summary>
        /// <param name="fdtProfibusChannelParameters">fdtProfibusChannelParameters.</param>
        public FdtProfibusChannelParameters(FdtProfibusChannelParameters fdtProfibusChannelParameters)
            : base(fdtProfibusChannelParameters)
        {
        }

        /// <summary>
        /// Clone Method to create deep copy of FdtChannelParameters instance
        /// </summary>
        /// <returns>FdtProfibusChannelParameters object</returns>
        public override object Clone()
        {
            return new FdtProfibusChannelParameters(this);
        }

        /// <summary>
        /// WriteInstanceToXml
        /// </summary>
        /// <param name="xmlWriter">xmlWriter</param>
        public override void WriteInstanceToXml(XmlWriter xmlWriter)
        {
            if (xmlWriter == null)
            {
                TraceWrapper.WriteMessageToLog(traceSource, resourceManager, "ArgumentNullException.XmlWriter", TraceEventType.Error);
                throw new ArgumentNullException("xmlWriter");
            }

            xmlWriter.WriteStartElement("FDT");
            this.WriteBaseAttributes(xmlWriter);
            this.WriteBaseElements(xmlWriter);
            ((FdtProfibusChannel)this.FdtChannelData).WriteInstanceToXml(xmlWriter);
            xmlWriter.WriteEndElement();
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

                // A writer over a StringBuilder ignores the UTF-8 setting and declares utf-16,
                // which is why the encoding attribute is stripped below.
                XmlWriter xmlWriter = XmlWriter.Create(stringBuilder, xmlWriterSettings);
                this.WriteInstanceToXml(xmlWriter);

                // Flushing and closing before the replacements ensures all buffered output is in
                // the builder.
                xmlWriter.Flush();
                xmlWriter.Close();

                // UTF-16 doesn't make sense because it is UTF-8 oriented string without standard header
                stringBuilder.Replace(" encoding=\"utf-16\"", "");
                // The helper builds a root start tag that names the channel parameter schema and
                // the data types schema under the fdt prefix, and that tag replaces the plain
                // <FDT> tag in the text.
                string firstElement = CreateFirstElementWithSchemaText("FDT", "x-schema:FDTProfibusChannelParameterSchema.xml", "fdt", "x-schema:FDTDataTypesSchema.xml");
                stringBuilder.Replace("<FDT>", firstElement);
            }
            catch (ArgumentNullException argumentNullException)
            {
                // On ArgumentNullException only a log entry is made, and whatever text was built
                // so far is returned.
                TraceWrapper.WriteMessageToLog(traceSource, null, "ArgumentNullException.ToString", argumentNullException.Message, TraceEventType.Error);
            }

            return stringBuilder.ToString();
        }

        /// <summary>
        /// Create Instance from xml string
        /// </summary>
        /// <param name="processChannelProxy">ProcessChannelProxy</param>
        /// <param name="xmlSchemaDirectoryPath">xmlSchemaDirectoryPath</param>
        /// <param name="fdtChannelTypeInformation">fdtChannelTypeInformation</param>
        /// <param name="validate">validate</param>
        /// <returns>IDataTypeInformationResponse instance</returns>
        public static FdtProfibusChannelParameters CreateInstance(ProcessChannelProxy processChannelProxy, string xmlSchemaDirectoryPath, FdtChannelTypeInformation fdtChannelTypeInformation, bool validate)
        {
            // Stays null when an argument is rejected or no FDT element is found.
            FdtProfibusChannelParameters fdtProfibusChannelParameters = null;

            try
            {
                StringBuilder stringBuilder = new StringBuilder();
                XmlReader xmlReader = null;
                XmlReaderSettings xmlReaderSettings = null;
                System.Xml.Schema.XmlSchemaSet schemaSet = new System.Xml.Schema.XmlSchemaSet();

                // Both null checks throw inside the try, so a null argument is logged and the
                // method returns null instead of throwing.
                if (processChannelProxy == null)
                {
                    throw new ArgumentNullException("processChannelProxy");
                }

                if (fdtChannelTypeInformation == null)
                {
                    throw new ArgumentNullException("fdtChannelTypeInformation");
                }

                // Add schemaset
                if (!string.IsNullOrEmpty(xmlSchemaDirectoryPath) && Directory.Exists(xmlSchemaDirectoryPath))
                {
                    // A schema is loaded only when the directory exists and both the schema
                    // reference and the parameter text are non-empty; otherwise the schema set
                    // stays empty.
                    if (!string.IsNullOrEmpty(fdtChannelTypeInformation.FdtXXXChannelSchema) && 
                        !string.IsNullOrEmpty(fdtChannelTypeInformation.ChannelParameters))
                    {
                        stringBuilder.Append(xmlSchemaDirectoryPath);
                        stringBuilder.Append("\\");
                        // Substring(9) drops the first nine characters of the reference, so a
                        // value like x-schema:Name.xml becomes the file name Name.xml in the
                        // schema directory. A reference shorter than nine characters throws
                        // ArgumentOutOfRangeException, which is not caught.
                        stringBuilder.Append(fdtChannelTypeInformation.FdtXXXChannelSchema.Substring(9));
                        if (File.Exists(stringBuilder.ToString()))
                        {
                            // The file is added under the schema reference string as its target
                            // namespace.
                            schemaSet.Add(fdtChannelTypeInformation.FdtXXXChannelSchema, stringBuilder.ToString());
                        }
                    }
                }

                xmlReaderSettings = new XmlReaderSettings();
                xmlReaderSettings.IgnoreWhitespace = true;
                xmlReaderSettings.IgnoreComments = true;
                xmlReaderSettings.IgnoreProcessingInstructions = true;
                // The schemas are enforced only when the validate argument is set.
                xmlReaderSettings.Schemas = schemaSet;
                // Without validate, the reader keeps the default validation type and the schemas
                // are not applied.
                if (validate)
                {
                    xmlReaderSettings.ValidationType = ValidationType.Schema;
                }

                // A null ChannelParameters makes StringReader throw ArgumentNullException, which
                // is caught and gives a null result.
                xmlReader = XmlReader.Create(new StringReader(fdtChannelTypeInformation.ChannelParameters), xmlReaderSettings);
                // ReadToDescendant searches the whole document for the first FDT element; if there
                // is none, the result stays null.
                if (xmlReader.ReadToDescendant("FDT"))
                {
                    fdtProfibusChannelParameters = new FdtProfibusChannelParameters(null, xmlReader, processChannelProxy);
                }

                xmlReader.Close();
            }
            catch (ArgumentNullException argumentNullException)
            {
                TraceWrapper.WriteMessageToLog(traceSource, null, "ArgumentNullException.ToString", argumentNullException.Message, TraceEventType.Error);
            }

            return fdtProfibusChannelParameters;
        }

        /// <summary>
        /// Create Instance from xml string
        /// </summary>
        /// <param name="processChannelProxy">ProcessChannelProxy</param>
        /// <param name="xmlSchemaDirectoryPath">xmlSchemaDirectoryPath</param>
        /// <param name="fdtChannelTypeInformation">fdtChannelTypeInformation</param>
        /// <returns>FdtProfibusChannelParameters instance</returns>
        public static FdtProfibusChannelParameters CreateInstance(ProcessChannelProxy processChannelProxy, string xmlSchemaDirectoryPath, FdtChannelTypeInformation fdtChannelTypeInformation)
        {
            // Parses without schema validation.
            return CreateInstance(processChannelProxy, xmlSchemaDirectoryPath, fdtChannelTypeInformation, false);
        }
    }
}
