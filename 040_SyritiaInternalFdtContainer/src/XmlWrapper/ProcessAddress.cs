/*
 * Represents a ProcessAddress element that holds a bit position and a bit length, both required
 * unsigned values. Instances come from values, from the element's attributes through XmlConvert,
 * or from Clone. WriteInstanceToXml always writes both attributes in the same culture-independent
 * format that the reader parses.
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
    public class ProcessAddress
      : AbstractBaseElement
      , IProcessAddress
    {
        #region Attributes

        /// <summary/>
        private uint bitPosition;

        /// <summary/>
        private uint bitLength;

        #endregion
        #region Properties

        /// <summary/>
        public uint BitPosition
        {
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
        public uint BitLength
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
        public ProcessAddress(ResourceManager resourceManager,
                              String nodeId,
                              uint bitPosition,
                              uint bitLength)
          : base(resourceManager, nodeId)
        {
            this.bitPosition = bitPosition;
            this.bitLength = bitLength;
        }

        /// <summary/>
        public ProcessAddress(ResourceManager resourceManager,
                              XmlReader xmlReader)
          : base(resourceManager, xmlReader)
        {
            // Each attribute is checked only for null: an empty value reaches XmlConvert.ToUInt32
            // and throws FormatException, which the catch does not handle.
            try
            {
                String processInstanceString = xmlReader.GetAttribute("bitPosition");

                if (processInstanceString == null)
                {
                    throw new System.ArgumentNullException("bitPosition");
                }

                // Parsing is culture-independent, for example "16" gives 16, and a value above
                // 4294967295 throws OverflowException.
                this.bitPosition = System.Xml.XmlConvert.ToUInt32(processInstanceString);

                processInstanceString = xmlReader.GetAttribute("bitLength");

                if (processInstanceString == null)
                {
                    throw new System.ArgumentNullException("bitLength");
                }

                this.bitLength = System.Xml.XmlConvert.ToUInt32(processInstanceString);
            }
            catch (System.ArgumentNullException exception)
            {               
                // Logged and not rethrown, so the object is still built: a missing bitPosition
                // leaves both fields 0, and a missing bitLength leaves only bitLength 0 after
                // bitPosition has been parsed.
                TraceWrapper.WriteMessageToLog(traceSource, null, "ArgumentNullException", exception.Message, System.Diagnostics.TraceEventType.Error);
            }
        }

        /// <summary/>
        public ProcessAddress(ProcessAddress processAddress)
          : base(processAddress)
        {
            // Both values are plain uints, so the copy shares nothing with the source.
            this.bitPosition = processAddress.BitPosition;
            this.bitLength = processAddress.BitLength;           
        }
        #endregion
        #region Methods
        /// <summary/>
        public override Object Clone()
        {
            return new ProcessAddress(this);
        }

        /// <summary/>
        public override void WriteInstanceToXml(XmlWriter xmlWriter)
        {
            if (xmlWriter == null)
            {
                TraceWrapper.WriteMessageToLog(traceSource, resourceManager, "ArgumentNullException.XmlWriter", System.Diagnostics.TraceEventType.Error);
                throw new System.ArgumentNullException("xmlWriter");
            }

            xmlWriter.WriteStartElement("ProcessAddress");
            base.WriteBaseAttributes(xmlWriter);
            // Both attributes are always written, so a field left at its default on read is
            // written as "0".
            xmlWriter.WriteAttributeString("bitPosition", System.Xml.XmlConvert.ToString(this.bitPosition));
            xmlWriter.WriteAttributeString("bitLength", System.Xml.XmlConvert.ToString(this.bitLength));
            xmlWriter.WriteEndElement();
        }
        #endregion
    }
}
