/*
 * Holds a single string and converts it to and from a TextLine XML element, where the text is
 * stored in the fdt-namespaced "string" attribute. The value constructor replaces a null string
 * with an empty one, while the XML constructor rejects a missing attribute. Clone goes through the
 * copy constructor, and the string cannot be changed after construction.
 */
using System;
using System.Xml;
using Syritia.Fdt.Container;
using readFdt = Syritia.Fdt.Container.XmlWrapper;

namespace Syritia.Internal.Fdt.Container.XmlWrapper
{
    [Serializable]
    public class TextLine : AbstractBaseElement, readFdt.ITextLine, readFdt.IAbstractBaseElement, ICloneable
    {
        /// <summary>
        /// Never null after the value constructor, because null input becomes an empty string.
        /// </summary>
        private string fdtString;             // String
        #region --- Properties ---
        public string FdtString
        {
            get
            {
                TraceWrapper.WriteMessageToLogDebug(AbstractBaseElement.traceSource, resourceManager, "Property.FdtString.Get", System.Diagnostics.TraceEventType.Verbose);
                return this.fdtString;
            }
        }
        #endregion

        /// <summary>
        /// A null fdtString is logged as an error and replaced with string.Empty rather than
        /// rejected.
        /// </summary>
        public TextLine(System.Resources.ResourceManager resourceManager, string nodeId, string fdtString)
            : base(resourceManager, nodeId)
        {
            TraceWrapper.WriteMessageToLogDebug(AbstractBaseElement.traceSource, resourceManager, "TextLine.TextLine", fdtString, "PlaceHolder.NodeId", nodeId, System.Diagnostics.TraceEventType.Verbose);
            this.fdtString = fdtString;
            if (this.fdtString == null)
            {
                TraceWrapper.WriteMessageToLog(AbstractBaseElement.traceSource, this.resourceManager, "ArgumentNullException.FdtString", System.Diagnostics.TraceEventType.Error);
                this.fdtString = string.Empty;
            }
        }

        /// <summary>
        /// Reads the "string" attribute in the FDT schema namespace. If it is absent,
        /// ArgumentNullException is thrown and not caught here.
        /// </summary>
        public TextLine(System.Resources.ResourceManager resourceManager, XmlReader xmlReader)
            : base(resourceManager, xmlReader)
        {
            this.fdtString = xmlReader.GetAttribute("string", "x-schema:FDTDataTypesSchema.xml");
            if (this.fdtString == null)
                throw new System.ArgumentNullException("fdtString");
        }

        /// <summary>
        /// Copy Constructor which initializes the class with the value of <code>TextLine</code>.
        /// </summary>
        /// <param name="textLine">a instance of <code>TextLine</code></param>
        public TextLine(TextLine textLine)
            : base(textLine)
        {
            // The string copy goes through the base class helper GetClonedString.
            this.fdtString = GetClonedString(textLine.FdtString);
        }

        /// <summary>
        /// Creates a new object that is a copy of the current instance.
        /// </summary>
        /// <returns>A new object that is a copy of this instance.</returns>
        public override object Clone()
        {
            return new TextLine(this);
        }

        /// <summary>
        /// Writes TextLine with the text as a namespaced attribute. A null writer is logged and
        /// then rethrown.
        /// </summary>
        public override void WriteInstanceToXml(XmlWriter xmlWriter)
        {
            if (xmlWriter == null)
            {
                TraceWrapper.WriteMessageToLog(AbstractBaseElement.traceSource, resourceManager, "ArgumentNullException.XmlWriter", System.Diagnostics.TraceEventType.Error);
                throw new ArgumentNullException("xmlWriter");
            }

            // start the root element "TextLine"
            xmlWriter.WriteStartElement("TextLine");
            this.WriteBaseAttributes(xmlWriter);

            // Written with the fdt prefix in the same namespace that the XML constructor reads, so
            // the value survives a write and re-read.
            xmlWriter.WriteAttributeString("fdt", "string", "x-schema:FDTDataTypesSchema.xml", this.fdtString);

            // end the root element "TextLine"
            xmlWriter.WriteEndElement();
        }
    }
}
