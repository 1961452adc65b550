namespace Syritia.Internal.Fdt.Container.XmlWrapper
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Resources;
    using System.Xml;

    using Syritia.Fdt.Container;
    using Syritia.Fdt.Container.XmlWrapper;

    /// <summary>
    /// Extends <see cref="AbstractBaseElement"/> for a Field Device Topology (FDT) Specification 
    /// internal topology. 
    /// </summary>
    /// <remarks>
    /// Contains all parameter set via Device Type Manager (DTM).
    /// If it is a FDT internal topology then is contains all internal channels.
    /// </remarks>
    [Serializable]
    public class InternalTopology : AbstractBaseReadWriteAccessElement, IInternalTopology
    {
        /***********************************************************
         * Member Variables
         ***********************************************************/
        #region #member variables

        /// <summary>
        /// List of <see cref="IInternalChannel"/>.
        /// </summary>
        private readonly IList<IInternalChannel> internalChannels;

        /// <summary>
        /// Bus information description. Implements <see cref="IBusInformation"/>.
        /// </summary>
        private IBusInformation busInformation;

        #endregion // #member variables

        /***********************************************************
         * Properties
         ***********************************************************/
        #region #properties

        /// <summary>
        /// List of internal channels.
        /// </summary>
        public IList<IInternalChannel> InternalChannels
        {
            get
            {
                TraceWrapper.WriteMessageToLogDebug(
                    AbstractBaseElement.traceSource,
                    this.resourceManager,
                    "Property.InternalChannel.Get",
                    TraceEventType.Verbose);

                return this.internalChannels;
            }
        }

        /// <summary>
        /// Bus information description.
        /// </summary>
        public IBusInformation BusInformation
        {
            get
            {
                TraceWrapper.WriteMessageToLogDebug(
                    AbstractBaseElement.traceSource,
                    this.resourceManager,
                    "Property.BusInformation.Get",
                    TraceEventType.Verbose);

                return this.busInformation;
            }

            set
            {
                TraceWrapper.WriteMessageToLogDebug(
                    AbstractBaseElement.traceSource,
                    this.resourceManager,
                    "Property.BusInformation.Set",
                    TraceEventType.Verbose);

                this.busInformation = value;
            }
        }

        #endregion // #properties

        /***********************************************************
         * Constructors
         ***********************************************************/
        #region #constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="InternalTopology"/> class. This means the element which
        /// is newly crated should be written into it's own file.
        /// </summary>
        /// <remarks>
        /// The constructor calls internally the base class constructor to set the class members.
        /// </remarks>
        /// <exception cref="ArgumentNullException">Thrown if required IList of <see cref="IInternalChannel"/>
        /// is null.</exception>
        /// <param name="resourceManager">Points to a Resource Manager containing localized information.</param>
        /// <param name="nodeId">Identification number. Used for related element identification.</param>
        /// <param name="readAccess">Shows read capability.</param>
        /// <param name="writeAccess">Shows write capability.</param>
        /// <param name="internalChannels">Internal channel in a FDT Topology. Required for <see cref="Architecture.FDT"/>.</param>
        /// <param name="busInformation">Additional bus information description. Optional.</param>
        public InternalTopology(
            ResourceManager resourceManager,
            string nodeId,
            bool readAccess,
            bool writeAccess,
            IList<IInternalChannel> internalChannels,
            IBusInformation busInformation)
            : base(
                resourceManager,
                nodeId,
                readAccess,
                writeAccess)
        {
            // The caller's list is stored by reference, not copied. Later changes the caller makes
            // to it show up in this topology. An empty list is accepted here, although the XML
            // constructor rejects a topology with no channels.
            this.internalChannels = internalChannels;
            if (this.internalChannels == null)
            {
                // one entry is required
                TraceWrapper.WriteMessageToLog(
                    AbstractBaseElement.traceSource,
                    this.resourceManager,
                    "ArgumentNullException.InternalChannels",
                    TraceEventType.Error);

                // A null list is traced first and then rejected, so InternalChannels is never null
                // after construction.
                throw new ArgumentNullException("internalChannels");
            }

            // Bus information is optional, and null is kept as it is.
            this.busInformation = busInformation;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="InternalTopology"/> class. This means the element which
        /// is newly crated should be written into it's own file.
        /// </summary>
        /// <remarks>
        /// The constructor calls internally the base class constructor to set the class members.
        /// </remarks>
        /// <exception cref="ArgumentNullException">Thrown if required IList of <see cref="IInternalChannel"/>
        /// is null.</exception>
        /// <param name="resourceManager">Points to a Resource Manager containing localized information.</param>
        /// <param name="nodeId">Identification number. Used for related element identification.</param>
        /// <param name="readAccess">Shows read capability.</param>
        /// <param name="writeAccess">Shows write capability.</param>
        /// <param name="internalChannels">Internal channel in a FDT Topology. Required for <see cref="Architecture.FDT"/>.</param>
        public InternalTopology(
            ResourceManager resourceManager,
            string nodeId,
            bool readAccess,
            bool writeAccess,
            IList<IInternalChannel> internalChannels)
            : this(
                resourceManager,
                nodeId,
                readAccess,
                writeAccess,
                internalChannels,
                null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="InternalTopology"/> class from XML. It parses the
        /// complete XML sub tree from the current node.
        /// </summary>
        /// <remarks>
        /// The constructor internally calls the base constructor to initialize the common properties in
        /// <see cref="AbstractBaseReadWriteAccessElement"/>.
        /// </remarks>
        /// <exception cref="ArgumentException">Thrown if the XML sub tree contains no internal channel.
        /// </exception>
        /// <param name="resourceManager">Points to a Resource Manager containing localized information.</param>
        /// <param name="xmlReader">XML reader to read current element from file.</param>
        public InternalTopology(
            ResourceManager resourceManager, 
            XmlReader xmlReader)
            : base(
                resourceManager,
                xmlReader)
        {
            // list of internal channels
            this.internalChannels = new List<IInternalChannel>(5);

            // copy the subtree 
            XmlReader localReader = xmlReader.ReadSubtree();

            // step through the XML sub tree and extract the individual values
            while (localReader.Read())
            {
                // localReader and xmlReader share one position, so xmlReader shows the node that
                // localReader.Read() has just moved to.
                if (xmlReader.NodeType == XmlNodeType.Element)
                {
                    // Child elements may appear in any order. BusInformation and InternalChannel
                    // are told apart by name only, and unknown elements are ignored.
                    switch (xmlReader.Name)
                    {
                        case "BusInformation":
                            // bus information description
                            this.busInformation = new BusInformation(this.resourceManager, xmlReader);
                            // If several BusInformation elements appear, the last one parsed wins.
                            break;

                        case "InternalChannel":
                            // internal channel for explicit devices (field elements)
                            this.internalChannels.Add(new InternalChannel(this.resourceManager, xmlReader));
                            break;

                        default:
                            break;
                    }
                }
            }

            // close the local reader
            localReader.Close();

            // A topology read from XML must hold at least one InternalChannel. An empty subtree is
            // traced and rejected, not returned as an empty list.
            if (this.internalChannels.Count < 1)
            {
                // at least one internal channel must exists
                TraceWrapper.WriteMessageToLog(
                    AbstractBaseElement.traceSource,
                    this.resourceManager,
                    "ToLessElementEntries",
                    TraceEventType.Error);

                throw new ArgumentException("internalChannels");
            }            
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="InternalTopology"/> class. This means
        /// the element will be cloned.
        /// </summary>
        /// <param name="internalTopology">Internal topology to copy in memory.</param>
        public InternalTopology(InternalTopology internalTopology)
            : base(internalTopology)
        {
            // The capacity of 5 is only a starting size. The list grows for more channels.
            this.internalChannels = new List<IInternalChannel>(5);

            // List of IInternalChannel
            foreach (IInternalChannel localParameter in internalTopology.InternalChannels)
            {
                // Each channel is cloned, so the copy shares no channel objects with the source. A
                // clone that is not an IInternalChannel would be added as null.
                this.internalChannels.Add(localParameter.Clone() as IInternalChannel);
            }

            // bus information description
            if (internalTopology.BusInformation != null)
            {
                // Bus information is deep-copied only when it is present. Otherwise the copy keeps
                // null.
                this.busInformation = internalTopology.BusInformation.Clone() as IBusInformation;
            }
        }

        #endregion #constructors

        /***********************************************************
         * Methods
         ***********************************************************/
        #region #methods

        #region [ICloneable implementation]

        /// <summary>
        /// Clones the copy constructor and returns the new object.
        /// </summary>
        /// <remarks>
        /// This inherited clone implementation shows the new method instance of the template.
        /// </remarks>
        /// <returns>Returns a new deep object copy of <see cref="InternalTopology"/> containing
        /// the same values and references.</returns>
        public override object Clone()
        {
            // This is a deep copy of the channels and the bus information, made through the copy
            // constructor.
            return new InternalTopology(this);
        }

        #endregion #[ICloneable implementation]

        #region [IAbstractBaseElement implementation]

        /// <summary>
        /// Writes the whole instance in the referenced XML writer.
        /// </summary>
        /// <exception cref="ArgumentNullException">Thrown if the XML Writer is null.</exception>
        /// <param name="xmlWriter">Destination stream to the xml file.
        /// </param>
        public override void WriteInstanceToXml(XmlWriter xmlWriter)
        {
            // check if the writer is not null
            if (xmlWriter == null)
            {
                // throw exception
                TraceWrapper.WriteMessageToLog(
                    AbstractBaseElement.traceSource,
                    this.resourceManager,
                    "ArgumentNullException.XmlWriter",
                    TraceEventType.Error);

                // The error is traced before the throw, so a null writer is also logged.
                throw new ArgumentNullException("xmlWriter");
            }

            // write the start of the element
            xmlWriter.WriteStartElement("InternalTopology");

            // write the base attributes of this object
            this.WriteBaseAttributes(xmlWriter);

            // bus information
            if (this.busInformation != null)
            {
                // BusInformation is always written before the channels. The reader takes either
                // order, so this order only fixes the shape of the output.
                this.busInformation.WriteInstanceToXml(xmlWriter);
            }

            // Internal Channels
            foreach (IInternalChannel localParameter in this.internalChannels)
            {
                // Every channel is written, even when the list was made empty through the
                // constructor. In that case a file is produced that the XML constructor would
                // reject on reading.
                localParameter.WriteInstanceToXml(xmlWriter);
            }
            
            // write the end of the element
            xmlWriter.WriteEndElement();
        }

        #endregion [IAbstractBaseElement Implementation]

        #endregion //#methods
    }
}
