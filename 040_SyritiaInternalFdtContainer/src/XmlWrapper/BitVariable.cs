using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Resources;
using System.Xml;
using Syritia.Fdt.Container;
using Syritia.Fdt.Container.XmlWrapper;

namespace Syritia.Internal.Fdt.Container.XmlWrapper
{
    /// <summary>
    /// FDT BitVariable tag.
    /// </summary>
    [Serializable]
    public class BitVariable : AbstractBaseElement, IBitVariable
    {
        /// <summary>
        /// The list reference never changes after construction, but its contents can be edited
        /// through the property.
        /// </summary>
        private readonly IList<IEnumeratorEntry> enumeratorEntries;

        /// <summary>
        /// IEnumeratorEntry list.
        /// </summary>
        public IList<IEnumeratorEntry> EnumeratorEntries
        {
            get
            {
                TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.EnumeratorEntries.Get", TraceEventType.Verbose);
                return this.enumeratorEntries;
            }
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="resourceManager">Overridden ResourceManager. Can be null.</param>
        /// <param name="nodeId">Node identifier overriding the elements NodeID.</param>
        /// <param name="enumeratorEntries">IEnumeratorEntry list. Can be null if childs are not going to be modified/created.</param>
        public BitVariable(ResourceManager resourceManager, string nodeId, IList<IEnumeratorEntry> enumeratorEntries)
            : base(resourceManager, nodeId)
        {
            // The caller's list is kept by reference, not copied, and may be null.
            this.enumeratorEntries = enumeratorEntries;
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="resourceManager">Overridden ResourceManager. Can be null.</param>
        /// <param name="xmlReader">XmlReader set in the correct position. XmlReader.NodeType should be XmlNodeType.Element.</param>
        public BitVariable(ResourceManager resourceManager, XmlReader xmlReader)
            : base(resourceManager, xmlReader)
        {
            // Parsed instances always get a list, so one with no entry tags holds an empty list
            // rather than null.
            enumeratorEntries = new List<IEnumeratorEntry>(3);
            XmlReader childReader = xmlReader.ReadSubtree();
            while (childReader.Read())
            {
                // Entries are matched by the prefixed name, so an entry written with a different
                // prefix is not picked up.
                if (xmlReader.NodeType == XmlNodeType.Element
                    && xmlReader.Name == "fdt:EnumeratorEntry")
                {
                    enumeratorEntries.Add(new EnumeratorEntry(this.resourceManager, xmlReader));
                }
            }
            childReader.Close();
        }

        /// <summary>
        /// Clone constructor
        /// </summary>
        /// <param name="bitVariable">BitVariable</param>
        public BitVariable(BitVariable bitVariable) : base(bitVariable)
        {
            // A source with a null list produces a clone whose list is also null.
            if (bitVariable.EnumeratorEntries != null)
            {
                this.enumeratorEntries = new List<IEnumeratorEntry>(bitVariable.EnumeratorEntries.Count);
                foreach (IEnumeratorEntry entry in bitVariable.EnumeratorEntries)
                {
                    // Each entry is cloned, so the copy shares no entry objects with the source.
                    enumeratorEntries.Add((IEnumeratorEntry)entry.Clone());
                }
            }
        }

        /// <summary>
        /// Clone
        /// </summary>
        /// <returns>New instance cloned from the current instance.</returns>
        public override object Clone()
        {
            return new BitVariable(this);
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

			xmlWriter.WriteStartElement("fdt", "BitVariable", "x-schema:FDTDataTypesSchema.xml");
			this.WriteBaseAttributes(xmlWriter, true);
			// An instance built with a null list writes no entry tags.
			if (this.enumeratorEntries != null)
			{
				foreach (IEnumeratorEntry entry in this.enumeratorEntries)
				{
					entry.WriteInstanceToXml(xmlWriter);
				}
			}
			xmlWriter.WriteEndElement();
		}
    }
}
