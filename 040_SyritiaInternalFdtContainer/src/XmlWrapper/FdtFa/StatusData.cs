/*
 * Shared base for StatusRun and StatusDiag. It holds the identification, the channel-protection
 * flag, the frame application tag and the address range of a nested StatusData element. The XML
 * constructor looks inside the derived element for a StatusData child and, if one is found, reads
 * all attributes from it; otherwise every property keeps its default. The derived writers open
 * their own element and then call WriteInstanceToXml, which emits the nested StatusData element
 * inside it. The string constructor builds an empty skeleton.
 */
using System.Diagnostics;
using System.Resources;
using System.Xml;
using Syritia.Fdt.Container;
using Syritia.Fdt.Container.XmlWrapper;
using Syritia.Fdt.Container.XmlWrapper.FdtFa;

namespace Syritia.Internal.Fdt.Container.XmlWrapper.FdtFa
{
    /// <summary>
    /// Abstract, so only StatusRun and StatusDiag are created, and each supplies the outer element
    /// tag.
    /// </summary>
    public  abstract class StatusData : AbstractBaseElement, IFdtFaStatusData
    {
        /// <summary>
        /// This names the inner element, so it stays private and is used only for reading and
        /// writing that element here.
        /// </summary>
        private const string XmlElementTag = "StatusData"; // element tag (if n to 1 then writing collection tag, in 1 to 1 not written)

        private const string XmlFdtIdAttribute            = "id";                 // "fdt:id";
        private const string XmlFdtTagAttribute           = "tag";                // "fdt:tag";
        private const string XmlFdtDescriptorAttribute    = "descriptor";         // "fdt:descriptor";

        private const string XmlProtectedByChannelAssignmentAttribute = "protectedByChannelAssignment"; // attribute
        private const string XmlFrameApplicationTagAttribute          = "frameApplicationTag";          // attribute
        private const string XmlStartAddressAttribute                 = "startAddress";                 // attribute
        private const string XmlAddressOffsetAttribute                = "addressOffset";                // attribute
        private const string XmlDataLengthAttribute                   = "dataLength";                   // attribute

        #region IFdtFaStatusData Members (array of read only properties of this class without collection property)

        public string Id { get; private set; }          // IFdtIdentification

        public string Tag { get; private set; }         // IFdtIdentification

        public string Descriptor { get; private set; }  // IFdtIdentification

        /// <summary>
        /// ProtectedByChannelAssignment and FrameApplicationTag have public setters, so callers can
        /// change them after reading. The other properties are fixed by the constructor.
        /// </summary>
        public bool ProtectedByChannelAssignment { get; set; }

        public string FrameApplicationTag { get; set; }

        public uint StartAddress { get; private set; }

        public uint? AddressOffset { get; private set; }

        public uint DataLength { get; private set; }
        #endregion

        #region Constructor for empty collection - skeleton (onliy element, without content)
        protected StatusData(ResourceManager resourceManager, string nodeId)
            : base(resourceManager, nodeId)
        {}
        #endregion

        #region Constructors with reading members of StatusData elements (StatusRun, StatusDiag) from XML
        // StatusRun and StatusDiag
        protected StatusData(ResourceManager resourceManager, XmlReader xmlReader)
            : base(resourceManager, xmlReader)
        {
            // extract reader of StatusData
            XmlReader statusDataReader = GetStatusDataTagReader(xmlReader);

            // A null reader means no StatusData element was found under the current element. Every
            // property then keeps its default: strings null, the flag false, numbers 0 and
            // AddressOffset null.
            if (statusDataReader != null)
            {
                #region read valid XmlReader
                
                // Id
                string attr = xmlReader.GetAttribute(XmlFdtIdAttribute, "x-schema:FDTDataTypesSchema.xml");
                // The attributes are read through xmlReader rather than statusDataReader. This
                // works because the subtree reader advances the same underlying reader, which is
                // left positioned on the StatusData element.
                if (!string.IsNullOrEmpty(attr)) Id = attr;    
                
                // Tag
                attr = xmlReader.GetAttribute(XmlFdtTagAttribute, "x-schema:FDTDataTypesSchema.xml");
                if (!string.IsNullOrEmpty(attr)) Tag = attr;

                // Descriptor
                attr = xmlReader.GetAttribute(XmlFdtDescriptorAttribute, "x-schema:FDTDataTypesSchema.xml");
                if (!string.IsNullOrEmpty(attr)) Descriptor = attr;

                // ProtectedByChannelAssignment
                ProtectedByChannelAssignment = XmlSupport.GetAttributeAsBool(resourceManager, xmlReader, XmlProtectedByChannelAssignmentAttribute, true, false);

                // FrameApplicationTag
                attr = xmlReader.GetAttribute(XmlFrameApplicationTagAttribute); 
                if (!string.IsNullOrEmpty(attr)) FrameApplicationTag = attr;

                // StartAddress
                    attr = xmlReader.GetAttribute(XmlStartAddressAttribute); 
                // uint.Parse throws on text that is not a non-negative 32-bit integer, such as
                // "-5" or "abc", and that ends construction. An absent value leaves 0.
                if(!string.IsNullOrEmpty(attr)) StartAddress = uint.Parse(attr);

                // AddressOffset
                attr = xmlReader.GetAttribute(XmlAddressOffsetAttribute);
                if (!string.IsNullOrEmpty(attr)) AddressOffset = uint.Parse(attr);

                // DataLength
                attr = xmlReader.GetAttribute(XmlDataLengthAttribute); 
                if (!string.IsNullOrEmpty(attr)) DataLength = uint.Parse(attr); 

                // Closing the subtree reader moves the underlying reader to the end tag of the
                // derived element the subtree was opened on.
                statusDataReader.Close();
                #endregion
            }           
        }

        /// <summary>
        /// Opens a subtree over the current element and reads forward until the underlying reader
        /// sits on a StatusData element. It returns the still-open subtree reader, and the caller
        /// must read the attributes and then close it. If no StatusData element is found, the
        /// subtree is closed here and null is returned.
        /// </summary>
        private static XmlReader GetStatusDataTagReader(XmlReader xmlReader)
        {
            // Read extra elements in <xsd:sequence>. Making DFS of the XML tree.
            XmlReader subTreeXmlReader = xmlReader.ReadSubtree();
            while (subTreeXmlReader.Read())
            {
                if (xmlReader.NodeType == XmlNodeType.Element && xmlReader.Name == XmlElementTag)
                    return subTreeXmlReader;
            }

            subTreeXmlReader.Close();
            return null;
        }
        #endregion

        #region Method: IFdtSchemeObject.WriteInstance (Write class IFdtFaRunStatus, IFdtFaDiagnosticStatus to XML)

        /// <summary>
        /// Method which Save this object to XML using XmlWriter
        /// </summary>
        /// <param name="xmlWriter">.NET XML Writer</param>
        /// <exception cref="System.ArgumentNullException">Thrown when the xmlWriter argument is null.</exception>
        public override void WriteInstanceToXml(XmlWriter xmlWriter)
        {
            if (xmlWriter == null)
            {
                TraceWrapper
                    .WriteMessageToLog(traceSource, resourceManager,
                                       "ArgumentNullException.XmlWriter", TraceEventType.Error);
                throw new System.ArgumentNullException("xmlWriter");
            }

            // The element is nested inside the one the derived class has already opened, for
            // example <StatusRun><StatusData .../></StatusRun>.
            xmlWriter.WriteStartElement(XmlElementTag);
            {
                // The base attributes go on this inner StatusData element, because the derived
                // writers add no attributes to their own element.
                base.WriteBaseAttributes(xmlWriter, true);

                // IFdtIdentification
                xmlWriter.WriteAttributeString("fdt", XmlFdtIdAttribute,         null, Id);
                // Id and Tag are always passed to the writer, while Descriptor is written only
                // when non-empty.
                xmlWriter.WriteAttributeString("fdt", XmlFdtTagAttribute,        null, Tag);

                if (!string.IsNullOrEmpty(Descriptor))
                    xmlWriter.WriteAttributeString("fdt", XmlFdtDescriptorAttribute, null, Descriptor);
                
                // byl optionalni, ale je pouzivan i jako zadany
                xmlWriter.WriteAttributeString(XmlProtectedByChannelAssignmentAttribute, XmlConvert.ToString(ProtectedByChannelAssignment));

                // byl optionalni, musel byt i tak zadan
                xmlWriter.WriteAttributeString(XmlFrameApplicationTagAttribute, FrameApplicationTag);

                // Numbers are written with ToString, so a value read as "007" is written back as
                // "7".
                xmlWriter.WriteAttributeString(XmlStartAddressAttribute, StartAddress.ToString());

                // optional
                if(AddressOffset != null) xmlWriter.WriteAttributeString(XmlAddressOffsetAttribute, AddressOffset.ToString());

                xmlWriter.WriteAttributeString(XmlDataLengthAttribute, DataLength.ToString());
            }
            xmlWriter.WriteEndElement();
        }
        #endregion

        #region IClassCopyable Members

        public override object Clone()
        {
            // Copying is not supported and always throws.
            throw new System.NotSupportedException();
        }
        #endregion
    }
}
