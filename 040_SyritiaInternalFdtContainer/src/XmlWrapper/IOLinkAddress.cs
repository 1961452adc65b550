namespace Syritia.Internal.Fdt.Container.XmlWrapper
{
    using System;
    using System.Diagnostics;
    using System.Resources;
    using System.Xml;

    using Syritia.Fdt.Container;
    using Syritia.Fdt.Container.XmlWrapper;

    /// <summary>
    /// Extends <see cref="AbstractBaseElement"/> for a Field Device Topology (FDT) io link address.
    /// </summary>
    /// <remarks>
    /// The IO-Link address element is used to link an identification information to one common bit in the
    /// PDIn/Out binary process data object that Field Devices exchange with the systems head. 
    /// </remarks>
    [Serializable]
    public class IOLinkAddress : AbstractBaseElement, IIOLinkAddress
    {
        /***********************************************************
         * Member Variables
         ***********************************************************/
        #region #member variables

        /// <summary>
        /// Indicates the port number. A value range from 0 to 255. 
        /// </summary>
        private uint portNumber;

        #endregion // #member variables

        /***********************************************************
         * Properties
         ***********************************************************/
        #region #properties

        /// <summary>
        /// Port number range from 0 to 255.
        /// </summary>
        public uint PortNumber
        {
            get
            {
                TraceWrapper.WriteMessageToLogDebug(
                    AbstractBaseElement.traceSource,
                    this.resourceManager,
                    "Property.PortNumber.Get",
                    TraceEventType.Verbose);

                return this.portNumber;
            }

            set
            {
                TraceWrapper.WriteMessageToLogDebug(
                    AbstractBaseElement.traceSource,
                    this.resourceManager,
                    "Property.PortNumber.Set",
                    TraceEventType.Verbose);

                // The setter applies no range check. Values above 255 are stored without a trace,
                // unlike in the constructor.
                this.portNumber = value;
            }
        }

        #endregion #properties

        /***********************************************************
         * Constructors
         ***********************************************************/
        #region #constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="IOLinkAddress"/> class. This means the element
        /// which is newly crated should be written into it's own file.
        /// </summary>
        /// <remarks>
        /// It calls internally the base class initialization constructor which handles the object members
        /// contained in <see cref="AbstractBaseElement"/>.
        /// </remarks>
        /// <param name="resourceManager">Points to a Resource Manager containing localized information.</param>
        /// <param name="nodeId">Identification number. Used for related element identification.</param>
        /// <param name="portNumber">Indicates the port number. A value range from 0 to 255.</param>
        public IOLinkAddress(
            ResourceManager resourceManager,
            string nodeId, 
            uint portNumber)
            : base(
                resourceManager,
                nodeId)
        {
            // The value is stored before the check. A port number above 255 is only traced, not
            // rejected or clamped, so for example 300 stays 300.
            this.portNumber = portNumber;

            // check the range
            if (this.portNumber > 255)
            {
                // Range exceed
                TraceWrapper.WriteMessageToLog(
                    AbstractBaseElement.traceSource,
                    this.resourceManager,
                    "Value.ExceedsRange",
                    TraceEventType.Error);
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="IOLinkAddress"/> class. This means that the
        /// element is part of the file being read.
        /// </summary>
        /// <remarks>
        /// It calls internally the base class initialization constructor which handles the object members
        /// contained in <see cref="AbstractBaseElement"/>.
        /// </remarks>
        /// <param name="resourceManager">Points to a Resource Manager containing localized information.</param>
        /// <param name="xmlReader">XML reader to read current element from file.</param>
        public IOLinkAddress(
            ResourceManager resourceManager,
            XmlReader xmlReader) 
            : base(
                resourceManager,
                xmlReader)
        {
            // No range check is made when reading. A missing portNumber attribute passes null to
            // XmlConvert and fails there. Non-numeric or negative text raises an exception.
            this.portNumber = XmlConvert.ToUInt32(xmlReader.GetAttribute("portNumber"));
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="IOLinkAddress"/> class. This means
        /// the element will be cloned.
        /// </summary>
        /// <param name="ioLinkAddress">IO link address to copy in memory.</param>
        public IOLinkAddress(IOLinkAddress ioLinkAddress)
            : base(ioLinkAddress)
        {
            // uint is a value type, so copying it copies it in full.
            this.portNumber = ioLinkAddress.PortNumber;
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
        /// <returns>Returns a new deep object copy of <see cref="IOLinkAddress"/> containing
        /// the same values and references.</returns>
        public override object Clone()
        {
            // This is a copy made through the copy constructor. Only portNumber and the base
            // members are carried over.
            return new IOLinkAddress(this);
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
            xmlWriter.WriteStartElement("iolink", "Address", "x-shema:#iolinkSchema");

            // write the base attributes of this object
            this.WriteBaseAttributes(xmlWriter);


            // nad the additional attributes
            xmlWriter.WriteAttributeString("portNumber", this.portNumber.ToString()); 

            // write the end of the element
            xmlWriter.WriteEndElement();
        }

        /// <summary>
        /// Returns a <see cref="string"/> that represents the current object.
        /// </summary>
        /// <returns>The port number.</returns>
        public override string ToString()
        {
            // Only the port number is returned, without the node id or any other base attributes.
            return this.portNumber.ToString();
        }

        #endregion [IAbstractBaseElement Implementation]     

        #endregion #methods
    }
}
