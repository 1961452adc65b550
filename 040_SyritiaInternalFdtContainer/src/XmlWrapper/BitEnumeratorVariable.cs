/*
 * Wraps an FDT BitEnumeratorVariable XML element that holds a required BitVariable child and an
 * optional BitEnumeratorEntries child. An instance is built from given objects, read from an
 * XmlReader positioned on the element, or deep-copied through the clone constructor. Reading walks
 * only this element's subtree and hands the shared reader to the child wrapper constructors.
 * WriteInstanceToXml writes the same structure back with the base attributes and both children.
 * The property accessors only trace and pass values through to the two fields.
 */
using System;
using System.Diagnostics;
using System.Resources;
using System.Xml;
using System.Xml.XPath;
using Syritia.Fdt.Container;
using Syritia.Fdt.Container.XmlWrapper;

namespace Syritia.Internal.Fdt.Container.XmlWrapper
{
    /// <summary>
    /// FDT BitEnumeratorVariable tag.
    /// </summary>
    [Serializable]
    public class BitEnumeratorVariable : AbstractBaseElement, IBitEnumeratorVariable
    {
        /// <summary>
        /// Required child: every constructor throws when it ends up null, though the setter accepts
        /// any value.
        /// </summary>
        private IBitVariable bitVariable;
        /// <summary>
        /// Optional child: null is allowed, and then no BitEnumeratorEntries element is written.
        /// </summary>
        private IBitEnumeratorEntries bitEnumeratorEntries;

        /// <summary>
        /// IBitVariable property.
        /// </summary>
        public IBitVariable BitVariable
        {
            get
            {
                TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.BitVariable.Get", TraceEventType.Verbose);
                return this.bitVariable;
            }
            set
            {
                TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.BitVariable.Set", TraceEventType.Verbose);
                this.bitVariable = value;
            }
        }

        /// <summary>
        /// IBitEnumeratorEntries property.
        /// </summary>
        public IBitEnumeratorEntries BitEnumeratorEntries
        {
            get
            {
                TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.BitEnumeratorEntries.Get", TraceEventType.Verbose);
                return this.bitEnumeratorEntries;
            }
            set
            {
                TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.BitEnumeratorEntries.Set", TraceEventType.Verbose);
                this.bitEnumeratorEntries = value;
            }
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="resourceManager">Overridden ResourceManager. Can be null.</param>
        /// <param name="nodeId">Node identifier overriding the elements NodeID.</param>
        /// <param name="bitVariable">IBitVariable</param>
        /// <param name="bitEnumeratorEntries">IBitEnumeratorEntries. Can be null if this tags childs are not going to be modified/created.</param>
        public BitEnumeratorVariable(ResourceManager resourceManager, string nodeId, IBitVariable bitVariable, IBitEnumeratorEntries bitEnumeratorEntries)
            : base(resourceManager, nodeId)
        {
            this.bitVariable = bitVariable;
            // The base constructor has already run, so the null check comes after it; the failure
            // is logged before the exception is thrown.
            if (this.bitVariable == null)
            {
                TraceWrapper.WriteMessageToLog(traceSource, this.resourceManager, "ArgumentNullException.BitVariable", TraceEventType.Error);
                throw new ArgumentNullException("bitVariable");
            }

            // Stored as given, even when null, because the entries are optional.
            this.bitEnumeratorEntries = bitEnumeratorEntries;
        }

        /// <summary>
        /// Constructor calls this(resourceManager, nodeId, bitVariable, null).
        /// </summary>
        /// <param name="resourceManager">Overridden ResourceManager. Can be null.</param>
        /// <param name="nodeId">Node identifier overriding the elements NodeID.</param>
        /// <param name="bitVariable">IBitVariable</param>
        public BitEnumeratorVariable(ResourceManager resourceManager, string nodeId, IBitVariable bitVariable)
            : this(resourceManager, nodeId, bitVariable, null)
        {
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="resourceManager">Overridden ResourceManager. Can be null.</param>
        /// <param name="xmlReader">XmlReader set in the correct position. XmlReader.NodeType should be XmlNodeType.Element.</param>
        public BitEnumeratorVariable(ResourceManager resourceManager, XmlReader xmlReader)
            : base(resourceManager, xmlReader)
        {

            // ReadSubtree limits the loop to this element and its descendants, so it stops at this
            // element's end tag instead of running into sibling elements.
            XmlReader childReader = xmlReader.ReadSubtree();
            while (childReader.Read())
            {
                // Reading the subtree reader also advances xmlReader, which is why the checks
                // below inspect xmlReader and pass it on to the child constructors.
                if (xmlReader.NodeType == XmlNodeType.Element)
                {
                    // Names are matched with their prefix exactly as written, for example
                    // "fdt:BitVariable". Any other element, including this element's own start
                    // tag, is skipped. If a child appears twice, the later one replaces the
                    // earlier one.
                    switch (xmlReader.Name)
                    {
                        case "fdt:BitVariable":
                            this.bitVariable = new BitVariable(this.resourceManager, xmlReader);
                            break;
                        case "fdt:BitEnumeratorEntries":
                            this.bitEnumeratorEntries = new BitEnumeratorEntries(this.resourceManager, xmlReader);
                            break;
                    }
                }
            }
            // Closing the subtree reader moves xmlReader to the end of this element, so the caller
            // continues after it.
            childReader.Close();

            // An element with no fdt:BitVariable child is rejected here, after the whole subtree
            // has been read.
            if (this.bitVariable == null)
            {
                TraceWrapper.WriteMessageToLog(traceSource, this.resourceManager, "BitVariable", TraceEventType.Error);
                throw new ArgumentNullException("bitVariable");
            }
        }

        /// <summary>
        /// Clone constructor
        /// </summary>
        /// <param name="bitEnumeratorVariable">BitEnumeratorVariable</param>
        public BitEnumeratorVariable(BitEnumeratorVariable bitEnumeratorVariable) : base(bitEnumeratorVariable)
        {
            // The child is cloned rather than shared with the source. The entries are cloned only
            // when the source has them, so a null stays null.
            this.bitVariable = bitEnumeratorVariable.BitVariable.Clone() as IBitVariable;
            if (bitEnumeratorVariable.BitEnumeratorEntries != null)
            {
                this.bitEnumeratorEntries = bitEnumeratorVariable.BitEnumeratorEntries.Clone() as IBitEnumeratorEntries;
            }
        }

        /// <summary>
        /// Clone
        /// </summary>
        /// <returns>New instance cloned from the current instance.</returns>
        public override object Clone()
        {
            return new BitEnumeratorVariable(this);
        }

        /// <summary>
        /// Writes instance to xml.
        /// </summary>
        /// <param name="xmlWriter">XmlWriter</param>
		public override void WriteInstanceToXml(XmlWriter xmlWriter)
		{
			// A null writer is logged and then rejected before anything is written.
			if (xmlWriter == null)
			{
				TraceWrapper.WriteMessageToLog(traceSource, this.resourceManager, "ArgumentNullException.XmlWriter", TraceEventType.Error);
				throw new ArgumentNullException("xmlWriter");
			}

			// The element is opened with the fdt prefix in the FDTDataTypesSchema namespace, and
			// the base attributes are written before any child element.
			xmlWriter.WriteStartElement("fdt", "BitEnumeratorVariable", "x-schema:FDTDataTypesSchema.xml");
			this.WriteBaseAttributes(xmlWriter, true);
			// Children are written in a fixed order, BitVariable first and then the entries if
			// present. The reader accepts them in either order.
			this.bitVariable.WriteInstanceToXml(xmlWriter);
			if (this.bitEnumeratorEntries != null)
			{
				this.bitEnumeratorEntries.WriteInstanceToXml(xmlWriter);
			}
			xmlWriter.WriteEndElement();
		}
    }
}
