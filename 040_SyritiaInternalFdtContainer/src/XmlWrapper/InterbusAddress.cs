using System;
using System.Diagnostics;
using System.Resources;
using System.Xml;
using Syritia.Fdt.Container;
using Syritia.Fdt.Container.XmlWrapper;

namespace Syritia.Internal.Fdt.Container.XmlWrapper
{
    /// <summary>
    /// Implementation of the interface IInterbusAddress.
    /// </summary>
    [Serializable]
    public class InterbusAddress : AbstractBaseElement, IInterbusAddress
    {
        #region Local Variables

        // Elements
        private uint systemNumber;
        private uint segmentNumber;
        private uint positionNumber;

        #endregion

        #region Constructors / Destructors

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="resourceManager">Reference to resource manager (can be NULL)</param>
        /// <param name="nodeId">Node Id (GUID)</param>
        /// <param name="systemNumber">InterbusAddress system number</param>
        /// <param name="segmentNumber">InterbusAddress segment number</param>
        /// <param name="positionNumber">InterbusAddress position number</param>
        public InterbusAddress(ResourceManager resourceManager, string nodeId, uint systemNumber, uint segmentNumber, uint positionNumber)
            : base(resourceManager, nodeId)
        {
            this.systemNumber = systemNumber;

            // Out-of-range values above 255 are only logged and are kept unchanged. For example,
            // 300 is stored as 300.
            if (this.systemNumber > 255)
            {
                TraceWrapper.WriteMessageToLog(traceSource, this.resourceManager, "Value.ExceedsRange", TraceEventType.Error);
            }

            this.segmentNumber = segmentNumber;
            if (this.segmentNumber > 255)
            {
                TraceWrapper.WriteMessageToLog(traceSource, this.resourceManager, "Value.ExceedsRange", TraceEventType.Error);
            }

            this.positionNumber = positionNumber;
            if (this.positionNumber > 255)
            {
                TraceWrapper.WriteMessageToLog(traceSource, this.resourceManager, "Value.ExceedsRange", TraceEventType.Error);
            }
        }

        /// <summary>
        /// Constructor from XmlReader
        /// </summary>
        /// <param name="resourceManager">Reference to resource manager (can be NULL)</param>
        /// <param name="xmlReader">Reference to XmlReader (NOT NULL)</param>
        /// <exception cref="ArgumentNullException">xmlReader is NULL</exception>
        public InterbusAddress(ResourceManager resourceManager, XmlReader xmlReader)
            : base(resourceManager, xmlReader)
        {
            // A missing attribute yields null, and XmlConvert then throws. No 255 range check is
            // applied on this path.
            systemNumber = XmlConvert.ToUInt32(xmlReader.GetAttribute("systemNumber"));

            segmentNumber = XmlConvert.ToUInt32(xmlReader.GetAttribute("segmentNumber"));

            positionNumber = XmlConvert.ToUInt32(xmlReader.GetAttribute("positionNumber"));
        }

        /// <summary>
        /// Copy constructor.
        /// </summary>
        /// <param name="interbusAddress">The InterbusAddress to be copied.</param>
        public InterbusAddress(InterbusAddress interbusAddress)
            : base (interbusAddress)
        {
            systemNumber = interbusAddress.SystemNumber;

            segmentNumber = interbusAddress.SegmentNumber;

            positionNumber = interbusAddress.PositionNumber;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the system number of the address.
        /// </summary>
        public uint SystemNumber
        {
            get
            {
                TraceWrapper.WriteMessageToLogDebug(traceSource, this.resourceManager, "Property.SystemNumber.Get", TraceEventType.Verbose);
                return systemNumber;
            }
            set
            {
                TraceWrapper.WriteMessageToLogDebug(traceSource, this.resourceManager, "Property.SystemNumber.Set", TraceEventType.Verbose);
                // The setters do not check the 0 to 255 range that the value constructor logs
                // against.
                systemNumber = value;
            }
        }

        /// <summary>
        /// Gets or sets the segment number of the address.
        /// </summary>
        public uint SegmentNumber
        {
            get
            {
                TraceWrapper.WriteMessageToLogDebug(traceSource, this.resourceManager, "Property.SegmentNumber.Get", TraceEventType.Verbose);
                return segmentNumber;
            }
            set
            {
                TraceWrapper.WriteMessageToLogDebug(traceSource, this.resourceManager, "Property.SegmentNumber.Set", TraceEventType.Verbose);
                segmentNumber = value;
            }
        }

        /// <summary>
        /// Gets or sets the position number of the address.
        /// </summary>
        public uint PositionNumber
        {
            get
            {
                TraceWrapper.WriteMessageToLogDebug(traceSource, this.resourceManager, "Property.PositionNumber.Get", TraceEventType.Verbose);
                return positionNumber;
            }
            set
            {
                TraceWrapper.WriteMessageToLogDebug(traceSource, this.resourceManager, "Property.PositionNumber.Set", TraceEventType.Verbose);
                positionNumber = value;
            }
        }
        #endregion

        #region ICloneable Members

        /// <summary>
        /// Copy method.
        /// </summary>
        /// <returns>A copy of this InterbusAddress.</returns>
        public override object Clone()
        {
            return new InterbusAddress(this);
        }

        #endregion

        #region Overrides of AbstractBaseElement
        /// <summary>
        /// Method to write the instance to XML.
        /// </summary>
        /// <param name="xmlWriter">Reference to XmlWriter (NOT NULL)</param>
        /// <exception cref="ArgumentNullException">xmlWriter is NULL</exception>
        public override void WriteInstanceToXml(XmlWriter xmlWriter)
        {
            if (xmlWriter == null)
            {
                TraceWrapper.WriteMessageToLog(traceSource, this.resourceManager, "ArgumentNullException.XmlWriter", TraceEventType.Error);

                throw new ArgumentNullException("xmlWriter");
            }

            // The element is written with the "interbus" prefix in an inline schema namespace, so
            // readers must match on that namespace as well as the local name.
            xmlWriter.WriteStartElement("interbus", "Address", "x-schema:#inlineSchema");

            base.WriteBaseAttributes(xmlWriter);

            // The attribute names must match those read by the XmlReader constructor.
            xmlWriter.WriteAttributeString("systemNumber", systemNumber.ToString());
            xmlWriter.WriteAttributeString("segmentNumber", segmentNumber.ToString());
            xmlWriter.WriteAttributeString("positionNumber", positionNumber.ToString());

            xmlWriter.WriteEndElement();
        }

        /// <summary>
        /// Method to convert the instance to string.
        /// </summary>
        /// <returns>A string that represents the current object.</returns>
        public override string ToString()
        {
            // The address prints as three dotted numbers. For example, system 1, segment 2 and
            // position 3 give "1.2.3".
            return systemNumber.ToString() + "." + segmentNumber.ToString() + "." + positionNumber.ToString();
        }

        #endregion
    }
}
