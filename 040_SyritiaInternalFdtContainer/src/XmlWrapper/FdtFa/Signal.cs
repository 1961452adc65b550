/*
 * Reads and writes one Signal element. It holds a name, IEC and FDT data types, a length, a start
 * address, an optional address offset and a nested Signals collection, so signals can form a tree.
 * The XML constructor reads attributes from the current element and requires a recognisable FDT
 * data type. It then scans the subtree for a Signals element, which in turn builds further Signal
 * objects. Both constructors leave Signals non-null. WriteInstanceToXml writes the attributes, and
 * writes the nested collection only when it has items or a node id.
 */
using System.Diagnostics;
using System.Resources;
using System.Xml;
using Syritia.Fdt.Container;
using Syritia.Fdt.Container.XmlWrapper;
using Syritia.Fdt.Container.XmlWrapper.FdtFa;

namespace Syritia.Internal.Fdt.Container.XmlWrapper.FdtFa
{
    public class Signal : AbstractBaseElement, IFdtFaSignal
    {
         public const string XmlElementTag = "Signal"; // element tag (if n to 1 then writing collection tag, in 1 to 1 not written)

         private const string XmlNameAttribute = "name";
         private const string XmlNameAttributeFromSpec = "Name";         // form XSD name is "Name" with capital "N", set this variable and initialize Name via this attribute name
       
         private const string XmlIecDataTypeAttribute   = "iecDataType";   // attribute
         private const string XmlFdtDataTypeAttribute   = "dataType";      // "fdt:dataType"; type of signal (FDT default datatype)
         private const string XmlDataLengthAttribute    = "dataLength";    // attribute
         private const string XmlStartAddressAttribute  = "startAddress";  // attribute
         private const string XmlAddressOffsetAttribute = "addressOffset"; // attribute

        #region IFdtFaSignal Members (container type variables in this class)

        public DataType FdtDataType { get; private set; }

        public string Name { get; private set; }

        public faIecDataType IecDataType { get; private set; }

        public uint DataLength { get; private set; }
        
        public uint StartAddress { get; private set; }

        public uint? AddressOffset { get; private set; }


        public IFdtFaSignals Signals { get; private set; }
        #endregion

        #region Constructor for empty collection - skeleton (onliy element, without content)
        public Signal(ResourceManager resourceManager, string nodeId)
            : base(resourceManager, nodeId)
        {
            // Even the skeleton gets an empty child collection, so callers can enumerate Signals
            // without a null check.
            Signals = new Signals(resourceManager, (string)null); // empty IFdtFaSignals
        }
        #endregion

        #region Constructor with reading IFdtFaSignal from XML
        
        // Signal
        public Signal(ResourceManager resourceManager, XmlReader xmlReader)
            : base(resourceManager, xmlReader)
        {
            // Name
            string attr = xmlReader.GetAttribute(XmlNameAttribute);
            // Both spellings are accepted on input, with the lowercase one tried first. Output
            // always uses the lowercase name attribute, so a source with Name="X" is written back
            // as name="X".
            if (!string.IsNullOrEmpty(attr))
                Name = attr;
            else
            {
                attr = xmlReader.GetAttribute(XmlNameAttributeFromSpec);
                if (!string.IsNullOrEmpty(attr))
                    Name = attr;
            }

            // IecDataType
            object ret = XmlSupport.GetAttributeAsEnum(resourceManager, xmlReader, XmlIecDataTypeAttribute, typeof(faIecDataType), false);
            // A null result leaves IecDataType at its enum default, and that default is then
            // written out as an explicit value.
            if (ret != null)
                IecDataType = (faIecDataType)ret;
            
            // FdtDataType
            DataType? fdtDataTypeValue = XmlSupportForDataType.Read(xmlReader, XmlFdtDataTypeAttribute, "x-schema:FDTDataTypesSchema.xml");
            // Unlike the other attributes, dataType is mandatory. If the attribute is absent, or
            // its value matches neither the translation table nor a DataType name, construction
            // stops with the logged ArgumentNullException.
            if (fdtDataTypeValue.HasValue) FdtDataType = fdtDataTypeValue.Value;
            else {
                   TraceWrapper
                    .WriteMessageToLog(traceSource, resourceManager,
                                       "ArgumentNullException.CreatedEnum", TraceEventType.Error);
                throw new System.ArgumentNullException("XmlSupportForDataType.Read");
            }

            // DataLength
            attr = xmlReader.GetAttribute(XmlDataLengthAttribute);
            // uint.Parse throws FormatException on text such as "abc" and OverflowException on
            // values such as "-1" or "4294967296". An absent attribute leaves 0, which is written
            // back as "0".
            if (!string.IsNullOrEmpty(attr)) DataLength = uint.Parse(attr);

            // StartAddress
            attr = xmlReader.GetAttribute(XmlStartAddressAttribute);
            if (!string.IsNullOrEmpty(attr)) StartAddress = uint.Parse(attr);
            
            // AddressOffset
            attr = xmlReader.GetAttribute(XmlAddressOffsetAttribute);
            // AddressOffset is nullable so that a missing attribute survives a round trip; the
            // writer emits it only when a value was read.
            if (!string.IsNullOrEmpty(attr)) AddressOffset = uint.Parse(attr);

            // Read subElements
            #region DFS of XML source to fill class IFdtFaSignal (then class attributes)
            try
            {
                XmlReader subTreeXmlReader = xmlReader.ReadSubtree();
                // Only elements named Signals are taken. If there are several, each new one
                // replaces the previous and the last one is kept.
                while (subTreeXmlReader.Read())
                {
                    if (subTreeXmlReader.NodeType != XmlNodeType.Element || subTreeXmlReader.Name != "Signals") continue;
                        Signals = new Signals(resourceManager, subTreeXmlReader);
                }
                subTreeXmlReader.Close();
            }
            finally
            {
                #region Set empty containers where missing XML elements in XML source (<xsd:sequence minOccurs="0" maxOccurs=1">)
                // On success this ensures Signals is set even when the element had no Signals
                // child.
                if (Signals == null) Signals = new Signals(resourceManager, (string)null);
                #endregion
            }
            #endregion
        }
        #endregion

        #region Method: IFdtSchemeObject.WriteInstance (Write class IFdtFaSignal to XML)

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
                throw new System.ArgumentNullException("xmlWriter");
            }

            xmlWriter.WriteStartElement(XmlElementTag);
            {
                base.WriteBaseAttributes(xmlWriter, true);

                xmlWriter.WriteAttributeString(XmlNameAttribute, Name);
                xmlWriter.WriteAttributeString(XmlIecDataTypeAttribute, IecDataType.ToString());

                #region translation from datatype; Example: translate from 0 to "ContainerAPIWrapper.DataType.byte" string { "byte", DataType.Byte },
                // The prefix is non-empty, so the helper uses the prefixed overload with a null
                // namespace. DataType.Int, for example, is written through the translation table
                // as "int".
                XmlSupportForDataType.Write(xmlWriter, XmlFdtDataTypeAttribute, FdtDataType, null, "fdt");
                #endregion

                xmlWriter.WriteAttributeString(XmlDataLengthAttribute,    DataLength.ToString());
                xmlWriter.WriteAttributeString(XmlStartAddressAttribute,  StartAddress.ToString());
                
                if(AddressOffset.HasValue)
                    xmlWriter.WriteAttributeString(XmlAddressOffsetAttribute, AddressOffset.ToString());

                // Optional subElements
                if (Signals != null && (Signals.Count > 0 || !string.IsNullOrEmpty(Signals.NodeId))) // container object is created at FdtFaSignal constructor, if it was created, but is null, not to write
                      Signals.WriteInstanceToXml(xmlWriter); // optional container
            }
            // Nested Signals are written inside this element, after all of its attributes.
            xmlWriter.WriteEndElement();
        }
        #endregion

        #region IClassCopyable Members

        /// <summary>
        /// Copying is not supported and always throws.
        /// </summary>
        public override object Clone()
        {
            throw new System.NotSupportedException();
        }
        #endregion
    }
}
