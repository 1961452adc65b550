using System;
using System.Resources;
using System.Xml;
using Syritia.Fdt.Container;
using Syritia.Fdt.Container.XmlWrapper;

namespace Syritia.Internal.Fdt.Container.XmlWrapper
{
	/// <summary>
	/// Container for the IQ command datapacket
	/// </summary>
    [Serializable]
    public class CommandParameters : AbstractBaseElement, ICommandParameters, ICloneable
    {
        #region Properties

        #region binData
		/// <summary>
		/// Gets the binary data of the data packet including index only range!
		/// </summary>
        /// <value>The binary data.</value>
        private byte[] binData;
        public byte[] BinData
        {
            get
			{
				TraceWrapper.WriteMessageToLogDebug(traceSource, this.resourceManager, "Property.BinData.Get", System.Diagnostics.TraceEventType.Verbose);
				return this.binData;
			}
		}
        #endregion binData

        #region byteLength
        /// <summary>
		/// Gets the byte length of the data section of PDI.
		/// </summary>
        private uint byteLength;
        public uint ByteLength
        {
			get
			{
				TraceWrapper.WriteMessageToLogDebug(traceSource, this.resourceManager, "Property.ByteLength.Get", System.Diagnostics.TraceEventType.Verbose);
				return this.byteLength;
			}
		}
        #endregion byteLength
        #endregion Properties

        #region Constructors
		/// <summary>
		/// Construktor for instanziation from program.
		/// </summary>
        public CommandParameters(ResourceManager resourceManager, String nodeId, byte[] binData, uint byteLength)
			: base(resourceManager, nodeId)
		{
			try
			{
                this.binData = binData;
				this.byteLength = byteLength;

				// ByteLength must be 0 to 255. A larger value is still stored, and the error is
				// only logged.
				if (this.byteLength > Byte.MaxValue)
				{
					throw new ArgumentNullException("byteLength");
				}
            }
            catch (ArgumentNullException nullExc)
            {
                TraceWrapper.WriteMessageToLog(traceSource, this.resourceManager, "ArgumentException.OutOfRange", nullExc.Message,System.Diagnostics.TraceEventType.Error);
            }
        }

        /// <summary>
        /// Builds the element without binary data, so BinData is null.
        /// </summary>
        public CommandParameters(ResourceManager resourceManager, String nodeId, uint byteLength)
            : this(resourceManager, nodeId, null, byteLength)
        {
        }

		/// <summary>
		/// Construktor for instanziation from deserialization
		/// </summary>
		/// <param name="xmlReader">XmlReader that delivers the data to create this instance.</param>
        public CommandParameters(ResourceManager resourceManager, XmlReader xmlReader)
            : base(resourceManager, xmlReader)
        {
            // binData is looked up by local name and namespace, so any prefix is accepted when
            // reading. It is optional; without it BinData stays null.
            String xmlAttributeValue = xmlReader.GetAttribute("binData", "x-schema:FDTDataTypesSchema.xml");
            if (!String.IsNullOrEmpty(xmlAttributeValue))
            {
                this.binData = XmlConvertAdvanced.ToByteArray(xmlAttributeValue);
            }

            xmlAttributeValue = xmlReader.GetAttribute("byteLength");

            if (String.IsNullOrEmpty(xmlAttributeValue)) 
            {
                // Unlike the program constructor, this one has no catch. A missing or too large
                // byteLength throws to the caller.
                throw new ArgumentNullException("byteLength");
            }

            this.byteLength = XmlConvert.ToUInt32(xmlAttributeValue);
            if (this.byteLength > Byte.MaxValue) 
            {
                throw new ArgumentNullException("byteLength");
            }
        }

		/// <summary>
		/// Copy constructor
		/// </summary>
		/// <param name="commandParameters">Is7FdtCommandParameters object to copy.</param>
        public CommandParameters(CommandParameters commandParameters)
            : base(commandParameters)
        {
            this.byteLength = commandParameters.byteLength;
            // Copies the bytes into a new array, so the clone never shares the buffer with the
            // source.
            if (commandParameters.binData != null)
            {
                this.binData = new Byte[commandParameters.BinData.Length];
                for (int idx = 0; idx < commandParameters.BinData.Length; idx++)
                {
                    this.binData[idx] = commandParameters.BinData[idx];
                }
            }
        }
        #endregion Constructors

        #region Interface implementations
        #region ICloneable implementation
		/// <summary>
		/// Returns a clone of this instance.
		/// </summary>
		/// <returns>The clone.</returns>
		public override object Clone()
        {
            return new CommandParameters(this);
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

			xmlWriter.WriteStartElement("CommandParameters");
			base.WriteBaseAttributes(xmlWriter, true);
            // binData is written only when present, which matches the optional read above.
            // byteLength is always written.
            if (binData != null)
            {
                xmlWriter.WriteAttributeString("fdt", "binData", "x-schema:FDTDataTypesSchema.xml", XmlConvertAdvanced.ToString(this.binData));
            }
            xmlWriter.WriteAttributeString("byteLength", XmlConvert.ToString(this.byteLength));
			xmlWriter.WriteEndElement();
		}
        #endregion IXmlWritable implementation
        #endregion Interface implementations
    }

}
