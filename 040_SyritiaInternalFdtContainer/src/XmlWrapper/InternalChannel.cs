namespace Syritia.Internal.Fdt.Container.XmlWrapper
{
    using System;
    using System.Diagnostics;
    using System.Resources;
    using System.Xml;

    using Syritia.Fdt.Container;
    using Syritia.Fdt.Container.XmlWrapper;

    /// <summary>
    /// Extends <see cref="AbstractBaseElement"/> for a Field Device Topology (FDT) internal channel.
    /// </summary>
    /// <remarks>
    /// <para>
    /// Extends <see cref="AbstractBaseElement"/> for a Field Device Topology (FDT) Specification
    /// internal channel for internal location of tags (physical elements).
    /// Normally the device topology contains just one internal channel and so also one explicit module.
    /// Multiple internal channels are used if there are configured multiple explicit modules.
    /// </para>
    /// </remarks>
    [Serializable]
    public class InternalChannel : AbstractBaseReadWriteAccessElement, IInternalChannel
    {
        /***********************************************************
         * Member Variables
         ***********************************************************/
        #region #member variables

        /// <summary>
        /// Contains the explicit module. Implements <see cref="IModule"/>.
        /// </summary>
        private IModule module;

        #endregion // #member variables

        /***********************************************************
         * Properties
         ***********************************************************/
        #region #properties

        /// <summary>
        /// Module within a internal channel.
        /// </summary>
        public IModule Module
        {
            get
            {
                TraceWrapper.WriteMessageToLogDebug(
                    AbstractBaseElement.traceSource,
                    this.resourceManager,
                    "Property.Module.Get",
                    TraceEventType.Verbose);

                return this.module;
            }

            set
            {
                TraceWrapper.WriteMessageToLogDebug(
                    AbstractBaseElement.traceSource,
                    this.resourceManager,
                    "Property.Module.Set",
                    TraceEventType.Verbose);

                this.module = value;
            }
        }

        #endregion // #properties

        /***********************************************************
         * Constructors
         ***********************************************************/
        #region #constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="InternalChannel"/> class. This means the element
        /// which is newly crated should be written into it's own file.
        /// </summary>
        /// <remarks>
        /// The constructor calls internally the base class constructor to set the class members.
        /// </remarks>
        /// <param name="resourceManager">Points to a Resource Manager containing localized information.</param>
        /// <param name="nodeId">Identification number. Used for related element identification.</param>
        /// <param name="readAccess">Shows read capability.</param>
        /// <param name="writeAccess">Shows write capability.</param>
        /// <param name="module">Contains the explicit module.</param>
        public InternalChannel(
            ResourceManager resourceManager,
            string nodeId,
            bool readAccess,
            bool writeAccess,
            IModule module)
            : base(
                resourceManager,
                nodeId,
                readAccess,
                writeAccess)
        {
            this.module = module;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="InternalChannel"/> class. This means the element
        /// which is newly crated should be written into it's own file.
        /// </summary>
        /// <remarks>
        /// The constructor calls internally the other constructor without a module.
        /// </remarks>
        /// <param name="resourceManager">Points to a Resource Manager containing localized information.</param>
        /// <param name="nodeId">Identification number. Used for related element identification.</param>
        /// <param name="readAccess">Shows read capability.</param>
        /// <param name="writeAccess">Shows write capability.</param>
        public InternalChannel(
            ResourceManager resourceManager,
            string nodeId,
            bool readAccess,
            bool writeAccess)
            : this(
                resourceManager,
                nodeId,
                readAccess,
                writeAccess,
                null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="InternalChannel"/> class from XML. It parses
        /// the complete XML sub tree from the current node.
        /// </summary>
        /// <remarks>
        /// The constructor calls internally the base class constructor to set the class members.
        /// </remarks>
        /// <param name="resourceManager">Points to a Resource Manager containing localized information.</param>
        /// <param name="xmlReader">XML reader to read current element from file.</param>
        public InternalChannel(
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
                // The subtree reader and xmlReader share one position, so each localReader.Read()
                // also moves xmlReader and the checks here see the current node.
                if (xmlReader.NodeType == XmlNodeType.Element)
                {
                    // Only Module elements are taken. Any other child element is skipped. If
                    // several Module elements appear, the last one wins.
                    if (xmlReader.Name == "Module")
                    {
                        // Module
                        this.module = new Module(this.resourceManager, xmlReader);
                    }
                }
            }

            // close the local reader
            localReader.Close();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="InternalChannel"/> class. This means
        /// the element will be cloned.
        /// </summary>
        /// <param name="internalChannel">Internal channel to copy in memory.</param>
        public InternalChannel(InternalChannel internalChannel)
            : base(internalChannel)
        {
            // module
            if (internalChannel.Module != null)
            {
                // The module is copied deeply, so changing the clone's module leaves the source
                // unchanged. A null module stays null.
                this.module = internalChannel.Module.Clone() as IModule;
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
        /// <returns>Returns a new deep object copy of <see cref="InternalChannel"/> containing
        /// the same values and references.</returns>
        public override object Clone()
        {
            // This is a deep copy made through the copy constructor. The module is cloned, not
            // shared.
            return new InternalChannel(this);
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

                // The error is traced before the throw, so a null writer is also logged through
                // the trace source.
                throw new ArgumentNullException("xmlWriter");
            }

            // write the start of the element
            xmlWriter.WriteStartElement("InternalChannel");

            // write the base attributes of this object
            this.WriteBaseAttributes(xmlWriter);

            // Module
            if (this.module != null)
            {
                // A null module writes an empty InternalChannel element. Reading that element back
                // gives a channel with a null module again.
                this.module.WriteInstanceToXml(xmlWriter);
            }

            // write the end of the element
            xmlWriter.WriteEndElement();
        }

        #endregion [IAbstractBaseElement Implementation]     

        #endregion #methods
    }
}
