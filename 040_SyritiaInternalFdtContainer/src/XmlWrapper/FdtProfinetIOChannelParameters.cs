using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using System.Xml.Schema;
using System.Resources;
using Syritia.Fdt.Container;
using Syritia.Fdt.Container.XmlWrapper;

namespace Syritia.Internal.Fdt.Container.XmlWrapper
{
    /// <summary>
    /// FDT channel parameters of a Profinet IO channel.
    /// </summary>
    [Serializable]
    public class FdtProfinetIOChannelParameters : FdtChannelParameters
    {
        #region Constructors / Destructors

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="resourceManager">Reference to resource manager (can be NULL)</param>
        /// <param name="nodeId">Node Id (GUID)</param>
        /// <param name="processChannelProxy">Reference to Process Channel Proxy (NOT NULL)</param>
        /// <param name="fdtChannelType">The corresponding FdtChannelType</param>
        /// <param name="fdtProfinetIOChannel">FdtProfinetIOChannel element (NOT NULL)</param>
        /// <param name="schemaVersion">
        /// Version of the schema of the FDT channel parameters to be created.
        /// If no value is supplied the ADI will determine the schema version automatically by using the current DTMInfos.asmx web service into account.
        /// </param>
        public FdtProfinetIOChannelParameters(ResourceManager resourceManager, string nodeId, IProcessChannelProxy processChannelProxy, IFdtChannelType fdtChannelType,
                                        IFdtProfinetIOChannel fdtProfinetIOChannel, Nullable<uint> schemaVersion)
            : base(resourceManager, nodeId, processChannelProxy, fdtChannelType, fdtProfinetIOChannel, ChannelType.ProfinetIO, schemaVersion)
        {
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="resourceManager">Reference to resource manager (can be NULL)</param>
        /// <param name="nodeId">Node Id (GUID)</param>
        /// <param name="processChannelProxy">Reference to Process Channel Proxy (NOT NULL)</param>
        /// <param name="fdtChannelType">The corresponding FdtChannelType</param>
        /// <param name="fdtProfinetIOChannel">FdtProfinetIOChannel element (NOT NULL)</param>
        public FdtProfinetIOChannelParameters(ResourceManager resourceManager, string nodeId, IProcessChannelProxy processChannelProxy, IFdtChannelType fdtChannelType,
                                        IFdtProfinetIOChannel fdtProfinetIOChannel)
            : this(resourceManager, nodeId, processChannelProxy, fdtChannelType, fdtProfinetIOChannel, null)
        {
        }

        /// <summary>
        /// Constructor from XmlReader
        /// </summary>
        /// <param name="resourceManager">Reference to resource manager (can be NULL)</param>
        /// <param name="xmlReader">Reference to XmlReader (NOT NULL)</param>
        /// <param name="processChannelProxy">Reference to Process Channel Proxy (NOT NULL)</param>
        /// <exception cref="ArgumentNullException">xmlReader is NULL</exception>
        public FdtProfinetIOChannelParameters(ResourceManager resourceManager, XmlReader xmlReader, IProcessChannelProxy processChannelProxy)
            : base(resourceManager, xmlReader, processChannelProxy)
        {
            // The channel type is set explicitly because the XML path does not pass it to the
            // base, unlike the value constructor.
            this.ChannelType = ChannelType.ProfinetIO;

            XmlReader xmlSubReader = xmlReader.ReadSubtree();

            while (xmlSubReader.Read())
            {
                // The subtree reader and xmlReader share one position, so the element test is made
                // on xmlReader. The outer FDT element itself lands in the default branch.
                if (xmlReader.NodeType == XmlNodeType.Element)
                {
                    switch (xmlReader.Name)
                    {
                        case "FDTChannel":
                            {
                                // A later FDTChannel element replaces an earlier one, so only the
                                // last channel in the document is kept.
                                this.FdtChannelData = new FdtProfinetIOChannel(this.resourceManager, xmlReader, processChannelProxy);
                                break;
                            }
                        default:
                            {
                                base.ReadBaseElements(xmlReader);
                                break;
                            }
                    }
                }
            }

            xmlSubReader.Close();
        }

        /// <summary>
        /// Copy constructor.
        /// </summary>
        /// <param name="fdtProfinetIOChannelParameters">The FdtProfinetIOChannelParameters to be copied.</param>
        public FdtProfinetIOChannelParameters(FdtProfinetIOChannelParameters fdtProfinetIOChannelParameters)
            : base(fdtProfinetIOChannelParameters)
        {
        }

        #endregion

        #region ICloneable Members

        /// <summary>
        /// Copy method.
        /// </summary>
        /// <returns>A copy of this FdtProfinetIOChannelParameters.</returns>
        public override object Clone()
        {
            return new FdtProfinetIOChannelParameters(this);
        }

        #endregion

        #region IAbstractBaseElement Members
        /// <summary>
        /// Method to write the instance to XML.
        /// </summary>
        /// <param name="xmlWriter">Reference to XmlWriter (NOT NULL)</param>
        /// <exception cref="ArgumentNullException">xmlWriter is NULL</exception>
        public override void WriteInstanceToXml(XmlWriter xmlWriter)
        {
            if (xmlWriter == null)
            {
                TraceWrapper.WriteMessageToLog(traceSource, this.resourceManager, "ArgumentNullException.XmlWriter", TraceEventType.Error);

                throw new ArgumentNullException("xmlWriter");
            }

            xmlWriter.WriteStartElement("FDT");

            base.WriteBaseAttributes(xmlWriter);
            base.WriteBaseElements(xmlWriter);

            ((FdtProfinetIOChannel)this.FdtChannelData).WriteInstanceToXml(xmlWriter);

            xmlWriter.WriteEndElement();
        }

        /// <summary>
        /// Method to convert the instance to string.
        /// </summary>
        /// <returns>A string that represents the current object.</returns>
        public override string ToString()
        {
            StringBuilder instanceStringBuilder = new StringBuilder();
            try
            {
                XmlWriterSettings xmlWriterSettings = new XmlWriterSettings();
                xmlWriterSettings.Indent = true;
                xmlWriterSettings.IndentChars = "\t";
                xmlWriterSettings.Encoding = Encoding.UTF8;
                xmlWriterSettings.NewLineOnAttributes = true;
                // A writer over a StringBuilder always declares utf-16 regardless of the Encoding
                // setting, which is why that declaration text is stripped afterwards.
                XmlWriter xmlWriter = XmlWriter.Create(instanceStringBuilder, xmlWriterSettings);

                this.WriteInstanceToXml(xmlWriter);

                xmlWriter.Flush();
                xmlWriter.Close();

                // This removes the utf-16 declaration so the text does not claim an encoding it
                // may not be stored in.
                instanceStringBuilder.Replace(" encoding=\"utf-16\"", "");
                String interlibHeader = CreateFirstElementWithSchemaText("FDT",
                    "x-schema:FDTProfinetIOChannelParameterSchema.xml",
                    "fdt",
                    "x-schema:FDTDataTypesSchema.xml");
                // The schema header only replaces a start tag that is exactly "<FDT>". If the base
                // writes attributes onto FDT, no replacement happens.
                instanceStringBuilder.Replace("<FDT>", interlibHeader);
            }
            catch (ArgumentNullException e)
            {
                TraceWrapper.WriteMessageToLog(traceSource, null, "ArgumentNullException.ToString", e.Message, TraceEventType.Error);
            }

            // If an ArgumentNullException was caught, whatever had been written up to that point
            // is returned.
            return instanceStringBuilder.ToString();
        }
        #endregion

        #region Local Methods
        /// <summary>
        /// Method to create a instance an initialize it from string.
        /// </summary>
        /// <param name="processChannelProxy">Reference to Process Channel Proxy (NOT NULL)</param>
        /// <param name="xmlSchemaDirectoryPath">The directory path where the XML schema files used to validate the XML string are located</param>
        /// <param name="fdtChannelTypeInformation">The FDT channel type which the instance belongs to</param>
        /// <param name="validate">Validation flag (not evaluated)</param>
        /// <returns>A FdtProfinetIOChannelParameters</returns>
        public static FdtProfinetIOChannelParameters CreateInstance(ProcessChannelProxy processChannelProxy, string xmlSchemaDirectoryPath,
                                                                FdtChannelTypeInformation fdtChannelTypeInformation, bool validate)
        {
            FdtProfinetIOChannelParameters fdtProfinetIOChannelParameters = null;

            try
            {
                StringBuilder xmlSchemaFilesPath = new StringBuilder();

                XmlSchemaSet xmlSchemaSet = new XmlSchemaSet();

                if (processChannelProxy == null)
                {
                    throw new ArgumentNullException("processChannelProxy");
                }

                if (fdtChannelTypeInformation == null)
                {
                    throw new ArgumentNullException("fdtChannelTypeInformation");
                }

                // A schema is added only when the directory exists, both strings are non-empty and
                // the file is present. Otherwise the schema set stays empty and parsing still
                // proceeds.
                if (!String.IsNullOrEmpty(xmlSchemaDirectoryPath))
                {
                    if (Directory.Exists(xmlSchemaDirectoryPath))
                    {
                        if (!String.IsNullOrEmpty(fdtChannelTypeInformation.FdtXXXChannelSchema) &&
                            !String.IsNullOrEmpty(fdtChannelTypeInformation.ChannelParameters))
                        {
                            xmlSchemaFilesPath.Append(xmlSchemaDirectoryPath);
                            xmlSchemaFilesPath.Append("\\");
                            // The file name is taken from the schema reference after a
                            // fixed-length prefix. The unshortened reference is kept as the
                            // namespace key on the next line.
                            xmlSchemaFilesPath.Append(fdtChannelTypeInformation.FdtXXXChannelSchema.Substring(9));

                            if (File.Exists(xmlSchemaFilesPath.ToString()))
                            {
                                xmlSchemaSet.Add(fdtChannelTypeInformation.FdtXXXChannelSchema, xmlSchemaFilesPath.ToString());
                            }
                        }
                    }
                }

                XmlReaderSettings xmlReaderSettings = new XmlReaderSettings();
                xmlReaderSettings.IgnoreWhitespace = true;
                xmlReaderSettings.IgnoreComments = true;                                
                xmlReaderSettings.IgnoreProcessingInstructions = true;
                xmlReaderSettings.Schemas = xmlSchemaSet;
                if (validate)
                {
                    xmlReaderSettings.ValidationType = ValidationType.Schema;
                }
  
                XmlReader xmlReader = XmlReader.Create(new StringReader(fdtChannelTypeInformation.ChannelParameters), xmlReaderSettings);

                // If no FDT element is found, the method returns null and does not throw.
                if (xmlReader.ReadToDescendant("FDT"))
                {
                    fdtProfinetIOChannelParameters = new FdtProfinetIOChannelParameters(null, xmlReader, processChannelProxy);
                }

                xmlReader.Close();
            }
            catch (ArgumentNullException e)
            {
                TraceWrapper.WriteMessageToLog(traceSource, null, "ArgumentNullException.ToString", e.Message, TraceEventType.Error);
            }

            return fdtProfinetIOChannelParameters;
        }

        /// <summary>
        /// Method to create a instance an initialize it from string.
        /// </summary>
        /// <param name="processChannelProxy">Reference to Process Channel Proxy (NOT NULL)</param>
        /// <param name="xmlSchemaDirectoryPath">The directory path where the XML schema files used to validate the XML string are located</param>
        /// <param name="fdtChannelTypeInformation">The FDT channel type which the instance belongs to</param>
        /// <returns>A FdtProfinetIOChannelParameters</returns>
        public static FdtProfinetIOChannelParameters CreateInstance(ProcessChannelProxy processChannelProxy, string xmlSchemaDirectoryPath, FdtChannelTypeInformation fdtChannelTypeInformation)
        {
            // The validate flag is passed as false, and the four-argument overload does not
            // evaluate it anyway.
            return CreateInstance(processChannelProxy, xmlSchemaDirectoryPath, fdtChannelTypeInformation, false);
        }

        #endregion
    }
}
