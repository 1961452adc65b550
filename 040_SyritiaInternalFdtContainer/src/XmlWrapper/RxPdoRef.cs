using System;
using System.Xml;
using System.Diagnostics.CodeAnalysis;
using System.Resources;
using Syritia.Fdt.Container;


namespace Syritia.Internal.Fdt.Container.XmlWrapper
{
    /// <summary>
    /// Implementation of <see cref="Syritia.Fdt.Container.XmlWrapper.IRxPdoRef" /> interface.
    /// </summary>
    /// This class is a read-only class representing a RxPdoRef element in the Xml file. 
    /// If something is added, the Clone function must be updated.
    [Serializable]
    public class RxPdoRef : AbstractBaseElement, Syritia.Fdt.Container.XmlWrapper.IRxPdoRef
    {
        /// <summary>
        /// Read from an attribute with a prefix and written back under the same qualified name.
        /// </summary>
        private uint bitPosition;
        /// <summary>
        /// Implementation of <see cref="Syritia.Fdt.Container.XmlWrapper.IRxPdoRef.BitPosition" />
        /// </summary>
        public uint BitPosition
        {
            get
            {
                // This message is not added to the error log since it happens very often.
                TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.BitPosition.Get", System.Diagnostics.TraceEventType.Verbose);
                return this.bitPosition;
            }
        }

        private uint index;
        /// <summary>
        /// Implementation of <see cref="Syritia.Fdt.Container.XmlWrapper.IRxPdoRef.Index" />
        /// </summary>
        public uint Index
        {
            get
            {
                // This message is not added to the error log since it happens very often.
                TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.Index.Get", System.Diagnostics.TraceEventType.Verbose);
                return this.index;
            }
        }

        /// <summary>
        /// Constructor for <see cref="RxPdoRef"/> class.
        /// </summary>
        /// <param name="resourceManager">Specifies the <see cref="ResourceManager" /> instance from which
        /// localized messages are to be retrieved.</param>
        /// <param name="nodeId">Specifies the internal id for this element.</param>
        /// <param name="bitPosition">Specifies the bit position of the RxPdoRef.</param>
        /// <param name="index">Specifi the index of the RxPdoRef.</param>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "3")]
        public RxPdoRef(ResourceManager resourceManager, String nodeId, uint bitPosition, uint index)
            : base(resourceManager, nodeId)
        {
            this.bitPosition = bitPosition;
            this.index = index;
        }

        /// <summary>
        /// Constructor for <see cref="RxPdoRef"/> class.
        /// </summary>
        /// <param name="resourceManager">Specifies the <see cref="ResourceManager" /> instance from which
        /// localized messages are to be retrieved.</param>
        /// <param name="xmlReader">Specifies the XML reader instance used to populate the object.</param>
        public RxPdoRef(ResourceManager resourceManager, XmlReader xmlReader)
            : base(resourceManager, xmlReader)
        {
            try
            {
                // Attribute
                String attributeString = xmlReader.GetAttribute("fdt:bitPosition");
                // Unlike the submodule checks, only a missing attribute is rejected here; an empty
                // value reaches ToUInt32 and throws FormatException, which is not caught.
                if (attributeString == null)
                {
                    throw new ArgumentNullException("fdt:bitPosition");
                }
                // ToUInt32 accepts 0 to 4294967295; a negative or larger value throws
                // OverflowException, which propagates to the caller.
                bitPosition = XmlConvert.ToUInt32(attributeString);

                attributeString = xmlReader.GetAttribute("fdt:index");
                if (attributeString == null)
                {
                    throw new ArgumentNullException("fdt:index");
                }
                index = XmlConvert.ToUInt32(attributeString);

            }
            catch (ArgumentNullException exception)
            {
                // A null resource manager is passed here, unlike the other logs in this class.
                TraceWrapper.WriteMessageToLog(traceSource, null, "ArgumentNullException", exception.Message, System.Diagnostics.TraceEventType.Error);
                throw;
            }
        }

        /// <summary>
        /// This constructor is used by the <see cref="Clone"/>-method and copies all references instead of allocating
        /// new elements. The inherited object is also shallow-copied.
        /// </summary>
        /// <param name="rxPdoRef">The interface from where the data is read.</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0")]
        public RxPdoRef(RxPdoRef rxPdoRef)
            :base(rxPdoRef)
        {
            // These reads go through the getters and so also write a debug trace for each copied
            // value.
            bitPosition = rxPdoRef.BitPosition;
            index = rxPdoRef.Index;
        }

        /// <summary>
        /// Implementation of <see cref="Syritia.Fdt.Container.XmlWrapper.IRxPdoRef.Clone" />.
        /// </summary>
        /// <returns>An exact copy of the instance.</returns>
        public override Object Clone()
        {
            return new RxPdoRef(this);
        }

        /// <summary>
        /// Implementation of <see cref="Syritia.Fdt.Container.XmlWrapper.IRxPdoRef.WriteInstanceToXml" />.
        /// </summary>
        /// <param name="xmlWriter">The <see cref="XmlWriter" /> instance to which the XML object will be written.</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0")]
        public override void WriteInstanceToXml(XmlWriter xmlWriter)
        {
            if (xmlWriter == null)
            {
                TraceWrapper.WriteMessageToLog(traceSource, resourceManager, "ArgumentNullException.XmlWriter", System.Diagnostics.TraceEventType.Error);
                throw new ArgumentNullException("xmlWriter");
            }

            // The element is written without a namespace, unlike the pnio elements.
            xmlWriter.WriteStartElement("RxPdoRef");

            //Write base attributes.
            this.WriteBaseAttributes(xmlWriter);

            // Writes out under the same "fdt:" names the reader expects.
            xmlWriter.WriteAttributeString("fdt", "bitPosition", "x-schema:FDTDataTypesSchema.xml", XmlConvert.ToString(bitPosition));
            xmlWriter.WriteAttributeString("fdt", "index", "x-schema:FDTDataTypesSchema.xml", XmlConvert.ToString(index));

            xmlWriter.WriteEndElement();
        }
    }
}
