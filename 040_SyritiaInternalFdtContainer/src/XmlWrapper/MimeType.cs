namespace Syritia.Internal.Fdt.Container.XmlWrapper
{
    using System;
    using System.Diagnostics;
    using System.Resources;
    using System.Xml;

    using Syritia.Fdt.Container;
    using Syritia.Fdt.Container.XmlWrapper;

    /// <summary>
    /// Extends <see cref="AbstractBaseElement"/> for a Field Device Topology (FDT) mime type.
    /// </summary>
    /// <remarks>
    /// DTMs may provide various file formats for their dynamic part. The mime-type is one of these file
    /// formats.
    /// </remarks>
    [Serializable]
    public class MimeType : AbstractBaseElement, IMimeType
    {
        /***********************************************************
         * Member Variables
         ***********************************************************/
        #region #member variables

        /// <summary>
        /// Mime type.
        /// </summary>
        private string mimetype;

        #endregion // #member variables

        /***********************************************************
         * Properties
         ***********************************************************/
        #region #properties

        /// <summary>
        /// Mime type string.
        /// </summary>
        public string Mimetype
        {
            get
            {
                TraceWrapper.WriteMessageToLogDebug(
                    AbstractBaseElement.traceSource,
                    this.resourceManager,
                    "Property.Mimetype.Get",
                    TraceEventType.Verbose);

                // The value can be null when the XML attribute was missing.
                return this.mimetype;
            }

            set
            {
                TraceWrapper.WriteMessageToLogDebug(
                    AbstractBaseElement.traceSource,
                    this.resourceManager,
                    "Property.Mimetype.Set",
                    TraceEventType.Verbose);

                this.mimetype = value;
            }
        }

        #endregion // #properties

        /***********************************************************
         * Constructors
         ***********************************************************/
        #region #constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="MimeType"/> class. This means the element
        /// which is newly crated should be written into it's own file.
        /// </summary>
        /// <remarks>
        /// The constructor calls internally the base class constructor to set the class members.
        /// </remarks>
        /// <param name="resourceManager">Points to a Resource Manager containing localized information.</param>
        /// <param name="nodeId">Identification number. Used for related element identification.</param>
        /// <param name="mimetype">Mime type description.</param>
        public MimeType(
            ResourceManager resourceManager,
            string nodeId,
            string mimetype)
            : base(
                resourceManager,
                nodeId)
        {
            this.mimetype = mimetype;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="MimeType"/> class from XML. It parses
        /// the complete XML sub tree from the current node.
        /// </summary>
        /// <remarks>
        /// The constructor calls internally the base class constructor to set the class members.
        /// </remarks>
        /// <param name="resourceManager">Points to a Resource Manager containing localized information.</param>
        /// <param name="xmlReader">XML reader to read current element from file.</param>
        public MimeType(
            ResourceManager resourceManager, 
            XmlReader xmlReader)
            : base(
                resourceManager,
                xmlReader)
        {
            // A missing mime-type attribute gives null here, not an empty string.
            this.mimetype = xmlReader.GetAttribute("mime-type");
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="MimeType"/> class. This means
        /// the element will be cloned.
        /// </summary>
        /// <param name="mimeType">Mime Type to copy in memory.</param>
        public MimeType(MimeType mimeType)
            : base(mimeType)
        {
            // The string is copied through the shared base helper, so the copy does not depend on
            // the source's reference.
            this.mimetype = AbstractBaseElement.GetClonedString(mimeType.Mimetype);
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
        /// <returns>Returns a new deep object copy of <see cref="MimeType"/> containing
        /// the same values and references.</returns>
        public override object Clone()
        {
            // This is a copy made through the copy constructor. The mime type and the base members
            // are carried over.
            return new MimeType(this);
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
            xmlWriter.WriteStartElement("MimeType");

            // write the base attributes of this object
            this.WriteBaseAttributes(xmlWriter);

            // Null and empty values both leave out the attribute, so either one reads back as
            // null.
            if (this.mimetype != null && this.mimetype.Length > 0)
            {
                xmlWriter.WriteAttributeString("mime-type", this.mimetype);
            }

            // write the end of the element
            xmlWriter.WriteEndElement();
        }  

        #endregion [IAbstractBaseElement Implementation]

        #endregion #methods
    }
}
