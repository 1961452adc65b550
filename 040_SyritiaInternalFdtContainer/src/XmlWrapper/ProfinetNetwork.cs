using System;
using System.Resources;
using System.Xml;
using Syritia.Fdt.Container;
using Syritia.Fdt.Container.XmlWrapper;

namespace Syritia.Internal.Fdt.Container.XmlWrapper
{
    /// <summary>
    /// Represents a Network node in the Profinet parameter set.
    /// </summary>
    [Serializable]
    public class ProfinetNetwork : AbstractBaseElement, IProfinetNetwork
    {
        private          string nameOfStation;
        private          bool dynIpAddress;
        private          string ipAddress;
        private          string ipSubnetMask;
        private          string ipDefaultGateway;
        private          bool extAddrSupported;
        private          string macAddress;

        /// <summary>
        /// Gets or sets network name of station. Non-optional attribute.
        /// This attribute is of data type String.
        /// </summary>
        public string NameOfStation
        {
            set
            {
                nameOfStation = value;
            }
            get
            {
                return nameOfStation;
            }
        }

        /// <summary>
        /// Gets or sets boolean value for dynamic IP Address.
        /// </summary>
        public bool DynIpAddress
        {
            set
            {
                dynIpAddress = value;
            }
            get
            {
                return dynIpAddress;
            }
        }

        /// <summary>
        /// Gets or sets network IP address. Non-optional attribute.
        /// This attribute is of data type String.
        /// </summary>
        public string IpAddress
        {
            set
            {
                ipAddress = value;
            }
            get
            {
                return ipAddress;
            }
        }

        /// <summary>
        /// Gets or sets network IP subnet mask. Non-optional attribute.
        /// This attribute is of data type String.
        /// </summary>
        public string IpSubnetMask
        {
            set
            {
                ipSubnetMask = value;
            }
            get
            {
                return ipSubnetMask;
            }
        }

        /// <summary>
        /// Gets or sets IP default Gateway. Non-optional attribute.
        /// This attribute is of data type String.
        /// </summary>
        public string IpDefaultGateway
        {
            set
            {
                ipDefaultGateway = value;
            }
            get
            {
                return ipDefaultGateway;
            }
        }

        /// <summary>
        /// Gets or sets the ExtAddrSupported. True if device supports TLV encoding for subnet settings
        /// and PROFIBUS communication. False if the address is saved in the internal non-TLV address information. Non-optional attribute.
        /// This attribute is of data type Boolean.
        /// </summary>
        public bool ExtAddrSupported
        {
            set
            {
                extAddrSupported = value;
            }
            get
            {
                return extAddrSupported;
            }
        }

        /// <summary>
        /// Gets or sets network MAC address. Optional attribute.
        /// This attribute is of data type String.
        /// </summary>
        public string MacAddress
        {
            set
            {
                macAddress = value;
            }
            get
            {
                return macAddress;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ProfinetNetwork"/>
        /// class from an <see cref="XmlReader"/> position on an element.
        /// </summary>
        /// <param name="resourceManager">A <see cref="ResourceManager"/> object
        /// to use.</param>
        /// <param name="xmlReader">The <see cref="XmlReader"/> element to read.</param>
        public ProfinetNetwork(ResourceManager resourceManager, XmlReader xmlReader)
            : base(resourceManager, xmlReader)
        {
            try
            {
                // Every attribute except macAddress is required; parsing stops at the first
                // missing one and leaves the rest at null or false.
                this.nameOfStation = xmlReader.GetAttribute("nameOfStation");
                if (string.IsNullOrEmpty(this.nameOfStation))
                    throw new ArgumentNullException("nameOfStation");

                string tempString = xmlReader.GetAttribute("dynIpAddress");
                if (string.IsNullOrEmpty(tempString))
                    throw new ArgumentNullException("dynIpAddress");
                // XmlConvert.ToBoolean accepts "true", "false", "1" and "0" and throws
                // FormatException on anything else; that exception is not caught here.
                this.dynIpAddress = XmlConvert.ToBoolean(tempString);

                this.ipAddress = xmlReader.GetAttribute("ipAddress");
                if (string.IsNullOrEmpty(this.ipAddress))
                    throw new ArgumentNullException("ipAddress");

                this.ipSubnetMask = xmlReader.GetAttribute("ipSubnetMask");
                if (string.IsNullOrEmpty(this.ipSubnetMask))
                    throw new ArgumentNullException("ipSubnetMast");

                this.ipDefaultGateway = xmlReader.GetAttribute("ipDefaultGateway");
                if (string.IsNullOrEmpty(this.ipDefaultGateway))
                    throw new ArgumentNullException("ipDefaultGateway");

                tempString = xmlReader.GetAttribute("extAddrSupported");
                if (string.IsNullOrEmpty(tempString))
                    throw new ArgumentNullException("extAddrSupported");
                this.extAddrSupported = XmlConvert.ToBoolean(tempString);

                // macAddress is optional and stays null when it is absent.
                this.macAddress = xmlReader.GetAttribute("macAddress");
            }
            catch (ArgumentNullException ane)
            {
                Syritia.Fdt.Container.TraceWrapper.WriteMessageToLog(
                    AbstractBaseElement.traceSource,
                    this.resourceManager,
                    "ArgumentNullException",
                    ane.Message,
                    System.Diagnostics.TraceEventType.Error);
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ProfinetNetwork"/> passing another
        /// instance of its type.
        /// </summary>
        /// <param name="profinetNetwork">The instance to copy.</param>
        public ProfinetNetwork(ProfinetNetwork profinetNetwork)
            : base(profinetNetwork)
        {
            this.nameOfStation = profinetNetwork.NameOfStation;
            this.dynIpAddress = profinetNetwork.DynIpAddress;
            this.ipAddress = profinetNetwork.IpAddress;
            this.ipSubnetMask = profinetNetwork.IpSubnetMask;
            this.ipDefaultGateway = profinetNetwork.IpDefaultGateway;
            this.extAddrSupported = profinetNetwork.extAddrSupported;
            this.macAddress = profinetNetwork.MacAddress;
        }

        /// <summary>
        /// Creates a new <see cref="ProfinetNetwork"/> object that is a copy
        /// of the current instance.
        /// </summary>
        /// <returns>A new <see cref="ProfinetNetwork"/> object that
        /// is a copy of the current instance.</returns>
        public override object Clone()
        {
            return new ProfinetNetwork(this);
        }

        /// <summary>
        /// Writes an object to its XML representation.
        /// </summary>
        /// <param name="xmlWriter">The <see cref="XmlWriter"/> to write to.</param>
        /// <exception cref="ArgumentNullException">If presented with a
        /// <c>null</c> writer object the underlying string data the
        /// exception is thrown.</exception>
        public override void WriteInstanceToXml(XmlWriter xmlWriter)
        {
            if (xmlWriter == null)
            {
                Syritia.Fdt.Container.TraceWrapper.WriteMessageToLog(
                    AbstractBaseElement.traceSource,
                    this.resourceManager,
                    "ArgumentNullException.XmlWriter",
                    System.Diagnostics.TraceEventType.Error);
                throw new ArgumentNullException("xmlWriter");
            }
            
            // No base attributes are written for Network, unlike the other elements in this set.
            xmlWriter.WriteStartElement("pnio", "Network", "x-schema:#FDTProfinetIOParameterSchema.xml");

            // A null value is passed straight to the writer after a failed parse, so the result
            // depends on the XmlWriter.
            xmlWriter.WriteAttributeString("nameOfStation", NameOfStation);
            if (DynIpAddress == true)
            {
                // Booleans are written as "1"/"0" instead of XmlConvert's "true"/"false"; both
                // forms read back through ToBoolean.
                xmlWriter.WriteAttributeString("dynIpAddress", "1");
            }
            else
            {
                xmlWriter.WriteAttributeString("dynIpAddress", "0");
            }
            xmlWriter.WriteAttributeString("ipAddress", IpAddress);
            xmlWriter.WriteAttributeString("ipSubnetMask", IpSubnetMask);
            xmlWriter.WriteAttributeString("ipDefaultGateway", IpDefaultGateway);
            if (ExtAddrSupported == true)
            {
                xmlWriter.WriteAttributeString("extAddrSupported", "1");
            }
            else
            {
                xmlWriter.WriteAttributeString("extAddrSupported", "0");
            }

            // An empty MAC address is left out so that it reads back as null and not as an empty
            // string.
            if (string.IsNullOrEmpty(this.MacAddress) == false)
            {
                xmlWriter.WriteAttributeString("macAddress", MacAddress);
            }

            xmlWriter.WriteEndElement();
        }

        /// <summary>
        /// A new string representation of the current instance.
        /// </summary>
        /// <returns>
        /// A <see cref="String"/> object representing the current instance. The
        /// string is the formatted XML representation of the current instance.
        /// </returns>
        public override string ToString()
        {
            System.Text.StringBuilder builder = new System.Text.StringBuilder();
            try
            {
                XmlWriterSettings settings = new XmlWriterSettings();
                settings.Indent = true;
                settings.IndentChars = "\t";
                settings.Encoding = System.Text.Encoding.UTF8;
                settings.NewLineOnAttributes = true;
                XmlWriter xmlWriter = XmlWriter.Create(builder, settings);
                this.WriteInstanceToXml(xmlWriter);
                xmlWriter.Flush();
                xmlWriter.Close();
                builder.Replace(" encoding=\"utf-16\"", "");
            }
            catch (ArgumentNullException ane)
            {
                Syritia.Fdt.Container.TraceWrapper.WriteMessageToLog(
                    AbstractBaseElement.traceSource,
                    null,
                    "ArgumentNullException.ToString",
                    ane.Message,
                    System.Diagnostics.TraceEventType.Error);
            }
            return builder.ToString();
        }
    }
}
