/*
 * Holds a bit position and an index, both unsigned 32-bit values, read from and written to the
 * fdt:bitPosition and fdt:index attributes of a TxPdoRef element. It can be built from values,
 * from an XmlReader on that element, or as a copy for Clone.
 */
namespace Syritia.Internal.Fdt.Container.XmlWrapper
{
	using Syritia.Fdt.Container;
	using Syritia.Fdt.Container.XmlWrapper;
	using System;
	using System.Diagnostics;
	using System.Resources;
	using System.Xml;

	/// <summary>
	/// Implementation of the infrastructure (is part of infrastructure) level and document element level interface ITxPdoRef.
	/// </summary>
	[Serializable]
	public class TxPdoRef: AbstractBaseElement, ITxPdoRef
	{
		#region Properties

		private uint bitPosition;
	
		public uint BitPosition
		{
			get
			{ 
				TraceWrapper.WriteMessageToLogDebug(AbstractBaseElement.traceSource, this.resourceManager, "Property.BitPosition.Get", TraceEventType.Verbose);
				return this.bitPosition; 
			}
		}

		private uint index;

		public uint Index
		{
			get
			{ 
				TraceWrapper.WriteMessageToLogDebug(AbstractBaseElement.traceSource, this.resourceManager, "Property.Index.Get", TraceEventType.Verbose);
				return this.index; 
			}
		}
		#endregion

		#region Constructors
		public TxPdoRef(ResourceManager resourceManager, string nodeId, uint bitPosition, uint index): 
			base(resourceManager, nodeId)
		{
			this.bitPosition = bitPosition;
			this.index = index;
		}

        /// <summary>
        /// Constructor for reading the instance from a given XmlReader
        /// </summary>
		public TxPdoRef(ResourceManager resourceManager, XmlReader xmlReader):
			base(resourceManager, xmlReader)
		{
			try
			{
				// A missing bitPosition stops the read before index is looked at, so both stay 0
				// and the catch below logs the exception.
				string unsignedIntAsString = xmlReader.GetAttribute("fdt:bitPosition");
				
				if (unsignedIntAsString == null)
				{
					throw new ArgumentNullException("fdt:bitPosition");
				}
				// XmlConvert throws for text that is not a whole number from 0 to 4294967295, and
				// that exception is not handled here.
				this.bitPosition = XmlConvert.ToUInt32(unsignedIntAsString);

				unsignedIntAsString = xmlReader.GetAttribute("fdt:index");

				if (unsignedIntAsString == null)
				{
					throw new ArgumentNullException("fdt:index");
				}
				this.index = XmlConvert.ToUInt32(unsignedIntAsString);
			}
			catch (ArgumentNullException argumentNullException)
			{
				// Logged with no resource manager, unlike the other log calls in this class.
				TraceWrapper.WriteMessageToLog(AbstractBaseElement.traceSource, null, "ArgumentNullException", argumentNullException.Message, TraceEventType.Error);
			}
		}
		#endregion

		#region Copy Constructors
		public TxPdoRef(TxPdoRef txPdoRef): 
			base(txPdoRef)
		{
			this.bitPosition = txPdoRef.BitPosition;
			this.index = txPdoRef.Index;
		}
		#endregion

		#region Clone
		public override object Clone()
		{
			return new TxPdoRef(this);
		}
		#endregion

		#region WriteInstanceToXml
        public override void WriteInstanceToXml(System.Xml.XmlWriter xmlWriter)
		{
			if (xmlWriter == null)
			{
				TraceWrapper.WriteMessageToLog(AbstractBaseElement.traceSource, this.resourceManager, "ArgumentNullException.XmlWriter", TraceEventType.Error);
				throw new ArgumentNullException("xmlWriter");
			}

			xmlWriter.WriteStartElement("TxPdoRef");
			WriteBaseAttributes(xmlWriter);

			// The attributes use the fdt prefix bound to the data types schema name, matching the
			// fdt: names the reading constructor asks for; bitPosition 8 is written as
			// fdt:bitPosition="8".
			xmlWriter.WriteAttributeString("fdt", "bitPosition", "x-schema:FDTDataTypesSchema.xml", XmlConvert.ToString(this.bitPosition));
			xmlWriter.WriteAttributeString("fdt", "index", "x-schema:FDTDataTypesSchema.xml", XmlConvert.ToString(this.index));

			xmlWriter.WriteEndElement();
		}
		#endregion
	}
}
