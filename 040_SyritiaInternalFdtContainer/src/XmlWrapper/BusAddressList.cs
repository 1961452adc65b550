using System;
using System.Collections.Generic;
using System.Resources;
using System.Xml;
using Syritia.Fdt.Container.XmlWrapper;
using Syritia.Fdt.Container;

namespace Syritia.Internal.Fdt.Container.XmlWrapper
{
    /// <summary>
    /// BusAddressList is a list of bus addresses.
    /// </summary>
    [Serializable]
    public class BusAddressList : AbstractBaseElement, IBusAddressList, ICloneable
    {
        #region Fields

        #endregion Fields

        #region Properties
        private readonly IList<IBusAddress> busAddresses;
        public IList<IBusAddress> BusAddresses
        {
            get { return busAddresses; }
        }
        #endregion Properties

        #region Constructors

        /// <summary>
        /// Construktor for instanziation from program.
        /// </summary>
		public BusAddressList(ResourceManager resourceManager, string nodeId)
			: base(resourceManager, nodeId)
		{
            this.busAddresses = new List<IBusAddress>();
        }

        /// <summary>
        /// Constructor for instanztiation from deserialization
        /// </summary>
        /// <param name="resourceManager">Resources with strings for error log.</param>
        /// <param name="xmlReader">reader that delivers the data to create this instance. </param>
        public BusAddressList(ResourceManager resourceManager, XmlReader xmlReader)
            : base(resourceManager, xmlReader)
        {
            try
            {
                this.busAddresses = new List<IBusAddress>();
                XmlReader helpReader = xmlReader.ReadSubtree();
                while (helpReader.Read())
                {
                    // The check uses the outer reader, not helpReader. This still works because
                    // the subtree reader moves the outer reader along with it.
                    if (xmlReader.NodeType == XmlNodeType.Element && xmlReader.Name == "BusAddress")
                    {
                        // BusAddress reads only attributes, so the reader stays where it is and
                        // the loop carries on to the next node.
                        this.busAddresses.Add(new BusAddress(this.resourceManager, xmlReader));
                    }
                }
                helpReader.Close();
            }
            catch (ArgumentNullException nullExc)
            {
                Syritia.Fdt.Container.TraceWrapper.WriteMessageToLog(traceSource, this.resourceManager, "ArgumentNullException", nullExc.Message, System.Diagnostics.TraceEventType.Error);
            }
        }

        /// <summary>
        /// Copy constructor
        /// </summary>
        /// <param name="busAddressList">Object to copy. </param>
        public BusAddressList(BusAddressList busAddressList)
            : base(busAddressList)
        {
            // Makes a new list but shares the BusAddress objects with the source.
            this.busAddresses = new List<IBusAddress>(busAddressList.BusAddresses);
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
            return new BusAddressList(this);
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

			xmlWriter.WriteStartElement("BusAddressList");
            WriteBaseAttributes(xmlWriter, false);
            // Each entry is cast to BusAddress, so any other IBusAddress put into the list throws
            // an InvalidCastException here.
            foreach (BusAddress busAddress in this.busAddresses)
            {
                busAddress.WriteInstanceToXml(xmlWriter);
            }
            xmlWriter.WriteEndElement();
        }
        #endregion IXmlWritable implementation
        #endregion Interface implementations
    }
}
