/*
 * Wraps one DeviceTypeVariant element: a variant value, optional descriptive info and an optional
 * order code, all kept as strings taken from attributes. The copy constructor duplicates the three
 * strings. WriteInstanceToXml emits the variant value unconditionally and the other two only when
 * they are present.
 */
using System;
using System.Collections.Generic;
using System.Resources;
using System.Xml;

using Syritia.Fdt.Container;
using Syritia.Fdt.Container.XmlWrapper;

namespace Syritia.Internal.Fdt.Container.XmlWrapper
{
    /// <summary>
    /// One variant of a device type: its value, information and order code.
    /// </summary>
    [Serializable()]
    public class DeviceTypeVariant : AbstractBaseElement, IDeviceTypeVariant
    {
        private string deviceTypeVariantValue;
        private string deviceTypeVariantInfo;
        private string orderCode;

        public string DeviceTypeVariantValue
        {
            get { return this.deviceTypeVariantValue; }
        }

        public string DeviceTypeVariantInfo
        {
            get { return this.deviceTypeVariantInfo; }
        }

        public string OrderCode
        {
            get { return this.orderCode; }
        }

        public DeviceTypeVariant(ResourceManager resourceManager, XmlReader xmlReader)
            : base(resourceManager, xmlReader)
        {
            // GetAttribute gives null for a missing attribute and an empty string for an empty
            // one. The writer keeps that difference for the two optional attributes below.
            this.deviceTypeVariantValue = xmlReader.GetAttribute("deviceTypeVariant");
            this.deviceTypeVariantInfo = xmlReader.GetAttribute("deviceTypeVariantInfo");
            this.orderCode = xmlReader.GetAttribute("orderCode");
        }

        public DeviceTypeVariant(DeviceTypeVariant deviceTypeVariant)
            : base(deviceTypeVariant)
        {
            this.deviceTypeVariantValue = GetClonedString(deviceTypeVariant.DeviceTypeVariantValue);
            this.deviceTypeVariantInfo = GetClonedString(deviceTypeVariant.DeviceTypeVariantInfo);
            this.orderCode = GetClonedString(deviceTypeVariant.OrderCode);
        }

        public override object Clone()
        {
            return new DeviceTypeVariant(this);
        }

        public override void WriteInstanceToXml(XmlWriter xmlWriter)
        {
            xmlWriter.WriteStartElement("fdt", "DeviceTypeVariant", "x-schema:FDTDataTypesSchema.xml");
            this.WriteBaseAttributes(xmlWriter, true);
            // The variant value is written even when the source had no such attribute.
            xmlWriter.WriteAttributeString("deviceTypeVariant", this.deviceTypeVariantValue);
            // Info and order code are left out when they were absent, but an empty value read from
            // XML is written back as an empty attribute.
            if (this.deviceTypeVariantInfo != null)
            {
                xmlWriter.WriteAttributeString("deviceTypeVariantInfo", this.deviceTypeVariantInfo);
            }
            if (this.orderCode != null)
            {
                xmlWriter.WriteAttributeString("orderCode", this.orderCode);
            }
            xmlWriter.WriteEndElement();
        }
    }
}
