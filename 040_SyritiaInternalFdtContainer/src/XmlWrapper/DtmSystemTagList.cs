namespace Syritia.Internal.Fdt.Container.XmlWrapper
{
    using System;
    using System.Collections.Generic;
    using System.Xml;
    using Syritia.Fdt.Container;
    using Syritia.Fdt.Container.XmlWrapper;

    /// <summary>
    /// DtmSystemTagList represents a DtmSystemTagList node in an Fdt tree
    /// </summary>
    /// <remarks>
    /// DtmSystemTagList is a mapping to an Fdt DtmSystemTagList schema,
    /// and is used to hold all relevant data of an Fdt DtmSystemTagList instance.
    ///
    /// DtmSystemTagList act as a cache for data, if we did no see it, it's improbable that
    /// anyone will.
    /// </remarks>
    [Serializable]
    public class DtmSystemTagList : AbstractBaseElement, IDtmSystemTagList
    {
        /// <summary>
        /// The actual collection of <c>IDtmSystemTag</c>.
        /// </summary>
        private readonly IList<IDtmSystemTag> dtmSystemTags;

        /// <summary>
        /// Gets the collection of DtmSystemTag objects
        /// See and implement the <c>IDtmSystemTagList</c> interface.
        /// </summary>
        public IList<IDtmSystemTag> DtmSystemTags
        {
            get
            {
                TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.DtmSystemTags.Get");
                return this.dtmSystemTags;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DtmSystemTagList"/> class
        /// under program (hard-coded) control.
        /// </summary>
        /// <param name="resourceManager">The resource Manager to get any language specific string from</param>
        /// <param name="nodeId">The nodeId used when building the Fdt tree</param>
        /// <param name="dtmSystemTags">The system tags of the list</param>
        public DtmSystemTagList(System.Resources.ResourceManager resourceManager, string nodeId, IList<IDtmSystemTag> dtmSystemTags)
            : base(resourceManager, nodeId)
        {
            try
            {
                // The caller's list is stored by reference, not copied, so later changes to it
                // show up in this instance.
                this.dtmSystemTags = dtmSystemTags;

                if (this.dtmSystemTags == null)
                {
                    throw new ArgumentNullException("dtmSystemTags");
                }
            }
            catch (ArgumentNullException ane)
            {
                TraceWrapper.WriteMessageToLog(traceSource, null, "ArgumentNullException.DtmSystemTagList", ane.Message, System.Diagnostics.TraceEventType.Error);
                // A null argument is replaced by an empty list, so DtmSystemTags is never null
                // after this constructor.
                this.dtmSystemTags = new List<IDtmSystemTag>(3);
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DtmSystemTagList"/> class
        /// with only one <c>DtmSystemTag</c>.
        /// </summary>
        /// <param name="resourceManager">The resource Manager to get any language specific string from</param>
        /// <param name="nodeId">The nodeId used when building the Fdt tree</param>
        /// <param name="dtmSystemTag">The system tag of the list</param>
        public DtmSystemTagList(System.Resources.ResourceManager resourceManager, string nodeId, IDtmSystemTag dtmSystemTag)
            : base(resourceManager, nodeId)
        {
            try
            {
                // The list is created before the null check, so a null tag gives an empty list
                // rather than a null one.
                this.dtmSystemTags = new List<IDtmSystemTag>(1);

                if (dtmSystemTag == null)
                {
                    throw new ArgumentNullException("dtmSystemTag");
                }

                this.dtmSystemTags.Add(dtmSystemTag);
            }
            catch (ArgumentNullException ane)
            {
                TraceWrapper.WriteMessageToLog(traceSource, null, "ArgumentNullException.DtmSystemTagList", ane.Message, System.Diagnostics.TraceEventType.Error);
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DtmSystemTagList"/> class
        /// from a XmlReader instance. Subnode elements are also read in by the constructor.
        /// </summary>
        /// <param name="resourceManager">The resource Manager to get any language specific string from</param>
        /// <param name="xmlReader">The XmlReader, which are connected to a text stream
        /// which contains the actual node</param>
        public DtmSystemTagList(System.Resources.ResourceManager resourceManager, XmlReader xmlReader)
            : base(resourceManager, xmlReader)
        {
            this.dtmSystemTags = new List<IDtmSystemTag>(3);

            // This class new XmlReader instance from the xmlReader
            // - only element nodes in sub-tree considered
            XmlReader innerReader = xmlReader.ReadSubtree();

            while (innerReader.Read())
            {
                // Only DtmSystemTag elements are collected, in document order; other elements in
                // the subtree are skipped.
                if (xmlReader.NodeType == XmlNodeType.Element && xmlReader.Name == "DtmSystemTag")
                {
                    this.dtmSystemTags.Add(new DtmSystemTag(this.resourceManager, xmlReader));
                }
            }

            innerReader.Close();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DtmSystemTagList"/> class
        /// from another <c>DtmSystemTagList</c> instance. This is used when the Clone-method
        /// is called upon to make a clone of the instance.
        /// </summary>
        /// <param name="dtmSystemTagList">The DtmSystemTagList to make a deep-copy of</param>
        public DtmSystemTagList(DtmSystemTagList dtmSystemTagList)
            : base(dtmSystemTagList)
        {
            this.dtmSystemTags = new List<IDtmSystemTag>();

            // The loop variable is typed as the concrete class, so any entry of another
            // IDtmSystemTag type throws InvalidCastException here.
            foreach (DtmSystemTag temp in dtmSystemTagList.DtmSystemTags)
            {
                this.dtmSystemTags.Add(temp.Clone() as DtmSystemTag);
            }
        }

        /// <summary>
        /// Returns a deep copy of a DtmSystemTagList
        /// </summary>
        /// <returns>A clone of the instance - as a deep copy</returns>
        public override object Clone()
        {
            return new DtmSystemTagList(this);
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

                xmlWriter.WriteStartElement("DtmSystemTagList");

                this.WriteBaseAttributes(xmlWriter);

                // The entries write themselves, so an entry type that does not write its own
                // element changes the output.
                foreach (IDtmSystemTag temp in this.dtmSystemTags)
                {
                    temp.WriteInstanceToXml(xmlWriter);
                }

                xmlWriter.WriteEndElement();
            }
            catch (ArgumentNullException ane)
            {
                TraceWrapper.WriteMessageToLog(traceSource, null, "ArgumentNullException.WriteInstanceToXml", ane.Message, System.Diagnostics.TraceEventType.Error);
            }
        }
    }
}
