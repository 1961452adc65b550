/*
 * Keeps an ImplementationSpecificData element as its captured outer XML text and writes that text
 * back. The constructor takes the reader positioned on the element, and ReadOuterXml consumes it,
 * leaving the reader on the node after its end tag. Writing starts no element of its own and adds
 * no base attributes, because the captured text already is the whole element.
 */
using System;
using System.Diagnostics;
using System.Resources;
using System.Xml;
using Syritia.Fdt.Container;
using Syritia.Fdt.Container.XmlWrapper.FdtFa;

namespace Syritia.Internal.Fdt.Container.XmlWrapper.FdtFa
{
    public class ImplementationSpecificData : AbstractBaseElement, IFdtFaImplementationSpecificData
    {
        public const string XmlElementTag = "ImplementationSpecificData";

        #region Public members

        /// <summary>
        /// This attribute contains original UTF-8 data.
        /// </summary>
        public string XmlData { get; private set;}

        #endregion

        public ImplementationSpecificData(ResourceManager resourceManager, XmlReader xmlReader)
            : base(resourceManager, xmlReader)
        {
            // Captures the element's own tag, attributes and all descendants as the reader
            // serializes them.
            this.XmlData = xmlReader.ReadOuterXml();
        }

        public override void WriteInstanceToXml(XmlWriter xmlWriter)
        {
            if (xmlWriter == null)
            {
                TraceWrapper.WriteMessageToLog(traceSource, resourceManager, "ArgumentNullException.XmlWriter", TraceEventType.Error);
                throw new ArgumentNullException("xmlWriter");
            }
    
            // WriteRaw copies the captured markup unchanged, so the element is written back as
            // elements rather than as escaped text.
            xmlWriter.WriteRaw(this.XmlData);
        }

        #region ICloneable members

        public override object Clone()
        {
            throw new NotSupportedException();
        }
        #endregion
    }
}
