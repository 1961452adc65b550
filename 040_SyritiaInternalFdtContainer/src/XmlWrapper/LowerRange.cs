namespace Syritia.Internal.Fdt.Container.XmlWrapper
{
    using System;
    using System.Diagnostics;
    using System.Resources;
    using System.Xml;

    using Syritia.Fdt.Container;
    using Syritia.Fdt.Container.XmlWrapper;

    /// <summary>
    /// Extends <see cref="AbstractBaseElement"/> for a Field Device Topology (FDT) lower range.
    /// </summary>
    /// <remarks>
    /// Reference to the type of the lowest accepted value. Contains a value attribute as well as one of the
    /// element <see cref="NumberData"/>, <see cref="StringData"/>, <see cref="TimeData"/> or
    /// <see cref="ChannelReference"/>. The value is described in a constant or as reference.
    /// </remarks>
    [Serializable]
    public class LowerRange : AbstractBaseElement, ILowerRange
    {
        /***********************************************************
        * Member Variables
        ***********************************************************/
        #region #member variables

        /// <summary>
        /// Represents a numeric data type. Implements <see cref="INumberData"/>.
        /// </summary> 
        private INumberData numberData;

        /// <summary>
        /// Represents a string data type. Implements <see cref="IStringData"/>.
        /// </summary> 
        private IStringData stringData;

        /// <summary>
        /// Represents a time data type. Implements <see cref="ITimeData"/>.
        /// </summary> 
        private ITimeData timeData;

        /// <summary>
        /// Defines a reference to another <see cref="IDataBaseItem"/>. Within a parameter a static reference
        /// is used to build up compositions. Implements <see cref="IChannelReference"/>.
        /// </summary> 
        private IChannelReference channelReference;

        /// <summary>
        /// Range entry enumeration that defines the members here.
        /// </summary>
        private RangeEntry rangeEntry;

        #endregion // #member variables

        /***********************************************************
        * Properties
        ***********************************************************/
        #region #properties

        /// <summary>
        /// Represents a numeric data type.
        /// </summary> 
        public INumberData NumberData
        {
            get
            {
                TraceWrapper.WriteMessageToLogDebug(
                    AbstractBaseElement.traceSource,
                    this.resourceManager,
                    "Property.NumberData.Get",
                    TraceEventType.Verbose);

                return this.numberData;
            }

            set
            {
                TraceWrapper.WriteMessageToLogDebug(
                    AbstractBaseElement.traceSource,
                    this.resourceManager,
                    "Property.NumberData.Set",
                    TraceEventType.Verbose);

                this.numberData = value;
                // Setting a member also makes it the active entry. The other members are not
                // cleared, but only the active one is written. Assigning null still switches the
                // entry, and then nothing is written inside the element.
                this.rangeEntry = RangeEntry.NumberData;
            }
        }

        /// <summary>
        /// Represents a string data type.
        /// </summary> 
        public IStringData StringData
        {
            get
            {
                TraceWrapper.WriteMessageToLogDebug(
                    AbstractBaseElement.traceSource,
                    this.resourceManager,
                    "Property.StringData.Get",
                    TraceEventType.Verbose);

                return this.stringData;
            }

            set
            {
                TraceWrapper.WriteMessageToLogDebug(
                    AbstractBaseElement.traceSource,
                    this.resourceManager,
                    "Property.StringData.Set",
                    TraceEventType.Verbose);

                this.stringData = value;
                // Setting this makes StringData the active entry. Earlier members stay in memory
                // but are no longer written.
                this.rangeEntry = RangeEntry.StringData;
            }
        }

        /// <summary>
        /// Represents a time data type.
        /// </summary> 
        public ITimeData TimeData
        {
            get
            {
                TraceWrapper.WriteMessageToLogDebug(
                    AbstractBaseElement.traceSource,
                    this.resourceManager,
                    "Property.TimeData.Get",
                    TraceEventType.Verbose);

                return this.timeData;
            }

            set
            {
                TraceWrapper.WriteMessageToLogDebug(
                    AbstractBaseElement.traceSource,
                    this.resourceManager,
                    "Property.TimeData.Set",
                    TraceEventType.Verbose);

                this.timeData = value;
                // Setting this makes TimeData the active entry. The other members are kept but not
                // written.
                this.rangeEntry = RangeEntry.TimeData;
            }
        }

        /// <summary>
        /// Defines a reference to another <see cref="IDataBaseItem"/>. Within a parameter a static reference
        /// is used to build up compositions.
        /// </summary> 
        public IChannelReference ChannelReference
        {
            get
            {
                TraceWrapper.WriteMessageToLogDebug(
                    AbstractBaseElement.traceSource,
                    this.resourceManager,
                    "Property.ChannelReference.Get",
                    TraceEventType.Verbose);

                return this.channelReference;
            }

            set
            {
                TraceWrapper.WriteMessageToLogDebug(
                    AbstractBaseElement.traceSource,
                    this.resourceManager,
                    "Property.ChannelReference.Set",
                    TraceEventType.Verbose);

                this.channelReference = value;
                // Setting this makes ChannelReference the active entry. The other members are kept
                // but not written.
                this.rangeEntry = RangeEntry.ChannelReference;
            }
        }

        /// <summary>
        /// Indicates the used member of this lower range.
        /// </summary> 
        public RangeEntry RangeEntry
        {
            get
            {
                TraceWrapper.WriteMessageToLogDebug(
                    AbstractBaseElement.traceSource,
                    this.resourceManager,
                    "Property.RangeEntry.Get",
                    TraceEventType.Verbose);

                // There is no setter. The entry changes only through the member setters or the
                // constructors.
                return this.rangeEntry;
            }
        }

        #endregion // #properties

        /***********************************************************
         * Constructors
         ***********************************************************/
        #region #constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="LowerRange"/> class. This means the element
        /// which is newly crated should be written into it's own file.
        /// </summary>
        /// <remarks>
        /// The constructor calls internally the base class constructor to set the class members.
        /// </remarks>
        /// <param name="resourceManager">Points to a Resource Manager containing localized information.</param>
        /// <param name="nodeId">Identification number. Used for related element identification.</param>
        /// <param name="numberData">Represents a numeric data type.</param>
        public LowerRange(
            ResourceManager resourceManager,
            string nodeId,
            INumberData numberData)
            : base(
                resourceManager,
                nodeId)
        {
            this.numberData = numberData;

            // A null argument leaves the range with entry Unknown, so an empty LowerRange element
            // is written.
            if (this.numberData != null)
            {
                // initialize member variable
                this.rangeEntry = RangeEntry.NumberData;
            }
            else
            {
                // initialize member variable
                this.rangeEntry = RangeEntry.Unknown;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="LowerRange"/> class. This means the element
        /// which is newly crated should be written into it's own file.
        /// </summary>
        /// <remarks>
        /// The constructor calls internally the base class constructor to set the class members.
        /// </remarks>
        /// <param name="resourceManager">Points to a Resource Manager containing localized information.</param>
        /// <param name="nodeId">Identification number. Used for related element identification.</param>
        /// <param name="stringData">Represents a string data type.</param>
        public LowerRange(
            ResourceManager resourceManager,
            string nodeId,
            IStringData stringData)
            : base(
                resourceManager,
                nodeId)
        {
            this.stringData = stringData;

            // A null argument gives entry Unknown instead of StringData.
            if (this.stringData != null)
            {
                // initialize member variable
                this.rangeEntry = RangeEntry.StringData;
            }
            else
            {
                // initialize member variable
                this.rangeEntry = RangeEntry.Unknown;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="LowerRange"/> class. This means the element
        /// which is newly crated should be written into it's own file.
        /// </summary>
        /// <remarks>
        /// The constructor calls internally the base class constructor to set the class members.
        /// </remarks>
        /// <param name="resourceManager">Points to a Resource Manager containing localized information.</param>
        /// <param name="nodeId">Identification number. Used for related element identification.</param>
        /// <param name="timeData">Represents a time data type.</param>
        public LowerRange(
            ResourceManager resourceManager,
            string nodeId,
            ITimeData timeData)
            : base(
                resourceManager,
                nodeId)
        {
            this.timeData = timeData;

            // A null argument gives entry Unknown instead of TimeData.
            if (this.timeData != null)
            {
                // initialize member variable
                this.rangeEntry = RangeEntry.TimeData;
            }
            else
            {
                // initialize member variable
                this.rangeEntry = RangeEntry.Unknown;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="LowerRange"/> class. This means the element
        /// which is newly crated should be written into it's own file.
        /// </summary>
        /// <remarks>
        /// The constructor calls internally the base class constructor to set the class members.
        /// </remarks>
        /// <param name="resourceManager">Points to a Resource Manager containing localized information.</param>
        /// <param name="nodeId">Identification number. Used for related element identification.</param>
        /// <param name="channelReference">Defines a reference to another <see cref="IDataBaseItem"/>.
        /// Within a parameter a static reference is used to build up compositions.</param>
        public LowerRange(
            ResourceManager resourceManager,
            string nodeId,
            IChannelReference channelReference)
            : base(
                resourceManager,
                nodeId)
        {
            this.channelReference = channelReference;

            // A null argument gives entry Unknown instead of ChannelReference.
            if (this.channelReference != null)
            {
                // initialize member variable
                this.rangeEntry = RangeEntry.ChannelReference;
            }
            else
            {
                // initialize member variable
                this.rangeEntry = RangeEntry.Unknown;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="LowerRange"/> class. This means the element
        /// which is newly crated should be written into it's own file.
        /// </summary>
        /// <remarks>
        /// The constructor calls internally the base class constructor to set the class members.
        /// </remarks>
        /// <param name="resourceManager">Points to a Resource Manager containing localized information.</param>
        /// <param name="nodeId">Identification number. Used for related element identification.</param>
        public LowerRange(
            ResourceManager resourceManager,
            string nodeId)
            : base(
                resourceManager,
                nodeId)
        {
            // initialize member variable
            this.rangeEntry = RangeEntry.Unknown;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="LowerRange"/> class from XML. It parses
        /// the complete XML sub tree from the current node.
        /// </summary>
        /// <remarks>
        /// The constructor calls internally the base class constructor to set the class members.
        /// </remarks>
        /// <param name="resourceManager">Points to a Resource Manager containing localized information.</param>
        /// <param name="xmlReader">XML reader to read current element from file.</param>
        public LowerRange(
            ResourceManager resourceManager, 
            XmlReader xmlReader)
            : base(
                resourceManager,
                xmlReader)
        {
            // copy the subtree 
            XmlReader localReader = xmlReader.ReadSubtree();

            // step through the XML sub tree and extract the individual values
            while (localReader.Read())
            {
                // localReader and xmlReader share one position, so the name check sees the node
                // just read.
                if (xmlReader.NodeType == XmlNodeType.Element)
                {
                    // check element name
                    switch (xmlReader.Name)
                    {
                        // Names are matched with the "fdt:" prefix included, as read from the
                        // file. The same element with another prefix falls through to default and
                        // is ignored.
                        case "fdt:NumberData":

                            // NumberData
                            this.numberData = new NumberData(this.resourceManager, xmlReader);

                            // set member variable
                            this.rangeEntry = RangeEntry.NumberData;

                            break;

                        case "fdt:StringData":

                            // StringData
                            this.stringData = new StringData(this.resourceManager, xmlReader);

                            // set member variable
                            this.rangeEntry = RangeEntry.StringData;

                            break;

                        case "fdt:TimeData":

                            // TimeData
                            this.timeData = new TimeData(this.resourceManager, xmlReader);

                            // set member variable
                            this.rangeEntry = RangeEntry.TimeData;

                            break;

                        case "fdt:ChannelReference":

                            // ChannelReference
                            this.channelReference = new ChannelReference(this.resourceManager, xmlReader);

                            // set member variable
                            this.rangeEntry = RangeEntry.ChannelReference;

                            break;
                        // Elements that are not recognised are skipped, and the entry stays at its
                        // previous value, which is Unknown when nothing matched.
                        default:

                            break;
                    }
                }
            }

            // close the reader
            localReader.Close();

            // This counts the members that are set. It is used to reject a range that has more
            // than one kind of value.
            int countNullMembers = 0;

            // check if the content is null
            if (this.numberData != null)
            {
                countNullMembers++;
            }

            // check if the content is null
            if (this.stringData != null)
            {
                countNullMembers++;
            }

            // check if the content is null
            if (this.TimeData != null)
            {
                countNullMembers++;
            }

            // check if the content is null
            if (this.channelReference != null)
            {
                countNullMembers++;
            }

            // Zero members are accepted, giving entry Unknown. Two or more members, for example
            // NumberData and TimeData, are traced and then rejected with an ArgumentException.
            if (countNullMembers > 1)
            {
                // range should have only one member variable; range is empty (tolerated)

                // trace the error
                TraceWrapper.WriteMessageToLog(
                    AbstractBaseElement.traceSource,
                    this.resourceManager,
                    "ToManyVariablesIntialized", 
                    TraceEventType.Error);

                // throw exception
                throw new ArgumentException();
            }
        } 

        /// <summary>
        /// Initializes a new instance of the <see cref="LowerRange"/> class. This means
        /// the element will be cloned.
        /// </summary>
        /// <param name="lowerRange">Lower range to copy in memory.</param>
        public LowerRange(LowerRange lowerRange)
            : base(lowerRange)
        {
            // Each member is deep-copied only if it is set. Null members stay null in the copy.
            if (lowerRange.NumberData != null)
            {
                this.numberData = lowerRange.NumberData.Clone() as INumberData;
            }

            if (lowerRange.StringData != null)
            {
                this.stringData = lowerRange.StringData.Clone() as IStringData;
            }

            if (lowerRange.TimeData != null)
            {
                this.timeData = lowerRange.TimeData.Clone() as ITimeData;
            }

            if (lowerRange.ChannelReference != null)
            {
                this.channelReference = lowerRange.ChannelReference.Clone() as IChannelReference;
            }

            // The entry is copied as it is, not worked out again from the members, so a copy made
            // after the setters were used keeps the same active member.
            this.rangeEntry = lowerRange.RangeEntry;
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
        /// This inherited clone implementation shows the new method instance
        /// of the template.
        /// </remarks>
        /// <returns>Returns a new deep object copy of <see cref="LowerRange"/> containing
        /// the same values and references.</returns>
        public override object Clone()
        {
            // This is a deep copy of all four members and the entry, made through the copy
            // constructor.
            return new LowerRange(this);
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
            xmlWriter.WriteStartElement("fdt", "LowerRange", "x-schema:FDTDataTypesSchema.xml");

            // write the base attributes of this object
            this.WriteBaseAttributes(xmlWriter, true);

            // Only the member chosen by rangeEntry is written, even if other members are set.
            // Unknown writes an empty element.
            switch (this.rangeEntry)
            {
                case RangeEntry.NumberData:

                    if (this.numberData != null)
                    {
                        this.numberData.WriteInstanceToXml(xmlWriter);
                    }
                    
                    break;

                case RangeEntry.StringData:

                    if (this.stringData != null)
                    {
                        this.stringData.WriteInstanceToXml(xmlWriter);
                    }
                    
                    break;

                case RangeEntry.TimeData:

                    if (this.timeData != null)
                    {
                        this.timeData.WriteInstanceToXml(xmlWriter);
                    }
                    
                    break;

                case RangeEntry.ChannelReference:
                    if (this.channelReference != null)
                    {
                        this.channelReference.WriteInstanceToXml(xmlWriter);
                    }
                    
                    break;
            }

            // write the end of the element
            xmlWriter.WriteEndElement();
        }

        #endregion [IAbstractBaseElement Implementation]     

        #endregion #methods
    }
}
