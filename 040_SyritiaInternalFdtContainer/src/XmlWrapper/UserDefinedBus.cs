using System;
using System.Xml;
using System.Diagnostics;
using System.Resources;
using Syritia.Fdt.Container;

namespace Syritia.Internal.Fdt.Container.XmlWrapper
{
    /// <summary>
    /// Defines the user defined bus.
    /// </summary>
    [Serializable]
    public class UserDefinedBus : AbstractBaseElement, Syritia.Fdt.Container.XmlWrapper.IUserDefinedBus
    {
        #region Private class attributes

        /// <summary>
        /// Holds the Interbus address; null when the bus was built for IO-Link or read from XML
        /// without an "interbus:Address" element.
        /// </summary>
        private Syritia.Fdt.Container.XmlWrapper.IInterbusAddress interbusAddress;

        /// <summary>
        /// Holds the IO-Link address; null unless set by the IO-Link constructor, the setter or an
        /// "iolink:Address" element in the XML.
        /// </summary>
        private Syritia.Fdt.Container.XmlWrapper.IIOLinkAddress ioLinkAddress;

        /// <summary>
        /// Has no setter, so only the XML constructor or the copy constructor can fill this list;
        /// every other instance keeps it null.
        /// </summary>
        private Syritia.Fdt.Container.XmlWrapper.IProfinetDeviceList profinetDeviceList;

        #endregion

        #region Class properties 

        /// <summary>
        /// Defines the InterbusAddress property.
        /// </summary>
        public Syritia.Fdt.Container.XmlWrapper.IInterbusAddress InterbusAddress
        {
            get
            {
                TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.InterbusAddress.Get", TraceEventType.Verbose);
                return this.interbusAddress;
            }

            set
            {
                TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.InterbusAddress.Set", TraceEventType.Verbose);
                this.interbusAddress = value;
            }
        }

        /// <summary>
        /// Defines the IOLinkAddress property.
        /// </summary>
        public Syritia.Fdt.Container.XmlWrapper.IIOLinkAddress IOLinkAddress
        {
            get
            {
                TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.IoLinkAddress.Get", TraceEventType.Verbose);
                return this.ioLinkAddress;
            }

            set
            {
                TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.IoLinkAddress.Set", TraceEventType.Verbose);
                this.ioLinkAddress = value;
            }
        }

        /// <summary>
        /// Defines the ProfinetDeviceList property.
        /// </summary>
        public Syritia.Fdt.Container.XmlWrapper.IProfinetDeviceList ProfinetDeviceList
        {
            get
            {
                TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.ProfinetDeviceList.Get", TraceEventType.Verbose);
                return this.profinetDeviceList;
            }
        }

        #endregion

        #region Constructor

        /// <summary>
        /// Constructor needed for Interbus user defined bus.
        /// </summary>
        /// <param name="resourceManager">The resource manager to read the messages out of the resource file.</param>
        /// <param name="nodeId">The XPath to unambiguous identification of each node in the node tree.</param>
        /// <param name="interbusAddress">Provides a structure to communicate address information through the communication hierarchy.</param>
        public UserDefinedBus(ResourceManager resourceManager, string nodeId, Syritia.Fdt.Container.XmlWrapper.IInterbusAddress interbusAddress)
            : base(resourceManager, nodeId)
        {
            // Only the Interbus address is set here, so the IO-Link address and the device list
            // stay null and are skipped when writing.
            this.interbusAddress = interbusAddress;
        }

        /// <summary>
        /// Constructor needed for IO-Link user defined bus.
        /// </summary>
        /// <param name="resourceManager">The resource manager to read the messages out of the resource file.</param> 
        /// <param name="nodeId">The XPath to unambiguous identification of each node in the node tree.</param>
        /// <param name="ioLinkAddress">Provides a structure to communicate address information through the communication hierarchy.</param>
        public UserDefinedBus(ResourceManager resourceManager, string nodeId, Syritia.Fdt.Container.XmlWrapper.IIOLinkAddress ioLinkAddress)
            : base (resourceManager, nodeId)
        {
            // Only the IO-Link address is set here, so ToString returns just the IO-Link text with
            // no leading separator.
            this.ioLinkAddress = ioLinkAddress;
        }

        /// <summary>
        /// Constructor for initialize a instance with data from a XmlReader.
        /// </summary>
        /// <param name="resourceManager">The resource manager to read the messages out of the resource file.</param>
        /// <param name="xmlReader">The Xml reader to read the Xml file.</param>
        public UserDefinedBus(ResourceManager resourceManager, XmlReader xmlReader)
            : base(resourceManager, xmlReader)
        {
            //Creat a subtree with all child nodes.
            XmlReader xmlSubTreeReader = xmlReader.ReadSubtree();

            //Read the values of all child nodes.
            while (xmlSubTreeReader.Read())
            {
                // The node type and name are read from the outer reader, which sits on the same
                // node as the subtree reader while the subtree is being read.
                if (xmlReader.NodeType == XmlNodeType.Element)
                {
                    switch (xmlReader.Name)
                    {
                        // If the same element appears twice, the later one replaces the earlier
                        // one, so only the last address of each kind is kept.
                        case "interbus:Address":
                            this.interbusAddress = new InterbusAddress(this.resourceManager, xmlReader);
                            break;

                        case "iolink:Address":
                            this.ioLinkAddress = new IOLinkAddress(this.resourceManager, xmlReader);
                            break;

                        case "pnio:DeviceList":
                            this.profinetDeviceList = new ProfinetDeviceList(this.resourceManager, xmlReader);
                            break;

                        // Unknown child elements are skipped without error, so they are lost when
                        // the object is written back to XML.
                        default:
                            break;
                    }
                }
            }

            //Close subtree reader.
            xmlSubTreeReader.Close();
        }

        /// <summary>
        /// Copy Constructor.
        /// </summary>
        /// <param name="userDefinedBus">The IUserDefinedBus.</param>
        public UserDefinedBus(UserDefinedBus userDefinedBus)
            : base(userDefinedBus)
        {
            // Each part is cloned only when present, so a null part in the source stays null in
            // the copy instead of throwing.
            if (userDefinedBus.InterbusAddress != null)
            {
                this.interbusAddress = userDefinedBus.InterbusAddress.Clone() as Syritia.Fdt.Container.XmlWrapper.IInterbusAddress;
            }

            if (userDefinedBus.IOLinkAddress != null)
            {
                this.ioLinkAddress = userDefinedBus.IOLinkAddress.Clone() as Syritia.Fdt.Container.XmlWrapper.IIOLinkAddress;
            }

            if (userDefinedBus.ProfinetDeviceList != null)
            {
                this.profinetDeviceList = userDefinedBus.ProfinetDeviceList.Clone() as Syritia.Fdt.Container.XmlWrapper.IProfinetDeviceList;
            }
        }

        #endregion

        #region IClonable implementation

        /// <summary>
        /// Method for implement the clonable interface and create a copy instance of this class.
        /// </summary>
        /// <returns>The clone instance of <see cref="IUserDefinedBus"/>.</returns>
        public override object Clone()
        {
            return new UserDefinedBus(this);
        }

        #endregion
        #region IWriteToXml implementation

        /// <summary>
        /// Write the element UserDefinedBus of any instance to the file, is defined by the xmlWriter.
        /// </summary>
        /// <param name="xmlWriter">The xml writer to write the Xml file.</param>
        /// <exception cref="ArgumentNullException">xmlWriter is null.</exception>
        public override void WriteInstanceToXml(XmlWriter xmlWriter)
        {
            //Parameter null check.
            if (xmlWriter == null)
            {
                TraceWrapper.WriteMessageToLog(traceSource, resourceManager, "ArgumentNullException.XmlWriter", TraceEventType.Error);
                throw new ArgumentNullException("xmlWriter");
            }

            //Write each child node and its values to the file, is defined by the xmlWriter. 
            xmlWriter.WriteStartElement("UserDefinedBus");
            // Base attributes must be written right after the start element and before any child
            // element, because XmlWriter only accepts attributes at that point.
            base.WriteBaseAttributes(xmlWriter);

            // Children are written in a fixed order (Interbus, IO-Link, device list), whatever
            // their order was in the source XML.
            if (this.interbusAddress != null)
            {
                this.interbusAddress.WriteInstanceToXml(xmlWriter);
            }

            if (this.ioLinkAddress != null)
            {
                this.ioLinkAddress.WriteInstanceToXml(xmlWriter);
            }

            if (this.profinetDeviceList != null)
            {
                this.profinetDeviceList.WriteInstanceToXml(xmlWriter);
            }

            xmlWriter.WriteEndElement();
        }

        #endregion

        /// <summary>
        /// Returns a string that represents the current object.
        /// </summary>
        /// <returns>A string that represents the current object.</returns>
        public override string ToString()
        {
            // Combines the addresses as "interbus:iolink" when both are set, or gives just one of
            // them; it is empty when neither is set. The device list is never part of the text.
            string displayAddress = string.Empty;

            if (this.interbusAddress != null)
            {
                displayAddress = this.interbusAddress.ToString();
            }

            if (this.ioLinkAddress != null)
            {
                // The separator is added only after a non-empty Interbus text, so an IO-Link-only
                // bus has no leading colon.
                if (!string.IsNullOrEmpty(displayAddress))
                {
                    displayAddress += ":";
                }

                displayAddress += this.ioLinkAddress.ToString();
            }

            return displayAddress;
        }
    }
}
