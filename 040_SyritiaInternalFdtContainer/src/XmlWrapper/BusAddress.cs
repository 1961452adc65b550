using System;
using System.Resources;
using System.Xml;
using Syritia.Fdt.Container.XmlWrapper;
using Syritia.Fdt.Container;

namespace Syritia.Internal.Fdt.Container.XmlWrapper
{
	/// <summary>
	/// Bus Addresses are children of an BusAddressList.
	/// They can address different slaves on a bus.
	/// The values are written in a attribute.
	/// </summary>
    [Serializable]
    public class BusAddress : AbstractBaseElement, IBusAddress, ICloneable
    {
        #region Properties
        private readonly string busAddressValue;
        public string BusAddressValue
        {
            get { return busAddressValue; }
        }
        #endregion Properties

        #region Constructors
        /// <summary>
        /// A bus address without a node id.
        /// </summary>
        public BusAddress(ResourceManager resourceManager, string busAddress)
            : this(resourceManager, busAddress, null)
        {
        }

        /// <summary>
        /// Construktor for instanziation from program.
        /// </summary>
        /// <param name="resourceManager">Resources with strings for error log.</param>
        /// <param name="busAddress">String with bus address value.</param>
        public BusAddress(ResourceManager resourceManager, string busAddress, string nodeId)
			: base(resourceManager, nodeId)
		{
            this.busAddressValue = busAddress;
        }

		/// <summary>
		/// Construktor for instanziation from deserialization
		/// </summary>
		/// <param name="xmlReader">XmlReader that delivers the data to create this instance.</param>
        public BusAddress(ResourceManager resourceManager, XmlReader xmlReader)
			: base(resourceManager, xmlReader) 
        {
		    try 
            {
                // The attribute is looked up by its prefixed name, so it is found only when the
                // input uses exactly the prefix "fdt".
                this.busAddressValue = xmlReader.GetAttribute("fdt:busAddress");

                if (this.busAddressValue == null) 
                {
                    // A missing attribute is only logged by the catch below. The object is still
                    // built, with BusAddressValue null.
                    throw new ArgumentNullException("busAddress");
                }

            } 
            catch (ArgumentNullException nullExc) 
            {
                Syritia.Fdt.Container.TraceWrapper.WriteMessageToLog(traceSource, this.resourceManager, "ArgumentNullException", nullExc.Message, System.Diagnostics.TraceEventType.Error);
            }
		}

		/// <summary>
		/// Copy constructor
		/// </summary>
		/// <param name="busAddress">The object to copy.</param>
        public BusAddress(BusAddress busAddress)
            : base(busAddress)
        {
			busAddressValue = GetClonedString(busAddress.BusAddressValue);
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
            return new BusAddress(this);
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
				Syritia.Fdt.Container.TraceWrapper.WriteMessageToLog(traceSource, resourceManager, "ArgumentNullException.XmlWriter", System.Diagnostics.TraceEventType.Error);
				throw new ArgumentNullException("xmlWriter");
			}

			xmlWriter.WriteStartElement("BusAddress");
            WriteBaseAttributes(xmlWriter, false);
            // Writes the fdt prefix and its namespace explicitly, so the written name matches what
            // the reading constructor looks up.
            xmlWriter.WriteAttributeString("fdt", "busAddress", "x-schema:FDTDataTypesSchema.xml", busAddressValue);
            xmlWriter.WriteEndElement();
        }
        #endregion IXmlWritable implementation
        #endregion Interface implementations
    }
}
