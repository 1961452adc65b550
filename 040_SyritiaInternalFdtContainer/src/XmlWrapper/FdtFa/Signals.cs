using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Resources;
using System.Xml;
using Syritia.Fdt.Container;
using Syritia.Fdt.Container.XmlWrapper;
using Syritia.Fdt.Container.XmlWrapper.FdtFa;

namespace Syritia.Internal.Fdt.Container.XmlWrapper.FdtFa
{
    /// <summary>
    /// Ordered collection of Signal objects read from a Signals element. Document order is kept.
    /// </summary>
    public class Signals : AbstractBaseElement, IFdtFaSignals, IEnumerable<IFdtFaSignal>
    {
        public const string XmlElementTag = "Signals"; // element tag (if n to 1 then writing collection tag, in 1 to 1 not written)

        #region publicly IList, IEnumerable, indexer, Count, GetEnumerator

        /// <summary>
        /// indexer over _list
        /// </summary>
        /// <param name="index">Index of required item of list.</param>
        /// <returns>Object in collection on specified Index.</returns>
		public IFdtFaSignal this[int index] { get { return _signalList[index]; } }
        
        /// <summary>
        /// property return count of the list
        /// </summary>
        public int Count { get { return _signalList.Count; } }

        /// <summary>
        /// Strongly typed IEnumerator<IFdtFaSignal> implementation of the enumerator pattern
        /// </summary>
        public IEnumerator<IFdtFaSignal> GetEnumerator() { return _signalList.GetEnumerator(); }

        /// <summary>
        /// Legacy IEnumerator implementation of the enumerator pattern
        /// </summary>
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() { return GetEnumerator(); }
        #endregion

        #region IFdtFaSignals Members (container type variables in this class)

        /// <summary>
        /// This exposes the inner list itself, so changes made by callers affect the serialized
        /// output.
        /// </summary>
        public IList<IFdtFaSignal> Signal // IFdtFaSignals
        { get { return _signalList; } }
        #endregion

        #region Private variables
        private readonly IList<IFdtFaSignal> _signalList = new List<IFdtFaSignal>();

        #endregion

        #region Constructor for empty collection - container (onliy list of variables IFdtFaSignal)

        /// <summary>
        /// Empty collection not read from XML. Signal checks Count and NodeId to decide whether to
        /// write it.
        /// </summary>
        public Signals(ResourceManager resourceManager, string nodeId)
            : base(resourceManager, nodeId) // tell that Signal is empty node
        {}
        #endregion

        #region Constructor with reading IFdtFaSignal from XML

        // Signals
        public Signals(ResourceManager resourceManager, XmlReader xmlReader)
            : base(resourceManager, xmlReader)
        {
            #region DFS of XML source to fill class IFdtFaSignal (then class attributes)
            // Read extra elements in <xsd:sequence>. Making DFS of the XML tree.
            XmlReader subTreeXmlReader = xmlReader.ReadSubtree();
            while (subTreeXmlReader.Read())
            {
                // Only Signal elements are added. Since this is a depth-first scan, signals inside
                // nested Signals are added here too.
                if (subTreeXmlReader.NodeType != XmlNodeType.Element || subTreeXmlReader.Name != "Signal") continue;

                Signal XmlClass = new Signal(resourceManager, subTreeXmlReader);
                _signalList.Add(XmlClass);
            }
            subTreeXmlReader.Close();
            #endregion
        }

        #endregion

        #region Method: IFdtSchemeObject.WriteInstance (Write class IFdtFaSignals to XML)

        /// <summary>
        /// Method which Save this object to XML using XmlWriter
        /// </summary>
        /// <param name="xmlWriter">.NET XML Writer</param>
        /// <exception cref="ArgumentNullException">Thrown when the xmlWriter argument is null.</exception>
        public override void WriteInstanceToXml(XmlWriter xmlWriter)
        {
            if (xmlWriter == null)
            {
                TraceWrapper
                    .WriteMessageToLog(traceSource, resourceManager,
                                       "ArgumentNullException.XmlWriter", TraceEventType.Error);
                throw new ArgumentNullException("xmlWriter");
            }

            xmlWriter.WriteStartElement(XmlElementTag);
            {
                base.WriteBaseAttributes(xmlWriter, true);

                // Each item writes its own Signal element in list order.
                foreach (IFdtFaSignal item in this)
                        item.WriteInstanceToXml(xmlWriter);
            }
            xmlWriter.WriteEndElement();
        }
        #endregion

        #region IClassCopyable Members

        public override object Clone()
        {
            throw new NotSupportedException();
        }
        #endregion
    }
}
