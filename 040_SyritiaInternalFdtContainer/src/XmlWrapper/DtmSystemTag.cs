namespace Syritia.Internal.Fdt.Container.XmlWrapper
{
    using System;
    using System.Xml;
    using Syritia.Fdt.Container;
    using Syritia.Fdt.Container.XmlWrapper;

    /// <summary>
    /// DtmSystemTag represents a DtmSystemTag node in an Fdt tree
    /// </summary>
    /// <remarks>
    /// DtmSystemTag is a mapping to an Fdt DtmSystemTag schema,
    /// and is used to hold all relevant data of an Fdt DtmSystemTag instance.
    ///
    /// DtmSystemTag act as a cache for data, if we did no see it, it's improbable that
    /// anyone will.
    /// </remarks>
    [Serializable]
    public class DtmSystemTag : AbstractBaseElement, IDtmSystemTag
    {
        /// <summary>
        /// The system tag of the tag
        /// </summary>
        private string systemTag;

        /// <summary>
        /// Gets the systemTag of the element
        /// </summary>
        public string SystemTag
        {
            get
            {
                TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.SystemTag.Get");
                return this.systemTag;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DtmSystemTag"/> class
        /// under program (hard-coded) control.
        /// </summary>
        /// <param name="resourceManager">The resource Manager to get any language specific string from</param>
        /// <param name="nodeId">The nodeId used when building the Fdt tree</param>
        /// <param name="systemTag">The system tag of the instance</param>
        public DtmSystemTag(System.Resources.ResourceManager resourceManager, string nodeId, string systemTag)
            : base(resourceManager, nodeId)
        {
            // A null or empty tag is logged and kept, not rejected, so SystemTag can be null or
            // empty afterwards.
            try
            {
                this.systemTag = systemTag;

                if (string.IsNullOrEmpty(this.systemTag))
                {
                    throw new ArgumentNullException("systemTag");
                }
            }
            catch (ArgumentNullException ane)
            {
                TraceWrapper.WriteMessageToLog(traceSource, null, "ArgumentNullException", ane.Message, System.Diagnostics.TraceEventType.Error);
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DtmSystemTag"/> class
        /// from a XmlReader instance.
        /// </summary>
        /// <param name="resourceManager">The resource Manager to get any language specific string from</param>
        /// <param name="xmlReader">The XmlReader, which are connected to a text stream
        /// which contains the actual node</param>
        public DtmSystemTag(System.Resources.ResourceManager resourceManager, XmlReader xmlReader)
            : base(resourceManager, xmlReader)
        {
            try
            {
                // A missing systemTag attribute leaves the tag null; this is logged and not
                // thrown.
                this.systemTag = xmlReader.GetAttribute("systemTag");

                if (string.IsNullOrEmpty(this.systemTag))
                {
                    throw new ArgumentNullException("systemTag");
                }
            }
            catch (ArgumentNullException ane)
            {
                TraceWrapper.WriteMessageToLog(traceSource, null, "ArgumentNullException", ane.Message, System.Diagnostics.TraceEventType.Error);
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DtmSystemTag"/> class
        /// from another <c>DtmSystemTag</c> instance. This is used when the Clone-method
        /// is called upon to make a clone of the instance.
        /// </summary>
        /// <param name="dtmSystemTag">The DtmSystemTag to make a deep-copy of</param>
        public DtmSystemTag(DtmSystemTag dtmSystemTag)
            : base(dtmSystemTag)
        {
            // The copy keeps the source's nodeId through the base constructor and its tag through
            // GetClonedString.
            this.systemTag = GetClonedString(dtmSystemTag.SystemTag);
        }

        /// <summary>
        /// Returns a deep copy of a DtmSystemTag
        /// </summary>
        /// <returns>A clone of the instance - as a deep copy</returns>
        public override object Clone()
        {
            return new DtmSystemTag(this);
        }

        /// <summary>
        /// Write this instance as xml to the given xml stream
        /// </summary>
        /// <param name="xmlWriter">The xmlWriter to write this instance as xml</param>
        public override void WriteInstanceToXml(XmlWriter xmlWriter)
        {
            try
            {
                if (xmlWriter == null)
                {
                    throw new ArgumentNullException("xmlWriter");
                }

                xmlWriter.WriteStartElement("DtmSystemTag");

                this.WriteBaseAttributes(xmlWriter);

                // A null tag here is written as an empty attribute value, not skipped.
                xmlWriter.WriteAttributeString("systemTag", this.systemTag);

                xmlWriter.WriteEndElement();
            }
            catch (ArgumentNullException ane)
            {
                TraceWrapper.WriteMessageToLog(traceSource, null, "ArgumentNullException.WriteInstanceToXml", ane.Message, System.Diagnostics.TraceEventType.Error);
            }
        }
    }
}
