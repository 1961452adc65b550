using System.Diagnostics;
using System.Resources;
using System.Xml;
using Syritia.Fdt.Container;
using Syritia.Fdt.Container.XmlWrapper;
using Syritia.Fdt.Container.XmlWrapper.FdtFa;

namespace Syritia.Internal.Fdt.Container.XmlWrapper.FdtFa
{
    /// <summary>
    /// Diagnostic status. The data lives in the inherited StatusData, and this class only adds the
    /// outer StatusDiag element.
    /// </summary>
    public class StatusDiag : StatusData, IFdtFaStatusDiag
    {
        public const string XmlElementTag = "StatusDiag"; // element tag (if n to 1 then writing collection tag, in 1 to 1 not written)

        #region IFdtFaStatusDiag Members (array of read only properties of this class without collection property)

        /// <summary>
        /// Returns this object itself, so StatusData and the StatusDiag share the same state.
        /// </summary>
        public IFdtFaStatusData StatusData { get { return this; } } // make inheritance as aggregation ("derived from" to "classs member")
        #endregion

        #region Constructor for empty collection - skeleton (onliy element, without content)
        public StatusDiag(ResourceManager resourceManager, string nodeId)
            : base(resourceManager, nodeId)
        { }
        #endregion

        #region Constructor with reading IFdtFaStatusDiag from XML

        // StatusDiag
        public StatusDiag(ResourceManager resourceManager, XmlReader xmlReader)
            : base(resourceManager, xmlReader)
        { // loads IFdtFaStatusData
        }

        #endregion

        #region Method: IFdtSchemeObject.WriteInstance (Write class IFdtFaStatusDiag to XML)

        /// <summary>
        /// Method which Save this object to XML using XmlWriter
        /// </summary>
        /// <param name="xmlWriter">.NET XML Writer</param>
        /// <exception cref="System.ArgumentNullException">Thrown when the xmlWriter argument is null.</exception>
        public override void WriteInstanceToXml(XmlWriter xmlWriter)
        {
            if (xmlWriter == null)
            {
                TraceWrapper
                    .WriteMessageToLog(traceSource, resourceManager,
                                       "ArgumentNullException.XmlWriter", TraceEventType.Error);
                throw new System.ArgumentNullException("xmlWriter");
            }

            xmlWriter.WriteStartElement(XmlElementTag);
            {
                // The base writes a StatusData element nested inside StatusDiag.
                base.WriteInstanceToXml(xmlWriter);
            }
            xmlWriter.WriteEndElement();
        }
        #endregion

        #region IClassCopyable Members

        public override object Clone()
        {
            throw new System.NotSupportedException();
        }
        #endregion
    }
}
