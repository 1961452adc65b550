/*
 * Holds the PROFIBUS flavour of a process channel. On top of the common channel data kept by
 * FdtChannelData it adds a channel number, an optional DP or DPV1 address, optional status
 * information and optional structured elements. Instances are built from explicit values, from an
 * FDTChannel element in an XmlReader, or as a deep copy, and WriteInstanceToXml writes them back
 * under FDTChannel. After the value and XML constructors have filled in the addresses,
 * SetIecTypeAndUsedBandwith derives the IEC type from the base data type and the address bit
 * length, preferring the DP address over the DPV1 one. The Address property applies the same
 * preference to the bit position.
 */
namespace Syritia.Internal.Fdt.Container.XmlWrapper
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Resources;
    using System.Xml;

    using Syritia.Fdt.Container;
    using Syritia.Fdt.Container.XmlWrapper;
    using Syritia.SignalConnection;

    /// <summary>
    /// FDTProfibusChannel
    /// </summary>
    [Serializable]
    public class FdtProfibusChannel : FdtChannelData, Syritia.Fdt.Container.XmlWrapper.IFdtProfibusChannel
    {
        /// <summary>
        /// Number
        /// </summary>
        private uint number;

        /// <summary>
        /// DpAddress
        /// </summary>
        private DpAddress dpAddress;

        /// <summary>
        /// DpV1Address
        /// </summary>
        private DpV1Address dpV1Address;

        /// <summary>
        /// StatusInformation
        /// </summary>
        private IFdtChannelStatusInformation statusInformation;

        /// <summary>
        /// StructuredElements
        /// </summary>
        private IStructuredElements structuredElements;

        /// <summary>
        /// Gets DpAddress property
        /// </summary>
        public IDpAddress DpAddress
        {
            get
            {
                TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.DpAddress.Get", TraceEventType.Verbose);
                return this.dpAddress;
            }
        }

        /// <summary>
        /// Gets DpV1Address property
        /// </summary>
        public IDpV1Address DpV1Address
        {
            get
            {
                TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.DpV1Address.Get", TraceEventType.Verbose);
                return this.dpV1Address;
            }
        }

        /// <summary>
        /// Gets StatusInformation
        /// </summary>
        public IFdtChannelStatusInformation StatusInformation
        {
            get
            {
                TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.StatusInformation.Get", TraceEventType.Verbose);
                return this.statusInformation;
            }
        }

        /// <summary>
        /// Gets StructuredElements
        /// </summary>
        public IStructuredElements StructuredElements
        {
            get
            {
                TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.StructuredElements.Get", TraceEventType.Verbose);
                return this.structuredElements;
            }
        }

        /// <summary>
        /// Gets Number
        /// </summary>
        public uint Number
        {
            get
            {
                TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.Number.Get", TraceEventType.Verbose);
                return this.number;
            }
        }

        /// <summary>
        /// Get internal address of FdtChannelData instance
        /// </summary>
        public override SignalAddress Address
        {
            get
            {
                TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.InterbusAddress.Get", TraceEventType.Verbose);
                // A DP address wins whenever it is present and always yields a SignalAddress from
                // its bit position; a DPV1 address is used only if its bit position has a value.
                // For example, no DP address plus a DPV1 address with bit position 12 gives
                // SignalAddress(12). A DPV1 address without a bit position, or no address at all,
                // returns null.
                if (this.dpAddress != null)
                {
                    return new SignalAddress(this.dpAddress.BitPosition);
                }
                else if (this.dpV1Address != null)
                {
                    if (this.dpV1Address.BitPosition.HasValue)
                    {
                        return new SignalAddress(this.dpV1Address.BitPosition.Value);
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FdtProfibusChannel" /> class.
        /// </summary>
        /// <param name="resourceManager">resourceManager</param>
        /// <param name="nodeId">nodeId</param>
        /// <param name="processChannelProxy">ProcessChannelProxy</param>
        /// <param name="tag">tag</param>
        /// <param name="id">id</param>
        /// <param name="protectedByChannelAssignment">protectedByChannelAssignment</param>
        /// <param name="number">number</param>
        /// <param name="dataType">dataType</param>
        /// <param name="signalType">signalType</param>
        /// <param name="descriptor">descriptor</param>
        /// <param name="frameApplicationTag">frameApplicationTag</param> 
        /// <param name="applicationID">applicationID</param>
        /// <param name="sematicInformations">sematicInformations</param>
        /// <param name="bitEnumeratorEntries">bitEnumeratorEntries</param>
        /// <param name="enumeratorEntries">enumeratorEntries</param>
        /// <param name="unit">unit</param>
        /// <param name="dpAddress">dpAddress</param>
        /// <param name="dpV1Address">dpV1Address</param>
        /// <param name="statusInformation">statusInformation</param>
        /// <param name="structuredElements">structuredElements</param>
        /// <param name="alarms">alarms</param>
        /// <param name="ranges">ranges</param>
        /// <param name="substituteValue">substituteValue</param>
        /// <param name="deadBand">deadBand</param>
        public FdtProfibusChannel(
            ResourceManager resourceManager,
            string nodeId,
            IProcessChannelProxy processChannelProxy,
            string tag,
            string id,
            bool protectedByChannelAssignment,
            uint number,
            DataType dataType,
            SignalType signalType,
            string descriptor,
            string frameApplicationTag,
            ApplicationID? applicationID,
            IList<ISemanticInformation> sematicInformations,
            IBitEnumeratorEntries bitEnumeratorEntries,
            IEnumeratorEntries enumeratorEntries,
            IUnit unit,
            IDpAddress dpAddress,
            IDpV1Address dpV1Address,
            IFdtChannelStatusInformation statusInformation,
            IStructuredElements structuredElements,
            IAlarms alarms,
            IRanges ranges,
            ISubstituteValue substituteValue,
            IDeadBand deadBand)
            : base(
            resourceManager,
            nodeId,
            processChannelProxy,
            tag,
            id,
            protectedByChannelAssignment,
            dataType,
            signalType,
            descriptor,
            frameApplicationTag,
            applicationID,
            sematicInformations,
            bitEnumeratorEntries,
            enumeratorEntries,
            unit,
            alarms,
            ranges,
            substituteValue,
            deadBand)
        {
            this.number = number;
            // The as casts keep only the concrete DpAddress and DpV1Address classes. Any other
            // implementation of the interfaces becomes null here and is then ignored by Address,
            // by the IEC type derivation and by the writer.
            this.dpAddress = dpAddress as DpAddress;
            this.dpV1Address = dpV1Address as DpV1Address;
            this.statusInformation = statusInformation;
            this.structuredElements = structuredElements;

            // Runs last because it reads the addresses just assigned together with the data type
            // set by the base constructor.
            this.SetIecTypeAndUsedBandwith();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FdtProfibusChannel" /> class.
        /// </summary>
        /// <param name="resourceManager">resourceManager</param>
        /// <param name="nodeId">nodeId</param>
        /// <param name="processChannelProxy">ProcessChannelProxy</param>
        /// <param name="tag">tag</param>
        /// <param name="id">id</param>
        /// <param name="protectedByChannelAssignment">protectedByChannelAssignment</param>
        /// <param name="number">number</param>
        /// <param name="dataType">dataType</param>
        /// <param name="signalType">signalType</param>
        public FdtProfibusChannel(
            ResourceManager resourceManager,
            string nodeId,
            IProcessChannelProxy processChannelProxy,
            string tag,
            string id,
            bool protectedByChannelAssignment,
            uint number,
            DataType dataType,
            SignalType signalType)
            : this(
            resourceManager,
            nodeId,
            processChannelProxy,
            tag,
            id,
            protectedByChannelAssignment,
            number,
            dataType,
            signalType,
            null,
            null,
            null,
            null,
            null,
            null,
            null,
            null,
            null,
            null,
            null,
            null,
            null,
            null,
            null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FdtProfibusChannel" /> class.
        /// </summary>
        /// <param name="resourceManager">resourceManager.</param>
        /// <param name="xmlReader">xmlReader.</param>
        /// <param name="processChannelProxy">processChannelProxy.</param>
        public FdtProfibusChannel(ResourceManager resourceManager, XmlReader xmlReader, IProcessChannelProxy processChannelProxy)
            : base(resourceManager, xmlReader, processChannelProxy)
        {
            try
            {
                // Creating the subtree reader does not move xmlReader, so the number attribute can
                // still be read from the FDTChannel element below.
                XmlReader subTree = xmlReader.ReadSubtree();

                string numberValue = xmlReader.GetAttribute("number");
                // A missing or empty number attribute throws ArgumentNullException, which the
                // handler at the end only logs. The constructor then returns with number 0, no
                // child elements read, SetIecTypeAndUsedBandwith not run, and xmlReader still on
                // the start of the element.
                if (string.IsNullOrEmpty(numberValue))
                {
                    throw new ArgumentNullException("temp");
                }

                // Non-numeric or out-of-range text such as -1 or 4294967296 makes
                // XmlConvert.ToUInt32 throw FormatException or OverflowException, which is not
                // caught here.
                this.number = XmlConvert.ToUInt32(numberValue);

                while (subTree.Read())
                {
                    // xmlReader moves with the subtree reader, so its node type and name describe
                    // the node just read.
                    if (xmlReader.NodeType == XmlNodeType.Element)
                    {
                        switch (xmlReader.Name)
                        {
                            // Names are matched exactly as written: the address and status
                            // elements are recognised only without a prefix, and the structured
                            // elements only with the fdt prefix.
                            case "DpAddress":
                            this.dpAddress = new DpAddress(this.resourceManager, xmlReader);
                            break;
                            case "DpV1Address":
                            this.dpV1Address = new DpV1Address(this.resourceManager, xmlReader);
                            break;
                            case "StatusInformation":
                            this.statusInformation = new FdtChannelStatusInformation(this.resourceManager, xmlReader);
                            break;
                            case "fdt:StructuredElements":
                            this.structuredElements = new StructuredElements(this.resourceManager, xmlReader);
                            break;
                            default:
                            // Any other element is passed to the base class, so the common channel
                            // elements it handles are read in the same pass.
                            this.ReadBaseElements(xmlReader);
                            break;
                        }
                    }
                }

                // The IEC type is derived only after the whole subtree has been read, since the
                // address elements may come before or after the base elements.
                subTree.Close();
                this.SetIecTypeAndUsedBandwith();
            }
            catch (ArgumentNullException argumentNullException)
            {
                // The error is logged but not rethrown, so the caller receives a partly read
                // channel.
                TraceWrapper.WriteMessageToLog(traceSource, null, "ArgumentNullException", argumentNullException.Message, TraceEventType.Error);
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FdtProfibusChannel" /> class.
        /// </summary>
        /// <param name="fdtProfibusChannel">fdtProfibusChannel</param>
        public FdtProfibusChannel(FdtProfibusChannel fdtProfibusChannel)
            : base(fdtProfibusChannel)
        {
            this.number = fdtProfibusChannel.Number;
            // Each optional child is cloned only when present, so absent parts stay null in the
            // copy instead of being shared with the source.
            if (fdtProfibusChannel.DpAddress != null)
            {
                // DpAddress returns the interface, so the clone is cast back to the concrete class
                // the field holds.
                this.dpAddress = fdtProfibusChannel.DpAddress.Clone() as DpAddress;
            }

            if (fdtProfibusChannel.DpV1Address != null)
            {
                this.dpV1Address = fdtProfibusChannel.DpV1Address.Clone() as DpV1Address;
            }

            if(fdtProfibusChannel.StatusInformation != null)
            {
                this.statusInformation = fdtProfibusChannel.StatusInformation.Clone() as IFdtChannelStatusInformation;
            }

            if (fdtProfibusChannel.StructuredElements != null)
            {
                this.structuredElements = fdtProfibusChannel.StructuredElements.Clone() as IStructuredElements;
            }
        }

        /// <summary>
        /// Clone Method to create deep copy of FdtChannel instance
        /// </summary>
        /// <returns>FdtProfibusChannel object</returns>
        public override object Clone()
        {
            // Delegates to the copy constructor, which copies the base part and clones each child
            // that is present.
            return new FdtProfibusChannel(this);
        }

        /// <summary>
        /// WriteInstanceToXml
        /// </summary>
        /// <param name="xmlWriter">xmlWriter</param>
        public override void WriteInstanceToXml(XmlWriter xmlWriter)
        {
            if (xmlWriter == null)
            {
                TraceWrapper.WriteMessageToLog(traceSource, resourceManager, "ArgumentNullException.XmlWriter", TraceEventType.Error);
                throw new ArgumentNullException("xmlWriter");
            }

            // All attributes, base ones first and then number, are written before
            // WriteBaseElements, because XmlWriter accepts attributes only before element content.
            xmlWriter.WriteStartElement("FDTChannel");

            this.WriteBaseAttributes(xmlWriter);

            // number is always written, even when it is 0, so the XML constructor always finds it
            // on read back.
            xmlWriter.WriteAttributeString("number", XmlConvert.ToString(this.number));

            this.WriteBaseElements(xmlWriter);

            // The optional children follow the base elements in a fixed order and are skipped when
            // null.
            if (this.dpAddress != null)
            {
                this.dpAddress.WriteInstanceToXml(xmlWriter);
            }

            if (this.dpV1Address != null)
            {
                this.dpV1Address.WriteInstanceToXml(xmlWriter);
            }

            if (this.statusInformation != null)
            {
                this.statusInformation.WriteInstanceToXml(xmlWriter);
            }

            if (this.structuredElements != null)
            {
                this.structuredElements.WriteInstanceToXml(xmlWriter);
            }

            xmlWriter.WriteEndElement();
        }
        /// <summary>
        /// Sets the iec type and used bandwith.
        /// </summary>
        private void SetIecTypeAndUsedBandwith()
        {
            // Without a DP address, a DPV1 address counts only when it has a bit length. With
            // neither, no conversion is made and the IEC type and used bit width keep their
            // earlier values.
            if (this.dpAddress != null)
            {
                this.ConvertFdtChannelDataToIecType(this.dataType, this.dpAddress.BitLength);
            }
            else if (this.dpV1Address != null)
            {
                if (this.dpV1Address.BitLength.HasValue)
                {
                    this.ConvertFdtChannelDataToIecType(this.dataType, this.dpV1Address.BitLength.Value);
                }
            }
        }

        /// <summary>
        /// Converts the fdt channel data to iec type.
        /// </summary>
        /// <param name="dataType">Type of the data.</param>
        /// <param name="bitLength">Length of the bit.</param>
        internal override void ConvertFdtChannelDataToIecType(DataType dataType, uint bitLength)
        {
            // The used bit width is cleared first. The two IntegerArray cases below leave it at 0,
            // while every other case is handed to the base conversion.
            this.usedBitWidth = 0;
            switch (dataType)
            {
                // Only IntegerArray gets PROFIBUS-specific handling: bit length 8 maps to uint8
                // and 16 to uint16. A bit length such as 32 falls through to the base conversion,
                // as do all other data types.
                case DataType.IntegerArray:
                switch (bitLength)
                {
                    case 8:
                    this.iecType = IecType.uint8;
                    break;
                    case 16:
                    this.iecType = IecType.uint16;
                    break;
                    default:
                    base.ConvertFdtChannelDataToIecType(dataType, bitLength);
                    break;
                }

                break;
                default:
                base.ConvertFdtChannelDataToIecType(dataType, bitLength);
                break;
            }
        }
    }
}
