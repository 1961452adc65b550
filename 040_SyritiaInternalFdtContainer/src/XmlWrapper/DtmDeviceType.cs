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
    /// A wrapper class for the DtmDeviceType element in the FdtDataTypes.xsd:
    /// </summary>
    /// <remarks>
    /// A DTM element contains a (collection of) graphical component(s) representing a device type or variant of the device type. 
    /// A DTM may provide additional bitmaps that are used to illustrate the device type. It is something like an extended 
    /// symbol which is displayed with the generic device symbol when the device is used in a project.
    /// The element ‘dtmDevTypeID’ is used as a unique identification to ‘bind’ FDT DTM(s) to FDT device type(s).
    /// </remarks>
    [Serializable]
    public class DtmDeviceType : AbstractBaseReadWriteAccessElement, IDtmDeviceType
    {
        //the version information for the bus device
        private IVersionInformation versionInformation;
        //the supported languages for the bus device
        private readonly ISupportedLanguages supportedLanguages;
        //the categories for the bus device
        private readonly IBusCategories busCategories;
        //the device icons for the bus device
        private readonly IList<IDeviceIcon> deviceIcons;
        //the device bitmaps for the bus device
        private readonly IList<IDeviceBitmap> deviceBitmaps;
        //the documents for the bus device
        private readonly IDtmDocuments dtmDocuments;
        //the class identifiers for the bus device
        private readonly IClassificationIds classificationIds;
        //the dataset formats for the bus device
        private readonly IDataSetFormats dataSetFormats;
        //the device type variants for the modular device (if modular device there is no deviceTypeVariant)
        private readonly IDeviceTypeVariants deviceTypeVariants;
        //the device type variant for the non-modular device (if non modular device there are no deviceTypeVariants)
        private IDeviceTypeVariant deviceTypeVariant;
        //a path where the FDT container locates the device type information
        private Uri deviceTypeInformationPath;
        //a number uniquely identifying the class/family of the device
        private Syritia.Fdt.Container.ClassificationId? classificationId;
        //the device type variant entry for the non-modular device (if non modular device there are no deviceTypeVariants)
        private DeviceTypeVariantEntry deviceTypeVariantEntry;
        //a device specific string
        private string subDeviceType;
        //additional information about the device
        private string deviceTypeInformation;
        //a id for the DTM device type, no standardised value(s) so far
        private Guid? dtmDevTypeId;
        //a id identifying the manufacturer of the device
        private uint? manufacturerId;
        //a id uniquely identifying the type of device
        private uint? deviceTypeId;
        //a version number for the DTM device type id (defined/set by manufacturer)
        private uint? dtmDevTypeIdVersion;

        #region abstract members implementation

        /// <summary>
        ///		Get		:
        ///		Set		:
        /// </summary>
        public IVersionInformation VersionInformation
        {
            get
            {
                TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.VersionInformation.Get", TraceEventType.Verbose);
                return versionInformation;
            }
            set
            {
                TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.VersionInformation.Set", TraceEventType.Verbose);
                versionInformation = value;
            }
        }

        /// <summary>
        ///		Get		:
        /// </summary>
        public ISupportedLanguages SupportedLanguages
        {
            get
            {
                TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.SupportedLanguages.Get", TraceEventType.Verbose);
                return supportedLanguages;
            }
        }

        /// <summary>
        ///		Get		:
        /// </summary>
        public IBusCategories BusCategories { get { return busCategories; } }

        /// <summary>
        ///		Get		:
        /// </summary>
        public IList<IDeviceIcon> DeviceIcons
        {
            get
            {
                TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.DeviceIcons.Get", TraceEventType.Verbose);
                return deviceIcons;
            }
        }

        /// <summary>
        ///		Get		:
        /// </summary>
        public IList<IDeviceBitmap> DeviceBitmaps
        {
            get
            {
                TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.DeviceBitmaps.Get", TraceEventType.Verbose);
                return deviceBitmaps;
            }
        }

        /// <summary>
        ///		Get		:
        /// </summary>
        public IDtmDocuments DtmDocuments
        {
            get
            {
                TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.DtmDocuments.Get", TraceEventType.Verbose);
                return dtmDocuments;
            }
        }

        /// <summary>
        ///		Get		:
        /// </summary>
        public IClassificationIds ClassificationIds
        {
            get
            {
                TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.ClassificationIds.Get", TraceEventType.Verbose);
                return classificationIds;
            }
        }

        /// <summary>
        ///		Get		:
        /// </summary>
        public IDataSetFormats DataSetFormats
        {
            get
            {
                TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.DataSetFormats.Get", TraceEventType.Verbose);
                return dataSetFormats;
            }
        }

        /// <summary>
        ///		Get		:
        /// </summary>
        public IDeviceTypeVariants DeviceTypeVariants
        {
            get
            {
                TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.DeviceTypeVariants.Get", TraceEventType.Verbose);
                return deviceTypeVariants;
            }
        }

        /// <summary>
        ///		Get		:
        ///		Set		:
        /// </summary>
        public IDeviceTypeVariant DeviceTypeVariant
        {
            get
            {
                TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.DeviceTypeVariant.Get", TraceEventType.Verbose);
                return deviceTypeVariant;
            }
            set
            {
                TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.DeviceTypeVariant.Set", TraceEventType.Verbose);
                deviceTypeVariant = value;
            }
        }

        /// <summary>
        ///		Get		:
        ///		Set		:
        /// </summary>
        public Uri DeviceTypeInformationPath
        {
            get
            {
                TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.DeviceTypeInformationPath.Get", TraceEventType.Verbose);
                return deviceTypeInformationPath;
            }
            set
            {
                TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.DeviceTypeInformationPath.Set", TraceEventType.Verbose);
                deviceTypeInformationPath = value;
            }
        }

        /// <summary>
        ///		Get		:
        ///		Set		:
        /// </summary>
        public Syritia.Fdt.Container.ClassificationId? ClassificationId
        {
            get
            {
                TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.ClassificationId.Get", TraceEventType.Verbose);
                return classificationId;
            }
            set
            {
                TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.ClassificationId.Set", TraceEventType.Verbose);
                classificationId = value;
            }
        }

        /// <summary>
        ///		Get		:
        ///		Set		:
        /// </summary>
        public DeviceTypeVariantEntry DeviceTypeVariantEntry
        {
            get
            {
                TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.DeviceTypeVariantEntry.Get", TraceEventType.Verbose);
                return deviceTypeVariantEntry;
            }
            set
            {
                TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.DeviceTypeVariantEntry.Set", TraceEventType.Verbose);
                deviceTypeVariantEntry = value;
            }
        }

        /// <summary>
        ///		Get		:
        ///		Set		:
        /// </summary>
        public string SubDeviceType
        {
            get
            {
                TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.SubDeviceType.Get", TraceEventType.Verbose);
                return subDeviceType;
            }
            set
            {
                TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.SubDeviceType.Set", TraceEventType.Verbose);
                subDeviceType = value;
            }
        }

        /// <summary>
        ///		Get		:
        ///		Set		:
        /// </summary>
        public string DeviceTypeInformation
        {
            get
            {
                TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.DeviceTypeInformation.Get", TraceEventType.Verbose);
                return deviceTypeInformation;
            }
            set
            {
                TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.DeviceTypeInformation.Set", TraceEventType.Verbose);
                deviceTypeInformation = value;
            }
        }

        /// <summary>
        ///		Get		:
        ///		Set		:
        /// </summary>
        public Guid? DtmDevTypeId
        {
            get
            {
                TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.DtmDevTypeId.Get", TraceEventType.Verbose);
                return dtmDevTypeId;
            }
            set
            {
                TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.DtmDevTypeId.Set", TraceEventType.Verbose);
                dtmDevTypeId = value;
            }
        }

        /// <summary>
        ///		Get		:
        ///		Set		:
        /// </summary>
        public uint? ManufacturerId
        {
            get
            {
                TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.ManufacturerId.Get", TraceEventType.Verbose);
                return manufacturerId;
            }
            set
            {
                TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.ManufacturerId.Set", TraceEventType.Verbose);
                manufacturerId = value;
            }
        }

        /// <summary>
        ///		Get		:
        ///		Set		:
        /// </summary>
        public uint? DeviceTypeId
        {
            get
            {
                TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.DeviceTypeId.Get", TraceEventType.Verbose);
                return deviceTypeId;
            }
            set
            {
                TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.DeviceTypeId.Set", TraceEventType.Verbose);
                deviceTypeId = value;
            }
        }

        /// <summary>
        ///		Get		:
        ///		Set		:
        /// </summary>
        public uint? DtmDevTypeIdVersion
        {
            get
            {
                TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.DtmDevTypeIdVersion.Get", TraceEventType.Verbose);
                return dtmDevTypeIdVersion;
            }
            set
            {
                TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.DtmDevTypeIdVersion.Set", TraceEventType.Verbose);
                dtmDevTypeIdVersion = value;
            }
        }

        #endregion abstract members implementation

        #region public constructors

        /// <summary>
        /// An overloaded constructor setting all values of the device type
        /// </summary>
        /// <param name="resourceManager">A Resource Manager for localized strings</param>
        /// <param name="nodeId">A string containing the node identifier</param>
        /// <param name="versionInformation">the version information for the bus device</param>
        /// <param name="supportedLanguages">the supported languages for the bus device</param>
        /// <param name="readAcces">a boolean value indicating read access (either true or false)</param>
        /// <param name="WriteAccess">a boolean value indicating write access (either true of false)</param>
        /// <param name="busCategories">the categories for the bus device</param>
        /// <param name="deviceIcons">the device icons for the bus device</param>
        /// <param name="deviceBitmaps">the device bitmaps for the bus device</param>
        /// <param name="dtmDocuments">the documents for the bus device</param>
        /// <param name="classificationIds">the class identifiers for the bus device</param>
        /// <param name="dataSetFormats">the dataset formats for the bus device</param>
        /// <param name="deviceTypeVariants">the device type variants for the modular device (if modular device there is no deviceTypeVariant)</param>
        /// <param name="deviceTypeVariant">the device type variant for the non-modular device (if non modular device there are no deviceTypeVariants)</param>
        /// <param name="deviceTypeInformationPath">a path where the FDT container locates the device type information</param>
        /// <param name="classificationId">a number uniquely identifying the class/family of the device</param>
        /// <param name="deviceTypeVariantEntry">the device type variant entry for the non-modular device (if non modular device there are no deviceTypeVariants)</param>
        /// <param name="subDeviceType">a device specific string</param>
        /// <param name="deviceTypeInformation">additional information about the device</param>
        /// <param name="dtmDevTypeId">a id for the DTM device type, no standardised value(s) so far</param>
        /// <param name="manufacturerId">a id identifying the manufacturer of the device</param>
        /// <param name="deviceTypeId">a id uniquely identifying the type of device</param>
        /// <param name="dtmDevTypeIdVersion">a version number for the DTM device type id (defined/set by manufacturer)</param>
        public DtmDeviceType
            (
                ResourceManager resourceManager,
                string nodeId,
                IVersionInformation versionInformation,
                ISupportedLanguages supportedLanguages,
                bool readAcces,
                bool WriteAccess,
                IBusCategories busCategories,
                IList<IDeviceIcon> deviceIcons,
                IList<IDeviceBitmap> deviceBitmaps,
                IDtmDocuments dtmDocuments,
                IClassificationIds classificationIds,
                IDataSetFormats dataSetFormats,
                IDeviceTypeVariants deviceTypeVariants,
                IDeviceTypeVariant deviceTypeVariant,
                Uri deviceTypeInformationPath,
                Syritia.Fdt.Container.ClassificationId? classificationId,
                DeviceTypeVariantEntry deviceTypeVariantEntry,
                string subDeviceType,
                string deviceTypeInformation,
                Guid? dtmDevTypeId,
                uint? manufacturerId,
                uint? deviceTypeId,
                uint? dtmDevTypeIdVersion
            )
            : base(resourceManager, nodeId, readAcces, WriteAccess)
        {
            // VersionInformation is required by every constructor. Assigning before checking keeps
            // the same null rule as the XML and copy constructors.
            this.versionInformation = versionInformation;
            if (this.versionInformation == null)
            {
                throw new ArgumentNullException("versionInformation");
            }
            this.supportedLanguages = supportedLanguages;
            if (this.supportedLanguages == null)
            {
                // A null language set is replaced by an empty one, so SupportedLanguages is never
                // null after construction. The other reference arguments are stored as given and
                // may be null.
                this.supportedLanguages = new SupportedLanguages(resourceManager, nodeId, Array.Empty<ILanguageId>());
            }
            this.busCategories = busCategories;
            this.deviceIcons = deviceIcons;
            this.deviceBitmaps = deviceBitmaps;
            this.dtmDocuments = dtmDocuments;
            this.classificationIds = classificationIds;
            this.dataSetFormats = dataSetFormats;
            this.deviceTypeVariants = deviceTypeVariants;
            this.deviceTypeVariant = deviceTypeVariant;
            this.deviceTypeInformationPath = deviceTypeInformationPath;
            this.classificationId = classificationId;
            this.deviceTypeVariantEntry = deviceTypeVariantEntry;
            this.subDeviceType = subDeviceType;
            this.deviceTypeInformation = deviceTypeInformation;
            this.dtmDevTypeId = dtmDevTypeId;
            this.manufacturerId = manufacturerId;
            this.deviceTypeId = deviceTypeId;
            this.dtmDevTypeIdVersion = dtmDevTypeIdVersion;
        }

        /// <summary>
        /// An overloaded constructor for creating a new Device Type
        /// </summary>
        /// <param name="resourceManager">A Resource Manager for localized strings</param>
        /// <param name="nodeId">A string containing the node identifier</param>
        /// <param name="versionInformation">the version information for the bus device</param>
        /// <param name="supportedLanguages">the supported languages for the bus device</param>
        public DtmDeviceType(ResourceManager resourceManager, string nodeId, IVersionInformation versionInformation, ISupportedLanguages supportedLanguages)
            : base(resourceManager, nodeId)
        {
            // The short constructor leaves all optional parts null. The writer skips each of them
            // when null.
            this.versionInformation = versionInformation;
            if (this.versionInformation == null)
            {
                throw new ArgumentNullException("versionInformation");
            }
            this.supportedLanguages = supportedLanguages;
            if (this.supportedLanguages == null)
            {
                this.supportedLanguages = new SupportedLanguages(resourceManager, nodeId, Array.Empty<ILanguageId>());
            }
        }

        /// <summary>
        /// An overloaded constructor
        /// </summary>
        /// <param name="resourceManager">A Resource Manager for localized strings</param>
        /// <param name="xmlReader">An XmlReader(position should be set to ‘FDTDataTypesSchema.DtmDeviceType’ element tag)</param>
        public DtmDeviceType(ResourceManager resourceManager, XmlReader xmlReader)
            : base(resourceManager, xmlReader)
        //an XmlReader(position should be set to ‘FDTDataTypesSchema.DtmDeviceType’ element tag)
        {
            try
            {
                // All attributes are read before the subtree is entered, while the reader is still
                // positioned on the DtmDeviceType start tag.
                string attributeValue = xmlReader.GetAttribute("manufacturerId");
                // An empty attribute counts as absent and leaves the value null. A "0x" prefix marks
                // a hexadecimal id. Convert.ToUInt32 throws on text that is not a number in that
                // notation or on values above 4294967295.
                if (attributeValue != null && attributeValue.Length > 0)
                    manufacturerId = attributeValue.StartsWith("0x", StringComparison.OrdinalIgnoreCase) ? Convert.ToUInt32(attributeValue, 16) : Convert.ToUInt32(attributeValue);
                attributeValue = xmlReader.GetAttribute("deviceTypeId");
                if (attributeValue != null && attributeValue.Length > 0)
                    deviceTypeId = Convert.ToUInt32(attributeValue);
                subDeviceType = xmlReader.GetAttribute("subDeviceType");
                deviceTypeInformation = xmlReader.GetAttribute("deviceTypeInformation");
                attributeValue = xmlReader.GetAttribute("deviceTypeInformationPath");
                if (attributeValue != null && attributeValue.Length > 0)
                    deviceTypeInformationPath = new Uri(attributeValue, UriKind.RelativeOrAbsolute);
                object attributeAsEnum = XmlSupport.GetAttributeAsEnum(resourceManager, xmlReader, "classificationId", typeof(Syritia.Fdt.Container.ClassificationId), false);
                if (attributeAsEnum != null)
                    classificationId = (Syritia.Fdt.Container.ClassificationId)attributeAsEnum;
                attributeValue = xmlReader.GetAttribute("dtmDevTypeID");
                // The Guid constructor throws FormatException for text that is not a valid GUID.
                if (!string.IsNullOrEmpty(attributeValue))
                {
                    dtmDevTypeId = new Guid(attributeValue);
                }
                attributeValue = xmlReader.GetAttribute("dtmDevTypeIDVersion");
                if (string.IsNullOrEmpty(attributeValue))
                    attributeValue = xmlReader.GetAttribute("dtmDevTypeIdVersion");
                if (attributeValue != null && attributeValue.Length > 0)
                    dtmDevTypeIdVersion = Convert.ToUInt32(attributeValue);

                // After reading from XML the icon and bitmap lists are never null, even if no such
                // children exist. The initial capacity of 5 only presizes the lists.
                deviceIcons = new List<IDeviceIcon>(5);
                deviceBitmaps = new List<IDeviceBitmap>(5);
                // ReadSubtree confines the loop to this element and its descendants. Reading the
                // subtree also advances the outer reader, so the loop checks xmlReader's own node
                // type and name. Each child constructor reads from that same shared position.
                XmlReader subTree = xmlReader.ReadSubtree();
                while (subTree.Read())
                {
                    // Only element nodes are matched. Text, whitespace and end tags are passed
                    // over, and unknown element names fall through the switch without effect.
                    if (xmlReader.NodeType == XmlNodeType.Element)
                    {
                        switch (xmlReader.Name)
                        {
                            //parse objects in the sequence repeat="0">
                            //<xs:element name="VersionInformation" type="VersionInformation"/>
                            case "fdt:VersionInformation":
                                versionInformation = new VersionInformation(this.resourceManager, xmlReader);
                                break;
                            //<xs:element name="SupportedLanguages" type="SupportedLanguages"/>
                            case "fdt:SupportedLanguages":
                                supportedLanguages = new SupportedLanguages(this.resourceManager, xmlReader);
                                break;
                            //<xs:element name="BusCategories" type="BusCategories" minOccurs="0"/>
                            case "fdt:BusCategories":
                                busCategories = new BusCategories(this.resourceManager, xmlReader);
                                break;
                            //<xs:element name="DeviceIcon" type="DeviceIcon" minOccurs="0" maxOccurs="unbounded"/>
                            case "fdt:DeviceIcon":
                                deviceIcons.Add(new DeviceIcon(this.resourceManager, xmlReader));
                                break;
                            //<xs:element name="DtmDocuments" type="DtmDocuments" minOccurs="0"/>
                            case "fdt:DtmDocuments":
                                dtmDocuments = new DtmDocuments(this.resourceManager, xmlReader);
                                break;
                            //<xs:element name="DeviceBitmap" type="DeviceBitmap" minOccurs="0" maxOccurs="unbounded"/>
                            case "fdt:DeviceBitmap":
                                deviceBitmaps.Add(new DeviceBitmap(this.resourceManager, xmlReader));
                                break;
                            //<xs:element name="ClassificationIds" type="ClassificationIds" minOccurs="0"/>
                            case "fdt:ClassificationIds":
                                classificationIds = new ClassificationIds(this.resourceManager, xmlReader);
                                break;
                            //<xs:element name="DataSetFormats" type="DataSetFormats" minOccurs="0"/>
                            case "fdt:DataSetFormats":
                                dataSetFormats = new DataSetFormats(this.resourceManager, xmlReader);
                                break;
                            //<xs:element name="DeviceTypeVariants" type="DeviceTypeVariants" minOccurs="0"/>
                            case "fdt:DeviceTypeVariants":
                                deviceTypeVariants = new DeviceTypeVariants(this.resourceManager, xmlReader);
                                // This records that the modular form was read, so
                                // WriteInstanceToXml writes DeviceTypeVariants back. If both forms
                                // appear, the one read last decides the entry.
                                deviceTypeVariantEntry = DeviceTypeVariantEntry.TYPE;
                                break;
                            //<xs:choice>
                            //    <xs:element name="DeviceTypeVariant" type="DeviceTypeVariant" minOccurs="0"/>
                            case "fdt:DeviceTypeVariant":
                                deviceTypeVariant = new DeviceTypeVariant(this.resourceManager, xmlReader);
                                // This records that the single-variant form was read, so
                                // WriteInstanceToXml writes DeviceTypeVariant back instead of
                                // DeviceTypeVariants.
                                deviceTypeVariantEntry = DeviceTypeVariantEntry.VARIANT;
                                break;
                                //</xs:choice>
                        }
                    }
                }
                //check the mandatory objects of the sequence
                if (versionInformation == null)
                {
                    // VersionInformation is the one mandatory child that has no default. A
                    // device type without it is refused: the exception reaches the caller.
                    TraceWrapper.WriteMessageToLog(traceSource, this.resourceManager, "VersionInformation", TraceEventType.Error);
                    throw new ArgumentNullException("versionInformation");
                }
                if (supportedLanguages == null)
                {
                    // A missing SupportedLanguages is only reported at information level and
                    // replaced by an empty set. This lets WriteInstanceToXml write it without a
                    // null check.
                    TraceWrapper.WriteMessageToLog(traceSource, this.resourceManager, "SupportedLanguages", TraceEventType.Information);
                    supportedLanguages = new SupportedLanguages(resourceManager, nodeId, Array.Empty<ILanguageId>());
                }
                subTree.Close();
            }
            catch (ArgumentNullException e)
            {
                // An ArgumentNullException is logged and passed on. Other errors leave the
                // constructor unlogged.
                TraceWrapper.WriteMessageToLog(traceSource, this.resourceManager, "ArgumentNullException", e.Message, TraceEventType.Error);
                throw;
            }
        }

        #endregion public constructors

        #region public methods

        /// <summary>
        /// An overloaded constructor creating a copy of a existing DtmDeviceType
        /// </summary>
        /// <param name="dtmDeviceType">the dtmDeviceType to copy</param>
        public DtmDeviceType(DtmDeviceType dtmDeviceType)
            : base(dtmDeviceType)
        {
            // The copy constructor takes a deep copy: each child object is cloned, so changes to
            // the copy do not reach the source. If the clone result does not cast to
            // IVersionInformation, the copy is refused.
            versionInformation = dtmDeviceType.VersionInformation.Clone() as IVersionInformation;
            if (versionInformation == null)
            {
                throw new ArgumentNullException("versionInformation");
            }
            supportedLanguages = dtmDeviceType.SupportedLanguages.Clone() as ISupportedLanguages;
            if (supportedLanguages == null)
            {
                supportedLanguages = new SupportedLanguages(resourceManager, nodeId, Array.Empty<ILanguageId>());
            }
            if (dtmDeviceType.BusCategories != null)
                busCategories = dtmDeviceType.BusCategories.Clone() as IBusCategories;
            // Icon and bitmap lists are rebuilt element by element. A null list in the source
            // stays null in the copy.
            if (dtmDeviceType.DeviceIcons != null)
            {
                deviceIcons = new List<IDeviceIcon>(dtmDeviceType.DeviceIcons.Count);
                foreach (IDeviceIcon deviceIcon in dtmDeviceType.DeviceIcons)
                {
                    deviceIcons.Add(deviceIcon.Clone() as IDeviceIcon);
                }
            }
            if (dtmDeviceType.DeviceBitmaps != null)
            {
                deviceBitmaps = new List<IDeviceBitmap>(dtmDeviceType.DeviceBitmaps.Count);
                foreach (IDeviceBitmap deviceBitmap in dtmDeviceType.DeviceBitmaps)
                {
                    deviceBitmaps.Add(deviceBitmap.Clone() as IDeviceBitmap);
                }
            }
            if (dtmDeviceType.DtmDocuments != null)
                dtmDocuments = dtmDeviceType.DtmDocuments.Clone() as IDtmDocuments;
            if (dtmDeviceType.ClassificationIds != null)
                classificationIds = dtmDeviceType.ClassificationIds.Clone() as IClassificationIds;
            if (dtmDeviceType.DataSetFormats != null)
                dataSetFormats = dtmDeviceType.DataSetFormats.Clone() as IDataSetFormats;
            if (dtmDeviceType.DeviceTypeVariants != null)
                deviceTypeVariants = dtmDeviceType.DeviceTypeVariants.Clone() as IDeviceTypeVariants;
            if (dtmDeviceType.DeviceTypeVariant != null)
                deviceTypeVariant = dtmDeviceType.DeviceTypeVariant.Clone() as IDeviceTypeVariant;
            if (dtmDeviceType.DeviceTypeInformationPath != null)
                deviceTypeInformationPath = new Uri(dtmDeviceType.DeviceTypeInformationPath.OriginalString, UriKind.RelativeOrAbsolute);
            if (dtmDeviceType.SubDeviceType != null)
                subDeviceType = dtmDeviceType.SubDeviceType.Clone() as string;
            if (dtmDeviceType.DeviceTypeInformation != null)
                deviceTypeInformation = dtmDeviceType.DeviceTypeInformation.Clone() as string;
            if (dtmDeviceType.DtmDevTypeId != null)
                dtmDevTypeId = dtmDeviceType.DtmDevTypeId;
            // Nullable value-type members and the enum are copied by value, so no clone is needed.
            classificationId = dtmDeviceType.ClassificationId;
            deviceTypeVariantEntry = dtmDeviceType.DeviceTypeVariantEntry;
            manufacturerId = dtmDeviceType.ManufacturerId;
            deviceTypeId = dtmDeviceType.DeviceTypeId;
            dtmDevTypeIdVersion = dtmDeviceType.DtmDevTypeIdVersion;
        }

        /// <summary>
        /// Clone method
        /// </summary>
        /// <returns>A new copy of the object</returns>
        public override object Clone()
        {
            // This returns a deep copy built by the copy constructor.
            return new DtmDeviceType(this);
        }

        /// <summary>
        /// Write instance to XML method
        /// </summary>
        /// <param name="xmlWriter">XmlWriter</param>
        public override void WriteInstanceToXml(XmlWriter xmlWriter)
        {
            // A null writer is logged before the exception is thrown.
            if (xmlWriter == null)
            {
                TraceWrapper.WriteMessageToLog(traceSource, resourceManager, "ArgumentNullException.XmlWriter", TraceEventType.Error);
                throw new ArgumentNullException("xmlWriter");
            }
            // The element is written with the "fdt" prefix in the FDTDataTypesSchema namespace,
            // which the reader's "fdt:" names expect.
            xmlWriter.WriteStartElement("fdt", "DtmDeviceType", "x-schema:FDTDataTypesSchema.xml");
            // All attributes, base and own, must be written before the first child element.
            // XmlWriter cannot add attributes once content has started.
            WriteBaseAttributes(xmlWriter, true);
            //write the attributes
            if (manufacturerId != null)
            {
                // Nullable members are written only when they have a value. Empty strings are
                // skipped just like null, so the reader sees them as absent.
                xmlWriter.WriteAttributeString("manufacturerId", manufacturerId.ToString());
            }
            if (deviceTypeId != null)
            {
                xmlWriter.WriteAttributeString("deviceTypeId", deviceTypeId.ToString());
            }
            if (subDeviceType != null && subDeviceType.Length > 0)
            {
                xmlWriter.WriteAttributeString("subDeviceType", subDeviceType);
            }
            if (deviceTypeInformation != null && deviceTypeInformation.Length > 0)
            {
                xmlWriter.WriteAttributeString("deviceTypeInformation", deviceTypeInformation);
            }
            if (deviceTypeInformationPath != null)
            {
                xmlWriter.WriteAttributeString("deviceTypeInformationPath", deviceTypeInformationPath.OriginalString);
            }
            if (classificationId != null)
            {
                xmlWriter.WriteAttributeString("classificationId", classificationId.ToString());
            }
            if (dtmDevTypeId != null)
            {
                xmlWriter.WriteAttributeString("dtmDevTypeID", dtmDevTypeId.ToString());
            }
            if (dtmDevTypeIdVersion != null)
            {
                xmlWriter.WriteAttributeString("dtmDevTypeIDVersion", dtmDevTypeIdVersion.ToString());
            }
            //write the objects contained within this element.
            //<xs:element name="VersionInformation" type="VersionInformation"/>
            versionInformation.WriteInstanceToXml(xmlWriter);
            //<xs:element name="SupportedLanguages" type="SupportedLanguages"/>
            supportedLanguages.WriteInstanceToXml(xmlWriter);
            //<xs:element name="BusCategories" type="BusCategories" minOccurs="0"/>
            if (busCategories != null)
                busCategories.WriteInstanceToXml(xmlWriter);
            //<xs:element name="DeviceIcon" type="DeviceIcon" minOccurs="0" maxOccurs="unbounded"/>
            if ((deviceIcons != null) && (deviceIcons.Count > 0))
            {
                foreach (IDeviceIcon deviceIcon in deviceIcons)
                {
                    deviceIcon.WriteInstanceToXml(xmlWriter);
                }
            }
            //<xs:element name="DtmDocuments" type="DtmDocuments" minOccurs="0"/>
            if (dtmDocuments != null)
                dtmDocuments.WriteInstanceToXml(xmlWriter);
            //<xs:element name="DeviceBitmap" type="DeviceBitmap" minOccurs="0" maxOccurs="unbounded"/>
            if ((deviceBitmaps != null) && (deviceBitmaps.Count > 0))
            {
                foreach (IDeviceBitmap deviceBitmap in deviceBitmaps)
                {
                    deviceBitmap.WriteInstanceToXml(xmlWriter);
                }
            }
            //<xs:element name="ClassificationIds" type="ClassificationIds" minOccurs="0"/>
            if (classificationIds != null)
                classificationIds.WriteInstanceToXml(xmlWriter);
            //<xs:element name="DataSetFormats" type="DataSetFormats" minOccurs="0"/>
            if (dataSetFormats != null)
                dataSetFormats.WriteInstanceToXml(xmlWriter);
            //<xs:element name="DeviceTypeVariants" type="DeviceTypeVariants" minOccurs="0"/>
            switch (deviceTypeVariantEntry)
            {
                // Only one of the variant forms is written, as chosen by the entry. Any other
                // entry value writes neither form. A stored object that does not match the entry
                // is not written.
                case DeviceTypeVariantEntry.VARIANT:
                    //<xs:element name="DeviceTypeVariant" type="DeviceTypeVariant" minOccurs="0"/>
                    if (deviceTypeVariant != null)
                        deviceTypeVariant.WriteInstanceToXml(xmlWriter);
                    break;
                case DeviceTypeVariantEntry.TYPE:
                    if (deviceTypeVariants != null)
                        deviceTypeVariants.WriteInstanceToXml(xmlWriter);
                    break;
            }
            // This closes the DtmDeviceType element after all children, matching the
            // WriteStartElement above.
            xmlWriter.WriteEndElement();
        }

        #endregion public methods
    }
}
