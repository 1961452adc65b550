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
    /// Ordered collection of Master objects read from the children of a Masters element. The list
    /// stays in document order.
    /// </summary>
    public class Masters : AbstractBaseElement, IFdtFaMasters, IEnumerable<IFdtFaMaster>
    {
        public const string XmlElementTag = "Masters"; // element tag (if n to 1 then writing collection tag, in 1 to 1 not written)

        #region publicly IList, IEnumerable implementation, indexer, Count

        /// <summary>
        /// indexer over _list
        /// </summary>
        /// <param name="index">Index of required item of list.</param>
        /// <returns>Object in collection on specified Index.</returns>
        public IFdtFaMaster this[int index] { get { return _masterList[index]; } }

        /// <summary>
        /// property return count of the list
        /// </summary>
        public int Count { get { return _masterList.Count; } }
      
        /// <summary>
        /// Strongly typed IEnumerator<IFdtFaMaster> implementation of the enumerator pattern
        /// </summary>
        public IEnumerator<IFdtFaMaster> GetEnumerator() { return _masterList.GetEnumerator(); }

        /// <summary>
        /// Legacy IEnumerator implementation of the enumerator pattern
        /// </summary>
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() { return GetEnumerator(); }
        #endregion

        #region IFdtFaMasters Members (container type variables in this class)

        /// <summary>
        /// This returns the live inner list, so anything a caller adds or removes shows up in the
        /// next write.
        /// </summary>
        public IList<IFdtFaMaster> Master // IFdtFaMasters
        { get { return _masterList; } }
        #endregion

        #region Private variables
        private readonly IList<IFdtFaMaster> _masterList = new List<IFdtFaMaster>();

        #endregion

        #region Constructor for empty collection - container (onliy list of variables IFdtFaMaster)

        /// <summary>
        /// Empty collection that is not backed by XML. The list stays empty until a caller adds
        /// masters through the Master property.
        /// </summary>
        public Masters(ResourceManager resourceManager, string nodeId)
            : base(resourceManager, nodeId) // tell that Master is empty node
        {
            // _masterList will not be read from XmlSource
        }
        #endregion

        #region Constructor with reading IFdtFaMaster from XML

        // Masters
        public Masters(ResourceManager resourceManager, XmlReader xmlReader)
            : base(resourceManager, xmlReader)
        {
            #region DFS of XML source to fill class IFdtFaMaster (then class attributes)
            // Read extra elements in <xsd:sequence>. Making DFS of the XML tree.
            XmlReader subTreeXmlReader = xmlReader.ReadSubtree();
            while (subTreeXmlReader.Read())
            {
                // Only elements named Master are taken. Other elements in the subtree are skipped.
                if (subTreeXmlReader.NodeType != XmlNodeType.Element || subTreeXmlReader.Name != "Master") continue;

                Master XmlClass = new Master(resourceManager, subTreeXmlReader);
                _masterList.Add(XmlClass);
            }
            subTreeXmlReader.Close();
            #endregion
        }

        #endregion

        #region Method: IFdtSchemeObject.WriteInstance (Write class IFdtFaMasters to XML)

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

                // Each master writes its own Master element inside Masters, in list order. An
                // empty list gives an empty Masters element.
                foreach (IFdtFaMaster item in this)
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
