using System;
using System.Diagnostics;
using System.Resources;
using System.Xml;
using Syritia.Fdt.Container;
using Syritia.Fdt.Container.XmlWrapper.FdtFa;

namespace Syritia.Internal.Fdt.Container.XmlWrapper.FdtFa
{
    /// <summary>
    /// Wraps one Device element of the process image: the fdt-qualified identity attributes, an
    /// optional network address, the module flag, and its IOs, DeviceStatus and nested Devices
    /// children.
    /// </summary>
    public class Device : AbstractBaseElement, IFdtFaDevice
    {
        public const string XmlElementTag = "Device";
        private const string XmlFdtIdAttribute = "id";
        private const string XmlFdtTagAttribute = "tag";
        private const string XmlFdtDescriptorAttribute = "descriptor";
        private const string XmlDeviceNetworkAddressAttribute = "deviceNetworkAddress";
        private const string XmlFdtReferenceAttribute = "reference";
        private const string XmlIsModuleAttribute = "isModule";

        #region Public members

        /// <summary>
        /// This attribute references an FDT object, whose id value must
        /// be equal to this id value.
        /// </summary>
        public string Id { get; private set; }

        /// <summary>
        /// The Tag value must be identical (case sensitive) with the
        /// referenced (by Id) FDT object’s tag value.
        /// </summary>
        public string Tag { get; private set; }

        /// <summary>
        /// This attribute must be identical with the referenced
        /// (by id) FDT object’s descriptor value.
        /// </summary>
        public string Descriptor { get; private set; }

        /// <summary>
        /// This attribute defines a network address of the device.
        /// This address is defined in tools (e.g. Asset Management).
        /// </summary>
        public uint? DeviceNetworkAddress { get; private set; }

        /// <summary>
        /// This attribute references another FDT-Device within the
        /// FdtProcessImage, which is used on this device level beside the
        /// FDT-Device representing the leading device.
        /// The reference must exist in the same FdtProcessImage otherwise
        /// this attribute must be left blank.
        /// The referenced DTM-Device must be evaluated together with
        /// the leading device in coherent way, e.g. if the DTM-Device is
        /// passed into the diagnostics queue of an application program
        /// the referenced DTM-Device must be passed to the diagnostic
        /// of the application program too.
        /// </summary>
        public string Reference { get; private set; }

        /// <summary>
        /// If this device is a module of another device, isModule set to true.
        /// </summary>
        public bool IsModule { get; private set; }

        /// <summary>
        /// IOs element.
        /// </summary>
        public IFdtFaIOs IOs { get; private set; }

        /// <summary>
        /// DeviceStatus element.
        /// </summary>
        public IFdtFaDeviceStatus DeviceStatus { get; private set; }

        /// <summary>
        /// Devices element.
        /// </summary>
        public IFdtFaDevices Devices { get; private set; }
        #endregion

        public Device(ResourceManager resourceManager, XmlReader xmlReader)
            : base(resourceManager, xmlReader)
        {
            // The id, tag, descriptor and reference attributes are read from the FDT data types
            // namespace, while deviceNetworkAddress and isModule are read without a namespace, so
            // each attribute must be looked up the same way it is written.
            var value = xmlReader.GetAttribute(XmlFdtIdAttribute, SchemaLocalization.FDTDataTypesSchema);
            if (!string.IsNullOrEmpty(value)) this.Id = value;

            value = xmlReader.GetAttribute(XmlFdtTagAttribute, SchemaLocalization.FDTDataTypesSchema);
            if (!string.IsNullOrEmpty(value)) this.Tag = value;

            value = xmlReader.GetAttribute(XmlFdtDescriptorAttribute, SchemaLocalization.FDTDataTypesSchema);
            if (!string.IsNullOrEmpty(value)) this.Descriptor = value;

            value = xmlReader.GetAttribute(XmlDeviceNetworkAddressAttribute);
            // uint.Parse throws on a negative, non-numeric or over-large value such as
            // "4294967296", so a bad address aborts construction of the whole device.
            if (!string.IsNullOrEmpty(value)) this.DeviceNetworkAddress = uint.Parse(value);

            value = xmlReader.GetAttribute(XmlFdtReferenceAttribute, SchemaLocalization.FDTDataTypesSchema);
            if (!string.IsNullOrEmpty(value)) this.Reference = value;

            this.IsModule = XmlSupport.GetAttributeAsBool(resourceManager, xmlReader, XmlIsModuleAttribute, true, false);

            // ReadSubtree limits the loop to this element, so the parent reader is only advanced
            // past it once the subtree reader is closed.
            try
            {
                var xr = xmlReader.ReadSubtree();
                while (xr.Read())
                {
                    if (xr.NodeType != XmlNodeType.Element) continue;

                    // Names are compared without a prefix, so a prefixed child element is skipped;
                    // a repeated child replaces the earlier one.
                    switch (xr.Name)
                    {
                        case "IOs":
                            this.IOs = new IOs(this.resourceManager, xr);
                            break;

                        case "DeviceStatus":
                            this.DeviceStatus = new DeviceStatus(this.resourceManager, xr);
                            break;

                        case "Devices":
                            // Devices can nest within a Device, so reading recurses through
                            // Devices and Device for each level.
                            this.Devices = new Devices(this.resourceManager, xr);
                            break;
                    }

                }
                xr.Close();
            }
            finally
            {
                // IOs is always non-null after construction, even if reading throws, so callers
                // never have to null-check it; DeviceStatus and Devices stay null when they are
                // absent.
                if (this.IOs == null) this.IOs = new IOs(this.resourceManager, (string)null);
            }
        }

        /// <summary>
        /// Writes the attributes first and then the children in the order Devices, IOs,
        /// DeviceStatus, whatever order they had in the input.
        /// </summary>
        public override void WriteInstanceToXml(XmlWriter xmlWriter)
        {
            if (xmlWriter == null)
            {
                TraceWrapper.WriteMessageToLog(traceSource, resourceManager, "ArgumentNullException.XmlWriter", TraceEventType.Error);
                throw new ArgumentNullException("xmlWriter");
            }

            xmlWriter.WriteStartElement(XmlElementTag);

            base.WriteBaseAttributes(xmlWriter, true);

            // With a null Id, Tag, Descriptor or Reference, the writer omits the attribute rather
            // than writing an empty one.
            xmlWriter.WriteAttributeString("fdt", XmlFdtIdAttribute, null, this.Id);
            xmlWriter.WriteAttributeString("fdt", XmlFdtTagAttribute, null, this.Tag);
            xmlWriter.WriteAttributeString("fdt", XmlFdtDescriptorAttribute, null, this.Descriptor);

            if (this.DeviceNetworkAddress != null)
                xmlWriter.WriteAttributeString(XmlDeviceNetworkAddressAttribute, this.DeviceNetworkAddress.ToString());

            xmlWriter.WriteAttributeString("fdt", XmlFdtReferenceAttribute, null, this.Reference);
            // XmlConvert gives "true" or "false", and this is what gets written back for
            // isModule.
            xmlWriter.WriteAttributeString(XmlIsModuleAttribute, XmlConvert.ToString(this.IsModule));

            if (this.Devices != null) this.Devices.WriteInstanceToXml(xmlWriter);
            if (this.IOs != null) this.IOs.WriteInstanceToXml(xmlWriter);
            if (this.DeviceStatus != null) this.DeviceStatus.WriteInstanceToXml(xmlWriter);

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
