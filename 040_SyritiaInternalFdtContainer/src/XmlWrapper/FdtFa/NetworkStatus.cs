/*
 * Reads and writes a NetworkStatus element, whose only content is an optional StatusRun child. The
 * reader constructor scans the element's subtree and builds a StatusRun from each StatusRun
 * element it meets. The string constructor makes an empty skeleton with StatusRun left null;
 * Master uses it when the element is missing. Writing emits the element with the base attributes,
 * and adds the StatusRun only when one is present.
 */
using System;
using System.Diagnostics;
using System.Resources;
using System.Xml;
using Syritia.Fdt.Container;
using Syritia.Fdt.Container.XmlWrapper;
using Syritia.Fdt.Container.XmlWrapper.FdtFa;

namespace Syritia.Internal.Fdt.Container.XmlWrapper.FdtFa
{
    public class NetworkStatus : AbstractBaseElement, IFdtFaNetworkStatus
    {
        public const string XmlElementTag = "NetworkStatus"; // element tag (if n to 1 then writing collection tag, in 1 to 1 not written)

        #region IFdtFaNetworkStatus Members (array of read only properties of this class without collection property)

        public IFdtFaStatusRun StatusRun { get; private set; }

        #endregion

        #region Constructor for empty collection - skeleton (onliy element, without content)
        /// <summary>
        /// Nothing is read here, so StatusRun stays null and only the base state built from nodeId
        /// is set.
        /// </summary>
        public NetworkStatus(ResourceManager resourceManager, string nodeId)
            : base(resourceManager, nodeId)
        {}
        #endregion

        #region Constructor with reading IFdtFaNetworkStatus from XML

        // FdtFaNetworkSatus
        public NetworkStatus(ResourceManager resourceManager, XmlReader xmlReader)
            : base(resourceManager, xmlReader)
        {
            #region DFS of XML source to fill class IFdtFaNetworkStatus (then class attributes)
            // Read extra elements in <xsd:sequence>. Making DFS of the XML tree.
            XmlReader subTreeXmlReader = xmlReader.ReadSubtree();
            while (subTreeXmlReader.Read())
            {
                if (subTreeXmlReader.NodeType != XmlNodeType.Element || subTreeXmlReader.Name != "StatusRun") continue;

                // If several StatusRun elements occur, each replaces the previous one and only the
                // last is kept.
                StatusRun = new StatusRun(resourceManager, subTreeXmlReader);
            }
            #endregion
        }

        #endregion

        #region Method: IFdtSchemeObject.WriteInstance (Write class IFdtFaNetworkStatus to XML)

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

                // A skeleton instance therefore writes an empty NetworkStatus element that carries
                // only the base attributes.
                if (StatusRun != null) StatusRun.WriteInstanceToXml(xmlWriter); // optional sequence
            }
            xmlWriter.WriteEndElement();
        }
        #endregion

        #region IClassCopyable Members

        /// <summary>
        /// Copying is not supported and always throws.
        /// </summary>
        public override object Clone()
        {
            throw new NotSupportedException();
        }
        #endregion
    }
}
