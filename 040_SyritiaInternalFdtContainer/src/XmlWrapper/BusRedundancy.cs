using Syritia.Fdt.Container;
using Syritia.Fdt.Container.XmlWrapper;
using System;
using System.Resources;
using System.Xml;

namespace Syritia.Internal.Fdt.Container.XmlWrapper
{
    /// <summary>
    /// Bus information redundancy information
    /// </summary>
    [Serializable()]
    public class BusRedundancy : AbstractBaseElement, IBusRedundancy
    {
        /// <summary>
        /// Stays 0 when the attribute is missing or cannot be converted.
        /// </summary>
        private uint busRedundancyValue;

        /// <summary>
        /// Gets the bus redundacy value.
        /// </summary>
        public uint BusRedundancyValue
        {
            get
            {
                TraceWrapper.WriteMessageToLogDebug(AbstractBaseElement.traceSource, resourceManager, "Property.BusRedundancyValue.Get", System.Diagnostics.TraceEventType.Verbose);
                return busRedundancyValue;
            }
        }

        /// <summary>
        /// Creates a new instance of a <see cref="BusRedundancy"/> object.
        /// </summary>
        /// <param name="resourceManager">Resource manager to use.</param>
        /// <param name="NodeId">Uniquely identifies this element.</param>
        /// <param name="busRedundancyValue">Bus redundancy to set.</param>
        public BusRedundancy(ResourceManager resourceManager,
            string NodeId, uint busRedundancyValue)
            : base(resourceManager, NodeId)
        {
            // Sets the field again after the base constructor, for both resource manager values
            // alike.
            this.resourceManager = resourceManager;
            this.busRedundancyValue = busRedundancyValue;
        }

        /// <summary>
        /// Creates a new instance of a <see cref="BusRedundancy"/> object.
        /// </summary>
        /// <param name="resourceManager">Resource manager to use.</param>
        /// <param name="xmlReader">XmlReader, reader containg the serialized data for the bus redundancy object.</param>
        public BusRedundancy(ResourceManager resourceManager, XmlReader xmlReader)
            : base(resourceManager, xmlReader)
        {
            string busRedundancyString = xmlReader.GetAttribute("busRedundancy");
            // An empty or missing attribute leaves the value at 0.
            if (busRedundancyString != null && busRedundancyString.Length > 0)
            {
                try
                {
                    // Only InvalidCastException is caught; a non-numeric or out-of-range string
                    // throws FormatException or OverflowException, which reach the caller.
                    busRedundancyValue = Convert.ToUInt32(busRedundancyString);
                }
                catch (InvalidCastException ex)
                {
                    TraceWrapper.WriteMessageToLog(AbstractBaseElement.traceSource, this.resourceManager, "InvalidCastException.BusRedundancy", ex.Message, System.Diagnostics.TraceEventType.Error);
                }
            }
        }

        /// <summary>
        /// Copy contructor.
        /// </summary>
        /// <param name="busRedundancy">Bus redundancy object to copy.</param>
        public BusRedundancy(BusRedundancy busRedundancy)
            : base(busRedundancy)
        {
            this.resourceManager = busRedundancy.resourceManager;
            this.busRedundancyValue = busRedundancy.BusRedundancyValue;
        }

        /// <summary>
        /// Implements clone.
        /// </summary>
        /// <returns>Deep copy of this object as a clone.</returns>
        public override object Clone()
        {
            return new BusRedundancy(this);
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
            // No base attributes are written here, so a nodeId read by the base constructor is not
            // written back.
            xmlWriter.WriteStartElement("fdt", "BusRedundancy", "x-schema:FDTDataTypesSchema.xml");
            // Always written, so a missing attribute on input comes back as "0".
            xmlWriter.WriteAttributeString("busRedundancy", busRedundancyValue.ToString());
            xmlWriter.WriteEndElement();
        }
    }
}
