/*
 * Builds the DTM export element from a live DTM proxy and writes it as a DTM XML element. The
 * constructor gathers the FDT version, version information, a device type built from the proxy's
 * languages, bus categories, device type id and parameters, the first bus information entry, the
 * system tag as UUID, and the ProgID. It gets node ids from ImportExportDocument.GetNextNodeId for
 * itself and for most child elements. WriteInstanceToXml writes the children in a fixed order and
 * calls GetNextNodeId twice more on each call, for the UUID and ProgId elements. Clone throws, so
 * the element is only built and written.
 */
using System;
using System.ComponentModel;
using System.Xml;
using System.Resources;
using System.Collections.Generic;

using Syritia.Fdt.Container;
using Syritia.Fdt.Container.XmlWrapper;

namespace Syritia.Internal.Fdt.Container.XmlWrapper
{
    public class Dtm : AbstractBaseElement, IDtm
    {
        #region Element davon
        [LocalizedCategory("CategoryDTM", typeof(ContainerResources))]
        [LocalizedDescription("LocDisplayNameFdtVersion", "LocDescriptionFdtVersion", typeof(ContainerResources))]
        public IFdtVersion FdtVersion { get => fdtVersion; }

        [LocalizedCategory("CategoryDTM", typeof(ContainerResources))]
        [LocalizedDescription("LocDisplayNameVersionInformation", "LocDescriptionVersionInformation", typeof(ContainerResources))]
        public IVersionInformation VersionInformation { get => this.versionInformation; }

        [LocalizedCategory("CategoryDTM", typeof(ContainerResources))]
        [LocalizedDescription("LocDisplayNameDtmDeviceType", "LocDescriptionDtmDeviceType", typeof(ContainerResources))]
        public IDtmDeviceType DtmDeviceType { get => this.dtmDeviceType; }

        [LocalizedCategory("CategoryDTM", typeof(ContainerResources))]
        [LocalizedDescription("LocDisplayNameBusInformation", "LocDescriptionBusInformation", typeof(ContainerResources))]
        public IBusInformation BusInformation { get => busInformation; }

        // UUID
        [LocalizedCategory("CategoryDTM", typeof(ContainerResources))]
        [LocalizedDescription("LocDisplayNameUuid", "LocDescriptionUuid", typeof(ContainerResources))]
        [Editor(typeof(System.ComponentModel.Design.ArrayEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public Guid UUID { get => uuid; }

        // ProgID string
        [LocalizedCategory("CategoryDTM", typeof(ContainerResources))]
        [LocalizedDescription("LocDisplayNameProgId", "LocDescriptionProgId", typeof(ContainerResources))]
        [Editor(typeof(System.ComponentModel.Design.ArrayEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public string ProgId { get => progId; }

        #endregion

        // Element
        private IVersionInformation versionInformation;
        private IDtmDeviceType dtmDeviceType;
        /// <summary>
        /// Stays null when the proxy's parameters have no bus information; WriteInstanceToXml then
        /// leaves the element out.
        /// </summary>
        private IBusInformation busInformation;
        private IFdtVersion fdtVersion;
        /// <summary>
        /// Parsed from the proxy's system tag in the constructor.
        /// </summary>
        private Guid uuid;
        private string progId;
        
        #region Constructor
        /// <summary>
        /// Each child element created below receives its own GetNextNodeId result.
        /// </summary>
        public Dtm(ResourceManager resourceManager, IDtmProxy dtmProxy)
            : base(resourceManager, ImportExportDocument.GetNextNodeId())
        {
            // Create VersionInformation
            if (dtmProxy.SupportsIDtm2)
            {
                // The third version argument is "1" when the proxy supports IDtm2 and null
                // otherwise; the first two arguments are the same in both cases.
                fdtVersion = new FdtVersion(resourceManager, ImportExportDocument.GetNextNodeId(), "1", "2", "1");
            }
            else
            {
                fdtVersion = new FdtVersion(resourceManager, ImportExportDocument.GetNextNodeId(), "1", "2", null);
            }
            // Name, vendor and version come from the proxy, and the remaining flags and nulls are
            // passed as they stand.
            this.versionInformation = new VersionInformation(resourceManager, ImportExportDocument.GetNextNodeId(), true, true, dtmProxy.OriginalName, dtmProxy.Vendor, dtmProxy.Version, null, null);

            // Create DtmDeviceType
            IList<ILanguageId> languageIdList = new List<ILanguageId>();
            // Only language entries that Convert.ToInt32 accepts are kept. "1031" becomes 1031,
            // while "de" or "" is skipped. A null entry becomes 0, because Convert.ToInt32 returns
            // 0 for a null string.
            foreach (string shortLang in dtmProxy.SupportedLanguages)
            {
                int lang;
                try
                {
                    lang = Convert.ToInt32(shortLang);
                }
                catch (Exception)
                {
                    continue;
                }
                languageIdList.Add(new LanguageId(resourceManager, ImportExportDocument.GetNextNodeId(), lang));
            }
            ISupportedLanguages supportedLanguages = new SupportedLanguages(resourceManager, ImportExportDocument.GetNextNodeId(), languageIdList);
            // BusCategories receives its own list, copied from the proxy's categories.
            IBusCategories busCategories = new BusCategories(resourceManager, ImportExportDocument.GetNextNodeId(), new List<IBusCategory>(dtmProxy.BusCategories));
            Nullable<Guid> deviceTypeId = null;
            // A missing or malformed DeviceTypeId leaves deviceTypeId null instead of failing the
            // constructor, because the empty catch swallows the exception.
            try
            {
                deviceTypeId = new Nullable<Guid>(new Guid(dtmProxy.DeviceTypeId));
            }
            catch (Exception)
            { 
            }
            // Only DeviceIcons is taken from the parameters' DtmDeviceType. Most other optional
            // elements and attributes of the new device type are null.
            IDtmParameters dtmParameters = dtmProxy.GetParameters();
            this.dtmDeviceType = new DtmDeviceType(resourceManager,
                ImportExportDocument.GetNextNodeId(),
                this.versionInformation,            // element versionInformation
                supportedLanguages,                 // element SupportedLanguages
                true,                               // attr splitRelease
                true,                               // attr essentialDataOnline
                busCategories,                      // element busCategories
                dtmParameters.DtmDeviceType.DeviceIcons,    // element DeviceIcons
                null,   // element DeviceBitmaps
                null,   // element DtmDocuments
                null,                               // element ClassificationIds
                null,                               // element DataSetFormats
                null,                               // element DeviceTypeVariants
                null,                               // element default
                null,                               // attr icon
                null,                               // attr classificationId
                DeviceTypeVariantEntry.None,        // attr entry
                null,                               // attr iconFile
                dtmProxy.DeviceTypeInfo,            // attr deviceTypeInfo
                deviceTypeId,                       // attr deviceTypeID
                null,                               // attr capacityClass
                null,                               // attr supplySize
                null);                              // attr demandSize

            // Create BusInformation
            if ((dtmParameters.DtmDevice.BusInformations != null) && (dtmParameters.DtmDevice.BusInformations.Count > 0))
            {
                // Only the first bus information entry is kept.
                this.busInformation = dtmParameters.DtmDevice.BusInformations[0];
            }

            // This line is outside any try block: a system tag that is not a GUID string makes the
            // Guid constructor throw, so no Dtm is created.
            this.uuid = new Guid(dtmProxy.SystemTag);
            this.progId = dtmProxy.ProgId;
        }
        #endregion Constructor

        #region Serialization
        // IXmlSerialization methods
        public override void WriteInstanceToXml(System.Xml.XmlWriter xmlWriter)
        {
            // write DTM
            xmlWriter.WriteStartElement("DTM");
            // Write base attributes
            base.WriteBaseAttributes(xmlWriter);
            // write FdtVersion element
            this.fdtVersion.WriteInstanceToXml(xmlWriter);
            // write VersionInformation element
            this.versionInformation.WriteInstanceToXml(xmlWriter);
            // write DtmDeviceType element
            this.dtmDeviceType.WriteInstanceToXml(xmlWriter);
            // write BusInformation element if it exists
            if (this.busInformation != null)
            {
                this.busInformation.WriteInstanceToXml(xmlWriter);
            }
            // write Uuid element
            xmlWriter.WriteStartElement("UUID");
            // UUID and ProgId get their node ids at write time, from a GetNextNodeId call on each
            // write.
            xmlWriter.WriteAttributeString("fdt", "nodeId", "x-schema:FDTDataTypesSchema.xml", ImportExportDocument.GetNextNodeId());
            // Guid.ToString() gives the hyphenated 36-character form.
            xmlWriter.WriteAttributeString("uuid", this.uuid.ToString());
            xmlWriter.WriteEndElement();
            // write ProgId element
            xmlWriter.WriteStartElement("ProgId");
            xmlWriter.WriteAttributeString("fdt", "nodeId", "x-schema:FDTDataTypesSchema.xml", ImportExportDocument.GetNextNodeId());
            xmlWriter.WriteAttributeString("progId", this.progId);
            xmlWriter.WriteEndElement();

            // Closes the DTM element opened at the start.
            xmlWriter.WriteEndElement();
        }
        #endregion Serialization

        /// <summary>
        /// Export elements are written once and not cloned, like the other export elements.
        /// </summary>
        public override object Clone()
        {
            // Every call throws NotImplementedException.
            throw new NotImplementedException();
        }
    }
}
