#region "Usings"

using System;
using System.Resources;
using System.Xml;

using Syritia.Fdt.Container;

using IAbstractBaseElement = Syritia.Fdt.Container.XmlWrapper.IAbstractBaseElement;
using IDpV1Address = Syritia.Fdt.Container.XmlWrapper.IDpV1Address;

#endregion "lib"

#region "ReSharper"

// ReSharper disable InconsistentNaming
// ReSharper disable CheckNamespace
// ReSharper disable PartialTypeWithSinglePart

#endregion

namespace Syritia.Internal.Fdt.Container.XmlWrapper
{

    /// <summary>
    /// <para>
    /// This class represents a Block Parameter Address. A block parameter is always uniquely identified by
    /// giving the Api Number, Api Slot Number and Block Index. This is called DP_V1_Address.<br />
    /// A Block Structured Member Address shall have all attributes set.<br />
    /// A Block Member Address shall have the AD_Element_Id attribute set to 0.
    /// </para>
    /// <para>
    /// Object reflecting the Block Parameter Address
    /// </para>
    /// <para>Object criteria defined to maintain the correctness of the object-is always correct and
    /// not allowed to be set to null</para>
    /// </summary>
    [Serializable]
    public class DpV1Address : AbstractBaseElement, IDpV1Address
    {
        #region instance_variables
        /// <summary>
        /// Shared upper bound for Api, SlotNumber and Index. 255 is the largest value that fits in
        /// one byte, so 0 through 255 are accepted and 256 is rejected.
        /// </summary>
        private const uint MAX_VALUE_CONSTRAINT = 255;
        private uint api;
        private uint slotNumber;
        private uint index;
        private uint? bitPosition;
        private uint? bitLength;
        #endregion instance_variables

        #region auto_properties
        /// <summary>
        /// Mandatory attribute. This attribute indicates bits 0..15, as defined in the Profibus 
        /// for the API Global Addressing and Addressing.
        /// </summary>
        public uint Api
        {
            get
            {
                TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.Api.Get");
                return api;
            }
            set
            {
                TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.Api.Set");

                // An out-of-range value is logged and silently dropped, so the previous value
                // stays. For example, setting Api to 300 while it holds 5 leaves it at 5. The
                // constructors throw instead.
                if (value > MAX_VALUE_CONSTRAINT)
                {
                    TraceWrapper.WriteMessageToLog(traceSource, resourceManager, "ArgumentException.Api.OutOfRange");
                    return;
                }
                api = value;
            }
        }

        /// <summary>
        /// <para>Mandatory attribute. This attribute indicates the Profibus Slot Number.</para>
        /// <para>Related to ProfiNet, the SlotNumber attribute has the meaning for the element "DAP".</para>
        /// </summary>
        public uint SlotNumber
        {
            get
            {
                TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.SlotNumber.Get");
                return slotNumber;
            }
            set
            {
                TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.SlotNumber.Set");

                // Same rule as Api: a value above 255 is logged and ignored, and the old slot
                // number is kept.
                if (value > MAX_VALUE_CONSTRAINT)
                {
                    TraceWrapper.WriteMessageToLog(traceSource, resourceManager, "ArgumentException.SlotNumber.OutOfRange");
                    return;
                }
                slotNumber = value;
            }
        }

        /// <summary>
        /// Mandatory attribute. This attribute indicates the Block Index.
        /// </summary>
        public uint Index
        {
            get
            {
                TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.Index.Get");
                return index;
            }
            set
            {
                TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.Index.Set");

                // Same rule as Api: a value above 255 is logged and ignored, and the old index is
                // kept.
                if (value > MAX_VALUE_CONSTRAINT)
                {
                    TraceWrapper.WriteMessageToLog(traceSource, resourceManager, "ArgumentException.Index.OutOfRange");
                    return;
                }
                index = value;
            }
        }

        /// <summary>
        /// Optional attribute. The value shall be 0, 8, 16 or 24.
        /// </summary>
        public uint? BitPosition
        {
            get
            {
                TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.BitPosition.Get");
                return bitPosition;
            }
            set
            {
                TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.BitPosition.Set");
                // A null value means the attribute is absent, and WriteInstanceToXml then omits
                // it. Non-null values are not checked against 0, 8, 16 or 24.
                bitPosition = value;
            }
        }

        /// <summary>
        /// Optional attribute. This attribute shall be only set to a length of 1 bit,
        /// 8 bit, 16 bit or 32 bit.
        /// </summary>
        public uint? BitLength
        {
            get
            {
                TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.BitLength.Get");
                return bitLength;
            }
            set
            {
                TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.BitLength.Set");
                // A null value means the attribute is absent, and WriteInstanceToXml then omits
                // it. Non-null values are not checked against 1, 8, 16 or 32.
                bitLength = value;
            }
        }

        #endregion auto_properties

        #region constructors
        public DpV1Address(ResourceManager resourceManager, string nodeId, uint api,
                           uint slotNumber, uint index, uint bitPosition, uint bitLength)
            : base(resourceManager, nodeId)
        {
            // Each field is assigned before it is checked, but a failed check throws, so no
            // out-of-range object escapes this constructor. The checks run in the order api,
            // slotNumber, index, so only the first bad value is reported.
            this.api = api;
            if (this.api > MAX_VALUE_CONSTRAINT)
            {
                TraceWrapper.WriteMessageToLog(traceSource, this.resourceManager, "ArgumentException.Api.OutOfRange");
                throw new ArgumentException("ArgumentException.Api.OutOfRange", "api");
            }
            this.slotNumber = slotNumber;
            if (this.slotNumber > MAX_VALUE_CONSTRAINT)
            {
                TraceWrapper.WriteMessageToLog(traceSource,
                                                           this.resourceManager, "ArgumentException.SlotNumber.OutOfRange");
                throw new ArgumentException("ArgumentException.SlotNumber.OutOfRange", "slotNumber");
            }
            this.index = index;
            if (this.index > MAX_VALUE_CONSTRAINT)
            {
                TraceWrapper.WriteMessageToLog(traceSource, this.resourceManager, "ArgumentException.Index.OutOfRange");
                throw new ArgumentException("ArgumentException.Index.OutOfRange", "index");
            }
            // The two non-nullable parameters mean an instance built here always has both optional
            // attributes set, and both are always written out.
            this.bitPosition = bitPosition;
            this.bitLength = bitLength;
        }

        public DpV1Address(ResourceManager resourceManager, XmlReader xmlReader)
            : base(resourceManager, xmlReader)
        {
            try
            {
                // Only api and slotNumber are mandatory here. If either is missing or empty, the
                // ArgumentNullException is logged, and the remaining attributes are not read, so
                // they stay 0 or null.
                var temp = xmlReader.GetAttribute("api");
                if (string.IsNullOrEmpty(temp))
                {
                    throw new ArgumentNullException("temp");
                }
                api = XmlConvert.ToUInt32(temp);
                if (api > MAX_VALUE_CONSTRAINT)
                {
                    // This ArgumentException is not caught by the handler below, which only
                    // catches ArgumentNullException. An out-of-range api or slotNumber from XML
                    // therefore fails construction.
                    throw new ArgumentException("ArgumentException.Api.OutOfRange", "api");
                }
                temp = xmlReader.GetAttribute("slotNumber");
                if (string.IsNullOrEmpty(temp))
                {
                    throw new ArgumentNullException("temp");
                }
                slotNumber = XmlConvert.ToUInt32(temp);
                if (slotNumber > MAX_VALUE_CONSTRAINT)
                {
                    throw new ArgumentException("ArgumentException.SlotNumber.OutOfRange", "slotNumber");
                }
                temp = xmlReader.GetAttribute("index");
                // Index is treated as optional when reading and stays 0 if absent. It is not
                // checked against 255 here, unlike api and slotNumber.
                if (!string.IsNullOrEmpty(temp))
                {
                    index = XmlConvert.ToUInt32(temp);
                }
                temp = xmlReader.GetAttribute("bitPosition");
                // If the attribute is absent, the field stays null, and the value is then omitted
                // again on write.
                if (!string.IsNullOrEmpty(temp))
                {
                    bitPosition = XmlConvert.ToUInt32(temp);
                }
                temp = xmlReader.GetAttribute("bitLength");
                if (!string.IsNullOrEmpty(temp))
                {
                    bitLength = XmlConvert.ToUInt32(temp);
                }
            }
            catch (ArgumentNullException argumentNullException)
            {
                TraceWrapper.WriteMessageToLog(traceSource,
                                               this.resourceManager, "ArgumentNullException", argumentNullException.Message);
            }

        }

        /// <summary>
        /// <para> returns a deep-copy of the provided object </para>
        /// </summary>
        /// <param name="dpV1Address"> the object reference to be cloned and copied </param>
        /// <returns> deep-copy of the provided object is returned </returns>
        public DpV1Address(DpV1Address dpV1Address)
            : base(dpV1Address)
        {
            // Every field is a uint or a nullable uint, so field-by-field copying produces an
            // independent copy.
            api = dpV1Address.Api;
            slotNumber = dpV1Address.SlotNumber;
            index = dpV1Address.Index;
            bitPosition = dpV1Address.BitPosition;
            bitLength = dpV1Address.BitLength;
        }
        #endregion constructors

        #region methods
        /// <summary>
        /// <para> returns a deep-copy of this object </para>
        /// </summary>
        /// <returns>
        /// 	<para> deep-copy of the this object is returned </para>
        /// </returns>
        public override object Clone()
        {
            return new DpV1Address(this);
        }

        /// <summary>
        /// Write a XML representaion instance to the destination in the XML stream.
        /// </summary>
        /// <param name="xmlWriter"></param>
        public override void WriteInstanceToXml(XmlWriter xmlWriter)
        {
            if (xmlWriter == null)
            {
                TraceWrapper.WriteMessageToLog(traceSource, resourceManager, "ArgumentNullException.XmlWriter");
                throw new ArgumentNullException("xmlWriter");
            }
            xmlWriter.WriteStartElement("DpV1Address");
            WriteBaseAttributes(xmlWriter);
            xmlWriter.WriteAttributeString("api", XmlConvert.ToString(api));
            xmlWriter.WriteAttributeString("slotNumber", XmlConvert.ToString(slotNumber));
            // Index is always written, even when it was absent in the source XML and defaulted to
            // 0.
            xmlWriter.WriteAttributeString("index", XmlConvert.ToString(index));

            // Optional Attributes
            if (bitPosition.HasValue)
            {
                xmlWriter.WriteAttributeString("bitPosition", XmlConvert.ToString(bitPosition.Value));
            }
            if (bitLength.HasValue)
            {
                xmlWriter.WriteAttributeString("bitLength", XmlConvert.ToString(bitLength.Value));
            }
            xmlWriter.WriteEndElement();
        }
        #endregion methods
    }
}
