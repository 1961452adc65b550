using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Resources;
using System.Xml;
using Syritia.Fdt.Container;
using Syritia.Fdt.Container.XmlWrapper;

namespace Syritia.Internal.Fdt.Container.XmlWrapper
{
    /// <summary>
    /// FDT BusAddressRanges tag.
    /// </summary>
    [Serializable]
    public class BusAddressRanges : AbstractBaseElement, IBusAddressRanges
    {
        private readonly List<IBusAddressRange> busAddressRangeList;

        private Guid busCategory;

        /// <summary>
        /// IBusAddressRange readonly list property.
        /// </summary>
        public ReadOnlyCollection<IBusAddressRange> BusAddressRangeList
        {
            get
            {
                TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.BusAddressRangeList.Get", TraceEventType.Verbose);
                // Callers get a read-only view, so ranges can be added only through construction.
                return this.busAddressRangeList.AsReadOnly();
            }
        }

        /// <summary>
        /// The BusCategory that the BusAddressRanges (exclusively) belongs to.
        /// </summary>
        public Guid BusCategory
        {
            get
            {
                TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.BusCategory.Get", TraceEventType.Verbose);
                return this.busCategory;
            }
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="resourceManager">Overridden ResourceManager. Can be null.</param>
        /// <param name="nodeId">Node identifier overriding the elements NodeID.</param>
        /// <param name="busScanAddressRangeList">IBusAddressRange list which tells the address space that is scanned for equipment. Must contain at least one item.</param>
        /// <param name="busCategory">Guid identifier for a BusCategory that the BusAddressRangeList applies to.</param>
        public BusAddressRanges(ResourceManager resourceManager, string nodeId, List<IBusAddressRange> busScanAddressRangeList, Guid busCategory)
            : base(resourceManager, nodeId)
        {
            // At least one range is required, and a null list is rejected the same as an empty
            // one.
            if (busScanAddressRangeList == null || busScanAddressRangeList.Count < 1)
            {
                TraceWrapper.WriteMessageToLog(traceSource, null, "ArgumentNullException.BusAddressRangeList", TraceEventType.Error);
                throw new ArgumentNullException("busAddressRangeList");
            }
            // The caller's list is kept by reference, so later changes to it show through this
            // instance.
            this.busAddressRangeList = busScanAddressRangeList;
            this.busCategory = busCategory;
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="resourceManager">Overridden ResourceManager. Can be null.</param>
        /// <param name="xmlReader">XmlReader set in the correct position. XmlReader.NodeType should be XmlNodeType.Element.</param>
        public BusAddressRanges(ResourceManager resourceManager, XmlReader xmlReader)
            : base(resourceManager, xmlReader)
        {
            busAddressRangeList = new List<IBusAddressRange>(5);
            string busCategoryString = xmlReader.GetAttribute("busCategory");
            // A missing category throws without logging, unlike the other failures here.
            if (String.IsNullOrEmpty(busCategoryString))
            {
                throw new ArgumentNullException("busCategory");
            }
            // The Guid constructor throws FormatException for a value that is not in a Guid
            // format.
            busCategory = new Guid(busCategoryString);

            XmlReader childReader = xmlReader.ReadSubtree();
            while (childReader.Read())
            {
                // Matching the bare name pairs with the unprefixed name used when writing ranges.
                if (xmlReader.NodeType == XmlNodeType.Element
                    && xmlReader.Name == "BusAddressRange")
                {
                    busAddressRangeList.Add(new BusAddressRange(this.resourceManager, xmlReader));
                }
            }
            childReader.Close();

            // The check runs after the subtree has been read, so an empty range list fails only
            // once the whole element has been consumed.
            if (busAddressRangeList.Count < 1)
            {
                TraceWrapper.WriteMessageToLog(traceSource, this.resourceManager, "BusAddressRangeList", TraceEventType.Error);
                throw new ArgumentNullException("busAddressRangeList");
            }
        }

        /// <summary>
        /// Clone constructor
        /// </summary>
        /// <param name="busAddressRanges">BusAddressRanges</param>
        public BusAddressRanges(BusAddressRanges busAddressRanges) : base(busAddressRanges)
        {
            // Guid is a value type, so the string round trip produces the same value as plain
            // assignment.
            busCategory = new Guid(busAddressRanges.BusCategory.ToString());
            busAddressRangeList = new List<IBusAddressRange>(busAddressRanges.BusAddressRangeList.Count);
            foreach (IBusAddressRange range in busAddressRanges.BusAddressRangeList)
            {
                // The cast requires every range to be the concrete BusAddressRange type; any other
                // implementation throws InvalidCastException.
                busAddressRangeList.Add((BusAddressRange)range.Clone());
            }
        }

        /// <summary>
        /// Clone
        /// </summary>
        /// <returns>New instance cloned from the current instance.</returns>
        public override object Clone()
        {
            return new BusAddressRanges(this);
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

            // The element name written here is BusAddressRangeList, not the class name, and it
            // carries no fdt prefix.
            xmlWriter.WriteStartElement("BusAddressRangeList");
            base.WriteBaseAttributes(xmlWriter);
            xmlWriter.WriteAttributeString("busCategory", busCategory.ToString());
            foreach (IBusAddressRange ranges in busAddressRangeList)
            {
                ranges.WriteInstanceToXml(xmlWriter);
            }
            xmlWriter.WriteEndElement();
        }
    }
}
