/*
 * Wraps a DeviceTypeVariants element, a plain list of DeviceTypeVariant children. The reading
 * constructor builds one child wrapper per matching element, the copy constructor clones each
 * child, and WriteInstanceToXml writes the children in list order inside the outer element.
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
    /// The variants of a modular device type.
    /// </summary>
    [Serializable()]
    public class DeviceTypeVariants : AbstractBaseElement, IDeviceTypeVariants
    {
        /// <summary>
        /// Filled in document order. The property returns this list itself, so callers can add or
        /// remove variants and the next write reflects the change.
        /// </summary>
        private readonly List<IDeviceTypeVariant> deviceTypeVariantList = new List<IDeviceTypeVariant>();

        public IList<IDeviceTypeVariant> DeviceTypeVariantList
        {
            get { return this.deviceTypeVariantList; }
        }

        public DeviceTypeVariants(ResourceManager resourceManager, XmlReader xmlReader)
            : base(resourceManager, xmlReader)
        {
            XmlReader childNodes = xmlReader.ReadSubtree();
            while (childNodes.Read())
            {
                // The test reads the outer reader, which the subtree reader advances. Every
                // fdt:DeviceTypeVariant in the subtree is added, with no check for duplicates.
                if (xmlReader.NodeType == XmlNodeType.Element && xmlReader.Name == "fdt:DeviceTypeVariant")
                {
                    this.deviceTypeVariantList.Add(new DeviceTypeVariant(this.resourceManager, xmlReader));
                }
            }
            // Closing the subtree reader moves the outer reader to this element's end tag.
            childNodes.Close();
        }

        public DeviceTypeVariants(DeviceTypeVariants deviceTypeVariants)
            : base(deviceTypeVariants)
        {
            foreach (IDeviceTypeVariant variant in deviceTypeVariants.DeviceTypeVariantList)
            {
                this.deviceTypeVariantList.Add((IDeviceTypeVariant)variant.Clone());
            }
        }

        public override object Clone()
        {
            return new DeviceTypeVariants(this);
        }

        public override void WriteInstanceToXml(XmlWriter xmlWriter)
        {
            xmlWriter.WriteStartElement("fdt", "DeviceTypeVariants", "x-schema:FDTDataTypesSchema.xml");
            this.WriteBaseAttributes(xmlWriter, true);
            foreach (IDeviceTypeVariant variant in this.deviceTypeVariantList)
            {
                variant.WriteInstanceToXml(xmlWriter);
            }
            xmlWriter.WriteEndElement();
        }
    }
}
