namespace Syritia.Internal.Fdt.Container.XmlWrapper
{
    using System;
    using System.Xml;
    using Syritia.Fdt.Container;
    using Syritia.Fdt.Container.XmlWrapper;

    /// <summary>
    /// DtmPrimaryParentSystemTag represents a DtmPrimaryParentSystemTag node in an Fdt tree
    /// </summary>
    /// <remarks>
    /// DtmPrimaryParentSystemTag is a mapping to an Fdt DtmPrimaryParentSystemTag schema,
    /// and is used to hold all relevant data of an Fdt DtmPrimaryParentSystemTag instance.
    ///
    /// DtmPrimaryParentSystemTag act as a cache for data, if we did no see it, it's improbable that
    /// anyone will.
    /// </remarks>
    [Serializable]
    public class DtmPrimaryParentSystemTag : AbstractBaseElement, IDtmPrimaryParentSystemTag
    {
        /// <summary>
        /// The system tag of the primary parent
        /// </summary>
        private string systemTag;

        /// <summary>
        /// Gets the SystemTag of the primary parent
        /// Sea and implements the <c>IDtmPrimaryParentSystemTag</c> interface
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
        /// Initializes a new instance of the <see cref="DtmPrimaryParentSystemTag"/> class
        /// under program (hard-coded) control.
        /// </summary>
        /// <param name="resourceManager">The resource Manager to get any language specific string from</param>
        /// <param name="nodeId">The nodeId used when building the Fdt tree</param>
        /// <param name="systemTag">The system tag of the parent</param>
        public DtmPrimaryParentSystemTag(System.Resources.ResourceManager resourceManager, string nodeId, string systemTag)
            : base(resourceManager, nodeId)
        {
            // An empty or null tag is only logged and then kept as given, so the instance can
            // still exist with a missing tag.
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
        /// Initializes a new instance of the <see cref="DtmPrimaryParentSystemTag"/> class
        /// from a XmlReader instance.
        /// </summary>
        /// <param name="resourceManager">The resource Manager to get any language specific string from</param>
        /// <param name="xmlReader">The XmlReader, which are connected to a text stream
        /// which contains the actual node</param>
        public DtmPrimaryParentSystemTag(System.Resources.ResourceManager resourceManager, XmlReader xmlReader)
            : base(resourceManager, xmlReader)
        {
            try
            {
                // GetAttribute returns null when the attribute is absent; that case is logged and
                // the null value is kept.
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
        /// Initializes a new instance of the <see cref="DtmPrimaryParentSystemTag"/> class
        /// from another <c>DtmPrimaryParentSystemTag</c> instance. This is used when the Clone-method
        /// is called upon to make a clone of the instance.
        /// </summary>
        /// <param name="dtmPrimaryParentSystemTag">The DtmPrimaryParentSystemTag to make a deep-copy of</param>
        public DtmPrimaryParentSystemTag(DtmPrimaryParentSystemTag dtmPrimaryParentSystemTag)
            : base(dtmPrimaryParentSystemTag)
        {
            // A null tag is passed through as it is; GetClonedString gets whatever value the
            // source holds.
            this.systemTag = GetClonedString(dtmPrimaryParentSystemTag.SystemTag);
        }

        /// <summary>
        /// Returns a deep copy of a DtmPrimaryParentSystemTag
        /// </summary>
        /// <returns>A clone of the instance - as a deep copy</returns>
        public override object Clone()
        {
            return new DtmPrimaryParentSystemTag(this);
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

                xmlWriter.WriteStartElement("DtmPrimaryParentSystemTag");

                this.WriteBaseAttributes(xmlWriter);

                // Writing a null systemTag makes XmlWriter emit the attribute with an empty value
                // instead of leaving it out.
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
