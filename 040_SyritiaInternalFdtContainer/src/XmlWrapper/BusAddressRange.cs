using System;
using System.Diagnostics;
using System.Resources;
using System.Xml;
using Syritia.Fdt.Container;
using Syritia.Fdt.Container.XmlWrapper;

namespace Syritia.Internal.Fdt.Container.XmlWrapper
{
    /// <summary>
    /// FDT:BusAddressRange tag.
    /// </summary>
    [Serializable]
    public class BusAddressRange : AbstractBaseElement, IBusAddressRange
    {
        private string busAddressBegin;

        private string busAddressEnd;

        /// <summary>
        /// BusAddressBegin
        /// </summary>
        public String BusAddressBegin
        {
            get
            {
                TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.BusAddressBegin.Get", TraceEventType.Verbose);
                return this.busAddressBegin;
            }
        }

        /// <summary>
        /// BusAddressEnd
        /// </summary>
        public String BusAddressEnd
        {
            get
            {
                TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.BusAddressEnd.Get", TraceEventType.Verbose);
                return this.busAddressEnd;
            }
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="resourceManager">Overridden ResourceManager. Can be null.</param>
        /// <param name="nodeId">Node identifier overriding the elements NodeID.</param>
        /// <param name="busAddressBegin">This info element specifies the first address in the range.</param>
        /// <param name="busAddressEnd">This info element specifies the last address in the range. Can be null if optional.</param>
        public BusAddressRange(ResourceManager resourceManager, string nodeId, string busAddressBegin, string busAddressEnd)
            : base(resourceManager, nodeId)
        {
            // An empty string is rejected just like null, since a range needs a first address.
            if (busAddressBegin == null || busAddressBegin.Length < 1)
            {
                TraceWrapper.WriteMessageToLog(traceSource, null, "ArgumentNullException.BusAddressBegin", TraceEventType.Error);
                throw new ArgumentNullException("busAddressBegin");
            }
            this.busAddressBegin = busAddressBegin;
            this.busAddressEnd = busAddressEnd;
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="resourceManager">Overridden ResourceManager. Can be null.</param>
        /// <param name="xmlReader">XmlReader set in the correct position. XmlReader.NodeType should be XmlNodeType.Element.</param>
        public BusAddressRange(ResourceManager resourceManager, XmlReader xmlReader)
            : base(resourceManager, xmlReader)
        {
            // Unlike the code constructor, a missing begin address is only logged, and the element
            // is still built with a null begin and end.
            try
            {
                busAddressBegin = xmlReader.GetAttribute("busAddressBegin");
                if (String.IsNullOrEmpty(busAddressBegin))
                {
                    throw new ArgumentNullException("busAddressBegin");
                }
                // The end address is read only after the begin check, so it stays null whenever
                // the begin is missing.
                busAddressEnd = xmlReader.GetAttribute("busAddressEnd");
            }
            catch (ArgumentNullException ane)
            {
                TraceWrapper.WriteMessageToLog(traceSource, this.resourceManager, "ArgumentNullException", ane.Message, TraceEventType.Error);
            }
        }

        /// <summary>
        /// Clone constructor
        /// </summary>
        /// <param name="busAddressRange">BusAddressRange</param>
        public BusAddressRange(BusAddressRange busAddressRange)
            : base(busAddressRange)
        {
            // The end may be null, so the helper must accept null input.
            busAddressBegin = GetClonedString(busAddressRange.BusAddressBegin);
            busAddressEnd = GetClonedString(busAddressRange.BusAddressEnd);
        }

        /// <summary>
        /// Clone
        /// </summary>
        /// <returns>New instance cloned from the current instance.</returns>
        public override object Clone()
        {
            return new BusAddressRange(this);
        }

        /// <summary>
        /// Writes instance to xml.
        /// </summary>
        /// <param name="xmlWriter">XmlWriter</param>
        public override void WriteInstanceToXml(XmlWriter xmlWriter)
        {
            if (xmlWriter == null)
            {
                TraceWrapper.WriteMessageToLog(traceSource, this.resourceManager, "ArgumentNullException.XmlWriter", TraceEventType.Error);
                throw new ArgumentNullException("xmlWriter");
            }

            // This element is written without the prefix and namespace used by the fdt elements,
            // and parsing likewise matches the bare name.
            xmlWriter.WriteStartElement("BusAddressRange");
            base.WriteBaseAttributes(xmlWriter);
            // The begin attribute is always written, even when parsing left it null.
            xmlWriter.WriteAttributeString("busAddressBegin", busAddressBegin);
            // A null or empty end is omitted, so an empty value does not survive the round trip.
            if (!String.IsNullOrEmpty(busAddressEnd))
            {
                xmlWriter.WriteAttributeString("busAddressEnd", busAddressEnd);
            }
            xmlWriter.WriteEndElement();
        }
    }
}
