/*
 * Wraps a Display element whose only data is its string attribute. The value is read in the
 * reading constructor, copied by the copy constructor, can be changed through the setter and is
 * written back by WriteInstanceToXml.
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
    /// The text form of a value as the device shows it.
    /// </summary>
    [Serializable()]
    public class Display : AbstractBaseElement, IDisplay
    {
        private string stringValue;

        public string StringValue
        {
            get { return this.stringValue; }
            // A value set here is what the next WriteInstanceToXml emits; nothing checks it.
            set { this.stringValue = value; }
        }

        public Display(ResourceManager resourceManager, XmlReader xmlReader)
            : base(resourceManager, xmlReader)
        {
            this.stringValue = xmlReader.GetAttribute("string");
        }

        public Display(Display display)
            : base(display)
        {
            this.stringValue = GetClonedString(display.StringValue);
        }

        public override object Clone()
        {
            return new Display(this);
        }

        public override void WriteInstanceToXml(XmlWriter xmlWriter)
        {
            xmlWriter.WriteStartElement("fdt", "Display", "x-schema:FDTDataTypesSchema.xml");
            this.WriteBaseAttributes(xmlWriter, true);
            // Written on every call, even if the source element had no string attribute and the
            // value is null.
            xmlWriter.WriteAttributeString("string", this.stringValue);
            xmlWriter.WriteEndElement();
        }
    }
}
