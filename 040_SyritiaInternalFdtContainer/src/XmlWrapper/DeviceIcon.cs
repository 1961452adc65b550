/*
 * Wraps a DeviceIcon element: an icon file path plus an optional device graphic state, both taken
 * from attributes when read. The copy constructor duplicates them. WriteInstanceToXml always emits
 * the path but adds the state only when it has a value.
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
    /// An icon file of the device type, for a state of the device.
    /// </summary>
    [Serializable()]
    public class DeviceIcon : AbstractBaseElement, IDeviceIcon
    {
        private string path;
        /// <summary>
        /// Stays null when the state attribute is absent or the helper returns null, which keeps it
        /// out of the written XML.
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

        public DeviceIcon(ResourceManager resourceManager, XmlReader xmlReader)
            : base(resourceManager, xmlReader)
        {
            this.path = xmlReader.GetAttribute("path");
            // The result is an object, either the boxed enum member or null, so it is checked for
            // null before the cast below.
            object state = XmlSupport.GetAttributeAsEnum(resourceManager, xmlReader, "deviceGraphicState", null, typeof(Syritia.Fdt.Container.DeviceGraphicState), false);
            if (state != null)
            {
                this.deviceGraphicState = (Syritia.Fdt.Container.DeviceGraphicState)state;
            }
        }

        public DeviceIcon(DeviceIcon source)
            : base(source)
        {
            this.path = GetClonedString(source.Path);
            this.deviceGraphicState = source.DeviceGraphicState;
        }

        public override object Clone()
        {
            return new DeviceIcon(this);
        }

        public override void WriteInstanceToXml(XmlWriter xmlWriter)
        {
            xmlWriter.WriteStartElement("fdt", "DeviceIcon", "x-schema:FDTDataTypesSchema.xml");
            this.WriteBaseAttributes(xmlWriter, true);
            // Always written, also when the source had no path and the field is null.
            xmlWriter.WriteAttributeString("path", this.path);
            if (this.deviceGraphicState.HasValue)
            {
                xmlWriter.WriteAttributeString("deviceGraphicState", this.deviceGraphicState.Value.ToString());
            }
            xmlWriter.WriteEndElement();
        }
    }
}
