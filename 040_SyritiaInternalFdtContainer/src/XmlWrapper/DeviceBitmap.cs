/*
 * Wraps a DeviceBitmap element that names a bitmap file and, optionally, the device graphic state
 * it belongs to. Reading takes both values from attributes and copying duplicates them. Writing
 * always emits the path, but emits the state only when one was read or copied.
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
    /// A bitmap file of the device type, for a state of the device.
    /// </summary>
    [Serializable()]
    public class DeviceBitmap : AbstractBaseElement, IDeviceBitmap
    {
        private string path;
        /// <summary>
        /// Nullable so that an absent state stays absent and is left out on write, instead of
        /// becoming the enum's default member.
        /// </summary>
        private DeviceGraphicState? deviceGraphicState;

        public string Path
        {
            get { return this.path; }
        }

        public DeviceGraphicState? DeviceGraphicState
        {
            get { return this.deviceGraphicState; }
        }

        public DeviceBitmap(ResourceManager resourceManager, XmlReader xmlReader)
            : base(resourceManager, xmlReader)
        {
            this.path = xmlReader.GetAttribute("path");
            object state = XmlSupport.GetAttributeAsEnum(resourceManager, xmlReader, "deviceGraphicState", null, typeof(Syritia.Fdt.Container.DeviceGraphicState), false);
            if (state != null)
            {
                // Only a non-null result from the helper sets the state; otherwise the field stays
                // null.
                this.deviceGraphicState = (Syritia.Fdt.Container.DeviceGraphicState)state;
            }
        }

        public DeviceBitmap(DeviceBitmap source)
            : base(source)
        {
            this.path = GetClonedString(source.Path);
            this.deviceGraphicState = source.DeviceGraphicState;
        }

        public override object Clone()
        {
            return new DeviceBitmap(this);
        }

        public override void WriteInstanceToXml(XmlWriter xmlWriter)
        {
            xmlWriter.WriteStartElement("fdt", "DeviceBitmap", "x-schema:FDTDataTypesSchema.xml");
            this.WriteBaseAttributes(xmlWriter, true);
            // Written even when the path attribute was missing and the field is null.
            xmlWriter.WriteAttributeString("path", this.path);
            if (this.deviceGraphicState.HasValue)
            {
                // The enum member's name is written as the attribute value.
                xmlWriter.WriteAttributeString("deviceGraphicState", this.deviceGraphicState.Value.ToString());
            }
            xmlWriter.WriteEndElement();
        }
    }
}
