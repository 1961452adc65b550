/*
 * Reads one Master element from an XmlReader into read-only properties and writes it back out with
 * an XmlWriter. The constructor first takes the identification and dataFormat attributes from the
 * current element. It then walks the element's subtree and passes the reader to the Devices,
 * NetworkStatus or ImplementationSpecific constructor whenever it meets an element with that name.
 * Missing children are replaced by empty placeholder objects, so all three properties are set once
 * construction succeeds. WriteInstanceToXml emits the same shape in a fixed order, and copying is
 * not supported.
 */
using System;
using System.Diagnostics;
using System.Resources;
using System.Xml;
using Syritia.Fdt.Container;
using Syritia.Fdt.Container.XmlWrapper;
using Syritia.Fdt.Container.XmlWrapper.FdtFa;

namespace Syritia.Internal.Fdt.Container.XmlWrapper.FdtFa
{
    public class Master : AbstractBaseElement, IFdtFaMaster
    {
        public const string XmlElementTag = "Master"; // element tag (if n to 1 then writing collection tag, in 1 to 1 not written)

        private const string XmlFdtIdAttribute          = "id";                 // "fdt:id";
        private const string XmlFdtTagAttribute         = "tag";                // "fdt:tag";
        private const string XmlFdtDescriptorAttribute  = "descriptor";         // "fdt:descriptor";

        private const string XmlDataFormatAttribute     = "dataFormat";         // attribute

        #region IFdtFaMaster Members (array of read only properties of this class without collection property)

        public string Id { get; private set; }          // IFdtIdentification

        public string Tag { get; private set; }         // IFdtIdentification

        public string Descriptor { get; private set; }  // IFdtIdentification

        public faDataFormat DataFormat { get; private set; }

        public IFdtFaDevices Devices { get; private set; }

        public IFdtFaNetworkStatus NetworkStatus { get; private set; }

        public IFdtFaImplementationSpecific ImplementationSpecific { get; private set; }
        #endregion

        #region Constructor with reading IFdtFaMaster from XML

        // Master
        public Master(ResourceManager resourceManager, XmlReader xmlReader)
            : base(resourceManager, xmlReader)
        {
            // Id
            string attr = xmlReader.GetAttribute(XmlFdtIdAttribute, "x-schema:FDTDataTypesSchema.xml");
            // Attributes are looked up by local name in the x-schema namespace. An absent or empty
            // value leaves the property null, and the same rule applies to Tag and Descriptor
            // below.
            if (!string.IsNullOrEmpty(attr)) Id = attr;
            
            // Tag
            attr = xmlReader.GetAttribute(XmlFdtTagAttribute, "x-schema:FDTDataTypesSchema.xml");
            if (!string.IsNullOrEmpty(attr)) Tag = attr;

            // Descriptor
            attr = xmlReader.GetAttribute(XmlFdtDescriptorAttribute, "x-schema:FDTDataTypesSchema.xml");
            if (!string.IsNullOrEmpty(attr)) Descriptor = attr;

            // DataFormat
            object dataFormatValue = XmlSupport.GetAttributeAsEnum(resourceManager, xmlReader, XmlDataFormatAttribute, typeof (faDataFormat), false);
            // When the helper returns null, DataFormat keeps the enum's default value.
            // WriteInstanceToXml still writes that value, so a missing dataFormat comes back as an
            // explicit attribute.
            if (dataFormatValue != null) DataFormat = (faDataFormat)dataFormatValue;


            #region DFS of XML source to fill class IFdtFaMaster (then class attributes)
            try
            {
                // Read extra elements in <xsd:sequence>. Making DFS of the XML tree.
                XmlReader subTreeXmlReader = xmlReader.ReadSubtree();
                // ReadSubtree starts on the Master element itself, so the first Read lands on
                // Master and falls to the default branch. Later elements are matched by name only,
                // and a repeated name replaces the earlier object.
                while (subTreeXmlReader.Read())
                {
                    if (subTreeXmlReader.NodeType != XmlNodeType.Element) continue;

                    switch (subTreeXmlReader.Name)
                    {
                        case "Devices":                Devices            = new Devices           (resourceManager, subTreeXmlReader); continue;
                        case "NetworkStatus":          NetworkStatus      = new NetworkStatus     (resourceManager, subTreeXmlReader); continue;
                        case "ImplementationSpecific": ImplementationSpecific = new ImplementationSpecific(resourceManager, subTreeXmlReader); continue;
                        default: continue;
                    }
                }
                subTreeXmlReader.Close();
            }
            finally
            {
                #region Set empty containers where missing XML elements in XML source (<xsd:sequence minOccurs="0" maxOccurs=1">)
                // This also runs when parsing throws, but the exception still leaves the
                // constructor. On success it ensures none of the three properties is null. Because
                // of these placeholders, a Master read without a NetworkStatus child is written
                // back with an empty NetworkStatus element, since NetworkStatus.WriteInstanceToXml
                // always writes its start and end tags.
                if (Devices == null) Devices = new Devices(resourceManager, (string)null);      
                if (NetworkStatus == null) NetworkStatus = new NetworkStatus(resourceManager, (string)null);
                if (ImplementationSpecific == null) ImplementationSpecific = new ImplementationSpecific(resourceManager, (string)null); 
                #endregion
            }
            #endregion
        }

        #endregion

        #region Method: IFdtSchemeObject.WriteInstance (Write class IFdtFaMaster to XML)
        /// <summary>
        /// Method which Save this object to XML using XmlWriter
        /// </summary>
        /// <param name="xmlWriter">.NET XML Writer</param>
        /// <exception cref="ArgumentNullException">Thrown when the xmlWriter argument is null.</exception>
        public override void WriteInstanceToXml(XmlWriter xmlWriter)
        {
            if (xmlWriter == null)
            {
                TraceWrapper
                    .WriteMessageToLog(traceSource, resourceManager,
                                       "ArgumentNullException.XmlWriter", TraceEventType.Error);
                // The failure is logged through the trace source before the exception is thrown.
                throw new ArgumentNullException("xmlWriter");
            }

            xmlWriter.WriteStartElement(XmlElementTag);
            {
                // All attributes, the base ones included, must be written before the first child
                // element below.
                base             .WriteBaseAttributes(xmlWriter, true);

                xmlWriter.WriteAttributeString("fdt", XmlFdtIdAttribute,         null, Id);
                xmlWriter.WriteAttributeString("fdt", XmlFdtTagAttribute,        null, Tag);
                xmlWriter.WriteAttributeString("fdt", XmlFdtDescriptorAttribute, null, Descriptor);
                xmlWriter.WriteAttributeString(XmlDataFormatAttribute, DataFormat.ToString());

                // Children are written in the fixed order Devices, NetworkStatus,
                // ImplementationSpecific, whatever order they had in the source.
                if (Devices            != null) Devices.WriteInstanceToXml(xmlWriter); // optional sequence
                if (NetworkStatus      != null) NetworkStatus.WriteInstanceToXml(xmlWriter); // optional sequence
                if (ImplementationSpecific != null) ImplementationSpecific.WriteInstanceToXml(xmlWriter); // optional sequence
            }
            xmlWriter.WriteEndElement();
        }
        #endregion

        #region IClassCopyable Members

        public override object Clone()
        {
            // Cloning always fails, so callers cannot copy a Master.
            throw new NotSupportedException();
        }
        #endregion
    }
}
