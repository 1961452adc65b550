using System;
using System.Diagnostics;
using System.Xml;
using System.Resources;

using Syritia.Fdt.Container;
using Syritia.Fdt.Container.XmlWrapper;

namespace Syritia.Internal.Fdt.Container.XmlWrapper
{
    /// <summary>
    /// Class <c>SlaveAddress</c>.
    /// </summary> 
    /// <remarks>
    /// <para>DEVICE IDENTIFICATION</para>
	/// <para>If a device has more than one bus connection, it is mandatory to identify the DTM and the device on the different
	/// busses. The element „SlaveAddress” defines the slave address of the device. The element shall be used for all cases where
	/// there is only one slave address e.g. Interbus, Sercos, CC-Link, DeviceNet, ASI, AS-Interface, CANopen, Ethernet
	/// IEEE 802.3. If there are two possible slave addresses as for Profibus with normal and indexed addressing, two entries
	/// for the SlaveAddress shall be provided, even if the address value might be identical for both. If the device is connected
	/// to the PC via serial connection, a SlaveAddress =1 shall be defined. If the device capability description does not
	/// contain a slave address, e.g. some HART devices, the element SlaveAddress shall be ignored.</para>	
    /// </remarks>
    [Serializable]
    public class SlaveAddress : AbstractBaseReadWriteAccessElement, ISlaveAddress
    {
        #region PrivateFields        
        // Slave address        
        private uint slaveAddressValue;
        #endregion

        #region PublicProperties
        /// <summary>
        /// Returns uint value of SlaveAddress.
        /// </summary>
        public uint SlaveAddressValue
        {
            get
            {
                TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.SlaveAddressValue.Get",
                    TraceEventType.Verbose);
                return this.slaveAddressValue;
            }
            set
            {
                TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.SlaveAddressValue.Set",
                    TraceEventType.Verbose);
                this.slaveAddressValue = value;
            }
        }
        #endregion

        #region Constructor

        /// <summary> Default pico constructor.</summary>        
        public SlaveAddress(ResourceManager resourceManager, string nodeId, uint slaveAddressValue, bool readAccess, bool writeAccess)
            : base(resourceManager, nodeId, readAccess, writeAccess)
        {
            this.slaveAddressValue = slaveAddressValue;
        }

        /// <summary> Reduces needed input data.</summary>        
        public SlaveAddress(ResourceManager resourceManager, string nodeId, uint slaveAddressValue)
            : base(resourceManager, nodeId)
        {   
            this.slaveAddressValue = slaveAddressValue;
        }

        /// <summary>  
        /// Constructor which creates element from information in the supplied <c>XmlReader</c>. 
        /// </summary>
        /// <param name="xmlReader">
        /// IN. Reader positioned on the element whose attributes are parsed.
        /// </param> 
        public SlaveAddress(ResourceManager resourceManager, XmlReader xmlReader)
            : base(resourceManager, xmlReader)
        {
            // When the slaveAddress attribute is missing or empty, the exception is only logged,
            // and the value keeps its default of 0. Text that is not a number, or that exceeds
            // uint range, still throws FormatException or OverflowException from Convert.ToUInt32.
            try
            {
                string slaveAddressString = xmlReader.GetAttribute("slaveAddress");

                if (String.IsNullOrEmpty(slaveAddressString))
                {
                    throw new ArgumentNullException("slaveAddress");
                }
                this.slaveAddressValue = System.Convert.ToUInt32(slaveAddressString);
            }
            catch (ArgumentNullException argumentNullException)
            {
                // A null resource manager is passed, so this message is not taken from this
                // element's resources.
                TraceWrapper.WriteMessageToLog(traceSource, null, "ArgumentNullException", argumentNullException.Message, TraceEventType.Error);
            }
        }

        /// <summary> Copy constructor.</summary>
        /// <remarks>
        ///  Need to clone ReadAccess and WriteAccess since it has these member
        /// </remarks> 
        public SlaveAddress(SlaveAddress slaveAddress) : base(slaveAddress)
        {
            this.slaveAddressValue = slaveAddress.SlaveAddressValue;
        }
        #endregion

        #region Methods
        #region ICloneable stuff
        /// <summary>
        /// Method <c>Clone</c>.
        /// </summary> 
        /// <remarks>
        /// <para> Implements the ICloneable interface. Creates a duplicate <see cref="Syritia.Internal.Fdt.Container.XmlWrapper.SlaveAddress"/> object which is
        /// returned as an object. If it should be qualified correct object type, the caller has to make a explicit cast.</para>
        /// </remarks> 
        /// <returns> Returns a duplicate as an <c>Object</c>. </returns> 
        public override object Clone()
        {
            return new SlaveAddress(this); 
        }
        #endregion

        #region write to xml stuff        
        /// <summary>
        /// Writes this instance as an xml element to the supplied <c>XmlWriter</c>.
        /// </summary>        
        public override void WriteInstanceToXml(XmlWriter xmlWriter)
        {
            if(xmlWriter == null)
            {
                TraceWrapper.WriteMessageToLog(traceSource, this.resourceManager, "ArgumentNullException.XmlWriter", TraceEventType.Error);
                throw new ArgumentNullException("xmlWriter");
            }

            xmlWriter.WriteStartElement("SlaveAddress");
            base.WriteBaseAttributes(xmlWriter);
            // Written in invariant-free decimal form, for example 5 becomes "5", which
            // Convert.ToUInt32 reads back.
            xmlWriter.WriteAttributeString("slaveAddress", this.slaveAddressValue.ToString());
            xmlWriter.WriteEndElement();
        }
        #endregion

        #region ToString Override        
        /// <summary>
        /// Returns the bare number, so it can be used directly where the address text is needed.
        /// </summary>
        public override string ToString()
        {
            return this.slaveAddressValue.ToString();
        }
        #endregion

        #endregion
    }
}
