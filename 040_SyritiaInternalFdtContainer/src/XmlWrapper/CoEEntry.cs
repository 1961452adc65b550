using System;
using System.Xml;
using System.Resources;
using Syritia.Fdt.Container;
using Syritia.Fdt.Container.XmlWrapper;

namespace Syritia.Internal.Fdt.Container.XmlWrapper
{
    /// <summary>
    /// Container for a Communication over EtherCAT (CoE) index entry. Address (2 bytes) and offset of the entry (bits).
    /// </summary>
    [Serializable]
	public class CoEEntry : AbstractBaseElement, ICoEEntry, ICloneable
	{
		#region Properties

	#region odIndex
        /// <summary>
		/// Gets the object dictionary index.
		/// </summary>
        /// <value>The object dictionary index.</value>
        private uint odIndex;
		public uint OdIndex
		{
			get 
			{
				TraceWrapper.WriteMessageToLogDebug(traceSource, this.resourceManager, "Property.OdIndex.Get", System.Diagnostics.TraceEventType.Verbose);
				return this.odIndex;
			}
		}
	#endregion odIndex

	#region odSubIndex
        /// <summary>
		/// Gets the object dictionary sub index.
		/// </summary>
        /// <value>The object dictionary sub index.</value>
        private uint odSubIndex;
		public uint OdSubIndex
		{
			get
			{
				TraceWrapper.WriteMessageToLogDebug(traceSource, this.resourceManager, "Property.OdSubIndex.Get", System.Diagnostics.TraceEventType.Verbose);
				return this.odSubIndex;
			}
		}
	#endregion odSubIndex

		#region bitPosition
        /// <summary>
		/// Gets the bit position of the parameter within the data section of PDI.
		/// </summary>
        /// <value>The bit position.</value>
        private uint bitPosition;
		public uint BitPosition
		{
			get
			{
				TraceWrapper.WriteMessageToLogDebug(traceSource, this.resourceManager, "Property.BitPosition.Get", System.Diagnostics.TraceEventType.Verbose);
				return this.bitPosition;
			}
		}
	#endregion bitPosition
		
		#endregion Properties

        #region Constructors
		/// <summary>
        /// Construktor for instanziation from program.
		/// </summary>
        public CoEEntry(ResourceManager resourceManager,  uint odIndex, uint odSubIndex, uint bitPosition)
			: base(resourceManager, "")
		{
			// Limits are checked after each value is stored, so a value that is out of range is
			// kept. The catch only logs it, and no exception reaches the caller.
			try
			{
				this.odIndex = odIndex;

				// OdIndex must fit in 16 bits (0 to 65535), and OdSubIndex in 8 bits (0 to 255).
				if (this.odIndex > UInt16.MaxValue)
				{
					// ArgumentNullException is thrown here only so that the catch below handles
					// it. The log entry names an out-of-range error.
					throw new ArgumentNullException("odIndex");
				}

				this.odSubIndex = odSubIndex;

				if (this.odSubIndex > Byte.MaxValue)
				{
					throw new ArgumentNullException("odSubIndex");
				}

				this.bitPosition = bitPosition;

				// A uint can never be greater than UInt32.MaxValue, so this check never fails.
				if (this.bitPosition > UInt32.MaxValue)
				{
					throw new ArgumentNullException("bitPosition");
				}
			}
			catch (ArgumentNullException nullExc)
			{
				TraceWrapper.WriteMessageToLog(traceSource, this.resourceManager, "ArgumentException.OutOfRange", nullExc.Message,System.Diagnostics.TraceEventType.Error);
			}
		}

		/// <summary>
		/// Construktor for instanziation from deserialization
		/// </summary>
		/// <param name="xmlReader">XmlReader that delivers the data to create this instance.</param>
		public CoEEntry(ResourceManager resourceManager, XmlReader xmlReader)
            : base(resourceManager, xmlReader)
		{
            try
            {
                String xmlAttributeValue = xmlReader.GetAttribute("odIndex");

                if (String.IsNullOrEmpty(xmlAttributeValue))
                {
                    throw new ArgumentNullException("odIndex");
                }

			    // XmlConvert throws FormatException or OverflowException for bad text. Neither is
			    // caught here, so they reach the caller.
			    this.odIndex = XmlConvert.ToUInt32(xmlAttributeValue);

                if (this.odIndex > UInt16.MaxValue)
                {
                    throw new ArgumentNullException("odIndex");
                }

			    xmlAttributeValue = xmlReader.GetAttribute("odSubIndex");

			    if (String.IsNullOrEmpty(xmlAttributeValue)) 
                {
                    throw new ArgumentNullException("odSubIndex");
                }

                this.odSubIndex = XmlConvert.ToUInt32(xmlAttributeValue);

                if (this.odSubIndex > Byte.MaxValue)
                {
                    throw new ArgumentNullException("odSubIndex");
                }

			    xmlAttributeValue = xmlReader.GetAttribute("fdt:bitPosition");

			    if (String.IsNullOrEmpty(xmlAttributeValue)) 
                {
                    throw new ArgumentNullException("fdt:bitPosition");
                }

			    this.bitPosition = XmlConvert.ToUInt32(xmlAttributeValue);
			} 
            catch (ArgumentNullException nullExc) 
            {
                // The log entry is written with a null resource manager, unlike every other log
                // call in this class.
                Syritia.Fdt.Container.TraceWrapper.WriteMessageToLog(traceSource, null, "ArgumentNullException", nullExc.Message,System.Diagnostics.TraceEventType.Error);
            }
        }

		/// <summary>
		/// Copy constructor
		/// </summary>
		/// <param name="coEEntry">The object to copy.</param>
        public CoEEntry(CoEEntry coEEntry)
            : base(coEEntry)
        {
			this.odIndex = coEEntry.odIndex;
			this.odSubIndex = coEEntry.odSubIndex;
			this.bitPosition = coEEntry.BitPosition;
        }
        #endregion Constructors

        #region Interface implementations
        #region ICloneable implementation
		/// <summary>
		/// Returns a clone of this instance.
		/// </summary>
		/// <returns>The clone</returns>
		public override object Clone()
        {
            return new CoEEntry(this);
        }
        #endregion ICloneable implementation

		#region IXmlWritable implementation
		/// <summary>
		/// Writes the content of this instance to the XML file.
		/// </summary>
		/// <param name="xmlWriter">XmlWriter to use for writing this instance.</param>
        public override void WriteInstanceToXml(XmlWriter xmlWriter)
		{
			if (xmlWriter == null)
			{
				TraceWrapper.WriteMessageToLog(traceSource, resourceManager, "ArgumentNullException.XmlWriter", System.Diagnostics.TraceEventType.Error);
				throw new ArgumentNullException("xmlWriter");
			}

			xmlWriter.WriteStartElement("CoEEntry");
			base.WriteBaseAttributes(xmlWriter);
			xmlWriter.WriteAttributeString("odIndex", XmlConvert.ToString(this.odIndex));
			xmlWriter.WriteAttributeString("odSubIndex", XmlConvert.ToString(this.odSubIndex));
            // The prefix and local name are written separately, with the namespace taken from the
            // "fdt" prefix in scope, so it matches the reading constructor's lookup of "fdt:bitPosition".
            xmlWriter.WriteAttributeString("fdt", "bitPosition", null, XmlConvert.ToString(this.bitPosition));
			xmlWriter.WriteEndElement();
		}
        #endregion IXmlWritable implementation
        #endregion Interface implementations
    }
}
