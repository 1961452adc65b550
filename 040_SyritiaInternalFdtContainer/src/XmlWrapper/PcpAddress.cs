/*
 * Represents a PcpAddress element with three required unsigned values (invokeId, index and
 * subIndex) and an optional bit position and bit length. Instances are built from values, parsed
 * from an XmlReader's attributes with XmlConvert, or copied through Clone. WriteInstanceToXml
 * writes them back with the same XmlConvert formatting, so numbers round-trip unchanged. The
 * optional pair is null when not given, and each member is then left out of the XML on its own.
 */
namespace Syritia.Internal.Fdt.Container.XmlWrapper
{
    using System;
    using System.Resources;
    using System.Xml;
    using Syritia.Fdt.Container;
    using Syritia.Fdt.Container.XmlWrapper;

    /// <summary/>
    [Serializable]
    public class PcpAddress
      : AbstractBaseElement
      , IPcpAddress
    {
        #region Attributes

        /// <summary/>
        private uint invokeId;

        /// <summary/>
        private uint index;
        
        /// <summary/>
        private uint subIndex;

        /// <summary/>
        private uint? bitPosition;

        /// <summary/>
        private uint? bitLength;

        #endregion
        #region Properties

        /// <summary/>
        public uint InvokeId
        {
            get
            {
                TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.InvokeId.Get", System.Diagnostics.TraceEventType.Verbose);
                return this.invokeId;
            }
            set
            {
                TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.InvokeId.Set", System.Diagnostics.TraceEventType.Verbose);
                this.invokeId = value;
            }
        }

        /// <summary/>
        public uint Index
        {
            get
            {
                TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.Index.Get", System.Diagnostics.TraceEventType.Verbose);
                return this.index;
            }
            set
            {
                TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.Index.Set", System.Diagnostics.TraceEventType.Verbose);
                this.index = value;
            }
        }

        /// <summary/>
        public uint SubIndex
        {
            get
            {
                TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.SubIndex.Get", System.Diagnostics.TraceEventType.Verbose);
                return this.subIndex;
            }
            set
            {
                TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.SubIndex.Set", System.Diagnostics.TraceEventType.Verbose);
                this.subIndex = value;
            }
        }

        /// <summary/>
        public uint? BitPosition
        {
            // BitPosition and BitLength are independent: either can be set without the other, and
            // nothing checks that they fit together.
            get
            {
                TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.BitPosition.Get", System.Diagnostics.TraceEventType.Verbose);
                return this.bitPosition;
            }
            set
            {
                TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.BitPosition.Set", System.Diagnostics.TraceEventType.Verbose);
                this.bitPosition = value;
            }
        }

        /// <summary/>
        public uint? BitLength
        {
            get
            {
                TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.BitLength.Get", System.Diagnostics.TraceEventType.Verbose);
                return this.bitLength;
            }
            set
            {
                TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.BitLength.Set", System.Diagnostics.TraceEventType.Verbose);
                this.bitLength = value;
            }
        }

        #endregion
        #region Constructors

        /// <summary/>
        public PcpAddress(ResourceManager resourceManager,
                          String nodeId,
                          uint invokeId,
                          uint index,
                          uint subIndex,
                          uint? bitPosition,
                          uint? bitLength)
          : base(resourceManager, nodeId)
        {
            // The constructor stores every value as given, as the property setters do.
            this.invokeId = invokeId;
            this.index = index;
            this.subIndex = subIndex;
            this.bitPosition = bitPosition;
            this.bitLength = bitLength;
        }

        /// <summary/>
        public PcpAddress(ResourceManager resourceManager,
                          String nodeId,
                          uint invokeId,
                          uint index,
                          uint subIndex)
          : this(resourceManager, nodeId, invokeId, index, subIndex, null, null)
        {
        }

        /// <summary/>
        public PcpAddress(ResourceManager resourceManager,
                          XmlReader xmlReader)
          : base(resourceManager, xmlReader)
        {
            // Required attributes are checked only for null, so invokeId="" passes the check and
            // XmlConvert.ToUInt32 then throws FormatException, which the catch below does not
            // handle.
            try
            {
                String pcpInstanceString = xmlReader.GetAttribute("invokeId");

                if (pcpInstanceString == null)
                {
                    throw new System.ArgumentNullException("invokeId");
                }

                // XmlConvert parses culture-independently and allows surrounding whitespace: " 5 "
                // gives 5, while "4294967296" throws OverflowException.
                this.invokeId = System.Xml.XmlConvert.ToUInt32(pcpInstanceString);

                pcpInstanceString = xmlReader.GetAttribute("index");

                if (pcpInstanceString == null)
                {
                    throw new System.ArgumentNullException("index");
                }

                this.index = System.Xml.XmlConvert.ToUInt32(pcpInstanceString);

                pcpInstanceString = xmlReader.GetAttribute("subIndex");

                if (pcpInstanceString == null)
                {
                    throw new System.ArgumentNullException("subIndex");
                }

                this.subIndex = System.Xml.XmlConvert.ToUInt32(pcpInstanceString);

                pcpInstanceString = xmlReader.GetAttribute("bitPosition");

                // The optional attributes use IsNullOrEmpty, so an empty value leaves the field
                // null instead of being parsed.
                if (!String.IsNullOrEmpty(pcpInstanceString))
                {
                    this.bitPosition = System.Xml.XmlConvert.ToUInt32(pcpInstanceString);
                }

                pcpInstanceString = xmlReader.GetAttribute("bitLength");

                if (!String.IsNullOrEmpty(pcpInstanceString))
                {
                    this.bitLength = System.Xml.XmlConvert.ToUInt32(pcpInstanceString);
                }
            }
            catch (System.ArgumentNullException exception)
            {   
                // The exception is logged and not rethrown, so construction completes. The missing
                // attribute and every attribute after it keep their defaults: without index, both
                // index and subIndex stay 0 and the optional pair stays null.
                TraceWrapper.WriteMessageToLog(traceSource, null, "ArgumentNullException", exception.Message, System.Diagnostics.TraceEventType.Error);
            }
        }

        /// <summary/>
        public PcpAddress(PcpAddress pcpAddress)
          : base(pcpAddress)
        {
            // Every field is a value type or a nullable value type, so plain assignment gives an
            // independent copy.
            this.invokeId = pcpAddress.invokeId;
            this.index = pcpAddress.Index;
            this.subIndex = pcpAddress.SubIndex;
            this.bitPosition = pcpAddress.BitPosition;
            this.bitLength = pcpAddress.BitLength;           
        }

        #endregion
        #region Methods
        /// <summary/>
        public override Object Clone()
        {
            return new PcpAddress(this);
        }

        /// <summary/>
        public override void WriteInstanceToXml(XmlWriter xmlWriter)
        {
            if (xmlWriter == null)
            {
                TraceWrapper.WriteMessageToLog(traceSource, resourceManager, "ArgumentNullException.XmlWriter", System.Diagnostics.TraceEventType.Error);
                throw new System.ArgumentNullException("xmlWriter");
            }

            xmlWriter.WriteStartElement("PcpAddress");
            base.WriteBaseAttributes(xmlWriter);
            // The three required values are always written, including a 0 left behind by a missing
            // attribute on read.
            xmlWriter.WriteAttributeString("invokeId", System.Xml.XmlConvert.ToString(this.invokeId));
            xmlWriter.WriteAttributeString("index", System.Xml.XmlConvert.ToString(this.index));
            xmlWriter.WriteAttributeString("subIndex", System.Xml.XmlConvert.ToString(this.subIndex));

            // The bit position and bit length are each written only when set, so a null stays null
            // after reading back.
            if (this.bitPosition.HasValue)   
            {
                xmlWriter.WriteAttributeString("bitPosition", System.Xml.XmlConvert.ToString(this.bitPosition.Value));
            }

            if (this.bitLength.HasValue)   
            {
                xmlWriter.WriteAttributeString("bitLength", System.Xml.XmlConvert.ToString(this.bitLength.Value));
            }

            xmlWriter.WriteEndElement();
        }
        #endregion
    }
}
