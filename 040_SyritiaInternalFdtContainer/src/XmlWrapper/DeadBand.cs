/*
 * Wraps a DeadBand element holding one number: the reading constructor parses its number
 * attribute, the copy constructor copies it, and WriteInstanceToXml writes it back.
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
    /// The dead band of a channel value: changes smaller than it are not reported.
    /// </summary>
    [Serializable()]
    public class DeadBand : AbstractBaseElement, IDeadBand
    {
        private double number;

        public double Number
        {
            get { return this.number; }
        }

        public DeadBand(ResourceManager resourceManager, XmlReader xmlReader)
            : base(resourceManager, xmlReader)
        {
            string value = xmlReader.GetAttribute("number");
            if (!string.IsNullOrEmpty(value))
            {
                // XmlConvert parses the culture-independent XML form, so "0.5" reads as 0.5 under
                // any locale, and text it cannot parse throws. A missing or empty attribute leaves
                // the number at 0.
                this.number = XmlConvert.ToDouble(value);
            }
        }

        public DeadBand(DeadBand deadBand)
            : base(deadBand)
        {
            this.number = deadBand.Number;
        }

        public override object Clone()
        {
            return new DeadBand(this);
        }

        public override void WriteInstanceToXml(XmlWriter xmlWriter)
        {
            xmlWriter.WriteStartElement("fdt", "DeadBand", "x-schema:FDTDataTypesSchema.xml");
            this.WriteBaseAttributes(xmlWriter, true);
            // Always written, so a dead band read without the attribute is written back as 0.
            xmlWriter.WriteAttributeString("number", XmlConvert.ToString(this.number));
            xmlWriter.WriteEndElement();
        }
    }
}
