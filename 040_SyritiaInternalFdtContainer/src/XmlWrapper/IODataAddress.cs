namespace Syritia.Internal.Fdt.Container.XmlWrapper
{
    using System;
    using System.Diagnostics;
    using System.Resources;
    using System.Xml;

    using Syritia.Fdt.Container;
    using Syritia.Fdt.Container.XmlWrapper;

    /// <summary>
    /// Extends <see cref="AbstractBaseElement"/> for a Field Device Topology (FDT) io data address.
    /// </summary>
    /// <remarks>
    /// The IO-Data address element is used to link an identification information element to one common bit
    /// in the PDIn/Out binary process data object that Field Devices exchange with the systems head.
    /// </remarks>
    [Serializable]
    public class IODataAddress : AbstractBaseElement, IIODataAddress
    {
        /***********************************************************
         * Member Variables
         ***********************************************************/
        #region #member variables

        /// <summary>
        /// Points to the bit address within the process data image of the devices read-write register.
        /// </summary>
        private uint bitOffset;

        #endregion // #member variables

        /***********************************************************
         * Properties
         ***********************************************************/
        #region #properties

        /// <summary>
        /// Points to the bit address within the process data image of the devices read-write register.
        /// </summary>
        public uint BitOffset
        {
            get
            {
                TraceWrapper.WriteMessageToLogDebug(
                    AbstractBaseElement.traceSource,
                    this.resourceManager,
                    "Property.BitOffset.Get",
                    TraceEventType.Verbose);

                // The value has no setter, so it is fixed after construction. It can only come
                // from the constructor, the XML attribute or a clone.
                return this.bitOffset;
            }
        }

        #endregion #properties

        /***********************************************************
         * Constructors
         ***********************************************************/
        #region #constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="IODataAddress"/> class. This means the element
        /// which is newly crated should be written into it's own file.
        /// </summary>
        /// <param name="resourceManager">Points to a Resource Manager containing localized information.</param>
        /// <param name="nodeId">Identification number. Used for related element identification.</param>
        /// <param name="bitOffset">Points to the bit address within the process data image of the
        /// devices read-write register.</param>
        public IODataAddress(
            ResourceManager resourceManager, 
            string nodeId,
            uint bitOffset)
            : base(
                resourceManager,
                nodeId)
        {
            // The value is not range-checked. Any uint is accepted as the bit offset.
            this.bitOffset = bitOffset;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="IODataAddress"/> class. This means that the
        /// element is part of the file being read.
        /// </summary>
        /// <remarks>
        /// It calls internally the base class initialization constructor which handles the object members
        /// contained in <see cref="AbstractBaseElement"/>. A missing bit offset attribute is traced.
        /// </remarks>
        /// <param name="resourceManager">Points to a Resource Manager containing localized information.</param>
        /// <param name="xmlReader">XML reader to read current element from file.</param>
        public IODataAddress(
            ResourceManager resourceManager, 
            XmlReader xmlReader)
            : base(
                resourceManager,
                xmlReader)
        {
            // Only a missing attribute is caught here. In that case the error is traced and
            // bitOffset keeps its default of 0, so reading goes on.
            try
            {
                // Get the current node's attribute bit offset 
                string attribute = xmlReader.GetAttribute("bitOffset");

                // Check if the content is null
                if (attribute == null)
                {
                    // Content is null
                    throw new ArgumentNullException("bitOffset");
                }

                // convert to uint
                this.bitOffset = XmlConvert.ToUInt32(attribute);
            }
            catch (ArgumentNullException argNullEx)
            {
                // trace the error
                TraceWrapper.WriteMessageToLog(AbstractBaseElement.traceSource, null, "ArgumentNullException", argNullEx.Message, TraceEventType.Error);
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="IODataAddress"/> class. This means
        /// the element will be cloned.
        /// </summary>
        /// <param name="ioDataAddress">IO data address to copy in memory.</param>
        public IODataAddress(IODataAddress ioDataAddress)
            : base(ioDataAddress)
        {
            // uint is a value type, so a plain copy is a full copy.
            this.bitOffset = ioDataAddress.BitOffset;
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
        /// <returns>Returns a new deep object copy of <see cref="IODataAddress"/> containing
        /// the same values and references.</returns>
        public override object Clone()
        {
            // This is a copy made through the copy constructor. Only bitOffset and the base
            // members are carried over.
            return new IODataAddress(this);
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
            xmlWriter.WriteStartElement("IODataAddress");

            // write the base attributes of this object
            this.WriteBaseAttributes(xmlWriter);

            // write the additional attributes
            xmlWriter.WriteAttributeString("bitOffset", XmlConvert.ToString(this.bitOffset));

            // write the end of the element
            xmlWriter.WriteEndElement();
        }

        #endregion [IAbstractBaseElement Implementation]     

        #endregion #methods
    }
}
