using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Xml;
using System.Xml.Serialization;
using System.Xml.Schema;
using System.Resources;
using Syritia.Fdt.Container;
using Syritia.Fdt.Container.XmlWrapper;
using Syritia.SignalConnection;

namespace Syritia.Internal.Fdt.Container.XmlWrapper
{
    /// <summary>
    /// Implementation of the interface IFdtProfinetIOChannel.
    /// </summary>
    [Serializable]
    public class FdtProfinetIOChannel : FdtChannelData, IFdtProfinetIOChannel
    {
        #region Local Variables

        // Attributes
        private uint number;
        private uint api;
        private uint slotNumber;
        private uint subSlotNumber;
        private uint bitLength;

        // Sub elements
        private IIODataAddress ioDataAddress;
        private IRecordDataAddress recordDataAddress;

        #endregion

        #region Properties

        /// <summary>
        /// Returns the Profinet signal number (1...254)
        /// </summary>
        public uint Number
        {
            get
            {
                TraceWrapper.WriteMessageToLogDebug(AbstractBaseElement.traceSource, resourceManager, "Property.Number.Get", TraceEventType.Verbose);
                return number;
            }
        }

        /// <summary>
        /// 	Returns the Profinet API number (0...2³²-1)
        /// </summary>
        public uint Api
        {
            get
            {
                TraceWrapper.WriteMessageToLogDebug(AbstractBaseElement.traceSource, resourceManager, "Property.Api.Get", TraceEventType.Verbose);
                return api;
            }
        }

        ///<summary>
        /// Returns device slot number where the signal is assigned
        ///</summary>
        public uint SlotNumber
        {
            get
            {
                TraceWrapper.WriteMessageToLogDebug(AbstractBaseElement.traceSource, resourceManager, "Property.SlotNumber.Get", TraceEventType.Verbose);
                return slotNumber;
            }
        }

        ///<summary>
        /// Returns device subslot number where the signal is assigned
        ///</summary>
        public uint SubSlotNumber
        {
            get
            {
                TraceWrapper.WriteMessageToLogDebug(AbstractBaseElement.traceSource, resourceManager, "Property.SubSlotNumber.Get", TraceEventType.Verbose);
                return subSlotNumber;
            }
        }

        /// <summary>
        /// 	Returns the length of the value.
        /// 	If parameter DataType has value Byte, BitLength must have value 8 (eight),
        /// 	otherwise BitLength can be any convenient value
        /// </summary>
        public uint BitLength
        {
            get
            {
                TraceWrapper.WriteMessageToLogDebug(AbstractBaseElement.traceSource, resourceManager, "Property.BitLength.Get", TraceEventType.Verbose);
                return bitLength;
            }
        }

        /// <summary>
        /// 	Returns the addresses, which are used for this IO signal(See sub-element IODataAddress)
        /// </summary>
        public IIODataAddress IODataAddress
        {
            get
            {
                TraceWrapper.WriteMessageToLogDebug(AbstractBaseElement.traceSource, resourceManager, "Property.IODataAddress.Get", TraceEventType.Verbose);
                return ioDataAddress;
            }
        }

        /// <summary>
        /// 	Returns the addresses, which are used for record data access(See sub-element RecordDataAddress)
        /// </summary>
        public IRecordDataAddress RecordDataAddress
        {
            get
            {
                TraceWrapper.WriteMessageToLogDebug(AbstractBaseElement.traceSource, resourceManager, "Property.RecordDataAddress.Get", TraceEventType.Verbose);
                return recordDataAddress;
            }
        }

        /// <summary>
        /// Implementation of abstract base class
        /// </summary>
        public override SignalAddress Address
        {
            get
            {
                TraceWrapper.WriteMessageToLogDebug(AbstractBaseElement.traceSource, resourceManager, "Property.InterbusAddress.Get", TraceEventType.Verbose);

                // The IO data address takes precedence. When both addresses are set, the record
                // data offset is never reported.
                if (ioDataAddress != null)
                {
                    return new SignalAddress(ioDataAddress.BitOffset);
                }

                if (recordDataAddress != null)
                {
                    return new SignalAddress(recordDataAddress.BitOffset);
                }

                // A channel with neither address yields a null Address, so callers must handle
                // null.
                return null;
            }
        }
        #endregion

        #region Constructors / Destructors

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="resourceManager">Reference to resource manager (can be NULL)</param>
        /// <param name="nodeId">Node Id (GUID)</param>
        /// <param name="processChannelProxy">Reference to Process Channel Proxy (NOT NULL)</param>
        /// <param name="tag">Tag</param>
        /// <param name="id">Id</param>
        /// <param name="protectedByChannelAssignment">The value of ProtectedByChannelAssignment</param>
        /// <param name="number">Signal number</param>
        /// <param name="api">Api(Application Process Instance)</param>
        /// <param name="slotNumber">The device slot number for this profinet signal(0...65535)</param>
        /// <param name="subSlotNumber">The device subslot number for this profinet signal(0...65535)</param>
        /// <param name="bitLength">Specifies the length in bits of the value data</param>
        /// <param name="dataType">Specifies the type of the value data, e.g. Byte</param>
        /// <param name="signalType">Indicates the signal type (Input, Autonomuos Input, Output, Parameter, Unknown)</param>
        /// <param name="descriptor">Comment</param>
        /// <param name="frameApplicationTag">Application tag</param>
        /// <param name="applicationID">Application ID</param>
        /// <param name="sematicInformations">List of semantic informations</param>
        /// <param name="bitEnumeratorEntries">Bit enumerator entries (List of Bitname, BitMask, BitValue)</param>
        /// <param name="enumeratorEntries">Enumerator entries (List of Text, Value)</param>
        /// <param name="unit">Unit information</param>
        /// <param name="ioDataAddress">IODataAddress information</param>  
        /// <param name="alarms">Alarm information</param>  
        /// <param name="ranges">Range information</param>  
        /// <param name="substituteValue">SubstituteValue information</param>   
        /// <param name="deadBand">DeadBand information</param>        
        public FdtProfinetIOChannel(ResourceManager resourceManager,
                                    string nodeId,
                                    IProcessChannelProxy processChannelProxy,
                                    string tag,
                                    string id,
                                    bool protectedByChannelAssignment,
                                    uint number,
                                    uint api,
                                    uint slotNumber,
                                    uint subSlotNumber,
                                    uint bitLength,
                                    Syritia.Fdt.Container.DataType dataType,
                                    Syritia.Fdt.Container.SignalType signalType,
                                    string descriptor,
                                    string frameApplicationTag,
                                    Nullable<ApplicationID> applicationID,
                                    IList<ISemanticInformation> sematicInformations,
                                    IBitEnumeratorEntries bitEnumeratorEntries,
                                    IEnumeratorEntries enumeratorEntries,
                                    IUnit unit,
                                    IIODataAddress ioDataAddress,
                                    IAlarms alarms,
                                    IRanges ranges,
                                    ISubstituteValue substituteValue,
                                    IDeadBand deadBand)
            : base(resourceManager, nodeId, processChannelProxy, tag, id, protectedByChannelAssignment, dataType, signalType,
            descriptor, frameApplicationTag, applicationID, sematicInformations, bitEnumeratorEntries, enumeratorEntries, unit, alarms, ranges, substituteValue, deadBand)
        {
            this.number = number;
            this.api = api;
            this.slotNumber = slotNumber;
            this.subSlotNumber = subSlotNumber;
            this.bitLength = bitLength;

            // The range checks run after the fields are assigned, so only values 0 through 65535
            // pass; uint already rules out negatives. For example, 65535 is accepted and 65536
            // throws.
            if (this.slotNumber > 65535)
            {
                throw new ArgumentNullException("slotNumber");
            }

            if (this.subSlotNumber > 65535)
            {
                throw new ArgumentNullException("subSlotNumber");
            }

            // This constructor sets only the IO data address, so recordDataAddress stays null and
            // Address resolves from the IO data address.
            this.ioDataAddress = ioDataAddress;

            // This must run after bitLength is stored, because the conversion reads both dataType
            // (set by the base constructor) and bitLength.
            SetIecTypeAndUsedBandwith();
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="resourceManager">Reference to resource manager (can be NULL)</param>
        /// <param name="nodeId">Node Id (GUID)</param>
        /// <param name="processChannelProxy">Reference to Process Channel Proxy (NOT NULL)</param>
        /// <param name="tag">Tag</param>
        /// <param name="id">Id</param>
        /// <param name="protectedByChannelAssignment">The value of ProtectedByChannelAssignment</param>
        /// <param name="number">Signal number</param>
        /// <param name="api">Api(Application Process Instance)</param>
        /// <param name="slotNumber">The device slot number for this profinet signal(0...65535)</param>
        /// <param name="subSlotNumber">The device subslot number for this profinet signal(0...65535)</param>
        /// <param name="bitLength">Specifies the length in bits of the value data</param>
        /// <param name="dataType">Specifies the type of the value data, e.g. Byte</param>
        /// <param name="signalType">Indicates the signal type (Input, Autonomuos Input, Output, Parameter, Unknown)</param>
        /// <param name="descriptor">Comment</param>
        /// <param name="frameApplicationTag">Application tag</param>
        /// <param name="applicationID">Application ID</param>
        /// <param name="sematicInformations">List of semantic informations</param>
        /// <param name="bitEnumeratorEntries">Bit enumerator entries (List of Bitname, BitMask, BitValue)</param>
        /// <param name="enumeratorEntries">Enumerator entries (List of Text, Value)</param>
        /// <param name="unit">Unit information</param>
        /// <param name="recordDataAddress">RecordDataAddress information</param>  
        /// <param name="alarms">Alarm information</param>  
        /// <param name="ranges">Range information</param>  
        /// <param name="substituteValue">SubstituteValue information</param>   
        /// <param name="deadBand">DeadBand information</param>        
        public FdtProfinetIOChannel(ResourceManager resourceManager,
                                    string nodeId,
                                    IProcessChannelProxy processChannelProxy,
                                    string tag,
                                    string id,
                                    bool protectedByChannelAssignment,
                                    uint number,
                                    uint api,
                                    uint slotNumber,
                                    uint subSlotNumber,
                                    uint bitLength,
                                    Syritia.Fdt.Container.DataType dataType,
                                    Syritia.Fdt.Container.SignalType signalType,
                                    string descriptor,
                                    string frameApplicationTag,
                                    Nullable<ApplicationID> applicationID,
                                    IList<ISemanticInformation> sematicInformations,
                                    IBitEnumeratorEntries bitEnumeratorEntries,
                                    IEnumeratorEntries enumeratorEntries,
                                    IUnit unit,
                                    IRecordDataAddress recordDataAddress,
                                    IAlarms alarms,
                                    IRanges ranges,
                                    ISubstituteValue substituteValue,
                                    IDeadBand deadBand)
            : base(resourceManager, nodeId, processChannelProxy, tag, id, protectedByChannelAssignment, dataType, signalType,
            descriptor, frameApplicationTag, applicationID, sematicInformations, bitEnumeratorEntries, enumeratorEntries, unit, alarms, ranges, substituteValue, deadBand)
        {
            this.number = number;
            this.api = api;
            this.slotNumber = slotNumber;
            this.subSlotNumber = subSlotNumber;
            this.bitLength = bitLength;

            if (this.slotNumber > 65535)
            {
                throw new ArgumentNullException("slotNumber");
            }

            if (this.subSlotNumber > 65535)
            {
                throw new ArgumentNullException("subSlotNumber");
            }

            // This constructor sets only the record data address, so ioDataAddress stays null and
            // Address resolves from the record data offset.
            this.recordDataAddress = recordDataAddress;

            SetIecTypeAndUsedBandwith();
        }

        /// <summary>
        /// Constructor from XmlReader
        /// </summary>
        /// <param name="resourceManager">Reference to resource manager (can be NULL)</param>
        /// <param name="xmlReader">Reference to XmlReader (NOT NULL)</param>
        /// <param name="processChannelProxy">Reference to Process Channel Proxy (NOT NULL)</param>
        /// <exception cref="ArgumentNullException">xmlReader is NULL</exception>
        public FdtProfinetIOChannel(ResourceManager resourceManager, XmlReader xmlReader, IProcessChannelProxy processChannelProxy)
            : base(resourceManager, xmlReader, processChannelProxy)
        {
            try
            {
                // The subtree reader is taken while xmlReader is still on the channel element, so
                // GetAttribute below reads this element's attributes. Reading from the subtree
                // then advances the same underlying reader, which is why the loop inspects
                // xmlReader.
                XmlReader xmlSubReader = xmlReader.ReadSubtree();

                string atttributeValue = xmlReader.GetAttribute("number");

                // A missing attribute comes back as null, and an empty one is rejected the same
                // way. Both end in the catch below, leaving the remaining fields at their
                // defaults.
                if (String.IsNullOrEmpty(atttributeValue))
                {
                    throw new ArgumentNullException("number");
                }

                // XmlConvert rejects non-numeric, negative or over-uint values with a
                // FormatException or OverflowException, and neither is caught here.
                number = XmlConvert.ToUInt32(atttributeValue);

                atttributeValue = xmlReader.GetAttribute("api");

                if (String.IsNullOrEmpty(atttributeValue))
                {
                    throw new ArgumentNullException("api");
                }

                api = XmlConvert.ToUInt32(atttributeValue);

                atttributeValue = xmlReader.GetAttribute("slotNumber");

                if (String.IsNullOrEmpty(atttributeValue))
                {
                    throw new ArgumentNullException("slotNumber");
                }

                slotNumber = XmlConvert.ToUInt32(atttributeValue);

                // This is the same 0 to 65535 rule that the value constructors enforce.
                if (slotNumber > 65535)
                {
                    throw new ArgumentNullException("slotNumber");
                }

                atttributeValue = xmlReader.GetAttribute("subSlotNumber");

                if (String.IsNullOrEmpty(atttributeValue))
                {
                    throw new ArgumentNullException("subSlotNumber");
                }

                subSlotNumber = XmlConvert.ToUInt32(atttributeValue);

                if (subSlotNumber > 65535)
                {
                    throw new ArgumentNullException("subSlotNumber");
                }

                atttributeValue = xmlReader.GetAttribute("bitLength");

                if (String.IsNullOrEmpty(atttributeValue))
                {
                    throw new ArgumentNullException("bitLength");
                }

                bitLength = XmlConvert.ToUInt32(atttributeValue);

                // Read sub elements
                while (xmlSubReader.Read())
                {
                    if (xmlReader.NodeType == XmlNodeType.Element)
                    {
                        switch (xmlReader.Name)
                        {
                            case "IODataAddress":
                                {
                                    // If both address elements appear, both get stored, and
                                    // Address then prefers the IO data address.
                                    ioDataAddress = new IODataAddress(this.resourceManager, xmlReader);
                                    break;
                                }
                            case "RecordDataAddress":
                                {
                                    recordDataAddress = new RecordDataAddress(this.resourceManager, xmlReader);
                                    break;
                                }
                            default:
                                {
                                    base.ReadBaseElements(xmlReader);
                                    break;
                                }
                        }
                    }
                }

                xmlSubReader.Close();

                // This runs only when all five attributes were present. An early throw skips it
                // and the bandwidth is left unset.
                SetIecTypeAndUsedBandwith();
            }
            catch (ArgumentNullException e)
            {
                TraceWrapper.WriteMessageToLog(traceSource, null, "ArgumentNullException", e.Message, TraceEventType.Error);
            }
        }

        /// <summary>
        /// Copy constructor.
        /// </summary>
        /// <param name="fdtProfinetIOChannel">The FdtProfinetIOChannel to be copied</param>
        public FdtProfinetIOChannel(FdtProfinetIOChannel fdtProfinetIOChannel)
            : base(fdtProfinetIOChannel)
        {
            // Values are copied through the public getters, so each copy also writes verbose trace
            // messages.
            this.number = fdtProfinetIOChannel.Number;
            this.api = fdtProfinetIOChannel.Api;
            this.slotNumber = fdtProfinetIOChannel.SlotNumber;
            this.subSlotNumber = fdtProfinetIOChannel.SubSlotNumber;
            this.bitLength = fdtProfinetIOChannel.BitLength;

            if (fdtProfinetIOChannel.IODataAddress != null)
            {
                // The clone is cast to the concrete class with "as". Any other implementation of
                // IIODataAddress would make the copy's address null.
                this.ioDataAddress = fdtProfinetIOChannel.IODataAddress.Clone() as IODataAddress;
            }

            if (fdtProfinetIOChannel.RecordDataAddress != null)
            {
                // The same "as" cast applies here: only a RecordDataAddress clone survives, and
                // anything else becomes null.
                this.recordDataAddress = fdtProfinetIOChannel.RecordDataAddress.Clone() as RecordDataAddress;
            }
        }

        #endregion

        #region ICloneable Members

        /// <summary>
        /// Copy method.
        /// </summary>
        /// <returns>A copy of this FDTProfinetIOChannel.</returns>
        public override object Clone()
        {
            return new FdtProfinetIOChannel(this);
        }

        #endregion

        #region IAbstractBaseElement Members

        /// <summary>
        /// Method to write the instance to XML.
        /// </summary>
        /// <param name="xmlWriter">Reference to XmlWriter (NOT NULL)</param>
        /// <exception cref="ArgumentNullException">xmlWriter is NULL</exception>
        public override void WriteInstanceToXml(XmlWriter xmlWriter)
        {
            if (xmlWriter == null)
            {
                TraceWrapper.WriteMessageToLog(traceSource, resourceManager, "ArgumentNullException.XmlWriter", TraceEventType.Error);

                throw new ArgumentNullException("xmlWriter");
            }

            xmlWriter.WriteStartElement("FDTChannel");

            // All attributes have to be written before WriteBaseElements starts child content,
            // because XmlWriter cannot add attributes after that point.
            base.WriteBaseAttributes(xmlWriter);

            // The attribute names must match those the XmlReader constructor looks up, or a round
            // trip loses the values.
            xmlWriter.WriteAttributeString("number", XmlConvert.ToString(number));
            xmlWriter.WriteAttributeString("api", XmlConvert.ToString(api));
            xmlWriter.WriteAttributeString("slotNumber", XmlConvert.ToString(slotNumber));
            xmlWriter.WriteAttributeString("subSlotNumber", XmlConvert.ToString(subSlotNumber));
            xmlWriter.WriteAttributeString("bitLength", XmlConvert.ToString(bitLength));

            base.WriteBaseElements(xmlWriter);

            // The address child elements follow the base elements. A null address is simply
            // omitted, which the reader accepts.
            if (ioDataAddress != null)
            {
                ioDataAddress.WriteInstanceToXml(xmlWriter);
            }

            if (recordDataAddress != null)
            {
                recordDataAddress.WriteInstanceToXml(xmlWriter);
            }

            xmlWriter.WriteEndElement();
        }
        #endregion

        #region Local Methods
        /// <summary>
        /// Converts the FdtChannelData DataType to the IecDataType and Set the ValueBandwidthRequired.
        /// </summary>
        private void SetIecTypeAndUsedBandwith()
        {
            // This depends on dataType and bitLength already being set. For example, a Byte data
            // type is expected together with a bitLength of 8.
            ConvertFdtChannelDataToIecType(dataType, bitLength);
        }

        #endregion
    }
}
