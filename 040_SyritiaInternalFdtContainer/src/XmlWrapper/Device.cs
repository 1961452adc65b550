using System;
using System.ComponentModel;
using System.Xml;
using System.Resources;
using System.Diagnostics;

using Syritia.Fdt.Container;
using Syritia.Fdt.Container.XmlWrapper;

namespace Syritia.Internal.Fdt.Container.XmlWrapper
{
    /// <summary>
    /// Implements IDevice interface.
    /// </summary>
    [Serializable]
    public class Device : AbstractBaseElement, IDevice
    {
        #region Attributes
        /// <summary>
        /// The system tag identifies the device and is read from the fdt-prefixed attribute;
        /// reading fails without it.
        /// </summary>
        private readonly string systemTag;
        [LocalizedCategory("CategoryDevice", typeof(ContainerResources))]
        [LocalizedDescription("LocDisplayNameSystemTag", "LocDescriptionSystemTag", typeof(ContainerResources))]
        [Editor(typeof(System.ComponentModel.Design.ArrayEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public string SystemTag { get => systemTag; }

        /// <summary>
        /// Stays null unless the errorInfo attribute is present, so an absent value can be told
        /// apart from any enum value.
        /// </summary>
        private readonly ErrorInfo? errorInfo = null;
        [LocalizedCategory("CategoryDevice", typeof(ContainerResources))]
        [LocalizedDescription("LocDisplayNameErrorInfo", "LocDescriptionErrorInfo", typeof(ContainerResources))]
        [Editor(typeof(System.ComponentModel.Design.ArrayEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public ErrorInfo? ErrorInfo { get => errorInfo; }

        /// <summary>
        /// May be null after reading; it is written only when it is non-empty.
        /// </summary>
        private readonly string errorDescription;
        [LocalizedCategory("CategoryDevice", typeof(ContainerResources))]
        [LocalizedDescription("LocDisplayNameErrorDescription", "LocDescriptionErrorDescription", typeof(ContainerResources))]
        [Editor(typeof(System.ComponentModel.Design.ArrayEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public string ErrorDescription { get => errorDescription; }
        #endregion Attributes

        #region Elements
        // BusAddressList element, mandatory
        private readonly IBusAddressList busAddressList;
        [LocalizedCategory("CategoryDevice", typeof(ContainerResources))]
        [LocalizedDescription("LocDisplayNameBusAddressList", "LocDescriptionBusAddressList", typeof(ContainerResources))]
        [Editor(typeof(System.ComponentModel.Design.ArrayEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public IBusAddressList BusAddressList { get => busAddressList; }
        #endregion Elements

        #region Constructor
        /// <summary>
        /// A device entry without a node id.
        /// </summary>
        public Device(ResourceManager resourceManager, string systemTag)
            : this(resourceManager, systemTag, null)
        {
        }

        /// <summary>
        /// Construct a new Device object.
        /// </summary>
        /// <param name="resourceManager">ResourceManager</param>
        /// <param name="systemTag">String, mandatory, system tag of the DTM device.</param>
        public Device(ResourceManager resourceManager, string systemTag, string nodeId)
            : base(resourceManager, nodeId)
        {
            // The tag is stored as given and written without a null check, so callers should pass
            // a value.
            this.systemTag = systemTag;

            // Create empty BusAddressList
            this.busAddressList = new BusAddressList(resourceManager, string.Empty);
        }
        #endregion Constructor

        #region Constructor

        /// <summary>
        /// Create a Device instance from an XmlReader. The XmlReader must be positioned on the Device element.
        /// </summary>
        /// <param name="resourceManager">ResourceManager instance.</param>
        /// <param name="xmlReader">XmlReader instance, positioned on the Device element.</param>
        public Device(ResourceManager resourceManager, XmlReader xmlReader)
            : base(resourceManager, xmlReader)
        {
            // Only ArgumentNullException is caught, so a missing system tag is logged and then
            // passed on to the caller.
            try
            {
                // The lookup uses the qualified name, so the attribute must carry the fdt prefix
                // in the source document.
                this.systemTag = xmlReader.GetAttribute("fdt:systemTag");
                if (this.systemTag == null)
                {
                    throw new ArgumentNullException("systemTag");
                }

                // The final false is passed for the attribute's required flag; a null result means
                // the attribute is absent.
                object errorInfo = Syritia.Fdt.Container.XmlSupport.GetAttributeAsEnum(resourceManager, xmlReader, "errorInfo", typeof(ErrorInfo), false);
                if (errorInfo != null)
                {
                    this.errorInfo = (ErrorInfo)errorInfo;
                }

                // GetAttribute returns null when the attribute is missing, so errorDescription may
                // be null.
                this.errorDescription = xmlReader.GetAttribute("errorDescription");

                // Read child elements from subtree reader.
                XmlReader subTreeReader = xmlReader.ReadSubtree();
                // The subtree reader moves the same underlying reader, so testing xmlReader here
                // sees the node the subtree just reached.
                while (subTreeReader.Read())
                {
                    // Only a BusAddressList element is used; if none appears, busAddressList stays
                    // null after this constructor.
                    if (xmlReader.NodeType == XmlNodeType.Element && xmlReader.Name == "BusAddressList")
                    {
                        // When there are several BusAddressList elements, the last one read
                        // replaces the earlier ones.
                        this.busAddressList = new BusAddressList(resourceManager, xmlReader);
                    }
                }
                // Closing the subtree reader leaves the outer reader on the end of the Device
                // element, so a caller's loop can continue.
                subTreeReader.Close();
            }
            catch (ArgumentNullException ex)
            {
                // The error is logged and rethrown, so callers never get an object whose systemTag is null.
                TraceWrapper.WriteMessageToLog(AbstractBaseElement.traceSource, this.resourceManager, "ArgumentNullException", ex.Message, TraceEventType.Error);
                throw;
            }
        }
        #endregion Constructor

        #region Clone support
        /// <summary>
        /// Create a Device instance from another Device instance.
        /// </summary>
        /// <param name="device">Instance to be cloned.</param>
        public Device(Device device)
            : base(device)
        {
            // Strings cannot be changed, so sharing the tag reference does not tie the two devices
            // together.
            this.systemTag = device.SystemTag;
            // The nullable is copied only when set, so a clone of a device without errorInfo keeps
            // null.
            if (device.ErrorInfo.HasValue)
            {
                this.errorInfo = new ErrorInfo?(device.ErrorInfo.Value);
            }
            this.errorDescription = AbstractBaseElement.GetClonedString(device.ErrorDescription);
            // The cast needs the list to be the concrete BusAddressList; any other IBusAddressList
            // gives null to the copy constructor.
            this.busAddressList = new BusAddressList(device.BusAddressList as BusAddressList);
        }

        // ICloneable members

        /// <summary>
        /// Creates a deep copy of the instance.
        /// </summary>
        /// <returns>The clone of this object.</returns>
        public override object Clone()
        {
            // Goes through the copy constructor, so a clone is only as deep as that constructor
            // copies.
            return new Device(this);
        }
        #endregion Clone support

        #region Serialization
        // IXmlSerialization methods
        public override void WriteInstanceToXml(System.Xml.XmlWriter xmlWriter)
        {
            // The null check comes before any writing, so nothing partial is emitted when the
            // writer is missing.
            if (xmlWriter == null)
            {
                TraceWrapper.WriteMessageToLog(AbstractBaseElement.traceSource, this.resourceManager, "ArgumentNullException.XmlWriter", TraceEventType.Error);
                throw new ArgumentNullException("xmlWriter");
            }

            // write root element
            xmlWriter.WriteStartElement("Device");

            // Write base attributes
            base.WriteBaseAttributes(xmlWriter, false);

            // Write Device attributes
            xmlWriter.WriteAttributeString("fdt", "systemTag", "x-schema:FDTDataTypesSchema.xml", systemTag);
            // Optional attributes are written only when set, so a read and write round trip does
            // not add empty attributes.
            if (this.errorInfo.HasValue)
            {
                // The enum is written by name, which must match the names GetAttributeAsEnum
                // accepts when reading.
                xmlWriter.WriteAttributeString("errorInfo", errorInfo.ToString());
            }
            if (!string.IsNullOrEmpty(this.errorDescription))
            {
                // An empty description is left out, as is a null one.
                xmlWriter.WriteAttributeString("errorDescription", this.errorDescription);
            }

            // write child element
            this.busAddressList.WriteInstanceToXml(xmlWriter);

            // write end element
            xmlWriter.WriteEndElement();
        }
        #endregion Serialization
    }
}
