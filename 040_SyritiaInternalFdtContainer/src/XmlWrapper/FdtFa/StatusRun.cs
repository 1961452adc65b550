using System.Diagnostics;
using System.Resources;
using System.Xml;
using Syritia.Fdt.Container;
using Syritia.Fdt.Container.XmlWrapper;
using Syritia.Fdt.Container.XmlWrapper.FdtFa;

namespace Syritia.Internal.Fdt.Container.XmlWrapper.FdtFa
{
    /// <summary>
    /// Run status. It shares its data with StatusData and wraps it in a StatusRun element.
    /// </summary>
    public class StatusRun : StatusData, IFdtFaStatusRun
    {
        public const string XmlElementTag = "StatusRun"; // element tag (if n to 1 then writing collection tag, in 1 to 1 not written)

        #region IFdtFaStatusRun Members (array of read only properties of this class without collection property)

        /// <summary>
        /// Returns this object itself, not a copy.
        /// </summary>
        public IFdtFaStatusData StatusData { get { return this; } } // make inheritance as aggregation ("derived from" to "classs member")
        #endregion

        #region Constructor for empty collection - skeleton (onliy element, without content)
        public StatusRun(ResourceManager resourceManager, string nodeId)
            : base(resourceManager, nodeId)
        { }
        #endregion

        #region Constructor with reading IFdtFaStatusRun from XML

        // StatusRun
        public StatusRun(ResourceManager resourceManager, XmlReader xmlReader)
            : base(resourceManager, xmlReader)
        { // loads StatusData
         }

        #endregion

        #region Method: IFdtSchemeObject.WriteInstance (Write class IFdtFaStatusRun to XML)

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
                // The base writes the nested StatusData element, so the output is StatusRun
                // containing StatusData.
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
