using System;
using System.Diagnostics;
using System.Resources;
using System.Xml;
using Syritia.Fdt.Container;
using Syritia.Fdt.Container.XmlWrapper.FdtFa;

namespace Syritia.Internal.Fdt.Container.XmlWrapper.FdtFa
{
    /// <summary>
    /// Wraps one IO element: fdt identity attributes, channel protection, frame application tag,
    /// signal type and classification, and an optional Signal child.
    /// </summary>
    public class IO : AbstractBaseElement, IFdtFaIO
    {
        public const string XmlElementTag = "IO";
        private const string XmlFdtIdAttribute = "id";
        private const string XmlFdtTagAttribute = "tag";
        private const string XmlFdtDescriptorAttribute = "descriptor";
        private const string XmlProtectedByChannelAssignmentAttribute = "protectedByChannelAssignment";
        private const string XmlFrameApplicationTagAttribute = "frameApplicationTag";
        private const string XmlFdtSignalTypeAttribute = "signalType";
        private const string XmlSignalClassificationAttribute = "signalClassification";

        #region Public members

        /// <summary>
        /// This attribute references a FDT object, which id value must be equal to this id value.
        /// </summary>
        public string Id { get; private set; }

        /// <summary>
        /// The Tag value must be identical (case sensitive) with the referenced FDT object’s tag value.
        /// </summary>
        public string Tag { get; private set; }

        /// <summary>
        /// This attribute must be identical with the referenced FDT object’s descriptor value.
        /// </summary>
        public string Descriptor { get; private set; }

        /// <summary>
        /// This value defines, if the channel assignment is protected by a dynamic safety mechanism.
        /// If true the assignment of the channel (I/O) of a device controlled by a master can not be changed,
        /// if the safety mechanisms are active (e.g. on a PROFIBUS the FdtReadOnly bit may be set in the PNO
        /// slave diagnosis to protect the channel assignment.)
        /// The default value is ’false’.
        /// </summary>
        public bool ProtectedByChannelAssignment { get; set;}

        /// <summary>
        /// This attribute identifies the application of the signal, e.g. for multiplexing.
        /// </summary>
        public string FrameApplicationTag { get; set;}

        /// <summary>
        /// Specifies the format of the data to be evaluated.
        /// The GenericByte type has a fixed length.
        /// The FF low byte represents bit 31..24. No data type (GenericByte or FIELDBUS) is entered here.
        /// </summary>
        public SignalType FdtSignalType { get; private set;}


        /// <summary>
        /// Classifies quality of the signal value (data, diagnostic or status).
        /// </summary>
        public faSignalClassification SignalClassification { get; private set; }

        /// <summary>
        /// Signal element.
        /// </summary>
        public IFdtFaSignal Signal { get; private set; }
        #endregion

        public IO(ResourceManager resourceManager, XmlReader xmlReader)
            : base(resourceManager, xmlReader)
        {
            var value = xmlReader.GetAttribute(XmlFdtIdAttribute, SchemaLocalization.FDTDataTypesSchema);
            if (!string.IsNullOrEmpty(value)) this.Id = value;

            value = xmlReader.GetAttribute(XmlFdtTagAttribute, SchemaLocalization.FDTDataTypesSchema);
            if (!string.IsNullOrEmpty(value)) this.Tag = value;

            value = xmlReader.GetAttribute(XmlFdtDescriptorAttribute, SchemaLocalization.FDTDataTypesSchema);
            if (!string.IsNullOrEmpty(value)) this.Descriptor = value;

            // When protectedByChannelAssignment is missing, the property falls back to false,
            // which matches the default stated above.
            this.ProtectedByChannelAssignment = XmlSupport.GetAttributeAsBool(resourceManager, xmlReader,
                                                                        XmlProtectedByChannelAssignmentAttribute, true, false);

            value = xmlReader.GetAttribute(XmlFrameApplicationTagAttribute);
            if (!string.IsNullOrEmpty(value)) this.FrameApplicationTag = value;

            // signalType is read from the FDT data types namespace, while signalClassification is
            // read without a namespace, matching how each is written.
            var wValue = XmlSupport.GetAttributeAsEnum(resourceManager, xmlReader, XmlFdtSignalTypeAttribute,
                                               SchemaLocalization.FDTDataTypesSchema, typeof(SignalType), false);

            // When an enum attribute is missing or cannot be parsed, the property keeps the enum's
            // default value, and that default is then written back out.
            if (wValue != null) this.FdtSignalType = (SignalType)wValue;

            wValue = XmlSupport.GetAttributeAsEnum(resourceManager, xmlReader, XmlSignalClassificationAttribute,
                                                           typeof (faSignalClassification), false);

            if (wValue != null) this.SignalClassification = (faSignalClassification) wValue;

            //Read Signal element
            var xr = xmlReader.ReadSubtree();
            while (xr.Read())
            {
                if (xr.NodeType != XmlNodeType.Element) continue;

                if (xr.Name == "Signal")
                {
                    // If there are several Signal elements, only the last one is kept.
                    this.Signal = new Signal(this.resourceManager, xr);
                }
            }

            xr.Close();
        }

        public override void WriteInstanceToXml(XmlWriter xmlWriter)
        {
            if (xmlWriter == null)
            {
                TraceWrapper.WriteMessageToLog(traceSource, resourceManager, "ArgumentNullException.XmlWriter", TraceEventType.Error);
                throw new ArgumentNullException("xmlWriter");
            }
            
            xmlWriter.WriteStartElement(IO.XmlElementTag);

            base.WriteBaseAttributes(xmlWriter, true);

            xmlWriter.WriteAttributeString("fdt", XmlFdtIdAttribute, null, this.Id);
            xmlWriter.WriteAttributeString("fdt", XmlFdtTagAttribute, null, this.Tag);

            // Unlike Device, the descriptor is only written when it is non-empty.
            if (!string.IsNullOrEmpty(this.Descriptor))
                xmlWriter.WriteAttributeString("fdt", XmlFdtDescriptorAttribute, null, this.Descriptor);

            xmlWriter.WriteAttributeString(XmlProtectedByChannelAssignmentAttribute, XmlConvert.ToString(this.ProtectedByChannelAssignment));

            // FrameApplicationTag is public and settable; when it is null, the attribute is left
            // out.
            xmlWriter.WriteAttributeString(XmlFrameApplicationTagAttribute, this.FrameApplicationTag);

            // Enum names are written through ToString, so they must match the names accepted by
            // the schema for the round trip to validate.
            xmlWriter.WriteAttributeString("fdt", XmlFdtSignalTypeAttribute, null, this.FdtSignalType.ToString());

            xmlWriter.WriteAttributeString(XmlSignalClassificationAttribute, this.SignalClassification.ToString());

            if (this.Signal != null) this.Signal.WriteInstanceToXml(xmlWriter);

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
