/*
 * Reads and writes the FDT XML used to describe EtherCAT process channels. DtmSystemLabel holds a
 * node's system GUI label and can render it as a small standalone XML document. FdtEthercatChannel
 * reads an FDTChannel element into fields: its attributes, plus optional RxPdoRef, TxPdoRef and
 * CoEEntry children. From the data type and bit length it derives the signal-connection IEC type
 * and used bit width, and it writes the element back in the same shape.
 * FdtEthercatChannelParameters wraps the FDT root and hands each FDTChannel child to
 * FdtEthercatChannel. Parsing runs from CreateInstance through the parameters constructor into the
 * channel constructor, and writing runs from ToString through each WriteInstanceToXml.
 */
using System;
using System.IO;
using System.Text;
using System.Xml;
using System.Collections.Generic;
using System.Resources;
using System.Diagnostics;
using Syritia.Fdt.Container.XmlWrapper;
using Syritia.Fdt.Container;
using XSD = System.Xml.Schema;


namespace Syritia.Internal.Fdt.Container.XmlWrapper
{
	/// <summary>
	/// Holds a node's system GUI label. The label is required, but an empty one is only logged, so
	/// construction always completes.
	/// </summary>
	[Serializable()]
	public class DtmSystemLabel : AbstractBaseElement, IDtmSystemLabel, ICloneable
	{
        /// <summary>
        /// Set by a constructor and never changed afterwards; it can still be null or empty when a
        /// constructor logged the missing-label error.
        /// </summary>
        private string systemLabel;

        #region Constructors

        /// <summary>
        /// The label is stored before the check, so a null or empty value raises
        /// ArgumentNullException inside the try. The catch logs it at Error level and swallows it,
        /// and the caller gets an instance that still holds that null or empty label.
        /// </summary>
        public DtmSystemLabel(ResourceManager resourceManager, string nodeId, string systemLabel)
            : base(resourceManager, nodeId)
        {
            try
            {
                this.systemLabel = systemLabel;

                if (string.IsNullOrEmpty(this.systemLabel))
                {
                    throw new ArgumentNullException("systemLabel");
                }
            }
            catch (ArgumentNullException ane)
            {
                TraceWrapper.WriteMessageToLog(traceSource, null, "ArgumentNullException", ane.Message, TraceEventType.Error);
            }
        }

        /// <summary>
        /// Takes the label from the unqualified SystemLabel attribute of the element the reader is
        /// on. A missing or empty attribute is logged and swallowed exactly as in the value
        /// constructor.
        /// </summary>
        public DtmSystemLabel(ResourceManager resourceManager, XmlReader xmlReader)
            : base(resourceManager, xmlReader)
        {
            try
            {
                this.systemLabel = xmlReader.GetAttribute("SystemLabel");

                if (string.IsNullOrEmpty(this.systemLabel))
                {
                    throw new ArgumentNullException("SystemLabel");
                }
            }
            catch (ArgumentNullException ane)
            {
                TraceWrapper.WriteMessageToLog(traceSource, null, "ArgumentNullException", ane.Message, TraceEventType.Error);
            }
        }

        /// <summary>
        /// Copy constructor behind Clone; the label goes through GetClonedString rather than being
        /// assigned directly.
        /// </summary>
        public DtmSystemLabel(DtmSystemLabel dtmSystemLabel)
            : base(dtmSystemLabel)
        {
            this.systemLabel = GetClonedString(dtmSystemLabel.systemLabel);
        }

        #endregion

        #region Properties

        public string SystemLabel
        {
            get
            {
                // Every read writes a Verbose debug trace before returning the stored label.
                TraceWrapper.WriteMessageToLogDebug(AbstractBaseElement.traceSource, resourceManager, "Property.SystemLabel.Get", TraceEventType.Verbose);

                return this.systemLabel;
            }
        }

        #endregion

        #region ICloneable Members

        public override object Clone()
        {
            return new DtmSystemLabel(this);
        }

        #endregion

        #region IAbstractBaseElement Members

        /// <summary>
        /// Writes nothing to the given writer; the XML form of this element comes only from
        /// ReturnInstanceAsXml.
        /// </summary>
        public override void WriteInstanceToXml(XmlWriter xmlWriter)
        {
        }

        /// <summary>
        /// Builds a complete document in a StringBuilder, with XmlSupport opening it before the
        /// SystemGuiLabel element and closing it afterwards. The fdt:nodeId and fdt:systemGuiLabel
        /// attributes are each written only when their value is non-null.
        /// </summary>
        public string ReturnInstanceAsXml()
        {
            StringBuilder documentStringBuilder = new StringBuilder();

            XmlTextWriter xmlTextWriter = XmlSupport.StartXmlDocument(documentStringBuilder, new string[] { "x-schema:DTMSystemGuiLabelSchema.xml" }, false, resourceManager);
            // Declares the fdt prefix on the root, which the fdt:nodeId and fdt:systemGuiLabel
            // attributes written below depend on.
            xmlTextWriter.WriteAttributeString("xmlns:fdt", "x-schema:FDTDataTypesSchema.xml");
            if (xmlTextWriter == null)
            {
                throw new ArgumentNullException("XmlTextWriter");
            }

            xmlTextWriter.WriteStartElement("SystemGuiLabel");
            if (nodeId != null)
            {
                xmlTextWriter.WriteAttributeString("fdt:nodeId", nodeId);
            }

            if (systemLabel != null)
            {
                xmlTextWriter.WriteAttributeString("fdt:systemGuiLabel", systemLabel);
            }

            xmlTextWriter.WriteEndElement();

            XmlSupport.EndXmlDocument(documentStringBuilder, xmlTextWriter, resourceManager);

            // Removes a utf-16 encoding declaration from the text, so the returned string carries
            // no encoding attribute.
            documentStringBuilder = documentStringBuilder.Replace(" encoding=\"utf-16\"", "");
            // An empty result is logged as Critical and reported to the caller by throwing.
            if ((documentStringBuilder == null) || (documentStringBuilder.Length < 1))
            {
                TraceWrapper.WriteMessageToLog(traceSource, resourceManager, "ArgumentNullException.DocumentStringBuilder", TraceEventType.Critical);
                throw new ArgumentNullException("documentStringBuilder");
            }

            return documentStringBuilder.ToString();
        }

        #endregion
    }

	/// <summary>
	/// EtherCAT channel data layered over FdtChannelData: bit length, IEC data type, scale, and
	/// optional PDO and CoE references. The value and XML constructors finish by deriving iecType
	/// and usedBitWidth from the data type and bit length.
	/// </summary>
	[Serializable()]
	public class FdtEthercatChannel : FdtChannelData, IFdtEthercatChannel, IFdtChannelData, ICloneable
	{
        /// <summary>
        /// Read from the namespaced bitLength attribute and stays 0 when that attribute is missing
        /// or empty. Together with dataType, it decides iecType and usedBitWidth.
        /// </summary>
        private uint bitLength;
        /// <summary>
        /// Each reference may be null. When both PDO references are set, RxPdoRef takes precedence
        /// in Address and Name.
        /// </summary>
        private IRxPdoRef rxPdoRef;
        private ITxPdoRef txPdoRef;
        private ICoEEntry coEEntry;
        private IecDataType iecDataType;
        /// <summary>
        /// Null when the scale attribute is missing or empty.
        /// </summary>
        private string scale;

		#region Constructors
		
		/// <summary>
		/// The base stores the shared channel values first. SetIecTypeAndUsedBandwith has to run
		/// last, because it reads the base's dataType together with the bitLength assigned here.
		/// </summary>
		public FdtEthercatChannel(ResourceManager resourceManager, string nodeId, IProcessChannelProxy processChannelProxy, string name, string id, bool protectedByChannelAssignment, uint bitLength, DataType dataType, SignalType signalType, string descriptor, string frameApplicationTag, ApplicationID? applicationID, IList<ISemanticInformation> sematicInformations, IRxPdoRef rxPdoRef, ITxPdoRef txPdoRef, ICoEEntry coEEntry, IBitEnumeratorEntries bitEnumeratorEntries, IEnumeratorEntries enumeratorEntries, IUnit unit, IIODataAddress ioDataAddress, IAlarms alarms, IRanges ranges, ISubstituteValue substituteValue, IDeadBand deadBand, IecDataType iecDataType, string scale)
			: base(resourceManager, nodeId, processChannelProxy, name, id, protectedByChannelAssignment, dataType, signalType, descriptor, frameApplicationTag, applicationID, sematicInformations, bitEnumeratorEntries, enumeratorEntries, unit, alarms, ranges, substituteValue, deadBand)
        {
            this.bitLength = bitLength;
            this.rxPdoRef = rxPdoRef;
            this.txPdoRef = txPdoRef;
            this.coEEntry = coEEntry;
            this.iecDataType = iecDataType;
            this.scale = scale;

            SetIecTypeAndUsedBandwith();
        }

		/// <summary>
		/// Attributes are read while the reader still sits on the FDTChannel element, and children
		/// are read after that through a subtree reader.
		/// </summary>
		public FdtEthercatChannel(ResourceManager resourceManager, XmlReader xmlReader, IProcessChannelProxy processChannelProxy)
			: base(resourceManager, xmlReader, processChannelProxy, true)
		{
			try
			{
				// The loop advances this subtree reader, which moves the outer reader along with
				// it. That is why the switch inspects xmlReader, and why the child constructors
				// can read the current node from it.
				XmlReader xmlChannelReader = xmlReader.ReadSubtree();

                // A null result leaves iecDataType at its enum default.
                object attributeValue = XmlSupport.GetAttributeAsEnum(resourceManager, xmlReader, "iecDataType", typeof(IecDataType), true);
                if (attributeValue != null)
                {
                    this.iecDataType = (IecDataType)attributeValue;
                }

                // bitLength is looked up in the FDT data-types namespace. A value that is not a
                // valid unsigned 32-bit number, such as "-1", makes XmlConvert throw an exception
                // that neither catch below handles.
                string attributeAsString = xmlReader.GetAttribute("bitLength", "x-schema:FDTDataTypesSchema.xml");
				if (!string.IsNullOrEmpty(attributeAsString))
				{
					this.bitLength = XmlConvert.ToUInt32(attributeAsString);
				}

				// The name is required. A missing name throws ArgumentNullException, which the
				// catch below handles, so the child elements are never read and the IEC type is
				// never derived.
				this.tag = xmlReader.GetAttribute("name", "x-schema:FDTDataTypesSchema.xml");
				if (this.tag == null)
				{
					throw new ArgumentNullException("name");
				}

				// Unlike bitLength and name, scale is read without a namespace.
				attributeAsString = xmlReader.GetAttribute("scale");

				if (!string.IsNullOrEmpty(attributeAsString))
				{
					this.scale = attributeAsString;
				}

				while (xmlChannelReader.Read())
				{
					if (xmlReader.NodeType == XmlNodeType.Element)
					{
						switch (xmlReader.Name)
						{
							// If a second element of the same kind appears, it replaces the one
							// read earlier.
							case "RxPdoRef":    
                                this.rxPdoRef = new RxPdoRef(this.resourceManager, xmlReader);
                                break;
                            case "TxPdoRef":
                                this.txPdoRef = new TxPdoRef(this.resourceManager, xmlReader);
                                break;
							case "CoEEntry":
								this.coEEntry = new CoEEntry(this.resourceManager, xmlReader);
								break;
                            default:
                                // Handle all Elements that are known in the class FdtChannelData 
                                base.ReadBaseElements(xmlReader);
                                break;
						}
					}
				}

				// Closing the subtree reader leaves the outer reader on the FDTChannel end tag, so
				// the caller's loop continues after this channel.
				xmlChannelReader.Close();

				// Runs after all children are parsed, so the derivation sees the final bitLength
				// and dataType.
				SetIecTypeAndUsedBandwith();
			}
			catch (ArgumentNullException ane)
			{
				// Both handled failures are logged and swallowed, and the partly filled instance
				// still reaches the caller.
				TraceWrapper.WriteMessageToLog(traceSource, null, "ArgumentNullException", ane.Message, TraceEventType.Error);
			}
			catch (InvalidCastException ica)
			{
				TraceWrapper.WriteMessageToLog(traceSource, this.resourceManager, ica.Message, TraceEventType.Error);			
			}
		}

		/// <summary>
		/// Copy constructor behind Clone. The PDO and CoE references are deep-copied through their
		/// own Clone, and a null reference stays null.
		/// </summary>
		public FdtEthercatChannel(FdtEthercatChannel fdtEthercatChannel)
			: base(fdtEthercatChannel)
		{
			this.bitLength = fdtEthercatChannel.BitLength;
            if (fdtEthercatChannel.rxPdoRef != null)
            {
                this.rxPdoRef = fdtEthercatChannel.rxPdoRef.Clone() as RxPdoRef;
            }
            if (fdtEthercatChannel.txPdoRef != null)
            {
                this.txPdoRef = fdtEthercatChannel.txPdoRef.Clone() as TxPdoRef;
            }
            if (fdtEthercatChannel.coEEntry != null)
            {
                this.coEEntry = fdtEthercatChannel.coEEntry.Clone() as CoEEntry;
            }
			this.iecDataType = fdtEthercatChannel.iecDataType;
			if (fdtEthercatChannel.scale != null)
			{
				// The scale string can be shared, because strings are immutable.
				this.scale = fdtEthercatChannel.scale;
			}
		}
		
		#endregion

		#region Properties
		
		public uint BitLength
		{
			get
			{
				TraceWrapper.WriteMessageToLogDebug(AbstractBaseElement.traceSource, resourceManager, "Property.BitLength.Get", TraceEventType.Verbose);

				return this.bitLength;
			}
		}

        public ICoEEntry CoEEntry
        {
            get
            {
                TraceWrapper.WriteMessageToLogDebug(AbstractBaseElement.traceSource, resourceManager, "Property.CoEEntry.Get", TraceEventType.Verbose);

                return this.coEEntry;
            }
        }

        public IRxPdoRef RxPdoRef
        {
            get
            {
                TraceWrapper.WriteMessageToLogDebug(AbstractBaseElement.traceSource, resourceManager, "Property.RxPdoRef.Get", TraceEventType.Verbose);

                return this.rxPdoRef;
            }
        }

        public ITxPdoRef TxPdoRef
        {
            get
            {
                TraceWrapper.WriteMessageToLogDebug(AbstractBaseElement.traceSource, resourceManager, "Property.TxPdoRef.Get", TraceEventType.Verbose);

                return this.txPdoRef;
            }
        }

        /// <summary>
        /// Returns the bit position of RxPdoRef if that reference is set, otherwise the bit
        /// position of TxPdoRef, and null when neither exists.
        /// </summary>
        public override Syritia.SignalConnection.SignalAddress Address
        {
            get
            {
                TraceWrapper.WriteMessageToLogDebug(AbstractBaseElement.traceSource, resourceManager, "Property.EthercatAddress.Get", TraceEventType.Verbose);

                if (this.RxPdoRef != null)
                {
                    return new SignalConnection.SignalAddress(rxPdoRef.BitPosition);
                }
                
                if (this.txPdoRef != null)
                {
                    return new SignalConnection.SignalAddress(txPdoRef.BitPosition);
                }
                
                return null;
            }
        }

        public IecDataType IecDataType
        {
            get
            {
                TraceWrapper.WriteMessageToLogDebug(AbstractBaseElement.traceSource, resourceManager, "Property.IecDataType.Get", TraceEventType.Verbose);

                return this.iecDataType;
            }
        }

        public string Scale
        {
            get
            {
                TraceWrapper.WriteMessageToLogDebug(AbstractBaseElement.traceSource, resourceManager, "Property.Scale.Get", TraceEventType.Verbose);

                return this.scale;
            }
        }

        #endregion

        #region IDtmSignal Members

        /// <summary>
        /// Prefixes the channel tag with the index of the PDO reference, preferring RxPdoRef. For
        /// example, an index of 5 with tag "Out1" gives "5.Out1", and with no PDO reference the
        /// name is just "Out1".
        /// </summary>
        public override string Name
        {
            get
            {
                TraceWrapper.WriteMessageToLogDebug(AbstractBaseElement.traceSource, resourceManager, "Property.Name.Get", TraceEventType.Verbose);

                if (this.rxPdoRef != null)
                {
                    return rxPdoRef.Index.ToString() + "." + tag;
                }
                
                if (this.txPdoRef != null)
                {
                    return txPdoRef.Index.ToString() + "." + tag;
                }
                
                return tag;
            }
        }

        #endregion

		#region ICloneable Members

		public override object Clone()
		{
			return new FdtEthercatChannel(this);
		}
		
		#endregion
		
		#region IAbstractBaseElement Members
		
		/// <summary>
		/// Writes attributes first, since XmlWriter needs every attribute in place before the first
		/// child element. The children follow in the order base elements, RxPdoRef, TxPdoRef,
		/// CoEEntry. bitLength and name use the same namespace the XML constructor reads them from,
		/// so the output can be parsed back.
		/// </summary>
		public override void WriteInstanceToXml(XmlWriter xmlWriter)
		{
			if (xmlWriter == null)
			{
				TraceWrapper.WriteMessageToLog(traceSource, resourceManager, "ArgumentNullException.XmlWriter", TraceEventType.Error);
				throw new ArgumentNullException("xmlWriter");
			}

			xmlWriter.WriteStartElement("FDTChannel");
			base.WriteBaseAttributes(xmlWriter);
			xmlWriter.WriteAttributeString("iecDataType", iecDataType.ToString());
			xmlWriter.WriteAttributeString("fdt", "bitLength", "x-schema:FDTDataTypesSchema.xml", XmlConvert.ToString(this.bitLength));
			xmlWriter.WriteAttributeString("fdt", "name", "x-schema:FDTDataTypesSchema.xml", tag);
			// A null scale is written as an empty attribute. When read back, the empty value is
			// ignored, so scale comes back as null.
			xmlWriter.WriteAttributeString("scale", this.scale);
			base.WriteBaseElements(xmlWriter);
			if (this.rxPdoRef != null)
			{
                this.rxPdoRef.WriteInstanceToXml(xmlWriter);
			}
			if (this.txPdoRef != null)
			{
                this.txPdoRef.WriteInstanceToXml(xmlWriter);
			}
			if (this.coEEntry != null)
			{
				this.coEEntry.WriteInstanceToXml(xmlWriter);
			}
			xmlWriter.WriteEndElement();
		}
		
		#endregion

        #region Module private members

        private void SetIecTypeAndUsedBandwith()
        {
            // Passes the BitLength property, which traces the read, rather than the field.
            ConvertFdtChannelDataToIecType(this.dataType, this.BitLength);
        }

        /// <summary>
        /// Maps the data type and bit length onto an IEC type. usedBitWidth records a length only
        /// when it is strictly below the full width of the chosen type. For example, Unsigned with
        /// 12 bits gives UNSIGNED16 and usedBitWidth 12, Unsigned with 16 bits gives UNSIGNED16 and
        /// 0, and Integer with 40 bits gives SIGNED64 and 40.
        /// </summary>
        internal override void ConvertFdtChannelDataToIecType(DataType dataType, uint bitLength)
        {
            // Reset first, so that every branch that does not set a partial width leaves 0 rather
            // than a value from an earlier call.
            usedBitWidth = 0;

            switch (dataType)
            {
                case DataType.BitES:
                    iecType = SignalConnection.IecType.BITARRAY8;
                    break;
                case DataType.BOOLEAN:
                    // Only a length of exactly one bit becomes BIT; for example, a BOOLEAN of 8
                    // bits maps to UNDEFINED.
                    if (bitLength == 1)
                    {
                        iecType = SignalConnection.IecType.BIT;
                    }
                    else
                    {
                        iecType = SignalConnection.IecType.UNDEFINED;
                    }
                    break;
                case DataType.String:
                    iecType = SignalConnection.IecType.UNDEFINED;
                    break;
                case DataType.OctetString:
                    // Octet strings go up to 32 bits. For example, 24 bits gives OCTETSTRING4 with
                    // usedBitWidth 24, and 40 bits gives UNDEFINED.
                    if (bitLength < 8)
                    {
                        iecType = SignalConnection.IecType.OCTETSTRING;
                        usedBitWidth = (int)bitLength;
                    }
                    else if (bitLength == 8)
                    {
                        iecType = SignalConnection.IecType.OCTETSTRING;
                    }
                    else if (bitLength > 8 && bitLength < 16)
                    {
                        iecType = SignalConnection.IecType.OCTETSTRING2;
                        usedBitWidth = (int)bitLength;
                    }
                    else if (bitLength == 16)
                    {
                        iecType = SignalConnection.IecType.OCTETSTRING2;
                    }
                    else if (bitLength > 16 && bitLength < 32)
                    {
                        iecType = SignalConnection.IecType.OCTETSTRING4;
                        usedBitWidth = (int)bitLength;
                    }
                    else if (bitLength == 32)
                    {
                        iecType = SignalConnection.IecType.OCTETSTRING4;
                    }
                    else
                    {
                        iecType = SignalConnection.IecType.UNDEFINED;
                    }
                    break;
                case DataType.ObjectReference:
                    iecType = SignalConnection.IecType.REFERENCE;
                    break;
                case DataType.TimeDuration:
                    iecType = SignalConnection.IecType.SECONDS;
                    break;
                case DataType.Double:
                    iecType = SignalConnection.IecType.LREAL;
                    break;
                case DataType.SINT:
                    // As with BOOLEAN, only a single-bit SINT maps to BIT; every other length is
                    // UNDEFINED.
                    if (bitLength == 1)
                    {
                        iecType = SignalConnection.IecType.BIT;
                    }
                    else
                    {
                        iecType = SignalConnection.IecType.UNDEFINED;
                    }
                    break;
                case DataType.Duration:
                    iecType = SignalConnection.IecType.TIME;
                    break;
                case DataType.UnicodeString:
                    iecType = SignalConnection.IecType.UNDEFINED;
                    break;
                case DataType.Float:
                    iecType = SignalConnection.IecType.REAL;
                    break;
                case DataType.Structured:
                    iecType = SignalConnection.IecType.UNDEFINED;
                    break;
                case DataType.Binary:
                    iecType = SignalConnection.IecType.UNDEFINED;
                    break;
                case DataType.Unsigned:
                    // A length of 0 still falls into the first branch and gives UNSIGNED8 with
                    // usedBitWidth 0. Lengths above 64, such as 65, give UNDEFINED.
                    if (bitLength < 8)
                    {
                        iecType = SignalConnection.IecType.UNSIGNED8;
                        usedBitWidth = (int)bitLength;
                    }
                    else if (bitLength == 8)
                    {
                        iecType = SignalConnection.IecType.UNSIGNED8;
                    }
                    else if (bitLength > 8 && bitLength < 16)
                    {
                        iecType = SignalConnection.IecType.UNSIGNED16;
                        usedBitWidth = (int)bitLength;
                    }
                    else if (bitLength == 16)
                    {
                        iecType = SignalConnection.IecType.UNSIGNED16;
                    }
                    else if (bitLength > 16 && bitLength < 32)
                    {
                        iecType = SignalConnection.IecType.UNSIGNED32;
                        usedBitWidth = (int)bitLength;
                    }
                    else if (bitLength == 32)
                    {
                        iecType = SignalConnection.IecType.UNSIGNED32;
                    }
                    else if (bitLength > 32 && bitLength < 64)
                    {
                        iecType = SignalConnection.IecType.UNSIGNED64;
                        usedBitWidth = (int)bitLength;
                    }
                    else if (bitLength == 64)
                    {
                        iecType = SignalConnection.IecType.UNSIGNED64;
                    }
                    else
                    {
                        iecType = SignalConnection.IecType.UNDEFINED;
                    }
                    break;
                case DataType.IPoctetString:
                    iecType = SignalConnection.IecType.UNDEFINED;
                    break;
                case DataType.Hex:
                    iecType = SignalConnection.IecType.BITARRAY8;
                    break;
                case DataType.MACoctetString:
                    iecType = SignalConnection.IecType.UNDEFINED;
                    break;
                case DataType.DateAndTime:
                    iecType = SignalConnection.IecType.TIME;
                    break;
                case DataType.Integer:
                    // Uses the same width ladder as Unsigned, with signed types; for example, 7
                    // bits gives SIGNED8 with usedBitWidth 7.
                    if (bitLength < 8)
                    {
                        iecType = SignalConnection.IecType.SIGNED8;
                        usedBitWidth = (int)bitLength;
                    }
                    else if (bitLength == 8)
                    {
                        iecType = SignalConnection.IecType.SIGNED8;
                    }
                    else if (bitLength > 8 && bitLength < 16)
                    {
                        iecType = SignalConnection.IecType.SIGNED16;
                        usedBitWidth = (int)bitLength;
                    }
                    else if (bitLength == 16)
                    {
                        iecType = SignalConnection.IecType.SIGNED16;
                    }
                    else if (bitLength > 16 && bitLength < 32)
                    {
                        iecType = SignalConnection.IecType.SIGNED32;
                        usedBitWidth = (int)bitLength;
                    }
                    else if (bitLength == 32)
                    {
                        iecType = SignalConnection.IecType.SIGNED32;
                    }
                    else if (bitLength > 32 && bitLength < 64)
                    {
                        iecType = SignalConnection.IecType.SIGNED64;
                        usedBitWidth = (int)bitLength;
                    }
                    else if (bitLength == 64)
                    {
                        iecType = SignalConnection.IecType.SIGNED64;
                    }
                    else
                    {
                        iecType = SignalConnection.IecType.UNDEFINED;
                    }
                    break;
                case DataType.BOOL:
                    iecType = SignalConnection.IecType.BIT;
                    break;
                case DataType.Byte:
                    iecType = SignalConnection.IecType.OCTETSTRING;
                    break;
                case DataType.Object:
                    iecType = SignalConnection.IecType.UNDEFINED;
                    break;
                default:
                    // Any DataType value not listed above maps to UNDEFINED.
                    iecType = SignalConnection.IecType.UNDEFINED;
                    break;
            }
        }

        #endregion
    }

	/// <summary>
	/// The FDT root document that carries one EtherCAT channel; its channel type is always IECAT.
	/// </summary>
	[Serializable()]
	public class FdtEthercatChannelParameters : FdtChannelParameters
	{	
        #region Constructors
		
		/// <summary>
		/// Same as the full constructor with schemaVersion left null.
		/// </summary>
		public FdtEthercatChannelParameters(ResourceManager resourceManager, string nodeId, IProcessChannelProxy processChannelProxy, IFdtChannelType fdtChannelType, IFdtEthercatChannel fdtEthercatChannel)
            : this(resourceManager, nodeId, processChannelProxy, fdtChannelType, fdtEthercatChannel, null)
        {
        }

        public FdtEthercatChannelParameters(ResourceManager resourceManager, string nodeId, IProcessChannelProxy processChannelProxy, IFdtChannelType fdtChannelType, IFdtEthercatChannel fdtEthercatChannel, uint? schemaVersion)
            : base(resourceManager, nodeId, processChannelProxy, fdtChannelType, fdtEthercatChannel, ChannelType.IECAT, schemaVersion)
		{
		}
		
		/// <summary>
		/// Each FDTChannel child becomes an FdtEthercatChannel in FdtChannelData, and a later one
		/// replaces an earlier one; every other element goes to the base.
		/// </summary>
		public FdtEthercatChannelParameters(ResourceManager resourceManager, XmlReader xmlReader, IProcessChannelProxy processChannelProxy)
			: base(resourceManager, xmlReader, processChannelProxy)
		{
            this.ChannelType = ChannelType.IECAT;
			XmlReader readSubtree = xmlReader.ReadSubtree();

			while (readSubtree.Read())
			{
				// The outer reader moves with readSubtree. After a normal channel parse, the outer
				// reader sits on the channel's end tag, so the channel's own children do not reach
				// ReadBaseElements here.
				if (xmlReader.NodeType == XmlNodeType.Element)
				{
					if (xmlReader.Name == "FDTChannel")
					{
						this.FdtChannelData = new FdtEthercatChannel(this.resourceManager, xmlReader, processChannelProxy);
					}
					else
					{
						// Handle all Elements that are known in the class AbstractBaseDocumentElement  
						base.ReadBaseElements(xmlReader);
					}
				}
			}

			// Closing leaves the outer reader on the FDT end tag.
			readSubtree.Close();
		}
		
		public FdtEthercatChannelParameters(FdtEthercatChannelParameters fdtEthercatChannelParameters)
			: base(fdtEthercatChannelParameters)
		{
		}

		#endregion

		#region ICloneable Members

		public override object Clone()
		{
			return new FdtEthercatChannelParameters(this);
		}

		#endregion

		#region IAbstractBaseElement Members

		/// <summary>
		/// FdtChannelData must hold a non-null FdtEthercatChannel, because the cast below fails for
		/// any other type. Base attributes and elements come before the channel element.
		/// </summary>
		public override void WriteInstanceToXml(XmlWriter xmlWriter)
		{
			if (xmlWriter == null)
			{
				TraceWrapper.WriteMessageToLog(traceSource, resourceManager, "ArgumentNullException.XmlWriter", TraceEventType.Error);
				throw new ArgumentNullException("xmlWriter");
			}

			xmlWriter.WriteStartElement("FDT");
			base.WriteBaseAttributes(xmlWriter);
			base.WriteBaseElements(xmlWriter);
            ((FdtEthercatChannel)this.FdtChannelData).WriteInstanceToXml(xmlWriter);
            xmlWriter.WriteEndElement();
		}
		
		#endregion
        
		#region public methods

        /// <summary>
        /// Writes indented XML with tabs and one attribute per line. Because the output goes to a
        /// StringBuilder, the writer ignores the UTF8 setting and declares utf-16, and that
        /// declaration is then removed. Only an ArgumentNullException is handled; in that case the
        /// text written so far is returned.
        /// </summary>
        public override string ToString()
        {
            StringBuilder stringBuilder = new StringBuilder();

            try
            {
                XmlWriter xmlWriter;
                XmlWriterSettings xmlWriterSettings = new XmlWriterSettings();
                xmlWriterSettings.Indent = true;
                xmlWriterSettings.IndentChars = "\t";
                xmlWriterSettings.Encoding = Encoding.UTF8;
                xmlWriterSettings.NewLineOnAttributes = true;

                xmlWriter = XmlWriter.Create(stringBuilder, xmlWriterSettings);

                this.WriteInstanceToXml(xmlWriter);
                xmlWriter.Flush();
                xmlWriter.Close();

                stringBuilder.Replace(" encoding=\"utf-16\"", "");

                // add xml schema line to doc
                string FDTDocStart = AbstractBaseDocumentElement.CreateFirstElementWithSchemaText("FDT",
                                                                                                  "x-schema:FDTEtherCATChannelParameterSchema.xml",
                                                                                                  "fdt", "x-schema:FDTDataTypesSchema.xml"
                                                                                                  );
                // Replaces only an exact "<FDT>" start tag, meaning one written without
                // attributes, with a root element that carries the schema and fdt namespace
                // references.
                stringBuilder.Replace("<FDT>", FDTDocStart);

            }
            catch (ArgumentNullException ane)
            {
                TraceWrapper.WriteMessageToLog(traceSource, null, "ArgumentNullException.ToString", ane.Message, TraceEventType.Error);
            }

            return stringBuilder.ToString();
        }
        
        /// <summary>
        /// Returns null if either required argument is null (this is logged) or if the XML contains
        /// no FDT element. A schema is added only when the directory exists, both strings are
        /// non-empty, and the built file path exists.
        /// </summary>
        public static FdtEthercatChannelParameters CreateInstance(ProcessChannelProxy processChannelProxy, string xmlSchemaDirectoryPath, FdtChannelTypeInformation fdtChannelTypeInformation, bool validate)
        {
            FdtEthercatChannelParameters fdtEthercatChannelParameters = null;

            try
            {
                XmlReader xmlReader;

                XmlReaderSettings xmlReaderSettings;
                XSD.XmlSchemaSet xmlSchemaSet;
                StringBuilder stringBuilder = new StringBuilder();
                xmlSchemaSet = new XSD.XmlSchemaSet();

                if (processChannelProxy == null)
                {
                    throw new ArgumentNullException("processChannelProxy");
                }
                if (fdtChannelTypeInformation == null)
                {
                    throw new ArgumentNullException("fdtChannelTypeInformation");
                }

                if (!string.IsNullOrEmpty(xmlSchemaDirectoryPath)
                    && Directory.Exists(xmlSchemaDirectoryPath)
                    && !string.IsNullOrEmpty(fdtChannelTypeInformation.FdtXXXChannelSchema)
                    && !string.IsNullOrEmpty(fdtChannelTypeInformation.ChannelParameters))
                {
                    stringBuilder.Append(xmlSchemaDirectoryPath);
                    stringBuilder.Append(@"\");
                    // Drops the first nine characters of the schema reference. For example,
                    // directory "Schemas" with reference "123456789Chan.xml" gives
                    // "Schemas\Chan.xml". A reference shorter than nine characters throws an
                    // exception that the catch does not handle.
                    stringBuilder.Append(fdtChannelTypeInformation.FdtXXXChannelSchema.Substring(9));

                    if (File.Exists(stringBuilder.ToString()))
                    {
                        xmlSchemaSet.Add(fdtChannelTypeInformation.FdtXXXChannelSchema, stringBuilder.ToString());
                    }
                }

                xmlReaderSettings = new XmlReaderSettings();
                xmlReaderSettings.IgnoreWhitespace = true;
                xmlReaderSettings.IgnoreComments = true;
                xmlReaderSettings.IgnoreProcessingInstructions = true;
                xmlReaderSettings.Schemas = xmlSchemaSet;
                // Schema validation is switched on only here. With no validation event handler, a
                // validation error throws out of this method, because only ArgumentNullException
                // is caught.
                if (validate)
                {
                    xmlReaderSettings.ValidationType = ValidationType.Schema;
                }

                xmlReader = XmlReader.Create(new StringReader(fdtChannelTypeInformation.ChannelParameters), xmlReaderSettings);

                // Moves to the first FDT element at any depth, and the instance is built with a
                // null resource manager.
                if (xmlReader.ReadToDescendant("FDT"))
                {
                    fdtEthercatChannelParameters = new FdtEthercatChannelParameters(null, xmlReader, processChannelProxy);
                }

                xmlReader.Close();
            }
            catch (ArgumentNullException ane)
            {
                TraceWrapper.WriteMessageToLog(traceSource, null, "ArgumentNullException.ToString", ane.Message, TraceEventType.Error);
            }

            return fdtEthercatChannelParameters;
        }

        public static FdtEthercatChannelParameters CreateInstance(ProcessChannelProxy processChannelProxy, string xmlSchemaDirectoryPath, FdtChannelTypeInformation fdtChannelTypeInformation)
        {
            // Parses without schema validation.
            return CreateInstance(processChannelProxy, xmlSchemaDirectoryPath, fdtChannelTypeInformation, false);
        }
        
		#endregion
	}
}
