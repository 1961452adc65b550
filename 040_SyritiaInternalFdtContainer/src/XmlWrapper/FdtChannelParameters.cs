using System;
using System.Diagnostics;
using System.IO;
using System.Resources;
using System.Text;
using System.Xml;
using System.Xml.Schema;
using Syritia.Fdt.Container;
using Syritia.Fdt.Container.XmlWrapper;

namespace Syritia.Internal.Fdt.Container.XmlWrapper
{
    /// <summary>
    /// Provides methods and properties to deal with an FDT parameters contained in an XML element.
    /// </summary>
    /// <remarks>
    /// <para>
    /// The FDT specification provides an XML schema for this element. A copy of the schema can be found within the WorkingDir folder.
    /// </para>
    /// <para>
    /// The FDT high level view standard defines the format of the XML string. This standard provides access to the XML data depending on the meaning and the access from a general user.
    /// </para>
    /// </remarks>
    [Serializable]
    public abstract class FdtChannelParameters : AbstractBaseDocumentElement, IFdtChannelParameters
    {
        #region property variables

        /// <summary>
        /// The <see cref="IFdtChannelType"/> instance of the enclosing configuration.
        /// </summary>
        private IFdtChannelType fdtChannelType;

        /// <summary>
        /// The <see cref="IFdtChannelData"/> instance of the enclosing configuration.
        /// </summary>
        private IFdtChannelData fdtChannelData;

        /// <summary>
        /// The <see cref="ChannelType"/> instance of the enclosing configuration.
        /// </summary>
        private ChannelType channelType;

        /// <summary>
        /// The <c>schemaVersion</c> XML attribute shall specify the version of the XXXGlobalParameters schema used.
        /// </summary>
        private double? schemaVersion;

        /// <summary>
        /// The <see cref="IProcessChannelProxy"/> width serves the process channel communication.
        /// </summary>
        private IProcessChannelProxy processChannelProxy;

        #endregion property variables

        #region properties

        /// <summary>
        /// Gets the FieldbusType of the enclosing <c>XxxDescriptor</c>.
        /// </summary>
        /// <value>
        /// The FieldbusType of the enclosing <c>XxxDescriptor</c>.
        /// </value>
        public IFdtChannelType FdtChannelType
        {
            get { return fdtChannelType; }
        }

        /// <summary>
        /// Gets and sets the <see cref="IFdtChannelData"/> instance of the enclosing configuration.
        /// </summary>
        /// <value>
        /// The <see cref="IFdtChannelData"/> instance of the enclosing configuration.
        /// </value>
        /// <remarks>
        /// The <see cref="IFdtChannelData"/> instance contains information about the <c>XxxChannelData</c> XML element which stored the configuration data of the DTM instance.
        /// </remarks>
        public IFdtChannelData FdtChannelData
        {
            get
            {
                TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.FdtChannelData.Get", TraceEventType.Verbose);
                return fdtChannelData;
            }

            set
            {
                TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.FdtChannelData.Set", TraceEventType.Verbose);
                fdtChannelData = value;
            }
        }

        /// <summary>
        /// Gets and sets the <see cref="ChannelType"/> instance of the enclosing configuration.
        /// </summary>
        /// <value>
        /// The <see cref="ChannelType"/> instance of the enclosing configuration.
        /// </value>
        /// <remarks>
        /// The <see cref="ChannelType"/> instance contains information about the channel type of the configuration.
        /// </remarks>
        public ChannelType ChannelType
        {
            get
            {
                TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.ChannelType.Get", TraceEventType.Verbose);
                return channelType;
            }

            set
            {
                TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.ChannelType.Set", TraceEventType.Verbose);
                channelType = value;
            }
        }

        /// <summary>
        /// Gets and sets the <c>schemaVersion</c> XML attribute which shall specify the version of the XXXGlobalParameters schema used.
        /// </summary>
        /// <value>
        /// The <c>schemaVersion</c> XML attribute name.
        /// </value>
        /// <remarks>
        /// <para>
        /// The FDT specification provides an XML schema for the project element. A copy of the schema can be found within the WorkingDir folder.
        /// </para>
        /// <para>
        /// For more information about the XML structure of the project file, see the FDT standard 2.19.
        /// </para>
        /// </remarks>
        public double? SchemaVersion
        {
            get
            {
                TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.SchemaVersion.Get", TraceEventType.Verbose);
                return schemaVersion;
            }

            set
            {
                TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.SchemaVersion.Set", TraceEventType.Verbose);
                schemaVersion = value;
            }
        }

        /// <summary>
        /// Gets the <see cref="IProcessChannelProxy"/> width serves the process channel communication.
        /// </summary>
        /// <value>
        /// The <see cref="IProcessChannelProxy"/> width serves the process channel communication.
        /// </value>
        public IProcessChannelProxy ProcessChannelProxy
        {
            get
            {
                TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.ProcessChannelProxy.Get", TraceEventType.Verbose);
                return processChannelProxy;
            }
        }

        #endregion properties

        #region constructors and operation

        /// <summary>
        /// Constructor for the abstract FdtChannelParameter.
        /// </summary>
        /// <param name="resourceManager">
        /// The <see cref="ResourceManager"/> instance which contains this instance.
        /// If you specifieds the value as null, you should override static methods GetOrganisationString, GetOrganisationCode and GetOrganisationResource of Proxies class, otherwise default organisation resources will be used for this instance.
        /// </param>
        /// <param name="nodeId">
        /// The node identifier of the enclosing node.
        /// </param>
        /// <param name="processChannelProxy">
        /// The <see cref="IProcessChannelProxy"/> width serves the process channel communication.
        /// </param>
        /// <param name="fdtChannelType">
        /// The <see cref="IFdtChannelType"/> instance of the enclosing configuration.
        /// </param>
        /// <param name="fdtChannelData">
        /// The <see cref="IFdtChannelData"/> instance of the enclosing configuration.
        /// </param>
        /// <param name="channelType">
        /// The <see cref="ChannelType"/> instance of the enclosing configuration.
        /// </param>
        /// <param name="schemaVersion">
        /// The <c>schemaVersion</c> XML attribute which shall specify the version of the XXXGlobalParameters schema used.
        /// </param>
        protected FdtChannelParameters(ResourceManager resourceManager, string nodeId, IProcessChannelProxy processChannelProxy, IFdtChannelType fdtChannelType, IFdtChannelData fdtChannelData, ChannelType channelType, uint? schemaVersion)
            : base(resourceManager, nodeId)
        {
            try
            {
                // All three references are checked in order; the first null found aborts the
                // remaining assignments.
                this.processChannelProxy = processChannelProxy;

                if (this.processChannelProxy == null)
                {
                    throw new ArgumentNullException("processChannelProxy");
                }

                this.fdtChannelType = fdtChannelType;

                if (this.fdtChannelType == null)
                {
                    throw new ArgumentNullException("fdtChannelType");
                }

                this.fdtChannelData = fdtChannelData;

                if (this.fdtChannelData == null)
                {
                    throw new ArgumentNullException("fdtChannelData");
                }

                this.channelType = channelType;
                // The unsigned version converts to the stored double, so 2 becomes 2.0.
                this.schemaVersion = schemaVersion;
            }
            catch (ArgumentNullException e)
            {
                // The exception is logged and swallowed, so the object is still created with the
                // failed field and everything after it left unset.
                TraceWrapper.WriteMessageToLog(traceSource, this.resourceManager, "ArgumentNullException", e.Message, TraceEventType.Error);
            }
        }

        /// <summary>
        /// Constructor for the abstract FdtChannelParameter.
        /// </summary>
        /// <param name="resourceManager">
        /// The <see cref="ResourceManager"/> instance which contains this instance.
        /// If you specifieds the value as null, you should override static methods GetOrganisationString, GetOrganisationCode and GetOrganisationResource of Proxies class, otherwise default organisation resources will be used for this instance.
        /// </param>
        /// <param name="nodeId">
        /// The node identifier of the enclosing node.
        /// </param>
        /// <param name="processChannelProxy">
        /// The <see cref="IProcessChannelProxy"/> width serves the process channel communication.
        /// </param>
        /// <param name="fdtChannelType">
        /// The <see cref="IFdtChannelType"/> instance of the enclosing configuration.
        /// </param>
        /// <param name="fdtChannelData">
        /// The <see cref="IFdtChannelData"/> instance of the enclosing configuration.
        /// </param>
        /// <param name="channelType">
        /// The <see cref="ChannelType"/> instance of the enclosing configuration.
        /// </param>
        protected FdtChannelParameters(ResourceManager resourceManager, string nodeId, IProcessChannelProxy processChannelProxy, IFdtChannelType fdtChannelType, IFdtChannelData fdtChannelData, ChannelType channelType)
            : this(resourceManager, nodeId, processChannelProxy, fdtChannelType, fdtChannelData, channelType, null)
        {
        }

        /// <summary>
        /// Constructor for the abstract FdtChannelParameter from an xmlString.
        /// </summary>
        /// <param name="resourceManager">
        /// The <see cref="ResourceManager"/> instance which contains this instance.
        /// If you specifieds the value as null, you should override static methods GetOrganisationString, GetOrganisationCode and GetOrganisationResource of Proxies class, otherwise default organisation resources will be used for this instance.
        /// </param>
        /// <param name="xmlReader">
        /// The <see cref="XmlReader"/> instance containing the XML element describing the XXXGlobalParameters instance.
        /// <para>
        /// The reader shall be positioned on the description element (e.g. on XmlNodeType.Element).
        /// </para>
        /// </param>
        /// <param name="processChannelProxy">
        /// The <see cref="IProcessChannelProxy"/> width serves the process channel communication.
        /// </param>
        protected FdtChannelParameters(ResourceManager resourceManager, XmlReader xmlReader, IProcessChannelProxy processChannelProxy)
            : base(resourceManager, xmlReader)
        {
            try
            {
                this.processChannelProxy = processChannelProxy;

                if (this.processChannelProxy == null)
                {
                    throw new ArgumentNullException("processChannelProxy");
                }

                string schemaString = xmlReader.GetAttribute("schemaVersion");

                // Without a schemaVersion attribute the version defaults to 1.21; when the
                // attribute is present it is parsed as a double, so "2" gives 2.0 and
                // "1.21" gives 1.21.
                if (string.IsNullOrEmpty(schemaString))
                {
                    schemaVersion = 1.21;
                }
                else
                {
                    schemaVersion = XmlConvert.ToDouble(schemaString);
                }
            }
            catch (ArgumentNullException e)
            {
                TraceWrapper.WriteMessageToLog(traceSource, null, "ArgumentNullException", e.Message, TraceEventType.Error);
            }
        }

        /// <summary>
        /// Copy constructor for the abstract XxxGlobalParameters.
        /// </summary>
        /// <param name="fdtChannelParameter">
        /// The copy source.
        /// </param>
        protected FdtChannelParameters(FdtChannelParameters fdtChannelParameter)
            : base(fdtChannelParameter)
        {
            // The proxy is shared with the source, while the channel type is cloned; the channel
            // data is not carried over to the copy.
            processChannelProxy = fdtChannelParameter.ProcessChannelProxy;
            fdtChannelType = fdtChannelParameter.FdtChannelType.Clone() as IFdtChannelType;
            channelType = fdtChannelParameter.ChannelType;
            schemaVersion = fdtChannelParameter.SchemaVersion;
        }

        /// <summary>
        /// Creates <see cref="FdtChannelParameters"/> instance of an XML formatted string.
        /// </summary>
        /// <param name="xmlString">The XML formatted string containing an <c>XXXGlobalParameters</c> and its sub elements.</param>
        /// <param name="xmlSchemaDirectoryPath">The path of the schema directory. Can be null.</param>
        /// <param name="projectNode">A reference to an IProcessChannelProxy used for variable access.</param>
        /// <param name="validate">Specifies whether or not validation shall be performed.</param>
        /// <returns>FdtChannelParameters instance, if ChannelType is supported , otherwise null.</returns>
        public static IFdtChannelParameters CreateInstance(string xmlString, string xmlSchemaDirectoryPath, ProjectNode projectNode, bool validate)
        {
            IFdtChannelParameters fdtChannelParameter = null;

            if (!string.IsNullOrEmpty(xmlString))
            {
                XmlReader xmlReader;

                XmlSchemaSet xmlSchemaSet = new XmlSchemaSet();
                StringBuilder fullXmlSchemaPath = new StringBuilder();

                // The bus category used is always the first one of the project node, so the node
                // must have at least one.
                FdtChannelTypeInformation channelTypeInformation = FdtMethodWrapper.GetFdtChannelTypeInformation(xmlString, projectNode.BusCategories[0]);

                if (!string.IsNullOrEmpty(xmlSchemaDirectoryPath) && Directory.Exists(xmlSchemaDirectoryPath) && !string.IsNullOrEmpty(channelTypeInformation.FdtXXXChannelSchema))
                {
                    fullXmlSchemaPath.Append(xmlSchemaDirectoryPath);
                    fullXmlSchemaPath.Append(@"\");
                    // The first nine characters of the schema identifier are dropped to get the
                    // file name inside the schema directory, so the identifier must be at least
                    // nine characters long.
                    fullXmlSchemaPath.Append(channelTypeInformation.FdtXXXChannelSchema.Substring(9));

                    // Schema loading is optional: with no directory, no schema name or no file,
                    // the set stays empty and the XML is read without schema checks.
                    if (File.Exists(fullXmlSchemaPath.ToString()))
                    {
                        xmlSchemaSet.Add(channelTypeInformation.FdtXXXChannelSchema, fullXmlSchemaPath.ToString());
                    }
                }

                XmlReaderSettings xmlReaderSettings = new XmlReaderSettings();
                xmlReaderSettings.IgnoreWhitespace = true;
                xmlReaderSettings.IgnoreComments = true;
                xmlReaderSettings.IgnoreProcessingInstructions = true;
                // The schema set is attached; schema validation is turned on only when the
                // validate parameter is set.
                xmlReaderSettings.Schemas = xmlSchemaSet;
                if (validate)
                {
                    xmlReaderSettings.ValidationType = ValidationType.Schema;
                }

                xmlReader = XmlReader.Create(new StringReader(xmlString), xmlReaderSettings);

                // Only content under the first FDT descendant is parsed; without one the method
                // returns null.
                if (xmlReader.ReadToDescendant("FDT"))
                {
                    switch (channelTypeInformation.ChannelType)
                    {
                        case ChannelType.Profibus:
                            // Each concrete type is built with a null resource manager, so default
                            // organisation resources apply, and the project node serves as the
                            // process channel proxy.
                            fdtChannelParameter = new FdtProfibusChannelParameters(null, xmlReader, projectNode as IProcessChannelProxy);
                            break;
                        case ChannelType.ETHERCAT:
                            fdtChannelParameter = new FdtEthercatChannelParameters(null, xmlReader, projectNode as IProcessChannelProxy);
                            break;
                        case ChannelType.Interbus:
                            fdtChannelParameter = new FdtInterbusChannelParameters(null, xmlReader, projectNode as IProcessChannelProxy);
                            break;
                        case ChannelType.ProfiNET:
                            fdtChannelParameter = new FdtProfinetIOChannelParameters(null, xmlReader, projectNode as IProcessChannelProxy);
                            break;
                        case ChannelType.HART:
                            fdtChannelParameter = new FdtHartChannelParameters(null, xmlReader, projectNode as IProcessChannelProxy);
                            break;
                        // FF and any channel type not listed leave the result null; in release
                        // builds the assertion does nothing.
                        case ChannelType.FF:
                            Debug.Assert(false, "FF not implemented");
                            break;
                    }
                }

                // The reader is closed here but not on an exception thrown by one of the
                // constructors above.
                xmlReader.Close();
            }

            return fdtChannelParameter;
        }

        /// <summary>
        /// Reads the elements of this base object from the given reader.
        /// </summary>
        /// <param name="xmlReader">The reader the data will be read from.</param>
        internal override void ReadBaseElements(XmlReader xmlReader)
        {
            base.ReadBaseElements(xmlReader);

            // The channel type is taken from whichever FDTChannelType element the reader is on
            // after the base elements are read.
            if (xmlReader.Name == "FDTChannelType")
            {
                fdtChannelType = new FdtChannelType(resourceManager, xmlReader);
            }
        }

        #endregion constructors and operation

        #region methods

        /// <summary>
        /// Writes the enclosing attributes to an XML element.
        /// </summary>
        /// <param name="xmlWriter">
        /// The <see cref="XmlWriter"/> the attributes will be written to.
        /// </param>
        internal override void WriteBaseAttributes(XmlWriter xmlWriter)
        {
            base.WriteBaseAttributes(xmlWriter);

            if (schemaVersion.HasValue)
            {
                // The version is written as an unsigned integer, so the 1.21 default is written as
                // 1 and reads back as 1.0.
                xmlWriter.WriteAttributeString("schemaVersion", XmlConvert.ToString((uint)schemaVersion.Value));
            }
        }

        /// <summary>
        /// Writes the elements of this base object to an XML element.
        /// </summary>
        /// <param name="xmlWriter">The <see cref="XmlWriter"/> the elements will be written to.</param>
        internal override void WriteBaseElements(XmlWriter xmlWriter)
        {
            // The channel type must be set before writing; an instance whose constructor swallowed
            // a null check, or whose XML had no FDTChannelType, fails here.
            fdtChannelType.WriteInstanceToXml(xmlWriter);
        }
        #endregion methods
    }
}
