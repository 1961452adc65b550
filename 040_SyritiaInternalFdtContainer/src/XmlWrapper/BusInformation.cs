using Syritia.Fdt.Container;
using Syritia.Fdt.Container.XmlWrapper;
using System;
using System.Text;
using System.Collections.Generic;
using System.Resources;
using System.Xml;

namespace Syritia.Internal.Fdt.Container.XmlWrapper
{
    /// <summary>
    /// Defines the addressing technique based on different sources of addresses provided by a device. 
    /// Each addressing source is represented by child elements.
    /// If a addressing source has more than one subnetwork this is indicated by another instance 
    /// of the same element again. Each address has an uniqe number in the list, 
    /// which starts at zero and is incremented by one. 
    /// </summary>
    [Serializable()]
    public class BusInformation : AbstractBaseElement, IBusInformation
    {
        /// <summary>
        /// Exactly one of the three address lists is meant to be in use, as recorded by
        /// busInformationEntry; the other two may be null.
        /// </summary>
        private readonly IList<ISlaveAddress> slaveAddresses;
        private readonly IList<IMasterSlaveBus> masterSlaveBusses;
        private readonly IList<IUserDefinedBus> userDefinedBusses;
        private IBusRedundancy busRedundancy;
        /// <summary>
        /// Decides which list WriteInstanceToXml emits; lists not matching this value are never
        /// written, though ToString prints all of them.
        /// </summary>
        private BusInformationEntry busInformationEntry;
        private string busCategory;

        /// <summary>
        /// Gets the list of slave addresses if one is present or null.
        /// </summary>
        public IList<ISlaveAddress> SlaveAddresses
        {
            get
            {
                TraceWrapper.WriteMessageToLogDebug(AbstractBaseElement.traceSource, resourceManager, "Property.SlaveAddresses.Get", System.Diagnostics.TraceEventType.Verbose);
                return slaveAddresses;
            }
        }

        /// <summary>
        /// Gets the list of master slave busses if one is present or null.
        /// </summary>
        public IList<IMasterSlaveBus> MasterSlaveBusses
        {
            get
            {
                TraceWrapper.WriteMessageToLogDebug(AbstractBaseElement.traceSource, resourceManager, "Property.MasterSlaveBusses.Get", System.Diagnostics.TraceEventType.Verbose);
                return masterSlaveBusses;
            }
        }

        /// <summary>
        /// Gets the list of user defined busses if one is present or null.
        /// </summary>
        public IList<IUserDefinedBus> UserDefinedBusses
        {
            get
            {
                TraceWrapper.WriteMessageToLogDebug(AbstractBaseElement.traceSource, resourceManager, "Property.UserDefinedBusses.Get", System.Diagnostics.TraceEventType.Verbose);
                return userDefinedBusses;
            }
        }

        /// <summary>
        /// Gets the bus redundancy of this bus information object.
        /// </summary>
        public IBusRedundancy BusRedundancy
        {
            get
            {
                TraceWrapper.WriteMessageToLogDebug(AbstractBaseElement.traceSource, resourceManager, "Property.BusRedundancy.Get", System.Diagnostics.TraceEventType.Verbose);
                return busRedundancy;
            }
            set
            {
                TraceWrapper.WriteMessageToLogDebug(AbstractBaseElement.traceSource, resourceManager, "Property.BusRedundancy.Set", System.Diagnostics.TraceEventType.Verbose);
                busRedundancy = value;
            }
        }

        /// <summary>
        /// Gets a value from the enumeration BusInformationEntry indicating which kind of bus information is initalized.
        /// </summary>
        public BusInformationEntry BusInformationEntry
        {
            get
            {
                TraceWrapper.WriteMessageToLogDebug(AbstractBaseElement.traceSource, resourceManager, "Property.BusInformationEntry.Get", System.Diagnostics.TraceEventType.Verbose);
                return busInformationEntry;
            }
        }

        /// <summary>
        /// Gets or sets the GUID which uniquely identifies the category of the bus.
        /// </summary>
        /// <remarks>It is required but only used if multiple, different types of busses are supported (ie: request of one bye length per bus category). In a GatewayUnit, the busCategory is used to identfy the protocol between the host and the device.</remarks>
        public string BusCategory
        {
            get
            {
                TraceWrapper.WriteMessageToLogDebug(AbstractBaseElement.traceSource, resourceManager, "Property.BusCategory.Get", System.Diagnostics.TraceEventType.Verbose);
                return busCategory;
            }
            set
            {
                TraceWrapper.WriteMessageToLogDebug(AbstractBaseElement.traceSource, resourceManager, "Property.BusCategory.Set", System.Diagnostics.TraceEventType.Verbose);
                busCategory = value;
            }
        }

        /// <summary>
        /// Creates a new instance of a <see cref="BusInformation"/> object. This constructor will create
        /// a bus information with initalized slave addresses.
        /// </summary>
        /// <param name="resourceManager">Specifies the resource manager to use.</param>
        /// <param name="nodeId">Uniquely identifies this element.</param>
        /// <param name="slaveAddresses">List of slave bus information element or null.</param>
        /// <param name="busRedundancy">Bus redundancy of this bus information element or null.</param>
        /// <param name="busCategory">Bus category guid or null.</param>
        public BusInformation(ResourceManager resourceManager,
            string nodeId,
            IList<ISlaveAddress> slaveAddresses,
            IBusRedundancy busRedundancy,
            string busCategory)
            : base(resourceManager, nodeId)
        {
            // The caller's list is kept, not copied; adding to it later does not update
            // busInformationEntry.
            this.slaveAddresses = slaveAddresses;
            // A null or empty list leaves the entry at None, so nothing is written for it even if
            // items are added afterwards.
            if (this.slaveAddresses != null && this.slaveAddresses.Count > 0)
            {
                busInformationEntry = BusInformationEntry.Slave;
            }
            else
            {
                busInformationEntry = BusInformationEntry.None;
            }
            this.busRedundancy = busRedundancy;
            this.busCategory = busCategory;
        }

        /// <summary>
        /// Creates a new instance of a <see cref="BusInformation"/> object. This constructor will create
        /// a bus information with initalized master-slave busses.
        /// </summary>
        /// <param name="resourceManager">Specifies the resource manager to use.</param>
        /// <param name="nodeId">Uniquely identifies this element.</param>
        /// <param name="masterSlaveBusses">List of master-slave busses or null.</param>
        /// <param name="busRedundancy">Bus redundancy of this bus information element or null.</param>
        /// <param name="busCategory">Bus category guid or null.</param>
        public BusInformation(ResourceManager resourceManager,
            string nodeId,
            IList<IMasterSlaveBus> masterSlaveBusses,
            IBusRedundancy busRedundancy,
            string busCategory)
            : base(resourceManager, nodeId)
        {
            this.masterSlaveBusses = masterSlaveBusses;
            if (this.masterSlaveBusses != null && this.masterSlaveBusses.Count > 0)
            {
                busInformationEntry = BusInformationEntry.MasterSlave;
            }
            else
            {
                busInformationEntry = BusInformationEntry.None;
            }
            this.busRedundancy = busRedundancy;
            this.busCategory = busCategory;
        }

        /// <summary>
        /// Creates a new instance of a <see cref="BusInformation"/> object. This constructor will create
        /// a bus information with initalized user defined busses.
        /// </summary>
        /// <param name="resourceManager">Specifies the resource manager to use.</param>
        /// <param name="nodeId">Uniquely identifies this element.</param>
        /// <param name="userDefinedBus">List of user defined buses or null.</param>
        /// <param name="busRedundancy">Bus redundancy of this bus information element or null.</param>
        /// <param name="busCategory">Bus category guid or null</param>
        public BusInformation(ResourceManager resourceManager,
            string nodeId,
            IList<IUserDefinedBus> userDefinedBus,
            IBusRedundancy busRedundancy,
            string busCategory)
            : base(resourceManager, nodeId)
        {
            this.userDefinedBusses = userDefinedBus;
            if (this.userDefinedBusses != null && this.userDefinedBusses.Count > 0)
            {
                busInformationEntry = BusInformationEntry.UserDefined;
            }
            else
            {
                busInformationEntry = BusInformationEntry.None;
            }
            this.busRedundancy = busRedundancy;
            this.busCategory = busCategory;
        }

        /// <summary>
        /// Creates a new instance of a <see cref="BusInformation"/> object. This constructor will create
        /// a bus information with initalized slave addresses.
        /// </summary>
        /// <param name="resourceManager">Specifies the resource manager to use.</param>
        /// <param name="nodeId">Uniquely identifies this element.</param>
        /// <param name="slaveAddresse">SlaveAddress or null</param>
        /// <param name="busRedundancy">Buss redundancy of this bus.</param>
        /// <param name="busCategory">Bus category guid or null</param>
        public BusInformation(ResourceManager resourceManager,
            string nodeId,
            ISlaveAddress slaveAddresse,
            IBusRedundancy busRedundancy,
            string busCategory)
            : base(resourceManager, nodeId)
        {
            // A single address is wrapped in a one-item list so the rest of the class can treat
            // every case as a list.
            if (slaveAddresse != null)
            {
                slaveAddresses = new List<ISlaveAddress>(1);
                slaveAddresses.Add(slaveAddresse);
                busInformationEntry = BusInformationEntry.Slave;
            }
            else
            {
                busInformationEntry = BusInformationEntry.None;
            }
            this.busRedundancy = busRedundancy;
            this.busCategory = busCategory;
        }

        /// <summary>
        /// Creates a new instance of a <see cref="BusInformation"/> object. This constructor will create
        /// a bus information with an initalized master-slave bus.
        /// </summary>
        /// <param name="resourceManager">Specifies the resource manager to use.</param>
        /// <param name="nodeId">Uniquely identifies this element.</param>
        /// <param name="masterSlaveBus">MasterSlaveBus or null.</param>
        /// <param name="busRedundancy">Bus redundancy of this bus.</param>
        /// <param name="busCategory">Bus category guid or null.</param>
        public BusInformation(ResourceManager resourceManager,
            string nodeId,
            IMasterSlaveBus masterSlaveBus,
            IBusRedundancy busRedundancy,
            string busCategory)
            : base(resourceManager, nodeId)
        {
            if (masterSlaveBus != null)
            {
                masterSlaveBusses = new List<IMasterSlaveBus>(1);
                masterSlaveBusses.Add(masterSlaveBus);
                busInformationEntry = BusInformationEntry.MasterSlave;
            }
            else
            {
                busInformationEntry = BusInformationEntry.None;
            }
            this.busRedundancy = busRedundancy;
            this.busCategory = busCategory;
        }

        /// <summary>
        /// Creates a new instance of a <see cref="BusInformation"/> object. This constructor will create
        /// a bus information with an initalized user defined bus.
        /// </summary>
        /// <param name="resourceManager">Specifies the resource manager to use.</param>
        /// <param name="nodeId">Uniquely identifies this element.</param>
        /// <param name="userDefinedBus">User defined bus.</param>
        /// <param name="busRedundancy">Bus redundancy to set.</param>
        /// <param name="busCategory">Bus category guid or null.</param>
        public BusInformation(ResourceManager resourceManager,
            string nodeId,
            IUserDefinedBus userDefinedBus,
            IBusRedundancy busRedundancy,
            string busCategory)
            : base(resourceManager, nodeId)
        {
            if (userDefinedBus != null)
            {
                userDefinedBusses = new List<IUserDefinedBus>(1);
                userDefinedBusses.Add(userDefinedBus);
                busInformationEntry = BusInformationEntry.UserDefined;
            }
            else
            {
                busInformationEntry = BusInformationEntry.None;
            }
            this.busRedundancy = busRedundancy;
            this.busCategory = busCategory;
        }

        /// <summary>
        /// Creates a new instance of a <see cref="BusInformation"/> object from its serialized xml data.
        /// </summary>
        /// <param name="resourceManager">Specifies the resource manager to use.</param>
        /// <param name="xmlReader">XmlReader, reader containing the serialized information about the 
        /// bus categories.</param>
        public BusInformation(ResourceManager resourceManager, XmlReader xmlReader)
            : base(resourceManager, xmlReader)
        {
            int numberOfAdressConstellationLists = 0;
            // Creating all three lists lets the counts below be checked without null tests.
            slaveAddresses = new List<ISlaveAddress>(5);
            masterSlaveBusses = new List<IMasterSlaveBus>(5);
            userDefinedBusses = new List<IUserDefinedBus>(5);

            // Kept as a raw string, with no GUID parsing or validation.
            busCategory = xmlReader.GetAttribute("busCategory");

            XmlReader subTreeReader = xmlReader.ReadSubtree();
            while (subTreeReader.Read())
            {
                // NodeType and Name come from the outer reader, which is positioned on the same
                // node as the subtree reader.
                if (xmlReader.NodeType == XmlNodeType.Element)
                {
                    switch (xmlReader.Name)
                    {
                        case "fdt:BusRedundancy":
                            busRedundancy = new BusRedundancy(this.resourceManager, xmlReader);
                            break;
                        // Address elements are matched without prefix, while BusRedundancy needs
                        // the "fdt:" prefix.
                        case "SlaveAddress":
                            slaveAddresses.Add(new SlaveAddress(this.resourceManager, xmlReader));
                            // The entry follows the last kind of element read; if kinds were
                            // mixed, the check below rejects the element anyway.
                            busInformationEntry = BusInformationEntry.Slave;
                            break;
                        case "MasterSlaveBus":
                            masterSlaveBusses.Add(new MasterSlaveBus(this.resourceManager, xmlReader));
                            busInformationEntry = BusInformationEntry.MasterSlave;
                            break;
                        case "UserDefinedBus":
                            userDefinedBusses.Add(new UserDefinedBus(this.resourceManager, xmlReader));
                            busInformationEntry = BusInformationEntry.UserDefined;
                            break;
                        default:
                            break;
                    }
                }
            }
            subTreeReader.Close();


            // Counts how many kinds of address list were filled; for example, one SlaveAddress
            // plus one MasterSlaveBus gives 2 and throws.
            if (slaveAddresses.Count > 0)
            {
                numberOfAdressConstellationLists++;
            }
            if (masterSlaveBusses.Count > 0)
            {
                numberOfAdressConstellationLists++;
            }
            if (userDefinedBusses.Count > 0)
            {
                numberOfAdressConstellationLists++;
            }

            if (numberOfAdressConstellationLists > 1)
            {
                TraceWrapper.WriteMessageToLog(AbstractBaseElement.traceSource, this.resourceManager, "ToManyVariablesIntialized", System.Diagnostics.TraceEventType.Error);
                // Thrown after the reader has consumed the subtree, so the outer reader has
                // already moved past this element.
                throw new ArgumentException();
            }
        }

        /// <summary>
        /// Creates a new instance of a <see cref="BusInformation"/> object. This constructor will create
        /// an uninitalized bus information object.
        /// </summary>
        /// <param name="resourceManager">Specifies the resource manager to use.</param>
        /// <param name="nodeId">Uniquely identifies this element.</param>
        public BusInformation(ResourceManager resourceManager, string nodeId)
            : base(resourceManager, nodeId)
        {
            // All three lists stay null here, so users of this instance must expect null lists.
            busInformationEntry = BusInformationEntry.None;
        }

        /// <summary>
        /// Copy constructor.
        /// </summary>
        /// <param name="busInformation">Bus information to construct copy from.</param>
        public BusInformation(BusInformation busInformation)
            : base(busInformation)
        {
            IList<ISlaveAddress> tmpSlaveAddresses = busInformation.SlaveAddresses;
            // A null list in the source stays null in the copy, keeping the same shape as the
            // original.
            if (tmpSlaveAddresses != null)
            {
                slaveAddresses = new List<ISlaveAddress>(tmpSlaveAddresses.Count);
                foreach (ISlaveAddress slaveAddress in tmpSlaveAddresses)
                {
                    // The direct cast throws if a clone is not an ISlaveAddress, unlike the
                    // as-casts used for bus redundancy.
                    slaveAddresses.Add((ISlaveAddress)slaveAddress.Clone());
                }
            }
            IList<IMasterSlaveBus> tmpMasterSlaveBusses = busInformation.MasterSlaveBusses;
            if (tmpMasterSlaveBusses != null)
            {
                masterSlaveBusses = new List<IMasterSlaveBus>(tmpMasterSlaveBusses.Count);
                foreach (IMasterSlaveBus masterSlaveBus in tmpMasterSlaveBusses)
                {
                    masterSlaveBusses.Add((IMasterSlaveBus)masterSlaveBus.Clone());
                }
            }
            IList<IUserDefinedBus> tmpUserDefinedBusses = busInformation.UserDefinedBusses;
            if (tmpUserDefinedBusses != null)
            {
                userDefinedBusses = new List<IUserDefinedBus>(tmpUserDefinedBusses.Count);
                foreach (IUserDefinedBus userDefinedBus in tmpUserDefinedBusses)
                {
                    userDefinedBusses.Add((IUserDefinedBus)userDefinedBus.Clone());
                }
            }
            // Reads the field directly, which skips the getter's trace message.
            if (busInformation.busRedundancy != null)
            {
                busRedundancy = busInformation.busRedundancy.Clone() as IBusRedundancy;
            }
            busCategory = GetClonedString(busInformation.BusCategory);
            // Copied as is rather than recomputed, so the copy writes the same list as the source.
            busInformationEntry = busInformation.BusInformationEntry;
        }

        /// <summary>
        /// The method returns the object as a memberwise clone or a deep copy.
        /// </summary>
        /// <returns>Deep copy of this object as a clone.</returns>
        public override object Clone()
        {
            return new BusInformation(this);
        }

        /// <summary>
        /// The method writes the object as Xml representation to the passed XmlWriter.
        /// </summary>
        /// <param name="xmlWriter">XmlWriter to which this object should be written.</param>
        public override void WriteInstanceToXml(XmlWriter xmlWriter)
        {
            if (xmlWriter == null)
            {
                TraceWrapper.WriteMessageToLog(AbstractBaseElement.traceSource, resourceManager, "ArgumentNullException.XmlWriter", System.Diagnostics.TraceEventType.Error);
                throw new ArgumentNullException("xmlWriter");
            }
            xmlWriter.WriteStartElement("BusInformation");
            base.WriteBaseAttributes(xmlWriter);
            // An empty category is treated like a missing one and not written.
            if (busCategory != null && busCategory.Length > 0)
            {
                xmlWriter.WriteAttributeString("busCategory", busCategory);
            }
            // Redundancy is written before the address elements, so it comes first among the child
            // elements.
            if (busRedundancy != null)
            {
                busRedundancy.WriteInstanceToXml(xmlWriter);
            }

            // With None, only the attributes and any redundancy are written.
            switch (busInformationEntry)
            {
                case BusInformationEntry.Slave:
                    if (slaveAddresses != null && slaveAddresses.Count > 0)
                    {
                        foreach (ISlaveAddress slaveAddress in slaveAddresses)
                        {
                            slaveAddress.WriteInstanceToXml(xmlWriter);
                        }
                    }
                    break;
                case BusInformationEntry.MasterSlave:
                    if (masterSlaveBusses != null && masterSlaveBusses.Count > 0)
                    {
                        foreach (IMasterSlaveBus masterSlaveBus in masterSlaveBusses)
                        {
                            masterSlaveBus.WriteInstanceToXml(xmlWriter);
                        }
                    }
                    break;
                case BusInformationEntry.UserDefined:
                    if (userDefinedBusses != null && userDefinedBusses.Count > 0)
                    {
                        foreach (IUserDefinedBus userDefinedBus in userDefinedBusses)
                        {
                            userDefinedBus.WriteInstanceToXml(xmlWriter);
                        }
                    }
                    break;
            }
            xmlWriter.WriteEndElement();
        }

        /// <summary>
        /// To string implementation.
        /// </summary>
        /// <returns>String, representation of this class.</returns>
        public override string ToString()
        {
            StringBuilder output = new StringBuilder();

            // The output order is master-slave, slave, then user-defined; lists are not separated
            // from each other, so two filled lists run together with no separator.
            if (masterSlaveBusses != null && masterSlaveBusses.Count > 0)
            {
                for (int i = 0; i < masterSlaveBusses.Count; i++)
                {
                    output.Append(masterSlaveBusses[i].ToString());

                    if (i < masterSlaveBusses.Count - 1)
                        output.Append(", ");
                }
            }

            if (slaveAddresses != null && slaveAddresses.Count > 0)
            {
                for (int i = 0; i < slaveAddresses.Count; i++)
                {
                    output.Append(slaveAddresses[i].ToString());

                    if (i < slaveAddresses.Count - 1)
                        output.Append(", ");
                }
            }

            if (userDefinedBusses != null && userDefinedBusses.Count > 0)
            {
                for (int i = 0; i < userDefinedBusses.Count; i++)
                {
                    output.Append(userDefinedBusses[i].ToString());

                    if (i < userDefinedBusses.Count - 1)
                        output.Append(", ");
                }
            }

            return output.ToString();
        }
    }
}
