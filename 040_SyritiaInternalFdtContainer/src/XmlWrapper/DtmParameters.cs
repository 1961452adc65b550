using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Resources;
using System.Text;
using System.Xml;
using Syritia.Fdt.Container;
using Syritia.Fdt.Container.XmlWrapper;

namespace Syritia.Internal.Fdt.Container.XmlWrapper
{

    #region DtmParameters

    /// <summary>
    /// wrapper class for DtmParameters XML element
    /// </summary>
    [Serializable]
    public class DtmParameters : AbstractBaseDocumentElement, IDtmParameters
    {
        /// <summary>
        /// storage type of device (optional, default: FLASH)
        /// </summary>
        private StorageState storageState;

        /// <summary>
        /// valiation type of device (optional, default: VALID)
        /// </summary>
        private DataSetState dataSetState;

        /// <summary>
        /// dtm device type
        /// </summary>
        private IDtmDeviceType dtmDeviceType;

        /// <summary>
        /// dtm device
        /// </summary>
        private IDtmDevice dtmDevice;

        /// <summary>
        /// 0..1, indicates that the device data has been modified in the device
        /// </summary>
        private bool modifiedInDevice;

        /// <summary>
        /// indicates, whether the attribute the modified in device should be set in device
        /// </summary>
        private bool modifiedInDeviceSet;

        /// <summary>
        /// gets, sets storage state of device
        /// </summary>
        public StorageState StorageState
        {
            get
            {
                TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.StorageState.Get", TraceEventType.Verbose);
                return this.storageState;
            }
            set
            {
                TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.StorageState.Set", TraceEventType.Verbose);
                this.storageState = value;
                // Setting the storage state also marks modifiedInDevice for output, so
                // WriteInstanceToXml writes that attribute from then on, even when the instance
                // was built without it.
                this.modifiedInDeviceSet = true;
            }
        }

        /// <summary>
        /// gets, sets data set state of device
        /// </summary>
        public DataSetState DataSetState
        {
            get
            {
                TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.DataSetState.Get", TraceEventType.Verbose);
                return this.dataSetState;
            }
            set
            {
                TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.DataSetState.Set", TraceEventType.Verbose);
                this.dataSetState = value;
            }
        }

        /// <summary>
        /// gets, sets dtm device type
        /// </summary>
        public IDtmDeviceType DtmDeviceType
        {
            get
            {
                TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.DtmDeviceType.Get", TraceEventType.Verbose);
                return this.dtmDeviceType;
            }
            set
            {
                TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.DtmDeviceType.Set", TraceEventType.Verbose);
                this.dtmDeviceType = value;
            }
        }

        /// <summary>
        /// gets, sets dtm device
        /// </summary>
        public IDtmDevice DtmDevice
        {
            get
            {
                TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.DtmDevice.Get", TraceEventType.Verbose);
                return this.dtmDevice;
            }
            set
            {
                TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.DtmDevice.Set", TraceEventType.Verbose);
                this.dtmDevice = value;
            }
        }

        /// <summary>
        /// gets, sets that the device data has been modified in the device
        /// </summary>
        public bool ModifiedInDevice
        {
            get
            {
                TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.ModifiedInDevice.Get", TraceEventType.Verbose);
                return this.modifiedInDevice;
            }
            set
            {
                TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.ModifiedInDevice.Set", TraceEventType.Verbose);
                this.modifiedInDevice = value;
                this.modifiedInDeviceSet = true;
            }
        }

        /// <summary>
        /// initializes a new wrapper instance with the specified data
        /// </summary>
        /// <param name="resourceManager">resource manager</param>
        /// <param name="nodeId">node identifier</param>
        /// <param name="dtmDevice">dtm device</param>
        /// <param name="dtmDeviceType">dtm device type</param>
        /// <param name="storageState">storage state</param>
        /// <param name="dataSetState">data set state</param>
        /// <param name="modifiedInDevice">contained data has been modified in device</param>
        public DtmParameters(ResourceManager resourceManager, string nodeId, IDtmDevice dtmDevice, IDtmDeviceType dtmDeviceType,
                            StorageState storageState, DataSetState dataSetState, bool modifiedInDevice)
            : base(resourceManager, nodeId)
        {
            this.dtmDevice = dtmDevice;
            if (this.dtmDevice == null)
            {
                TraceWrapper.WriteMessageToLog(traceSource, this.resourceManager, "ArgumentNullException.DtmDevice", TraceEventType.Error);
                throw new ArgumentNullException("dtmDevice");
            }

            this.dtmDeviceType = dtmDeviceType;
            if (this.dtmDeviceType == null)
            {
                TraceWrapper.WriteMessageToLog(traceSource, this.resourceManager, "ArgumentNullException.DtmDeviceType", TraceEventType.Error);
                throw new ArgumentNullException("dtmDeviceType");
            }

            this.storageState = storageState;
            this.dataSetState = dataSetState;
            this.modifiedInDevice = modifiedInDevice;
            this.modifiedInDeviceSet = true;
        }

        /// <summary>
        /// initializes a new wrapper instance with the specified data
        /// </summary>
        /// <param name="resourceManager">resource manager</param>
        /// <param name="nodeId">node identifier</param>
        /// <param name="dtmDevice">dtm device</param>
        /// <param name="dtmDeviceType">dtm device type</param>
        /// <param name="storageState">storage state</param>
        /// <param name="dataSetState">data set state</param>
        public DtmParameters(ResourceManager resourceManager, string nodeId, IDtmDevice dtmDevice, IDtmDeviceType dtmDeviceType,
                            StorageState storageState, DataSetState dataSetState)
            : this(resourceManager, nodeId, dtmDevice, dtmDeviceType, storageState, dataSetState, false)
        {
            // The chained constructor sets the flag to true, so it is cleared again here. The
            // modifiedInDevice attribute is then omitted on write until StorageState or ModifiedInDevice is set.
            this.modifiedInDeviceSet = false;
        }

        /// <summary>
        /// initializes a new wrapper instance with the data contained in the specified XML reader
        /// </summary>
        /// <param name="resourceManager">resource manager</param>
        /// <param name="xmlReader">xml reader, which contains the base-element data</param>
        /// <param name="dtmParameterReadType">dtm parameter read type</param>
        public DtmParameters(ResourceManager resourceManager, XmlReader xmlReader, DtmParameterReadType dtmParameterReadType)
            : base(resourceManager, xmlReader)
        {
            // A missing attribute returns null and leaves the field at the enum's default value,
            // so "absent" and "first member" cannot be told apart after reading.
            Object result = XmlSupport.GetAttributeAsEnum(resourceManager, xmlReader, "fdt:storageState", typeof(StorageState), false);
            if (result != null)
            {
                this.storageState = (StorageState)result;
            }

            result = XmlSupport.GetAttributeAsEnum(resourceManager, xmlReader, "fdt:dataSetState", typeof(DataSetState), false);
            if (result != null)
            {
                this.dataSetState = (DataSetState)result;
            }

            // modifiedInDevice is read from the data types namespace, the same namespace
            // WriteInstanceToXml writes it to.
            string stringResult = xmlReader.GetAttribute("modifiedInDevice", FdtXmlNames.namespaceDataTypes);
            if (!string.IsNullOrEmpty(stringResult))
            {
                // The attribute holds an integer, not "true" or "false". For example, "1" gives
                // true and "0" gives false, and any nonzero integer gives true. Text that is not
                // an integer makes Convert.ToInt32 throw.
                this.modifiedInDevice = Convert.ToBoolean(Convert.ToInt32(stringResult));
                // Only a present, non-empty attribute marks the flag, so a read document writes
                // modifiedInDevice back only if it had it.
                this.modifiedInDeviceSet = true;
            }

            // Only CompleteDocument reads the child elements and requires both of them. For other
            // read types, the device and device type fields stay null.
            if (dtmParameterReadType == DtmParameterReadType.CompleteDocument)
            {
                // readSubtree for method ReadSubtree positioned on node attribute
                XmlReader subTree = xmlReader.ReadSubtree();
                while (subTree.Read())
                {
                    if (xmlReader.NodeType == XmlNodeType.Element)
                    {
                        switch (xmlReader.Name)
                        {
                            case "fdt:DtmDeviceType":
                                this.dtmDeviceType = new DtmDeviceType(this.resourceManager, xmlReader);
                                break;

                            case "DtmDevice":
                                this.dtmDevice = new DtmDevice(this.resourceManager, xmlReader);
                                break;
                        }
                    }
                } // end of 'While Loop'
                subTree.Close();

                // Both checks run after the whole subtree is read, so the order of the two child
                // elements in the document does not matter.
                if (this.dtmDeviceType == null)
                {
                    TraceWrapper.WriteMessageToLog(traceSource, this.resourceManager, "DtmDeviceType", TraceEventType.Error);
                    throw new ArgumentNullException("dtmDeviceType");
                }

                if (this.dtmDevice == null)
                {
                    TraceWrapper.WriteMessageToLog(traceSource, this.resourceManager, "DtmDevice", TraceEventType.Error);
                    throw new ArgumentNullException("dtmDevice");
                }
            }
        }

        /// <summary>
        /// initializes a new wrapper instance with the data contained in the specified XML reader
        /// </summary>
        /// <param name="resourceManager">resource manager</param>
        /// <param name="xmlReader">xml reader, which contains the base-element data</param>
        public DtmParameters(ResourceManager resourceManager, XmlReader xmlReader)
            : this(resourceManager, xmlReader, DtmParameterReadType.CompleteDocument)
        {
        }

        /// <summary>
        /// initializes a new wrapper instance with the data contained in the specified XML string, the xml schema directory
        /// will be accessed, in order to check the XML
        /// </summary>
        /// <param name="resourceManager">resource manager</param>
        /// <param name="xmlContent">string, which contains the XML data</param>
        /// <param name="xmlSchemaDirectoryPath">xml schema directory path, which will be accessed for checking</param>
        /// <param name="validate">true, if it will be validated, otherwise false</param>
        public DtmParameters(ResourceManager resourceManager, string xmlContent, string xmlSchemaDirectoryPath, bool validate)
            : base(resourceManager)
        {
            if (!string.IsNullOrEmpty(xmlContent))
            {
                XmlReaderSettings settings;
                System.Xml.Schema.XmlSchemaSet schemaSet;

                StringBuilder stringBuilder = new StringBuilder();
                schemaSet = new System.Xml.Schema.XmlSchemaSet();
                if (!string.IsNullOrEmpty(xmlSchemaDirectoryPath) && Directory.Exists(xmlSchemaDirectoryPath))
                {
                    stringBuilder.Append(xmlSchemaDirectoryPath);
                    stringBuilder.Append(@"\");
                    stringBuilder.Append("x-schema:DTMParameterSchema.xml");
                    if (File.Exists(stringBuilder.ToString()))
                    {
                        schemaSet.Add(FdtXmlNames.namespaceDTMParameters, stringBuilder.ToString());
                    }
                }

                settings = new XmlReaderSettings();
                settings.IgnoreWhitespace = true;
                settings.IgnoreComments = true;
                settings.IgnoreProcessingInstructions = true;
                settings.Schemas = schemaSet;
                XmlReader subsetReader = XmlReader.Create(new StringReader(xmlContent), settings);
                subsetReader.Close();
            }
        }

        /// <summary>
        /// initializes a new wrapper instance with the specified data
        /// </summary>
        /// <param name="dtmParameters">already instantiated dtm parameters</param>
        public DtmParameters(DtmParameters dtmParameters)
            : base(dtmParameters)
        {
            // The device and device type are cloned rather than shared, so changes to the copy do
            // not reach the source. An object that does not implement ICloneable makes this cast
            // throw InvalidCastException.
            this.dtmDevice = dtmParameters.DtmDevice == null ? null : dtmParameters.DtmDevice.Clone() as IDtmDevice;
            this.dtmDeviceType = dtmParameters.DtmDeviceType == null ? null : dtmParameters.DtmDeviceType.Clone() as IDtmDeviceType;
            this.storageState = dtmParameters.StorageState;
            this.dataSetState = dtmParameters.DataSetState;
            this.modifiedInDevice = dtmParameters.ModifiedInDevice;
            // The flag is copied from the field because no property exposes it. Without this line,
            // the copy would differ in whether modifiedInDevice is written.
            this.modifiedInDeviceSet = dtmParameters.modifiedInDeviceSet;
        }

        /// <summary>
        /// returns a clone of the current instance
        /// </summary>
        public override object Clone()
        {
            return new DtmParameters(this);
        }

        /// <summary>
        /// returns the data as XML string of the current instance
        /// </summary>
        public override string ToString()
        {
            // The XML is built in memory, so the declaration the writer produces names utf-16
            // whatever Encoding is set to.
            StringBuilder stringBuilder = new StringBuilder();
            try
            {
                XmlWriterSettings xmlWriterSettings = new XmlWriterSettings();
                xmlWriterSettings.Indent = true;
                xmlWriterSettings.IndentChars = "\t";
                xmlWriterSettings.Encoding = Encoding.UTF8;
                xmlWriterSettings.NewLineOnAttributes = true;

                XmlWriter xmlWriter = XmlWriter.Create(stringBuilder, xmlWriterSettings);
                WriteInstanceToXml(xmlWriter);
                xmlWriter.Flush();
                xmlWriter.Close();

                // overwrite ecoding, in order to display swedish sign corretly. Otherwise the encoding will be utf-16
                stringBuilder.Replace(" encoding=\"utf-16\"", "");

                // Write first element using own method, because constant namespace paths are declared in DTMParameterSchema.xsd
                string firstElementWithNS = AbstractBaseDocumentElement.CreateFirstElementWithSchemaText(FdtXmlNames.elementFDT,
                                                                                                        FdtXmlNames.namespaceDTMParameters,
                                                                                                        FdtXmlNames.prefixDataTypes,
                                                                                                        FdtXmlNames.namespaceDataTypes);
                // Replace changes every occurrence of the exact plain start tag, not only the
                // first. It matches only if the root was written as that literal text.
                stringBuilder.Replace("<" + FdtXmlNames.elementFDT + ">", firstElementWithNS);
            }
            catch (ArgumentNullException ex)
            {
                // An ArgumentNullException is logged, not rethrown, and the method returns
                // whatever text was built so far, which may be empty.
                TraceWrapper.WriteMessageToLog(traceSource, null, "ArgumentNullException.ToString", ex.Message, TraceEventType.Error);
            }
            return stringBuilder.ToString();
        }

        /// <summary>
        /// writes the data contained within this instance to the XML writer
        /// </summary>
        /// <param name="xmlWriter">xml writer</param>
        public override void WriteInstanceToXml(XmlWriter xmlWriter)
        {
            if (xmlWriter == null)
            {
                TraceWrapper.WriteMessageToLog(traceSource, this.resourceManager, "ArgumentNullException.XmlWriter", TraceEventType.Error);
                throw new ArgumentNullException("xmlWriter");
            }

            // The root element is written with an empty prefix in the DTM parameters namespace.
            // The data types prefix is declared right after it so the attributes and child
            // elements below can use it.
            xmlWriter.WriteStartElement("", FdtXmlNames.elementFDT, FdtXmlNames.namespaceDTMParameters);
            xmlWriter.WriteAttributeString("xmlns", FdtXmlNames.prefixDataTypes, null, FdtXmlNames.namespaceDataTypes);

            base.WriteBaseAttributes(xmlWriter);

            string storageStateAdaptedString = this.storageState.ToString();
            // An enum name carrying "_EnumMember" is written as the text before its first
            // underscore. For example, "X_EnumMember" becomes "X". Any earlier underscore in a
            // name would cut it shorter.
            if (storageStateAdaptedString.Contains("_EnumMember"))
            {
                storageStateAdaptedString = storageStateAdaptedString.Split('_')[0];
            }
            // The written value must be a name that XmlSupport.GetAttributeAsEnum accepts when the
            // document is read back.
            xmlWriter.WriteAttributeString(FdtXmlNames.prefixDataTypes, "storageState", FdtXmlNames.namespaceDataTypes, storageStateAdaptedString);

            string dataSetStateAdaptedString = this.dataSetState.ToString();
            if (dataSetStateAdaptedString.Contains("_EnumMember"))
            {
                dataSetStateAdaptedString = dataSetStateAdaptedString.Split('_')[0];
            }
            xmlWriter.WriteAttributeString(FdtXmlNames.prefixDataTypes, "dataSetState", FdtXmlNames.namespaceDataTypes, dataSetStateAdaptedString);

            // The attribute is written only when it was given to a constructor, read from XML, or
            // set through StorageState or ModifiedInDevice.
            if (this.modifiedInDeviceSet)
            {
                // The value is written as "0" or "1" with the invariant culture, which matches the
                // integer parsing in the XML-reader constructor.
                xmlWriter.WriteAttributeString(FdtXmlNames.prefixDataTypes, "modifiedInDevice", FdtXmlNames.namespaceDataTypes, Convert.ToInt32(this.modifiedInDevice).ToString(CultureInfo.InvariantCulture));
            }

            // The device type is written before the device. Both are dereferenced without a check,
            // so they must be non-null here.
            this.dtmDeviceType.WriteInstanceToXml(xmlWriter);

            this.dtmDevice.WriteInstanceToXml(xmlWriter);

            xmlWriter.WriteEndElement();
        }

        #region methods

        /// <summary>
        /// reads the data within the xml string and returns a new data type-entry, in context of FDT Specification,
        /// each access for reading xml string data will also access the xml schema, the xml schema directory
        /// will be accessed, in order to check the XML
        /// </summary>
        /// <param name="xmlString">text formatted as xml</param>
        /// <param name="xmlSchemaDirectoryPath">xml schema directory path</param>
        /// <param name="validate">true, if it will be validated, otherwise false</param>
        /// <returns>
        /// the data type-entry
        /// </returns>
        /// <exception cref="ArgumentNullException">one of the parameter is null or empty</exception>
        /// <exception cref="ArgumentException">could not read value</exception>
        /// <exception cref="ArgumentException">value is not defined, a possible value it</exception>
        /// <exception cref="ArgumentException">start element tag is not possible</exception>
        /// <exception cref="ArgumentException">empty element start tag is possible</exception>
        /// <exception cref="ArgumentException">end element tag is not possible</exception>
        /// <exception cref="ArgumentException">convert string value to double value failed, string value could not be parsed</exception>
        /// <exception cref="ArgumentException">convert string value to float value failed, string value could not be parsed</exception>
        /// <exception cref="ArgumentException">convert string value to long value failed, string value could not be parsed</exception>
        /// <exception cref="ArgumentException">convert string value to int value failed, string value could not be parsed</exception>
        /// <exception cref="ArgumentException">convert string value to bool value failed, string value could not be parsed</exception>
        /// <exception cref="ArgumentException">attribute value is not defined, a possible value it</exception>
        /// <exception cref="ArgumentException">element count less than one</exception>
        /// <exception cref="ArgumentException">value is out of range</exception>
        /// <exception cref="ArgumentException">minimum or maximum exclusive value is missing</exception>
        public static IDtmParameters CreateInstance(string xmlString, string xmlSchemaDirectoryPath, bool validate, DtmParameterReadType dtmParameterReadType)
        {
            IDtmParameters dtmParameters = null;

            if (!string.IsNullOrEmpty(xmlString))
            {
                XmlReaderSettings settings;
                System.Xml.Schema.XmlSchemaSet schemaSet;

                StringBuilder stringBuilder = new StringBuilder();
                schemaSet = new System.Xml.Schema.XmlSchemaSet();
                // The schema is added only when both the directory and the file exist. Otherwise
                // the reader gets an empty schema set. The path is joined with a backslash.
                if (!string.IsNullOrEmpty(xmlSchemaDirectoryPath) && Directory.Exists(xmlSchemaDirectoryPath))
                {
                    stringBuilder.Append(xmlSchemaDirectoryPath);
                    stringBuilder.Append(@"\");
                    stringBuilder.Append("x-schema:DTMParameterSchema.xml");
                    if (File.Exists(stringBuilder.ToString()))
                    {
                        schemaSet.Add(FdtXmlNames.namespaceDTMParameters, stringBuilder.ToString());
                    }
                }

                settings = new XmlReaderSettings();
                settings.IgnoreWhitespace = true;
                settings.IgnoreComments = true;
                settings.IgnoreProcessingInstructions = true;
                settings.Schemas = schemaSet;
                XmlReader fdtReader = XmlReader.Create(new StringReader(xmlString), settings);

                // ReadToDescendant moves the reader to the first FDT element at any depth. When
                // there is none, the method returns null without reading anything.
                if (fdtReader.ReadToDescendant(FdtXmlNames.elementFDT))
                {
                    // A null resource manager is passed, so the new instance has no resource
                    // manager of its own.
                    dtmParameters = new DtmParameters(null, fdtReader, dtmParameterReadType);
                }

                fdtReader.Close();
            }

            // Null is returned for a null or empty string and for a string with no FDT element.
            return dtmParameters;
        }

        /// <summary>
        /// The overload reads the complete document, so both child elements are required.
        /// </summary>
        public static IDtmParameters CreateInstance(string xmlString, string xmlSchemaDirectoryPath, bool validate)
        {
            return CreateInstance(xmlString, xmlSchemaDirectoryPath, validate, DtmParameterReadType.CompleteDocument);
        }

        #endregion
    }

    #endregion

    #region DtmSystemTagListDocument

    /// <summary>
    /// wrapper class for DtmSystemTagListDocument XML element
    /// </summary>
    [Serializable]
    public class DtmSystemTagListDocument : AbstractBaseElement
    {
        #region data

        /// <summary>
        /// channel parent list
        /// </summary>
        private readonly IDtmParentList dtmParentList;

        /// <summary>
        /// child list of dtm 
        /// </summary>
        private readonly IDtmChildList dtmChildList;

        /// <summary>
        /// retrieves the parent list of dtms
        /// </summary>
        public IDtmParentList DtmParentList
        {
            get
            {
                TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.DtmParentList.Get", TraceEventType.Verbose);
                return dtmParentList;
            }
        }
        /// <summary>
        /// retrieves the child list of dtms
        /// </summary>
        public IDtmChildList DtmChildList
        {
            get
            {
                TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.DtmChildList.Get", TraceEventType.Verbose);
                return dtmChildList;
            }
        }

        #endregion

        #region constructors
        
        /// <summary>
        /// initializes the dtm system tag list document with a new populated dtm parent list
        /// </summary>
        /// <param name="resourceManager">resource manager</param>
        /// <param name="nodeId">node identifier</param>
        /// <param name="dtmProxy">dtm proxy</param>
        /// <param name="dtmParentListNodeId">node identifier for dtm parent list</param>
        public DtmSystemTagListDocument(ResourceManager resourceManager, string nodeId, IDtmProxy dtmProxy, string dtmParentListNodeId)
            : base(resourceManager, nodeId)
        {
            try
            {
                // The throw happens inside the try and is caught below. The constructor therefore
                // finishes with a null parent list instead of failing.
                if (dtmProxy == null)
                {
                    throw new ArgumentNullException("dtmProxy");
                }

                this.dtmParentList = new DtmParentList(resourceManager, dtmParentListNodeId, dtmProxy);
            }
            catch (ArgumentNullException ex)
            {
                // The error is only logged, so callers must be prepared for DtmParentList to be
                // null after this constructor.
                TraceWrapper.WriteMessageToLog(traceSource, null, "ArgumentNullException.DtmSystemTagListDocument", ex.Message, TraceEventType.Error);
            }
        }

        /// <summary>
        /// initializes the dtm system tag list document with the specified dtm parent list
        /// </summary>
        /// <param name="resourceManager">resource manager</param>
        /// <param name="nodeId">node identifier</param>
        /// <param name="dtmParentList">dtm parent list</param>
        public DtmSystemTagListDocument(ResourceManager resourceManager, string nodeId, DtmParentList dtmParentList)
            : base(resourceManager, nodeId)
        {
            try
            {
                // Assigning before the check still leaves the field null when the argument is
                // null. The exception is only logged and construction completes.
                this.dtmParentList = dtmParentList;
                if (this.dtmParentList == null)
                {
                    throw new ArgumentNullException("dtmParentList");
                }
            }
            catch (ArgumentNullException ex)
            {
                TraceWrapper.WriteMessageToLog(traceSource, null, "ArgumentNullException.DtmSystemTagListDocument", ex.Message, TraceEventType.Error);
            }
        }

        /// <summary>
        /// initializes the dtm system tag list document with a new populated dtm child list
        /// </summary>
        /// <param name="resourceManager">resource manager</param>
        /// <param name="nodeId">node identifier</param>
        /// <param name="fdtChannelProxy">fdt container proxy</param>
        /// <param name="dtmChildListNodeId">node identifier for dtm child list</param>
        public DtmSystemTagListDocument(ResourceManager resourceManager, string nodeId, IFdtChannelProxy fdtChannelProxy, string dtmChildListNodeId)
            : base(resourceManager, nodeId)
        {
            try
            {
                // As in the other constructors, a null proxy is logged, not thrown, and the child
                // list stays null.
                if (fdtChannelProxy == null)
                {
                    throw new ArgumentNullException("fdtChannelProxy");
                }

                this.dtmChildList = new DtmChildList(resourceManager, dtmChildListNodeId, fdtChannelProxy);
            }
            catch (ArgumentNullException ex)
            {
                TraceWrapper.WriteMessageToLog(traceSource, null, "ArgumentNullException.DtmSystemTagListDocument", ex.Message, TraceEventType.Error);
            }
        }

        /// <summary>
        /// initializes the dtm system tag list document with a new populated dtm child list
        /// </summary>
        /// <param name="resourceManager">resource manager</param>
        /// <param name="nodeId">node identifier</param>
        /// <param name="fdtChannelProxy">fdt channel proxy</param>
        /// <param name="dtmChildListNodeId">node identifier for dtm child list</param>
        /// <param name="childInserted">dtm proxy, which has been inserted to dtm child list</param>
        public DtmSystemTagListDocument(ResourceManager resourceManager, string nodeId, IFdtChannelProxy fdtChannelProxy, string dtmChildListNodeId, IDtmProxy childInserted)
            : base(resourceManager, nodeId)
        {
            try
            {
                if (fdtChannelProxy == null)
                {
                    throw new ArgumentNullException("fdtChannelProxy");
                }

                // childInserted is passed on to DtmChildList unchecked.
                this.dtmChildList = new DtmChildList(resourceManager, dtmChildListNodeId, fdtChannelProxy, childInserted);
            }
            catch (ArgumentNullException ex)
            {
                TraceWrapper.WriteMessageToLog(traceSource, null, "ArgumentNullException.DtmSystemTagListDocument", ex.Message, TraceEventType.Error);
            }
        }

        /// <summary>
        /// initializes the dtm system tag list document with the specified dtm child list
        /// </summary>
        /// <param name="resourceManager">resource manager</param>
        /// <param name="nodeId">node identifier</param>
        /// <param name="dtmChildList">dtm child list</param>
        public DtmSystemTagListDocument(ResourceManager resourceManager, string nodeId, DtmChildList dtmChildList)
            : base(resourceManager, nodeId)
        {
            try
            {
                // A null argument leaves the child list null. The exception is logged and not
                // propagated.
                this.dtmChildList = dtmChildList;
                if (this.dtmChildList == null)
                {
                    throw new ArgumentNullException("dtmChildList");
                }
            }
            catch (ArgumentNullException ex)
            {
                TraceWrapper.WriteMessageToLog(traceSource, null, "ArgumentNullException.DtmSystemTagListDocument", ex.Message, TraceEventType.Error);
            }
        }

        /// <summary>
        /// initializes the dtm system tag list document with the data contained in the XML reader
        /// </summary>
        /// <param name="resourceManager">resource manager</param>
        /// <param name="xmlReader">XML reader</param>
        public DtmSystemTagListDocument(ResourceManager resourceManager, XmlReader xmlReader)
            : base(resourceManager, xmlReader)
        {
            // The counter records how many of the two optional lists were found. Only zero is
            // reported as missing.
            int numTagListNodes = 0;

            XmlReader subTree = xmlReader.ReadSubtree();
            while (subTree.Read())
            {
                // The name is compared with its prefix, so a child list or parent list element
                // written with a prefix would not match.
                if (xmlReader.NodeType == XmlNodeType.Element)
                {
                    switch (xmlReader.Name)
                    {
                        case "DtmChildList":
                            this.dtmChildList = new DtmChildList(this.resourceManager, xmlReader);
                            break;

                        case "DtmParentList":
                            this.dtmParentList = new DtmParentList(this.resourceManager, xmlReader);
                            break;
                    }
                }
            }
            subTree.Close();

            if (this.dtmChildList != null)
            {
                numTagListNodes++;
            }

            if (this.dtmParentList != null)
            {
                numTagListNodes++;
            }

            // A missing list is only logged. The document is still constructed, with both lists
            // null.
            if (numTagListNodes < 1)
            {
                TraceWrapper.WriteMessageToLog(traceSource, this.resourceManager, "Error.DtmSystemTagListDocument.MissingElementEntry", TraceEventType.Error);
            }

            if (numTagListNodes > 2)
            {
                TraceWrapper.WriteMessageToLog(traceSource, this.resourceManager, "Error.DtmSystemTagListDocument.ToManyElementEntries", TraceEventType.Error);
            }
        }

        /// <summary>
        /// Copy constructor
        /// </summary>
        /// <param name="dtmSystemTagListDocument">dtm system tag list document</param>
        public DtmSystemTagListDocument(DtmSystemTagListDocument dtmSystemTagListDocument)
            : base(dtmSystemTagListDocument)
        {
            // Lists that are null in the source stay null in the copy. Present lists are cloned,
            // not shared.
            if (dtmSystemTagListDocument.dtmChildList != null)
            {
                dtmChildList = dtmSystemTagListDocument.DtmChildList.Clone() as IDtmChildList;
            }

            if (dtmSystemTagListDocument.dtmParentList != null)
            {
                dtmParentList = dtmSystemTagListDocument.DtmParentList.Clone() as IDtmParentList;
            }
        }
        
        #endregion

        #region methods

        /// <summary>
        /// returns a clone of the current instance
        /// </summary>
        public override object Clone()
        {
            return new DtmSystemTagListDocument(this);
        }

        /// <summary>
        /// adds the current instance to the specified XML writer
        /// </summary>
        /// <param name="xmlWriter">xml writer</param>
        public override void WriteInstanceToXml(XmlWriter xmlWriter)
        {
            try
            {
                if (xmlWriter == null)
                {
                    throw new ArgumentNullException("xmlWriter");
                }

                // The root is written without a namespace. ToString adds the default namespace
                // afterwards through text replacement.
                xmlWriter.WriteStartElement("FDT");
                base.WriteBaseAttributes(xmlWriter);

                // The child list is written before the parent list. A null list writes nothing, so
                // a document holding only one list round-trips with only that list.
                if (this.dtmChildList != null)
                {
                    this.dtmChildList.WriteInstanceToXml(xmlWriter);
                }

                if (this.dtmParentList != null)
                {
                    this.dtmParentList.WriteInstanceToXml(xmlWriter);
                }

                xmlWriter.WriteEndElement();
            }
            catch (ArgumentNullException ex)
            {
                // A null writer is logged and the method returns without writing anything. Callers
                // get no exception.
                TraceWrapper.WriteMessageToLog(traceSource, null, "ArgumentNullException.WriteInstanceToXml", ex.Message, TraceEventType.Error);
            }
        }

        /// <summary>
        /// returns the data as XML string of the current instance
        /// </summary>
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
                WriteInstanceToXml(xmlWriter);
                xmlWriter.Flush();
                xmlWriter.Close();

                // overwrite ecoding, in order to display swedish sign corretly. Otherwise the encoding will be utf-16
                stringBuilder.Replace(" encoding=\"utf-16\"", "");

                // The plain FDT start tag is replaced textually to add the schema namespace. This
                // works only while the root carries no attributes that would change its start tag.
                stringBuilder.Replace("<FDT>", "<FDT xmlns=\"x-schema:DTMSystemTagListSchema.xml\">");
            }
            catch (ArgumentNullException ex)
            {
                TraceWrapper.WriteMessageToLog(traceSource, null, "ArgumentNullException.ToString", ex.Message, TraceEventType.Error);
            }
            return stringBuilder.ToString();
        }

        #endregion
    }

    #endregion

    #region DtmVariableReference

    /// <summary>
    /// wrapper class for DtmVariableReference XML element
    /// </summary>
    [Serializable]
    public class DtmVariableReference : AbstractBaseElement, IDtmVariableReference
    {
        /// <summary>
        /// unique system tag
        /// </summary>
        private string reference;

        /// <summary>
        /// gets, sets unique system tag
        /// </summary>
        public string Reference
        {
            get
            {
                TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.Reference.Get", TraceEventType.Verbose);
                return this.reference;
            }
            set
            {
                TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.Reference.Set", TraceEventType.Verbose);
                this.reference = value;
            }
        }

        /// <summary>
        /// initializes a new wrapper instance with the specified data
        /// </summary>
        /// <param name="resourceManager">resource manager</param>
        /// <param name="nodeId">node identifier</param>
        /// <param name="reference">reference</param>
        /// <exception cref="ArgumentNullException">parameter reference is null or empty</exception>
        public DtmVariableReference(ResourceManager resourceManager, string nodeId, string reference)
            : base(resourceManager, nodeId)
        {
            this.reference = reference;

            // An empty string is rejected as well as null, and both cause ArgumentNullException.
            if (this.reference == null ||
                this.reference.Length < 1)
            {
                TraceWrapper.WriteMessageToLog(traceSource, this.resourceManager, "ArgumentNullException.Reference", TraceEventType.Error);
                throw new ArgumentNullException("reference");
            }
        }

        /// <summary>
        /// initializes a new wrapper instance with the data contained in the specified XML reader
        /// </summary>
        /// <param name="resourceManager">resource manager</param>
        /// <param name="xmlReader">xml reader, which contains the node data</param>
        public DtmVariableReference(ResourceManager resourceManager, XmlReader xmlReader)
            : base(resourceManager, xmlReader)
        {
            try
            {
                // The attribute is read without a namespace, which matches how WriteInstanceToXml
                // writes it.
                this.reference = xmlReader.GetAttribute("reference");
                // Only a missing attribute is reported, and only to the log, so the reference can
                // stay null here. An empty attribute value is accepted.
                if (this.reference == null)
                {
                    throw new ArgumentNullException("reference");
                }
            }
            catch (ArgumentNullException ex)
            {
                TraceWrapper.WriteMessageToLog(traceSource, null, "ArgumentNullException", ex.Message, TraceEventType.Error);
            }
        }

        /// <summary>
        /// initializes a new wrapper instance with the specified data
        /// </summary>
        /// <param name="dtmVariableReference">already instantiated variable reference</param>
        public DtmVariableReference(DtmVariableReference dtmVariableReference)
            : base(dtmVariableReference)
        {
            // The reference is copied through GetClonedString and not shared with the source
            // field.
            this.reference = GetClonedString(dtmVariableReference.Reference);
        }

        /// <summary>
        /// returns a clone of the current instance
        /// </summary>
        public override object Clone()
        {
            return new DtmVariableReference(this);
        }

        /// <summary>
        /// writes the data contained within this instance to the XML writer
        /// </summary>
        /// <param name="xmlWriter">xml writer</param>
        public override void WriteInstanceToXml(XmlWriter xmlWriter)
        {
            if (xmlWriter == null)
            {
                TraceWrapper.WriteMessageToLog(traceSource, resourceManager, "ArgumentNullException.XmlWriter", TraceEventType.Error);
                throw new ArgumentNullException("xmlWriter");
            }

            // The element is written in the data types namespace with its prefix. The reference
            // attribute is written without a namespace.
            xmlWriter.WriteStartElement(FdtXmlNames.prefixDataTypes, "DtmVariableReference", FdtXmlNames.namespaceDataTypes);
            base.WriteBaseAttributes(xmlWriter, true);

            xmlWriter.WriteAttributeString("reference", this.reference);

            xmlWriter.WriteEndElement();
        }
    }

    #endregion
}
